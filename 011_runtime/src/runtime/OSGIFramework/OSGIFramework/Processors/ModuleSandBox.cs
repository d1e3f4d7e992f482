/*
 * Wraps one module's AppDomain. It creates the domain from the manifest, builds the activator and
 * any requested types inside it, and forwards lifecycle calls, remoting registration and events
 * into it. The processor calls Init on every sandbox, then Start, later Stop, and finally Dispose
 * to unload the domain. Start and Stop rely on Init having set the context and the activator.
 */
using System;
using System.Linq;
using OSGIFramework.BundleContexts;
using OSGIFramework.Configuration;
using System.Security.Policy;
using System.Runtime.Remoting.Channels.Tcp;
using OSGIFramework.ConnectionChannel;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting;
using OSGIFramework.Helps;
using OSGIFramework.EventsCoordinator;

namespace  OSGIFramework.Processors
{
    /// <summary>
    /// module context provides
    /// </summary>
    public class ModuleSandBox : MarshalByRefObject, IModuleSandBox, IDisposable
    {
        private AppDomain appDomain;
        private ModuleInfo moduleInfo;
        /// <summary>
        /// Built in the runtime's domain and handed to the activator by reference, so its calls run
        /// in the runtime's domain.
        /// </summary>
        private BundleContext context;
        private IBundleActivator activator;
        public string ModuleName { get; private set; }

        public ModuleSandBox(ModuleInfo moduleInfo)
        {
            this.moduleInfo = moduleInfo;
            ModuleName = this.moduleInfo.Name;

            // ApplicationBase is the manifest's folder, so the module's assemblies are probed
            // there; the domain's friendly name is the module name, which SandBoxModuleContext
            // takes as its Name.
            var setup = new AppDomainSetup();
            setup.ApplicationBase = moduleInfo.ModuleRootPath;
            setup.ApplicationName = moduleInfo.Name;
            appDomain = AppDomain.CreateDomain(moduleInfo.Name, null, setup);
            // Lets code in the module domain find the runtime domain; BundleContext.GetRuntime
            // reads this slot.
            appDomain.SetData("RuntimeAppDomain", AppDomain.CurrentDomain);
        }

        public void Init()
        {
            Console.WriteLine("SandBox [" + moduleInfo.Name + "] Init");
            context = new RuntimeContext(moduleInfo.Name);
            // Activator must name a type in the module's manifest assembly that implements
            // IBundleActivator, or the cast throws.
            activator = (IBundleActivator)CreateInstance(moduleInfo.Activator);
        }
        public void Start()
        {
            // Startup must register, under this module, every service listed in ProvidedServices;
            // otherwise Start throws after Startup has already run.
            activator.Startup(context);

            //检查Module所提供的Services是否注册
            foreach (var requirement in moduleInfo.ProvidedServices)
                if (!context.IsRegisteredService(requirement))
                    throw new Exception("Not found service for: " + requirement);
        }
        public void Stop()
        {
            activator.Stop(context);
        }
        public void Dispose()
        {
            Console.WriteLine("SandBox [" + moduleInfo.Name + "] Dispose");
            // Unloading ends every object living in the module domain, together with the proxies
            // pointing at them.
            AppDomain.Unload(appDomain);
        }
        /// <summary>
        /// create moudle object
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public object CreateInstance(string type)
        {
            // Loads the type by full name from the manifest's Assembly inside the module domain;
            // the caller gets a proxy for MarshalByRefObject types and a copy for serializable
            // ones.
            var instance = appDomain.CreateInstanceAndUnwrap(moduleInfo.Assembly, type);
            return instance;
        }

        /// <summary>
        /// create remote service
        /// call from other module by OSGICommunicatorImpl
        /// </summary>
        /// <param name="requestServiceType"></param>
        /// <param name="serviceProviderType"></param>
        /// <param name="port"></param>
        /// <param name="serviceUri"></param>
        /// <returns></returns>
        public void RegisterOSGIService(string requestServiceType, string serviceProviderType, int port, string serviceUri)
        {
            var target = new AppDomainDelegate(requestServiceType, serviceProviderType, port, serviceUri);
            // DoCallBack runs the callback inside the module domain and serializes its target
            // there, so AppDomainDelegate is Serializable and carries its arguments as fields.
            appDomain.DoCallBack(target.RegisterOSGIService);
        }
        /// <summary>
        /// run the handlers mapped to eventType in the module's AppDomain
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="evt"></param>
        public void TriggerEvent(string eventType, object evt)
        {
            // eventType is the event class's full name. Each matching mapping gets its own proxy
            // created in the module domain, so handlers run there; evt crosses the domain boundary
            // and so must be serializable or a MarshalByRefObject.
            foreach (var mapping in moduleInfo.EventMappings.Where(t => t.Event == eventType))
            {
                var proxy = (EventExecuteProxy)appDomain.CreateInstanceAndUnwrap(typeof(EventExecuteProxy).Assembly.FullName, typeof(EventExecuteProxy).FullName);
                proxy.Execute(moduleInfo.Assembly, mapping.Handler, evt);
            }
        }
        [Serializable]
        private class AppDomainDelegate
        {
            string requestServiceType;
            string serviceProviderType;
            int port;
            string serviceUri;

            public AppDomainDelegate(string requestServiceType, string serviceProviderType, int port, string serviceUri)
            {
                this.requestServiceType = requestServiceType;
                this.serviceProviderType = serviceProviderType;
                this.port = port;
                this.serviceUri = serviceUri;
            }
            public void RegisterOSGIService()
            {
                RemotingServiceHelper.RegisterOSGIService(requestServiceType, serviceProviderType, port, serviceUri);
            }
        }
    }
}
