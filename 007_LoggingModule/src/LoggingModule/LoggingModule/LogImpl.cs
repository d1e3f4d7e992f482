/*
 * Implements ILog by printing each prefixed message to the console, followed by the current
 * application domain's friendly name between separator lines.
 */
using LoggingModule.PublicInterfaces;
using OSGIFramework;
using System;

namespace LoggingModule
{
    class LogImpl : ServiceProvider,ILog
    {

        public void Log(string msg)
        {
            Console.WriteLine("LogImpl: " + msg);
            Console.WriteLine("------------------------"); 
            Console.WriteLine(AppDomain.CurrentDomain.FriendlyName);
            Console.WriteLine("------------------------");
        }


    }
}
