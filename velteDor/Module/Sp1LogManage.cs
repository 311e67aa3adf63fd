/*
 * Appends timestamped, comma-separated log lines to a single file that all callers share through
 * static state. WriteLog checks m_bWriteFlag and joins the procedure name, the current local time,
 * the result and the detail text. It then hands the line to WriteLogTofile, which creates the file
 * if needed and appends the line as UTF-8. File errors are rethrown to the caller.
 */
using System;
using System.Reflection;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace velteDor.Module
{
    /// <summary>
    /// Spライブラリのコンポーネント用のログ出力を行うモジュールです（Commonコンポーネントを除く）。
    /// </summary>
    public class Sp1LogManage
    {
        /// <summary>
        /// ログファイルのファイルパスを設定、取得します。
        /// </summary>
        public static String FilePath
        {
            // The getter and setter share m_sFilePath with WriteLogTofile, so setting FilePath
            // redirects all later output. The default, a backslash followed by umpMonSetup.log,
            // resolves against the root of the current drive on Windows.
            get
            {
                return Sp1LogManage.m_sFilePath;
            }

            set
            {
                Sp1LogManage.m_sFilePath = value;
            }
        }

        /// <summary>
        /// ログを出力します。
        /// </summary>
        /// <param name="sProc">実行プロセス名</param>
        /// <param name="sResult">実行結果</param>
        /// <param name="sInfo">ログ情報</param>
        public static void WriteLog(String sProc, String sResult, String sInfo)
        {
            try
            {
                // ログ出力必要なければリターン
                if (!m_bWriteFlag)
                {
                    // With logging off, no string is formatted and no file is touched.
                    return;
                }

                // ログ出力文字列の生成
                String sLogLine = "";
                System.String sCurrentTime = GetCurrentTime();
				// The time string has a comma between date and clock, so a line has at least five
				// comma-separated fields, as in Read,date,time,code,message; commas inside sInfo
				// add more fields.
				sLogLine = sProc + "," + sCurrentTime + "," + sResult + "," + sInfo;

                // ログへ出力処理
                WriteLogTofile(sLogLine);
            }
            catch (Exception eE)
            {
                throw eE;
            }
        }

        /// <summary>
        /// ログをファイルへ出力します。
        /// </summary>
        /// <param name="sLogLine">ログ文字列</param>
        private static void WriteLogTofile(String sLogLine)
        {
            System.IO.FileStream fs = null;

            try
            {
                byte[] wByteLogLine = null;

                // ログファイルが存在しない場合、作成する
                if (!System.IO.File.Exists(m_sFilePath))
                {
                    // File.Create returns an open stream, which is closed at once so that the
                    // FileStream opened next can take the file.
                    fs = System.IO.File.Create(m_sFilePath);
                    fs.Close();
                    fs.Dispose();
                }

                // ログファイルのストリーム作成
				fs = new System.IO.FileStream(m_sFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Write);

                // ログへ出力処理
                sLogLine = sLogLine + "\r\n";
				// FileMode.Open starts at offset zero, so the seek to the end below is what makes
				// each write an append instead of overwriting the first bytes. GetBytes adds no
				// byte order mark.
				wByteLogLine = System.Text.Encoding.UTF8.GetBytes(sLogLine);

                // 指定位置（終端）へのシーク
                fs.Seek(0, System.IO.SeekOrigin.End);

                // ログ書き込み
                fs.Write(wByteLogLine, 0, wByteLogLine.Length);

                // ログファイルストリーム終了
                fs.Close();
                fs.Dispose();
            }
            catch (Exception eE)
            {
                // fs is null only if the failure came before any stream was opened; otherwise the
                // stream is released before the exception is rethrown.
                if (fs != null)
                {
                    // 保険
                    fs.Close();
                    fs.Dispose();
                }

                throw eE;
            }
        }

        /// <summary>
        /// 現在時刻の取得
        /// </summary>
        /// <returns></returns>
        private static System.String GetCurrentTime()
        {
            try
            {
                // Every field is zero-padded, so month 3 becomes 03 and millisecond 7 becomes 007,
                // and a colon, not a dot, separates the seconds from the milliseconds.
                System.String sDate = "";

                // 時刻の取得
                System.DateTime wCrntTime = System.DateTime.Now;

                //日付・時刻を4桁に統一した形式に変換
                sDate = String.Format("{0:d4}/{1:d2}/{2:d2},{3:d2}:{4:d2}:{5:d2}:{6:d3}",
                    wCrntTime.Year,			//年
                    wCrntTime.Month,		//月
                    wCrntTime.Day,			//日
                    wCrntTime.Hour,			//時
                    wCrntTime.Minute,		//分
                    wCrntTime.Second,		//秒
                    wCrntTime.Millisecond);	//ミリ秒


                return sDate;
            }
            catch (Exception eE)
            {
                throw eE;
            }
        }

        // ログファイルのパス
        private static String m_sFilePath = "\\umpMonSetup.log";
        // ログを出力するかどうか判定する
        private static bool m_bWriteFlag = true;
    }
}
