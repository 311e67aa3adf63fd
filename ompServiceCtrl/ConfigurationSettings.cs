/*
 * Holds a manager-port display flag together with connection information and communication
 * settings. The three-argument constructor and Copy both call Copy on the two nested objects, so
 * the result shares neither with its source, while the property setters store whatever reference
 * they are given.
 */
namespace ompServiceCtrl
{
    public class ConfigurationSettings
    {
        private bool m_bShowManagerPort;
        private ConnectionInformation m_objConnectionInfo = null;
        private CommunicationSettings m_objCommunicationSettings = null;

        public ConfigurationSettings()
        {
            m_bShowManagerPort = false;
            m_objConnectionInfo = new ConnectionInformation();
            m_objCommunicationSettings = new CommunicationSettings();
        }

        /// <summary>
        /// A null connection or communication object throws NullReferenceException from the Copy
        /// calls below.
        /// </summary>
        public ConfigurationSettings(bool bShowManagerPort
            , ConnectionInformation objConnectionInformation
            , CommunicationSettings objCommunicationSetting)
        {
            m_bShowManagerPort = bShowManagerPort;
            m_objConnectionInfo = objConnectionInformation.Copy();
            m_objCommunicationSettings = objCommunicationSetting.Copy();
        }

        public bool ShowManagerPort
        {
            get { return m_bShowManagerPort; }
            set { m_bShowManagerPort = value; }
        }

        public ConnectionInformation ConnectionInformation
        {
            get { return m_objConnectionInfo; }
            set { m_objConnectionInfo = value; }
        }

        public CommunicationSettings CommmunicationSetting
        {
            get { return m_objCommunicationSettings; }
            set { m_objCommunicationSettings = value; }
        }

        /// <summary>
        /// Starts from the parameterless constructor, then replaces its fresh nested objects with
        /// copies of this instance's; a null nested property throws here.
        /// </summary>
        public ConfigurationSettings Copy()
        {
            ConfigurationSettings objCopy = new ConfigurationSettings();
            objCopy.ShowManagerPort = this.ShowManagerPort;
            objCopy.ConnectionInformation = this.ConnectionInformation.Copy();
            objCopy.CommmunicationSetting = this.CommmunicationSetting.Copy();
            return objCopy;
        }
    }
}
