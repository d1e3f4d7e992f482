/*
 * Context for code running inside a module's AppDomain, created once per domain on the first read
 * of Current and named after that domain.
 */
using System;

namespace OSGIFramework.BundleContexts
{
    /// <summary>
    /// represent sandbox bundle context
    /// </summary>
    public class SandBoxModuleContext : BundleContext
    {
        private static SandBoxModuleContext instance;
        /// <summary>
        /// current module name
        /// </summary>
        /// <param name="moduleName"></param>
        private SandBoxModuleContext(string moduleName)
        {
            this.Name = moduleName;
        }

        /// <summary>
        /// current sandbox instance
        /// </summary>
        public static SandBoxModuleContext Current
        {
            get
            {
                // The default domain has no module behind it, so this context is refused there;
                // BundleContext.Current picks RuntimeContext instead.
                if (AppDomain.CurrentDomain.IsDefaultAppDomain())
                    throw new Exception("SandBoxModuleContext cannot be used in default domain");
                if (instance != null)
                    return instance;
                else
                {
                    // ModuleSandBox gives each domain the module's name as its friendly name, so
                    // Name equals the module name used in the service maps.
                    instance = new SandBoxModuleContext(AppDomain.CurrentDomain.FriendlyName);
                    return instance;
                }
            }
        }
    }
}
