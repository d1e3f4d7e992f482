/*
 * Serializable description of one module: where it lives, its manifest, assembly, version and
 * activator, an optional launch entry, its lifecycle status, and the service and event names it
 * requires, provides or exports.
 */
using System;
using System.Collections.Generic;

namespace OSGIFramework.Configuration
{
    [Serializable]
    public class ModuleInfo
    {
        /// <summary>
        /// TypeHelper.ParseType uses this folder as the base path when it resolves a type belonging
        /// to this module.
        /// </summary>
        public string ModuleRootPath { get; set; }
        public string ManifestName { get; set; }
        public string Name { get; set; }
        public bool Launchable { get; set; }
        public string LaunchEntry { get; set; }
        public string Assembly { get; set; }
        public string Version { get; set; }
        public string Activator { get; set; }
        public BundleStatus Status { get; set; }


        public List<string> RequiredServices { get; set; }
        public List<string> ProvidedServices { get; set; }
        public List<string> ExportEvents { get; set; }
        /// <summary>
        /// Each entry pairs an event name with a handler name.
        /// </summary>
        public List<EventHandlerMapInfo> EventMappings { get; set; }
    }

    [Serializable]
    public struct EventHandlerMapInfo
    {
        public string Event { get; set; }
        public string Handler { get; set; }
    }
}
