/*
 * Handles a PDF removal request only by logging the order ID and the current AppDomain's friendly
 * name; a null ID prints as empty.
 */
using OSGIFramework;
using OrderPDFProcessor.PublicInterfaces;
using System;

namespace OrderPDFProcessor
{
    internal class PDFProcessorImpl : ServiceProvider, IPDFProcessor
    {
        public void RemovePDFByOrderID(string orderId)
        {
            Console.WriteLine("RemovePDFByOrderID(" + orderId + ")");
            Console.WriteLine("------------------------");
            Console.WriteLine(AppDomain.CurrentDomain.FriendlyName);
            Console.WriteLine("------------------------");
        }
    }
}
