/*
 * Defines an event type with no fields or properties, so an instance carries no data beyond its
 * type.
 */
namespace OrderPDFProcessor.PublicInterfaces.Events
{
    public class PDFUpdatedEvent
    {
        public PDFUpdatedEvent() { }
    }
}
