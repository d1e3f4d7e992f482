/*
 * Supplies the PDF repository base path as a fixed placeholder string, after logging the current
 * AppDomain's friendly name between divider lines.
 */
using OSGIFramework;
using OrderPDFProcessor.PublicInterfaces;
using System;

namespace OrderPDFProcessor
{
    internal class PDFProcessorConfigImpl : ServiceProvider, IPDFProcessorConfig
    {
        public string GetPDFRepositoryBasePath()
        {
            Console.WriteLine("------------------------");
            Console.WriteLine(AppDomain.CurrentDomain.FriendlyName);
            Console.WriteLine("------------------------");
            Console.WriteLine("GetPDFRepositoryBasePath()");
            return "this is a mock path";
        }
    }
    
}
