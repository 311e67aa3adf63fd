/*
 * Acts as the root object for XML serialization under the element name UserSettings, holding a
 * version string, configuration settings and application information. The default constructor,
 * which XmlSerializer requires, creates empty members. The parameterized constructor copies the
 * configuration settings but keeps the given ApplicationInformation object itself.
 */
using System;
using System.Xml.Serialization;

namespace ompServiceCtrl
{
    [XmlRoot("UserSettings")]
    public class UserSettings
    {
        private string m_sVersion;
        private ConfigurationSettings m_objConfigSetting = null;
        private ApplicationInformation m_objAppInfo = null;

        public UserSettings()
        {
            m_sVersion = String.Empty;
            m_objConfigSetting = new ConfigurationSettings();
            m_objAppInfo = new ApplicationInformation();
        }

        public UserSettings(string sVersion, ConfigurationSettings objConfigSetting, 
            ApplicationInformation objAppInfo)
        {
            m_sVersion = sVersion;
            m_objConfigSetting = objConfigSetting.Copy();
            // Unlike objConfigSetting, this object is not cloned, so changes the caller later
            // makes to objAppInfo show through the ApplicationInformation property here.
            m_objAppInfo = objAppInfo;
        }

        public string Version
        {
            get { return m_sVersion; }
            set { m_sVersion = value;}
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

    }
}
