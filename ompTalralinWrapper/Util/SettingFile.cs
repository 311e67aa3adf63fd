using System;
using System.IO;
using System.Text;
using ompServiceCtrl;
using System.Xml;
using System.Xml.Serialization;

namespace ompTalralinWrapper.Util
{
    /// <summary>
    /// Util Class for Setting File
    /// </summary>
    class SettingFile
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SettingFile()
        {
            m_sFilePath = "D:/backup/a.xml";
            m_objUserSetting = new UserSettings();
            
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SettingFile(String sFilePath)
        {
            m_sFilePath = sFilePath;
            m_objUserSetting = new UserSettings();
        }

        /// <summary>
        /// Write MFP setting file
        /// </summary>
        /// <returns>
        ///		TRUE  : Sucess
        ///		FALSE : Fail
        /// </returns>
        public bool Write(UserSettings objUserSetting)
        {
            // Declare XmlSerializer for serialization
            XmlSerializer serializer = null;
            StreamWriter writer = null;
            XmlWriter xmlWriter = null;
            String sSnmpPassword = String.Empty;
            String sOpenAPIPassword = String.Empty;
            try
            {
                // Generate an instance of the XmlSerializer for the UserSettings
                serializer = new XmlSerializer(typeof(UserSettings));

                // Declare StreamWriter to write serialized data
                if (String.IsNullOrEmpty(m_sFilePath) || (objUserSetting == null))
                    return false;
                writer = new StreamWriter(m_sFilePath);
                xmlWriter = XmlWriter.Create(writer);
                if (objUserSetting != null && objUserSetting.ConfigurationSetting != null && objUserSetting.ConfigurationSetting.CommmunicationSetting != null)
                {
                    if (objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting != null && objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting != null
                        && !String.IsNullOrEmpty(objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting.Password))
                    {
                        sSnmpPassword = objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting.Password;
                        objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting.Password = EncryptPassword(objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting.Password);
                    }
                    if (objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI != null
                        && !String.IsNullOrEmpty(objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password))
                    {
                        sOpenAPIPassword = objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password;
                        objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password = EncryptPassword(objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password);
                    }
                }
                // Serialize objUserSetting into the XmlWriter
                serializer.Serialize(xmlWriter, objUserSetting);

                return true;
            }
            catch (UnauthorizedAccessException)
            {
                // No permission to access the file
            }
            catch (ArgumentNullException)
            {
                //The path used cannot handle the null string.
            }
            catch (DirectoryNotFoundException)
            {
                // The specified path doesn't exist
            }
            catch (PathTooLongException)
            {
                //The length of the path exceeds a value set by the system.
            }
            catch (IOException)
            {
                // Could not access the file
            }
            catch (System.Security.SecurityException)
            {
                // Don't have permission to write to file
            }
            catch (ArgumentException)
            {
                // Path to the writing file is not proper
            }
            catch (InvalidOperationException)
            {
            }
            catch (NullReferenceException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                if (!String.IsNullOrEmpty(sSnmpPassword))
                {
                    objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting.Password = sSnmpPassword;
                }
                if (!String.IsNullOrEmpty(sOpenAPIPassword))
                {
                    objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password = sOpenAPIPassword;
                }
                if (xmlWriter != null)
                {
                    xmlWriter.Close();
                }
                if (writer != null)
                {
                    writer.Close();
                }
            }
            return false;
        }

        /// <summary>
        /// Read network information to store
        /// </summary>
        public UserSettings Read()
        {
            // Declare XmlSerializer for serialization
            XmlSerializer serializer = null;
            StreamReader sr = null;
            try
            {
                // If the file name is empty , Return null;
                if (String.IsNullOrEmpty(m_sFilePath))
                {
                    return null;
                }
                
                // Generate an instance of the XmlSerializer for the UserSettings
                serializer = new XmlSerializer(typeof(UserSettings));

                // Open the file written above and read values from it.
                sr = new StreamReader(m_sFilePath);
                
                // Deserialize the UserSettings from the StreamReader
                m_objUserSetting = (UserSettings)serializer.Deserialize(sr);
                if (m_objUserSetting != null && m_objUserSetting.ConfigurationSetting != null 
                    && m_objUserSetting.ConfigurationSetting.CommmunicationSetting != null)
                {
                    if(m_objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting != null && m_objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting != null
                        && !String.IsNullOrEmpty(m_objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting.Password))
                    {
                        m_objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting.Password = DecryptPassword(m_objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting.Password);
                    }
                    if(m_objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI != null
                        && !String.IsNullOrEmpty(m_objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password))
                    {
                        m_objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password = DecryptPassword(m_objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password);
                    }
                }
                sr.Close();
                return m_objUserSetting;
            }
            catch (ArgumentNullException)
            {
                //The path used cannot handle the null string.
            }
            catch (ArgumentException)
            {
                // The character string used as a path is empty , include a character that cannot be used in the path, or It exceeds the maximum length.
            }
            catch (FileNotFoundException)
            {
                // File was not found
            }
            catch (DirectoryNotFoundException)
            {
                // The specified path doesn't exist
            }
            catch (IOException)
            {
                // Could not access the file
            }
            catch (InvalidOperationException)
            {
            }

            catch (NullReferenceException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                //Close the Reader
                if (sr != null)
                {
                    sr.Close();
                }
            }
            return new UserSettings();
        }

        /// <summary>
        /// Encode the password of the string
        /// </summary>
        /// <param name="strPwd">Password</param>
        /// <returns>Password after coding</returns>
        private String EncryptPassword(String strPwd)
        {
            String strEncPwd = null;
            try
            {
                Byte[] bytes = null;
                if (strPwd == null)
                {
                    return null;
                }
                bytes = System.Text.Encoding.UTF8.GetBytes(strPwd);
                bytes = CipherManager.Encrypt(bytes);
                strEncPwd = Convert.ToBase64String(bytes);
            }
            catch (ArgumentNullException)
            {
                return null;
            }
            catch (Exception)
            {
                return null;
            }
            return strEncPwd;
        }

        /// <summary>
        /// Decode the password of the code string
        /// </summary>
        /// <param name="strPwd">Password</param>
        /// <returns>Password after decoding</returns>
        private String DecryptPassword(String strPwd)
        {
            String strDecPwd = null;
            try
            {
                Byte[] bytes = null;
                if (strPwd == null)
                {
                    return null;
                }
                bytes = Convert.FromBase64String(strPwd);
                bytes = CipherManager.Decrypt(bytes);
                strDecPwd = System.Text.Encoding.UTF8.GetString(bytes); 
            }
            catch (ArgumentNullException)
            {
                return null;
            }
            catch (Exception ex)
            {
                LogManage.WriteLog("DecryptPassword:", string.Empty, ex.Message);
                return null;			
            }
            return strDecPwd;
        }

        private UserSettings m_objUserSetting;
        private String m_sFilePath = String.Empty;
        
    }
}
