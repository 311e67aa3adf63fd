/*
 * Describes one domain: its name and IP address, a flag exposed as MIBOff, the group currently
 * selected and the groups it contains. Copy clones the selected group and each listed group. The
 * parameterised constructor clones the selected group but puts the caller's group objects into a
 * fresh list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace OmpMonSetCL
{
    public class DomainInformation
    {
        #region Private member
        //!	@brief	DomainName
        private string m_sDomainName;
        //!	@brief	DomainIPAddress
        private string m_sDomainIP;
        //!	@brief	MIBoff
        private bool m_bMIB;
        //!	@brief	SelectedGroupInfo
        private SelectedGroupInformation m_objGroupInfo;
        //!	@brief	GroupInfomation
        private List<GroupInfo> m_listGroupInfo;
        #endregion

        #region Constructor
        /// <summary>
        /// All reference fields get empty values, so Copy can run on a freshly built instance
        /// without meeting null members.
        /// </summary>
        public DomainInformation()
        {
            m_sDomainName = string.Empty;
            m_sDomainIP = string.Empty;
            m_bMIB = false;
            m_objGroupInfo = new SelectedGroupInformation();
            m_listGroupInfo = new List<GroupInfo>();
        }
        /// <summary>
        /// A null selected group or group list throws, since Copy and ForEach are called on them.
        /// </summary>
        public DomainInformation(string sDomainName, string sDomainIP, bool bMIB, SelectedGroupInformation objGroupInfo, List<GroupInfo> listGroupInfo)
        {
            m_sDomainName = sDomainName;
            m_sDomainIP = sDomainIP;
            m_bMIB = bMIB;
            m_objGroupInfo = objGroupInfo.Copy();
            m_listGroupInfo = new List<GroupInfo>();
            listGroupInfo.ForEach(
                delegate(GroupInfo objGroup)
                {
                    m_listGroupInfo.Add(objGroup);
                });
        }
        #endregion
        #region Public Property
        public string DomainName
        {
            get { return m_sDomainName; }
            set { m_sDomainName = value; }
        }
        
        public string DomainIPAddress
        {
            get { return m_sDomainIP; }
            set { m_sDomainIP = value; }
        }
        
        public bool MIBOff
        {
            get { return m_bMIB; }
            set { m_bMIB = value; }
        }
        
        public SelectedGroupInformation SelectedGroupInfo
        {
            get { return m_objGroupInfo; }
            set { m_objGroupInfo = value; }
        }
        
        public List<GroupInfo> GroupInfoList
        {
            get { return m_listGroupInfo; }
            set { m_listGroupInfo = value; }
        }
        #endregion

        #region Copy
        /// <summary>
        /// The result shares no mutable object with this instance: the strings and the bool are
        /// copied as values, and the selected group and every list item are cloned.
        /// </summary>
        public DomainInformation Copy()
        {
            DomainInformation objTempInfo = new DomainInformation();
            objTempInfo.DomainName = DomainName;
            objTempInfo.DomainIPAddress = DomainIPAddress;
            objTempInfo.MIBOff = MIBOff;
            // If the setter was given null, this call throws.
            objTempInfo.SelectedGroupInfo = SelectedGroupInfo.Copy();
            m_listGroupInfo.ForEach(
                delegate(GroupInfo objGroupInfo)
                {
                    objTempInfo.GroupInfoList.Add(objGroupInfo.Copy());
                });

            return objTempInfo;
        }
        #endregion
    }
}
