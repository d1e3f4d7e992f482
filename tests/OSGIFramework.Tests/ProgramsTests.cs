/*
 * runs the built host programs and checks what they print. One theory checks, for each host, that
 * every listed module logs Init and Dispose in order, Startup before the host's start line and
 * Stop after it. Another checks the launcher's exact output. The last builds a copy of OSGIHost3
 * with UIModule in a temp folder and rewrites its manifests between runs to reach each failure
 * message.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace OSGIFramework.Tests
{
    public class ProgramsTests
    {
        [Theory]
        [InlineData("OSGIConsoleHost", "Running now...", "LoggingModule,UIModule,OrderModule,OrderPDFProcessor")]
        [InlineData("OSGIHost3", "Server 3 Started", "LoggingModule,UIModule,OrderModule,OrderPDFProcessor")]
        [InlineData("OSGIHostController", "Server 2 Started", "LoggingModule,OrderModule,OrderPDFProcessor")]
        public void HostStartsAndStopsEveryListedModule(string program, string started, string modules)
        {
            var lines = HostProcess.Run(program, program + ".exe").ToList();
            var names = modules.Split(',');

            Assert.Equal(names.Select(m => "SandBox [" + m + "] Init"), lines.Where(l => l.EndsWith("] Init")));
            // if the start line is missing, IndexOf gives -1; Take(-1) yields nothing, so the
            // Startup count is 0 and the next assert fails.
            var startedAt = lines.IndexOf(started);
            Assert.Equal(names.Length, lines.Take(startedAt).Count(l => l.EndsWith(" Startup")));
            Assert.Equal(names.Length, lines.Skip(startedAt).Count(l => l.EndsWith(" Stop")));
            Assert.Equal(names.Select(m => "SandBox [" + m + "] Dispose"), lines.Where(l => l.EndsWith("] Dispose")));
        }

        [Fact]
        public void ConsoleLauncherRunsTheLaunchEntryInTheModulesDomain()
        {
            // the output must be exactly the module name, the launch line and each extra argument
            // prefixed with "arg:".
            var lines = HostProcess.Run("OSGIFramework.ConsoleLauncher", "OSGIFramework.ConsoleLauncher.exe", "../Modules/UIModule a b");

            Assert.Equal(new[] { "UIModule", "From Launch", "arg:a", "arg:b" }, lines);
        }

        [Fact]
        public void HostSkipsANativeDllAndFailsOnMissingManifestsAndUnregisteredServices()
        {
            // a fresh root per run; Host and Modules sit side by side, so
            // "../Modules/UIModule/Manifest.xml" from the host folder reaches the copied module.
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var host = Path.Combine(root, "Host");
            var module = Path.Combine(root, "Modules", "UIModule");
            foreach (var dir in new[] { host, module })
                Directory.CreateDirectory(dir);
            // Manifests.xml is left out, so the first run takes the not-found path.
            foreach (var file in Directory.GetFiles(Path.Combine(HostProcess.Bin, "OSGIHost3"), "*.*").Where(f => !f.EndsWith("Manifests.xml")))
                File.Copy(file, Path.Combine(host, Path.GetFileName(file)));
            foreach (var file in Directory.GetFiles(Path.Combine(HostProcess.Bin, "Modules", "UIModule")))
                File.Copy(file, Path.Combine(module, Path.GetFileName(file)));
            //native dlls, until the folder lists one before OSGIFramework.dll, where the host looks for its own types
            for (int i = 0; i < 16 && Directory.GetFiles(host, "*.dll").TakeWhile(f => !f.EndsWith("OSGIFramework.dll")).All(f => !f.Contains("native")); i++)
                File.WriteAllBytes(Path.Combine(host, "native" + i + ".dll"), new byte[64]);
            // each call runs the host afresh, so it reads whatever Manifests.xml holds at that
            // moment.
            Func<string, bool> prints = message => HostProcess.Run(host, "OSGIHost3.exe").Any(l => l.Contains(message));
            // writes a Manifests.xml listing one manifest.
            Action<string> list = manifest => File.WriteAllText(Path.Combine(host, "Manifests.xml"),
                "<Manifests><ServicePort>9011</ServicePort><Manifest>" + manifest + "</Manifest></Manifests>");
            try
            {
                Assert.True(prints("Manifests.xml not found!"));

                list("../Modules/Missing/Manifest.xml");
                Assert.True(prints("Cannot found manifest file: ../Modules/Missing/Manifest.xml"));

                list("../Modules/UIModule/Manifest.xml");
                Assert.True(prints("Server 3 Started"));

                var manifest = Path.Combine(module, "Manifest.xml");
                // adds a provided service that the module does not register.
                File.WriteAllText(manifest, File.ReadAllText(manifest).Replace("</Manifest>", "<ProvidedService>UIModule.IMissing</ProvidedService></Manifest>"));
                list("../Modules/UIModule/Manifest.xml");
                Assert.True(prints("Not found service for: UIModule.IMissing"));
            }
            finally
            {
                // removed even when an assert fails.
                Directory.Delete(root, true);
            }
        }
    }
}
