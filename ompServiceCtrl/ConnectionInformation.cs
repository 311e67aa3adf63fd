/*
 * Groups the domain list, the selected domain IP, the group list and the timed-out device list for
 * one connection state. The default constructor starts every list empty and the selected IP empty.
 * The list constructor chains to it and then appends the caller's elements, while Copy rebuilds
 * each list from element-wise Copy calls so the result shares no element objects with the source.
 */
using System;
using System.Collections.Generic;

namespace ompServiceCtrl
{
    public class ConnectionInformation
    {
        private List<DomainInformation> m_listDomainInfo = null;
        private string m_sSelectedDomainIP;
        private List<GroupInfo> m_listGroupInfo = null;
        private List<TimeOutMFPInfo> m_listTimedoutInfo = null;

        public ConnectionInformation()
        {
            m_listDomainInfo = new List<DomainInformation>();
            m_sSelectedDomainIP = String.Empty;
            m_listGroupInfo = new List<GroupInfo>();
            m_listTimedoutInfo = new List<TimeOutMFPInfo>();
        }

        /// <summary>
        /// Calling this() first makes sure the three lists exist before the loops add to them. The
        /// new lists are separate from the caller's, but the elements are the same objects, so a
        /// change made to one element through either list shows in both. A null list argument
        /// throws in its foreach.
        /// </summary>
        public ConnectionInformation(List<DomainInformation> listDomainInfo
                                        , string sSelectedDomainIP
                                        , List<GroupInfo> listGroupInfo
                                        , List<TimeOutMFPInfo> listTimedoutInfo)
            : this()
        {
            foreach (DomainInformation info in listDomainInfo)
            {
                this.m_listDomainInfo.Add(info);
            }
            this.m_sSelectedDomainIP = sSelectedDomainIP;

            foreach (GroupInfo groupinfo in listGroupInfo)
            {
                this.m_listGroupInfo.Add(groupinfo);
            }

            foreach (TimeOutMFPInfo timeout in listTimedoutInfo)
            {
                this.m_listTimedoutInfo.Add(timeout);
            }
        }

        /// <summary>
        /// Copy expects all three lists to be non-null; assigning null through any of these setters
        /// makes a later Copy throw when it iterates.
        /// </summary>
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

        public ConnectionInformation Copy()
        {
            ConnectionInformation info = new ConnectionInformation();
            
            foreach (DomainInformation domain in m_listDomainInfo)
            {
                info.DomainInfoList.Add(domain.Copy());
            }

            info.SelectedDomainIP = SelectedDomainIP;

            foreach (GroupInfo group in m_listGroupInfo)
            {
                info.GroupInfoList.Add(group.Copy());
            }

            foreach (TimeOutMFPInfo time in m_listTimedoutInfo)
            {
                info.TimedOutDeviceList.Add(time.Copy());
            }

            return info;
        }

    }
}
