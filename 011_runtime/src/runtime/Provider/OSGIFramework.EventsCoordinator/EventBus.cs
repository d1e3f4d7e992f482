using System;

namespace OSGIFramework.EventsCoordinator
{
    public class EventBus : IEventBus
    {
        public void TriggerEvent<T>(T evt) where T : class
        {
            throw new NotImplementedException();
        }
    }
}
