/*
 * Declares an interface with no members, so implementing it requires no code.
 */
namespace OSGIFramework
{
    public interface IBundle
    {
    }
}
