/*
 * Declares one void operation keyed by an order ID string; the interface fixes no behaviour for
 * null or unknown IDs.
 */
namespace OrderPDFProcessor.PublicInterfaces
{
    public interface IPDFProcessor
    {
        void RemovePDFByOrderID(string orderId);
    }
}
