/*
 * Context for the runtime side: a Current that is created lazily and cached, named after the
 * hosting domain, plus the per-module instances that ModuleSandBox builds with the public
 * constructor.
 */
using System;

namespace OSGIFramework.BundleContexts
{
    /// <summary>
    /// represents admin bundle context
    /// </summary>
    public class RuntimeContext : BundleContext
    {
        /// <summary>
        /// Per-AppDomain cache; per-module instances built through the constructor are not stored
        /// here.
        /// </summary>
        private static RuntimeContext instance;
        /// <summary>
        /// currentmodule name
        /// </summary>
        /// <param name="moduleName"></param>
        public RuntimeContext(string moduleName)
        {
            this.Name = moduleName;
        }

        /// <summary>
        /// current admin context instance
        /// </summary>
        public static RuntimeContext Current
        {
            get
            {
                if (instance != null)
                    return instance;
                else
                {
                    // Outside the default domain the name comes from the processor: the friendly
                    // name of the domain where it was constructed.
                    if (AppDomain.CurrentDomain.IsDefaultAppDomain())
                        instance = new RuntimeContext(AppDomain.CurrentDomain.FriendlyName);
                    else
                        instance = new RuntimeContext(GetRuntime().GetGlobalProcessor().InAppDomainName);
                    return instance;
                }
            }
        }
    }
}
