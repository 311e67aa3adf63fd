/*
 * Starts and stops the external processes that the print path tests talk to: two snmpd agents, a
 * DeviceStandIn print port on three loopback addresses, and a ResultReceiver for the client
 * machine. The constructor walks up to the solution root and creates a fresh temp work folder. It
 * then starts each process through Start, which blocks until that process prints its ready line
 * and keeps collecting its output afterwards. Jobs, WaitForJob and ClearJobs read the per-MFP job
 * folders under the work folder. Dispose ends every started process and deletes the folder, and
 * the constructor calls it itself when a start fails.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ompTalralinWrapper.Tests
{
    /// <summary>
    /// The simulated devices and client machine of the print path tests, one process each: snmpd as
    /// the SNMP agents, DeviceStandIn as the raw print ports, ResultReceiver as the client machine.
    /// </summary>
    public sealed class StandIns : IDisposable
    {
        /// <summary>
        /// UDP port shared by both snmpd instances; each one binds it on its own loopback address.
        /// </summary>
        public const int SnmpPort = 10161;
        public const string FreeMfp = "127.0.0.41";      // snmpd with free ports (stubs/snmpd/mfp-free.conf) and a print port
        public const string BusyMfp = "127.0.0.42";      // snmpd with all ports busy (mfp-busy.conf) and a print port
        public const string SilentMfp = "127.0.0.43";    // nothing answers
        public const string NoAgentMfp = "127.0.0.44";   // a print port and no SNMP agent
        public const string ClientMachine = "127.0.0.45";
        public const string ResettingMfp = "127.0.0.46";  // a print port of the test's own that resets a connection
        public const int ClientPort = 9200;

        /// <summary>
        /// Every process Start has launched, in start order; Dispose walks this list.
        /// </summary>
        private readonly List<Process> m_processes = new List<Process>();

        public StandIns()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs one directory at a time until the folder holding ManagerPort.slnx is found;
            // the stub configs and device.xml are resolved from there.
            while (!File.Exists(Path.Combine(root, "ManagerPort.slnx")))
            {
                // The base directory ends with a slash, and GetDirectoryName of such a path
                // returns the same folder, so the slash is trimmed first to really reach the
                // parent.
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            // A new GUID-named folder per instance keeps job files, pid files and snmpd state from
            // earlier runs apart.
            WorkFolder = Path.Combine(Path.GetTempPath(), "ompTalralinWrapper.Tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(WorkFolder);
            try
            {
                StartSnmpd(root, FreeMfp, "mfp-free.conf");
                StartSnmpd(root, BusyMfp, "mfp-busy.conf");
                string device = Path.Combine(root, "stubs", "DeviceStandIn", "device.xml");
                foreach (string mfp in new[] { FreeMfp, BusyMfp, NoAgentMfp })
                {
                    Start("mono", string.Format("DeviceStandIn.exe {0} \"{1}\" \"{2}\"", mfp, device, JobsFolder(mfp)), "ready", null);
                }
                Receiver = Start("mono", string.Format("ResultReceiver.exe {0} {1}", ClientMachine, ClientPort), "ready", null);
            }
            catch
            {
                // Stops the processes already started before the failure propagates.
                Dispose();
                throw;
            }
        }

        public string WorkFolder { get; private set; }

        /// <summary>The lines the client machine stand-in prints.</summary>
        public BlockingCollection<string> Receiver { get; private set; }

        public string JobsFolder(string mfp)
        {
            return Path.Combine(WorkFolder, "jobs-" + mfp);
        }

        /// <summary>The print jobs an MFP has stored so far.</summary>
        public string[] Jobs(string mfp)
        {
            return Directory.Exists(JobsFolder(mfp))
                ? Directory.GetFiles(JobsFolder(mfp), "*.prn")
                : new string[0];
        }

        /// <summary>Waits for the one print job an MFP receives, and gives its bytes.</summary>
        public byte[] WaitForJob(string mfp)
        {
            // Polls at most 100 times, 100 ms apart (about 10 s); Single then throws if there is
            // no job or more than one.
            for (int i = 0; i < 100 && Jobs(mfp).Length == 0; i++)
            {
                Thread.Sleep(100);
            }
            return File.ReadAllBytes(Jobs(mfp).Single());
        }

        public void ClearJobs()
        {
            foreach (string mfp in new[] { FreeMfp, BusyMfp, NoAgentMfp })
            {
                foreach (string job in Jobs(mfp))
                {
                    File.Delete(job);
                }
            }
        }

        private void StartSnmpd(string root, string address, string config)
        {
            // Persistent state and MIB lookups are pointed into the work folder, so snmpd writes
            // and reads its files there.
            Dictionary<string, string> environment = new Dictionary<string, string>
            {
                { "SNMP_PERSISTENT_DIR", WorkFolder },
                { "MIBS", string.Empty },
                { "MIBDIRS", WorkFolder },
            };
            Start("/usr/sbin/snmpd",
                string.Format("-f -Lo -C -c \"{0}\" -p \"{1}\" udp:{2}:{3}",
                    Path.Combine(root, "stubs", "snmpd", config), Path.Combine(WorkFolder, address + ".pid"), address, SnmpPort),
                "NET-SNMP version", environment);
        }

        private BlockingCollection<string> Start(string program, string arguments, string readyLine, Dictionary<string, string> environment)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            // A null environment leaves the inherited variables unchanged.
            foreach (KeyValuePair<string, string> variable in environment ?? new Dictionary<string, string>())
            {
                info.EnvironmentVariables[variable.Key] = variable.Value;
            }
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Process process = new Process { StartInfo = info };
            process.OutputDataReceived += (sender, e) =>
            {
                // Null Data marks the end of the output stream and is not queued.
                if (e.Data != null)
                {
                    lines.Add(e.Data);
                }
            };
            process.Start();
            // Recorded before the wait, so Dispose still ends the process when its start times
            // out.
            m_processes.Add(process);
            process.BeginOutputReadLine();
            string line;
            // Each wait is up to 30 s per line, not in total; lines before the ready line are
            // consumed, and the returned collection keeps receiving later output.
            while (lines.TryTake(out line, 30000))
            {
                if (line.StartsWith(readyLine))
                {
                    return lines;
                }
            }
            throw new InvalidOperationException(program + " " + arguments + " did not start");
        }

        public void Dispose()
        {
            foreach (Process process in m_processes)
            {
                // InvalidOperationException, as from a process that has already exited, is
                // swallowed so the remaining processes are still ended and disposed.
                try
                {
                    process.StandardInput.Close();     // the stand-ins end with their input; snmpd is killed
                    if (process.StartInfo.FileName.EndsWith("snmpd") || !process.WaitForExit(3000))
                    {
                        process.Kill();
                        process.WaitForExit(3000);
                    }
                }
                catch (InvalidOperationException)
                {
                }
                process.Dispose();
            }
            m_processes.Clear();
            // A folder still in use is left behind rather than failing the disposal.
            try
            {
                Directory.Delete(WorkFolder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
