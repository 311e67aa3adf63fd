/*
 * Groups SNMP and Open API settings into one object. The constructors and Copy give the instance
 * its own sub-objects by calling each part's Copy, while the property setters keep whatever
 * reference they receive.
 */
namespace OmpMonSetCL
{
    public class CommunicationSettings
    {
        #region Class Private declaration
        private SnmpSettings m_objSnmpSetting;
        private OpenAPISettings m_objOpenAPI;
        #endregion

        #region Constructor(s)
        public CommunicationSettings()
        {
            m_objSnmpSetting = new SnmpSettings();
            m_objOpenAPI = new OpenAPISettings();
        }

        /// <summary>
        /// Each argument is copied, so later edits by the caller do not reach this instance; a null
        /// argument throws when Copy is called on it.
        /// </summary>
        public CommunicationSettings(SnmpSettings objSnmpSetting, OpenAPISettings objOpenAPISetting)
        {
            m_objSnmpSetting = objSnmpSetting.Copy();
            m_objOpenAPI = objOpenAPISetting.Copy();
        }
        #endregion

        #region Public Properties
        public SnmpSettings SnmpSetting
        {
            get { return m_objSnmpSetting; }
            set { m_objSnmpSetting = value; }
        }

        public OpenAPISettings OpenAPI
        {
            get { return m_objOpenAPI; }
            set { m_objOpenAPI = value; }
        }
        #endregion

        #region Copy

        public CommunicationSettings Copy()
        {
            // The default constructor first builds fresh settings, which the initializer then
            // replaces with copies of this instance's parts.
            return new CommunicationSettings()
            {
                m_objSnmpSetting = m_objSnmpSetting.Copy(),
                m_objOpenAPI = m_objOpenAPI.Copy()
            };
        }

        #endregion
    }
}
