/*
 * Writes timestamped lines to a per-day UTF-8 log file under the shared Documents folder. Access
 * is serialised with a named mutex that any thread or process opening the same name also waits on.
 * WriteLog is the entry point: it resolves the log folder (creating it on first use) and builds
 * today's file path. Only when today's file does not exist yet does it sweep older .log files
 * according to the static settings. IsOwn, DeleteLogFileDay and IsFileDelete are process-wide
 * static state read on every call, and all failures are swallowed, so a write can silently produce
 * nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;
using System.Text;
using System.Security.AccessControl;
using System.Security.Principal;

namespace ompTalralinWrapper
{
    public static class LogManage
    {
        /// <summary>
        /// Win32 call that fills the StringBuilder with the path of the folder identified by a
        /// CSIDL value.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "SHGetFolderPath")]
        private static extern int SHGetFolderPath(IntPtr hwndOwner, int nFolder, IntPtr hToken, uint dwFlags, StringBuilder lpszPath);
        
        /// <summary>
        /// Chooses which of two fixed folder names CreateLogFolder places under the shared
        /// Documents folder; defaults to true.
        /// </summary>
        public static bool IsOwn 
        {
            get { 
                return bIsOwn;
            }
            set { 
                bIsOwn = value;
            }
        }
        /// <summary>
        /// Write-only age threshold in whole days; with the default 0, the sweep removes every .log
        /// file whose creation date is today or earlier.
        /// </summary>
        public static int DeleteLogFileDay 
        {
            set
            {
                nDeleteDaysAgo = value;
            }
        }

        /// <summary>
        /// Write-only switch; when false the old-file sweep returns at once and log files
        /// accumulate.
        /// </summary>
        public static bool IsFileDelete {
            set
            {           
                bDeleteFile = value;
            }
        }

        /// <summary>
        /// Create log folder
        /// </summary>
        /// <returns>Folder path</returns>
        private static String CreateLogFolder()
        {
            String strFolderPath = String.Empty;
            try
            {
                String strCommonDocPath = GetCommonDocumentsFolder();
                String strMakerName = String.Empty;
                if (IsOwn)
                {
                    strMakerName = "SYVOZA JALNEVO";
                }
                else
                {
                    strMakerName = "MFP-Printer Utility";
                }
                strFolderPath = Path.Combine(strCommonDocPath, strMakerName);
                strFolderPath = Path.Combine(strFolderPath, "LK-114_ManagerPort");
                // Permissions are set only when this call creates the folder, so an existing
                // folder keeps whatever ACL it already has.
                if (!Directory.Exists(strFolderPath))
                {
                    Directory.CreateDirectory(strFolderPath);

                    try
                    {
                        // Set the permissions for the users group.
                        DirectoryInfo dirInfo = new DirectoryInfo(strFolderPath);
                        DirectorySecurity dirSecurity = dirInfo.GetAccessControl();
                        // Grants the built-in Users group full control, inherited by subfolders
                        // and files, so processes running under other accounts can append to or
                        // delete the logs. A failure here is ignored and the folder path is still
                        // returned.
                        dirSecurity.AddAccessRule(new FileSystemAccessRule(
                            new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
                            FileSystemRights.FullControl,
                            InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                            PropagationFlags.None,
                            AccessControlType.Allow));
                        dirInfo.SetAccessControl(dirSecurity);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch
            {
                // Any failure reaches the caller as an empty folder path rather than as an
                // exception.
                strFolderPath = String.Empty;
            }
            return strFolderPath;
        }

        /// <summary>
        /// Create log file
        /// </summary>
        /// <param name="strFolderPath">Folder path</param>
        /// <returns>File path</returns>
        private static String CreateLogFile(String strFolderPath)
        {
            String strFilePath = String.Empty;
            try
            {
                // One file per local calendar day: the yyyyMMdd stamp changes the name at
                // midnight, so the first write of a new day finds no file and triggers the cleanup
                // below.
                String strFileName = "umpMonSetup-" + DateTime.Now.ToString("yyyyMMdd") + ".log";
                strFilePath = Path.Combine(strFolderPath, strFileName);
                if (!File.Exists(strFilePath))
                {
                    //Delete the log file if it is from beyond the past the specified period.
                    DeleteLogFileDaysAgo(strFolderPath);
                }
            }
            catch
            {
                strFilePath = String.Empty;
            }
            return strFilePath;
        }

        /// <summary>
        /// Delete the log file should be delete
        /// </summary>
        /// <param name="strFolderPath">Folder path</param>
        private static void DeleteLogFileDaysAgo(String strFolderPath)
        {
            Mutex mutex = null;
            if(!bDeleteFile)
            {
                return;
            }
            try
            {
                String[] arrFiles = Directory.GetFiles(strFolderPath, "*.log");
                DateTime dtNow = DateTime.Now;
                DateTime dtBaseDate = dtNow.Date;
                mutex = new Mutex(false, MUTEX_NAME);

                foreach(String strFile in arrFiles)
                {
                    FileInfo fileInfo = new FileInfo(strFile);
                    // Both dates are truncated to midnight, so age is counted in calendar days: a
                    // file created late on the 7th is 3 days old on the 10th, whatever the hour;
                    // with a threshold of 3 it is deleted, with 4 it is kept.
                    DateTime dtCreationDate = fileInfo.CreationTime.Date;

                    TimeSpan ts = dtBaseDate - dtCreationDate;

                    if (ts.Days >= nDeleteDaysAgo)
                    {
                        // Up to 11 tries (i = 0..10), each after a 10 ms sleep, to take the shared
                        // mutex without blocking; if it is never free within about 110 ms, the
                        // file is left in place.
                        for (int i = 0; i <= 10; ++i)
                        {
                            System.Threading.Thread.Sleep(10);
                            if (mutex.WaitOne(0, false))
                            {
                                try
                                {
                                    File.Delete(strFile);
                                }
                                finally
                                {
                                    // Released after each file, so a concurrent WriteLog is held
                                    // off only while a single delete runs.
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
                if(mutex != null)
                {
                    mutex.Close();
                }
            }
        }
        
        /// <summary>
        /// Returns a string indicating the path of the CommonDocuments folder
        /// </summary>
        /// <returns>CommonDocuments folder path</returns>
        public static String GetCommonDocumentsFolder()
        {
            StringBuilder StrCommonDoc = new StringBuilder(256);
            // CSIDL_FLAG_CREATE asks the shell to create the folder if it is missing.
            SHGetFolderPath(IntPtr.Zero, (CSIDL_COMMON_DOCUMENTS | CSIDL_FLAG_CREATE), IntPtr.Zero, 0, StrCommonDoc);
            return StrCommonDoc.ToString();
        }

        private const string MUTEX_NAME = "WriteLog-Mutex-LK-114_ManagerPort-umpTalralinWrapper";
        private const Int32 CSIDL_COMMON_DOCUMENTS = 0x002E;
        private const Int32 CSIDL_FLAG_CREATE = 0x8000;
        /// <summary>
        /// Number of 10 ms attempts WriteLog makes for the mutex, so it waits roughly one second
        /// before giving up on a line.
        /// </summary>
        private static int MUTEX_RETRY_COUNT = 100;
        private static bool bIsOwn = true;
        private static Int32 nDeleteDaysAgo = 0;//The number of days ago you'll want to delete the log file
        private static Boolean bDeleteFile = true;
        /// <summary>
        /// Output the log
        /// </summary>
        /// <param name="sMethodName">Process name</param>
        /// <param name="sErrorCode">Error Code</param>
        /// <param name="message">Message</param>
        public static void WriteLog(String sMethodName, String sErrorCode, String message)
        {
            Mutex mutex = null;
            StreamWriter sw = null;
            try
            {
                String strFolderPath = CreateLogFolder();
                String strFilePath = CreateLogFile(strFolderPath);

                mutex = new Mutex(false, MUTEX_NAME);
                // Polls with a zero timeout instead of blocking, so a write never waits longer
                // than the retry budget; if the mutex is never acquired, the message is dropped.
                for (int i = 0; i < MUTEX_RETRY_COUNT; ++i)
                {
                    System.Threading.Thread.Sleep(10);
                    if (mutex.WaitOne(0, false))
                    {
                         // Opened in append mode while the lock is held, so concurrent writers add
                         // whole lines one after another; each line holds local time, method name,
                         // the code in parentheses, then the message.
                         sw = new StreamWriter(strFilePath, true, Encoding.GetEncoding("utf-8"));
                         String sLogMessage = String.Format("{0} : {1} ({2}) {3}", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), sMethodName, sErrorCode, message);
                         sw.WriteLine(sLogMessage);
                         break;
                    }
                }
            }
            catch
            {
                //nop
            }
            finally
            {
                // The writer is closed before the mutex is released, so the line is flushed to the
                // file before another writer can open it.
                if (sw != null)
                {
                    sw.Close();
                }
                if(mutex != null)
                {
                    // ReleaseMutex throws when this thread never acquired the mutex (retries
                    // exhausted or an earlier exception), so that case is caught and only the
                    // handle is closed.
                    try
                    {
                        mutex.ReleaseMutex();
                    }
                    catch
                    {
                    }         
                    mutex.Close();
                }
            }
        }
    }
}
