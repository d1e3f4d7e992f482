/*
 * Starts a bundle runtime, then loops forever: every half second it fetches the IOrderProcessor
 * service from the current bundle context by its full type name and prints what placing a blank
 * order returns.
 */
using OrderModule.PublicInterfaces;
using OrderModule.PublicInterfaces.Dtos;
using System;
using OSGIFramework;
using System.Threading;
using OSGIFramework.BundleContexts;
namespace DemoConsole
{
    class Program
    {
        static void Main(string[] args)
        {
            Thread.Sleep(2000);
            BundleRuntime bundleRuntime = new BundleRuntime();
            bundleRuntime.Start();
            Console.WriteLine("Server 1 Started");

            BundleContext context = BundleContext.Current;
            while (true)
            {
                Thread.Sleep(500);
                // The service is fetched again on every pass rather than cached before the loop.
                IOrderProcessor proc = (IOrderProcessor)context.GetProvidedService(typeof(IOrderProcessor).FullName);
                OrderDto order = new OrderDto();
                Console.WriteLine(proc.PlaceOrder(order));
            }
        }
    }
}
