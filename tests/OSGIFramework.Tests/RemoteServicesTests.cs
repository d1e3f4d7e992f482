/*
 * starts Server 2 once for both tests through the class fixture, runs Demo against it until two
 * Guid lines appear, then ends Server 2 and keeps its output. The tests only read that saved
 * output. They count the PlaceOrder lines, match each to its log and event lines, and check the
 * domain name printed two lines later.
 */
using System;
using System.Linq;
using System.Threading;
using Xunit;

namespace OSGIFramework.Tests
{
    public class RemoteServicesTests : IClassFixture<RemoteServicesTests.Servers>
    {
        /// <summary>
        /// Server 2 kept up on a terminal, Demo (Server 1) placing orders on it until two Guids are read
        /// </summary>
        public class Servers
        {
            public readonly string[] Server2;
            public readonly Guid[] Orders;

            public Servers()
            {
                // script runs the host on a terminal and discards the transcript to /dev/null, so
                // the host waits instead of ending at once as under Run.
                using (var server2 = new HostProcess("OSGIHostController", "script", "-qfc \"mono OSGIHostController.exe\" /dev/null"))
                {
                    server2.WaitFor(lines => lines.Contains("Server 2 Started"));
                    using (var demo = new HostProcess("Demo", "mono", "Demo.exe"))
                    {
                        Guid order;
                        // lines that parse as Guids are the order ids; they are filtered again
                        // after the wait.
                        Orders = demo.WaitFor(lines => lines.Count(l => Guid.TryParse(l, out order)) >= 2)
                            .Where(l => Guid.TryParse(l, out order)).Select(Guid.Parse).ToArray();
                    }
                    // gives Server 2 a second to print output for the last orders before its input
                    // is closed.
                    Thread.Sleep(1000);
                    Server2 = server2.End("x");
                }
            }
        }

        readonly Servers servers;
        readonly int placed;

        public RemoteServicesTests(Servers servers)
        {
            this.servers = servers;
            // can exceed Orders.Length, as Demo may place more orders before it is disposed.
            placed = servers.Server2.Count(l => l.EndsWith("PlaceOrder body"));
        }

        int[] LinesEndingWith(string text)
        {
            return Enumerable.Range(0, servers.Server2.Length).Where(i => servers.Server2[i].EndsWith(text)).ToArray();
        }

        [Fact]
        public void DemoPlacesItsOrdersOnServer2()
        {
            Assert.Equal(servers.Orders.Length, servers.Orders.Distinct().Count());
            Assert.True(servers.Orders.Length >= 2);
            Assert.True(placed >= servers.Orders.Length);
            // the domain name follows two lines after each call's body; a body at index 10 needs
            // "OrderModule" at 12.
            Assert.All(LinesEndingWith("PlaceOrder body"), i => Assert.Equal("OrderModule", servers.Server2[i + 2]));
            Assert.All(LinesEndingWith("LogImpl: log something..."), i => Assert.Equal("LoggingModule", servers.Server2[i + 2]));
            // each placed order must log exactly once.
            Assert.Equal(placed, LinesEndingWith("LogImpl: log something...").Length);
            Assert.Contains("SandBox [OrderModule] Dispose", servers.Server2);
        }

        [Fact]
        public void EveryOrderReachesThePDFProcessorsEventHandler()
        {
            Assert.True(placed >= 2);
            // one handler line for each placed order.
            Assert.Equal(placed, servers.Server2.Count(l => l == "From event handlers, OrderAddedEvent."));
        }
    }
}
