namespace OrderModule.PublicInterfaces.Events
{
    public class OrderAddedEvent
    {
        public OrderAddedEvent()
        {
            
        }
    }
}
