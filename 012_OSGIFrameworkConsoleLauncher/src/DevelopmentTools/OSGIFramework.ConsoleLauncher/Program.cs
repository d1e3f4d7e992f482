/*
 * Runs a module in its own AppDomain: it reads the manifest under the root path given as the first
 * argument, creates a domain based at that path, builds the manifest's launch entry type inside
 * it, and hands the remaining arguments to Launch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using OSGIFramework;
using OSGIFramework.Configuration;
using System.IO;

namespace OSGIFramework.ConsoleLauncher
{
    class Program
    {
        static AppDomain appDomain;
        static void Main(string[] args)
        {
            //the first arg is module root path, set for AppDomain
            var rootPath = args[0];

            var modulePath = Path.Combine(rootPath, ManifestsConfigParser.ManifestFileName);

            var info = ManifestsConfigParser.ParseDetailSettings(modulePath);

            AppDomainSetup setup = new AppDomainSetup();
            // Assemblies for the new domain are probed from the module folder.
            setup.ApplicationBase = rootPath;

            appDomain = AppDomain.CreateDomain(info.Name, null, setup);

            // The created type must implement ILaunchEntry or this cast throws.
            var launcher = (ILaunchEntry)appDomain.CreateInstanceAndUnwrap(info.Assembly, info.LaunchEntry);

            List<string> entryArgs = new List<string>();

            //the first one is module root path, skip it
            foreach (string arg in args.Skip(1))
            {
                entryArgs.Add(arg);
            }

            // For args {root, a, b}, Launch receives {a, b}.
            launcher.Launch(entryArgs.ToArray());
        }
    }
}
