/*
 * Appends timestamped lines to one log file per day under the all-users Documents folder, and
 * writes entries to the Windows event log. WriteErrorLog and WriteInfoLog both go through
 * WriteLog. WriteLog resolves the folder with CreateLogFolder and gets today's file path from
 * CreateLogFile, which purges old logs when today's file doesn't exist yet. It then appends under
 * a named mutex so concurrent writers don't interleave lines. The static settings IsOwn,
 * DeleteLogFileDay and IsFileDelete apply to the whole process and take effect on the next write.
 * File and event log failures are swallowed rather than passed to callers.
 */
using System;
using System.Text;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;

namespace ompServiceCtrl
{
    public static class LogManage
    {

        #region #### public flag ####

        // update 20060306
        //own
        private static bool bIsOwn = GenericSupport.IsOwn;
        /// <summary>
        /// Chooses which product folder name CreateLogFolder uses; the starting value comes from
        /// GenericSupport.IsOwn.
        /// </summary>
        public static bool IsOwn
        {
            get
            {
                return bIsOwn;
            }
            set
            {
                bIsOwn = value;
            }
        }

        //delete days ago
        private static int nDeleteDaysAgo = 0;
        /// <summary>
        /// Write-only. DeleteLogFileDaysAgo removes .log files whose creation date is at least this
        /// many days before today, so with the default 0 every .log file in the folder qualifies.
        /// </summary>
        public static int DeleteLogFileDay
        {
            set
            {
                nDeleteDaysAgo = value;
            }
        }
       
        // update 20070126
        private static Boolean bDeleteFile = true; // default 'delete file'
        /// <summary>
        /// Write-only; false makes DeleteLogFileDaysAgo return at once and keep all old logs.
        /// </summary>
        public static Boolean IsFileDelete
        {
            set
            {
                bDeleteFile = value;
            }
        }

        #endregion


        /// <summary>
        /// One named mutex serializes both appends and deletions, across threads and across
        /// processes that open the same name.
        /// </summary>
        private const string MUTEX_NAME = "WriteLog-Mutex-" + "LK-114_ManagerPort" + "-" + "ompServiceCtrl";
        /// <summary>
        /// With the 10 ms sleep before each try, 100 tries give a writer roughly one second before
        /// its message is dropped.
        /// </summary>
        private static int MUTEX_RETRY_COUNT = 100;
        private const int CSIDL_COMMON_DOCUMENTS = 0x2e;
        /// <summary>
        /// Added to the folder id in GetCommonDocumentsFolder. The bits don't overlap, so 0x2e +
        /// 0x8000 is 0x802e, the folder id with the create flag set.
        /// </summary>
        private const int CSIDL_FLAG_CREATE = 0x8000;

        [DllImport("shell32.dll")]
        private static extern int SHGetFolderPath(IntPtr hwndOwner, int nFolder, IntPtr hToken, uint dwFlags, 
            System.Text.StringBuilder pszPath);

        //########################################
        private static string CreateLogFolder()
        {
            string strFolderPath = String.Empty;

            try
            {
                string strShareFolderPath = GetCommonDocumentsFolder();

                string strProductName = String.Empty;

                if(IsOwn)
                    strProductName = "SYVOZA JALNEVO";
                else
                    strProductName = "MFP-Printer Utility";

                // %CSIDL_COMMON_DOCUMENTS%\MFP-Printer Utility\ or SYVOZA JALNEVO\
                strFolderPath = Path.Combine(strShareFolderPath, strProductName);
                strFolderPath = Path.Combine(strFolderPath, "LK-114_ManagerPort");

                // The ACL change below runs only when this call creates the folder, so an existing
                // folder keeps its permissions.
                if (!Directory.Exists(strFolderPath))
                {
                    Directory.CreateDirectory(strFolderPath);
					#region **************************[Change of ACL for Log folder]*****************************
                    try
                    {
                        DirectoryInfo info = new DirectoryInfo(strFolderPath);

                        System.Security.AccessControl.DirectorySecurity pDirSecurity = info.GetAccessControl();
                        // Grants the built-in Users group full control, inherited by subfolders
                        // and files; if this fails, the folder is still returned and used.
                        pDirSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.BuiltinUsersSid, null),
                            System.Security.AccessControl.FileSystemRights.FullControl,
                            System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit,
                            System.Security.AccessControl.PropagationFlags.None,
                            System.Security.AccessControl.AccessControlType.Allow));
                        info.SetAccessControl(pDirSecurity);
                    }
                    catch (Exception)
                    {
                    }
                    #endregion
                }
            }
            catch
            {
                // An empty result makes CreateLogFile combine only the file name, so the log path
                // becomes relative to the current directory.
                strFolderPath = String.Empty;
            }

            return strFolderPath;
        }

        //########################################
        private static string CreateLogFile(string strFolderPath)
        {
            string strFilePath = String.Empty;

            try
            {
                // One file per calendar day, named from today's yyyyMMdd. The file itself is
                // created later by the StreamWriter in WriteLog.
                string strFileName = "upmServiceCtrl" + "-" + System.DateTime.Now.ToString("yyyyMMdd") + ".log";
                strFilePath = Path.Combine(strFolderPath, strFileName);

                // The first write of a day finds no file yet, so the purge runs about once per
                // day, before today's file exists.
                if (!File.Exists(strFilePath))
                {
                    //delete old log files
                    DeleteLogFileDaysAgo(strFolderPath);
                }
            }
            catch
            {
                strFilePath = String.Empty;
            }

            return strFilePath;
        }

        //########################################
        private static void WriteLog(Object message, Int32 nLogCode, string strLogType)
        {
            Mutex mutex = null; //multi-thread...
            StreamWriter sw = null;
            try
            {
                // Both paths are resolved before the mutex is taken, so the purge inside
                // CreateLogFile takes and releases the mutex on its own before this write competes
                // for it.
                string strFolderPath = CreateLogFolder();
                string strFilePath = CreateLogFile(strFolderPath);

                mutex = new Mutex(false, MUTEX_NAME);

                for(Int32 nRetryLoop = 0; nRetryLoop < MUTEX_RETRY_COUNT; nRetryLoop++)
                {
                    // Sleeping before every try, the first included, delays each log line by at
                    // least 10 ms. The zero timeout below makes WaitOne a poll, so this loop does
                    // the waiting.
                    Thread.Sleep(10);

                    if(mutex.WaitOne(0, false))
                    {
                        sw = new StreamWriter(strFilePath, true, System.Text.Encoding.GetEncoding("utf-8"));

                        // Line layout is timestamp, " : ", log type, code in parentheses, then
                        // message, for example "<yyyy/MM/dd HH:mm:ss> : ERROR (7) text".
                        string strMsg = string.Format("{0} : {1} ({2}) {3}"
                            ,System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")
                            ,strLogType
                            ,nLogCode
                            ,message);

                        //write log file
                        sw.WriteLine(strMsg);

                        break;
                    }
                }
            }
            catch
            {}
            finally
            {
                if(sw != null)
                {
                    sw.Close();
                }

                if(mutex != null)
                {
                    try
                    {
                        // When every try failed, the mutex isn't owned and ReleaseMutex throws.
                        // This catch absorbs that so Close still runs.
                        mutex.ReleaseMutex();
                    }
                    catch
                    {
                        //it failed...
                    }
                    mutex.Close();
                }
            }
        }

        
        //########################################
        private static void DeleteLogFileDaysAgo(string strFolderPath)
        {
            Mutex mutex = null; //multi-thread...

            // update 20070126
            if (!bDeleteFile)
                return;

            
            try
            {
                string[] strFileNames = Directory.GetFiles(strFolderPath, "*.log");

                DateTime dtToday = System.DateTime.Now.Date;

                mutex = new Mutex(false, MUTEX_NAME);

                // Any exception, such as a locked file, ends the whole pass and leaves the
                // remaining files in place.
                foreach (string strFileName in strFileNames)
                {
                    FileInfo info = new FileInfo(strFileName);
                    // Age comes from the file's creation date, not the date in its name. For a
                    // file created on the 5th with today the 15th, Days is 10: a 10-day setting
                    // deletes it and an 11-day setting keeps it.
                    DateTime dtCreateTime = info.CreationTime.Date;

                    TimeSpan diffDate = dtToday - dtCreateTime;

                    if (diffDate.Days >= nDeleteDaysAgo)
                    {
                        // Up to 11 polls (0 through 10) of 10 ms each; if the mutex stays busy,
                        // the file is kept until the next purge.
                        for (Int32 nRetryLoop = 0; nRetryLoop <= 10; nRetryLoop++)
                        {
                            Thread.Sleep(10);

                            if (mutex.WaitOne(0, false))
                            {
                                try
                                {
                                    File.Delete(strFileName);
                                }
                                finally
                                {
                                    // Released after each file, so writers waiting in WriteLog can
                                    // get in between deletions.
                                    mutex.ReleaseMutex();
                                }

                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (mutex != null)
                {
                    mutex.Close();
                }
            }
        }

        /// <summary>
        /// Returns the all-users Documents folder, asking the shell to create it when missing.
        /// </summary>
        public static string GetCommonDocumentsFolder()
        {
            StringBuilder szPath = new StringBuilder(256);
            LogManage.SHGetFolderPath(IntPtr.Zero
                                        , LogManage.CSIDL_COMMON_DOCUMENTS + LogManage.CSIDL_FLAG_CREATE
                                        , IntPtr.Zero
                                        , 0
                                        , szPath);
            return szPath.ToString();
        }

        public static void WriteErrorLog(Int32 nJobCode, Object message)
        {
            LogManage.WriteLog(message, nJobCode, "ERROR");
        }

        public static void WriteInfoLog(Int32 nJobCode, Object message)
        {
            LogManage.WriteLog(message, nJobCode, "INFO");
        }

        /// <summary>
        /// Registering an event source usually needs administrative rights; failures are swallowed
        /// so the ompServiceCtrl constructor carries on.
        /// </summary>
        public static void CreateEventLogSource()
        {
            try
            {
                if (!System.Diagnostics.EventLog.SourceExists(CommonUtility.LK_114_ManagerPort))
                {
                    System.Diagnostics.EventLog.CreateEventSource(CommonUtility.LK_114_ManagerPort
                                                                , CommonUtility.LK_114_ManagerPort);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Writes to the Application log of the local machine (".") under the source name from
        /// CommonUtility; any failure is swallowed.
        /// </summary>
        public static void WriteToEventLog(string sMessage
                                            , System.Diagnostics.EventLogEntryType sLogEntryType)
        {
            try
            {
                using (System.Diagnostics.EventLog evLog = new System.Diagnostics.EventLog())
                {
                    evLog.MachineName = ".";
                    evLog.Log = "Application";
                    evLog.Source = CommonUtility.LK_114_ManagerPort;
                    evLog.WriteEntry(sMessage, sLogEntryType);
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
