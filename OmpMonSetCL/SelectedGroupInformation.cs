/*
 * Records which group is selected by its name and an IP address, stored in m_sGroupIP but exposed
 * as TMIPAddress to match the property name used on GroupInfo.
 */
using System.Xml.Serialization;

namespace OmpMonSetCL
{
    public class SelectedGroupInformation
    {
        #region Private member
        //!	@brief	SelectedGroupName
        private string m_sGroupName;
        //!	@brief	SelectedGroupIP
        private string m_sGroupIP;
        #endregion

        #region Contructor
        public SelectedGroupInformation()
        {
            m_sGroupName = string.Empty;
            m_sGroupIP = string.Empty;
        }
        /// <summary>
        /// Arguments are stored as given; nothing checks that the pair names an existing group.
        /// </summary>
        public SelectedGroupInformation(string sGroupName, string sGroupIP)
        {
            m_sGroupName = sGroupName;
            m_sGroupIP = sGroupIP;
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
            get { return m_sGroupIP; }
            set { m_sGroupIP = value; }
        }
        #endregion

        #region Copy
        /// <summary>
        /// Both values are immutable strings, so the copy is independent of this instance.
        /// </summary>
        public SelectedGroupInformation Copy()
        {
            return new SelectedGroupInformation()
            {
                GroupName = GroupName,
                TMIPAddress = TMIPAddress
            };
        }
        #endregion
    }
}
