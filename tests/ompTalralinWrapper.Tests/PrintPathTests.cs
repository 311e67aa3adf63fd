using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;
using ompServiceCtrl;
using Xunit;

namespace ompTalralinWrapper.Tests
{
    /// <summary>
    /// The print path as a port monitor drives it: OmpSrvcCtrlWrapper, reading UserSetting.xml, over
    /// snmpd (the MFPs' SNMP agents), DeviceStandIn (their raw print ports) and ResultReceiver.
    /// </summary>
    public class PrintPathTests : IClassFixture<StandIns>
    {
        /// <summary>
        /// English result messages as GetMessage returns them; primary or secondary tells which MFP
        /// of the group the hash order made the job's target.
        /// </summary>
        private const string PRIMARY_SUCCESS = "The print job was sent to the primary printer.";
        private const string SECONDARY_SUCCESS = "The print job was sent to the secondary printer.";
        private const string SEND_ERROR = "The print job could not be sent to the printer.";
        /// <summary>
        /// Loopback address used both as the domain's IP and as the group's domain, so the selected
        /// domain resolves to the group Floor1.
        /// </summary>
        private const string DOMAIN = "127.0.0.49";

        private readonly StandIns m_standIns;

        public PrintPathTests(StandIns standIns)
        {
            m_standIns = standIns;
            // xUnit builds a new instance of this class for each test but only one StandIns for
            // the class, so clearing here keeps earlier tests' jobs out of WaitForJob and Jobs.
            m_standIns.ClearJobs();
        }

        /// <summary>
        /// Writes UserSetting.xml with one group of the devices, runs PortInitialize, and puts the
        /// file back as it was.
        /// </summary>
        private static string Initialize(out OmpSrvcCtrlWrapper wrapper, bool mibOff, string[] devices, string openApiPassword, params TimeOutMFPInfo[] timedOut)
        {
            UserSettings settings = new UserSettings();
            ConnectionInformation connection = settings.ConfigurationSetting.ConnectionInformation;
            connection.DomainInfoList.Add(new DomainInformation("Office", DOMAIN, mibOff, new SelectedGroupInformation("Floor1", DOMAIN)));
            connection.SelectedDomainIP = DOMAIN;
            connection.GroupInfoList.Add(new GroupInfo("Floor1", DOMAIN, new List<string>(devices)));
            // Each timed-out entry carries a time stamp string; the tests below show that entries
            // within the last three hours are skipped and older ones are not.
            connection.TimedOutDeviceList.AddRange(timedOut);
            settings.ConfigurationSetting.CommmunicationSetting.SnmpSetting.PortNumber = StandIns.SnmpPort;
            settings.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password = openApiPassword;

            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "SYVOZA JALNEVO", "LK-114_ManagerPort", "UserSetting.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // An existing file is kept as raw bytes so the finally block can put it back exactly;
            // if there was none, the test's file is deleted instead.
            byte[] saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                using (StreamWriter writer = new StreamWriter(file))
                {
                    new XmlSerializer(typeof(UserSettings)).Serialize(writer, settings);
                }
                wrapper = new OmpSrvcCtrlWrapper();
                // The file is put back right after this call, so everything the wrapper later
                // needs from it must be read here; the string answer, "True" or "False", goes to
                // the caller.
                return wrapper.PortInitialize(Environment.MachineName, 0);
            }
            finally
            {
                if (saved != null)
                {
                    File.WriteAllBytes(file, saved);
                }
                else
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Shortcut for tests that expect initialization to succeed and need no timed-out entries
        /// and no OpenAPI password.
        /// </summary>
        private static OmpSrvcCtrlWrapper Initialize(bool mibOff, params string[] devices)
        {
            OmpSrvcCtrlWrapper wrapper;
            Assert.Equal("True", Initialize(out wrapper, mibOff, devices, string.Empty));
            return wrapper;
        }

        private static void SendJob(OmpSrvcCtrlWrapper wrapper, byte[] data)
        {
            Assert.Equal("True", wrapper.Opm_ReqSendJobStart("job.prn"));
            Assert.Equal("True", wrapper.Opm_ReqSendJobData(0, data, data.Length));
            Assert.Equal("True", wrapper.Opm_ReqSendJobEnd("job.prn", 1));
        }

        [Fact]
        public void PortInitialize_TakesTheFirstFreePortInTheGroup()
        {
            // The busy MFP has no free port; on the free one ports 1 and 2 are disabled and busy, port 3 is 9100.
            string[] group = { StandIns.BusyMfp, StandIns.FreeMfp };
            OmpSrvcCtrlWrapper wrapper = Initialize(false, group);
            SendJob(wrapper, new byte[] { 0x1B, 0x45 });

            Assert.Equal(new byte[] { 0x1B, 0x45 }, m_standIns.WaitForJob(StandIns.FreeMfp));
            Assert.Empty(m_standIns.Jobs(StandIns.BusyMfp));
            // The MFP first in this host's hash order is the primary one.
            bool primary = new ompServiceCtrl.HashCodeCalc(group.ToList()).GetMFPInfo() == StandIns.FreeMfp;
            Assert.Equal(primary ? PRIMARY_SUCCESS : SECONDARY_SUCCESS, wrapper.GetLastResult().GetMessage("en"));
        }

        [Fact]
        public void PortInitialize_SkipsASilentDevice()
        {
            // The silent MFP is asked whatever the hash order, as the busy one has no free port.
            OmpSrvcCtrlWrapper wrapper = Initialize(false, StandIns.SilentMfp, StandIns.BusyMfp);
            SendJob(wrapper, new byte[] { 1, 2, 3 });
            Assert.Equal(new byte[] { 1, 2, 3 }, m_standIns.WaitForJob(StandIns.BusyMfp));

            // With only the silent MFP in the group no port is found, and PortInitialize answers
            // "False".
            Assert.Equal("False", Initialize(out wrapper, false, new[] { StandIns.SilentMfp }, string.Empty));
        }

        [Fact]
        public void PortInitialize_SkipsDevicesTimedOutInTheLastThreeHours()
        {
            OmpSrvcCtrlWrapper wrapper;
            string[] group = { StandIns.FreeMfp, StandIns.BusyMfp };
            // A time-out one hour ago keeps the free MFP out, so the job goes to the busy one; a
            // time-out four hours ago is past the three-hour window, so the free MFP is taken
            // again.
            Assert.Equal("True", Initialize(out wrapper, false, group, string.Empty, new TimeOutMFPInfo(StandIns.FreeMfp, DateTime.Now.AddHours(-1).ToString())));
            SendJob(wrapper, new byte[] { 4 });
            Assert.Equal(new byte[] { 4 }, m_standIns.WaitForJob(StandIns.BusyMfp));

            Assert.Equal("True", Initialize(out wrapper, false, group, string.Empty, new TimeOutMFPInfo(StandIns.FreeMfp, DateTime.Now.AddHours(-4).ToString())));
            SendJob(wrapper, new byte[] { 5 });
            Assert.Equal(new byte[] { 5 }, m_standIns.WaitForJob(StandIns.FreeMfp));
        }

        [Fact]
        public void PortInitialize_WithMibOff_TakesPort9100WithoutSnmp()
        {
            // With mibOff the MFP that has no SNMP agent is used on port 9100; below, the same
            // group with mibOff false fails because nothing answers SNMP.
            OmpSrvcCtrlWrapper wrapper = Initialize(true, StandIns.NoAgentMfp);
            SendJob(wrapper, new byte[] { 6 });
            Assert.Equal(new byte[] { 6 }, m_standIns.WaitForJob(StandIns.NoAgentMfp));

            Assert.Equal("False", Initialize(out wrapper, false, new[] { StandIns.NoAgentMfp }, string.Empty));

            // No settings at all: the defaults, and still port 9100.
            UserSettings none = null;
            ConnectionInfo info = new ConnectionInfo();
            // Called directly with a null UserSettings passed by ref; the test expects defaults to
            // be used and 9100 to be written into info.PortNumber.
            Assert.Equal("True", new ompServiceCtrl.ompServiceCtrl().PortInitialize(ref none, new List<string> { StandIns.NoAgentMfp }, ref info, true));
            Assert.Equal(9100, info.PortNumber);
        }

        [Fact]
        public void PortInitialize_LogsAStoredPasswordItCannotDecrypt()
        {
            // The log file is per day; its length before the call marks where this test's lines
            // begin, so older entries with the same text cannot satisfy the check.
            string log = Path.Combine(LogManage.GetCommonDocumentsFolder(), "SYVOZA JALNEVO", "LK-114_ManagerPort",
                "umpMonSetup-" + DateTime.Now.ToString("yyyyMMdd") + ".log");
            long before = File.Exists(log) ? new FileInfo(log).Length : 0;
            OmpSrvcCtrlWrapper wrapper;
            // An OpenAPI password that the decryption cannot take; initialization still answers
            // "True", and only the log records it.
            Assert.Equal("True", Initialize(out wrapper, true, new[] { StandIns.NoAgentMfp }, "bm90IGVuY3J5cHRlZA=="));

            // Opened with FileShare.ReadWrite so the read does not fail while the logger still has
            // the file open for writing.
            using (FileStream stream = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Seek(before, SeekOrigin.Begin);
                Assert.Contains("DecryptPassword:", new StreamReader(stream).ReadToEnd());
            }
        }

        [Fact]
        public void PortLogin_GivesASession_AndLogoutEndsIt()
        {
            int mode;
            // Before PortInitialize a login answers "False".
            Assert.Equal("False", new OmpSrvcCtrlWrapper().Opm_ReqPortLogin("user", string.Empty, "en", 0, out mode));

            OmpSrvcCtrlWrapper wrapper = Initialize(true, StandIns.NoAgentMfp);
            string first = wrapper.Opm_ReqPortLogin("user", string.Empty, "en", 0, out mode);
            // A session answer is "True:ID" followed by 17 digits, a dash and 8 digits, and a
            // second login gives a different one.
            Assert.Matches(@"^True:ID\d{17}-\d{8}$", first);
            Assert.NotEqual(first, wrapper.Opm_ReqPortLogin("user", string.Empty, "en", 0, out mode));
            Assert.Equal("True", wrapper.Opm_ReqPortLogout());
        }

        [Fact]
        public void SendJob_TheBytesArriveAtTheChosenPort()
        {
            OmpSrvcCtrlWrapper wrapper = Initialize(false, StandIns.FreeMfp);
            wrapper.SetJobNo(7);
            // 300 KB sent in 100 KB pieces: three data calls with indexes 0, 1 and 2, each of
            // 102400 bytes.
            byte[] data = new byte[300 * 1024];
            new Random(7).NextBytes(data);

            Assert.Equal("True", wrapper.Opm_ReqSendJobStart("job.prn"));
            // One 128 KB buffer is reused for every call, so it is always larger than the piece,
            // and its tail beyond size holds stale bytes that must not be sent.
            byte[] buffer = new byte[128 * 1024];
            for (int offset = 0, index = 0; offset < data.Length; offset += 100 * 1024, index++)
            {
                // The port monitor's buffer is larger than what it holds: only nSize bytes go.
                int size = Math.Min(100 * 1024, data.Length - offset);
                Array.Copy(data, offset, buffer, 0, size);
                Assert.Equal("True", wrapper.Opm_ReqSendJobData(index, buffer, size));
            }
            Assert.Equal("True", wrapper.Opm_ReqSendJobEnd("job.prn", 3));

            Assert.Equal(data, m_standIns.WaitForJob(StandIns.FreeMfp));
            OpmSpoolResultNotifierInfo result = wrapper.GetLastResult();
            Assert.Equal("True", result.Result);
            Assert.Equal("Info", result.MessageType);
            // JobID is the machine name joined by a dash to the number set with SetJobNo, for
            // example HOST-7.
            Assert.Equal(Environment.MachineName + "-7", result.JobID);
            Assert.Equal(PRIMARY_SUCCESS, result.GetMessage("en"));
            // An unknown language code gives the English text, while the uppercase code FR gives
            // the French one.
            Assert.Equal(PRIMARY_SUCCESS, result.GetMessage("xx"));
            Assert.Equal("La tâche d'impression a été envoyée à l'imprimante principale.", result.GetMessage("FR"));
        }

        [Fact]
        public void SendJobStart_ToAPortThatDoesNotAnswer_GivesTheErrorNotice()
        {
            OmpSrvcCtrlWrapper wrapper = Initialize(true, StandIns.SilentMfp);
            // With mibOff the silent MFP is still chosen on port 9100; the failure shows only when
            // Start tries to connect, as a "False:" answer and a Warning notice.
            Assert.StartsWith("False:", wrapper.Opm_ReqSendJobStart("job.prn"));

            OpmSpoolResultNotifierInfo result = wrapper.GetLastResult();
            Assert.StartsWith("False:", result.Result);
            Assert.Equal("Warning", result.MessageType);
            Assert.Equal(SEND_ERROR, result.GetMessage("en"));
        }

        [Fact]
        public void SendJobCancel_EndsTheJobWithWhatWasSent()
        {
            OmpSrvcCtrlWrapper wrapper = Initialize(false, StandIns.FreeMfp);
            Assert.Equal("True", wrapper.Opm_ReqSendJobStart("job.prn"));
            Assert.Equal("True", wrapper.Opm_ReqSendJobData(0, new byte[] { 8, 9 }, 2));
            Assert.Equal("True", wrapper.Opm_ReqSendJobCancel());

            Assert.StartsWith("False:", wrapper.Opm_ReqSendJobData(1, new byte[] { 10 }, 1));
            Assert.Equal(new byte[] { 8, 9 }, m_standIns.WaitForJob(StandIns.FreeMfp));

            // The next job of the same port goes out on a new connection.
            SendJob(wrapper, new byte[] { 15 });
            // Polls up to 100 times at 100 ms, about 10 s, for a second job file; Contains then
            // accepts any job file, whatever the order.
            for (int i = 0; i < 100 && m_standIns.Jobs(StandIns.FreeMfp).Length < 2; i++)
            {
                Thread.Sleep(100);
            }
            Assert.Contains(m_standIns.Jobs(StandIns.FreeMfp), job => File.ReadAllBytes(job).SequenceEqual(new byte[] { 15 }));
        }

        [Fact]
        public void SendJobEnd_WhenThePrinterResetsTheConnection_GivesTheErrorNotice()
        {
            // A print port that takes the first job as it should, and resets the second one's connection.
            TcpListener listener = new TcpListener(IPAddress.Parse(StandIns.ResettingMfp), 9100);
            listener.Start();
            Thread printer = new Thread(() =>
            {
                byte[] buffer = new byte[16];
                using (Socket first = listener.AcceptSocket())
                {
                    // Drains the first connection until the client closes it, so the first job
                    // completes normally.
                    while (first.Receive(buffer) > 0)
                    {
                    }
                }
                Socket second = listener.AcceptSocket();
                second.Receive(buffer);
                // The short sleep lets the client's byte arrive first; linger on with a zero
                // timeout then makes Close send a reset instead of a normal close.
                Thread.Sleep(200);
                second.LingerState = new LingerOption(true, 0);
                second.Close();
            });
            printer.Start();
            try
            {
                OmpSrvcCtrlWrapper wrapper = Initialize(true, StandIns.ResettingMfp);
                SendJob(wrapper, new byte[] { 13 });

                Assert.Equal("True", wrapper.Opm_ReqSendJobStart("job.prn"));
                Assert.Equal("True", wrapper.Opm_ReqSendJobData(0, new byte[] { 14 }, 1));
                // The reset is reported when the job ends, not when its data is sent.
                Assert.StartsWith("False:", wrapper.Opm_ReqSendJobEnd("job.prn", 1));
                Assert.Equal(SEND_ERROR, wrapper.GetLastResult().GetMessage("en"));
                // Join confirms that the listener thread got through both connections.
                Assert.True(printer.Join(5000));
            }
            finally
            {
                // Stopped in finally so the address's port 9100 is released even when an assertion
                // fails.
                listener.Stop();
            }
        }

        [Fact]
        public void DocumentName_WithAControlCharacter_IsInvalidAndConverted()
        {
            OmpSrvcCtrlWrapper wrapper = Initialize(true, StandIns.NoAgentMfp);

            // A tab counts as valid and BEL does not; the conversion drops U+0001, U+001F and
            // U+FFFE but keeps the tab.
            Assert.True(wrapper.IsValidDocumentName("Report 2026\t.pdf"));
            Assert.False(wrapper.IsValidDocumentName("Report\a 2026.pdf"));
            Assert.Equal("Report 2026\t.pdf", wrapper.ConvertValidDocumentName("Re\u0001port\u001F 2026\t\uFFFE.pdf"));
        }

        [Fact]
        public void Result_IsAnnouncedToTheClientMachine()
        {
            OmpSrvcCtrlWrapper wrapper = Initialize(false, StandIns.FreeMfp);
            wrapper.SetJobNo(12);
            // The result goes to the receiver as four text lines, and once it has been announced
            // GetLastResult is null.
            wrapper.SetAnnounceMachineInfo(@"\\" + StandIns.ClientMachine, StandIns.ClientPort);
            SendJob(wrapper, new byte[] { 11 });

            List<string> lines = new List<string>();
            string line;
            // Each TryTake waits up to 10 s; the loop stops after four lines or at the first
            // timeout.
            while (lines.Count < 4 && m_standIns.Receiver.TryTake(out line, 10000))
            {
                lines.Add(line);
            }
            Assert.Equal(new[]
            {
                "Result: True",
                "MessageType: Info",
                "JobID: " + Environment.MachineName + "-12",
                "Message: " + PRIMARY_SUCCESS,
            }, lines);
            Assert.Null(wrapper.GetLastResult());
        }

        [Fact]
        public void IsErrorJobDelete_OnceThePortIsInitialized()
        {
            // False on a new wrapper, and True once PortInitialize has run.
            Assert.False(new OmpSrvcCtrlWrapper().IsErrorJobDelete());
            Assert.True(Initialize(true, StandIns.NoAgentMfp).IsErrorJobDelete());
        }
    }
}
