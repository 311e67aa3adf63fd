using System;
using System.Collections.Generic;
using System.IO;
using ompServiceCtrl;
using ompTalralinWrapper.Util;
namespace ompTalralinWrapper
{
    public class OmpSrvcCtrlWrapper
    {
        public OmpSrvcCtrlWrapper()
        {
            LogManage.IsOwn = GenericSupport.IsOwn;
        }
        public string PortInitialize(string sServerName, Int32 nPortNum)
        {
            SettingFile objSettingFile = null;
            UserSettings objUserSetting = null;
            String sReturn;
            String sConfigSets;
            String sFolder;
            List<String> lstTargetDevices;
            Boolean bMibComm;
            ConnectionInfo connInfo;
            try
            {
                sReturn = String.Empty;
                sConfigSets = String.Empty;
                objUserSetting = new UserSettings();
                sFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), GenericSupport.IsOwn ? STR_REG_APPDATA_DIR_OWN : STR_REG_APPDATA_DIR_GEN);
                m_webSvcCtrl = new ompServiceCtrl.ompServiceCtrl();
                sConfigSets = Path.Combine(sFolder, UtilDef.AppCommonUserSettingsFileName);
                objSettingFile = new SettingFile(sConfigSets);
                objUserSetting = objSettingFile.Read();
                if (objUserSetting == null)
                {
                    return false.ToString();
                }

                lstTargetDevices = StdUtil.GetTargetDevices(objUserSetting);
                if (lstTargetDevices == null || lstTargetDevices.Count == 0)
                {
                    return false.ToString();
                }

                bMibComm = StdUtil.GetMIBCommFlag(objUserSetting);
                connInfo = new ConnectionInfo();
                sReturn = m_webSvcCtrl.PortInitialize(ref objUserSetting,lstTargetDevices, ref connInfo, bMibComm);
                // Keep the connection information if the DirectPrint configuration is successful
                if (sReturn == true.ToString())
                {
                    m_ConnSuccessMFP = connInfo.ConnectionMFP;
                    m_ConnSuccessPortNo = connInfo.PortNumber;
                }
                return sReturn;
            }
            catch (ArgumentNullException ex)
            {
                LogManage.WriteLog("PortInitialize:", string.Empty, ex.Message);
                return false.ToString();
            }
            catch (ArgumentException ex)
            {
                LogManage.WriteLog("PortInitialize:", string.Empty, ex.Message);
                return false.ToString();
            }
            catch (FormatException ex)
            {
                LogManage.WriteLog("PortInitialize:", string.Empty, ex.Message);
                return false.ToString();
            }
            catch (OverflowException ex)
            {
                LogManage.WriteLog("PortInitialize:", string.Empty, ex.Message);
                return false.ToString();
            }
            catch (Exception ex)
            {
                LogManage.WriteLog("PortInitialize:", string.Empty, ex.Message);
                return false.ToString();
            }
        }
        public void SetAnnounceMachineInfo(String sMachineName, Int32 nPort)
        {
            try
            {
                if (m_webSvcCtrl != null)
                {
                    m_webSvcCtrl.SetAnnounceMachineInfo(sMachineName, nPort);
                }
            }
            catch (Exception ex)
            {
                LogManage.WriteLog("SetAnnounceMachineInfo:", string.Empty, ex.Message);
            }
        }

        public void SetJobNo(UInt32 spoolJobNo)
        {
            try
            {
                if (m_webSvcCtrl != null)
                {
                    m_webSvcCtrl.SetJobNo(spoolJobNo);
                }
            }
            catch (Exception ex)
            {
                LogManage.WriteLog("SetJobNo:", string.Empty, ex.Message);
            }
        }

        /// <summary>
        /// LoginProcess :Client -> Port 
        /// </summary>
        /// <param name="sUserName">User Name</param>
        /// <param name="sPassword">Password</param>
        /// <param name="sLangCode">Language</param>
        /// <param name="nClientType">Client type :Vista one or other</param>
        /// <returns>  [TRUE, B, No1st] or [TRUE, B, No1st , No2nd] or FALSE or FALSE_User :one or other </returns>
        public string Opm_ReqPortLogin(String sUserName, String sPassword, String sLangCode, int nClientType, out int nModePrintSetting)
        {
            try
            {
                UtilDef.wsResultID wsrID = UtilDef.wsResultID.wsrUnknown;
                String sRet1stStr = String.Empty;
                String sRet2ndStr = String.Empty;
                string sReturn = string.Empty;

                if (m_webSvcCtrl == null)
                {
                    nModePrintSetting = 0;
                    return false.ToString();
                }

                sReturn = m_webSvcCtrl.Opm_ReqPortLogin(nClientType);
                if (ConvertReturn(sReturn, ref wsrID, ref sRet1stStr, ref sRet2ndStr))
                {
                    m_sSessionID = String.Empty;
                    if (wsrID == UtilDef.wsResultID.wsrTrue)
                    {
                        m_sSessionID = sRet2ndStr;//store Session
                    }

                }

                nModePrintSetting = 0;
                return sReturn;
            }
            catch (Exception ex)
            {
                LogManage.WriteLog("Opm_ReqPortLogin:", string.Empty, ex.Message);
            }

            nModePrintSetting = 0;
            return false.ToString();
        }

        /// <summary>
        /// Notify the terminating connection to server(MFP) . [TRUE] or [FALSE_]
        /// </summary>
        /// <returns></returns>
        public String Opm_ReqPortLogout()
        {
            try
            {
                if (m_webSvcCtrl == null)
                {
                    return false.ToString();
                }

                return m_webSvcCtrl.Opm_ReqPortLogout(m_sSessionID);
            }
            catch (Exception ex)
            {
                LogManage.WriteLog("Opm_ReqPortLogout:", string.Empty, ex.Message);
            }
            return false.ToString();
        }

        /// <summary>
        /// Noitfy to MFP : To connect Printing Port
        /// </summary>
        /// <param name="sDocumentName">Document name or JobName?</param>
        /// <returns> [TRUE] or [WAIT] or [FALSE_] </returns>
        public String Opm_ReqSendJobStart(String sDocumentName)
        {
            try
            {
                String sReturn = String.Empty;

                if (m_webSvcCtrl == null)
                {
                    return false.ToString();
                }

                sReturn = m_webSvcCtrl.Opm_ReqSendJobStart(m_sSessionID, m_ConnSuccessMFP, m_ConnSuccessPortNo);

                ompServiceCtrl.LogManage.WriteInfoLog(0, string.Format(CommonUtility.CONNECTION_INFO_LOG, m_ConnSuccessMFP, m_ConnSuccessPortNo, sReturn));

                return sReturn;
            }
            catch (Exception ex)
            {
                LogManage.WriteLog("Opm_ReqSendJobStart:", string.Empty, ex.Message);
            }
            return false.ToString();
        }

        /// <summary>
        /// Tell index of data from client and byte array     
        /// </summary>
        /// <param name="nIndex">Provides the page index of the spool data</param>
        /// <param name="abtClientData">Provides the data array of spool data</param>
        /// <param name="nSize">The byte size in bytes to be output of aData</param>
        /// <returns>[TRUE] or [WAIT] or [FALSE_]  </returns>
        public String Opm_ReqSendJobData(Int32 nIndex, Byte[] abtClientData, Int32 nSize)
        {
            try
            {
                Byte[] abtPageData = new Byte[nSize];
                
                if (m_webSvcCtrl == null)
                {
                    return false.ToString();
                }
                
                System.Array.Copy(abtClientData, 0, abtPageData, 0, nSize);
                return m_webSvcCtrl.Opm_ReqSendJobData(m_sSessionID, nIndex, abtPageData,abtPageData.Length);
            }
            catch (ArgumentNullException ex)
            {
                LogManage.WriteLog("Opm_ReqSendJobData:", string.Empty, ex.Message);
            }
            catch (RankException ex)
            {
                LogManage.WriteLog("Opm_ReqSendJobData:", string.Empty, ex.Message);
            }
            catch (ArrayTypeMismatchException ex)
            {
                LogManage.WriteLog("Opm_ReqSendJobData:", string.Empty, ex.Message);
            }
            catch (InvalidCastException ex)
            {
                LogManage.WriteLog("Opm_ReqSendJobData:", string.Empty, ex.Message);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                LogManage.WriteLog("Opm_ReqSendJobData:", string.Empty, ex.Message);
            }
            catch (ArgumentException ex)
            {
                LogManage.WriteLog("Opm_ReqSendJobData:", string.Empty, ex.Message);
            }
            catch (Exception ex)
            {
                LogManage.WriteLog("Opm_ReqSendJobData:", string.Empty, ex.Message);
            }
            return false.ToString();            
        }

        /// <summary>
        /// Notify end of print job of notify and make the port connection to our 
        /// </summary>
        /// <param name="sDocumentName">Provides the document name for the print spool.Document name, or spool name,job name etc..?</param>
        /// <param name="nPageNum">Provides the number of pages for the print spool.Total page number except blank.</param>
        /// <returns>[TRUE] or  [WAIT] or [FALSE_] </returns>
        public String Opm_ReqSendJobEnd(String sDocumentName, Int32 nPageNum)
        {
            try
            {
                if (m_webSvcCtrl == null)
                {
                    return false.ToString();
                }

                return m_webSvcCtrl.Opm_ReqSendJobEnd(m_sSessionID, sDocumentName, nPageNum);
            }
            catch (Exception ex)
            {
                LogManage.WriteLog("Opm_ReqSendJobEnd:", string.Empty, ex.Message);
            }
            return false.ToString();
        }


        /// <summary>
        /// Notify error and make the Printing Port.
        /// </summary>
        /// <returns> [TRUE] or  [WAIT] or [FALSE_] </returns>
        public String Opm_ReqSendJobCancel()
        {
            try
            {
                if (m_webSvcCtrl == null)
                {
                    return false.ToString();
                }

                return m_webSvcCtrl.Opm_ReqSendJobCancel(m_sSessionID);
            }
            catch (Exception ex)
            {
                LogManage.WriteLog("Opm_ReqSendJobCancel:", string.Empty, ex.Message);
            }
            return false.ToString();
        }

        /// <summary>
        /// Check if combination of Spool style and server version are supported.
        /// </summary>
        /// <param name="sDocumentName">Document name string. </param>
        /// <returns> TRUE or FALSE </returns>
        public Boolean IsValidDocumentName(string sDocumentName)
        {
            try
            {
                if (m_webSvcCtrl == null)
                {
                    return false;
                }

                return m_webSvcCtrl.IsValidDocumentName(sDocumentName);
            }
            catch (Exception ex)
            {
                LogManage.WriteLog("IsValidDocumentName:", string.Empty, ex.Message);
            }

            return false;
        }

        /// <summary>
        /// On the basis of the server-side version of the document , change this to fit into the style.
        /// </summary>
        /// <param name="sBeforeConvertDocumentNameString">Spool file name string before conversion.</param>
        /// <returns>A converted spool file name string. </returns>
        public String ConvertValidDocumentName(String sBeforeConvertDocumentNameString)
        {
            try
            {
                if (m_webSvcCtrl == null)
                {
                    return false.ToString();
                }

                return m_webSvcCtrl.ConvertValidDocumentName(sBeforeConvertDocumentNameString);
            }
            catch (Exception ex)
            {
                LogManage.WriteLog("ConvertValidDocumentName:", string.Empty, ex.Message);
            }
            return false.ToString();

        }

        /// <summary>
        /// Obtained for the final communication with the MFP from the string to be sent to the client.
        /// </summary>
        /// <returns></returns>
        public ompServiceCtrl.OpmSpoolResultNotifierInfo GetLastResult()
        {
            try
            {
                if (m_webSvcCtrl == null)
                {
                    return null;
                }

                return m_webSvcCtrl.GetLastResult();
            }
            catch (Exception ex)
            {
                LogManage.WriteLog("GetLastResult:", string.Empty, ex.Message);
            }
            return null;
        }

        /// <summary>
        /// check for ErrorJobData
        /// </summary>
        /// <returns></returns>
        public Boolean IsErrorJobDelete()
        {
            try
            {
                if (m_webSvcCtrl == null)
                {
                    return false;
                }
                return m_webSvcCtrl.IsErrorJobDelete();
            }
            catch (Exception ex)
            {
                LogManage.WriteLog("IsValidDocumentName:", string.Empty, ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Convert the received data from the DLL
        /// </summary>
        /// <param name="sReturn">Receipt data received from the web</param>
        /// <param name="wsrID">Communication result of the server</param>
        /// <param name="s1stStr">First part of the conversion result </param>
        /// <param name="s2ndStr">Strings to set the conversion results part </param>
        /// <returns>
        /// TRUE : Success of the convert
        /// FALSE : fail to the convert
        /// </returns>
        private bool ConvertReturn(String sReturn, ref UtilDef.wsResultID wsrID, ref String s1stStr, ref String s2ndStr)
        {
            try
            {
                wsrID = UtilDef.wsResultID.wsrUnknown;

                string sRetData = sReturn.ToUpper();

                if (sRetData.IndexOf(STR_RETURNVALUE_TRUE) == 0)  //TRUE
                {
                    s1stStr = sReturn.Substring(0, 4);  // Retrieve 4 characters from the beginning
                    wsrID = UtilDef.wsResultID.wsrTrue;      // let result ID = true
                    if (sReturn.Length > 5)				// Is there anything in the second determination
                    {
                        sRetData = sReturn;
                        s2ndStr = sRetData.Remove(0, 5);// remove "TRUE" and the following separator, the rest is the 2nd part
                    }
                }
                else if (sRetData.IndexOf(STR_RETURNVALUE_FALSE) == 0)// if 1st return is FALSE
                {
                    s1stStr = sReturn.Substring(0, 5);   // Retrieve 5 characters from the beginning
                    wsrID = UtilDef.wsResultID.wsrFalse; // let result ID = False
                    if (sReturn.Length > 6) // Is there anything in the second determination
                    {
                        sRetData = sReturn;
                        s2ndStr = sRetData.Remove(0, 6);		// remove "FALSE" and the following separator, the rest is the 2nd part
                    }
                }
                else if (sRetData.IndexOf(STR_RETURNVALUE_WAIT) == 0)//if 1st return is WAIT
                {
                    s1stStr = sReturn.Substring(0, 4);// Retrieve 4 characters from the beginning
                    wsrID = UtilDef.wsResultID.wsrWait;// let result ID = Wait
                    if (sReturn.Length > 5)// remove "WAIT" and the following separator, the rest is the 2nd part
                    {
                        sRetData = sReturn;
                        s2ndStr = sRetData.Remove(0, 5);
                    }
                }

                if (wsrID == UtilDef.wsResultID.wsrUnknown)// if 1st return is unknown
                {
                    return false;	// let result = FALSE
                }
                return true;
            }
            catch (ArgumentNullException ex)
            {
                LogManage.WriteLog("ConvertReturn:", string.Empty, ex.Message);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                LogManage.WriteLog("ConvertReturn:", string.Empty, ex.Message);
            }
            catch (ArgumentException ex)
            {
                LogManage.WriteLog("ConvertReturn:", string.Empty, ex.Message);
            }
            catch (Exception ex)
            {
                LogManage.WriteLog("ConvertReturn:", string.Empty, ex.Message);
            }
            return false;
        }


        public const String STR_RETURNVALUE_TRUE = "TRUE";
        public const String STR_RETURNVALUE_FALSE = "FALSE";
        public const String STR_RETURNVALUE_WAIT = "WAIT";
        private String m_ConnSuccessMFP = String.Empty;
        private Int32 m_ConnSuccessPortNo = 0;

        private ompServiceCtrl.ompServiceCtrl m_webSvcCtrl;
        private String m_sSessionID = String.Empty;
        private const String STR_REG_APPDATA_DIR_OWN = "SYVOZA JALNEVO\\LK-114_ManagerPort";
        private const String STR_REG_APPDATA_DIR_GEN = "MFP-Printer Utility\\LK-114_ManagerPort";

    }

}
