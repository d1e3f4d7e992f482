/*
 * Empty abstract base for service providers, callable across AppDomains through
 * MarshalByRefObject.
 */
using System;
using OSGIFramework.BundleContexts;

namespace OSGIFramework
{
    public abstract class ServiceProvider : MarshalByRefObject
    {

    }
}
