/*
 * Publishes an event, keyed by its type's full name, to every module sandbox through the runtime
 * processor.
 */
using OSGIFramework.BundleContexts;

namespace OSGIFramework.EventsCoordinator
{
    public class EventBus : IEventBus
    {
        public void TriggerEvent<T>(T evt) where T : class
        {
            BundleContext.GetRuntime().TriggerEvent(typeof(T).FullName, evt);
        }
    }
}
