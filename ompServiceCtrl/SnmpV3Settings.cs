/*
 * Holds SNMP v3 values as six strings: context name, read user name, security level, password,
 * encryption algorithm and authentication algorithm. All start empty and no constructor takes
 * values, so callers set each property themselves, and Copy duplicates every field.
 */
using System;

namespace ompServiceCtrl
{
    public class SnmpV3Settings
    {
        private string m_sContextName;
        private string m_sReadUserName;
        private string m_sSecurityLevel;
        private string m_sPassword;
        private string m_sEncrAlgo;
        private string m_sAuthAlgo;

        public SnmpV3Settings()
        {
            // The chained assignment gives all six fields the same empty string in one statement.
            m_sContextName = m_sReadUserName = m_sSecurityLevel = m_sPassword = m_sEncrAlgo = m_sAuthAlgo = String.Empty;
        }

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

        /// <summary>
        /// Copy lists each property by hand, so a field later added to this class must also be
        /// added here, or copies will leave it empty.
        /// </summary>
        public SnmpV3Settings Copy()
        {
            SnmpV3Settings objCopy = new SnmpV3Settings();
            objCopy.ReadUserName = this.ReadUserName;
            objCopy.ContextName = this.ContextName;
            objCopy.SecurityLevel = this.SecurityLevel;
            objCopy.Password = this.Password;
            objCopy.EncrAlgo = this.EncrAlgo;
            objCopy.AuthAlgo = this.AuthAlgo;
            return objCopy;
        }

    }
}
