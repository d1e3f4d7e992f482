/*
 * Two hooks for an OSGI-style framework: an activator that prints a line when the bundle starts
 * and stops, and a launch entry that prints the app domain's name and its arguments.
 */
using System;
using OSGIFramework;
using OSGIFramework.BundleContexts;


namespace UIModule
{
    class Activator : BundleActivator
    {
        public override void Startup(BundleContext bc)
        {
             Console.WriteLine("UI Module Startup");
             
        }

        public override void Stop(BundleContext bc)
        {
            Console.WriteLine("UI Module Stop");
             
        }
    }
    public class ConsoleLaunchEntry : LaunchEntry
    {
        public override void Launch(string[] args)
        {
            Console.WriteLine(AppDomain.CurrentDomain.FriendlyName);
            Console.WriteLine("From Launch");
            // With an empty args array, only the two header lines are printed.
            foreach (var arg in args)
            {
                Console.WriteLine("        arg:" + arg);
            }
        }
    }
}
