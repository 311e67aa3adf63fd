/*
 * Holds SNMP connection settings: a port number plus separate objects for version 1 and version 3
 * parameters. Each level has a Copy, and SnmpSettings.Copy calls the two inner ones, so copying
 * the top object yields a tree with no shared mutable parts. The property setters, by contrast,
 * keep the reference they are given.
 */
namespace OmpMonSetCL
{
    public class SnmpSettings
    {
        #region Class Private declaration
        /// <summary>
        /// 161 is the standard SNMP agent port; the default constructor sets the same value again,
        /// so a new instance starts at 161 unless the port constructor or setter changes it.
        /// </summary>
        private int m_nPortNumber = 161;
        private SnmpV1Settings m_objSnmpV1Settings;
        private SnmpV3Settings m_objSnmpV3Settings;
        #endregion

        #region Constructor(s)
        public SnmpSettings()
        {
            m_nPortNumber = 161;
            m_objSnmpV1Settings = new SnmpV1Settings();
            m_objSnmpV3Settings = new SnmpV3Settings();
        }

        /// <summary>
        /// The port is not range-checked, and null V1 or V3 settings throw when Copy is called on
        /// them.
        /// </summary>
        public SnmpSettings(int nPort, SnmpV1Settings objSnmpV1, SnmpV3Settings objSnmpV3)
        {
            m_nPortNumber = nPort;
            m_objSnmpV1Settings = objSnmpV1.Copy();
            m_objSnmpV3Settings = objSnmpV3.Copy();
        }
        #endregion

        #region Public Properties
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
        #endregion

        #region Copy

        public SnmpSettings Copy()
        {
            return new SnmpSettings()
            {
                PortNumber = PortNumber,
                SnmpV1Setting = SnmpV1Setting.Copy(),
                SnmpV3Setting = SnmpV3Setting.Copy()
            };
        }

        #endregion
    }

    public class SnmpV1Settings
    {
        #region Class Private declaration
        private string m_sReadCommName;
        #endregion

        #region Constructor(s)
        public SnmpV1Settings()
        {
            // The read community starts as "public", the usual default SNMP read community, so a
            // default object works without setting it.
            m_sReadCommName = "public";
        }

        public SnmpV1Settings(string sReadCommName)
        {
            m_sReadCommName = sReadCommName;
        }
        #endregion

        #region Public Properties
        public string ReadCommName
        {
            get { return m_sReadCommName; }
            set { m_sReadCommName = value; }
        }
        #endregion

        #region Copy

        /// <summary>
        /// The constructor's default "public" is replaced at once by this instance's community
        /// string.
        /// </summary>
        public SnmpV1Settings Copy()
        {
            return new SnmpV1Settings()
            {
                ReadCommName = ReadCommName
            };
        }

        #endregion
    }

    public class SnmpV3Settings
    {
        #region Class Private declaration
        private string m_sContextName;
        private string m_sReadUserName;
        private string m_sSecurityLevel;
        private string m_sPassword;
        private string m_sEncrAlgo;
        private string m_sAuthAlgo;
        #endregion

        #region Constructor(s)
        /// <summary>
        /// No constructor takes V3 values; callers set them through the properties after
        /// construction.
        /// </summary>
        public SnmpV3Settings()
        {
            m_sContextName = string.Empty;
            m_sReadUserName = "initial";
            // The security level is free text; nothing in this class checks it against the
            // algorithm fields.
            m_sSecurityLevel = "auth-password/piv-password";
            m_sPassword = string.Empty;
            m_sEncrAlgo = "DES";
            m_sAuthAlgo = "MD5";
        }
        #endregion

        #region Public Properties
        public string ContextName
        {
            get { return m_sContextName; }
            set { m_sContextName = value; }
        }

        public string ReadUserName
        {
            get { return m_sReadUserName; }
            set { m_sReadUserName = value; }
        }

        public string SecurityLevel
        {
            get { return m_sSecurityLevel; }
            set { m_sSecurityLevel = value; }
        }

        public string Password
        {
            get { return m_sPassword; }
            set { m_sPassword = value; }
        }

        public string EncrAlgo
        {
            get { return m_sEncrAlgo; }
            set { m_sEncrAlgo = value; }
        }

        public string AuthAlgo
        {
            get { return m_sAuthAlgo; }
            set { m_sAuthAlgo = value; }
        }
        #endregion

        #region Copy

        /// <summary>
        /// The copy first receives all defaults from the constructor, then all six properties are
        /// overwritten, so no default survives into the result.
        /// </summary>
        public SnmpV3Settings Copy()
        {
            return new SnmpV3Settings()
            {
                ReadUserName = ReadUserName,
                ContextName = ContextName,
                SecurityLevel = SecurityLevel,
                Password = Password,
                EncrAlgo = EncrAlgo,
                AuthAlgo = AuthAlgo
            };
        }

        #endregion

    }
}
