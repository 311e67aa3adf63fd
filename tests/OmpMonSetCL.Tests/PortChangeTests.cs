/*
 * Runs ompMonSetCL.exe through sh in Scene.Bin and checks its exit code and the spooler file that
 * each Scene writes. PortChange builds the command line, optionally prefixes it with setpriv to
 * drop to an unprivileged user and group, and waits for the process to exit.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace OmpMonSetCL.Tests
{
    /// <summary>
    /// `ompMonSetCL.exe portchange keyword`, run as the program is run, against the Windows API
    /// stand-in's spooler file; as root, and as a user who is not an administrator.
    /// </summary>
    public class PortChangeTests
    {
        /// <summary>
        /// The keyword Office matches Office Color and Office Mono but not Home, and Office Mono is
        /// already on the manager port.
        /// </summary>
        const string c_Spooler = "port\tLPT1:\nport\tLK-114_ManagerPort\nprinter\tOffice Color\tLPT1:\tGeneric\nprinter\tOffice Mono\tLK-114_ManagerPort\tGeneric\nprinter\tHome\tLPT1:\tGeneric\n";

        static int PortChange(string keyword, bool admin = true)
        {
            string command = "mono ompMonSetCL.exe portchange " + keyword;
            if (!admin)
            {
                // setpriv switches to user and group 65534 with no supplementary groups before
                // mono starts.
                command = "setpriv --reuid=65534 --regid=65534 --clear-groups " + command;
            }
            // The keyword goes inside double quotes without escaping, so it must not contain a
            // double quote.
            var info = new ProcessStartInfo("sh", "-c \"" + command + "\"") { WorkingDirectory = Scene.Bin, UseShellExecute = false };
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void PortChange_MovesThePrintersNamedByTheKeywordToTheManagerPort()
        {
            using (var scene = new Scene(spooler: c_Spooler))
            {
                Assert.Equal(0, PortChange("Office"));
                // Only Office Color's line changes, and Home keeps LPT1:.
                Assert.Equal(c_Spooler.Replace("Color\tLPT1:", "Color\tLK-114_ManagerPort"), File.ReadAllText(scene.Spooler));
            }
        }

        [Fact]
        public void PortChange_ExitsWith1WithoutPrintersAnd2WhenAPortChangeFails()
        {
            using (new Scene(spooler: "port\tLK-114_ManagerPort\n"))
            {
                // A spooler with no printer lines gives exit code 1.
                Assert.Equal(1, PortChange("Office"));
            }
            using (new Scene(spooler: "port\tLPT1:\nprinter\tOffice Color\tLPT1:\tGeneric\n"))
            {
                // This spooler has no manager port line, and the run for Office Color exits with
                // 2.
                Assert.Equal(2, PortChange("Office"));
            }
        }

        [Fact]
        public void PortChange_NotAdministratorChangesNothing()
        {
            using (var scene = new Scene(spooler: c_Spooler))
            {
                Assert.Equal(2, PortChange("Office", admin: false));
                // Run as a non-root user, the program exits with 2 and the file stays as it was.
                Assert.Equal(c_Spooler, File.ReadAllText(scene.Spooler));
            }
        }
    }
}
