/*
 * Names a group, holds an IP address under TMIPAddress and lists target device strings. Copy and
 * the parameterised constructor both put the strings into a new list, so neither shares its list
 * with the source.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace OmpMonSetCL
{
    public class GroupInfo
    {
        #region Private member
        //!	@brief	GroupName
        private string m_sGroupName;
        //!	@brief	TMIPAddress
        private string m_sTMIPAddress;
        //!	@brief	TargetDevice
        private List<string> m_listTargetDevice;
        #endregion

        #region Constructor
        public GroupInfo()
        {
            m_sGroupName = string.Empty;
            m_sTMIPAddress = string.Empty;
            m_listTargetDevice = new List<string>();
        }
        /// <summary>
        /// A null listTargetDevice throws in ForEach; duplicate entries are kept in their original
        /// order.
        /// </summary>
        public GroupInfo(string sGroupName, string sTMIPAddress, List<string> listTargetDevice)
        {
            m_sGroupName = sGroupName;
            m_sTMIPAddress = sTMIPAddress;
            m_listTargetDevice = new List<string>();
            listTargetDevice.ForEach(
                delegate(string sTarget)
                {
                    m_listTargetDevice.Add(sTarget);
                });
        }
        #endregion

        #region Public Property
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
        /// TargetDeviceIP element per string, so renaming these attributes changes the XML layout
        /// that stored files must match.
        /// </summary>
        [XmlArrayItem(ElementName = "TargetDeviceIP")]
        [XmlArray("TargetDeviceList")]
        public List<string> TargetDeviceList
        {
            get { return m_listTargetDevice; }
            set { m_listTargetDevice = value; }
        }
        #endregion

        #region Copy
        public GroupInfo Copy()
        {
            GroupInfo objTempInfo = new GroupInfo();
            objTempInfo.GroupName = GroupName;
            objTempInfo.TMIPAddress = TMIPAddress;
            // Strings are immutable, so adding the same references gives an independent list.
            TargetDeviceList.ForEach(
                delegate(string sTarget)
                {
                    objTempInfo.TargetDeviceList.Add(sTarget);
                });
            return objTempInfo;
        }
        #endregion
    }
}
