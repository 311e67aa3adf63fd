/*
 * Runs umpInstallerSupport.exe under mono twice against a throwaway local Mono event log folder.
 * It checks that both runs exit with 0 and that the event source folder exists after each run, so
 * registering a source that already exists is expected to succeed.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace umpInstallerSupport.Tests
{
    public class EventSourceTests
    {
        private static int RunInstallerSupport(string logFolder)
        {
            var info = new ProcessStartInfo("mono", "umpInstallerSupport.exe")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
            };
            // With a local event log, Mono keeps logs as folders under the given path, which is
            // why the registered source shows up as Application/LK-114_ManagerPort there.
            info.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + logFolder;
            using (var process = Process.Start(info))
            {
                process.WaitForExit(60000);
                return process.ExitCode;
            }
        }

        [Fact]
        public void RegistersTheEventSourceAndASecondRunFindsIt()
        {
            string logFolder = Path.Combine(Path.GetTempPath(), "evlog-" + Guid.NewGuid().ToString("N"));
            string sourceFolder = Path.Combine(logFolder, "Application", "LK-114_ManagerPort");
            try
            {
                Assert.Equal(0, RunInstallerSupport(logFolder));
                Assert.True(Directory.Exists(sourceFolder));
                Assert.Equal(0, RunInstallerSupport(logFolder));
                Assert.True(Directory.Exists(sourceFolder));
            }
            finally
            {
                // Cleans up the log folder whether or not the asserts passed.
                if (Directory.Exists(logFolder)) Directory.Delete(logFolder, true);
            }
        }
    }
}
