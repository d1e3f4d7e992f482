/*
 * Declares an internal class that has no members.
 */
namespace OSGIFramework.ServicesCoordinator
{
    class ServiceProxy
    {
    }
}
