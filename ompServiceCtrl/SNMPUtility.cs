/*
 * Picks a printer device (MFP) to connect to and a free port on it, using SNMP GET requests
 * through the IPWorks Snmpmgr component. GetCommunicationMFP walks the candidate IP addresses in
 * an order fixed by a sum of the local host's IP bytes (HashCodeCalc), skips devices that failed
 * within the last three hours, and probes up to eight port indices through GetPortStatus and
 * GetPortNumber. It makes two passes: the first accepts only Low ports and records devices that
 * fail, and the second also accepts High ports. All SNMP calls share one static manager configured
 * by the constructor, so an SNMPUtility must be constructed before any lookup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using nsoftware.IPWorksSSNMP;
using System.Net;
using System.Net.Sockets;

namespace ompServiceCtrl
{
    /// <summary>
    /// [クラス概要] MFP接続用ポート指定に必要なSNMPクラス
    /// </summary> 
    class SNMPUtility
    {
        /// <summary>
        /// Hours a failed device stays excluded, measured from the TimeoutTime stored for it in the
        /// timed-out list.
        /// </summary>
        private const int TIMEOUTDEVICE_COMEBACK_HOUR = 3;
        /// <summary>
        /// Static, so every SNMPUtility instance shares one manager and each construction
        /// overwrites the settings of the previous one; the static GetPortStatus and GetPortNumber
        /// rely on it having been created.
        /// </summary>
        private static Snmpmgr m_objSnmpMgr;

        /// <summary>
        /// Copies the SNMP port, v1 read community and v3 user/password/algorithms from the
        /// settings into the shared manager; RemoteHost is set later for each device.
        /// </summary>
        public SNMPUtility(CommunicationSettings objCommunicationSettings)
        {
            m_objSnmpMgr = new Snmpmgr();

            m_objSnmpMgr.RemotePort = objCommunicationSettings.SnmpSetting.PortNumber;
            m_objSnmpMgr.Community = objCommunicationSettings.SnmpSetting.SnmpV1Setting.ReadCommName;

            m_objSnmpMgr.User = objCommunicationSettings.SnmpSetting.SnmpV3Setting.ReadUserName;
            m_objSnmpMgr.EncryptionPassword = objCommunicationSettings.SnmpSetting.SnmpV3Setting.Password;

            // Any encryption setting other than exactly "DES" selects AES, and any authentication
            // setting other than exactly "MD5" selects SHA1.
            m_objSnmpMgr.EncryptionAlgorithm = (objCommunicationSettings.SnmpSetting.SnmpV3Setting.EncrAlgo.Equals("DES")) ? SnmpmgrEncryptionAlgorithms.eaDES : SnmpmgrEncryptionAlgorithms.eaAES;
            m_objSnmpMgr.AuthenticationProtocol = (objCommunicationSettings.SnmpSetting.SnmpV3Setting.AuthAlgo.Equals("MD5")) ? SnmpmgrAuthenticationProtocols.apMD5 : SnmpmgrAuthenticationProtocols.apSHA1;

            m_objSnmpMgr.Timeout = 100;
        }

        /// <summary>
        /// [機能説明] 通信NGになった端末であるかの判定処理
        /// </summary>
        /// <returns>通信NG期間中の端末: true、通信対象端末: false</returns>
        /// <param name="listTimeoutDevice">通信NGになったMFP端末リスト</param>
        /// <param name="ipaddress">通信対象端末のIPアドレス</param>
        /// <param name="isExclusion">通信NGになったMFP端末リストから対象のIPアドレスを除外する場合: true</param>
        private bool IsTimeoutDevice(List<TimeOutMFPInfo> listTimeoutDevice, string ipaddress, ref bool isExclusion)
        {
            // Only the first entry matching the IP is checked, because of the break below; later
            // duplicates for the same IP are ignored.
            bool isTimeoutDevice = false;

            foreach (TimeOutMFPInfo objTimeOutMFP in listTimeoutDevice)
            {
                if (objTimeOutMFP.MFPIPAddress == ipaddress)
                {
                    // TimeoutTime is a string, written with DateTime.Now.ToString() in
                    // GetCommunicationMFP, so it is parsed back here; a string that fails to parse
                    // throws to the caller.
                    DateTime startTime = Convert.ToDateTime(objTimeOutMFP.TimeoutTime);
                    DateTime nowTime = DateTime.Now;
                    TimeSpan timeSpan = nowTime.Subtract(startTime);

                    // Example: a device that failed 2.5 hours ago is still excluded, while one
                    // that failed 3.2 hours ago is reported as usable, with isExclusion set so the
                    // caller can drop its stale entry.
                    if (timeSpan.TotalHours < TIMEOUTDEVICE_COMEBACK_HOUR)
                    {
                        isTimeoutDevice = true;
                    }
                    else
                    {
                        // isExclusion is only ever set to true here; when no entry matches, it
                        // keeps the caller's false and the method returns false.
                        isExclusion = true;
                    }
                    break;
                }
            }

            return isTimeoutDevice;
        }

        /// <summary>
        /// [機能説明] MFPポートが使用できるポートであるかを確認し、取得したMFP情報を返却する
        /// </summary> 
        /// <returns>エラー発生 : NULL, 正常終了 : ConnectionInfo</returns>
        /// <param name="objTimedOutMFPList">通信NGになったMFP端末リスト</param>
        /// <param name="listTargetDevices">ポートが使用されていないか確認したIPアドレスリスト</param>
		/// <param name="bMIB">MIB用ポートを使うかどうか</param>
        public ConnectionInfo GetCommunicationMFP(ref List<TimeOutMFPInfo> objTimedOutMFPList, List<string> listTargetDevices, bool bMIB)
        {
            // One result object is reused across all candidates; it is returned only when a device
            // and port have been assigned to it.
            ConnectionInfo objConnMFP = new ConnectionInfo();
            bool bAvailable = false;

            try
            {
                // Each HashCodeCalc works on its own copy of the list and removes every address it
                // hands out, so this loop visits each target address at most once, in hash order.
                HashCodeCalc objHostNameHashCode = new HashCodeCalc(listTargetDevices);

                for (int i = 0; i < listTargetDevices.Count; ++i)
                {
                    string sMfpIPAddress = objHostNameHashCode.GetMFPInfo();

                    // GetMFPInfo also returns null when the local host's addresses cannot be read,
                    // so that failure ends the whole search with null rather than skipping to the
                    // next device.
                    if (String.IsNullOrEmpty(sMfpIPAddress))
                    {
                        return null;
                    }

                    bool isExclusion = false;
                    bool isTimeoutDevice = IsTimeoutDevice(objTimedOutMFPList, sMfpIPAddress, ref isExclusion);

                    if (!isTimeoutDevice)
                    {
                        if (isExclusion)
                        {
                            // Drops the first stale entry for this IP so that a device whose three
                            // hours have passed is probed again and can be recorded afresh if it
                            // fails.
                            for (int j = 0; j < objTimedOutMFPList.Count; j++)
                            {
                                if (objTimedOutMFPList[j].MFPIPAddress == sMfpIPAddress)
                                {
                                    objTimedOutMFPList.RemoveAt(j);
                                    break;
                                }
                            }
                        }
                        m_objSnmpMgr.RemoteHost = sMfpIPAddress;

                        // With bMIB, the first device that is not excluded is returned at once,
                        // with no port probing.
                        if (bMIB)
                        {
                            // 物理ポート検索しない
                            // MIB使用する場合は番号はON固定とする
                            objConnMFP.ConnectionMFP = sMfpIPAddress;
                            objConnMFP.PortNumber = CommonUtility.MIB_OFF_PORT_NUMBER;

                            return objConnMFP;
                        }

                        // Port indices 0 to 7 match the eight OID pairs that GetPortStatus and
                        // GetPortNumber know; in this first pass only a Low status is accepted.
                        for (int nIdx = 0; nIdx < 8; nIdx++)
                        {
                            try
                            {
                                PortStatus portStatus = GetPortStatus(sMfpIPAddress, nIdx);

                                Trace.WriteLine(string.Format("★★IP:{0}, PortIndex:{1}, Status:{2}", sMfpIPAddress, nIdx, portStatus.ToString()));

                                if (portStatus == PortStatus.Low)
                                {
                                    objConnMFP.ConnectionMFP = sMfpIPAddress;
                                    objConnMFP.PortNumber = GetPortNumber(sMfpIPAddress, nIdx);

                                    bAvailable = true;
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any failure in probing, including a failed SNMP request that
                                // makes GetPortStatus's parse throw, marks the device as timed out
                                // now and stops probing its remaining ports.
                                Trace.WriteLine(string.Format("★★IP:{0}, Connection Failed", sMfpIPAddress));

                                TimeOutMFPInfo objTimedOutMFP = new TimeOutMFPInfo();
                                objTimedOutMFP.MFPIPAddress = sMfpIPAddress;
                                objTimedOutMFP.TimeoutTime = DateTime.Now.ToString();

                                objTimedOutMFPList.Add(objTimedOutMFP);
                                break;
                            }
                        }

                        if (bAvailable)
                        {
                            return objConnMFP;
                        }
                        else
                        {
                            // Logged as Information because the second pass below may still find a
                            // High port.
                            LogManage.WriteToEventLog(string.Format("[IP Address : {0}] Check port conditions. All ports are busy or unavailable", sMfpIPAddress), EventLogEntryType.Information);
                        }
                    }
                }

                // The second pass rebuilds the same order from the same list. Devices recorded as
                // failed in the first pass are now skipped, because their timeout was just
                // stamped.
                HashCodeCalc objHostNameHashCodeTwice = new HashCodeCalc(listTargetDevices);
                for (int i = 0; i < listTargetDevices.Count; ++i)
                {
                    string sMfpIPAddress = objHostNameHashCodeTwice.GetMFPInfo();

                    if (String.IsNullOrEmpty(sMfpIPAddress))
                    {
                        return null;
                    }

                    bool isExclusion = false;
                    // isExclusion is not acted on in this pass; stale entries for this IP were
                    // already removed in the first pass.
                    bool isTimeoutDevice = IsTimeoutDevice(objTimedOutMFPList, sMfpIPAddress, ref isExclusion);

                    if (!isTimeoutDevice)
                    {
                        m_objSnmpMgr.RemoteHost = sMfpIPAddress;

                        if (bMIB)
                        {
                            // 物理ポート検索しない
                            // MIB使用する場合は番号はON固定とする
                            objConnMFP.ConnectionMFP = sMfpIPAddress;
                            objConnMFP.PortNumber = CommonUtility.MIB_OFF_PORT_NUMBER;

                            return objConnMFP;
                        }

                        for (int nIdx = 0; nIdx < 8; nIdx++)
                        {
                            try
                            {
                                PortStatus portStatus = GetPortStatus(sMfpIPAddress, nIdx);

                                Trace.WriteLine(string.Format("★★IP:{0}, PortIndex:{1}, Status:{2}", sMfpIPAddress, nIdx, portStatus.ToString()));

                                // Unlike the first pass, High is also accepted; Disable and
                                // Unknown are still skipped.
                                if (portStatus == PortStatus.Low || portStatus == PortStatus.High)
                                {
                                    objConnMFP.ConnectionMFP = sMfpIPAddress;
                                    objConnMFP.PortNumber = GetPortNumber(sMfpIPAddress, nIdx);

                                    bAvailable = true;
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure here stops probing this device but, unlike the first
                                // pass, does not add it to the timed-out list.
                                Trace.WriteLine(string.Format("★★IP:{0}, Connection Failed", sMfpIPAddress));
                                break;
                            }
                        }

                        if (bAvailable)
                        {
                            return objConnMFP;
                        }
                        else
                        {
                            LogManage.WriteToEventLog(string.Format("[IP Address : {0}] Check port conditions. All ports are unavailable", sMfpIPAddress), EventLogEntryType.Warning);
                        }
                    }
                }

                // Reached when no device has a usable port; any exception not caught per port is
                // also turned into null below.
                return null;
            }
            catch (System.Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// [機能説明]指定したMFPのポートの使用状態を取得する
        /// </summary> 
        /// <returns>MFPポートの使用状態</returns>
        /// <param name="sMfpIPAddress">IPアドレス</param>
        /// <param name="nIdx">ポート番号 0 ~ 7</param>
        private static PortStatus GetPortStatus(string sMfpIPAddress, int nIdx)
        {
            string oid = string.Empty;
            String sErrorMsg;

            // Index 0 to 7 selects the status OID for that port; any other index leaves oid empty
            // and throws before any request is sent.
            switch (nIdx)
            {
                case 0:
                    oid = CommonUtility.OID_PORT_STATUS_0;
                    break;
                case 1:
                    oid = CommonUtility.OID_PORT_STATUS_1;
                    break;
                case 2:
                    oid = CommonUtility.OID_PORT_STATUS_2;
                    break;
                case 3:
                    oid = CommonUtility.OID_PORT_STATUS_3;
                    break;
                case 4:
                    oid = CommonUtility.OID_PORT_STATUS_4;
                    break;
                case 5:
                    oid = CommonUtility.OID_PORT_STATUS_5;
                    break;
                case 6:
                    oid = CommonUtility.OID_PORT_STATUS_6;
                    break;
                case 7:
                    oid = CommonUtility.OID_PORT_STATUS_7;
                    break;
                default:
                    oid = string.Empty;
                    break;
            }

            if (String.IsNullOrEmpty(oid))
            {
                throw new Exception();
            }

            // Clearing first makes the request carry only this one OID on the shared manager.
            m_objSnmpMgr.Objects.Clear();
            m_objSnmpMgr.Objects.Add(new SNMPObject(oid));
            m_objSnmpMgr.RemoteHost = sMfpIPAddress;

            try
            {
                m_objSnmpMgr.SendGetRequest();
                if (String.IsNullOrEmpty(m_objSnmpMgr.Value(oid)))
                {
                    throw new Exception();
                }
            }
            catch (Exception ex)
            {
                sErrorMsg = CommonUtility.SNMP_SETTING_ERROR_MSG;
                if (!String.IsNullOrEmpty(m_objSnmpMgr.ErrorDescription))
                {
                    sErrorMsg = "Error ; " + m_objSnmpMgr.ErrorDescription;
                }
                // 端末のIPアドレスとエラー内容をイベントログに記録する
                LogManage.WriteToEventLog(String.Format("[IP Address : {0}] [Error : {1}]", sMfpIPAddress,sErrorMsg), EventLogEntryType.Error);
            }

            // The device reports 1, 2 or 3, mapped to Low, High and Disable; any other number
            // gives Unknown, and non-numeric text throws.
            switch (int.Parse(m_objSnmpMgr.Value(oid)))
            {
                case 1:
                    return PortStatus.Low;
                case 2:
                    return PortStatus.High;
                case 3:
                    return PortStatus.Disable;
                default:
                    return PortStatus.Unknown;
            }
        }

        /// <summary>
        /// [機能説明]指定したMFPのポート番号を取得する
        /// </summary> 
        /// <returns>MFPポート番号</returns>
        /// <param name="sMfpIPAddress">IPアドレス</param>
        /// <param name="nIdx">ポート番号 0 ~ 7</param>
        private static int GetPortNumber(string sMfpIPAddress, int nIdx)
        {
            string oid = string.Empty;
            String sErrorMsg;

            // Same index-to-OID mapping as GetPortStatus, but for the port-number OIDs.
            switch (nIdx)
            {
                case 0:
                    oid = CommonUtility.OID_PORT_NUMBER_0;
                    break;
                case 1:
                    oid = CommonUtility.OID_PORT_NUMBER_1;
                    break;
                case 2:
                    oid = CommonUtility.OID_PORT_NUMBER_2;
                    break;
                case 3:
                    oid = CommonUtility.OID_PORT_NUMBER_3;
                    break;
                case 4:
                    oid = CommonUtility.OID_PORT_NUMBER_4;
                    break;
                case 5:
                    oid = CommonUtility.OID_PORT_NUMBER_5;
                    break;
                case 6:
                    oid = CommonUtility.OID_PORT_NUMBER_6;
                    break;
                case 7:
                    oid = CommonUtility.OID_PORT_NUMBER_7;
                    break;
                default:
                    oid = string.Empty;
                    break;
            }

            if (String.IsNullOrEmpty(oid))
            {
                throw new Exception();
            }

            m_objSnmpMgr.Objects.Clear();
            m_objSnmpMgr.Objects.Add(new SNMPObject(oid));
            m_objSnmpMgr.RemoteHost = sMfpIPAddress;
            // The GET is sent twice; this first call is outside the try, so a failure here goes
            // straight to the caller without an event log entry.
            m_objSnmpMgr.SendGetRequest();

            try
            {
                m_objSnmpMgr.SendGetRequest();

                if (String.IsNullOrEmpty(m_objSnmpMgr.Value(oid)))
                {
                    throw new Exception();
                }
            }
            catch (Exception ex)
            {
                sErrorMsg = CommonUtility.SNMP_SETTING_ERROR_MSG;
                if (!String.IsNullOrEmpty(m_objSnmpMgr.ErrorDescription))
                {
                    sErrorMsg = "Error ; " + m_objSnmpMgr.ErrorDescription;
                }
                // 端末のIPアドレスとエラー内容をイベントログに記録する
                LogManage.WriteToEventLog(String.Format("[IP Address : {0}] [Error : {1}]", sMfpIPAddress, sErrorMsg), EventLogEntryType.Error);
            }

            // After a logged failure the value is re-read; an empty value throws, and non-numeric
            // text makes int.Parse throw.
            string sPortNumber = m_objSnmpMgr.Value(oid);
            if (String.IsNullOrEmpty(sPortNumber))
            {
                throw new Exception();
            }

            return int.Parse(sPortNumber);
        }
    }

    /// <summary>
    // クラス名:HashCodeCalc
    // 概  要  :IPアドレスの情報を管理するクラス
    // 
    // 備  考  :
    // 作  成  :2011/11/01 ホスト名のハッシュコードを取得(bug364)
    // 更  新  :
    /// </summary> 
    public class HashCodeCalc
    {
        /// <summary>
        /// A private copy of the caller's list, shrunk by one address on each successful GetMFPInfo
        /// call.
        /// </summary>
        private List<string> m_listTargetDevice;

        // **************************** コンストラクタ定義 ***************************

        /// <summary>
        // 関 数 名 :HashCodeCalc
        // 概  要  :コンストラクタ
        // 
        // 備  考  :
        // 作  成  :2011/11/01 ホスト名のハッシュコードを取得(bug364)
        // 更  新  :2012/02/06 ジョブ多重実行制御(bug587)
        /// </summary>
        /// <param name="listTargetDevice">接続対象IPアドレスリスト</param>
        /// <returns>なし</returns>
        public HashCodeCalc(List<string> listTargetDevice)
        {
            try
            {
                // The list is created before copying, so if the argument is null the foreach
                // throws, the catch returns, and the object holds an empty list whose GetMFPInfo
                // returns null.
                m_listTargetDevice = new List<string>();

                foreach (string work_IP in listTargetDevice)
                {
                    m_listTargetDevice.Add(work_IP);
                }
            }
            catch (ArgumentNullException exp)
            {
                return;
            }
            catch (Exception ex)
            {
                return;
            }

            return;
        }

        // ***************************** メソッド定義 ********************************
        
        /// <summary>
        // 関 数 名 :GetHashCode
        // 概  要  :PC端末からそのハッシュコードを生成する
        // 
        // 備  考  :
        // 作  成  :2011/11/01 ホスト名のハッシュコードを取得(bug364)
        // 更  新  :
        /// </summary>
        /// <param name="nHashCode">ハッシュコード</param>
        /// <returns>true : 成功 , false : 失敗</returns>
        private bool GetHashCode(ref int nHashCode)
        {
            // An overload taking a ref parameter, not an override of object.GetHashCode. It sums
            // every byte of every address of the local host, so the same machine always gets the
            // same value.
            try
            {
                String work_HostName = Dns.GetHostName();

                if (String.IsNullOrEmpty(work_HostName))
                {
                    return false;
                }

                // Returns false if the host name is empty, the lookup finds no addresses, or a
                // lookup throws; nHashCode is only reset once addresses are found.
                IPHostEntry work_IPHostEntry = Dns.GetHostByName(work_HostName);

                if (work_IPHostEntry == null || work_IPHostEntry.AddressList.Length <= 0)
                {
                    return false;
                }

                nHashCode = 0;

                foreach (IPAddress tmpIPAddress in work_IPHostEntry.AddressList)
                {
                    byte[] bytAddress = tmpIPAddress.GetAddressBytes();

                    if (bytAddress != null)
                    {
                        foreach (Byte bytValue in bytAddress)
                        {
                            nHashCode = nHashCode + bytValue;
                        }
                    }
                }

                return true;

            }
            catch (SocketException exp)
            {
            }
            catch (Exception exp)
            {
            }

            return false;
        }

        /// <summary>
        // 関 数 名 :GetMFPInfo
        // 概  要  :使用対象のMFP情報を取得
        // 
        // 備  考  :
        // 作  成  :2012/02/06 ジョブ多重実行制御(bug587)
        // 更  新  :
        /// </summary>
        /// <returns>使用対象のIPアドレス、取得できない場合はnull</returns>
        public String GetMFPInfo()
        {
            try
            {
                if (m_listTargetDevice == null || m_listTargetDevice.Count < 1)
                {
                    return null;
                }

                if (m_listTargetDevice != null && m_listTargetDevice.Count > 0)
                {
                    int nHashCode = 0;

                    // The hash is recomputed on every call, so each call does its own DNS lookup.
                    if (GetHashCode(ref nHashCode))
                    {
                        // The index is taken modulo the number of addresses left. Example: with
                        // [A, B, C] and a sum of 371, 371 % 3 = 2 gives C; then 371 % 2 = 1 gives
                        // B from [A, B]; then 371 % 1 = 0 gives A.
                        int nIndex = nHashCode % m_listTargetDevice.Count;

                        nIndex = Math.Abs(nIndex);
                        if (nIndex >= 0 && nIndex < m_listTargetDevice.Count)
                        {
                            String sIP = m_listTargetDevice[nIndex];
                            // Removing the returned address stops it from being handed out again
                            // and shrinks the modulus for the next call.
                            m_listTargetDevice.RemoveAt(nIndex);
                            return sIP;
                        }
                   }
               }
            }
            catch (Exception ex)
            {
            }

            // Null means the list is empty, the hash could not be computed, or an exception
            // occurred; callers stop searching on null.
            return null;
        }
    }

    /// <summary>
    /// Port states read by GetPortStatus: Low, High and Disable come from device values 1, 2 and 3,
    /// and Unknown covers any other number.
    /// </summary>
    public enum PortStatus
    {
        Low, High, Disable, Unknown
    }
}
