/*
 * Runs one instance at a time, using a named mutex. It sets the UI culture from a stored language
 * value. It then either changes the port for the printer named on the command line or shows the
 * setup wizard, and returns the exit code.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using velteDor.Util;
using velteDor.Panel;

namespace velteDor
{
    static class Program
    {
        /// <summary>
        /// A static field keeps the mutex referenced until Main ends.
        /// </summary>
        static Mutex mutexObject = null;

        [STAThread]
        static int Main(string[] args)
        {
            int nRet = 0;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                mutexObject = new Mutex(false, UtilDef.AppCommonMutexInstanceName);
            }
            catch
            {
                // If the named mutex cannot be created, the program exits with -1 before showing
                // any UI.
                return -1;
            }

            // A zero timeout tests ownership without blocking. If another instance holds the
            // mutex, this one closes its handle and returns 0.
            if (mutexObject.WaitOne(0, false))
            {
                // Set language.
                string strLanguage = StdUtil.GetRegistryValueLanguage();
                try
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(strLanguage);
                }
                catch
                {
                    // An empty or unknown language name falls back to the invariant culture.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("");
                }
                
                // Get command arguments.
                bool isPortChange = false;
                string printerName = string.Empty;

                // Only exactly two arguments, FUNC_PORTCHANGE followed by a non-empty printer
                // name, select the port change. Any other input opens the wizard.
                if (args != null && args.Length == 2)
                {
                    if (args[0] == UtilDef.FUNC_PORTCHANGE && !String.IsNullOrEmpty(args[1]))
                    {
                        isPortChange = true;
                        printerName = args[1];
                    }
                }

                if (isPortChange)
                {
                    // Change port.
                    WzdPanel1 wzdPanelPortChange = new WzdPanel1();
                    nRet = wzdPanelPortChange.FuncPortChange(printerName);
                }
                else
                {
                    Application.Run(new WizardMonSetup());
                }

                // The mutex is released only in the branch that acquired it.
                mutexObject.ReleaseMutex();
            }
            else
            {
                mutexObject.Close();
            }

            return nRet;
        }
    }
}
