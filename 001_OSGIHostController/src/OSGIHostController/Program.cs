/*
 * Console entry point: after a one-second pause it starts a bundle runtime, waits for a keypress,
 * then stops and disposes it.
 */
using System;
using System.Threading;
using OSGIFramework;

namespace OSGIHost2
{
    class Program
    {
        static void Main(string[] args)
        {
            Thread.Sleep(1000);
            BundleRuntime r1 = new BundleRuntime();
            r1.Start();
            Console.WriteLine("Server 2 Started");
            // The main thread blocks here, so the runtime stays started until any key is pressed.
            Console.ReadKey();
            r1.Stop();
            r1.Dispose();
            r1 = null;
        }
    }
}
