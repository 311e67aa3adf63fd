using System;
using System.Diagnostics;
using System.IO;

namespace ManagerPort.Tests
{
    /// <summary>
    /// Runs the MFP device stand-in (stubs/DeviceStandIn) on a loopback address, fresh from a data
    /// file beside the test assembly, for the time of one test. Shared by the test projects that
    /// talk to a device (linked into each).
    /// </summary>
    sealed class StandInDevice : IDisposable
    {
        readonly Process m_Process;
        readonly string m_Jobs = Path.Combine(Path.GetTempPath(), "devjobs-" + Guid.NewGuid().ToString("N"));

        public StandInDevice(string address, string dataFile)
        {
            // CodeBase, not Location: with shadow copies the assembly runs from a folder without the stand-in.
            string folder = Path.GetDirectoryName(new Uri(typeof(StandInDevice).Assembly.CodeBase).LocalPath);
            var info = new ProcessStartInfo("mono", string.Format("DeviceStandIn.exe {0} {1} \"{2}\"", address, dataFile, m_Jobs))
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            m_Process = Process.Start(info);
            if (m_Process.StandardOutput.ReadLine() != "ready")
            {
                Dispose();
                throw new InvalidOperationException("The device stand-in did not start.");
            }
        }

        public void Dispose()
        {
            m_Process.StandardInput.Close();
            if (!m_Process.WaitForExit(10000))
            {
                m_Process.Kill();
            }
            m_Process.Dispose();
            if (Directory.Exists(m_Jobs))
            {
                Directory.Delete(m_Jobs, true);
            }
        }
    }
}
