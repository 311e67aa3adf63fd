/*
 * Holds one path string for the application and can duplicate it; the default constructor starts
 * the path as an empty string rather than null.
 */
namespace OmpMonSetCL
{
    public class ApplicationInformation
    {
        #region Class Private declaration
        private string m_sCurrentPath;
        #endregion

        #region Constructor(s)
        public ApplicationInformation()
        {
            m_sCurrentPath = string.Empty;
        }

        public ApplicationInformation(string sCurrentPath)
        {
            m_sCurrentPath = sCurrentPath;
        }
        #endregion
        
        #region Public property
        public string CurrentPath
        {
            get { return m_sCurrentPath; }
            set { m_sCurrentPath = value; }
        }
        #endregion

        #region Copy

        /// <summary>
        /// Strings are immutable, so handing the same reference to the new instance gives it an
        /// independent value.
        /// </summary>
        public ApplicationInformation Copy()
        {
            return new ApplicationInformation()
            {
                CurrentPath = CurrentPath,
            };
        }

        #endregion
    }
}
