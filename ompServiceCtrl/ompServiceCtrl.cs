/*
 * Sends print job data to a device over a plain TCP connection and reports each step as a string
 * beginning "True" or "False" (capitalized, from bool.ToString), sometimes followed by ":" and a
 * session ID or error text. PortInitialize picks the device through SNMPUtility and
 * Opm_ReqPortLogin issues a session ID. Opm_ReqSendJobStart connects, Opm_ReqSendJobData writes
 * chunks, and Opm_ReqSendJobEnd waits briefly for the device before closing and posting the final
 * message; Opm_ReqSendJobCancel and Opm_ReqPortLogout close early. Each step hands its result to
 * PostprocessingByResult, which keeps it for GetLastResult or sends it, serialized, to an announce
 * machine on a new thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.Security;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography.X509Certificates;

namespace ompServiceCtrl
{
    public class ompServiceCtrl
    {

        #region Header Section

        /// <summary>
        /// Set by PortInitialize to the chosen device's name, and repeated in every event log and
        /// file log line this class writes.
        /// </summary>
        private String m_sServerName = "";

        //For SessionID
        private static long m_lSessionID = 0;
        /// <summary>
        /// Guards the static session counter above, which all instances share, so two logins in the
        /// same millisecond still get distinct IDs.
        /// </summary>
        private static object m_locker = new object();

        //For wait reply data from mfp
        private const string MESSAGE_TYPE_WARNING = "Warning";
        private const string MESSAGE_TYPE_INFO = "Info";
        /// <summary>
        /// Resource key prefixes; MakeLanguagesStringArray appends _01, _02 and so on, one per
        /// language.
        /// </summary>
        private const string MESSAGE_SEND_PRI_SUCCESS = "NotifyMsg_Pri_Success";
        private const string MESSAGE_SEND_SEC_SUCCESS = "NotifyMsg_Sec_Success";
        private const string MESSAGE_SEND_JOBERROR = "Notify_JobSend_Error";

        /// <summary>
        /// Stored in m_Conn_Success_dest by PortInitialize. They choose the success message in
        /// Opm_ReqSendJobEnd and the answer of IsPriorityMFPSuccess.
        /// </summary>
        private const string CONN_SUCCESS_DEST_PRI = "1";
        private const string CONN_SUCCESS_DEST_SEC = "2";

        private const int m_Timeout = 4000;
        protected const int AUTHEN_WAITTIME = 5000;          //  Time to wait for authentication completion       = 5s
        protected const int AUTHEN_RETRYCOUNT = 6;           //  Number of retries for the authentication status  = 6

        /// <summary>
        /// Reset before each read in Opm_ReqSendJobEnd and set by beginReadCallBack when that read
        /// finishes or fails.
        /// </summary>
        private ManualResetEvent beginReadEvent = new ManualResetEvent(false);
        /// <summary>
        /// Created by Opm_ReqSendJobStart when null, written through by Opm_ReqSendJobData, and
        /// closed and cleared by Opm_ReqSendJobEnd and Opm_ReqSendJobCancel.
        /// </summary>
        private TcpClient m_objTCPClient = null;
        private NetworkStream m_objNetworkStream = null;

        /// <summary>
        /// Kept only when no announce machine is set; GetLastResult returns it.
        /// </summary>
        private OpmSpoolResultNotifierInfo lastSpoolResult = null;
        private string announceMachine = string.Empty;
        private int announceMachinePort = 0;
        /// <summary>
        /// Counts retries after the first attempt, so an announcement gets up to 4 connection
        /// attempts. The 10000 ms below is each attempt's send timeout.
        /// </summary>
        private int announceRetryCnt = 3;
        private int announceTimeout = 10000;
        /// <summary>
        /// Appears in the notification ID built by PostprocessingByResult and as the code in this
        /// class's file log lines.
        /// </summary>
        private uint jobNo = 0;

        private string m_Conn_Success_dest = null;
        private int m_nPortNo = 0;

        private bool isErrorJobDelete = true;

        /// <summary>
        /// Characters that IsValidDocumentName rejects and ConvertValidDocumentName removes. They
        /// are control codes 0 to 31, except tab, line feed and carriage return (9, 10, 13), plus
        /// U+FFFE and U+FFFF; XML 1.0 allows none of them in text.
        /// </summary>
        private readonly char[]
            xmlNotParsableCharacters = new[]
            {
              (char) 0
            , (char) 1
            , (char) 2
            , (char) 3
            , (char) 4
            , (char) 5
            , (char) 6
            , (char) 7
            , (char) 8
            , (char) 11
            , (char) 12
            , (char) 14
            , (char) 15
            , (char) 16
            , (char) 17
            , (char) 18
            , (char) 19
            , (char) 20
            , (char) 21
            , (char) 22
            , (char) 23
            , (char) 24
            , (char) 25
            , (char) 26
            , (char) 27
            , (char) 28
            , (char) 29
            , (char) 30
            , (char) 31
            , (char) 65534
            , (char) 65535
            };
        #endregion

        /// <summary>
        /// Each construction resets LogManage's process-wide settings: the first folder-name
        /// branch, a 10-day purge age, and an attempt to register the event source.
        /// </summary>
        public ompServiceCtrl()
        {
            LogManage.IsOwn = true;     // Set the setting whether log own
            LogManage.DeleteLogFileDay = 10; // Set the setting day number of deletion
            LogManage.CreateEventLogSource();   // Create EventLog Source & Event Log

        }


        /// <summary>
        /// Port definition and initial processing in Port output
        /// </summary>
        /// <returns>
        ///  result(return value)      Return Value of function
        ///                            "true"  ; normal end
        ///                            "false" ; initialization failure
        /// </returns>
        public string PortInitialize(ref UserSettings objUserSettings, List<string> listTargetDevices, ref ConnectionInfo objConnectionInfo, bool bMIB)
        {
            // Returns "True" or "False", capitalized by bool.ToString, rather than the lowercase
            // text documented above. An exception instead returns "False:<message>(Client)" after
            // notifying and logging.
            try
            {
                // target device name check.
                if ((listTargetDevices == null) || (listTargetDevices.Count == 0))
                {
                    // A missing or empty device list fails here without any notification or log
                    // entry.
                    return false.ToString();
                }


                SNMPUtility cSNMP = null;

                if ((objUserSettings != null) &&
                    (objUserSettings.ConfigurationSetting != null) &&
                    (objUserSettings.ConfigurationSetting.CommmunicationSetting != null))
                {
                    // When the settings or any link to them is null, default communication
                    // settings are used instead.
                    cSNMP = new SNMPUtility(objUserSettings.ConfigurationSetting.CommmunicationSetting);
                }
                else
                {
                    cSNMP = new SNMPUtility(new CommunicationSettings());
                }

                List<TimeOutMFPInfo> tpTimeOutMFPList = new List<TimeOutMFPInfo>();

                if ((objUserSettings != null) && (objUserSettings.ConfigurationSetting != null))
                {
                    // The timed-out device list is passed by reference. Whatever
                    // GetCommunicationMFP leaves in it is stored back below, but only when
                    // settings exist.
                    tpTimeOutMFPList = objUserSettings.ConfigurationSetting.ConnectionInformation.TimedOutDeviceList;
                }

                objConnectionInfo = cSNMP.GetCommunicationMFP(ref tpTimeOutMFPList, listTargetDevices, bMIB);

                // communication MFP error check
                if (objConnectionInfo == null)
                {
                    // Null means no device could be chosen; this also fails without notification.
                    return false.ToString();
                }

                if ((objUserSettings != null) && (objUserSettings.ConfigurationSetting != null))
                {
                    objUserSettings.ConfigurationSetting.ConnectionInformation.TimedOutDeviceList = tpTimeOutMFPList;
                }

                // output port name is server name
                m_sServerName = objConnectionInfo.ConnectionMFP;

                // output port number
                m_nPortNo = objConnectionInfo.PortNumber;
                // The chosen name is compared with the name HashCodeCalc derives from the same
                // device list. A match marks the connection primary ("1"); anything else marks it
                // secondary ("2").
                m_Conn_Success_dest = (m_sServerName == new HashCodeCalc(listTargetDevices).GetMFPInfo()) ? CONN_SUCCESS_DEST_PRI : CONN_SUCCESS_DEST_SEC;
                return true.ToString();
            }
            catch (Exception ex)
            {
                OpmSpoolResult result = new OpmSpoolResult();
                result.result = false.ToString() + ":" + ex.Message + "(Client)";
                result.aryMessage = MakeLanguagesStringArray(MESSAGE_SEND_JOBERROR);
                result.messageType = MESSAGE_TYPE_WARNING;
                PostprocessingByResult(result);
                // If the failure comes before they are set, m_sServerName and m_nPortNo still hold
                // an earlier call's values, or empty and 0.
                LogManage.WriteToEventLog(string.Format(CommonUtility.CONNECTION_INFO_LOG, m_sServerName, m_nPortNo.ToString(), result.result), System.Diagnostics.EventLogEntryType.Error);
                LogManage.WriteInfoLog((int)jobNo, string.Format(CommonUtility.CONNECTION_INFO_LOG, m_sServerName, m_nPortNo.ToString(), result.result));
                return result.result;
            }
        }

        /// <summary>
        /// Set the announce port information.
        /// </summary>
        public void SetAnnounceMachineInfo(string sMachineName, int nPort)
        {
            this.announceMachine = sMachineName;

            // A leading "\\" is dropped, so "\\host" becomes "host" before it is passed to
            // TcpClient. An empty name turns announcing off in PostprocessingByResult; a null name
            // throws here.
            if (announceMachine.StartsWith(@"\\"))
            {
                announceMachine = announceMachine.Substring(2);
            }

            this.announceMachinePort = nPort;
        }

        /// <summary>
        /// Set the job no.
        /// </summary>
        public void SetJobNo(uint spoolJobNo)
        {
            this.jobNo = spoolJobNo;
        }

        /// <summary>
        /// UnInitialization
        /// </summary>
        /// return value
        ///   "true"  ; ok
        ///   "false" ; ng
        public string UnInitialize()
        {
            string ret;

            try
            {
                // Only drops the references; the connection is closed by Opm_ReqSendJobEnd,
                // Opm_ReqSendJobCancel or Opm_ReqPortLogout.
                m_objTCPClient = null;
                m_objNetworkStream = null;
                ret = true.ToString();

            }
            catch (Exception exc)
            {
                ret = false.ToString() + ":" + exc.Message + "(Client)";
            }

            return ret;
        }

        /// <summary>
        /// Login to MFP
        /// </summary>
        /// <returns>
        ///  Login result(return value)  Return Value of function
        ///                              "true"       : normal end
        ///                              "false"      : error
        /// </returns>
        public string Opm_ReqPortLogin(Int32 nMode)
        {
            OpmSpoolResult spoolRes = new OpmSpoolResult();
            try
            {
                // GetSessionID returns "True:ID...". The result carries no messageType, so it is
                // stored for GetLastResult when no announce machine is set, and sent nowhere
                // otherwise.
                spoolRes.result = GetSessionID();
                PostprocessingByResult(spoolRes);
                return spoolRes.result;
            }
            catch (Exception exc)
            {
                OpmSpoolResult result = new OpmSpoolResult();
                result.result = false.ToString() + ":" + exc.Message + "(Client)";
                result.aryMessage = MakeLanguagesStringArray(MESSAGE_SEND_JOBERROR);
                result.messageType = MESSAGE_TYPE_WARNING;
                PostprocessingByResult(result);
                LogManage.WriteToEventLog(string.Format(CommonUtility.CONNECTION_INFO_LOG, m_sServerName, m_nPortNo.ToString(), result.result), System.Diagnostics.EventLogEntryType.Error);
                LogManage.WriteInfoLog((int)jobNo, string.Format(CommonUtility.CONNECTION_INFO_LOG, m_sServerName, m_nPortNo.ToString(), result.result));
                return result.result;
            }
        }

        /// <summary>
        /// Logout from MFP
        /// </summary>
        /// <param name="sSessionID">
        ///  SessionID             Session ID obtained from Login
        /// </param>
        /// <returns>
        ///  Logout result(return value)  Return Value of function
        ///                               "true"  : normal end
        ///                               "false" : error
        /// </returns>
        public string Opm_ReqPortLogout(string sSessionID)
        {
            String ret;
            try
            {
                // The inner catch reports a failed close as a warning, with stack trace, to the
                // announce target or GetLastResult and to both logs. The outer catch only returns
                // text, without notifying or logging.
                try
                {
                    if (m_objNetworkStream != null)
                    {
                        m_objNetworkStream.Close();
                    }
                    if (m_objTCPClient != null)
                    {
                        m_objTCPClient.Close();
                    }
                }
                catch (Exception Ex)
                {
                    OpmSpoolResult result = new OpmSpoolResult();
                    result.result = false.ToString() + ":" + "[OpmWebService-Error]" + "Message=" + Ex.Message + ",StackTrace=" + Ex.StackTrace + "(Client)";
                    result.aryMessage = MakeLanguagesStringArray(MESSAGE_SEND_JOBERROR);
                    result.messageType = MESSAGE_TYPE_WARNING;
                    PostprocessingByResult(result);
                    LogManage.WriteToEventLog(string.Format(CommonUtility.CONNECTION_INFO_LOG, m_sServerName, m_nPortNo.ToString(), result.result), System.Diagnostics.EventLogEntryType.Error);
                    LogManage.WriteInfoLog((int)jobNo, string.Format(CommonUtility.CONNECTION_INFO_LOG, m_sServerName, m_nPortNo.ToString(), result.result));
                    return result.result;
                }

                OpmSpoolResult spoolRes = new OpmSpoolResult();
                spoolRes.result = true.ToString();
                PostprocessingByResult(spoolRes);
                ret = spoolRes.result;

            }
            catch (Exception Ex)
            {
                ret = false.ToString() + ":" + "[Opm_ReqPortLogout-Exception]:" + "Message=" + Ex.Message + ",StackTrace=" + Ex.StackTrace;
            }
            return ret;
        }

        /// <summary>
        /// Connect to MFP, Start the data transmission
        /// </summary>
        /// <param name="sSessionID">
        ///  SessionID           Session ID obtained from Login
        /// </param>
        /// <param name="sServerName">
        ///  ServerName          Server Name obtained from Login
        /// </param>
        /// <param name="nPortNo">
        ///  PortNo              Port Number obtained from Login
        /// </param>
        /// <returns>
        ///  Connect result(return value)  Return Value of function
        ///                                "true"  : normal end
        ///                                "false" : error
        /// </returns>
        public string Opm_ReqSendJobStart(string sSessionID, string sServerName, Int32 nPortNo)
        {
            try
            {
                if (m_objTCPClient == null)
                {
                    // Created only when no client exists, so a repeated call reuses the existing
                    // one. This constructor resolves the name and connects before returning; a
                    // failure becomes a "False:" warning.
                    m_objTCPClient = new TcpClient(sServerName, nPortNo);
                }

                OpmSpoolResult spoolRes = new OpmSpoolResult();
                spoolRes.result = true.ToString();
                PostprocessingByResult(spoolRes);
                return spoolRes.result;
            }
            catch (Exception exc)
            {
                OpmSpoolResult result = new OpmSpoolResult();
                result.result = false.ToString() + ":" + exc.Message + "(Client)";
                result.aryMessage = MakeLanguagesStringArray(MESSAGE_SEND_JOBERROR);
                result.messageType = MESSAGE_TYPE_WARNING;
                PostprocessingByResult(result);
                LogManage.WriteToEventLog(string.Format(CommonUtility.CONNECTION_INFO_LOG, m_sServerName, m_nPortNo.ToString(), result.result), System.Diagnostics.EventLogEntryType.Error);
                LogManage.WriteInfoLog((int)jobNo, string.Format(CommonUtility.CONNECTION_INFO_LOG, m_sServerName, m_nPortNo.ToString(), result.result));
                return result.result;
            }
        }

        /// <summary>
        /// Send the data to MFP
        /// </summary>
        /// <param name="sSessionID">
        ///  SessionID           Session ID obtained from Login
        /// </param>
        /// <param name="nIndex">
        ///  Index               Index number of transmission data
        /// </param>
        /// <param name="arStmData">
        ///  StmData             The transmission data (200KByte max)
        /// </param>
        /// <param name="nSize">
        ///  Size                number of Byte of transmission data
        /// </param>
        /// <returns>
        ///  Send result(return value)   Return Value of function
        ///                              "true"  : normal end
        ///                              "false" : error
        /// </returns>
        public string Opm_ReqSendJobData(string sSessionID, Int32 nIndex, byte[] arStmData, Int32 nSize)
        {
            try
            {
                // Throws, and so reports failure, when Opm_ReqSendJobStart hasn't created a
                // client. The stream fetched here is the one Opm_ReqSendJobEnd later reads from
                // and closes.
                m_objNetworkStream = m_objTCPClient.GetStream();

                // Writes nSize bytes from the start of arStmData. A size beyond the array's length
                // throws and is reported like any other error.
                m_objNetworkStream.Write(arStmData, 0, nSize);
                m_objNetworkStream.Flush();

                OpmSpoolResult spoolRes = new OpmSpoolResult();
                spoolRes.result = true.ToString();
                PostprocessingByResult(spoolRes);
                return spoolRes.result;
            }
            catch (Exception exc)
            {
                OpmSpoolResult result = new OpmSpoolResult();
                result.result = false.ToString() + ":" + exc.Message + "(Client)";
                result.aryMessage = MakeLanguagesStringArray(MESSAGE_SEND_JOBERROR);
                result.messageType = MESSAGE_TYPE_WARNING;
                PostprocessingByResult(result);
                LogManage.WriteToEventLog(string.Format(CommonUtility.CONNECTION_INFO_LOG, m_sServerName, m_nPortNo.ToString(), result.result), System.Diagnostics.EventLogEntryType.Error);
                LogManage.WriteInfoLog((int)jobNo, string.Format(CommonUtility.CONNECTION_INFO_LOG, m_sServerName, m_nPortNo.ToString(), result.result));
                return result.result;
            }
        }

        /// <summary>
        /// Stop the data transmission
        /// </summary>
        /// <param name="sSessionID">
        ///  SessionID           Session ID obtained from Login
        /// </param>
        /// <param name="sDocumentName">
        ///  DocumentName        Document name of output job
        /// </param>
        /// <param name="nTotalPage">
        ///  TotalPage           Total page of document
        /// </param>
        /// <returns>
        ///  Stop result(return value)   Return Value of function
        ///                              "true"  : normal end
        ///                              "false" : error
        /// </returns>
        public string Opm_ReqSendJobEnd(string sSessionID, string sDocumentName, Int32 nTotalPage)
        {
            try
            {
                WriteLog("Opm_ReqSendJobEnd");
                int timeout = 1000;

                // The callback sets this to false when the read fails. If the device closes its
                // side cleanly, EndRead returns normally and the flag stays true; a reset
                // connection makes EndRead throw and clears it.
                StrongBox<bool> connected = new StrongBox<bool>(true);
                byte[] buffer = new byte[1024];
                // Reset before the read so a signal left by an earlier call can't end this wait
                // early.
                beginReadEvent.Reset();
                // Needs Opm_ReqSendJobData to have run first, since that is what sets
                // m_objNetworkStream; otherwise this throws and the step reports failure.
                m_objNetworkStream.BeginRead(buffer,
                                                0,
                                                buffer.Length,
                                                new AsyncCallback(beginReadCallBack),
                                                connected);

                // The wait's return value isn't used. After 1 s with no callback the code carries
                // on as connected, and closing the stream below ends the pending read, whose
                // ObjectDisposedException the callback ignores.
                beginReadEvent.WaitOne(timeout);

                if (!connected.Value)
                {
                    WriteLog(sSessionID + ":Opm_ReqSendJobEnd Connection Disconnected!");
                    // Sends a dropped connection to the catch below, which reports a warning
                    // instead of the success message.
                    throw new Exception();
                }

                // Both are closed and cleared, so the next Opm_ReqSendJobStart opens a fresh
                // connection.
                if (m_objNetworkStream != null)
                {
                    m_objNetworkStream.Close();
                    m_objNetworkStream = null;
                }

                if (m_objTCPClient != null)
                {
                    m_objTCPClient.Close();
                    m_objTCPClient = null;
                }

                OpmSpoolResult spoolRes = new OpmSpoolResult();
                spoolRes.result = true.ToString();
                // Picks the primary or secondary success message according to what PortInitialize
                // decided.
                if (m_Conn_Success_dest == CONN_SUCCESS_DEST_PRI)
                {
                    spoolRes.aryMessage = MakeLanguagesStringArray(MESSAGE_SEND_PRI_SUCCESS);
                }
                else
                {
                    spoolRes.aryMessage = MakeLanguagesStringArray(MESSAGE_SEND_SEC_SUCCESS);
                }
                // The Info type makes PostprocessingByResult announce this result when an announce
                // machine is set.
                spoolRes.messageType = MESSAGE_TYPE_INFO;
                PostprocessingByResult(spoolRes);
                LogManage.WriteToEventLog(string.Format(CommonUtility.CONNECTION_INFO_LOG, m_sServerName, m_nPortNo.ToString(), spoolRes.result), System.Diagnostics.EventLogEntryType.Information);
                LogManage.WriteInfoLog((int)jobNo, string.Format(CommonUtility.CONNECTION_INFO_LOG, m_sServerName, m_nPortNo.ToString(), spoolRes.result));
                return spoolRes.result;
            }
            catch (Exception exc)
            {
                // The details go only to the file log with code 0; the returned text carries just
                // the message.
                WriteLog(string.Format("Opm_ReqSendJobEnd caught {0} exception", exc.GetType().ToString()));
                WriteLog(exc.Message);
                WriteLog(exc.StackTrace);
                if (exc.InnerException != null)
                {
                    WriteLog(exc.InnerException.Message);
                }

                OpmSpoolResult result = new OpmSpoolResult();
                result.result = false.ToString() + ":" + exc.Message + "(Client)";
                result.aryMessage = MakeLanguagesStringArray(MESSAGE_SEND_JOBERROR);
                result.messageType = MESSAGE_TYPE_WARNING;
                PostprocessingByResult(result);
                LogManage.WriteToEventLog(string.Format(CommonUtility.CONNECTION_INFO_LOG, m_sServerName, m_nPortNo.ToString(), result.result), System.Diagnostics.EventLogEntryType.Error);
                LogManage.WriteInfoLog((int)jobNo, string.Format(CommonUtility.CONNECTION_INFO_LOG, m_sServerName, m_nPortNo.ToString(), result.result));
                return result.result;
            }
        }

        /// <summary>
        /// document name check
        /// </summary>
        /// <param name="sDocumentName">
        /// strdocument name
        /// </param>
        /// <returns>
        /// check results
        /// </returns>
        public bool IsValidDocumentName(string sDocumentName)
        {
            // Logs the name together with its UTF-16 little-endian bytes in hex, so "A" appears as
            // 41-00; a null name throws here.
            WriteLog(string.Format("check document name '{0}'({1})", sDocumentName, BitConverter.ToString(UnicodeEncoding.Unicode.GetBytes(sDocumentName))));

            // Only checks for presence; ConvertValidDocumentName does the removal.
            int pos = sDocumentName.IndexOfAny(xmlNotParsableCharacters);
            if (pos == -1)
            {
                WriteLog("not contain invalid character");
                return true;
            } 
            else 
            {
                WriteLog("contain invalid character");
                return false;
            }
        }

        /// <summary>
        /// convert document name
        /// </summary>
        /// <param name="sBeforeConvertDocumentNameString">
        /// before convert document name
        /// </param>
        /// <returns>
        ///  storedocument name after conversion
        /// </returns>
        public string ConvertValidDocumentName(string sBeforeConvertDocumentNameString)
        {
            string sAfterConvertDocumentNameString = "";

            // Keeps every character not in the list, in order. For example, "a", U+0001, "b"
            // becomes "ab", and a tab is kept.
            foreach (char chCheckChar in sBeforeConvertDocumentNameString)
            {
                bool bIsInvalidCharacter = false;
                foreach (char chRestrictedWord in xmlNotParsableCharacters)
                {
                    if (chCheckChar == chRestrictedWord)
                    {
                        bIsInvalidCharacter = true;
                        break;
                    }
                }

                if (!bIsInvalidCharacter)
                {
                    sAfterConvertDocumentNameString += chCheckChar;
                }                
            }

            WriteLog(string.Format("converted to '{0}'({1})", sAfterConvertDocumentNameString, BitConverter.ToString(UnicodeEncoding.Unicode.GetBytes(sAfterConvertDocumentNameString))));
            return sAfterConvertDocumentNameString;
        }
        
        /// <summary>
        /// Cancel the job transmission
        /// </summary>
        /// <param name="sSessionID">
        ///  SessionID           Session ID obtained from Login
        /// </param>
        /// <returns>
        ///  Cancel result(return value) Return Value of function
        ///                              "true"  : normal end
        ///                              "false" : error
        /// </returns>
        public string Opm_ReqSendJobCancel(string sSessionID)
        {
            try
            {
                WriteLog("Opm_ReqSendJobCancel");
                // Closes and clears both, as at the end of Opm_ReqSendJobEnd, but posts a plain
                // success with no message type.
                if (m_objNetworkStream != null)
                {
                    m_objNetworkStream.Close();
                    m_objNetworkStream = null;
                }
                if (m_objTCPClient != null)
                {
                    m_objTCPClient.Close();
                    m_objTCPClient = null;
                }

                OpmSpoolResult spoolRes = new OpmSpoolResult();
                spoolRes.result = true.ToString();
                PostprocessingByResult(spoolRes);
                return spoolRes.result;
            }
            catch (Exception exc)
            {
                OpmSpoolResult result = new OpmSpoolResult();
                result.result = false.ToString() + ":" + exc.Message + "(Client)";
                result.aryMessage = MakeLanguagesStringArray(MESSAGE_SEND_JOBERROR);
                result.messageType = MESSAGE_TYPE_WARNING;
                PostprocessingByResult(result);
                LogManage.WriteToEventLog(string.Format(CommonUtility.CONNECTION_INFO_LOG, m_sServerName, m_nPortNo.ToString(), result.result), System.Diagnostics.EventLogEntryType.Error);
                LogManage.WriteInfoLog((int)jobNo, string.Format(CommonUtility.CONNECTION_INFO_LOG, m_sServerName, m_nPortNo.ToString(), result.result));
                return result.result;
            }
        }

        /// <summary>
        /// Get the lasted result.
        /// </summary>
        /// <returns></returns>
        public OpmSpoolResultNotifierInfo GetLastResult()
        {
            // Null until PostprocessingByResult runs with no announce machine set; while one is
            // set, this keeps its older value.
            return this.lastSpoolResult;
        }

        /// <summary>
        /// Delete a job that is Spool error
        /// </summary>
        /// <returns></returns>
        public bool IsErrorJobDelete()
        {
            // Reports a field that this class sets only at its declaration, to true.
            return this.isErrorJobDelete;
        }

        /// <summary>
        ///  Connection confirmation
        /// </summary>
        /// <returns></returns>
        public bool IsPriorityMFPSuccess()
        {
            // True only after PortInitialize matched the primary name. Before any PortInitialize
            // the field is null, so this returns false.
            if (this.m_Conn_Success_dest == CONN_SUCCESS_DEST_PRI)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private static bool CertificateValidationCallback(
            Object sender,
            X509Certificate certificate,
            X509Chain chainSsl,
            SslPolicyErrors sslPolicyErrors
            )
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        private void PostprocessingByResult(OpmSpoolResult spoolResult)
        {
            // Joins this computer's name and the job number, for example "PC1-42" for job 42.
            string notificationJobId = string.Format(
                        @"{0}-{1}", System.Environment.MachineName, this.jobNo);

            OpmSpoolResultNotifierInfo info = new OpmSpoolResultNotifierInfo(
                                                        spoolResult.result
                                                        , spoolResult.messageType
                                                        , spoolResult.aryMessage
                                                        , notificationJobId);

            // With an announce machine set, results with an empty messageType, such as the plain
            // successes of login, start, data, cancel and logout, are dropped and lastSpoolResult
            // is left alone. Without one, every result overwrites lastSpoolResult.
            if (this.announceMachine != string.Empty)
            {
                if (spoolResult.messageType != string.Empty)
                {
                    this.AnnounceSpoolResult(info);
                }
            }
            else
            {
                this.lastSpoolResult = info;
            }
        }

        private void AnnounceSpoolResult(OpmSpoolResultNotifierInfo info)
        {
            // Each announcement runs on its own new foreground thread. The caller doesn't wait for
            // the retries, and the process stays alive until the thread ends.
            Thread thAnnounceResult = new Thread(new ParameterizedThreadStart(AnnounceSpoolResultThread));
            thAnnounceResult.Start(info);
        }

        private void AnnounceSpoolResultThread(Object objNotifyInfo)
        {
            int tryCount = 0;

            try
            {
                OpmSpoolResultNotifierInfo info = (OpmSpoolResultNotifierInfo)objNotifyInfo;

                // Serialized once and resent unchanged on each attempt.
                Byte[] notifyMsgByte = this.Object2Binary(info);

                WriteLog(string.Format("{0}: Main-Start\r\n", DateTime.Now.ToShortTimeString()));

                // Loops until a send succeeds or the retry limit rethrows; attempts follow each
                // other with no pause.
                while (true)
                {
                    WriteLog(string.Format("{0}: Start\r\n", DateTime.Now.ToShortTimeString()));
                    WriteLog(string.Format("{0}: Machine:{1}, Port:{2}\r\n", DateTime.Now.ToShortTimeString()
                                                                           , this.announceMachine
                                                                           , this.announceMachinePort));

                    TcpClient announceClient = null;
                    try
                    {
                        announceClient = new TcpClient(announceMachine, announceMachinePort);
                        // A send blocked for longer than 10 s fails the attempt, which then counts
                        // toward the retry limit.
                        announceClient.SendTimeout = this.announceTimeout;
                        NetworkStream ns = announceClient.GetStream();

                        // The receiver gets the raw serialized bytes with no length prefix;
                        // closing the client in finally ends the message.
                        ns.Write(notifyMsgByte, 0, notifyMsgByte.Length);
                      
                        WriteLog(string.Format("{0}: Success\r\n", DateTime.Now.ToShortTimeString()));
                        break;
                    }
                    catch (Exception ex)
                    {
                        WriteLog(string.Format("{0}: Error:{1}\r\n", DateTime.Now.ToShortTimeString(), ex.Message));
                        tryCount++;

                        // With announceRetryCnt 3, the fourth failure makes tryCount 4 and
                        // rethrows; the outer catch swallows that last error.
                        if (tryCount > announceRetryCnt)
                        {
                            throw;
                        }

                    }
                    finally
                    {
                        // Also runs after the break on success, so every attempt's client is
                        // closed.
                        WriteLog(string.Format("{0}: Finally\r\n", DateTime.Now.ToShortTimeString()));

                        if (announceClient != null)
                        {
                            announceClient.Close();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Object --> Binary
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private Byte[] Object2Binary(Object obj)
        {
            MemoryStream ms = null;
            Byte[] bytes = null;

            try
            {
                ms = new MemoryStream();
                BinaryFormatter bf = new BinaryFormatter();
                // Throws when the object's type isn't serializable; the announcing thread's outer
                // catch then ends the announcement.
                bf.Serialize(ms, obj);
                bytes = ms.ToArray();
            }
            finally
            {
                ms.Close();
            }

            return bytes;
        }

        /// <summary>
        /// Notify Message Resource Format: NotifyMsg_xx_yy(xx=Notify Message No.,yy=Lang Code[en, fr etc]), yy:2digit
        /// Notify Message Resource Format: NotifyMsg_xx(xx=The number of language) 
        /// </summary>
        /// <param name="messageID"></param>
        /// <returns></returns>
        private string[] MakeLanguagesStringArray(string messageID)
        {
            int nCnt = 0;

            try
            {
                // The language count comes from a resource string. If it doesn't parse, the method
                // logs and returns null, so the result's aryMessage is null.
                nCnt = Int32.Parse(global::ompServiceCtrl.Resource.ompServiceCtrl.NotifyMessage_Lang_Count);
            }
            catch (Exception exc)
            {
                WriteLog(exc.Message);
                WriteLog(exc.StackTrace);
                return null;
            }

            if (nCnt <= 0)
            {
                return null;
            }

            string[] aryLangMsg = new string[nCnt];
            for (int inx = 0; inx < nCnt; inx++)
            {
                // For messageID "Notify_JobSend_Error" and a count of 3, the keys are
                // Notify_JobSend_Error_01, _02 and _03; a missing key leaves null in its slot.
                string key = string.Format("{0}_{1:D2}", messageID, (inx + 1));
                aryLangMsg[inx] = global::ompServiceCtrl.Resource.ompServiceCtrl.ResourceManager.GetString(key);
            }
            return aryLangMsg;
        }

        private void WriteLog(string data)
        {
            // Debug lines go to the file log as INFO with code 0.
            LogManage.WriteInfoLog(0, data);
        }

        /// <summary>
        /// Acquisition of Session ID
        /// </summary>
        /// <returns>
        ///  String               Session ID and Result of function
        /// </returns>
        private string GetSessionID()
        {
            try
            {
                string strSessionID = "";
                lock (m_locker)
                {
                    DateTime now = DateTime.Now;
                    // Seventeen digits: year (4), month, day, hour, minute and second (2 each),
                    // then milliseconds (3).
                    strSessionID = String.Format("{0:d4}{1:d2}{2:d2}{3:d2}{4:d2}{5:d2}{6:d3}",
                        now.Year, now.Month, now.Day,
                        now.Hour, now.Minute, now.Second, now.Millisecond);

                    // The counter is padded to at least 8 digits, so the first ID ends
                    // "-00000000"; past 99999999 it grows longer.
                    strSessionID = "ID" + strSessionID + "-" + String.Format("{0:d8}", m_lSessionID);
                    m_lSessionID++;
                }

                return true.ToString() + ":" + strSessionID;

            }
            catch (Exception Ex)
            {
                WriteLog("GetSessionID [Exception]: Message = " + Ex.Message + ", StackTrace = " + Ex.StackTrace);
                // Rethrows so Opm_ReqPortLogin reports the failure through its own catch.
                throw;
            }
        }

        private void ConnectOpen(string sServerName, int iPortNo)
        {
            ManualResetEvent timeoutObject = new ManualResetEvent(false);
            timeoutObject.Reset();
            TcpClient client = null;
            try
            {
                try
                {
                    IPAddress ip;

                    if (IPAddress.TryParse(sServerName, out ip))
                    {
                        client = new TcpClient(ip.AddressFamily);
                        client.BeginConnect(ip, iPortNo, new AsyncCallback(ConnectCallback), timeoutObject);
                    }
                    else
                    {
                        client = new TcpClient();
                        client.BeginConnect(sServerName, iPortNo, new AsyncCallback(ConnectCallback), timeoutObject);
                    }

                    if (!timeoutObject.WaitOne(m_Timeout))
                    {
                        throw new SocketException();
                    }
                }
                catch (Exception)
                {
                    throw new SocketException();
                }

                if (!client.Client.Connected)
                {
                    throw new SocketException();
                }
            }
            finally
            {
                if (client != null)
                {
                    client.Close();
                    client = null;
                }
            }
        }

        private void ConnectCallback(IAsyncResult result)
        {
            ((ManualResetEvent)result.AsyncState).Set();
        }

        private void beginReadCallBack(IAsyncResult ar)
        {
            try
            {
                // ObjectDisposedException means the stream was closed while the read was pending,
                // as when Opm_ReqSendJobEnd closes it after its wait, and leaves the flag true.
                // Any other failure marks the connection as lost.
                m_objNetworkStream.EndRead(ar);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception)
            {
                ((StrongBox<bool>)ar.AsyncState).Value = false;
            }
            finally
            {
                // Set in every case, so Opm_ReqSendJobEnd's wait ends as soon as the read
                // completes or fails.
                this.beginReadEvent.Set();
            }
        }
    }

    /// <summary>
    /// Class for return status of Spool control
    /// </summary>
    class OpmSpoolResult
    {
        /// <summary>
        /// Holds text such as "True", "True:&lt;session ID&gt;" or "False:&lt;message&gt;(Client)",
        /// as built by ompServiceCtrl's methods.
        /// </summary>
        public string result = string.Empty;                // Spool result
        public string messageType = string.Empty;           // Warning ,Info
        public string[] aryMessage;                         // EN,"xxxxx",FR,"yyyy",etc....

        public OpmSpoolResult()
        {
        }

        /// <summary>
        /// Replaces all three fields at once.
        /// </summary>
        internal void SetData(string _result, string _messageType, string[] _aryMessage)
        {
            this.result = _result;
            this.messageType = _messageType;
            this.aryMessage = _aryMessage;
        }

        /// <summary>
        /// Returns the first entry that starts with the language code and a comma, so "en" matches
        /// "en,...". Returns an empty string when none does.
        /// </summary>
        public string GetMessage(string lang)
        {
            foreach (string msg in this.aryMessage)
            {
                if (msg.StartsWith(lang + ","))
                {
                    return msg;
                }
            }

            return string.Empty;
        }
    }
}
