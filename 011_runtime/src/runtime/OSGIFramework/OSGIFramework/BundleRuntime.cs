/*
 * Owns the container's lifecycle. Start parses Manifests.xml and the module manifests, builds the
 * processor (one AppDomain per module) and starts every module. Stop calls each activator's Stop,
 * and Dispose unloads the module domains.
 */
using System;
using OSGIFramework.Configuration;
using OSGIFramework.Processors;

namespace OSGIFramework
{
    /// <summary>
    /// BundleRuntime represents the whole OSGI container 
    /// </summary>
    public sealed class BundleRuntime : IDisposable
    {
        private BundleRuntimeProcessor processor;

        public void Start()
        {
            processor = new BundleRuntimeProcessor(ManifestsConfigParser.LoadGlobalSetting(), ManifestsConfigParser.LoadManifests());
            processor.Initialize();
        }
        public void Stop()
        {
            processor.Stop();
        }
        public void Dispose()
        {
            if (processor != null)
                processor.Dispose();
            processor = null;
        }
    }
}
