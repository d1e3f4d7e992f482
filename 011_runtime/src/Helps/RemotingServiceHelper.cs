/*
 * Publishes a module's type as a .NET Remoting well-known SingleCall service and opens a TCP
 * channel on the given port with binary formatters. Both overloads ask the current BundleContext
 * for the owning module and assembly file name, and TypeHelper.ParseType then loads the type from
 * that module's folder. The first overload exposes the requested type itself; the second exposes a
 * separate provider type, found through the provider's assembly name, and names its channel after
 * the port.
 */
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using OSGIFramework.BundleContexts;

namespace OSGIFramework.Helps
{
    public class RemotingServiceHelper
    {
        public static void RegisterOSGIService(string requestServiceType, int port, string serviceUri)
        {
            BundleContext context = BundleContext.Current;
            string moduleName = context.GetModuleName(requestServiceType);

            string dllName = context.GetDllName(requestServiceType);

            // SingleCall makes Remoting create a new object for every incoming call, so the served
            // type keeps no state between calls.
            RemotingConfiguration.RegisterWellKnownServiceType(TypeHelper.ParseType(moduleName, dllName, requestServiceType),
            serviceUri, WellKnownObjectMode.SingleCall);

            BinaryServerFormatterSinkProvider binaryProv = new BinaryServerFormatterSinkProvider();
            BinaryClientFormatterSinkProvider binaryClientProv = new BinaryClientFormatterSinkProvider();
            binaryProv.TypeFilterLevel = TypeFilterLevel.Low;
            IDictionary props = new Hashtable();
            props["port"] = port;
            TcpChannel channel = new TcpChannel(props, binaryClientProv, binaryProv);
            ChannelServices.RegisterChannel(channel);
        }

        public static void RegisterOSGIService(string requestServiceType, string serviceProviderType, int port, string serviceUri)
        {
            BundleContext context = BundleContext.Current;
            string moduleName = context.GetModuleName(requestServiceType);

            string dllName = context.GetServiceProviderDllName(requestServiceType);

            RemotingConfiguration.RegisterWellKnownServiceType(TypeHelper.ParseType(moduleName, dllName, serviceProviderType),
            serviceUri, WellKnownObjectMode.SingleCall);

            BinaryServerFormatterSinkProvider binaryProv = new BinaryServerFormatterSinkProvider();
            BinaryClientFormatterSinkProvider binaryClientProv = new BinaryClientFormatterSinkProvider();
            binaryProv.TypeFilterLevel = TypeFilterLevel.Low;
            IDictionary props = new Hashtable();
            props["port"] = port;
            // For port 5000 the channel is named "tcp5000", so each port gets its own channel
            // name.
            props["name"] = "tcp" + port;
            TcpChannel channel = new TcpChannel(props, binaryClientProv, binaryProv);
            // A channel registered earlier under the same name is removed first, so calling this
            // again for the same port does not make RegisterChannel fail on a duplicate name.
            IChannel registeredChannel = ChannelServices.GetChannel(channel.ChannelName);
            if (registeredChannel != null)
                ChannelServices.UnregisterChannel(registeredChannel);
            ChannelServices.RegisterChannel(channel);
        }
    }
}
