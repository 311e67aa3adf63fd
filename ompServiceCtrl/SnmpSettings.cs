/*
 * Combines an SNMP port number with SNMP v1 and v3 settings objects. The port starts at 161 and
 * both version objects start with their own defaults. The parameterized constructor and Copy clone
 * both version objects, while the property setters store the given objects by reference.
 */
namespace ompServiceCtrl
{
    public class SnmpSettings
    {
        private SnmpV1Settings m_objSnmpV1Settings;
        private SnmpV3Settings m_objSnmpV3Settings;
        /// <summary>
        /// The initializer and the default constructor both set 161; the parameterized constructor
        /// replaces it with nPort without any check.
        /// </summary>
        private int m_nPortNumber = 161;


        public SnmpSettings()
        {
            m_nPortNumber = 161;
            m_objSnmpV1Settings = new SnmpV1Settings();
            m_objSnmpV3Settings = new SnmpV3Settings();
        }

        public SnmpSettings(int nPort, SnmpV1Settings objSnmpV1, SnmpV3Settings objSnmpV3)
        {
            m_nPortNumber = nPort;
            m_objSnmpV1Settings = objSnmpV1.Copy();
            m_objSnmpV3Settings = objSnmpV3.Copy();
        }

        public int PortNumber
        {
            get { return m_nPortNumber; }
            set { m_nPortNumber = value; }
        }

        public SnmpV1Settings SnmpV1Setting
        {
            get { return m_objSnmpV1Settings; }
            set { m_objSnmpV1Settings = value; }
        }

        public SnmpV3Settings SnmpV3Setting
        {
            get { return m_objSnmpV3Settings; }
            set { m_objSnmpV3Settings = value; }
        }

        public SnmpSettings Copy()
        {
            // The default constructor first builds fresh v1 and v3 objects, which are then
            // replaced by clones of this instance's objects.
            SnmpSettings objCopy = new SnmpSettings();
            objCopy.PortNumber = this.PortNumber;
            objCopy.SnmpV1Setting = this.SnmpV1Setting.Copy();
            objCopy.SnmpV3Setting = this.SnmpV3Setting.Copy();
            return objCopy;
        }

    }
}
