/*
 * Handles OrderAddedEvent by printing a fixed console message without reading the event's
 * contents.
 */
using System;
using OSGIFramework;
using OrderModule.PublicInterfaces.Events;


namespace OrderPDFProcessor
{
    internal class EventHandlers : IEventHandler<OrderAddedEvent>
    {
        #region IEventHandler<OrderAddedEvent> Members

        public void Handle(OrderAddedEvent evt)
        {
            Console.WriteLine("From event handlers, OrderAddedEvent.");
        }

        #endregion
    }
}
