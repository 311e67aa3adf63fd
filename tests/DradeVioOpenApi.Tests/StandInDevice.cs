using System;
using System.Diagnostics;
using System.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DradeVioOpenApi.Tests
{
    /// <summary>
    /// Runs the MFP device stand-in (stubs/DeviceStandIn) on a loopback address of this part's
    /// range, fresh from its sample data file, for the time of one test.
    /// </summary>
    sealed class StandInDevice : IDisposable
    {
        public const string Address = "127.0.0.31";

        readonly Process m_Process;
        readonly string m_Jobs = Path.Combine(Path.GetTempPath(), "devjobs-" + Guid.NewGuid().ToString("N"));

        public StandInDevice()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            var info = new ProcessStartInfo("mono", string.Format("DeviceStandIn.exe {0} device.xml \"{1}\"", Address, m_Jobs))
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
