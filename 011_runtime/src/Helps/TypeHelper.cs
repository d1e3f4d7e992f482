/*
 * Finds a type by full name in assembly files on disk. An assembly already loaded in the current
 * AppDomain is reused when its full name matches; otherwise it is loaded from its bytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using OSGIFramework.BundleContexts;

namespace OSGIFramework.Helps
{
    public class TypeHelper
    {
        public static Type ParseType(string moduleName, string typeModule, string typeFullName)
        {
            // The path starts at the application base directory. A non-blank module name replaces
            // it with that module's root path, and a non-blank typeModule is appended to it, so
            // the result may name either a file or a folder.
            string file = AppDomain.CurrentDomain.BaseDirectory;
            if (moduleName != null && moduleName.Trim().Length > 0)
                file = BundleContext.Current.GetModuleInfo(moduleName).ModuleRootPath;

            if (typeModule != null && typeModule.Trim().Length > 0)
            {
                file = Path.Combine(file, typeModule);
            }

            if (File.Exists(file))
            {
                return TryGetType(typeFullName, file);
            }
            else
            {
                // For a folder, each .dll is tried in turn and the first one that defines the type
                // is returned. Files that are not valid assemblies throw BadImageFormatException
                // and are skipped.
                string[] files = Directory.GetFiles(file, "*.dll");
                foreach (string item in files)
                {
                    Type type;
                    try
                    {
                        type = TryGetType(typeFullName, item);
                    }
                    catch (BadImageFormatException)
                    {
                        continue;
                    }
                    if (type != null) return type;
                }
            }
            return null;
        }

        private static Type TryGetType(string typeFullName, string dllFile)
        {
            string name = AssemblyName.GetAssemblyName(dllFile).FullName;
            // Matching on the full name keeps a second copy of an assembly that is already loaded
            // from being loaded.
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.FullName == name);
            if (assembly == null)
            {
                byte[] bytes = File.ReadAllBytes(dllFile);
                assembly = Assembly.Load(bytes);
            }
            return assembly.GetType(typeFullName);
        }
    }
}
