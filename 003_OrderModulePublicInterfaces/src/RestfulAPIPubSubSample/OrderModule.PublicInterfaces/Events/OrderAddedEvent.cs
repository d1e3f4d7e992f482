/*
 * Declares a public, serializable class that holds no data and has only an empty constructor.
 */
using System;

namespace OrderModule.PublicInterfaces.Events
{
    [Serializable]
    public class OrderAddedEvent
    {
        public OrderAddedEvent()
        {
            
        }
    }
}
