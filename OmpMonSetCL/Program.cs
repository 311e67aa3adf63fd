/*
 * Starts the application as a single instance guarded by a named mutex and sets the UI culture
 * from the language stored in the registry. It then either runs the port change for a given path
 * or shows MainForm. The exit code is the port change result after a port change, and 0 after
 * MainForm or when another instance already runs. It is -1 if the mutex cannot be created.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using velteDor.Util;

namespace OmpMonSetCL
{
    static class Program
    {
        private static Mutex mutexObject;

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static int  Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            int iRetVal = 0;

            // 今からビジュアル スタイルを使うことをアプリケーションで有効にする。
            Application.EnableVisualStyles();
            // フォームのコントロールのテキストを表示するとき、互換性に優先し GDI を既定として使用するかどうかを示す値を設定。
            Application.SetCompatibleTextRenderingDefault(false);

            // ミューテックスの生成を試みる
            try
            {
                // The mutex starts unowned; WaitOne(0) below takes it without waiting, or fails at
                // once if another instance holds it.
                mutexObject = new Mutex(false, UtilDef.AppCommonMutexInstanceName);
            }
            catch (Exception)
            {
                return -1;
            }

            // 新たにミューテックスが生成された場合
            if (mutexObject.WaitOne(0, false))
            {
                // The culture is set before any form is created, so the forms load their resources
                // in that language. An unknown name falls back to the invariant culture.
                string sLang = StdUtil.GetRegistryValueLanguage();
                try
                {
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(sLang);
                }
                catch (Exception)
                {
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("");
                }

                bool bPortChange = false;
                String strPath = String.Empty;


                // Port change mode needs exactly two arguments: the UtilDef.FUNC_PORTCHANGE marker
                // and a non-empty path.
                if ((args != null && args.Length == 2) && (args[0] == UtilDef.FUNC_PORTCHANGE && !String.IsNullOrEmpty(args[1])))
                {
                    bPortChange = true;
                    strPath = args[1];
                }

                if (bPortChange)
                {
                    PrinterPortSelectionForm frm = new PrinterPortSelectionForm();
                    // No message loop is started here. FuncPortChange runs on this thread, and its
                    // return value becomes the exit code.
                    iRetVal = frm.FuncPortChange(strPath);
                }
                else
                {
                    Application.Run(new MainForm());
                }
                //処理が終わったらミューテックスを開放する
                mutexObject.ReleaseMutex();
            }
            else    //アプリケーションが起動済みの場合
            {
                // Another instance holds the mutex, so this one closes its handle and exits with
                // 0.
                mutexObject.Close();
            }
            return iRetVal;
        }
    }
}
