/*
 * Holds the user name and password for the Open API connection, both starting as empty strings.
 */
namespace OmpMonSetCL
{
    public class OpenAPISettings
    {
        #region Class Private declaration
        private string m_sUserName;
        private string m_sPassword;
        #endregion

        #region Constructor(s)
        public OpenAPISettings()
        {
            m_sUserName = string.Empty;
            m_sPassword = string.Empty;
        }

        /// <summary>
        /// Values are stored as given, including null.
        /// </summary>
        public OpenAPISettings(string sUsername, string sPassword)
        {
            m_sUserName = sUsername;
            m_sPassword = sPassword;
        }

        #endregion

        #region Public properties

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

        #endregion

        #region Copy

        /// <summary>
        /// The initializer sets the private fields directly, which is allowed inside the class, and
        /// the password is carried into the copy along with the user name.
        /// </summary>
        public OpenAPISettings Copy()
        {
            return new OpenAPISettings()
            {
                m_sUserName = m_sUserName,
                m_sPassword = m_sPassword
            };
        }

        #endregion
    }
}
