/*
 * Holds the name and IP address of the group chosen for a domain, both empty by default, with Copy
 * producing an independent instance.
 */
using System;

namespace ompServiceCtrl
{
    public class SelectedGroupInformation
    {
        private string m_sGroupName;
        private string m_sGroupIP;

        public SelectedGroupInformation()
        {
            m_sGroupName = String.Empty;
            m_sGroupIP = String.Empty;
        }

        /// <summary>
        /// The value passed as sGroupIP is what the TMIPAddress property later returns.
        /// </summary>
        public SelectedGroupInformation(string sGroupName, string sGroupIP)
        {
            m_sGroupName = sGroupName;
            m_sGroupIP = sGroupIP;
        }

        public string GroupName
        {
            get { return m_sGroupName; }
            set { m_sGroupName = value; }
        }

        /// <summary>
        /// Reads and writes m_sGroupIP; GroupInfo also exposes a property with this name.
        /// </summary>
        public string TMIPAddress
        {
            get { return m_sGroupIP; }
            set { m_sGroupIP = value; }
        }

        public SelectedGroupInformation Copy()
        {
            SelectedGroupInformation objCopy = new SelectedGroupInformation();
            objCopy.GroupName = this.GroupName;
            objCopy.TMIPAddress = this.TMIPAddress;
            return objCopy;
        }
    }
}
