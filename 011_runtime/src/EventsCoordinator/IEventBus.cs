/*
 * Publishing contract: TriggerEvent hands an event object to the bus.
 */
namespace OSGIFramework.EventsCoordinator
{
    public interface IEventBus
    {
        void TriggerEvent<T>(T evt) where T : class;
    }
}
