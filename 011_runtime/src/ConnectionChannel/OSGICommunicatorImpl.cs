/*
 * Opens a service by choosing a random TCP port and a fresh URI, registering the service there
 * through the current bundle context, and returning both to the caller.
 */
using System;
using OSGIFramework.BundleContexts;

namespace OSGIFramework.ConnectionChannel
{
    class OSGICommunicatorImpl : MarshalByRefObject, IOSGICommunicator
    {
        Random rdn = new Random();

        public RemoteServiceDto OpenService(string requestServiceType)
        {
            // The upper bound of Next is exclusive, so ports fall in 4000 to 5999.
            int port = rdn.Next(4000, 6000);
            string uri = Guid.NewGuid().ToString("N");

            BundleContext.Current.RegisterOSGIService(requestServiceType, port, uri);
            return new RemoteServiceDto() { Port = port, ServiceUri = uri };
        }

        public void CloseService(string requestServiceType)
        {
        }
    }
}
