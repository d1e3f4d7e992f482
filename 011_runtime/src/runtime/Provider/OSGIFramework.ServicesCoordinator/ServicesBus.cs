/*
 * Declares an empty public class that implements IServicesBus.
 */
namespace OSGIFramework.ServicesCoordinator
{
    public class ServicesBus : IServicesBus
    {
    }
}
