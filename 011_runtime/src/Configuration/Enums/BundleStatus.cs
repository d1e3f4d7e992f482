/*
 * Lifecycle states a module can be in, kept in ModuleInfo.Status.
 */
namespace OSGIFramework
{
    public enum BundleStatus
    {
        Install,
        Update,
        Refresh,
        Start,
        Stop,
        Uninstall
    }
}
