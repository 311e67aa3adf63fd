using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using DradeVio.OpenApi;
using DradeVio.OpenApi.UbiquitousPrint;
using ManagerPort.Tests;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DradeVioOpenApi.Tests
{
    /// <summary>
    /// Each job of SetupClient, as a caller uses it, against a fresh device stand-in.
    /// </summary>
    public class SetupClientTests : IDisposable
    {
        const string Address = "127.0.0.31";

        readonly StandInDevice m_Device = new StandInDevice(Address, "device.xml");
        readonly SetupClient m_Client = new SetupClient(Address);

        public void Dispose()
        {
            m_Device.Dispose();
        }

        [Fact]
        public void GetDomainInfoReadsTheTopologyTheDeviceHolds()
        {
            TopologyListList list = m_Client.GetDomainInfo();

            // Groups come back in the device data's order, and Floor1's first device is the one at
            // Address.
            Assert.Equal(new[] { "Floor1", "Floor2" }, list.TopologyList.Select(g => g.GroupName));
            Assert.Equal(new[] { "127.0.0.31", "127.0.0.32" }, list.TopologyList[0].TopologySettingInfo.Select(d => d.Address));
            Assert.True(list.TopologyList[0].TopologySettingInfo[0].UbiquitousPrintSetting.Topology.Enabled);
            Assert.False(list.TopologyList[1].TopologySettingInfo[0].UbiquitousPrintSetting.Storage.Enabled);
        }

        [Fact]
        public void DeviceLockHoldsTheDeviceUntilDisposed()
        {
            var other = new SetupClient(Address);
            // While this lock is held, a second client on the same device is refused; once the
            // using block disposes the lock, that client can take and release its own lock.
            using (m_Client.GetDeviceLock())
            {
                Assert.Throws<ApplicationException>(() => other.GetDeviceLock());
            }
            other.GetDeviceLock().Dispose();
        }

        [Fact]
        public void GetUbiquitousPrintReadsTheDeviceSetting()
        {
            using (m_Client.GetDeviceLock())
            {
                UbiquitousPrintSetting setting = m_Client.GetUbiquitousPrint();

                Assert.True(setting.Storage.Enabled);
                Assert.Equal(1440, setting.Storage.DeleteSlack);
                Assert.Equal("Floor1", setting.Topology.GroupName);
                Assert.Equal(new[] { "127.0.0.31" }, setting.Topology.TopologyMembers);
                Assert.Equal(new[] { "127.0.0.32" }, setting.GroupMembers);
            }
        }

        [Fact]
        public void SetUbiquitousPrintTurnsHttpOnAndWritesTheSetting()
        {
            // The device refuses the write while its HTTP/HTTP-IPP remote setup is off, as it
            // starts.
            using (m_Client.GetDeviceLock())
            {
                UbiquitousPrintSetting setting = m_Client.GetUbiquitousPrint();
                // The test expects (int)DeleteSlackType.SevenDay to read back as 10080, seven
                // times the 1440 the device starts with.
                setting.Storage.DeleteSlack = (int)DeleteSlackType.SevenDay;
                // Names holding & and < > check that the setting travels as escaped text and comes
                // back unchanged.
                setting.Topology.GroupName = "Floor9 & <R&D>";
                setting.Topology.AffiliationGroupSetting.GroupName = "R&D <Floor9>";
                setting.GroupMembers.Add("127.0.0.33");

                m_Client.SetUbiquitousPrint(setting);

                // The setting is read again from the device inside the same lock, so the
                // assertions see what the device stored rather than the local object.
                UbiquitousPrintSetting read = m_Client.GetUbiquitousPrint();
                Assert.Equal(10080, read.Storage.DeleteSlack);
                Assert.Equal("Floor9 & <R&D>", read.Topology.GroupName);
                Assert.Equal("R&D <Floor9>", read.Topology.AffiliationGroupSetting.GroupName);
                Assert.Equal(new[] { "127.0.0.32", "127.0.0.33" }, read.GroupMembers);
            }
        }

        [Fact]
        public void TopologyListWrittenIsReadBack()
        {
            var group = new TopologyList { GroupName = "Annex & <B>", Version = "2" };
            var device = new TopologySettingInfo { Address = "127.0.0.34" };
            // Only Client is turned on, so the Storage check below shows that untouched flags come
            // back false.
            device.UbiquitousPrintSetting.Client.Enabled = true;
            group.TopologySettingInfo.Add(device);
            var list = new TopologyListList();
            list.TopologyList.Add(group);

            using (m_Client.GetDeviceLock())
            {
                m_Client.SetUbiquitousTopologyListSetting(list);
                TopologyListList read = m_Client.GetUbiquitousTopologyListSetting();

                TopologyList readGroup = Assert.Single(read.TopologyList);
                Assert.Equal("Annex & <B>", readGroup.GroupName);
                Assert.Equal("2", readGroup.Version);
                TopologySettingInfo readDevice = Assert.Single(readGroup.TopologySettingInfo);
                Assert.Equal("127.0.0.34", readDevice.Address);
                Assert.True(readDevice.UbiquitousPrintSetting.Client.Enabled);
                Assert.False(readDevice.UbiquitousPrintSetting.Storage.Enabled);
            }
        }

        [Fact]
        public void PasswordsWithMarkupAreSentAsText()
        {
            // A device whose administrator password holds markup characters.
            string data = Path.Combine(Path.GetTempPath(), "device-" + Guid.NewGuid().ToString("N") + ".xml");
            // The password is stored escaped, so the device's password is the raw text <a&b>.
            File.WriteAllText(data, "<Device><AdminPassword>&lt;a&amp;b&gt;</AdminPassword></Device>");
            try
            {
                using (new StandInDevice("127.0.0.33", data))
                {
                    // The test passes if the lock is taken and released without an exception,
                    // which a wrong password would raise, as
                    // NackRaisesApplicationExceptionWithTheDevicesText shows.
                    var client = new SetupClient("127.0.0.33") { AdminPassword = "<a&b>", OpenApiUserName = "user&1", OpenApiPassword = "<p&w>" };
                    client.GetDeviceLock().Dispose();
                }
            }
            finally
            {
                File.Delete(data);
            }
        }

        [Fact]
        public void IndentedAnswersAreRead()
        {
            // A device that indents its answers: the stand-in's answers passed on indented.
            var proxy = new HttpListener();
            proxy.Prefixes.Add("http://127.0.0.32:50001/");
            proxy.Start();
            // A background thread, so a proxy still blocked in GetContext does not keep the test
            // process alive.
            new Thread(() => PassOnIndented(proxy)) { IsBackground = true }.Start();
            try
            {
                var client = new SetupClient("127.0.0.32");
                using (client.GetDeviceLock())
                {
                    Assert.Equal("Floor1", client.GetUbiquitousPrint().Topology.GroupName);
                }
                // A refusal must also come through the indented answer with its text intact.
                client.AdminPassword = "wrong";
                Assert.Equal("The administrator password is wrong.", Assert.Throws<ApplicationException>(() => client.GetDeviceLock()).Message);
            }
            finally
            {
                // Closing the listener makes GetContext throw, which ends PassOnIndented's loop.
                proxy.Close();
            }
        }

        static void PassOnIndented(HttpListener proxy)
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = proxy.GetContext();
                    string request = new StreamReader(context.Request.InputStream).ReadToEnd();
                    string answer = new WebClient().UploadString("http://" + Address + ":50001/OpenAPI", request);
                    // XElement.ToString indents by default, so the answer keeps its elements and
                    // text but gains line breaks and indentation.
                    byte[] bytes = Encoding.UTF8.GetBytes(XElement.Parse(answer).ToString());
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // The listener was closed.
            }
        }

        [Fact]
        public void FunctionVersionsMatchByValueAndReadTheirOwnText()
        {
            var jobLog = new FunctionVersion(OpenApiApplicationType.JobLog, 4, 0);
            var same = new FunctionVersion(OpenApiApplicationType.JobLog, 4, 0);

            // IndexOf goes through Equals and ContainsKey through GetHashCode, so both must
            // compare by value to find the second object.
            Assert.Equal(0, new List<FunctionVersion> { jobLog }.IndexOf(same));
            Assert.True(new Dictionary<FunctionVersion, int> { { jobLog, 1 } }.ContainsKey(same));
            // ToString must yield text that the string constructor parses back into an equal
            // version.
            Assert.Equal(jobLog, new FunctionVersion(jobLog.ToString()));
        }

        [Fact]
        public void RebootEndsTheSession()
        {
            using (m_Client.GetDeviceLock())
            {
                m_Client.Reboot();

                // After Reboot the session is gone, so a read in the same lock scope fails, while
                // disposing that lock at the end of the block must not throw.
                Assert.Throws<ApplicationException>(() => m_Client.GetUbiquitousPrint());
            }
            // A fresh lock after the reboot shows the device accepts a new session.
            m_Client.GetDeviceLock().Dispose();
        }

        [Fact]
        public void NackRaisesApplicationExceptionWithTheDevicesText()
        {
            m_Client.AdminPassword = "wrong";

            var ex = Assert.Throws<ApplicationException>(() => m_Client.GetDeviceLock());
            Assert.Equal("The administrator password is wrong.", ex.Message);
        }

        [Fact]
        public void SoapFaultRaisesWebException()
        {
            // The device serves the Setup function up to version 3.5; a newer one is a request
            // it cannot serve, which it answers with a SOAP fault.
            m_Client.FunctionVersion.Major = 4;

            // ThrowsAny also accepts WebException subclasses; the message carries the HTTP status
            // 500 that the SOAP fault comes back with.
            var ex = Assert.ThrowsAny<WebException>(() => m_Client.GetDeviceLock());
            Assert.Contains("(500)", ex.Message);
        }
    }
}
