/*
 * Declares an empty interface; implementing types gain no required members from it.
 */
namespace OSGIFramework.ServicesCoordinator
{
    public interface IServicesBus
    {
    }
}
