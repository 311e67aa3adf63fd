/*
 * Loads a device settings XML file into a list of DeviceInfo entries, and reports failures through
 * StdUtil.ApplicationCode and Sp1LogManage. Read checks the path, loads the document and walks the
 * children of the DeviceSettings root. It hands each Client or Storage section to ReadMFPSetting,
 * together with the section's name. ReadMFPSetting turns each MFP element in that section into one
 * DeviceInfo, marks it as storage or not from the section name, and appends it to the shared list.
 * An unexpected element at either level stops the whole read, and Read then returns null instead
 * of a partial list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using velteDor.Module;
using velteDor.Util;

namespace velteDor.Module
{
    /// <summary>
    /// Holds only the constant element names it matches against, so one instance can read any
    /// number of files.
    /// </summary>
    internal class DeviceSettingFileCL
    {
        /// <summary>
        /// These names are compared with XmlNode.Name, which is case-sensitive, so a root named
        /// deviceSettings or a child named mfp is not matched.
        /// </summary>
        private const string DEVICESETTING = "DeviceSettings";
        private const string STORAGE = "Storage";
        private const string CLIENT = "Client";
        private const string MFP = "MFP";
        private const string ADDRESS = "Address";
        private const string PORT = "Port";
        private const string NAME = "Name";
        /// <summary>
        /// XmlNode reports this name for XML comment nodes, which lets both readers skip comments
        /// at every level.
        /// </summary>
        private const string COMMENT = "#comment";


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DeviceSettingFileCL()
        {
        }

        /// <summary>
        /// 文書管理ソフトと監視対象装置の接続設定を読み込み、DeviceInfoインスタンスのリストを返します。
        /// </summary>
        /// <param name="strFile">[I] ファイルのパスを指定します。</param>
        /// <returns>処理成功の場合はListの先頭アドレス、処理失敗の場合はnullが返ります。</returns>
        public List<DeviceInfo> Read(string strFile)
        {
            // リストを生成
            List<DeviceInfo> objDeviceInfoList = new List<DeviceInfo>();
            // Every failure below returns null and adds a code to StdUtil.ApplicationCode, but
            // only the two catch blocks also write a log line.
            try
            {
                // XMLオブジェクト
                XmlDocument objXmlDoc = null;
                // ルートのオブジェクト
                XmlNode objRootNode = null;

                // ガード処理
                if (strFile == null)
                {
                    // A null path and a missing file are reported with the same code, so the
                    // caller cannot tell them apart.
                    StdUtil.ApplicationCode += UtilDef.Common_402_XmlReadNonFile;
                    return null;
                }

                // ファイル存在チェック
                if (!File.Exists(strFile))
                {
                    StdUtil.ApplicationCode += UtilDef.Common_402_XmlReadNonFile;
                    return null;
                }

                // 読み込んだXMLファイルをXDoculment クラスに保持
                objXmlDoc = new XmlDocument();
                // With no resolver set, Load does not fetch external DTDs or entities that the
                // file refers to.
                objXmlDoc.XmlResolver = null;
                // A malformed file makes Load throw XmlException, which is reported as Common_314
                // further down.
                objXmlDoc.Load(strFile);

                // 子ノードを取り出す
                objRootNode = objXmlDoc.SelectSingleNode(DEVICESETTING);
                // データ読み込み
                foreach (XmlNode objNode in objRootNode.ChildNodes)
                {
                    // If the root element is not named DeviceSettings, SelectSingleNode returns
                    // null, the ChildNodes access throws, and the generic catch reports
                    // Common_399.
                    switch (objNode.Name)
                    {
                        // Client and Storage use the same reader, and passing objNode.Name is what
                        // lets it set IsStorage; for example, an MFP inside Storage gets IsStorage
                        // true, and one inside Client gets false.
                        case CLIENT:
                            // [Client]ノード情報の取得
                            if (!this.ReadMFPSetting(objNode, objNode.Name, ref objDeviceInfoList))
                            {
                                StdUtil.ApplicationCode += UtilDef.Common_403_XmlReadItems;
                                // Returning here drops any devices already added from earlier
                                // sections.
                                return null;
                            }
                            break;

                        case STORAGE:
                            // [Storage]ノード情報の取得
                            if (!this.ReadMFPSetting(objNode, objNode.Name, ref objDeviceInfoList))
                            {
                                StdUtil.ApplicationCode += UtilDef.Common_403_XmlReadItems;
                                return null;
                            }
                            break;

                        case COMMENT:
                            break;

                        // Any other child, such as an unknown element or a text node (named
                        // #text), rejects the file. Several Client or Storage sections are
                        // allowed, and they are read in document order.
                        default:
                            StdUtil.ApplicationCode += UtilDef.Common_403_XmlReadItems;
                            return null;
                    }
                }
            }
            catch (XmlException eE)
            {
                StdUtil.ApplicationCode += UtilDef.Common_314_XmlException;
                // WriteLog rethrows its own exceptions, so a logging failure here escapes Read
                // instead of returning null.
                Sp1LogManage.WriteLog("Read", StdUtil.GetAppCodeString(), eE.Message);
                return null;
            }
            catch (Exception eE)
            {
                StdUtil.ApplicationCode += UtilDef.Common_399_Exception;
                Sp1LogManage.WriteLog("Read", StdUtil.GetAppCodeString(), eE.Message);
                return null;
            }
            // A root with no Client or Storage sections yields an empty list rather than null, so
            // callers must tell an empty result from a failed one.
            return objDeviceInfoList;
        }

        /// <summary>
        /// XmlNode情報から装置設定内容を読み込みます。
        /// </summary>
        /// <param name="objXmlNode">[I] MFP設定が格納されたXmlNode情報</param>
        /// <param name="strParentNodeName">[I] 親ノードの名前</param>
        /// <param name="objDeviceInfoList">[IO] リスト</param>
        /// <returns>処理の成否</returns>
        private bool ReadMFPSetting(XmlNode objXmlNode, string strParentNodeName, ref List<DeviceInfo> objDeviceInfoList)
        {
            //装置設定保存用
            DeviceInfo objDeviceInfo;
            // Returns true only when every child of the section is an MFP or a comment. Devices
            // are appended to the caller's list as they are read, so on false the list may already
            // hold some of this section's entries.
            try
            {
                // ノード情報の有無チェック
                if (objXmlNode != null && objDeviceInfoList != null)
                {
                    // 子ノード MFPノードを取得
                    foreach (XmlNode objMFPNode in objXmlNode.ChildNodes)
                    {
                        // 装置設定構造体に取得
                        objDeviceInfo = new DeviceInfo();

                        // MFP設定の子ノード名のチェック
                        switch (objMFPNode.Name)
                        {
                            // Each MFP element becomes one DeviceInfo. Each Address, Port or Name
                            // child copies its text, and a later duplicate overwrites an earlier
                            // one. A missing or empty element leaves the value the new DeviceInfo
                            // started with.
                            case MFP:
                                foreach (XmlNode objNode in objMFPNode.ChildNodes)
                                {
                                    switch (objNode.Name)
                                    {
                                        case ADDRESS:
                                            // IP 値なしの場合にデフォルト値を格納
                                            if (objNode.InnerText != string.Empty)
                                            {
                                                objDeviceInfo.Address = objNode.InnerText;
                                            }
                                            break;

                                        case PORT:
                                            // Port 値なしの場合にデフォルト値を格納
                                            if (objNode.InnerText != string.Empty)
                                            {
                                                objDeviceInfo.Port = objNode.InnerText;
                                            }
                                            break;

                                        case NAME:
                                            // NAME 値なしの場合にデフォルト値を格納
                                            if (objNode.InnerText != string.Empty)
                                            {
                                                objDeviceInfo.Name = objNode.InnerText;
                                            }
                                            break;

                                        case COMMENT:
                                            break;

                                        // 設定ファイルに不正な値が入っていた場合、エラー
                                        default:
                                            // An unknown child inside MFP, such as a misspelled
                                            // Port, fails the section before this device is added.
                                            StdUtil.ApplicationCode += UtilDef.Common_405_XmlReadNodeItems;
                                            return false;
                                    }
                                }

                                // Only the exact name Storage sets the flag; Read passes nothing
                                // here but Client or Storage.
                                if (strParentNodeName == STORAGE)
                                {
                                    objDeviceInfo.IsStorage = true;
                                }
                                else
                                {
                                    objDeviceInfo.IsStorage = false;
                                }

                                // The device is added only after all of its children have been
                                // accepted.
                                objDeviceInfoList.Add(objDeviceInfo);
                                break;

                            // A comment still creates a DeviceInfo at the top of the loop, but
                            // nothing is added for it.
                            case COMMENT:
                                break;

                            // 設定ファイルに不正な値が入っていた場合、エラー
                            default:
                                StdUtil.ApplicationCode += UtilDef.Common_405_XmlReadNodeItems;
                                return false;
                        }
                    }
                }

                // 引数チェックNG
                else
                {
                    // Reached when either argument is null; unlike the other checks in this
                    // method, this one also logs, with empty detail text.
                    StdUtil.ApplicationCode += UtilDef.Common_404_XmlReadNonNode;
                    Sp1LogManage.WriteLog("Read", StdUtil.GetAppCodeString(), string.Empty);
                    return false;
                }
            }
            catch (XmlException eE)
            {
                StdUtil.ApplicationCode += UtilDef.Common_314_XmlException;
                Sp1LogManage.WriteLog("ReadWindowSetting", StdUtil.GetAppCodeString(), eE.Message);
                return false;
            }
            catch (Exception eE)
            {
                StdUtil.ApplicationCode += UtilDef.Common_399_Exception;
                Sp1LogManage.WriteLog("ReadWindowSetting", StdUtil.GetAppCodeString(), eE.Message);
                return false;
            }

            return true;
        }
    }
}
