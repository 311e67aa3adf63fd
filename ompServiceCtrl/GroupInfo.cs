/*
 * Describes a named group with an IP address and a list of target device strings, and sets how
 * that list appears in XML serialization. The list constructor and Copy each build a fresh list
 * and add every string, so the new object's list can be changed without touching the source.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ompServiceCtrl
{
    public class GroupInfo
    {
        private string m_sGroupName;
        private string m_sTMIPAddress;
        private List<string> m_listTargetDevice = null;

        public GroupInfo()
        {
            m_sGroupName = String.Empty;
            m_sTMIPAddress = String.Empty;
            m_listTargetDevice = new List<string>();
        }

        /// <summary>
        /// A null listTargetDevice throws in the foreach; duplicate entries are kept as they are.
        /// </summary>
        public GroupInfo(string sGroupName, string sTMIPAddress, List<string> listTargetDevice)
        {
            m_sGroupName = sGroupName;
            m_sTMIPAddress = sTMIPAddress;
            m_listTargetDevice = new List<string>();
            foreach (string devices in listTargetDevice)
            {
                this.m_listTargetDevice.Add(devices);
            }
        }

        public string GroupName
        {
            get { return m_sGroupName; }
            set { m_sGroupName = value; }
        }

        public string TMIPAddress
        {
            get { return m_sTMIPAddress; }
            set { m_sTMIPAddress = value; }
        }

        /// <summary>
        /// With XmlSerializer the list is written as a TargetDeviceList element holding one
        /// TargetDeviceIP element per string.
        /// </summary>
        [XmlArrayItem(ElementName = "TargetDeviceIP")]
        [XmlArray("TargetDeviceList")]
        public List<string> TargetDeviceList
        {
            get { return m_listTargetDevice; }
            set { m_listTargetDevice = value; }
        }

        public GroupInfo Copy()
        {
            GroupInfo objGroupInfo = new GroupInfo();
            objGroupInfo.GroupName = this.GroupName;
            objGroupInfo.TMIPAddress = this.TMIPAddress;
            foreach (string device in this.TargetDeviceList)
            {
                objGroupInfo.TargetDeviceList.Add(device);
            }
            return objGroupInfo;
        }
    }
}
