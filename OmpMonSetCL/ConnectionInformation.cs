/*
 * Bundles a domain list, the IP of the selected domain, a group list and a list of timed-out
 * devices. The parameterised constructor builds new lists but fills them with the caller's element
 * objects, whereas Copy fills new lists with element copies, so a result of Copy shares no list or
 * item with its source. The setters replace a list with the caller's own list object.
 */
using System.Collections.Generic;

namespace OmpMonSetCL
{
    public class ConnectionInformation
    {
        #region Private member
        //!	@brief	DomainInfo
        private List<DomainInformation> m_listDomainInfo;
        //!	@brief	SelectedDomainIP
        private string m_sSelectedDomainIP;
        //!	@brief	GroupInfo
        private List<GroupInfo> m_listGroupInfo;
        //!	@brief	TimedOutInfo
        private List<TimeOutMFPInfo> m_listTimedoutInfo;
        #endregion

        #region Constructor
        /// <summary>
        /// Every field starts non-null, so callers can add to the lists at once without checks.
        /// </summary>
        public ConnectionInformation()
        {
            m_listDomainInfo = new List<DomainInformation>();
            m_sSelectedDomainIP = string.Empty;
            m_listGroupInfo = new List<GroupInfo>();
            m_listTimedoutInfo = new List<TimeOutMFPInfo>();
        }
        /// <summary>
        /// The caller's lists are not kept; their items are added one by one, keeping order and
        /// duplicates. Any null list argument throws inside ForEach.
        /// </summary>
        public ConnectionInformation(List<DomainInformation> listDomainInfo, string sSelectedDomainIP, List<GroupInfo> listGroupInfo, List<TimeOutMFPInfo> listTimedoutInfo)
        {
            m_listDomainInfo = new List<DomainInformation>();
            m_listGroupInfo = new List<GroupInfo>();
            m_listTimedoutInfo = new List<TimeOutMFPInfo>();
            listDomainInfo.ForEach(
                delegate(DomainInformation objDomain)
                {
                    m_listDomainInfo.Add(objDomain);
                });
            m_sSelectedDomainIP = sSelectedDomainIP;
            listGroupInfo.ForEach(
                delegate(GroupInfo objGroup)
                {
                    m_listGroupInfo.Add(objGroup);
                });
            listTimedoutInfo.ForEach(
                delegate(TimeOutMFPInfo objTimeoutInfo)
                {
                    m_listTimedoutInfo.Add(objTimeoutInfo);
                });
        }
        #endregion

        #region Public Property
        public List<DomainInformation> DomainInfoList
        {
            get { return m_listDomainInfo; }
            set { m_listDomainInfo = value; }
        }
        
        public string SelectedDomainIP
        {
            get { return m_sSelectedDomainIP; }
            set { m_sSelectedDomainIP = value; }
        }
        
        public List<GroupInfo> GroupInfoList
        {
            get { return m_listGroupInfo; }
            set { m_listGroupInfo = value; }
        }
        
        public List<TimeOutMFPInfo> TimedOutDeviceList
        {
            get { return m_listTimedoutInfo; }
            set { m_listTimedoutInfo = value; }
        }
        #endregion

        #region Copy
        /// <summary>
        /// Each domain, group and timed-out entry is cloned through its own Copy, so editing the
        /// result's items leaves this instance unchanged; a null item in any list throws here.
        /// </summary>
        public ConnectionInformation Copy()
        {
            // Starting from the default constructor gives empty lists to fill and an empty
            // selected IP that is then overwritten.
            ConnectionInformation objTempSetting = new ConnectionInformation();
            m_listDomainInfo.ForEach(
                delegate(DomainInformation objDomain)
                {
                    objTempSetting.DomainInfoList.Add(objDomain.Copy());
                });
            objTempSetting.SelectedDomainIP = SelectedDomainIP;
            m_listGroupInfo.ForEach(
                delegate(GroupInfo objGroupInfo)
                {
                    objTempSetting.GroupInfoList.Add(objGroupInfo.Copy());
                });
            m_listTimedoutInfo.ForEach(
                delegate(TimeOutMFPInfo objTimeoutMFP)
                {
                    objTempSetting.TimedOutDeviceList.Add(objTimeoutMFP.Copy());
                });
            return objTempSetting;
        }
        #endregion
    }
}
