/*
 * Appends comma-separated log lines to one text file whose path is kept in shared static state.
 * WriteLog builds each line from the caller's procedure name, a local timestamp from
 * GetCurrentTime, a result and detail text. It then passes the line to WriteLogTofile, which
 * creates the file if it is missing and appends the line as UTF-8. Each step swallows its own
 * exceptions, so a logging failure never reaches the caller and that line is simply lost.
 */
using System;
using System.IO;
using System.Text;

namespace OmpMonSetCL
{
    class LogManager
    {
        /// <summary>
        /// ログ格納格納フォルダ　フルパス
        /// </summary>
        private static string m_sFilePath = "\\umpMonSetup.log";

        /// <summary>
        /// Every caller shares this one static path, so setting it redirects all later WriteLog
        /// calls; lines already written stay in the old file.
        /// </summary>
        public static string FilePath
        {
            get
            {
                return m_sFilePath;
            }
            set
            {
                m_sFilePath = value;
            }
        }

        /// <summary>
        /// ログ出力用フラグ
        /// </summary>
        private static bool m_bWriteFlag = true;


        /// <summary>
        /// ログ出力メソッド
        /// </summary>
        /// <param name="sProc">呼び出し先の関数名</param>
        /// <param name="sResult">処理結果</param>
        /// <param name="sInfo">処理結果内容</param>
        public static void WriteLog(string sProc, string sResult, string sInfo)
        {
            try
            {
                // While the flag is false, this returns before any formatting or file access
                // happens.
                if (m_bWriteFlag == false) return;

                string sLogLine ="";
                string sNow = GetCurrentTime();

                // The timestamp itself contains a comma, so a normal line has five fields:
                // procedure, date, time, result, info.
                sLogLine = sProc + "," + sNow + "," + sResult + "," + sInfo;

                WriteLogTofile(sLogLine);
            }
            catch (Exception)
            {

            }
        }

        private static void WriteLogTofile(string sLogLine)
        {
            FileStream fs = null;

            try
            {
                byte[] bufLog = null;

                // ログファイルが無い場合は作成する
                if (File.Exists(m_sFilePath) == false)
                {
                    // File.Create returns an open stream, so it is closed at once so that the
                    // FileStream below can reopen the file.
                    fs = File.Create(m_sFilePath);
                    fs.Close();
                    fs.Dispose();
                }

                fs = new FileStream(m_sFilePath, FileMode.Open, FileAccess.Write);
                sLogLine += "\r\n";

                bufLog = Encoding.UTF8.GetBytes(sLogLine);

                // Seeking to the end makes each write append to the file rather than overwrite its
                // start.
                fs.Seek(0, SeekOrigin.End);
                fs.Write(bufLog, 0, bufLog.Length);

                fs.Close();
                fs.Dispose();
            }
            catch (Exception)
            {
                if (null != fs)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
        }

        private static string GetCurrentTime()
        {
            try
            {
                string _strNow = "";
                DateTime _dtNow = DateTime.Now;
                // Each part is zero-padded; for example, 9 h 5 min 3 s 7 ms gives "09:05:03:007".
                _strNow = string.Format("{0:d4}/{1:d2}/{2:d2},{3:d2}:{4:d2}:{5:d2}:{6:d3}", _dtNow.Year, _dtNow.Month, _dtNow.Day, _dtNow.Hour, _dtNow.Minute, _dtNow.Second, _dtNow.Millisecond);

                return _strNow;
            }
            catch (Exception)
            {
                // With an empty time field, that log line has one comma fewer than a normal line.
                return string.Empty;
            }
        }
    }
}
