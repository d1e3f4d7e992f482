/*
 * Reads the XML configuration into model objects. Manifests.xml, in the application base
 * directory, lists one module manifest path per Manifest element. It also holds the global
 * ServicePort and an optional RemoteServiceMap. Each listed manifest is parsed into a ModuleInfo.
 * Both Load methods read Manifests.xml on their own and throw if it is missing; a missing required
 * element surfaces as an exception from the XML access or the parse call.
 */
using System;
using System.Collections.Generic;
using OSGIFramework.BundleContexts;
using System.Xml.Linq;
using System.IO;

namespace OSGIFramework.Configuration
{
    public static class ManifestsConfigParser
    {
        public static readonly string ManifestFileName = "Manifest.xml";
        public static readonly string ManifestFileCollectionName = "Manifests.xml";
        /// <summary>
        /// 加载Manifests.xml
        /// </summary>
        public static List<ModuleInfo> LoadManifests()
        {
            // Only the application base directory is searched, not the working directory.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ManifestFileCollectionName);
            if (!File.Exists(file))
                throw new Exception(ManifestFileCollectionName + " not found!");

            var manifestPaths = new List<string>();
            var root = XElement.Load(file);
            foreach (var m in root.Elements("Manifest"))
            {
                // Blank or whitespace-only Manifest elements are skipped.
                if (m.Value != null && m.Value.Trim().Length > 0)
                    manifestPaths.Add(m.Value);
            }
            var moduleConfigs = new List<ModuleInfo>();
            foreach (var manifest in manifestPaths)
            {
                // Paths are used as written, so relative ones resolve against the process's
                // current directory.
                if (!File.Exists(manifest))
                    throw new Exception("Cannot found manifest file: " + manifest);

                // The first missing file throws, so no partial list is ever returned.
                moduleConfigs.Add(ParseDetailSettings(manifest));
            }
            return moduleConfigs;
        }
        /// <summary>
        /// 加载GlobalSettings
        /// </summary>
        public static GlobalSettingInfo LoadGlobalSetting()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ManifestFileCollectionName);
            if (!File.Exists(file))
                throw new Exception(ManifestFileCollectionName + " not found!");

            var config = new GlobalSettingInfo();
            config.RemoteServices = new List<RemoteServiceInfo>();
            var root = XElement.Load(file);

            // ServicePort is required; a missing element or non-integer text throws.
            config.ServicePort = int.Parse(root.Element("ServicePort").Value);
            // With no RemoteServiceMap, or an empty one, the list stays empty but is never null.
            if (root.Element("RemoteServiceMap") == null || !root.Element("RemoteServiceMap").HasElements)
                return config;

            foreach (var t in root.Element("RemoteServiceMap").Elements("Service"))
            {
                var rsInfo = new RemoteServiceInfo();
                // The element text is the requested interface's full name, which
                // GetRemoteServiceMap matches exactly; the TargetIP and TargetPort attributes are
                // both required.
                rsInfo.RequestServiceType = t.Value;
                rsInfo.TargetIP = t.Attribute("TargetIP").Value;
                rsInfo.TargetPort = int.Parse(t.Attribute("TargetPort").Value);
                config.RemoteServices.Add(rsInfo);
            }
            return config;
        }
        public static ModuleInfo ParseDetailSettings(string manifestPath)
        {
            var moduleConfig = new ModuleInfo();
            // The manifest's folder becomes the module domain's ApplicationBase, so the module's
            // assembly is probed there.
            moduleConfig.ModuleRootPath = Path.GetDirectoryName(manifestPath);
            moduleConfig.ManifestName = Path.GetFileName(manifestPath);
            var root = XElement.Load(manifestPath);
            // Name, Assembly, Version and Activator are required; Name also becomes the module's
            // AppDomain name and its service-map key.
            moduleConfig.Name = root.Element("Name").Value;
            moduleConfig.Assembly = root.Element("Assembly").Value;
            moduleConfig.Version = root.Element("Version").Value;
            moduleConfig.Activator = root.Element("Activator").Value;

            // Launchable and LaunchEntry are optional; Launchable accepts true or false in any
            // case.
            if (root.Element("Launchable") != null)
                moduleConfig.Launchable = bool.Parse(root.Element("Launchable").Value);
            if (root.Element("LaunchEntry") != null)
                moduleConfig.LaunchEntry = root.Element("LaunchEntry").Value;
            moduleConfig.RequiredServices = new List<string>();
            foreach (var t in root.Elements("RequiredService"))
            {
                string requiredService = t.Value;
                moduleConfig.RequiredServices.Add(requiredService);
            }
            moduleConfig.ProvidedServices = new List<string>();
            foreach (var t in root.Elements("ProvidedService"))
            {
                string providedService = t.Value;
                moduleConfig.ProvidedServices.Add(providedService);
            }
            moduleConfig.EventMappings = new List<EventHandlerMapInfo>();
            foreach (var t in root.Elements("EventMapping"))
            {
                // Each mapping reads "EventType, HandlerType": "App.Saved, App.SavedHandler" gives
                // Event App.Saved and Handler App.SavedHandler. Parts after a second comma are
                // dropped, and text without a comma throws.
                var ss = t.Value.Split(",".ToCharArray());
                var map = new EventHandlerMapInfo();
                map.Event = ss[0].Trim();
                map.Handler = ss[1].Trim();
                moduleConfig.EventMappings.Add(map);
            }
            return moduleConfig;
        }
    }
}
