/*
 * Defines ServiceReference as an empty class with only a parameterless constructor and no state.
 */
namespace OSGIFramework
{
    public class ServiceReference
    {
        public ServiceReference ()
        {
        }
    }
}
