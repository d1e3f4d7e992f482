/*
 * Registers LogImpl as the ILog service when the bundle starts and removes it when the bundle
 * stops, announcing each step on the console.
 */
using LoggingModule.PublicInterfaces;
using OSGIFramework;
using OSGIFramework.BundleContexts;
using System;

namespace LoggingModule
{
    class Activator : BundleActivator {

        public override void Startup(BundleContext bc)
        {
            Console.WriteLine("LoggingModule Startup");
            BundleContext.Current.RegisterProvidedService<ILog, LogImpl>();
        }

        public override void Stop(BundleContext bc)
        {
            Console.WriteLine("LoggingModule Stop");
            // The type pair matches Startup's, so the registration made there is the one
            // withdrawn.
            BundleContext.Current.UnRegisterProvidedService<ILog, LogImpl>();
        }


    }
}
