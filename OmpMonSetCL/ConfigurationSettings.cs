/*
 * Bundles the show-manager-port flag with a ConnectionInformation object and a
 * CommunicationSettings object. Copy duplicates both objects through their own Copy methods. The
 * second constructor and Copy store Copy results, while the property setters store whatever object
 * they are given.
 */
namespace OmpMonSetCL
{
    public class ConfigurationSettings
    {
        #region Class Private declaration

        private bool m_bShowManagerPort;
        private ConnectionInformation m_objConnectionInfo;
        private CommunicationSettings m_objCommunicationSettings;
        #endregion

        #region Constructor(s)
        public ConfigurationSettings()
        {
            m_bShowManagerPort = false;
            m_objConnectionInfo = new ConnectionInformation();
            m_objCommunicationSettings = new CommunicationSettings();
        }
        /// <summary>
        /// Both objects must be non-null, because Copy is called on each; the fields hold what Copy
        /// returns, not the arguments.
        /// </summary>
        public ConfigurationSettings(bool bShowManagerPort, ConnectionInformation objConnectionInformation, CommunicationSettings objCommunicationSetting)
        {
            m_bShowManagerPort = bShowManagerPort;
            m_objConnectionInfo = objConnectionInformation.Copy();
            m_objCommunicationSettings = objCommunicationSetting.Copy();
        }
        #endregion

        #region Public Properties

        /*!
         @~Japanese
         @brief			Public プロパティ
         @note			プロパティの設定と取得
        */
        public bool ShowManagerPort
        {
            get { return m_bShowManagerPort;}
            set
            {
                m_bShowManagerPort = value;
            }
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
        #endregion

        #region Copy

        public ConfigurationSettings Copy()
        {
            // The initializers at once replace the objects the parameterless constructor creates.
            // If either property was set to null, the Copy call on it throws.
            return new ConfigurationSettings()
            {
                ShowManagerPort = ShowManagerPort,
                ConnectionInformation = this.ConnectionInformation.Copy(),
                CommmunicationSetting = CommmunicationSetting.Copy()
            };
        }

        #endregion
    }
}
