/*
 * Saves and loads a UserSettings object as XML at a path fixed at construction, storing the SNMP
 * v3 and web API passwords as Base64 text of CipherManager output instead of plain text. Write
 * encrypts those two passwords on the caller's own object just for the serialize call, and its
 * finally block puts the originals back; Read decrypts them after deserializing. Before saving,
 * Write also copies the current group list into the entry of the selected domain. On failure both
 * methods add an error offset to StdUtil.ApplicationCode, log it with the method name, and return
 * false or null instead of throwing, while the password helpers assign fixed codes.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Security;
using velteDor.Util;

namespace OmpMonSetCL
{
    /// <summary>
    /// Every operation needs a path, so an instance made with the parameterless constructor fails
    /// each Write and Read at its empty-path check.
    /// </summary>
    class SettingFile
    {
        /// <summary>
        /// Holds the result of the last Read that got past Deserialize; Write serializes its
        /// argument and never reads this field.
        /// </summary>
        private  UserSettings m_objUserSetting = null;
        private string m_sFilePath = string.Empty;

        public SettingFile()
        {
            m_objUserSetting = new UserSettings();
        }

        /// <summary>
        /// The path is not checked here; null or empty text is caught by Write and Read, and any
        /// other bad path only shows up as an exception when the stream is opened.
        /// </summary>
        public SettingFile(string sFilePath)
        {
            m_sFilePath = sFilePath;
            m_objUserSetting = new UserSettings();
        }

        public bool Write(UserSettings objUserSetting)
        {
            XmlSerializer ser = null;
            StreamWriter writer = null;
            System.Xml.XmlWriter xw = null;
            string sSnmpPassword = string.Empty;
            string sOpenAPIPassword = string.Empty;

            try
            {
                ser = new XmlSerializer(typeof(UserSettings));

                // Either check failing adds the no-file offset and returns false before any file
                // is opened, so an existing file keeps its content.
                if (string.IsNullOrEmpty(m_sFilePath) || null == objUserSetting)
                {
                    StdUtil.ApplicationCode += UtilDef.Common_401_XmlWriteNonFile;
                    return false;
                }
                // From here on the file is created or overwritten, so a later failure leaves it
                // empty or partly written.
                writer = new StreamWriter(m_sFilePath);
                xw = System.Xml.XmlWriter.Create(writer);

                // The two original passwords are kept in locals before being replaced by encrypted
                // text, so the finally block can restore them and the caller sees plain text again
                // whether or not the write succeeds.
                if (null != objUserSetting && null != objUserSetting.ConfigurationSetting && null != objUserSetting.ConfigurationSetting.CommmunicationSetting)
                {
                    if (null != objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting &&
                        null != objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting &&
                        !string.IsNullOrEmpty(objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting.Password))
                    {
                        sSnmpPassword = objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting.Password;
                        // If encryption fails the helper returns null, so that password is
                        // serialized as null for this write.
                        objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting.Password = EncryptPassword(objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting.Password);
                    }
                    // Null and empty passwords are skipped here and by Read alike, so an empty
                    // password survives a save and load unchanged.
                    if (null != objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI &&
                        !string.IsNullOrEmpty(objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password))
                    {
                        sOpenAPIPassword = objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password;
                        objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password = EncryptPassword(objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password);
                    }
                }

                //クリティカルセッションの追加により、選択ドメインに紐づくグループ情報のみを保存するように修正
                if (null != objUserSetting.ConfigurationSetting &&
                    null != objUserSetting.ConfigurationSetting.ConnectionInformation &&
                    !String.IsNullOrEmpty(objUserSetting.ConfigurationSetting.ConnectionInformation.SelectedDomainIP) &&
                    null != objUserSetting.ConfigurationSetting.ConnectionInformation.GroupInfoList &&
                    objUserSetting.ConfigurationSetting.ConnectionInformation.GroupInfoList.Count > 0)
                {
                    // Domains are matched by exact equality of the IP text, and with no match the
                    // domain list is left as it is; a null DomainInfoList throws here and ends in
                    // the NullReferenceException branch.
                    DomainInformation objDomain = objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList.Find(objDomainInfo => objDomainInfo.DomainIPAddress == objUserSetting.ConfigurationSetting.ConnectionInformation.SelectedDomainIP);

                    if (null != objDomain)
                    {
                        // Groups are replaced, not merged, and unlike the passwords this change
                        // stays on the caller's object after Write returns.
                        objDomain.GroupInfoList.Clear();

                        objUserSetting.ConfigurationSetting.ConnectionInformation.GroupInfoList.ForEach(delegate(GroupInfo objGrp)
                        {
                            objDomain.GroupInfoList.Add(objGrp);
                        });
                    }
                }

                // The XmlWriter buffers its output, so the XML only reaches the file when the
                // finally block closes xw and then writer.
                ser.Serialize(xw, objUserSetting);
                return true;
            }
            catch (UnauthorizedAccessException unauthEx)
            {
                // Each branch adds its own offset to the code the caller set. Derived types must
                // stay above their bases (ArgumentNullException above ArgumentException,
                // DirectoryNotFoundException and PathTooLongException above IOException), or C#
                // rejects the later catch as unreachable.
                StdUtil.ApplicationCode += UtilDef.Common_110_UnauthorizedAccessException;
                LogManager.WriteLog("Write", StdUtil.GetAppCodeString(), unauthEx.Message);
            }
            catch (ArgumentNullException argEx)
            {
                StdUtil.ApplicationCode += UtilDef.Common_102_ArgumentNullException;
                LogManager.WriteLog("Write", StdUtil.GetAppCodeString(), argEx.Message);
            }
            catch (DirectoryNotFoundException dirNfEx)
            {
                StdUtil.ApplicationCode += UtilDef.Common_104_DirectoryNotFoundException;
                LogManager.WriteLog("Write", StdUtil.GetAppCodeString(), dirNfEx.Message);
            }
            catch (PathTooLongException pathTooLongEx)
            {
                StdUtil.ApplicationCode += UtilDef.Common_108_PathTooLongException;
                LogManager.WriteLog("Write", StdUtil.GetAppCodeString(), pathTooLongEx.Message);
            }
            catch (IOException ioEx)
            {
                StdUtil.ApplicationCode += UtilDef.Common_105_IOException;
                LogManager.WriteLog("Write", StdUtil.GetAppCodeString(), ioEx.Message);
            }
            catch (SecurityException secEx)
            {
                StdUtil.ApplicationCode += UtilDef.Common_111_SecurityException;
                LogManager.WriteLog("Write", StdUtil.GetAppCodeString(), secEx.Message);
            }
            catch (ArgumentException argEx)
            {
                StdUtil.ApplicationCode += UtilDef.Common_101_ArgumentException;
                LogManager.WriteLog("Write", StdUtil.GetAppCodeString(), argEx.Message);
            }
            catch (InvalidOperationException invaOpeEx)
            {
                StdUtil.ApplicationCode += UtilDef.Common_117_InvalidOperationException;
                LogManager.WriteLog("Write", StdUtil.GetAppCodeString(), invaOpeEx.Message);
            }
            catch (NullReferenceException nullRefEx)
            {
                StdUtil.ApplicationCode += 120;
                LogManager.WriteLog("Write", StdUtil.GetAppCodeString(), nullRefEx.Message);
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                LogManager.WriteLog("Write", StdUtil.GetAppCodeString(), ex.Message);
            }
            finally
            {
                // Only passwords that were non-empty on entry were saved, so only those are
                // restored; after the early return at the argument check both locals are still
                // empty and nothing is touched.
                if (!string.IsNullOrEmpty(sSnmpPassword))
                {
                    objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting.Password = sSnmpPassword;
                }
                if (!string.IsNullOrEmpty(sOpenAPIPassword))
                {
                    objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password = sOpenAPIPassword;
                }
                // Closing xw first flushes its buffered XML into writer; closing writer then
                // flushes to the file and releases it.
                if (null != xw)
                {
                    xw.Close();
                }
                if (null != writer)
                {
                    writer.Close();
                }
            }
            // Reached only after one of the catch branches has run.
            return false;
        }

        /// <summary>
        /// Returns the settings with plain-text passwords, or null on an empty path or any caught
        /// error; the field is replaced only once Deserialize returns.
        /// </summary>
        public  UserSettings Read()
        {
             XmlSerializer ser = null;
            StreamReader reader = null;

            try
            {
                // An empty path adds the no-file offset and returns null without touching the file
                // system.
                if (string.IsNullOrEmpty(m_sFilePath))
                {
                    StdUtil.ApplicationCode += UtilDef.Common_402_XmlReadNonFile;
                    return null;
                }
                ser = new XmlSerializer(typeof(UserSettings));
                reader = new StreamReader(m_sFilePath);
                System.Xml.XmlReaderSettings xrs = new System.Xml.XmlReaderSettings();
                // With DTDs prohibited and no resolver, a file that carries a DOCTYPE is rejected
                // and no external entity is fetched; XmlSerializer reports such a reader error as
                // InvalidOperationException, which lands in that catch branch.
                xrs.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                xrs.XmlResolver = null;
                System.Xml.XmlReader xr = System.Xml.XmlReader.Create(reader, xrs);
                // Assign an UserSettings object. ( deserialization )            
                m_objUserSetting = (UserSettings)ser.Deserialize(xr);    
                // Deserialize can give an object with missing sections, so each level is checked
                // before the passwords are decrypted in place.
                if(null != m_objUserSetting && null != m_objUserSetting.ConfigurationSetting && null != m_objUserSetting.ConfigurationSetting.CommmunicationSetting)
                {
                    if (null != m_objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting &&
                        null != m_objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting &&
                        !string.IsNullOrEmpty(m_objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting.Password))
                    {
                        // A stored value that is not valid Base64, such as "abc" (three
                        // characters, not a multiple of four), makes DecryptPassword return null,
                        // so the password loads as null instead of failing the whole Read.
                        m_objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting.Password = DecryptPassword(m_objUserSetting.ConfigurationSetting.CommmunicationSetting.SnmpSetting.SnmpV3Setting.Password);
                    }

                    if (null != m_objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI && 
                        !string.IsNullOrEmpty(m_objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password))
                    {
                        m_objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password = DecryptPassword(m_objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password);
                    }

                }
                // The finally block closes the reader again, which a StreamReader allows.
                reader.Close();
                return m_objUserSetting;
            }
            catch (ArgumentNullException argEx)
            {
                StdUtil.ApplicationCode += UtilDef.Common_102_ArgumentNullException;
                LogManager.WriteLog("Read", StdUtil.GetAppCodeString(), argEx.Message);
            }
            catch (ArgumentException argEx)
            {
                StdUtil.ApplicationCode += UtilDef.Common_101_ArgumentException;
                LogManager.WriteLog("Read", StdUtil.GetAppCodeString(), argEx.Message);
            }
            catch (FileNotFoundException flNfEx)
            {
                // A missing file is logged here and Read returns null, the same result as any
                // other failure, so callers cannot tell the cases apart from the return value.
                StdUtil.ApplicationCode += 121;
                LogManager.WriteLog("Read", StdUtil.GetAppCodeString(), flNfEx.Message);
            }
            catch (DirectoryNotFoundException dirNfEx)
            {
                StdUtil.ApplicationCode += UtilDef.Common_104_DirectoryNotFoundException;
                LogManager.WriteLog("Read", StdUtil.GetAppCodeString(), dirNfEx.Message);
            }
            catch (IOException ioEx)
            {
                StdUtil.ApplicationCode += UtilDef.Common_105_IOException;
                LogManager.WriteLog("Read", StdUtil.GetAppCodeString(), ioEx.Message);
            }
            catch (InvalidOperationException invaOpeEx)
            {
                StdUtil.ApplicationCode += UtilDef.Common_117_InvalidOperationException;
                LogManager.WriteLog("Read", StdUtil.GetAppCodeString(), invaOpeEx.Message);
            }
            catch (NullReferenceException nullRefEx)
            {
                StdUtil.ApplicationCode += 120;
                LogManager.WriteLog("Read", StdUtil.GetAppCodeString(), nullRefEx.Message);
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                LogManager.WriteLog("Read", StdUtil.GetAppCodeString(), ex.Message);
            }
            finally
            {
                if (null != reader)
                {
                    reader.Close();
                }
            }
            return null;
        }

        /// <summary>
        /// Encodes the text as UTF-8, encrypts it with CipherManager and returns the Base64 form,
        /// which keeps arbitrary cipher bytes valid inside an XML text node. On null input or any
        /// error it returns null, and these branches assign ApplicationCode outright, replacing the
        /// caller's code instead of adding to it.
        /// </summary>
        private string EncryptPassword(string strPwd)
        {
            string strEncPwd = null;
            byte[] bytEncPwd = null;
            try
            {
                if (null == strPwd)
                {
                    StdUtil.ApplicationCode = 403;
                    return null;
                }
                // UTF-8 keeps non-ASCII passwords intact; for example "é" becomes the two bytes C3
                // A9.
                byte[] bytPwd = System.Text.Encoding.UTF8.GetBytes(strPwd);
                bytEncPwd = CipherManager.Encrypt(bytPwd);
                strEncPwd = System.Convert.ToBase64String(bytEncPwd);
            }
            catch (ArgumentNullException argEx)
            {
                StdUtil.ApplicationCode = 404;
                LogManager.WriteLog("EncryptPassword", StdUtil.GetAppCodeString(), argEx.Message);
                return null;
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = 405;
                LogManager.WriteLog("EncryptPassword", StdUtil.GetAppCodeString(), ex.Message);
                return null;
            }

            return strEncPwd;
        }

        /// <summary>
        /// Reverses EncryptPassword step by step: Base64 to bytes, CipherManager.Decrypt, then
        /// UTF-8 to text. Text that is not Base64 raises FormatException in the first step and ends
        /// in the general branch with code 408.
        /// </summary>
        private string DecryptPassword(string strPwd)
        {
            string strDecPwd = null;
            byte[] bytDecPwd = null;
            try
            {
                if (null == strPwd)
                {
                    StdUtil.ApplicationCode = 406;
                    return null;
                }
                byte[] bytPwd = System.Convert.FromBase64String (strPwd);
                bytDecPwd = CipherManager.Decrypt(bytPwd);
                // Encoding.UTF8 swaps invalid byte sequences for U+FFFD instead of throwing, so
                // wrong decrypted bytes give altered text here rather than an error.
                strDecPwd = System.Text.Encoding.UTF8.GetString(bytDecPwd);
            }
            catch (ArgumentNullException argEx)
            {
                StdUtil.ApplicationCode = 407;
                LogManager.WriteLog("DecryptPassword", StdUtil.GetAppCodeString(), argEx.Message);
                return null;
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = 408;
                LogManager.WriteLog("DecryptPassword", StdUtil.GetAppCodeString(), ex.Message);
                return null;
            }
            return strDecPwd;
        }
    }
}
