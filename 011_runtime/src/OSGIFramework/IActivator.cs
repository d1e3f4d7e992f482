/*
 * Declares a contract of two methods, Startup and Stop, each receiving a BundleContext.
 */
using OSGIFramework.BundleContexts;

namespace OSGIFramework
{
    public interface IActivator
    {
        void Startup(BundleContext bc);
        void Stop(BundleContext bc);
    }
}
