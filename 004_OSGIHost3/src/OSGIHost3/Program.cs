/*
 * Starts a BundleRuntime, waits for a key press, then stops and disposes it.
 */
using System;
using OSGIFramework;

namespace OSGIHost3
{
    class Program
    {
        static void Main(string[] args)
        {
            BundleRuntime Host=new BundleRuntime();
            Host.Start();
            Console.WriteLine("Server 3 Started");
            // Blocks here so the runtime keeps running until a key is pressed.
            Console.ReadKey();
            Host.Stop();
            Host.Dispose();
            Host = null;
            
        }
    }
    
}
