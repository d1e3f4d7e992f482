/*
 * Serializable reply carrying the port and URI where a service was registered.
 */
using System;

namespace OSGIFramework.ConnectionChannel
{
    [Serializable]
    public class RemoteServiceDto
    {
        public int Port { get; set; }

        public string ServiceUri { get; set; }
    }
}
