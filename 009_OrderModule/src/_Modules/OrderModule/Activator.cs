/*
 * Ties OrderProcessorImpl to the bundle lifecycle: Startup registers it as the IOrderProcessor
 * provider in the current bundle context, and Stop removes it, each writing a console line.
 */
using OSGIFramework;
using OSGIFramework.BundleContexts;
using OrderModule.PublicInterfaces;

namespace OrderModule
{
    class Activator : BundleActivator
    {
        public override void Startup(BundleContext bc)
        {
            System.Console.WriteLine("OrderModule Startup");
            BundleContext.Current.RegisterProvidedService<IOrderProcessor, OrderProcessorImpl>();
        }

        public override void Stop(BundleContext bc)
        {
            System.Console.WriteLine("OrderModule Stop");
            // Must name the same interface and implementation pair as Startup.
            BundleContext.Current.UnRegisterProvidedService<IOrderProcessor, OrderProcessorImpl>();
        }
    }
}
