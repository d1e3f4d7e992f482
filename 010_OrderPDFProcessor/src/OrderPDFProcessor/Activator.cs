/*
 * Ties this bundle's lifecycle to its two services: startup registers the config and processor
 * implementations against their public interfaces, and stop unregisters the same pairs, logging
 * each step to the console.
 */
using System.Xml.Schema;
using System;

using OSGIFramework;
using OSGIFramework.BundleContexts;
using OrderPDFProcessor.PublicInterfaces;

namespace OrderPDFProcessor
{
    internal class Activator : BundleActivator
    {
        public override void Startup(BundleContext bc)
        {
            Console.WriteLine("OrderPDFProcessor Startup");
            // Registration goes through BundleContext.Current rather than the bc argument passed
            // in; Stop does the same.
            BundleContext.Current.RegisterProvidedService<IPDFProcessorConfig, PDFProcessorConfigImpl>();
            BundleContext.Current.RegisterProvidedService<IPDFProcessor, PDFProcessorImpl>();
        }

        public override void Stop(BundleContext bc)
        {
            Console.WriteLine("OrderPDFProcessor Stop");
            BundleContext.Current.UnRegisterProvidedService<IPDFProcessorConfig, PDFProcessorConfigImpl>();
            BundleContext.Current.UnRegisterProvidedService<IPDFProcessor, PDFProcessorImpl>();
        }
    }
}
