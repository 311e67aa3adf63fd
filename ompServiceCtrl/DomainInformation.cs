/*
 * Describes one domain by name, IP address, an MIB-off flag and the group selected for it.
 * Defaults are empty strings, false and an empty SelectedGroupInformation. The parameterized
 * constructor and Copy clone the selected group, while the SelectedGroupInfo setter stores the
 * given object as is.
 */
using System;

namespace ompServiceCtrl
{
    public class DomainInformation
    {
        private string m_sDomainName = String.Empty;
        private string m_sDomainIP = String.Empty;
        /// <summary>
        /// Exposed through the MIBOff property; false by default.
        /// </summary>
        private bool m_bMIB = false;
        private SelectedGroupInformation m_objGroupInfo = null;

        public DomainInformation()
        {
            m_sDomainName = String.Empty;
            m_sDomainIP = String.Empty;
            m_bMIB = false;
            m_objGroupInfo = new SelectedGroupInformation();
        }

        /// <summary>
        /// The group object is cloned, so the caller may keep changing its own instance afterwards;
        /// a null objGroupInfo throws NullReferenceException.
        /// </summary>
        public DomainInformation(string sDomainName
                                    , string sDomainIP
                                    , bool bMIB
                                    , SelectedGroupInformation objGroupInfo)
        {
            m_sDomainName = sDomainName;
            m_sDomainIP = sDomainIP;
            m_bMIB = bMIB;
            m_objGroupInfo = objGroupInfo.Copy();
        }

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

        /// <summary>
        /// Needs SelectedGroupInfo to be non-null, which holds unless null was assigned through its
        /// setter.
        /// </summary>
        public DomainInformation Copy()
        {
            DomainInformation objDomainInfo = new DomainInformation();
            objDomainInfo.DomainName = this.DomainName;
            objDomainInfo.DomainIPAddress = this.DomainIPAddress;
            objDomainInfo.MIBOff = this.MIBOff;
            objDomainInfo.SelectedGroupInfo = this.SelectedGroupInfo.Copy();
            return objDomainInfo;
        }
    }
}
