/*
 * Describes one module as a set of settable properties: its location, manifest, name, version,
 * assembly, activator, launch details, current status, and the lists of services and events it
 * needs, offers or exports. No property is checked or derived from another, so each value is
 * exactly what the last writer set.
 */
using System;
using System.Collections.Generic;
using OSGIFramework;

namespace OSGIFramework
{
    public class ModuleInfo
    {
        private string moduleRootPath;

        public string ModuleRootPath
        {
            get { return moduleRootPath; }
            set { moduleRootPath = value; }
        }
        private string manifestName;

        public string ManifestName
        {
            get { return manifestName; }
            set { manifestName = value; }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private bool launchable;

        public bool Launchable
        {
            get { return launchable; }
            set { launchable = value; }
        }
        private string launchEntry;

        public string LaunchEntry
        {
            get { return launchEntry; }
            set { launchEntry = value; }
        }
        private string assembly;

        public string Assembly
        {
            get { return assembly; }
            set { assembly = value; }
        }
        private string version;

        public string Version
        {
            get { return version; }
            set { version = value; }
        }
        private string activator;

        public string Activator
        {
            get { return activator; }
            set { activator = value; }
        }

        private BundleStatus status;

        public BundleStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// The list fields start as null, not empty, so readers must check for null until a list
        /// has been assigned.
        /// </summary>
        private List<string> requiredServices;

        /// <summary>
        /// The getter returns the stored list itself, so adding to or removing from it changes this
        /// module's data for every holder of the instance.
        /// </summary>
        public List<string> RequiredServices
        {
            get { return requiredServices; }
            set { requiredServices = value; }
        }

        private List<string> providedServices;

        public List<string> ProvidedServices
        {
            get { return providedServices; }
            set { providedServices = value; }
        }

        private List<string> exportEvents;

        public List<string> ExportEvents
        {
            get { return exportEvents; }
            set { exportEvents = value; }
        }

        /// <summary>
        /// EventHandlerMapInfo is a struct, so an element read from this list is a copy; to change
        /// a mapping, write a new value back at its index.
        /// </summary>
        private List<EventHandlerMapInfo> eventMappings;

        public List<EventHandlerMapInfo> EventMappings
        {
            get { return eventMappings; }
            set { eventMappings = value; }
        }
    }
}
