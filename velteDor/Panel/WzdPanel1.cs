/*
 * Shows the local printers and their ports in a grid on a wizard page, lets the user choose a new
 * port for each printer from a combo list, and applies the changes through the Windows spooler
 * API. InitializePanel, run from Load and from UpdatePanel, builds a PrinterItem list with
 * CreateDataSource, gets the combo choices from GetPortInfo, and binds both to dataGridPrinter.
 * Each PrinterItem keeps its starting port, so SettingPort, run when the wizard moves on, can tell
 * which rows changed; it checks administrator rights and calls SetMoniterToPrinter, which reads a
 * printer's level-2 data, swaps the port name and writes it back. FuncPortChange does the same
 * without the grid, moving printers whose names contain a keyword onto
 * UtilDef.LK114MANAGERPORT_PORTNAME. Every method stores a step code in StdUtil.ApplicationCode,
 * which its catch blocks extend and its log lines report.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using velteDor.Module;
using velteDor.Properties;
using velteDor.Util;

namespace velteDor.Panel
{
    public partial class WzdPanel1 : UserControl, IWizardMonSetup
    {
        /// <summary>
        /// WindowsＡＰＩで使用される列挙
        /// </summary>
        [Flags]
        private enum PrinterEnumFlags
        {
            /// プリンタの種類 既定のプリンタ
            PRINTER_ENUM_DEFAULT = 0x00000001,
            /// プリンタの種類 ローカルプリンタ
            PRINTER_ENUM_LOCAL = 0x00000002,
            /// プリンタの種類 接続済みプリンタ
            PRINTER_ENUM_CONNECTIONS = 0x00000004,
            /// <summary>
            /// Has the same value, 0x4, as PRINTER_ENUM_CONNECTIONS, so both names denote one bit
            /// and a flag test cannot tell them apart.
            /// </summary>
            PRINTER_ENUM_FAVORITE = 0x00000004,
            PRINTER_ENUM_NAME = 0x00000008,
            PRINTER_ENUM_REMOTE = 0x00000010,
            PRINTER_ENUM_SHARED = 0x00000020,
            PRINTER_ENUM_NETWORK = 0x00000040,
            PRINTER_ENUM_EXPAND = 0x00004000,
            PRINTER_ENUM_CONTAINER = 0x00008000,
            /// <summary>
            /// Covers exactly the eight bits of PRINTER_ENUM_ICON1 (0x00010000) through
            /// PRINTER_ENUM_ICON8 (0x00800000), so masking with it isolates whichever icon flag is
            /// set.
            /// </summary>
            PRINTER_ENUM_ICONMASK = 0x00ff0000,
            PRINTER_ENUM_ICON1 = 0x00010000,
            PRINTER_ENUM_ICON2 = 0x00020000,
            PRINTER_ENUM_ICON3 = 0x00040000,
            PRINTER_ENUM_ICON4 = 0x00080000,
            PRINTER_ENUM_ICON5 = 0x00100000,
            PRINTER_ENUM_ICON6 = 0x00200000,
            PRINTER_ENUM_ICON7 = 0x00400000,
            PRINTER_ENUM_ICON8 = 0x00800000,
            /// <summary>
            /// Only PRINTER_ENUM_LOCAL is passed to EnumPrinters in this class; the other members
            /// are declared but not used here.
            /// </summary>
            PRINTER_ENUM_HIDE = 0x01000000
        };

        /// <summary>
        /// プリンタ名とポート名の組み合わせ情報クラス
        /// </summary>
        public class PrinterItem
        {
            /// <summary>
            /// Printer name as returned by EnumPrinters; it is bound to the read-only first grid
            /// column.
            /// </summary>
            private string _name;
            /// <summary>
            /// Current port. The combo column writes the user's choice here through its "PortName"
            /// DataPropertyName binding, so this value changes as the grid is edited.
            /// </summary>
            private string _port;
            /// <summary>
            /// Port the printer had when the list was built. Nothing in this class writes it after
            /// construction, so comparing it with _port shows whether the user changed the row.
            /// </summary>
            private string _portDef;

            /// <summary>
            /// クラスコンストラクタ
            /// </summary>
            /// <param name="sName">プリンタ名</param>
            /// <param name="sPort">ポート名</param>
            public PrinterItem(string sName, string sPort)
            {
                // Both port fields start from the same value, so a fresh item never counts as
                // changed in SettingPort.
                _name = sName;
                _port = sPort;
                _portDef = sPort;
            }

            /// <summary>プリンタ名</summary>
            public string PrinterName
            {
                // Read by the grid for column "PrinterName" and by SetMoniterToPrinter callers as
                // the printer to open with OpenPrinter.
                get { return _name; }
                set { _name = value; }
            }

            /// <summary>ポート名</summary>
            public string PortName
            {
                // Bound to the combo column; SettingPort compares this against DefultePortName for
                // each row.
                get { return _port; }
                set { _port = value; }
            }

            /// <summary>初期ポート名</summary>
            public string DefultePortName
            {
                // Exposed as a public property but left out of the grid, because InitializePanel
                // turns AutoGenerateColumns off before binding.
                get { return _portDef; }
                set { _portDef = value; }
            }
        }

        /// <summary>DML_OUT用引数名</summary>
        private const int DM_OUT_BUFFER = 0x00000002;

        /// <summary>DML_IN用引数名</summary>
        private const int DM_IN_PROMPT = 0x00000004;

        /// <summary>RIGHTS用引数名</summary>
        private const int STANDARD_RIGHTS_REQUIRED = 0x000F0000;

        /// <summary>アクセス権限 PRINTER_ACCESS_ADMINISTER</summary>
        private const int PRINTER_ACCESS_ADMINISTER = 0x00000004;

        /// <summary>アクセス権限 PRINTER_ACCESS_USE</summary>
        private const int PRINTER_ACCESS_USE = 0x00000008;

        /// <summary>アクセス権限 PRINTER_ALL_ACCESS</summary>
        private const int PRINTER_ALL_ACCESS =
          (STANDARD_RIGHTS_REQUIRED | PRINTER_ACCESS_ADMINISTER | PRINTER_ACCESS_USE);

        /// <summary>PRINTER_STATUS_OFFLINE</summary>
        private const int PRINTER_STATUS_OFFLINE = 0x00000080;

        /// <summary>PRINTER_CONTROL_PAUSE</summary>
        private const Int32 PRINTER_CONTROL_PAUSE = 1;
        /// <summary>PRINTER_CONTROL_RESUME</summary>
        private const Int32 PRINTER_CONTROL_RESUME = 2;
        /// <summary>PRINTER_CONTROL_PURGE</summary>
        private const Int32 PRINTER_CONTROL_PURGE = 3;
        /// <summary>PRINTER_CONTROL_SET_STATUS</summary>
        private const Int32 PRINTER_CONTROL_SET_STATUS = 4;

        /// <summary>ERROR_INSUFFICIENT_BUFFER</summary>
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        /// <summary>データグリッドで使用するプリンタ名称の列名</summary>
        private const string WZP1_LISTNAME_PRINTER = "PrinterName";
        /// <summary>データグリッドで使用するポート名称の列名</summary>
        private const string WZP1_LISTNAME_PORT = "PortName";

        /// <summary>ウィザードのメインフォーム</summary>
        private WizardMonSetup m_fmWzd;

        #region Windows API

        /// <summary>
        /// プリンターのハンドルを取得する
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool OpenPrinter(string pPrinterName, out IntPtr hPrinter, ref PRINTER_DEFAULTS pDefault);

        /// <summary>
        /// ポート情報を列挙する
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool EnumPorts(string pName, int Level, IntPtr pPorts, UInt32 cbBuf, ref UInt32 pcbNeeded, ref UInt32 pcReturned);

        /// <summary>
        /// プリンタ情報を列挙する
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool EnumPrinters(PrinterEnumFlags Flags, string Name, uint Level, IntPtr pPrinterEnum, uint cbBuf, ref uint pcbNeeded, ref uint pcReturned);

        /// <summary>
        /// プリンターハンドル開放
        /// </summary>
        [DllImport("winspool.drv", SetLastError = true)]
        static extern bool ClosePrinter(IntPtr hPrinter);

        /// <summary>
        /// プリンターハンドルの情報を取得する
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "GetPrinterW", SetLastError = true)]
        static extern bool GetPrinter(IntPtr hPrinter, int dwLevel, IntPtr pPrinter, uint cbBuf, ref uint pcbNeeded);

        /// <summary>
        /// プリンターの制御を行う
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool SetPrinter(IntPtr hPrinter, Int32 Level, IntPtr pPrinter, Int32 Command);

        /// <summary>
        /// プリンタジョブのリストを取ってくる
        /// </summary>
        [DllImport("Winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool EnumJobs(IntPtr hPrinter, uint FirstJob, uint NoJobs, uint Level, IntPtr pJob, uint cbBuf, ref uint pcbNeeded, ref uint pcReturned);

        /// <summary>
        /// 特権チェック : 管理者の特権を持っているかどうかを調べる
        /// </summary>
        [DllImport("shell32.dll", SetLastError = true)]
        public static extern bool IsUserAnAdmin();

        /// <summary>
        /// 特権チェック : 管理者の特権を持っているかどうかを調べる（Windows2000用）
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "#680", SetLastError = true)]
        public static extern bool IsUserAnAdmin2K();

        #endregion


        /// <summary>
        /// Panel1のコンストラクタ
        /// </summary>
        /// <param name="fmWzd">呼び出し元のメインフォームのポインタ</param>
        public WzdPanel1(WizardMonSetup fmWzd)
        {
            // Must run before the grid is used, since it creates labelExplanation and
            // dataGridPrinter.
            InitializeComponent();
            // Stores the owning wizard form for this panel.
            m_fmWzd = fmWzd;
        }

        /// <summary>
        /// Skips InitializeComponent, so the grid and label stay null; an instance built this way
        /// can use FuncPortChange, whose path (CreateDataSource, SearchTargetPrinter, ChangePort)
        /// never touches the grid, but not InitializePanel or SettingPort.
        /// </summary>
        public WzdPanel1()
        {

        }

        /// <summary>
        /// Panel1の表示の際に初期化するメソッド
        /// </summary>
        public void UpdatePanel(WzdOpe wzdOpe)
        {
            // Sets the step code first so any log written by InitializePanel starts from this
            // caller's code before InitializePanel overwrites it with its own.
            StdUtil.ApplicationCode = UtilDef.Common_2050000_Panel1_UpdatePanel;
            // The bool result is not checked; on failure the grid keeps whatever it held, and the
            // error has already been logged by InitializePanel.
            InitializePanel();
        }

        /// <summary>
        /// ウィザードの 実行 ボタンが押されたときに呼ばれるメソッド
        /// </summary>
        public bool buttonExecute_Click(WzdOpe wzdOpe)
        {
            // Records the step code for the execute button before any port work.
            StdUtil.ApplicationCode = UtilDef.Common_2010000_Panel1_buttonExecuteClick;
            // Ports are applied only when the wizard operation is WzdNext; any other operation
            // returns true without touching printers.
            if (WzdOpe.WzdNext == wzdOpe)
            {
                //ポート変更
                if (!SettingPort())
                {
                    // Returning false reports to the wizard that applying the ports failed;
                    // SettingPort has already shown a message box.
                    return false;
                }
            }
            // Reached when nothing needed changing, when all changes succeeded, or for operations
            // other than WzdNext.
            return true;
        }

        /// <summary>
        /// ウィザードの 中止 ボタンが押されたときに呼ばれるメソッド
        /// </summary>
        public bool buttonCancel_Click()
        {
            // Cancel needs no cleanup here because no printer is changed until SettingPort runs;
            // only the step code is recorded.
            StdUtil.ApplicationCode = UtilDef.Common_2020000_Panel1_buttonCancelClick;
            return true;
        }

        /// <summary>
        /// ウィザードの システム を終了する ボタンが押されたときに呼ばれるメソッド
        /// </summary>
        public bool buttonSysClose_Click()
        {
            // Like cancel, closing the system leaves printers untouched and just records the step
            // code.
            StdUtil.ApplicationCode = UtilDef.Common_2030000_Panel1_buttonSysCloseClick;
            return true;
        }

        /// <summary>
        /// ウィザードの 完了 ボタンが押されたときに呼ばれるメソッド
        /// </summary>
        public bool buttonCompleted_Click()
        {
            // Completion does no work of its own here; port changes happen on WzdNext in
            // buttonExecute_Click.
            StdUtil.ApplicationCode = UtilDef.Common_2040000_Panel1_buttonCompletedClick;
            return true;
        }

        /// <summary>
        /// 初期化します
        /// </summary>
        /// <returns>結果（OK=true、NG=false）</returns>
        private bool InitializePanel()
        {
            // Every return path below yields true only when both the printer list and the port
            // list were built and both columns were added.
            StdUtil.ApplicationCode = UtilDef.Common_2004000_Panel1_InitializePanel;
            try
            {
                // A new list per call means each Load or UpdatePanel rebuilds the grid from a
                // fresh enumeration instead of reusing stale rows.
                List<PrinterItem> listPrinter = new List<PrinterItem>();
                // データ情報取得
                if (!CreateDataSource(ref listPrinter))
                {
                    // The log carries no message text; the failing cause was already logged inside
                    // CreateDataSource.
                    Sp1LogManage.WriteLog("InitializePanel", StdUtil.GetAppCodeString(), string.Empty);
                    return false;
                }
                // Clearing first keeps a second call (Load and UpdatePanel both call this) from
                // adding the two columns again.
                dataGridPrinter.Columns.Clear();
                // Must be turned off before DataSource is set, or the grid would add its own
                // columns for all three PrinterItem properties, including DefultePortName.
                dataGridPrinter.AutoGenerateColumns = false;
                // Lets the grid resize to its content; the column width below is still computed
                // from the width it has at this point.
                dataGridPrinter.AutoSize = true;
                // Binding to the PrinterItem list is what lets SettingPort cast DataSource back to
                // IList<PrinterItem> later.
                dataGridPrinter.DataSource = listPrinter;
                // Sets the grid's text color to the system window-text color.
                dataGridPrinter.ForeColor = System.Drawing.SystemColors.WindowText;
                
                // カラムサイズ取得と算出
                Int32 iWidthWork = dataGridPrinter.Width;
                // Removes the vertical scroll bar, the row header and 4 extra pixels before
                // splitting; e.g. width 500, scroll bar 17, row headers 41 gives 500-17-41-4 =
                // 438.
                iWidthWork = iWidthWork - SystemInformation.VerticalScrollBarWidth - dataGridPrinter.RowHeadersWidth - 4;
                // Splits the rest evenly, so in the example each of the two columns gets 438 / 2 =
                // 219 pixels.
                iWidthWork = iWidthWork / 2;

                // プリンタ名列目作成
                DataGridViewColumn columnPrinter = new DataGridViewTextBoxColumn();
                // Ties the column to the PrinterItem.PrinterName property through the
                // WZP1_LISTNAME_PRINTER constant.
                columnPrinter.DataPropertyName = WZP1_LISTNAME_PRINTER;
                // The column name comes from the localized resource ListHeader_Text_Printer.
                columnPrinter.Name = Properties.Resources.ListHeader_Text_Printer;
                // The printer name is display-only; only the port column is editable.
                columnPrinter.ReadOnly = true;
                // A frozen column stays in place when the grid scrolls sideways.
                columnPrinter.Frozen = true;
                // Sorting is turned off for the printer name column.
                columnPrinter.SortMode = DataGridViewColumnSortMode.NotSortable;
                // Uses the half-width computed above.
                columnPrinter.Width = iWidthWork;
                // Added first, so it sits at index 0; SettingPort relies on the port column being
                // index 1.
                dataGridPrinter.Columns.Add(columnPrinter);

                // ポート一覧取得
                string[] sAryPortNameList = null;
                // The array must be null going in, because GetPortInfo returns -1 without work for
                // a non-null array.
                int iRet = GetPortInfo(ref sAryPortNameList, listPrinter);
                // GetPortInfo returns -1 on error and otherwise the number of ports EnumPorts
                // reported, so a system with no enumerated ports also ends here with false.
                if (iRet <= 0)
                {
                    // The cause was already logged inside GetPortInfo; this log marks where
                    // initialization stopped.
                    Sp1LogManage.WriteLog("InitializePanel", StdUtil.GetAppCodeString(), string.Empty);
                    return false;
                }

                // ポート列目作成
                DataGridViewComboBoxColumn columnPort = new DataGridViewComboBoxColumn();
                // The combo choices are the sorted merge of enumerated ports and any printer port
                // missing from them; a DataGridViewComboBoxColumn raises its DataError event when
                // a bound value is not among its items, which the merge avoids.
                columnPort.DataSource = sAryPortNameList;
                // Binding to "PortName" makes each selection write back into PrinterItem.PortName,
                // which is what SettingPort later compares.
                columnPort.DataPropertyName = WZP1_LISTNAME_PORT;
                // The column name comes from the localized resource ListHeader_Text_Port.
                columnPort.Name = Properties.Resources.ListHeader_Text_Port;
                // Sorting is turned off for the port column as well.
                columnPort.SortMode = DataGridViewColumnSortMode.NotSortable;
                // Same width as the printer column.
                columnPort.Width = iWidthWork;
                // Added second, so it is column index 1.
                dataGridPrinter.Columns.Add(columnPort);
            }
            catch (OutOfMemoryException eExcept)
            {
                // Appends the out-of-memory code to this method's step code so the log shows both
                // where and what failed.
                StdUtil.ApplicationCode += UtilDef.Common_107_OutOfMemoryException;
                // Logs the exception message under this method's name.
                Sp1LogManage.WriteLog("InitializePanel",
                                      StdUtil.GetAppCodeString(),
                                      eExcept.Message);
                // The grid may be left half-built, for example with only the printer column added.
                return false;
            }
            catch (Exception eExcept)
            {
                // Any other exception, such as one thrown by the grid while binding, gets the
                // general code.
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                // Logs the exception message under this method's name.
                Sp1LogManage.WriteLog("InitializePanel",
                                      StdUtil.GetAppCodeString(),
                                      eExcept.Message);
                // Returns false so callers know the grid could not be built.
                return false;
            }
            // Reached only after both columns were added.
            return true;
        }

        /// <summary>
        /// プリンタとポートのデータ作成
        /// </summary>
        /// <returns>結果（OK=true、NG=false）</returns>
        private bool CreateDataSource(ref List<PrinterItem> listPrinter)
        {
            // Filled from the unmanaged buffer after the second EnumPrinters call.
            PRINTER_INFO_2[] infoReceiveArr = null;
            // Set by the first EnumPrinters call to the buffer size in bytes the second call
            // needs.
            uint uNeeded = 0;
            // Receives the number of PRINTER_INFO_2 records written by the second call.
            uint uNumberOfPrinters = 0;
            // Holds the Win32 error code read after the first call.
            Int32 iError;
            // Starts as IntPtr.Zero so the FreeHGlobal in finally does nothing when no buffer was
            // allocated.
            IntPtr pAddr = IntPtr.Zero;

            // PrinterEnumFlags.PRINTER_ENUM_LOCAL指定
            PrinterEnumFlags flags = PrinterEnumFlags.PRINTER_ENUM_LOCAL;
            // Sets this method's step code, replacing any code set by the caller.
            StdUtil.ApplicationCode = UtilDef.Common_2001000_Panel1_CreateDataSource;

            // The finally block below frees the buffer on every exit from this try, including the
            // early returns.
            try
            {
                // A null list gives false without logging.
                if (listPrinter == null)
                {
                    // Returning here still runs the finally block, which has nothing to free.
                    return false;
                }
                // The caller's list is emptied before enumerating, so a failure later leaves it
                // empty or partly filled rather than unchanged.
                listPrinter.Clear();

                // 一回目の呼び出しは必要なバッファサイズを取得するためにわざとエラーを発生させる
                if (EnumPrinters(flags, null, 2, IntPtr.Zero, 0, ref uNeeded, ref uNumberOfPrinters))
                {
                    // エラーが起こらないと失敗
                    Sp1LogManage.WriteLog("SetListPrinter",
                                          "FALSE" + StdUtil.GetAppCodeString(),
                                          "EnumPrinters");
                    // Any success on the zero-sized call, whatever its cause, makes the whole
                    // method return false.
                    return false;
                }
                
                // エラーコードを取得
                iError = Marshal.GetLastWin32Error();

                // Any other error code skips the second call, and the method then returns true
                // with an empty list.
                if (iError == ERROR_INSUFFICIENT_BUFFER)
                {
                    // The buffer holds the PRINTER_INFO_2 records back to back followed by the
                    // strings they point to; the loop reads record i at pAddr + i *
                    // Marshal.SizeOf(PRINTER_INFO_2), e.g. three printers are read at offsets 0,
                    // size and 2*size, and PtrToStructure copies each string into managed memory
                    // so the list stays valid after finally frees the buffer.
                    pAddr = Marshal.AllocHGlobal((int)uNeeded);
                    // バッファの指すアドレスに情報を取得する
                    if (EnumPrinters(flags, null, 2, pAddr, uNeeded, ref uNeeded, ref uNumberOfPrinters))
                    {
                        //受信用の構造体を準備
                        infoReceiveArr = new PRINTER_INFO_2[uNumberOfPrinters];
                        // 戻りログポインター
                        Int64 retLogAddr = pAddr.ToInt64();
                        // 構造体のデータ型を取得する
                        System.Type typeLog = infoReceiveArr.GetType().GetElementType();
                        // 返却されたデータ分ループ
                        for (Int32 i = 0; i < uNumberOfPrinters; i++)
                        {
                            // 指定した型のデータを
                            // アンマネージドメモリブロックから
                            // マネージオブジェクトにマーシャルして返す
                            infoReceiveArr[i] = (PRINTER_INFO_2)Marshal.PtrToStructure(new IntPtr(retLogAddr), typeLog);
                            // 戻りログポインターを更新します
                            retLogAddr = retLogAddr + Marshal.SizeOf(typeLog);
                            // データを格納する
                            listPrinter.Add(new PrinterItem(infoReceiveArr[i].pPrinterName, infoReceiveArr[i].pPortName));
                        }
                    }
                    else
                    {
                        // A failing second call returns false without logging; finally still frees
                        // the buffer.
                        return false;
                    }
                    // Reads the last Win32 error after the second call.
                    iError = Marshal.GetLastWin32Error();
                }
            }
            catch (OutOfMemoryException eExcept)
            {
                // Appends the out-of-memory code, which AllocHGlobal can cause for a large
                // uNeeded.
                StdUtil.ApplicationCode += UtilDef.Common_107_OutOfMemoryException;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("CreateDataSource",
                                      StdUtil.GetAppCodeString(),
                                      eExcept.Message);
                // The list may already hold some printers when this is reached.
                return false;
            }
            catch (ArgumentOutOfRangeException eExcept)
            {
                // Caught before ArgumentException because it derives from it; the compiler rejects
                // the reverse order.
                StdUtil.ApplicationCode += UtilDef.Common_103_ArgumentOutOfRangeException;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("CreateDataSource",
                                      StdUtil.GetAppCodeString(),
                                      eExcept.Message);
                // Returns false after logging.
                return false;
            }
            catch (ArgumentException eExcept)
            {
                // Covers the remaining argument errors, for example from the marshaling calls.
                StdUtil.ApplicationCode += UtilDef.Common_101_ArgumentException;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("CreateDataSource",
                                      StdUtil.GetAppCodeString(),
                                      eExcept.Message);
                // Returns false after logging.
                return false;
            }
            catch (Exception eExcept)
            {
                // The general catch gets code Common_199_Exception.
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("CreateDataSource",
                                      StdUtil.GetAppCodeString(),
                                      eExcept.Message);
                // Returns false after logging.
                return false;
            }
            finally
            {
                // 割当ボリュームを開放する
                Marshal.FreeHGlobal(pAddr);
            }
            // True can mean an empty list, when the first call failed with an error other than
            // ERROR_INSUFFICIENT_BUFFER.
            return true;
        }

        /// <summary>
        /// ポート情報を取得します 
        /// </summary>
        /// <param name="sAryPortNameList">ポート情報</param>
        /// <param name="listPrinter">プリンタ情報（ポート情報取得済み）</param>
        /// <returns>正常時はポート情報取得数、異常時は（-1）</returns>
        private Int32 GetPortInfo(ref string[] sAryPortNameList, List<PrinterItem> listPrinter)
        {
            // Receives the marshaled PORT_INFO_2 records from the EnumPorts buffer.
            PORT_INFO_2[] PortInfoArr;
            // Stays null unless the second EnumPorts call succeeds.
            string[] sPortNameArr = null;
            // Set by the first EnumPorts call to the buffer size in bytes the second call needs.
            UInt32 uNeeded = 0;
            // Receives the number of PORT_INFO_2 records; this is also the method's return value.
            UInt32 uCount = 0;
            // Holds the Win32 error code read after the first call.
            Int32 iError;
            // Starts as IntPtr.Zero so the FreeHGlobal in finally does nothing when no buffer was
            // allocated.
            IntPtr pAddr = IntPtr.Zero;
            // Sets this method's step code, replacing any code set by the caller.
            StdUtil.ApplicationCode = UtilDef.Common_2002000_Panel1_GetPortInfo;

            // This check sits outside the try, so nothing is logged; callers must pass null, as
            // InitializePanel does.
            if (sAryPortNameList != null)
            {
                //既に取得済み。（何もしない）
                return -1;
            }

            // The finally block frees the port buffer on every exit from this try.
            try
            {
   
                // 一回目の呼び出しは必要なバッファサイズを取得するためにわざとエラーを発生させる
                if (EnumPorts(null, 2, IntPtr.Zero, 0, ref uNeeded, ref uCount))
                {
                    //返却値はfalseのはずなので呼ばれない
                    return 0;
                }

                // エラーコードを取得
                iError = Marshal.GetLastWin32Error();


                // Any other error skips everything below, leaving sAryPortNameList null and
                // returning the uCount set by the first call.
                if (iError == ERROR_INSUFFICIENT_BUFFER)
                {
                    // バッファを確保します
                    pAddr = Marshal.AllocHGlobal((int)uNeeded);
                    // バッファの指すアドレスに情報を取得する
                    if (EnumPorts(null, 2, pAddr, uNeeded, ref uNeeded, ref uCount))
                    {
                        // 返却された戻りログ数分の配列を作成します
                        sPortNameArr = new string[uCount];
                        // Read with the same stride loop as CreateDataSource: record i at pAddr +
                        // i * Marshal.SizeOf(PORT_INFO_2); only pPortName is kept.
                        PortInfoArr = new PORT_INFO_2[uCount];
                        // 戻りログポインター
                        Int64 retLogAddr = pAddr.ToInt64();
                        // 構造体のデータ型を取得する
                        System.Type typeLog = PortInfoArr.GetType().GetElementType();
                        // 返却されたデータ分ループ
                        for (Int32 i = 0; i < uCount; i++)
                        {
                            // 指定した型のデータを
                            // アンマネージドメモリブロックから
                            // マネージオブジェクトにマーシャルして返す
                            PortInfoArr[i] = (PORT_INFO_2)Marshal.PtrToStructure(new IntPtr(retLogAddr), typeLog);
                            // 戻りログポインターを更新します
                            retLogAddr = retLogAddr + Marshal.SizeOf(typeLog);
                            // 取得したポート名を代入します
                            sPortNameArr[i] = PortInfoArr[i].pPortName;
                        }
                    }
                    // If the second call failed, sPortNameArr is still null, and the foreach or
                    // the Array.Copy below then throws, which one of the catch blocks turns into
                    // -1.
                    iError = Marshal.GetLastWin32Error();

                    //downver.3.0.3.11from
                    List<string> listHasPort = new List<string>();
                    // The list is brand new, so clearing it changes nothing.
                    listHasPort.Clear();
                    // Collects every printer port that EnumPorts did not report, so each printer's
                    // current value is also present in the combo list.
                    for (int i = 0; i < listPrinter.Count; i++)
                    {
                        // Reset for each printer before scanning the enumerated ports.
                        Boolean bFound = false;
                        // Linear scan with case-sensitive string equality over the enumerated
                        // names.
                        foreach (string sPortName in sPortNameArr)
                        {
                            // Compares each enumerated name with this printer's current port.
                            if (sPortName == listPrinter[i].PortName)
                            {
                                // A match means this printer's port is already in the list.
                                bFound = true;
                                // Stops scanning once a match is found.
                                break;
                            }
                        }
                        // Nothing removes repeats, so one missing port used by two printers is
                        // appended twice.
                        if (!bFound)
                            listHasPort.Add(listPrinter[i].PortName);
                    }
                    // E.g. three enumerated ports plus one printer on an unlisted "USB001" gives
                    // an array of 4 entries.
                    sAryPortNameList = new string[uCount + listHasPort.Count];
                    // Copies the enumerated names into the first uCount slots.
                    Array.Copy(sPortNameArr, sAryPortNameList, uCount);
                    for (int i = 0; i < listHasPort.Count; i++)
                    {
                        // Appends the extra printer ports after the enumerated ones; Array.Sort
                        // then orders the whole array.
                        sAryPortNameList[uCount + i] = listHasPort[i];
                    }
                    // ソートします
                    Array.Sort(sAryPortNameList);
                    //downver.3.0.3.11to
                }
                // Counts only the enumerated ports, not the appended ones, so InitializePanel's <=
                // 0 test depends on EnumPorts alone.
                return (int)uCount;
            }
            catch (ArgumentNullException eExcept)
            {
                // Each catch below sets its own code and returns -1, which InitializePanel treats
                // as failure.
                StdUtil.ApplicationCode += UtilDef.Common_102_ArgumentNullException;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("GetPortInfo", StdUtil.GetAppCodeString(), eExcept.Message);
                // Returns -1 after logging.
                return -1;
            }
            catch (RankException eExcept)
            {
                // Same pattern with the rank-exception code.
                StdUtil.ApplicationCode += UtilDef.Common_116_RankException;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("GetPortInfo", StdUtil.GetAppCodeString(), eExcept.Message);
                // Returns -1 after logging.
                return -1;
            }
            catch (InvalidOperationException eExcept)
            {
                // Same pattern with the invalid-operation code.
                StdUtil.ApplicationCode += UtilDef.Common_117_InvalidOperationException;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("GetPortInfo", StdUtil.GetAppCodeString(), eExcept.Message);
                // Returns -1 after logging.
                return -1;
            }
            catch (ArrayTypeMismatchException eExcept)
            {
                // Same pattern with the array-type-mismatch code.
                StdUtil.ApplicationCode += UtilDef.Common_118_ArrayTypeMismatchException;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("GetPortInfo", StdUtil.GetAppCodeString(), eExcept.Message);
                // Returns -1 after logging.
                return -1;
            }
            catch (InvalidCastException eExcept)
            {
                // Same pattern with the invalid-cast code.
                StdUtil.ApplicationCode += UtilDef.Common_119_InvalidCastException;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("GetPortInfo", StdUtil.GetAppCodeString(), eExcept.Message);
                // Returns -1 after logging.
                return -1;
            }
            catch (OutOfMemoryException eExcept)
            {
                // Same pattern with the out-of-memory code.
                StdUtil.ApplicationCode += UtilDef.Common_107_OutOfMemoryException;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("GetPortInfo", StdUtil.GetAppCodeString(), eExcept.Message);
                // Returns -1 after logging.
                return -1;
            }
            catch (ArgumentOutOfRangeException eExcept)
            {
                // Must come before the ArgumentException catch because it derives from it.
                StdUtil.ApplicationCode += UtilDef.Common_103_ArgumentOutOfRangeException;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("GetPortInfo", StdUtil.GetAppCodeString(), eExcept.Message);
                // Returns -1 after logging.
                return -1;
            }
            catch (ArgumentException eExcept)
            {
                // Catches the other argument errors not handled above.
                StdUtil.ApplicationCode += UtilDef.Common_101_ArgumentException;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("GetPortInfo", StdUtil.GetAppCodeString(), eExcept.Message);
                // Returns -1 after logging.
                return -1;
            }
            catch (Exception eExcept)
            {
                // Covers anything not caught above, including a NullReferenceException.
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("GetPortInfo", StdUtil.GetAppCodeString(), eExcept.Message);
                // Returns -1 after logging.
                return -1;
            }
            finally
            {
                // 割当ボリュームを開放する
                Marshal.FreeHGlobal(pAddr);
            }
        }

        /// <summary>
        /// 管理者権限を持っているかどうかを判定します
        /// </summary>
        /// <returns>結果（OK=true、NG=false）</returns>
        private bool IsUserAnAdministrator()
        {
            //OSがWindows2000?
            if (Environment.OSVersion.Platform == PlatformID.Win32NT &&
                Environment.OSVersion.Version.Major == 5 &&
                Environment.OSVersion.Version.Minor == 0)
            {
                // Version 5.0 of Windows NT is Windows 2000; for it the DllImport binds the check
                // by ordinal #680 of shell32.dll instead of by name.
                return IsUserAnAdmin2K();
            }
            // All other versions use the named IsUserAnAdmin export.
            return IsUserAnAdmin();
        }

        /// <summary>
        /// ポート変更をします
        /// </summary>
        /// <returns>結果（OK=true、NG=false）</returns>
        private bool SettingPort()
        {
            // Sets this method's step code, replacing any code set by the caller.
            StdUtil.ApplicationCode = UtilDef.Common_2005000_Panel1_SettingPort;
            // Each return path below, including the catch, resets the cursor to Cursors.Default
            // before leaving.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // プリンターリストを取得
                IList<PrinterItem> listPrinter = (IList<PrinterItem>)dataGridPrinter.DataSource;

                // 変更チェック
                Boolean bSetFlg = false;
                // Stops at the first changed row; a single change is enough to require the
                // administrator check.
                for (int i = 0; i < listPrinter.Count; i++)
                {
                    // String inequality compares values, so picking the original port again counts
                    // as no change.
                    if (listPrinter[i].PortName != listPrinter[i].DefultePortName)
                    {
                        // 一つでも変更されていればポート変更を行う為
                        bSetFlg = true;
                        break;
                    }
                }
                // When nothing changed, the administrator check is skipped and the loop below does
                // no work.
                if (bSetFlg)
                {
                    //管理者権限の確認
                    if (!IsUserAnAdministrator())
                    {
                        // ポートの変更に失敗しました。管理者特権を持つユーザーで実行してください。
                        StdUtil.ApplicationCode += UtilDef.Common_055_AdminPrivileges;
                        // The message is the localized text followed by the step code.
                        String sErrMessage = Properties.Resources.Common_Err_Message_FailedAdminPrivileges + StdUtil.GetAppCodeString();
                        // Shows the administrator-privilege error to the user.
                        MessageBox.Show(sErrMessage,
                                        StdUtil.GetMessageCaptionName(Properties.Resources.App_TitleName),
                                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        //変更したコンボボックスを全て変更前に戻す
                        for (int i = 0; i < listPrinter.Count; i++)
                        {
                            // Column index 1 is the port combo; setting the cell pushes the value
                            // back into PrinterItem.PortName through the binding, so a retry finds
                            // no changes.
                            if (listPrinter[i].PortName != listPrinter[i].DefultePortName)
                            {
                                // Writes the original port back into the port cell of row i.
                                dataGridPrinter[1, i].Value = listPrinter[i].DefultePortName;
                            }
                        }
                        // Resets the cursor before returning false.
                        Cursor.Current = Cursors.Default;
                        // Logs the failure with an empty message.
                        Sp1LogManage.WriteLog("SettingPort", StdUtil.GetAppCodeString(), "");
                        // No printer was modified on this path.
                        return false;
                    }
                }

                // LK-114ユーザーズディスクモニタへの切り替えを行う
                String sErrorPrinter = string.Empty;
                // Failures do not stop the loop; every changed printer is tried and each failed
                // name is collected.
                for (int i = 0; i < listPrinter.Count; i++)
                {
                    // DefultePortName is not updated after a successful change, so the row still
                    // counts as changed until InitializePanel rebuilds the list.
                    if (listPrinter[i].PortName != listPrinter[i].DefultePortName)
                    {
                        // 切り替え処理
                        if (!SetMoniterToPrinter(listPrinter[i].PrinterName, listPrinter[i].PortName))
                        {
                            // The "\n " prefix puts each failed printer on its own line after the
                            // message text.
                            sErrorPrinter += "\n ";
                            // Adds the failed printer's name to the list shown to the user.
                            sErrorPrinter += listPrinter[i].PrinterName;
                        }
                    }
                }
                // エラーメッセージ
                if (sErrorPrinter != string.Empty)
                {
                    //「ポートの変更に失敗しました。プリンタ・印刷設定で直接変更してください」
                    String sErrMessage = Properties.Resources.Common_Err_Message_FailedSettingPort + StdUtil.GetAppCodeString() + sErrorPrinter;
                    // Printers that did succeed keep their new port; only the failures are
                    // reported.
                    MessageBox.Show(sErrMessage,
                                    StdUtil.GetMessageCaptionName(Properties.Resources.App_TitleName),
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    
                    // Resets the cursor before returning false.
                    Cursor.Current = Cursors.Default;
                    // Logs the failure with an empty message.
                    Sp1LogManage.WriteLog("SettingPort", StdUtil.GetAppCodeString(), "");
                    // Returns false so buttonExecute_Click reports failure.
                    return false;
                }
            }
            catch (Exception eExcept)
            {
                // A null DataSource, left when InitializePanel failed before binding, throws on
                // listPrinter.Count and ends here.
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("SettingPort", StdUtil.GetAppCodeString(), eExcept.Message);
                // Resets the cursor before returning false.
                Cursor.Current = Cursors.Default;
                // Returns false after logging.
                return false;
            }
            // Reached when nothing changed or when every change succeeded.
            Cursor.Current = Cursors.Default;
            // Returns true to the wizard.
            return true;
        }

        /// <summary>
        /// LK-114ユーザーズディスクモニタへ切り替え
        /// </summary>
        /// <param name="strPrinterName">プリンタ名</param>
        /// <param name="strPortMonitorName">ポート名</param>
        /// <returns>結果（OK=true、NG=false）</returns>
        private bool SetMoniterToPrinter(string strPrinterName, string strPortMonitorName)
        {
            // Stays IntPtr.Zero until OpenPrinter succeeds; the catch blocks close the handle only
            // when it is not zero.
            IntPtr ptrPrinter = IntPtr.Zero;
            // Set by the first GetPrinter call to the buffer size level 2 needs.
            uint uNeeded = 0;
            // Receives the size value from the second GetPrinter call.
            uint uReturned = 0;
            // The result is false unless SetPrinter is reached and succeeds.
            bool ret = false;
            // Sets this method's step code, replacing any code set by the caller.
            StdUtil.ApplicationCode = UtilDef.Common_2003000_Panel1_SetMoniterToPrinter;

            // Each catch below closes the printer handle when it was opened.
            try
            {
                // ここの設定に注意する
                // これによりSetPrinterで選択したポートしか表示されないようになる
                PRINTER_DEFAULTS pDefault = new PRINTER_DEFAULTS();
                // No data type is requested when opening the printer.
                pDefault.pDatatype = null;
                // No device mode is passed to OpenPrinter.
                pDefault.pDevMode = IntPtr.Zero;
                // PRINTER_ALL_ACCESS is 0x000F0000 | 0x4 | 0x8 = 0x000F000C; changing a printer
                // with SetPrinter at level 2 needs the administer right this includes.
                pDefault.DesiredAccess = PRINTER_ALL_ACCESS;
                // If OpenPrinter fails, nothing is logged and the method returns the initial
                // false.
                if (OpenPrinter(strPrinterName, out ptrPrinter, ref pDefault))
                {
                    // 必要な領域サイズを取得
                    IntPtr printerInfo = IntPtr.Zero;
                    // The return value of this sizing call is not checked; uNeeded is tested
                    // instead.
                    GetPrinter(ptrPrinter, 2, IntPtr.Zero, 0, ref uNeeded);
                    // 領域のチェック
                    if (uNeeded <= 0)
                    {
                        // Turns the last Win32 error into readable text for the log.
                        Int32 errCode = Marshal.GetLastWin32Error();
                        // Builds the system message for the error code.
                        String errMessage = new System.ComponentModel.Win32Exception(errCode).Message;
                        // Logs the code and its message.
                        Sp1LogManage.WriteLog("SetMoniterToPrinter[Win32]", errCode.ToString(), errMessage);
                        // Closes the handle before returning.
                        ClosePrinter(ptrPrinter);
                        // Returns false when no buffer size was reported.
                        return false;
                    }

                    // 領域に情報を取得する
                    printerInfo = Marshal.AllocHGlobal((int)uNeeded);
                    // uReturned receives the needed size again; only the success flag is used.
                    if (!GetPrinter(ptrPrinter, 2, printerInfo, uNeeded, ref uReturned))
                    {
                        // Reads the Win32 error left by the failed call.
                        Int32 errCode = Marshal.GetLastWin32Error();
                        // Builds the system message for the error code.
                        String errMessage = new System.ComponentModel.Win32Exception(errCode).Message;
                        // Logs the code and its message.
                        Sp1LogManage.WriteLog("SetMoniterToPrinter[Win32]", errCode.ToString(), errMessage);
                        // Frees the buffer before closing the handle and returning.
                        Marshal.FreeHGlobal(printerInfo);
                        // Closes the handle.
                        ClosePrinter(ptrPrinter);
                        // Returns false after logging.
                        return false;
                    }
                    // 領域を構造体に変換
                    PRINTER_INFO_2 newInfo =
                        (PRINTER_INFO_2)Marshal.PtrToStructure(printerInfo, typeof(PRINTER_INFO_2));
                    // ポートを変更
                    newInfo.pPortName = strPortMonitorName;
                    // 構造体のサイズを求める
                    int size = Marshal.SizeOf(newInfo);
                    // 構造体分のメモリ確保
                    IntPtr ptrNewInfo = Marshal.AllocHGlobal(size);
                    // 構造体をIntPtrに変換
                    Marshal.StructureToPtr(newInfo, ptrNewInfo, false);
                    // プリンタ状態をセット
                    ret = SetPrinter(ptrPrinter, 2, ptrNewInfo, 0);
                    // 確保したメモリを開放
                    Marshal.DestroyStructure(ptrNewInfo, typeof(PRINTER_INFO_2));
                    // DestroyStructure must run first: it reads the string pointers StructureToPtr
                    // wrote into the block and frees those copies, which would be lost once the
                    // block is freed.
                    Marshal.FreeHGlobal(ptrNewInfo);
                    // Freed only after SetPrinter, because newInfo's pDevMode and
                    // pSecurityDescriptor still point into this buffer.
                    Marshal.FreeHGlobal(printerInfo);
                    // プリンタハンドルを閉じる
                    ClosePrinter(ptrPrinter);
                }
            }
            catch (OutOfMemoryException eExcept)
            {
                // Appends the out-of-memory code for this method.
                StdUtil.ApplicationCode += UtilDef.Common_107_OutOfMemoryException;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("SetMoniterToPrinter",
                                      StdUtil.GetAppCodeString(),
                                      eExcept.Message);
                // Only a handle that OpenPrinter actually returned is closed.
                if (ptrPrinter != IntPtr.Zero)
                {
                    // プリンタハンドルを閉じる
                    ClosePrinter(ptrPrinter);
                }
                // Returns false after logging.
                return false;
            }
            catch (ArgumentOutOfRangeException eExcept)
            {
                // Must come before the ArgumentException catch because it derives from it.
                StdUtil.ApplicationCode += UtilDef.Common_103_ArgumentOutOfRangeException;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("SetMoniterToPrinter",
                                      StdUtil.GetAppCodeString(),
                                      eExcept.Message);
                // Only a handle that OpenPrinter actually returned is closed.
                if (ptrPrinter != IntPtr.Zero)
                {
                    // プリンタハンドルを閉じる
                    ClosePrinter(ptrPrinter);
                }
                // Returns false after logging.
                return false;
            }
            catch (ArgumentException eExcept)
            {
                // Catches the remaining argument errors.
                StdUtil.ApplicationCode += UtilDef.Common_101_ArgumentException;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("SetMoniterToPrinter",
                                      StdUtil.GetAppCodeString(),
                                      eExcept.Message);
                // Only a handle that OpenPrinter actually returned is closed.
                if (ptrPrinter != IntPtr.Zero)
                {
                    // プリンタハンドルを閉じる
                    ClosePrinter(ptrPrinter);
                }
                // Returns false after logging.
                return false;
            }
            catch (Exception eExcept)
            {
                // Catches any other exception.
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                // Logs under this method's name with the exception message.
                Sp1LogManage.WriteLog("SetMoniterToPrinter",
                                      StdUtil.GetAppCodeString(),
                                      eExcept.Message);
                // Only a handle that OpenPrinter actually returned is closed.
                if (ptrPrinter != IntPtr.Zero)
                {
                    // プリンタハンドルを閉じる
                    ClosePrinter(ptrPrinter);
                }
                // Returns false after logging.
                return false;
            }
            // Reflects only SetPrinter's result, or false if OpenPrinter failed.
            return ret;
        }

        /// <summary>
        /// WzdPanel1ロード
        /// </summary>
        /// <param name="sender">Object型のロードイベント発生オブジェクト</param>
        /// <param name="e">EventArgs型のイベント</param>
        private void WzdPanel1_Load(object sender, EventArgs e)
        {
            // Records the Load step code before building the grid.
            StdUtil.ApplicationCode = UtilDef.Common_2060000_Panel1_WzdPanel1Load;
            // UpdatePanel also calls InitializePanel; the Columns.Clear there keeps the two calls
            // from duplicating columns.
            InitializePanel();
        }

        /// <summary>
        /// 指定したプリンタについて、プリンタ一覧からポート変更を行う
        /// </summary>
        /// <param name="sPrinterKeyword">プリンタ名のキーワード（正規表現不可）</param>
        /// <returns>結果（0=Success 1=プリンタ一覧を作成失敗 2=ポート変更に失敗 -1=ExceptionError）</returns>
        public Int32 FuncPortChange(String sPrinterKeyword)
        {
            // Stays CODE_SUCCESS when no printer matches the keyword, because that case makes no
            // call to ChangePort.
            Int32 iProcResult = UtilDef.CODE_SUCCESS;
            try
            {
                // Filled with every local printer by CreateDataSource.
                List<PrinterItem> listPrinter = new List<PrinterItem>();
                // Collects only the printers to move, chosen by SearchTargetPrinter.
                List<PrinterItem> listResult = new List<PrinterItem>();
                // Fills listPrinter from EnumPrinters without touching the grid.
                if (!CreateDataSource(ref listPrinter))
                {
                    // Reported when the printer list could not be built.
                    iProcResult = UtilDef.CODE_ERROR_GET_PRINTERS;
                }
                else
                {
                    // 指定したプリンタについて、プリンタリストを作成
                    if (SearchTargetPrinter(listPrinter, sPrinterKeyword, ref listResult))
                    {
                        //ポート変更処理を行う
                        if (!ChangePort(listResult))
                        {
                            // Set for a missing administrator right as well as for a failed
                            // SetPrinter.
                            iProcResult = UtilDef.CODE_ERROR_CHANGE_PORT;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception gives CODE_ERROR_UNKNOWN; nothing is logged here.
                iProcResult = UtilDef.CODE_ERROR_UNKNOWN;
            }
            // Returns the code for the single outcome reached above.
            return iProcResult;
        }

        /// <summary>
        /// 指定したプリンタを検索して作成したリストを返す
        /// </summary>
        /// <param name="list">プリンター情報のリスト</param>
        /// <param name="sPrinterKeyword">プリンタ名のキーワード（正規表現不可）</param>
        /// <param name="listResult">指定したプリンタリストの結果格納リスト</param>
        /// <returns>結果（該当あり=true、該当なし・異常=false）</returns>
        private Boolean SearchTargetPrinter(List<PrinterItem> list, String sPrinterKeyword, ref List<PrinterItem> listResult)
        {
            // Stays false unless at least one printer is added below.
            Boolean bResult = false;
            // Any exception in the search ends in false.
            try
            {
                // 情報とリストが取得済みかチェックします
                if (list != null && listResult != null)
                {
                    //与えられたプリンタ名を含み、まだ切り替えていないプリンタを抽出します
                    foreach (PrinterItem eachPrinter in list)
                    {
                        // IndexOf is case-sensitive, so "abc" does not match "ABC"; an empty
                        // keyword matches every name, and a null keyword or printer name throws
                        // and yields false.
                        if (eachPrinter.PrinterName.IndexOf(sPrinterKeyword) >= 0 && !eachPrinter.PortName.Equals(UtilDef.LK114MANAGERPORT_PORTNAME))
                        {
                            // Adds the same PrinterItem object, not a copy.
                            listResult.Add(eachPrinter);
                        }
                    }

                    // Counts everything in listResult, including items the caller had put there
                    // before, since the list is not cleared.
                    if (listResult.Count > 0)
                    {
                        // At least one printer was found.
                        bResult = true;
                    }
                }
            }
            catch (Exception)
            {
                // Swallows the exception without logging and reports no match.
                bResult = false;
            }
            // True only when listResult holds at least one item.
            return bResult;

        }

        /// <summary>
        ///プリンタ情報のリストに登録されているプリンタのポートを変更する
        /// </summary>
        /// <param name="list">プリンタ情報が登録されているリスト</param>
        /// <returns>結果（OK=true、NG=false）</returns>
        private bool ChangePort(List<PrinterItem> list)
        {
            // Stays false unless the administrator check passes.
            bool bResult = false;
            try
            {
                // 管理権限の確認を行います
                bResult = IsUserAnAdministrator();
                // Without administrator rights no printer is attempted and the result is false.
                if (bResult)
                {
                    // An empty list with administrator rights returns true.
                    foreach (PrinterItem eachPrinter in list)
                    {
                        // ポートの変更を行います
                        if (!SetMoniterToPrinter(eachPrinter.PrinterName, UtilDef.LK114MANAGERPORT_PORTNAME))
                        {
                            // Stops at the first failure; printers already moved keep
                            // UtilDef.LK114MANAGERPORT_PORTNAME as their port.
                            bResult = false;
                            // Leaves the rest of the list untried.
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Swallows the exception without logging and returns false.
                bResult = false;
            }
            // True only when the user is an administrator and every printer in the list was
            // changed.
            return bResult;
        }

    }
}
