/*
 * Remote contract for opening and closing a service by its type name.
 */
namespace OSGIFramework.ConnectionChannel
{
    public interface IOSGICommunicator
    {
        RemoteServiceDto OpenService(string requestServiceType);

        void CloseService(string requestServiceType);
    }
}
