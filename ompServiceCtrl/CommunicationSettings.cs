/*
 * Bundles the SNMP and OpenAPI settings used for communication. Both start empty by default and
 * are cloned by the parameterized constructor and by Copy, but the property setters store the
 * given objects by reference.
 */
namespace ompServiceCtrl
{
    public class CommunicationSettings
    {
        private SnmpSettings m_objSnmpSetting = null;
        private OpenAPISettings m_objOpenAPI = null;

        public CommunicationSettings()
        {
            m_objSnmpSetting = new SnmpSettings();
            m_objOpenAPI = new OpenAPISettings();
        }

        /// <summary>
        /// Each argument is cloned through its Copy method, so later edits by the caller do not
        /// reach this object; a null argument throws NullReferenceException.
        /// </summary>
        public CommunicationSettings(SnmpSettings objSnmpSetting
            , OpenAPISettings objOpenAPISetting)
        {
            m_objSnmpSetting = objSnmpSetting.Copy();
            m_objOpenAPI = objOpenAPISetting.Copy();
        }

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

        public CommunicationSettings Copy()
        {
            CommunicationSettings objCopy = new CommunicationSettings();
            objCopy.m_objSnmpSetting = this.m_objSnmpSetting.Copy();
            objCopy.m_objOpenAPI = this.m_objOpenAPI.Copy();
            return objCopy;
        }
    }
}
