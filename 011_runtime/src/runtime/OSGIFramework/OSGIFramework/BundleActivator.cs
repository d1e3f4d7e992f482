/*
 * Abstract activator base that can be called across AppDomains; subclasses receive the module's
 * BundleContext in Startup and in Stop.
 */
using System;
using OSGIFramework.BundleContexts;

namespace OSGIFramework
{
    public abstract class BundleActivator : MarshalByRefObject, IBundleActivator
    {
        public abstract void Startup(BundleContext bc);
        public abstract void Stop(BundleContext bc);
    }
}
