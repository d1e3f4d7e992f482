/*
 * Empty abstract base class implementing IBundle; it adds no members of its own.
 */
using OSGIFramework.BundleContexts;

namespace OSGIFramework
{
    public abstract class Bundle : IBundle
    {
    }
}
