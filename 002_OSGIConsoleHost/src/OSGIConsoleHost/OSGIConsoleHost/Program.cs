/*
 * Starts a BundleRuntime, keeps it running until a key is pressed, then stops and disposes it.
 */
using System;
using OSGIFramework;

namespace OSGIConsoleHost
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Starting...") ;

            var br = new BundleRuntime();
            br.Start();

            Console.WriteLine("Running now...");

            Console.WriteLine("...............Press any key to stop............");

            // Blocks here, so the runtime stays started until any key is pressed.
            Console.ReadKey();


            br.Stop();
            br.Dispose();

            br = null;
        }
    }
}
