using System;

namespace OSGIFramework.EventsCoordinator
{
    /// <summary>
    /// runs an event handler in the module's own AppDomain
    /// </summary>
    class EventExecuteProxy : MarshalByRefObject
    {
        public void Execute(string assembly, string handlerType, object evt)
        {
            var handler = AppDomain.CurrentDomain.CreateInstanceAndUnwrap(assembly, handlerType);
            // Closes IEventHandler<> over the runtime type of evt, so a null evt throws. The
            // handler must implement that exact closed interface.
            typeof(IEventHandler<>).MakeGenericType(evt.GetType()).GetMethod("Handle").Invoke(handler, new[] { evt });
        }
    }
}
