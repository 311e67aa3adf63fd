/*
 * Saves and loads the application's window placement, device connection settings and notification
 * level as a small XML file. Write builds the whole document as one string from the element-name
 * constants, parses it to check that it is well-formed, and saves it indented. Read walks the same
 * tree and hands the window and configuration branches to ReadWindowSetting and ReadConfigInfo,
 * which fill one shared SettingInfo. Each failure adds a code to StdUtil.ApplicationCode and most
 * also write a log entry, so callers see only false or null. Two private helpers turn a password
 * string into Base64 cipher text and back through CipherManager.
 */
namespace velteDor.Module
{
    using System;
    using System.Drawing;
    using System.Security;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using System.IO;
    using velteDor.Util;

    /// <summary>
    /// 設定ファイルを管理するクラス
    /// </summary>
    public class SettingFileCL
    {
        #region 定数

        /// <summary>
        /// ユーザー設定
        /// </summary>
        private const string USERSETTING = "UserSettings";

        /// <summary>
        /// バージョン
        /// </summary>
        private const string VERSION = "Version";

        /// <summary>
        /// ウィンドウ情報
        /// </summary>
        private const string WNDSETTING = "WindowSetting";

        /// <summary>
        /// ウィンドウ状態
        /// </summary>
        private const string FORMWINDOWSTATE = "FormWindowState";

        /// <summary>
        /// ウィンドウ座標情報
        /// </summary>
        private const string LOCATION = "Location";

        /// <summary>
        /// X座標
        /// </summary>
        private const string XPOSITION = "X";

        /// <summary>
        /// Y座標
        /// </summary>
        private const string YPOSITION = "Y";

        /// <summary>
        /// ウィンドウサイズ情報
        /// </summary>
        private const string SIZEROOT = "Size";

        /// <summary>
        /// Width
        /// </summary>
        private const string SIZEWIDTH = "Width";

        /// <summary>
        /// Height
        /// </summary>
        private const string SIZEHEIGHT = "Height";

        /// <summary>
        /// 設定情報
        /// </summary>
        private const string CONFIGSETTING = "ConfigurationSetting";

        /// <summary>
        /// 接続情報
        /// </summary>
        private const string CONNINFO = "ConnetionInformation";

        /// <summary>
        /// MFP1の接続先
        /// </summary>
        private const string CONNMFP1 = "ConnectionMFP1";

        /// <summary>
        /// MFP1のポート番号
        /// </summary>
        private const string PORTNO1 = "PortNumber1";

        /// <summary>
        /// MFP2の接続先
        /// </summary>
        private const string CONNMFP2 = "ConnectionMFP2";

        /// <summary>
        /// MFP2のポート番号
        /// </summary>
        private const string PORTNO2 = "PortNumber2";

        /// <summary>
        /// ログの通知設定
        /// </summary>
        private const string NOTIFYSETTING = "NotifySetting";

        /// <summary>
        /// ログの通知設定（すべて通知)
        /// </summary>
        private const string NOTIFYSETTING_BOTH = "Both";

        /// <summary>
        /// ログの通知設定（エラーのみ通知）
        /// </summary>
        private const string NOTIFYSETTING_ERROR = "Error";

        /// <summary>
        /// ログの通知設定（すべて通知しない）
        /// </summary>
        private const string NOTIFYSETTING_NONE = "None";

        /// <summary>
        /// アプリケーション情報
        /// </summary>
        private const string APPINFO = "ApplicationInformation";

        /// <summary>
        /// アプリケーションパス
        /// </summary>
        private const string APPPATH = "CurrentPath";

        /// <summary>
        /// Written into the Version element on every save; Read skips that element without
        /// comparing it, so changing this value has no effect on loading.
        /// </summary>
        private const string VERSION_NO = "1";
        #endregion 定数

        /// <summary>
        /// 各コントロールの情報をXMLファイルに保存する。
        /// </summary>
        /// <param name="strFile">コントロールの値が書き込まれるXMLのフルパス</param>
        /// <param name="objSetInfo">設定ファイルから取得した情報</param>
        /// <returns>処理結果</returns>
        public bool Write(string strFile, SettingInfo objSetInfo)
        {
            try
            {
                string strXml = string.Empty;
                string strVersion = string.Empty;

                //引数チェック
                if (strFile == null || objSetInfo == null)
                {
                    // A null path or settings object fails before any XML is built, so no file is
                    // created or overwritten.
                    StdUtil.ApplicationCode += (int)applicationCode.引数エラー;
                    return false;
                }
                // The document is assembled by concatenation in the nesting Read expects:
                // UserSettings holds Version, WindowSetting (state, Location X/Y, Size
                // Width/Height) and ConfigurationSetting (connection info, notify setting,
                // application info). Free-text fields go through SecurityElement.Escape so
                // characters such as < or & become entities; a null string comes back null and
                // concatenates as an empty element. Enum and numeric values are written with
                // ToString, which is the form that Read's Enum.Parse, int.Parse and name matching
                // read back.
                strVersion = VERSION_NO;

                //XML文字列
                strXml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                            "<" + USERSETTING + ">" +
                                "<" + VERSION + ">" + strVersion + "</" + VERSION + ">" +
                                "<" + WNDSETTING + ">" +
                                    "<" + FORMWINDOWSTATE + ">" + objSetInfo.WindowState.ToString() + "</" + FORMWINDOWSTATE + ">" +
                                    "<" + LOCATION + ">" +
                                        "<" + XPOSITION + ">" + objSetInfo.XPos.ToString() + "</" + XPOSITION + ">" +
                                        "<" + YPOSITION + ">" + objSetInfo.YPos.ToString() + "</" + YPOSITION + ">" +
                                    "</" + LOCATION + ">" +
                                    "<" + SIZEROOT + ">" +
                                        "<" + SIZEWIDTH + ">" + objSetInfo.Width.ToString() + "</" + SIZEWIDTH + ">" +
                                        "<" + SIZEHEIGHT + ">" + objSetInfo.Height.ToString() + "</" + SIZEHEIGHT + ">" +
                                    "</" + SIZEROOT + ">" +
                                "</" + WNDSETTING + ">" +
                                "<" + CONFIGSETTING + ">" +
                                    "<" + CONNINFO + ">" +
                                        "<" + CONNMFP1 + ">" + SecurityElement.Escape(objSetInfo.ConnectionMFP1) + "</" + CONNMFP1 + ">" +
                                        "<" + PORTNO1 + ">" + SecurityElement.Escape(objSetInfo.PortNumber1) + "</" + PORTNO1 + ">" +
                                        "<" + CONNMFP2 + ">" + SecurityElement.Escape(objSetInfo.ConnectionMFP2) + "</" + CONNMFP2 + ">" +
                                        "<" + PORTNO2 + ">" + SecurityElement.Escape(objSetInfo.PortNumber2) + "</" + PORTNO2 + ">" +
                                    "</" + CONNINFO + ">" +
                                    "<" + NOTIFYSETTING + ">" + objSetInfo.NotifySetting.ToString () + "</" + NOTIFYSETTING + ">" +
                                    "<" + APPINFO + ">" +
                                        "<" + APPPATH + ">" + SecurityElement.Escape(objSetInfo.AppPath) + "</" + APPPATH + ">" +
                                    "</" + APPINFO + ">" +
                                "</" + CONFIGSETTING + ">" +
                            "</" + USERSETTING + ">";

                //xmlDoc.LoadXmlメソッドを使って、文字列から読み込む
                XmlDocument xmlDoc = new XmlDocument();
                // Parsing the string here means a malformed result raises XmlException and returns
                // false before XmlWriter.Create touches the target file.
                xmlDoc.LoadXml(strXml);

                //XmlWriterSettingsオブジェクトの作成
                XmlWriterSettings settings = new XmlWriterSettings();
                // Keeps the XML declaration in the saved file, and Indent puts each nested element
                // on its own indented line.
                settings.OmitXmlDeclaration = false; //XML宣言を書く
                settings.Indent = true; //インデントつける

                //XmlWriterインスタンスの作成
                using (XmlWriter wr = XmlWriter.Create(strFile, settings))
                {
                    //XML宣言を書いてから、ルート要素のタグを書く
                    xmlDoc.Save(wr);
                }
            }
            catch (XmlException ex)
            {
                // XML parse or write errors add XML操作Err and log the exception message under the
                // name Write.
                StdUtil.ApplicationCode += (int)applicationCode.XML操作Err;
                Sp1LogManage.WriteLog("Write", StdUtil.GetAppCodeString(), ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                // Any other failure, such as an invalid path or a file that cannot be written,
                // adds RuntimeErr instead.
                StdUtil.ApplicationCode += (int)applicationCode.RuntimeErr;
                Sp1LogManage.WriteLog("Write", StdUtil.GetAppCodeString(), ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 設定ファイルから情報を読み取り、SettingInfoインスタンスを返す。
        /// </summary>
        /// <param name="strFile">XMLファイルのフルパス</param>
        /// <returns>取得した設定ファイルの情報</returns>
        public SettingInfo Read(string strFile)
        {
            // Assigned only after the path checks; every exit before the final return yields null,
            // so a caller never receives a partly filled object.
            SettingInfo objDatum;

            try
            {
                XmlDocument xmlDoc = null;
                XmlNode xmlSelectNode = null;

                if (strFile == null)
                {
                    StdUtil.ApplicationCode += (int)applicationCode.読込引数エラー;
                    return null;
                }

                //ファイル存在チェック
                if (!File.Exists(strFile))
                {
                    // A missing file is reported with the same code as a null path, so callers
                    // cannot tell the two apart from ApplicationCode alone.
                    StdUtil.ApplicationCode += (int)applicationCode.読込引数エラー;
                    return null;
                }

                objDatum = new SettingInfo();

                xmlDoc = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities the file refers
                // to.
                xmlDoc.XmlResolver = null;

                // Malformed XML throws XmlException here and returns null through the first catch.
                xmlDoc.Load(strFile);

                // A bare name selects the root element only when it is UserSettings; for any other
                // root this returns null, the loop below then throws, and the general catch turns
                // that into RuntimeErr and null.
                xmlSelectNode = xmlDoc.SelectSingleNode(USERSETTING);


                // Children are handled in file order, and a branch that appears twice overwrites
                // earlier values. Any element name not listed makes the whole read fail.
                // XmlDocument's default loading drops indentation whitespace, so the indented file
                // from Write reads back cleanly, but an XML comment node (named #comment) falls to
                // default.
                foreach (XmlNode childNode in xmlSelectNode.ChildNodes)
                {
                    switch (childNode.Name)
                    {
                        case VERSION:
                            // Version content is not checked.
                            break;

                        case WNDSETTING:
                            if (!ReadWindowSetting(childNode, ref objDatum))
                            {
                                StdUtil.ApplicationCode += (int)applicationCode.設定情報ファイルErr;
                                return null;
                            }
                            break;

                        case CONFIGSETTING:
                            if (!ReadConfigInfo(childNode, ref objDatum))
                            {
                                StdUtil.ApplicationCode += (int)applicationCode.設定情報ファイルErr;
                                return null;
                            }
                            break;

                        default:
                            StdUtil.ApplicationCode += (int)applicationCode.設定情報ファイルErr;
                            return null;
                    }
                }

                //start ウィンドウが不正な状態だったらわかる
                if (objDatum.WindowState == FormWindowState.Minimized)
                {
                    // A minimized state is restored as Normal so the window does not reopen
                    // minimized, and it then goes through the bounds check below.
                    objDatum.WindowState = FormWindowState.Normal;
                }
                // Only Normal windows are checked; a Maximized window keeps its saved position and
                // size.
                if (objDatum.WindowState == FormWindowState.Normal)
                {
                    Size objSize = new Size(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height);
                    // The saved rectangle must start at or past the origin and end inside the
                    // primary screen's working area. For example, with a 1920x1040 working area,
                    // XPos 1500 and Width 640 end at 2140 > 1920, so the fallback applies, while
                    // XPos 100 and Width 640 end at 740 and are kept.
                    if (objDatum.XPos < 0 || objDatum.YPos < 0 || objSize.Width < objDatum.XPos + objDatum.Width || objSize.Height < objDatum.YPos + objDatum.Height)
                    {
                        // Fallback puts a 640 by 380 window at position (0, 0).
                        objDatum.XPos = 0;
                        objDatum.YPos = 0;
                        objDatum.Width = 640;
                        objDatum.Height = 380;
                    }
                }
                //end ウィンドウが不正な状態だったらわかる
            }
            catch (XmlException ex)
            {
                StdUtil.ApplicationCode += (int)applicationCode.XML操作Err;
                Sp1LogManage.WriteLog("Read", StdUtil.GetAppCodeString(), ex.Message);
                return null;
            }
            catch (Exception ex)
            {
                // Non-XML failures, such as file access errors or a root element other than
                // UserSettings, end here with RuntimeErr.
                StdUtil.ApplicationCode += (int)applicationCode.RuntimeErr;
                Sp1LogManage.WriteLog("Read", StdUtil.GetAppCodeString(), ex.Message);
                return null;
            }

            return objDatum;
        }

        /// <summary>
        /// ウィンドウ状態を取得する。
        /// </summary>
        /// <param name="objXmlNode">ウィンドウ設定のXMLNode</param>
        /// <param name="objSettingInfo">名称設定情報</param>
        /// <returns>result:true 正常に取得できた false 想定外の名称が設定されていた</returns>
        private bool ReadWindowSetting(XmlNode objXmlNode, ref SettingInfo objSettingInfo)
        {
            try
            {
                // This argument check logs under the name Read with an empty message, unlike the
                // other argument checks in this class.
                if (objXmlNode == null || objSettingInfo == null)
                {
                    StdUtil.ApplicationCode += (int)applicationCode.設定引数エラー;
                    Sp1LogManage.WriteLog("Read", StdUtil.GetAppCodeString(), string.Empty);
                    return false;
                }

                // Each child of WindowSetting is matched by exact, case-sensitive element name; an
                // unknown name adds 設定項目エラー and makes Read reject the whole file.
                foreach (XmlNode childNode in objXmlNode.ChildNodes)
                {
                    switch (childNode.Name)
                    {
                        case FORMWINDOWSTATE:
                            // Enum.Parse, reached through the FormWindowState type, accepts a
                            // member name such as Maximized (the form Write stores) or a numeric
                            // value; an unknown name throws ArgumentException, which the general
                            // catch reports as RuntimeErr.
                            objSettingInfo.WindowState = (FormWindowState)FormWindowState.Parse(typeof(FormWindowState), childNode.InnerText);
                            break;

                        case LOCATION:
                            foreach (XmlNode locationNode in childNode.ChildNodes)
                            {
                                switch (locationNode.Name)
                                {
                                    case XPOSITION:
                                        // An empty X element leaves XPos at its current value
                                        // instead of failing; non-numeric or out-of-range text
                                        // makes int.Parse throw, and the general catch returns
                                        // false.
                                        if (locationNode.InnerText != string.Empty)
                                        {
                                            objSettingInfo.XPos = int.Parse(locationNode.InnerText);
                                            break;
                                        }
                                        else
                                            break;

                                    case YPOSITION:
                                        if (locationNode.InnerText != string.Empty)
                                        {
                                            objSettingInfo.YPos = int.Parse(locationNode.InnerText);
                                            break;
                                        }
                                        else
                                            break;

                                    // Only X and Y are allowed inside Location.
                                    default:
                                        StdUtil.ApplicationCode += (int)applicationCode.設定項目エラー;
                                        return false;
                                }
                            }
                            break;

                        case SIZEROOT:
                            foreach (XmlNode sizeNode in childNode.ChildNodes)
                            {
                                switch (sizeNode.Name)
                                {
                                    case SIZEWIDTH:
                                        // Width and Height follow the same rule as X and Y: empty
                                        // text keeps the current value, and invalid text fails the
                                        // read.
                                        if (sizeNode.InnerText != string.Empty)
                                        {
                                            objSettingInfo.Width = int.Parse(sizeNode.InnerText);
                                            break;
                                        }
                                        else
                                            break;

                                    case SIZEHEIGHT:
                                        if (sizeNode.InnerText != string.Empty)
                                        {
                                            objSettingInfo.Height = int.Parse(sizeNode.InnerText);
                                            break;
                                        }
                                        else
                                            break;

                                    // Only Width and Height are allowed inside Size.
                                    default:
                                        StdUtil.ApplicationCode += (int)applicationCode.設定項目エラー;
                                        return false;
                                }
                            }
                            break;

                        default:
                            StdUtil.ApplicationCode += (int)applicationCode.設定項目エラー;
                            return false;
                    }
                }
            }
            catch (XmlException ex)
            {
                StdUtil.ApplicationCode += (int)applicationCode.XML操作Err;
                Sp1LogManage.WriteLog("ReadWindowSetting", StdUtil.GetAppCodeString(), ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                // Parse failures from Enum.Parse or int.Parse land here, so a bad number or window
                // state in the file makes Read return null.
                StdUtil.ApplicationCode += (int)applicationCode.RuntimeErr;
                Sp1LogManage.WriteLog("ReadWindowSetting", StdUtil.GetAppCodeString(), ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 構成情報を取得する。
        /// </summary>
        /// <param name="objXmlNode">構成情報設定のXMLNode</param>
        /// <param name="objSettingInfo">構成情報</param>
        /// <returns>true:正常終了  false:異常終了</returns>
        private bool ReadConfigInfo(XmlNode objXmlNode, ref SettingInfo objSettingInfo)
        {
            try
            {
                //引数チェック
                if (objXmlNode == null || objSettingInfo == null)
                {
                    // Unlike ReadWindowSetting, this argument check adds its code without writing
                    // a log entry.
                    StdUtil.ApplicationCode += (int)applicationCode.設定引数エラー;
                    return false;
                }

                foreach (XmlNode childNode in objXmlNode.ChildNodes)
                {
                    switch (childNode.Name)
                    {
                        case CONNINFO:
                            foreach (XmlNode connectionNode in childNode.ChildNodes)
                            {
                                switch (connectionNode.Name)
                                {
                                    case CONNMFP1:
                                        // InnerText returns the unescaped text, so a value escaped
                                        // with SecurityElement.Escape in Write comes back as it
                                        // was before saving.
                                        objSettingInfo.ConnectionMFP1 = connectionNode.InnerText;
                                        break;

                                    case PORTNO1:
                                        // Port numbers are kept as text with no numeric check.
                                        objSettingInfo.PortNumber1 = connectionNode.InnerText;
                                        break;

                                    case CONNMFP2:
                                        objSettingInfo.ConnectionMFP2 = connectionNode.InnerText;
                                        break;

                                    case PORTNO2:
                                        objSettingInfo.PortNumber2 = connectionNode.InnerText;
                                        break;

                                    default:
                                        StdUtil.ApplicationCode += (int)applicationCode.設定項目エラー;
                                        return false;
                                }
                            }
                            break;

                        case NOTIFYSETTING:
                            // The notify level must be exactly Both, Error or None, the names
                            // Write produces from the enum with ToString; any other text,
                            // including an empty element, fails the read.
                            switch (childNode.InnerText)
                            {
                                case NOTIFYSETTING_BOTH:
                                    objSettingInfo.NotifySetting = SettingInfo.eNotifySetting.Both;
                                    break;

                                case NOTIFYSETTING_ERROR:
                                    objSettingInfo.NotifySetting = SettingInfo.eNotifySetting.Error;
                                    break;

                                case NOTIFYSETTING_NONE:
                                    objSettingInfo.NotifySetting = SettingInfo.eNotifySetting.None;
                                    break;

                                default:
                                    StdUtil.ApplicationCode += (int)applicationCode.設定項目エラー;
                                    return false;                                    
                            }
                            break;

                        case APPINFO:
                            foreach (XmlNode appInfoNode in childNode.ChildNodes)
                            {
                                switch (appInfoNode.Name)
                                {
                                    // CurrentPath is the only child accepted under
                                    // ApplicationInformation; any other name fails the read.
                                    case APPPATH:
                                        break;

                                    default:
                                        StdUtil.ApplicationCode += (int)applicationCode.設定項目エラー;
                                        return false;                                        
                                }
                            }
                            break;

                        // ConfigurationSetting may hold only the connection, notify and
                        // application branches, in any order.
                        default:
                            StdUtil.ApplicationCode += (int)applicationCode.設定項目エラー;
                            return false;                            
                    }
                }
            }
            catch (XmlException ex)
            {
                StdUtil.ApplicationCode += (int)applicationCode.XML操作Err;
                Sp1LogManage.WriteLog("ReadConfigInfo", StdUtil.GetAppCodeString(), ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                // Errors other than XmlException add RuntimeErr and are logged under this method's
                // name.
                StdUtil.ApplicationCode += (int)applicationCode.RuntimeErr;
                Sp1LogManage.WriteLog("ReadConfigInfo", StdUtil.GetAppCodeString(), ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// パスワードを暗号化
        /// </summary>
        /// <param name="strPwd">パスワード</param>
        /// <returns>暗号化したパスワード</returns>
        private string EncryptPassword(string strPwd)
        {
            string result = null;

            try
            {
                byte[] byteData = null;

                // A null password adds 暗号化引数エラー and returns null without logging.
                if (strPwd == null)
                {
                    StdUtil.ApplicationCode += (int)applicationCode.暗号化引数エラー;
                    return null;
                }

                // The text becomes UTF-8 bytes, is transformed by CipherManager.Encrypt and is
                // then Base64-encoded, so the result uses only characters that can sit in an XML
                // element. DecryptPassword undoes the same three steps in reverse order.
                byteData = System.Text.Encoding.UTF8.GetBytes(strPwd);

                byteData = CipherManager.Encrypt(byteData);

                result = Convert.ToBase64String(byteData);
            }
            catch (ArgumentNullException ex)
            {
                // An ArgumentNullException from any of the three steps adds パラメータErr, and every
                // other exception adds RuntimeErr; both are logged and return null.
                StdUtil.ApplicationCode += (int)applicationCode.パラメータErr;
                Sp1LogManage.WriteLog("EncryptPassword", StdUtil.GetAppCodeString(), ex.Message);
                return null;
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += (int)applicationCode.RuntimeErr;
                Sp1LogManage.WriteLog("EncryptPassword", StdUtil.GetAppCodeString(), ex.Message);
                return null;
            }

            return result;
        }

        /// <summary>
        /// パスワードを復号化
        /// </summary>
        /// <param name="strPwd">暗号化されたパスワード</param>
        /// <returns>復号化したパスワード</returns>
        private string DecryptPassword(string strPwd)
        {
            string result = null;

            try
            {
                byte[] byteData = null;

                if (strPwd == null)
                {
                    StdUtil.ApplicationCode += (int)applicationCode.復号化引数エラー;
                    return null;
                }

                // Text that is not valid Base64 throws FormatException, which the general catch
                // reports as RuntimeErr.
                byteData = Convert.FromBase64String(strPwd);

                byteData = CipherManager.Decrypt(byteData);

                // The decrypted bytes are read back as UTF-8, the same encoding EncryptPassword
                // used.
                result = System.Text.Encoding.UTF8.GetString(byteData);
            }
            catch (ArgumentNullException ex)
            {
                StdUtil.ApplicationCode += (int)applicationCode.パラメータErr;
                Sp1LogManage.WriteLog("DecryptPassword", StdUtil.GetAppCodeString(), ex.Message);
                return null;
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += (int)applicationCode.RuntimeErr;
                Sp1LogManage.WriteLog("DecryptPassword", StdUtil.GetAppCodeString(), ex.Message);
                return null;
            }

            return result;
        }
    }
}
