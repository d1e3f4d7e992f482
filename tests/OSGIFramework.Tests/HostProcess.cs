/*
 * starts a built program from a folder under Bin with input, output and error redirected, and
 * collects both output streams into one shared list of trimmed lines. Callers read that list as
 * snapshots, poll it through WaitFor, or close the input through End and wait for the exit.
 * Dispose kills a program still running. Run chains these for a one-shot run under mono.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace OSGIFramework.Tests
{
    /// <summary>
    /// a built program started from its folder, its output lines collected
    /// </summary>
    class HostProcess : IDisposable
    {
        /// <summary>
        /// the parent of the test assembly's folder, so dir "OSGIHost3" resolves to a sibling
        /// folder of the tests' own.
        /// </summary>
        public static readonly string Bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(HostProcess).Assembly.Location), ".."));

        readonly Process process;
        readonly List<string> lines = new List<string>();

        public HostProcess(string dir, string command, string args)
        {
            process = Process.Start(new ProcessStartInfo(command, args)
            {
                WorkingDirectory = Path.Combine(Bin, dir),
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            // both streams share one handler and one list, in the order events arrive; a null Data
            // marks end of stream and is skipped, and the lock guards against the reader threads.
            DataReceivedEventHandler collect = (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data.Trim()); };
            process.OutputDataReceived += collect;
            process.ErrorDataReceived += collect;
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        public string[] Lines
        {
            // a copy, so callers can enumerate while more lines arrive.
            get { lock (lines) return lines.ToArray(); }
        }

        public string[] WaitFor(Func<string[], bool> done)
        {
            // at most 600 polls of 100 ms, about a minute; lines are returned even if done never
            // held, leaving the caller's asserts to fail.
            for (int i = 0; i < 600 && !done(Lines); i++)
                Thread.Sleep(100);
            return Lines;
        }

        /// <summary>
        /// sends text to the program's input, closes it, and waits for the program to end
        /// </summary>
        public string[] End(string input)
        {
            process.StandardInput.Write(input);
            // closing input lets a program reading to end of input go on.
            process.StandardInput.Close();
            // a bounded wait, so a hung program fails the test.
            Assert.True(process.WaitForExit(60000));
            // the wait without timeout also waits until the redirected output has been read to its
            // end.
            process.WaitForExit();
            return Lines;
        }

        public void Dispose()
        {
            // a program still running, as after WaitFor or a failed assert, is killed first.
            if (!process.HasExited)
                process.Kill();
            process.Dispose();
        }

        /// <summary>
        /// runs dir/exe under Mono with no input, so that Console.ReadKey returns at once
        /// </summary>
        public static string[] Run(string dir, string exe, string args = "")
        {
            using (var program = new HostProcess(dir, "mono", exe + " " + args))
                return program.End("");
        }
    }
}
