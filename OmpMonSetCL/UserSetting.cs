/*
 * Stores the user's settings: a version string, window state and position, a ConfigurationSettings
 * object and application information. WindowSettings can copy itself through Copy. UserSettings
 * exposes its parts through properties that keep whatever reference they receive, and its
 * parameterised constructor copies some parts and shares others.
 */
using System;
using System.Drawing;
using System.Windows.Forms;



namespace OmpMonSetCL
{
    /// <summary>
    /// ユーザー設定を格納
    /// </summary> 
    public class UserSettings
    {
        #region Class Protected declaration
        private string m_sVersion;
        private WindowSettings m_objWindowsSettings;
        private ConfigurationSettings m_objConfigSetting;
        private ApplicationInformation m_objAppInfo;
        #endregion

        #region Public property
        public string Version
        {
            get { return m_sVersion; }
            set { m_sVersion = value; }
        }

        public WindowSettings WindowSetting
        {
            get { return m_objWindowsSettings; }
            set { m_objWindowsSettings = value; }
        }

        public ConfigurationSettings ConfigurationSetting
        {
            get { return m_objConfigSetting; }
            set { m_objConfigSetting = value; }
        }

        public ApplicationInformation ApplicationInformation
        {
            get { return m_objAppInfo; }
            set { m_objAppInfo = value; }
        }
        #endregion

        #region Constructor(s)
        /// <summary>
        /// Every part starts as a non-null default, so callers can read nested properties at once.
        /// </summary>
        public UserSettings()
        {
            m_sVersion = string.Empty;
            m_objWindowsSettings = new WindowSettings();
            m_objConfigSetting = new ConfigurationSettings();
            m_objAppInfo = new ApplicationInformation();
        }

        /// <summary>
        /// The window and configuration settings are copied, but objAppInfo is stored as passed, so
        /// this instance and the caller share one ApplicationInformation object and edits through
        /// either are seen by both. Null window or configuration settings throw when Copy is called
        /// on them.
        /// </summary>
        public UserSettings(string sVersion, WindowSettings objWindowsSettings, ConfigurationSettings objConfigSetting,ApplicationInformation objAppInfo)
        {
            m_sVersion = sVersion;
            m_objWindowsSettings = objWindowsSettings.Copy();
            m_objConfigSetting = objConfigSetting.Copy();
            m_objAppInfo = objAppInfo;
        }
        #endregion
    }

    public class WindowSettings
    {
        #region Class Private declaration
        private FormWindowState m_enumFormWindowState;
        private Point m_objLocation;
        #endregion

        #region Constructor(s)
        public WindowSettings()
        {
            m_enumFormWindowState = FormWindowState.Normal;
            m_objLocation = new Point(0, 0);
        }

        /// <summary>
        /// Point is a value type, so the location is already independent; setting X and Y on the
        /// zeroed field gives the same result as assigning the whole point.
        /// </summary>
        public WindowSettings(FormWindowState FormWindowState, Point objLocation)
        {
            m_enumFormWindowState = FormWindowState;
            m_objLocation.X = objLocation.X;
            m_objLocation.Y = objLocation.Y;
        }
        #endregion

        #region Public property
        public FormWindowState FormWindowsState
        {
            get { return m_enumFormWindowState; }
            set { m_enumFormWindowState = value; }
        }

        public System.Drawing.Point Location
        {
            get { return m_objLocation; }
            set { m_objLocation = value; }
        }

        #endregion

        #region Copy

        /// <summary>
        /// FormWindowState is an enum and Point a struct, so assigning them copies their values and
        /// the result shares nothing with this instance.
        /// </summary>
        public WindowSettings Copy()
        {
            return new WindowSettings()
            {
                FormWindowsState = FormWindowsState,
                Location = Location
            };
        }

        #endregion
    }
}
