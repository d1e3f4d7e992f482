using System;
using System.Linq;
using OrderModule.PublicInterfaces;
using OrderModule.PublicInterfaces.Dtos;
using OrderPDFProcessor.PublicInterfaces;
using OSGIFramework.BundleContexts;
using Xunit;

namespace OSGIFramework.Tests
{
    public class ServicesTests
    {
        /// <summary>
        /// the test assembly's own host program, started from its folder like the others
        /// (the test host's domain is not based there, so BundleRuntime cannot start in it)
        /// </summary>
        static void Main()
        {
            // runs as its own program, started by the test below
            var runtime = new BundleRuntime();
            runtime.Start();
            var context = BundleContext.Current;
            //the remote one, from this host's own port, stays open while the next one is opened
            var remote = (IOrderProcessor)context.GetProvidedServices(typeof(IOrderProcessor).FullName).Last();
            Console.WriteLine(context.GetProvidedService<IOrderProcessor>().PlaceOrder(new OrderDto()));
            Console.WriteLine(remote.PlaceOrder(new OrderDto()));
            context.GetProvidedService<IPDFProcessor>().RemovePDFByOrderID("1");
            var config = context.GetProvidedService<IPDFProcessorConfig>();
            Console.WriteLine(config.GetPDFRepositoryBasePath());
            runtime.Stop();
            // after Dispose the sandbox domains are unloaded, so the held config proxy throws
            runtime.Dispose();
            try
            {
                config.GetPDFRepositoryBasePath();
            }
            catch (AppDomainUnloadedException e)
            {
                Console.WriteLine(e.GetType().Name);
            }
        }

        [Fact]
        public void ServicesAreGotInTheHostAndRunInTheirSandboxes()
        {
            var lines = HostProcess.Run("OSGIFramework.Tests", "OSGIFramework.Tests.exe").ToList();
            // each call prints its sandbox's domain name two lines after its message
            Func<string, string> domainAfter = line => lines[lines.IndexOf(line) + 2];

            Assert.Equal("LoggingModule", domainAfter("LogImpl: log something..."));
            Assert.Equal("OrderModule", domainAfter("PlaceOrder body"));
            Guid order;
            // one order from the local service and one from the remote, both non-empty and
            // distinct
            Assert.Equal(2, lines.Where(l => Guid.TryParse(l, out order) && order != Guid.Empty).Distinct().Count());
            Assert.Equal("OrderPDFProcessor", domainAfter("RemovePDFByOrderID(1)"));
            // here the domain name comes two lines before the message
            Assert.Equal("OrderPDFProcessor", lines[lines.IndexOf("GetPDFRepositoryBasePath()") - 2]);
            Assert.Contains("this is a mock path", lines);
            // the exception name must be the last line printed
            Assert.Equal("AppDomainUnloadedException", lines.Last());
        }
    }
}
