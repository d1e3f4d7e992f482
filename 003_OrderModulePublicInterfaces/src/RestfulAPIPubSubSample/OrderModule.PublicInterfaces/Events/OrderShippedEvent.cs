/*
 * Declares an empty class without the Serializable attribute and no access modifier, so it is
 * internal to its assembly.
 */
namespace OrderModule.PublicInterfaces.Events
{
    class OrderShippedEvent
    {
        public OrderShippedEvent()
        { 
            
        }
    }
}
