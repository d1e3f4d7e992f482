/*
 * Declares a contract with one method that accepts a string and returns nothing.
 */
namespace LoggingModule.PublicInterfaces
{
    public interface ILog
    {
        void Log(string msg);
    }
}
