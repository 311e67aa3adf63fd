/*
 * Keeps an OpenAPI username and password pair, both empty by default, and Copy returns a separate
 * instance holding the same two strings.
 */
using System;

namespace ompServiceCtrl
{
    public class OpenAPISettings
    {
        private string m_sUserName;
        private string m_sPassword;

        public OpenAPISettings()
        {
            m_sUserName = String.Empty;
            m_sPassword = String.Empty;
        }

        /// <summary>
        /// Values are stored as given, so null stays null.
        /// </summary>
        public OpenAPISettings(string sUsername, string sPassword)
        {
            m_sUserName = sUsername;
            m_sPassword = sPassword;
        }

        public string Username
        {
            get { return m_sUserName; }
            set { m_sUserName = value; }
        }

        public string Password
        {
            get { return m_sPassword; }
            set { m_sPassword = value; }
        }

        /// <summary>
        /// Copy writes the backing fields directly instead of going through the properties; the
        /// result is the same because the properties add no logic.
        /// </summary>
        public OpenAPISettings Copy()
        {
            OpenAPISettings objCopy = new OpenAPISettings();
            objCopy.m_sUserName = this.m_sUserName;
            objCopy.m_sPassword = this.m_sPassword;
            return objCopy;
        }
    }
}
