/*
 * Gives module code a handle on the shared runtime processor, for registering, finding and
 * creating services keyed by interface full name. Every operation gets the processor through
 * GetRuntime. In the default AppDomain that is the static processor itself. In a module's
 * AppDomain it is a remoting proxy to the processor, found through the RuntimeAppDomain slot and
 * cached for that domain. The context's Name is the module name stored with each registration and
 * checked by IsRegisteredService. Current returns the singleton context that suits the calling
 * domain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OSGIFramework.Processors;
using OSGIFramework.Configuration;

namespace OSGIFramework.BundleContexts
{
    public class BundleContext : MarshalByRefObject
    {
        /// <summary>
        /// Statics are per AppDomain, so each module domain caches its own proxy here; the default
        /// domain never uses this field.
        /// </summary>
        private static BundleRuntimeProcessor _processor;

        /// <summary>
        /// get module name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// get current bundle context instance
        /// </summary>
        public static BundleContext Current
        {
            get
            {
                // A module domain gets a context named after that domain, and ModuleSandBox names
                // each domain after its module.
                if (AppDomain.CurrentDomain.IsDefaultAppDomain())
                    return RuntimeContext.Current;
                else
                    return SandBoxModuleContext.Current;
            }
        }
        /// <summary>
        /// get runtime processor
        /// </summary>
        /// <returns></returns>
        protected internal static BundleRuntimeProcessor GetRuntime()
        {
            if (AppDomain.CurrentDomain.IsDefaultAppDomain())
                return BundleRuntimeProcessor.Current;
            else if (_processor != null)
                return _processor;
            else
            {
                // ModuleSandBox fills this slot with the runtime's domain when it creates the
                // module's domain.
                var runtimeDomain = AppDomain.CurrentDomain.GetData("RuntimeAppDomain") as AppDomain;
                // Creates a throwaway processor in the runtime domain with the parameterless
                // constructor; it only serves as an entry point for reaching that domain's static
                // Current.
                var processor = (BundleRuntimeProcessor)runtimeDomain.CreateInstanceAndUnwrap("OSGIFramework", typeof(BundleRuntimeProcessor).FullName);
                // GetGlobalProcessor runs in the runtime domain and returns the processor that
                // BundleRuntime built there, so all modules share one set of service maps.
                _processor = processor.GetGlobalProcessor();
                return _processor;
            }
        }

        #region Services mapping maintains

        /// <summary>
        /// register service map
        /// </summary>
        /// <typeparam name="TI"></typeparam>
        /// <typeparam name="TImpl"></typeparam>
        public void RegisterProvidedService<TI, TImpl>() where TImpl : class, TI, new()
        {
            // Type full names are the map keys; Module.Name gives the file name of the module
            // holding each type, for example Foo.Contracts.dll.
            var requestType = typeof(TI).FullName;
            var providerType = typeof(TImpl).FullName;
            var requestTypeDllFileName = typeof(TI).Module.Name;
            var providerTypeDllFileName = typeof(TImpl).Module.Name;
            RegisterProvidedService(requestType, providerType, requestTypeDllFileName, providerTypeDllFileName);
        }
        /// <summary>
        /// register service map
        /// </summary>
        /// <param name="requestType"></param>
        /// <param name="providerType"></param>
        /// <param name="requestTypeDllFileName"></param>
        /// <param name="providerTypeDllFileName"></param>
        public void RegisterProvidedService(string requestType, string providerType, string requestTypeDllFileName, string providerTypeDllFileName)
        {
            // Stored under this context's Name, so IsRegisteredService and GetProvidedServices can
            // later tie the provider to this module's sandbox.
            GetRuntime().AddServiceMap(Name, requestType, providerType, requestTypeDllFileName, providerTypeDllFileName);
        }

        /// <summary>
        /// unregister service map
        /// </summary>
        /// <typeparam name="TI"></typeparam>
        /// <typeparam name="TImpl"></typeparam>
        public void UnRegisterProvidedService<TI, TImpl>() where TImpl : class, TI, new()
        {
            // Only the two type names are passed; the processor removes the dll file names by the
            // module's position.
            var requestType = typeof(TI).FullName;
            var providerType = typeof(TImpl).FullName;
            UnRegisterProvidedService(requestType, providerType);
        }
        /// <summary>
        /// unregister service map
        /// </summary>
        /// <param name="requestType"></param>
        /// <param name="providerType"></param>
        public void UnRegisterProvidedService(string requestType, string providerType)
        {
            GetRuntime().DeleteServiceMap(Name, requestType, providerType);
        }
        /// <summary>
        /// get service map for TI
        /// </summary>
        /// <typeparam name="TI"></typeparam>
        /// <returns></returns>
        public TI GetProvidedService<TI>()
        {
            // The key is TI's full name, so it must match the TI used at registration.
            return (TI)GetProvidedService(typeof(TI).FullName);
        }

        /// <summary>
        /// get service map for requestType
        /// </summary>
        /// <param name="requestType"></param>
        /// <returns></returns>
        public object GetProvidedService(string requestType)
        {
            // Local providers come first, so a remote one is returned only when no module
            // registered the type; if there are neither, First throws InvalidOperationException.
            return GetProvidedServices(requestType).First();
        }
        /// <summary>
        /// get service list
        /// </summary>
        /// <param name="requestType"></param>
        /// <returns></returns>
        public List<object> GetProvidedServices(string requestType)
        {
            var serviceSets = new List<object>();

            // Each pair is (module name, provider type), in registration order.
            var targets = GetRuntime().GetServiceMap(requestType);
            foreach (var target in targets)
            {
                // A new instance is created on every call, inside the providing module's
                // AppDomain.
                var service = GetRuntime().CreateNewInstance(target.Key, target.Value);
                serviceSets.Add(service);
            }

            // At most one remote entry, taken from RemoteServiceMap in Manifests.xml, is added
            // after the local ones.
            var rsInfo = GetRuntime().GetRemoteServiceMap(requestType);
            if (rsInfo == null)
                return serviceSets;
            var remoteService = GetRuntime().CreateNewInstance(rsInfo);
            serviceSets.Add(remoteService);
            return serviceSets;
        }

        /// <summary>
        /// check service isRegistered
        /// </summary>
        /// <param name="requestType"></param>
        /// <returns></returns>
        public bool IsRegisteredService(string requestType)
        {
            // True only when this module registered a provider for the type; registrations by
            // other modules don't count.
            var targets = GetRuntime().GetServiceMap(requestType);
            foreach (var target in targets)
                if (target.Key == Name)
                    return true;
            return false;
        }
        #endregion


        /// <summary>
        /// The processor forwards this to the sandbox of the first module registered for the type.
        /// </summary>
        internal void RegisterOSGIService(string requestServiceType, int port, string serviceUri)
        {
            GetRuntime().RegisterOSGIService(requestServiceType, port, serviceUri);
        }

        internal ModuleInfo GetModuleInfo(string moduleName)
        {
            return GetRuntime().GetModuleInfo(moduleName);
        }
        /// <summary>
        /// Returns the first module name recorded for the type, or null when there is none.
        /// </summary>
        public string GetModuleName(string requestType)
        {
            return GetRuntime().GetModuleName(requestType);
        }

        /// <summary>
        /// Returns the first interface dll file name recorded for the type, or null when there is
        /// none.
        /// </summary>
        public string GetDllName(string requestType)
        {
            return GetRuntime().GetDllName(requestType);
        }

        internal string GetServiceProviderDllName(string requestType)
        {
            return GetRuntime().GetServiceProviderDllName(requestType);
        }
    }
}
