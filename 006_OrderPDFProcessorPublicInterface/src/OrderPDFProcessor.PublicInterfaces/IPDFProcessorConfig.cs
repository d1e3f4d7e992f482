/*
 * Declares one method returning a base path string; the interface sets no format, validation or
 * null rule for it.
 */
namespace OrderPDFProcessor.PublicInterfaces
{
    public interface IPDFProcessorConfig
    {
        string GetPDFRepositoryBasePath();
    }
}
