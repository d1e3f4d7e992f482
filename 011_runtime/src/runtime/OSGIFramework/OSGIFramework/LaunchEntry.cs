/*
 * Abstract entry point, callable across AppDomains, whose Launch receives command-line style
 * arguments.
 */
using System;
using OSGIFramework.BundleContexts;

namespace OSGIFramework
{
    public abstract class LaunchEntry : MarshalByRefObject, ILaunchEntry
    {
        public abstract void Launch(string[] args);
    }
}
