/*
 * Central coordinator that owns one ModuleSandBox per manifest and the registry of locally
 * provided services. The instance built with settings becomes the static Current. Module domains
 * reach it as a remoting proxy through BundleContext.GetRuntime, so every registration lands in
 * the same four dictionaries. These are keyed by request type full name and hold module names,
 * provider types, interface dll names and provider dll names side by side; GetServiceMap pairs
 * module names with provider types by position. Initialize must run after construction and before
 * any lookups: it publishes the remoting communicator, then calls Init on every sandbox before
 * calling Start on any.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OSGIFramework.BundleContexts;
using OSGIFramework.Configuration;
using OSGIFramework.Helps;
using System.Runtime.Remoting.Channels.Tcp;
using OSGIFramework.ConnectionChannel;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

namespace OSGIFramework.Processors
{
    /// <summary>
    /// core processor of whole osgi runtime
    /// </summary>
    public class BundleRuntimeProcessor : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Module manifests in Manifests.xml order; GetModuleInfo searches them by Name.
        /// </summary>
        private List<ModuleInfo> moduleConfigs;
        private GlobalSettingInfo globalConfig;

        private List<ModuleSandBox> moduleSandBoxes;
        /// <summary>
        /// Friendly name of the domain that constructed this processor; RuntimeContext uses it as
        /// its Name outside the default domain.
        /// </summary>
        private string inAppDomainName;

        public string InAppDomainName
        {
            get { return inAppDomainName; }
            set { inAppDomainName = value; }
        }

        /// <summary>
        /// Static per AppDomain and set by the settings constructor, so the processor built most
        /// recently wins.
        /// </summary>
        private static BundleRuntimeProcessor current;

        public static BundleRuntimeProcessor Current
        {
            get { return BundleRuntimeProcessor.current; }
            set { BundleRuntimeProcessor.current = value; }
        }
        #region Services mapping maintains

        /// <summary>
        /// Each value is a list without duplicates, in first-registration order. Example: module A
        /// registers IFoo to FooA and module B registers IFoo to FooB, both interfaces from
        /// Contracts.dll. The module names are then [A, B], the provider types [FooA, FooB] and the
        /// dll names just [Contracts.dll].
        /// </summary>
        private Dictionary<string, List<string>> map_ServiceRequestType_ModuleName = new Dictionary<string, List<string>>();
        private Dictionary<string, List<string>> map_ServiceRequestType_DLLFileName = new Dictionary<string, List<string>>();
        private Dictionary<string, List<string>> map_ServiceRequestType_SPDLLFileName = new Dictionary<string, List<string>>();
        private Dictionary<string, List<string>> map_ServiceRequestType_ProviderType = new Dictionary<string, List<string>>();
        #endregion
        #region Constructors
        /// <summary>
        /// Leaves every field null; it exists so GetRuntime can create an instance in the runtime
        /// domain and call GetGlobalProcessor on it.
        /// </summary>
        public BundleRuntimeProcessor()
        {

        }

        public BundleRuntimeProcessor(GlobalSettingInfo globalSetting, List<ModuleInfo> modules)
        {
            Current = this;
            InAppDomainName = AppDomain.CurrentDomain.FriendlyName;

            moduleConfigs = new List<ModuleInfo>();
            // Copies the entries into a new list, so later changes to the caller's list do not
            // change the module set.
            moduleConfigs.AddRange(modules.AsReadOnly().ToList());
            globalConfig = globalSetting;

            var sandboxs = new List<ModuleSandBox>();
            // Each ModuleSandBox constructor creates its module's AppDomain at once, so all
            // domains exist before Initialize.
            foreach (ModuleInfo moduleConfig in moduleConfigs)
            {
                var context = new ModuleSandBox(moduleConfig);
                sandboxs.Add(context);
            }
            moduleSandBoxes = sandboxs;
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// Runtime proxy as globe service coordinator
        /// </summary>
        /// <returns></returns>
        public BundleRuntimeProcessor GetGlobalProcessor()
        {
            // Returns the static of the domain this runs in; called through a proxy, it yields the
            // runtime domain's processor.
            return Current;
        }
        /// <summary>
        /// startup bundle runtime
        /// </summary>
        public void Initialize()
        {
            // Publishes the communicator under the URI OSGI on ServicePort; remote runtimes reach
            // it in CreateNewInstance by the host and port plus /OSGI.
            RemotingServiceHelper.RegisterOSGIService(typeof(OSGICommunicatorImpl).FullName, globalConfig.ServicePort, "OSGI");
            // Every activator is created before any Startup runs, and Startups run in manifest
            // order. A module that fails its provided-service check throws, and the modules after
            // it are not started.
            foreach (var moduleContext in moduleSandBoxes)
            {
                moduleContext.Init();
            }

            foreach (var moduleContext in moduleSandBoxes)
            {
                moduleContext.Start();
            }

        }
        /// <summary>
        /// stop bundle runtime
        /// </summary>
        public void Stop()
        {
            // Stops run in manifest order, the same order as the starts, not reversed.
            foreach (var moduleContext in moduleSandBoxes)
                moduleContext.Stop();
        }

        /// <summary>
        /// dispose bundle runtime
        /// </summary>
        public void Dispose()
        {
            // Unloads each module's AppDomain; proxies to objects in those domains stop working
            // afterwards.
            foreach (var moduleContext in moduleSandBoxes)
                moduleContext.Dispose();
        }

        /// <summary>
        /// create new instance
        /// </summary>
        /// <param name="moduleName"></param>
        /// <param name="classType"></param>
        /// <returns></returns>
        internal object CreateNewInstance(string moduleName, string classType)
        {
            // First throws InvalidOperationException if no sandbox has that module name.
            var ctx = moduleSandBoxes.First(t => t.ModuleName == moduleName);
            // The type is loaded from that module's manifest assembly, inside the module's
            // AppDomain.
            var obj = ctx.CreateInstance(classType);
            return obj;
        }
		
        /// <summary>
        /// create remote instance
        /// </summary>
        /// <param name="rsInfo"></param>
        /// <returns></returns>
        internal object CreateNewInstance(RemoteServiceInfo rsInfo)
        {
            // First asks the communicator at the remote runtime's OSGI endpoint to open the
            // service; the reply carries the port and URI where the service itself is exposed.
            var url = string.Format("tcp://{0}:{1}/OSGI", rsInfo.TargetIP, rsInfo.TargetPort);
            var communicator = (IOSGICommunicator)Activator.GetObject(typeof(IOSGICommunicator), url);
            var service = communicator.OpenService(rsInfo.RequestServiceType);
            // The local type is resolved from this runtime's own maps, so the interface must also
            // be registered here or its module and dll names come back null.
            var moduleName = GetModuleName(rsInfo.RequestServiceType);
            var dllName = GetDllName(rsInfo.RequestServiceType);
            // The final URL combines TargetIP with the reply's Port and ServiceUri; TargetPort
            // only serves to find the communicator.
            var url2 = string.Format("tcp://{0}:{1}/{2}", rsInfo.TargetIP, service.Port, service.ServiceUri);
            var remoteService = Activator.GetObject(TypeHelper.ParseType(moduleName, dllName, rsInfo.RequestServiceType), url2);
            return remoteService;
        }
        #endregion

        #region Service Map Info

        /// <summary>
        /// dll finename for request type
        /// </summary>
        /// <param name="requestType"></param>
        /// <returns></returns>
        public string GetDllName(string requestType)
        {
            // Returns null, not an empty string, when the type has no entry; only the first
            // recorded file name is used.
            var dllNames = GetServiceDllFileNames(requestType);
            string dllName = null;
            if (dllNames.Count > 0)
                dllName = dllNames[0];
            return dllName;
        }
        /// <summary>
        /// dll finename for provider type
        /// </summary>
        /// <param name="requestType"></param>
        /// <returns></returns>
        public string GetServiceProviderDllName(string requestType)
        {
            // Same as GetDllName, but reads the provider dll list.
            var dllNames = GetServiceSPDllFileNames(requestType);
            string dllName = null;
            if (dllNames.Count > 0)
                dllName = dllNames[0];
            return dllName;
        }

        /// <summary>
        /// module name for request type
        /// </summary>
        /// <param name="requestType"></param>
        /// <returns></returns>
        public string GetModuleName(string requestType)
        {
            // Null when no module registered the type; with several providers, the first module to
            // register is returned.
            var moduleNames = GetServiceModuleNames(requestType);
            string moduleName = null;
            if (moduleNames.Count > 0)
                moduleName = moduleNames[0];
            return moduleName;
        }

        /// <summary>
        /// add service mapping
        /// </summary>
        /// <param name="moduleName"></param>
        /// <param name="requestType"></param>
        /// <param name="providerType"></param>
        /// <param name="requestTypeDllFileName"></param>
        /// <param name="providerTypeDllFileName"></param>
        internal void AddServiceMap(string moduleName, string requestType, string providerType, string requestTypeDllFileName, string providerTypeDllFileName)
        {
            // Each of the four lists is appended on its own with its own duplicate check, so their
            // lengths can differ when names repeat.
            AddServiceProviderMapInfo(requestType, providerType);
            AddServiceModuleNameMapInfo(requestType, moduleName);
            AddServiceModuleDllFileNameMapInfo(requestType, requestTypeDllFileName);
            AddServiceModuleSPDllFileNameMapInfo(requestType, providerTypeDllFileName);
        }

        /// <summary>
        /// delete service mapping
        /// </summary>
        /// <param name="moduleName"></param>
        /// <param name="requestType"></param>
        /// <param name="providerType"></param>
        internal void DeleteServiceMap(string moduleName, string requestType, string providerType)
        {
            // The module's position must be read before its name is removed, since the dll lists
            // are pruned by this index. An unknown module gives -1, and then no dll entry is
            // removed.
            int index = GetServiceModuleNames(requestType).IndexOf(moduleName);
            DeleteServiceProviderMapInfo(requestType, providerType);
            DeleteServiceModuleNameMapInfo(requestType, moduleName);
            DeleteServiceModuleDllFileNameMapInfo(requestType, index);
        }
        internal List<KeyValuePair<string, string>> GetServiceMap(string requestType)
        {
            // Example: modules [A, B] and providers [FooA, FooB] give (A, FooA) and (B, FooB).
            // Pairing is by position, so the provider list must be at least as long as the module
            // list.
            var moduleNames = GetServiceModuleNames(requestType);
            var providerTypes = GetServiceProviderTypes(requestType);
            var map = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < moduleNames.Count; i++)
            {
                string moduleName = moduleNames[i];
                string providerType = providerTypes[i];
                var item = new KeyValuePair<string, string>(moduleName, providerType);
                map.Add(item);
            }
            return map;
        }
        internal RemoteServiceInfo GetRemoteServiceMap(string requestType)
        {
            // Linear scan: the first entry whose type name matches exactly wins, and null means
            // there is no remote provider.
            foreach (var item in globalConfig.RemoteServices)
            {
                if (item.RequestServiceType == requestType)
                    return item;
            }
            return null;
        }

        #region Inner Methods for Service Map Info
        private void AddServiceModuleNameMapInfo(string requestType, string moduleName)
        {
            if (!map_ServiceRequestType_ModuleName.ContainsKey(requestType))
                map_ServiceRequestType_ModuleName.Add(requestType, new List<string>());
            var targets = map_ServiceRequestType_ModuleName[requestType];
            // A module that registers the same type twice is stored once.
            if (!targets.Contains(moduleName))
                targets.Add(moduleName);
            map_ServiceRequestType_ModuleName[requestType] = targets;
        }
        private void AddServiceModuleDllFileNameMapInfo(string requestType, string requestTypeDllFileName)
        {
            if (!map_ServiceRequestType_DLLFileName.ContainsKey(requestType))
                map_ServiceRequestType_DLLFileName.Add(requestType, new List<string>());
            var targets = map_ServiceRequestType_DLLFileName[requestType];
            if (!targets.Contains(requestTypeDllFileName))
                targets.Add(requestTypeDllFileName);
            map_ServiceRequestType_DLLFileName[requestType] = targets;
        }
        private void AddServiceModuleSPDllFileNameMapInfo(string requestType, string providerTypeDllFileName)
        {
            if (!map_ServiceRequestType_SPDLLFileName.ContainsKey(requestType))
                map_ServiceRequestType_SPDLLFileName.Add(requestType, new List<string>());
            var targets = map_ServiceRequestType_SPDLLFileName[requestType];
            if (!targets.Contains(providerTypeDllFileName))
                targets.Add(providerTypeDllFileName);
            map_ServiceRequestType_SPDLLFileName[requestType] = targets;
        }
        private void AddServiceProviderMapInfo(string requestType, string providerType)
        {
            if (!map_ServiceRequestType_ProviderType.ContainsKey(requestType))
                map_ServiceRequestType_ProviderType.Add(requestType, new List<string>());
            var targets = map_ServiceRequestType_ProviderType[requestType];
            if (!targets.Contains(providerType))
                targets.Add(providerType);
            map_ServiceRequestType_ProviderType[requestType] = targets;
        }

        private void DeleteServiceModuleNameMapInfo(string requestType, string moduleName)
        {
            if (!map_ServiceRequestType_ModuleName.ContainsKey(requestType))
                return;
            var targets = map_ServiceRequestType_ModuleName[requestType];
            // Removes the first matching name; an unknown request type or name is ignored.
            targets.Remove(moduleName);
        }
        private void DeleteServiceModuleDllFileNameMapInfo(string requestType, int index)
        {
            //a file name shared by the modules left stays
            int count = GetServiceModuleNames(requestType).Count;
            if (!map_ServiceRequestType_DLLFileName.ContainsKey(requestType))
                return;
            var targets = map_ServiceRequestType_DLLFileName[requestType];
            // count is read after the module's name was removed. Example: modules [A, B] with dll
            // list [IA.dll, IB.dll], and A is deleted: index 0, count 1, and length 2 > 1, so
            // IA.dll goes. With a single shared [I.dll], 1 > 1 fails and the entry stays.
            if (index >= 0 && targets.Count > count)
                targets.RemoveAt(index);
            // The provider dll list follows the same index and length rule.
            if (!map_ServiceRequestType_SPDLLFileName.ContainsKey(requestType))
                return;
            targets = map_ServiceRequestType_SPDLLFileName[requestType];
            if (index >= 0 && targets.Count > count)
                targets.RemoveAt(index);
        }
        private void DeleteServiceProviderMapInfo(string requestType, string providerType)
        {
            if (!map_ServiceRequestType_ProviderType.ContainsKey(requestType))
                return;
            var targets = map_ServiceRequestType_ProviderType[requestType];
            // Removes the first matching provider type; an unknown request type is ignored.
            targets.Remove(providerType);
        }
        #endregion
        /// <summary>
        /// provider type for requestType
        /// </summary>
        /// <param name="requestType"></param>
        /// <returns></returns>
        public string GetServiceProviderType(string requestType)
        {
            // Unlike GetDllName and GetModuleName, this returns an empty string rather than null
            // when there are none.
            var targets = GetServiceProviderTypes(requestType);
            if (targets.Count > 0)
                return targets[0];
            else
                return "";
        }
        /// <summary>
        /// provider types for requestType
        /// </summary>
        /// <param name="requestType"></param>
        /// <returns></returns>
        List<string> GetServiceProviderTypes(string requestType)
        {
            // Returns the stored list itself, not a copy, so a caller that changes it changes the
            // registry; an unknown type gets a fresh empty list.
            var targets = new List<string>();
            if (!map_ServiceRequestType_ProviderType.ContainsKey(requestType))
                return targets;
            targets = map_ServiceRequestType_ProviderType[requestType];
            return targets;
        }
        /// <summary>
        /// module names for requestType
        /// </summary>
        /// <param name="requestType"></param>
        /// <returns></returns>
        List<string> GetServiceModuleNames(string requestType)
        {
            var targets = new List<string>();
            if (!map_ServiceRequestType_ModuleName.ContainsKey(requestType))
                return targets;
            targets = map_ServiceRequestType_ModuleName[requestType];
            return targets;
        }

        /// <summary>
        /// module assemblies for requestType
        /// </summary>
        /// <param name="requestType"></param>
        /// <returns></returns>
        List<string> GetServiceDllFileNames(string requestType)
        {
            var targets = new List<string>();
            if (!map_ServiceRequestType_DLLFileName.ContainsKey(requestType))
                return targets;
            targets = map_ServiceRequestType_DLLFileName[requestType];
            return targets;
        }
        /// <summary>
        /// module shadow assemblies for requestType
        /// </summary>
        /// <param name="requestType"></param>
        /// <returns></returns>
        List<string> GetServiceSPDllFileNames(string requestType)
        {
            var targets = new List<string>();
            if (!map_ServiceRequestType_SPDLLFileName.ContainsKey(requestType))
                return targets;
            targets = map_ServiceRequestType_SPDLLFileName[requestType];
            return targets;
        }
        #endregion

        internal void RegisterOSGIService(string requestServiceType, int port, string serviceUri)
        {
            // Routes to the sandbox of the first module registered for the type, with that type's
            // first provider; an unregistered type makes First throw.
            var moduleNames = GetServiceModuleNames(requestServiceType);
            var moduleName = moduleNames.First();
            var context = moduleSandBoxes.First(t => t.ModuleName == moduleName);
            context.RegisterOSGIService(requestServiceType, GetServiceProviderType(requestServiceType), port, serviceUri);
        }

        internal void TriggerEvent(string eventType, object evt)
        {
            // Every sandbox is asked in manifest order, and each runs only the handlers its own
            // manifest maps to eventType.
            foreach (var moduleContext in moduleSandBoxes)
                moduleContext.TriggerEvent(eventType, evt);
        }

        internal ModuleInfo GetModuleInfo(string moduleName)
        {
            // Null when no manifest has that Name.
            foreach (var item in moduleConfigs)
                if (item.Name == moduleName)
                    return item;
            return null;
        }


    }
}
