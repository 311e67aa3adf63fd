using System;
using System.Linq;
using System.Net;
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

            Assert.Equal(new[] { "Floor1", "Floor2" }, list.TopologyList.Select(g => g.GroupName));
            Assert.Equal(new[] { "127.0.0.31", "127.0.0.32" }, list.TopologyList[0].TopologySettingInfo.Select(d => d.Address));
            Assert.True(list.TopologyList[0].TopologySettingInfo[0].UbiquitousPrintSetting.Topology.Enabled);
            Assert.False(list.TopologyList[1].TopologySettingInfo[0].UbiquitousPrintSetting.Storage.Enabled);
        }

        [Fact]
        public void DeviceLockHoldsTheDeviceUntilDisposed()
        {
            var other = new SetupClient(Address);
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
                setting.Storage.DeleteSlack = (int)DeleteSlackType.SevenDay;
                setting.Topology.GroupName = "Floor9";
                setting.GroupMembers.Add("127.0.0.33");

                m_Client.SetUbiquitousPrint(setting);

                UbiquitousPrintSetting read = m_Client.GetUbiquitousPrint();
                Assert.Equal(10080, read.Storage.DeleteSlack);
                Assert.Equal("Floor9", read.Topology.GroupName);
                Assert.Equal(new[] { "127.0.0.32", "127.0.0.33" }, read.GroupMembers);
            }
        }

        [Fact]
        public void TopologyListWrittenIsReadBack()
        {
            var group = new TopologyList { GroupName = "Annex", Version = "2" };
            var device = new TopologySettingInfo { Address = "127.0.0.34" };
            device.UbiquitousPrintSetting.Client.Enabled = true;
            group.TopologySettingInfo.Add(device);
            var list = new TopologyListList();
            list.TopologyList.Add(group);

            using (m_Client.GetDeviceLock())
            {
                m_Client.SetUbiquitousTopologyListSetting(list);
                TopologyListList read = m_Client.GetUbiquitousTopologyListSetting();

                TopologyList readGroup = Assert.Single(read.TopologyList);
                Assert.Equal("Annex", readGroup.GroupName);
                Assert.Equal("2", readGroup.Version);
                TopologySettingInfo readDevice = Assert.Single(readGroup.TopologySettingInfo);
                Assert.Equal("127.0.0.34", readDevice.Address);
                Assert.True(readDevice.UbiquitousPrintSetting.Client.Enabled);
                Assert.False(readDevice.UbiquitousPrintSetting.Storage.Enabled);
            }
        }

        [Fact]
        public void RebootEndsTheSession()
        {
            using (m_Client.GetDeviceLock())
            {
                m_Client.Reboot();

                Assert.Throws<ApplicationException>(() => m_Client.GetUbiquitousPrint());
            }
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

            var ex = Assert.ThrowsAny<WebException>(() => m_Client.GetDeviceLock());
            Assert.Contains("(500)", ex.Message);
        }
    }
}
