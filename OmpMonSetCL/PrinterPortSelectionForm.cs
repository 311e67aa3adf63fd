/*
 * Lists the machine's locally installed printers and their ports in a two-column grid, and writes
 * a changed port back into each printer's spooler settings. Loading enumerates printers and ports
 * through winspool, merges every printer's current port into the port list and binds both to the
 * grid, whose port column is a drop-down. OK compares each row's PortName with DefultePortName and
 * rewrites the changed printers only when the user is an administrator; a failure sets m_bIsError
 * so the closing handler keeps the dialog open. FuncPortChange reuses the same enumeration without
 * the grid, filters printers by keyword and moves the matches to a fixed management port. Every
 * method first stamps StdUtil.ApplicationCode, and on an exception adds an exception code to it
 * and writes a log entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Principal;
using velteDor.Util;

namespace OmpMonSetCL
{
    /// <summary>
    /// ポート選択画面クラス
    /// </summary>
    public partial class PrinterPortSelectionForm : Form
    {
        #region 列挙型

        /// <summary>
        /// Flag values passed straight to EnumPrinters, so each member must keep its winspool value
        /// and members may be ORed together; CreateDataSource passes PRINTER_ENUM_LOCAL alone,
        /// which limits the result to printers installed on this machine.
        /// </summary>
        [Flags]
        private enum PrinterEnumFlags
        {
            /// <summary>
            /// Uses the level parameter to determine return type.
            /// </summary>
            PRINTER_ENUM_DEFAULT = 0x00000001,
            /// <summary>
            /// Locally installed printer.
            /// </summary>
            PRINTER_ENUM_LOCAL = 0x00000002,
            /// <summary>
            /// Printer auto-created via Connect to printer dialog.
            /// </summary>
            PRINTER_ENUM_CONNECTIONS = 0x00000004,
            /// <summary>
            /// Printer auto-created via Connect to printer dialog.
            /// </summary>
            PRINTER_ENUM_FAVORITE = 0x00000004,
            /// <summary>
            /// This flag does not enumerate generic printers.
            /// </summary>
            PRINTER_ENUM_NAME = 0x00000008,
            /// <summary>
            /// Printer that supports network printing.
            /// </summary>
            PRINTER_ENUM_REMOTE = 0x00000010,
            /// <summary>
            /// Printer currently shared by print server.
            /// </summary>
            PRINTER_ENUM_SHARED = 0x00000020,
            /// <summary>
            /// Available in Windows NT only,  
            /// Default print provider network printers.
            /// </summary>
            PRINTER_ENUM_NETWORK = 0x00000040,
     
            /// <summary>
            /// Expand the result.
            /// </summary>
            PRINTER_ENUM_EXPAND = 0x00004000,
            /// <summary>
            /// Containers exist under printers.
            /// </summary>
            PRINTER_ENUM_CONTAINER = 0x00008000,
            /// <summary>
            /// Mask of 0xff0000 of all icons indices.
            /// </summary>
            PRINTER_ENUM_ICONMASK = 0x00ff0000,
            /// <summary>
            /// Icon 1 index of 6: Your Documents.
            /// </summary>
            PRINTER_ENUM_ICON1 = 0x00010000,
            /// <summary>
            /// Icon 2 index of 6: Network Neighborhood.
            /// </summary>
            PRINTER_ENUM_ICON2 = 0x00020000,
            /// <summary>
            /// Icon 3 index of 6: Fax Printer.
            /// </summary>
            PRINTER_ENUM_ICON3 = 0x00040000,
            /// <summary>
            /// Icon 4 index of 6: My Computer.
            /// </summary>
            PRINTER_ENUM_ICON4 = 0x00080000,
            /// <summary>
            /// Icon 5 index of 6: Printers Folder.
            /// </summary>
            PRINTER_ENUM_ICON5 = 0x00100000,
            /// <summary>
            /// Icon 6 index of 6: separator "o".
            /// </summary>
            PRINTER_ENUM_ICON6 = 0x00200000,
            /// <summary>
            /// Icon 6 index of 7: separator "/".
            /// </summary>
            PRINTER_ENUM_ICON7 = 0x00400000,
            /// <summary>
            /// Icon 6 index of 8: Separator """.
            /// </summary>
            PRINTER_ENUM_ICON8 = 0x00800000,
            /// <summary>
            /// For enhanced Terminal Services.
            /// </summary>
            PRINTER_ENUM_HIDE = 0x01000000,
        }
        #endregion

        #region 定数
        private const int DM_OUT_BUFFER = 2;
        private const int DM_IN_PROMPT = 4;
        //
        private const int STANDARD_RIGHTS_REQUIRED = 0xF0000;
        //
        // Printer Specific Access Rights
        // 
        private const int PRINTER_ACCESS_ADMINISTER = 0x00000004;
        private const int PRINTER_ACCESS_USE = 0x00000008;
        /// <summary>
        /// Combined value is 0xF0000 | 0x4 | 0x8 = 0xF000C. SetMoniterToPrinter opens the handle
        /// with it because a level-2 SetPrinter call needs administer access on that handle.
        /// </summary>
        private const int PRINTER_ALL_ACCESS = (
            STANDARD_RIGHTS_REQUIRED 
            | PRINTER_ACCESS_ADMINISTER 
            | PRINTER_ACCESS_USE
            );
        private const int PRINTER_STATUS_OFFLINE = 0x00000080; 
        // Printer Specific control commands
        // 
        private const int PRINTER_CONTROL_PAUSE       =  1;
        private const int PRINTER_CONTROL_RESUME      =  2;
        private const int PRINTER_CONTROL_PURGE       =  3;
        private const int PRINTER_CONTROL_SET_STATUS  =  4;

        /// <summary>
        /// Win32 error 122, which the size-probe calls to EnumPrinters and EnumPorts report when
        /// given an empty buffer; two OutOfMemoryException handlers also add it to the application
        /// code.
        /// </summary>
        private const int ERROR_INSUFFICIENT_BUFFER = 0x7A;
        #endregion

        #region 構造体定義
        /// <summary>
        /// Managed mirror of the native DEVMODE layout, with the name fields fixed at 32
        /// characters; PRINTER_INFO_2 keeps its device mode as a raw pointer instead of this
        /// struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DEVMODE
        {
            public const int CCHDEVICENAME = 32;
            public const int CCHFORMNAME = 32;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHDEVICENAME)]	
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public short dmFields;
            public short dmOrientation;
            public short dmPaperSize;
            public short dmPaperLength;
            public short dmPaperWidth;
            public short dmScale;
            public short dmCopies;
            public short dmDefaultSource;
            public short dmPrintQuality;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHFORMNAME)]	
            public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;
            public int dmPositionX;
            public int dmPositionY;
        }

        /// <summary>
        /// Field order and CharSet.Auto must match the native level-2 port record, because
        /// GetPortInfo walks the EnumPorts buffer at a stride of Marshal.SizeOf; in a 64-bit
        /// process that stride is three pointers plus two uints, 32 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct PORT_INFO_2
        {
            public String pPortName;
            public String pMonitorName;
            public String pDescription;
            public UInt32 fPortType;
            public UInt32 Reserved;
        }

        /// <summary>
        /// Passed by ref to OpenPrinter; only DesiredAccess is filled in, and a null data type and
        /// zero device-mode pointer leave the printer's own defaults in place.
        /// </summary>
        public struct PRINTER_DEFAULTS
        {
            public String pDatatype;
            public IntPtr pDevMode;
            public Int32 DesiredAccess;
        }

        /// <summary>
        /// Must mirror the native level-2 printer record field for field, because CreateDataSource
        /// reads records at a stride of Marshal.SizeOf and SetMoniterToPrinter writes the same
        /// layout back. In a 64-bit process that is 13 pointers plus 8 uints, 136 bytes, so three
        /// printers sit at offsets 0, 136 and 272.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct PRINTER_INFO_2
        {
            [MarshalAs(UnmanagedType.LPTStr)]
            public String pServerName;

            [MarshalAs(UnmanagedType.LPTStr)]
            public String pPrinterName;

            [MarshalAs(UnmanagedType.LPTStr)]
            public String pShareName;

            [MarshalAs(UnmanagedType.LPTStr)]
            public String pPortName;

            [MarshalAs(UnmanagedType.LPTStr)]
            public String pDriverName;

            [MarshalAs(UnmanagedType.LPTStr)]
            public String pComment;

            [MarshalAs(UnmanagedType.LPTStr)]
            public String pLocation;

            /// <summary>
            /// Kept as a raw pointer into the GetPrinter buffer; SetMoniterToPrinter passes it back
            /// unchanged, so that buffer must stay allocated until SetPrinter returns.
            /// </summary>
            public IntPtr pDevMode;
            [MarshalAs(UnmanagedType.LPTStr)]
            public String pSepFile;

            [MarshalAs(UnmanagedType.LPTStr)]
            public String pPrintProcessor;

            [MarshalAs(UnmanagedType.LPTStr)]
            public String pDatatype;

            [MarshalAs(UnmanagedType.LPTStr)]
            public String pParameters;

            /// <summary>
            /// Also a raw pointer into the spooler-filled buffer, handed back to SetPrinter
            /// unchanged along with pDevMode.
            /// </summary>
            public IntPtr pSecurityDescriptor;
            public uint Attributes; 
            public uint Priority;
            public uint DefaultPriority;
            public uint StartTime;
            public uint UntilTime;
            public uint Status;
            public uint cJobs;
            public uint AveragePPM;
        }
        #endregion

        #region 変数
        /// <summary>
        /// Set by btnOK_Click when SettingPort fails, and read once by the FormClosing handler,
        /// which cancels that one close and clears the flag so the next close goes through.
        /// </summary>
        private bool m_bIsError = false;
        #endregion

        #region DLL Libraries
        /// <summary>
        /// The handle returned here has to be released with ClosePrinter; SetMoniterToPrinter
        /// closes it on every return path and in every exception handler.
        /// </summary>
        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool OpenPrinter(
            string pPrinterName,
            out IntPtr hPrinter,
            ref PRINTER_DEFAULTS pDefault
            );

        /// <summary>
        /// Called twice by GetPortInfo: first with a zero pointer and size to learn the needed byte
        /// count in pcbNeeded, then with a buffer of that size to receive pcReturned records.
        /// </summary>
        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool EnumPorts(
            String pName,
            Int32 Level,
            IntPtr pPorts,
            UInt32 cbBuf,
            ref UInt32 pcbNeeded,
            ref UInt32 pcReturned
            );

        /// <summary>
        /// Same two-call pattern as EnumPorts, used by CreateDataSource at level 2 so that each
        /// record in the buffer is a PRINTER_INFO_2.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool EnumPrinters(
            PrinterEnumFlags Flags, 
            String Name, 
            UInt32 Level,
            IntPtr pPrinterEnum, 
            UInt32 cbBuf, 
            ref UInt32 pcbNeeded, 
            ref UInt32 pcReturned);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(
            IntPtr hPrinter);

        /// <summary>
        /// The wide entry point is named directly; the data comes back as a raw buffer, which
        /// matches PRINTER_INFO_2's CharSet.Auto because that reads its strings as UTF-16 on
        /// NT-based Windows.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "GetPrinterW", SetLastError = true)]
        private static extern bool GetPrinter(
                IntPtr hPrinter,
                Int32 dwLevel,
                IntPtr pPrinter,
                UInt32 cbBuf,
                ref UInt32 pcbNeeded);

        /// <summary>
        /// CharSet.Auto resolves to the wide entry point on NT-based Windows, which matches the
        /// UTF-16 strings that StructureToPtr writes for PRINTER_INFO_2; a Command of 0 applies the
        /// record without a pause, resume or purge.
        /// </summary>
        [DllImport("winspool.drv",CharSet=CharSet.Auto, SetLastError=true)]
        private static extern bool SetPrinter( 
            IntPtr hPrinter, 
            Int32 Level,    
            IntPtr pPrinter,  
            Int32 Command 
            );

        [DllImport("Winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool EnumJobs
            (IntPtr hPrinter, uint FirstJob, uint NoJobs, uint Level, 
             IntPtr pJob, uint cbBuf, ref uint pcbNeeded, ref uint pcReturned);

        [DllImport("shell32.dll", SetLastError = true)]
        public static extern bool IsUserAnAdmin();

        /// <summary>
        /// Binds the same shell32 check by ordinal rather than by name; IsUserAnAdministrator uses
        /// it only on NT version 5.0.
        /// </summary>
        [DllImport("shell32.dll", SetLastError = true, EntryPoint = "#680")]
        public static extern bool IsUserAnAdmin2K();

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PrinterPortSelectionForm()
        {
            // Creates the grid, buttons and label and wires the Load, FormClosing, CellClick and
            // button handlers; the grid's columns are built later by LoadUIData, not here.
            InitializeComponent();
        }
        #endregion

        #region 内部メソッド
        /// <summary>
        /// UIデータ取得
        /// </summary>
        /// 
        /// <returns>取得結果</returns>
        private bool LoadUIData()
        {
            // Builds the grid in a fixed order: data source first, then the read-only printer
            // column, then the port list, which needs the printer rows so that every current port
            // appears among the drop-down items. Any false return leaves the grid partly built;
            // the Load handler shows the form anyway.
            try
            {
                // アプリケーションコード設定 START
                StdUtil.ApplicationCode = (int)enumAppCode.LoadUIData;
                // アプリケーションコード設定 END

                List<PrinterItem> listPrinterItem = new List<PrinterItem>();

                //データソース作成
                if (false == CreateDataSource(ref listPrinterItem))
                {
                    return false;
                }

                // データグリッド初期化
                dataGridPrinter.Columns.Clear();
                // 列の自動生成禁止
                dataGridPrinter.AutoGenerateColumns = false;

                // SettingPort later casts DataSource back to IList<PrinterItem>, so the bound
                // object has to remain a list of PrinterItem.
                dataGridPrinter.DataSource = listPrinterItem;

                // 文字色
                dataGridPrinter.ForeColor = SystemColors.WindowText;

                // カラム幅
                int iWidth = (
                    dataGridPrinter.Width
                     - SystemInformation.VerticalScrollBarWidth
                         - dataGridPrinter.RowHeadersWidth
                             - 4); // 余白調整

                // Each column gets half of the width left after the scroll bar, the row headers
                // and a 4-pixel margin; for example a 500-pixel grid with a 17-pixel scroll bar
                // and 41-pixel row headers leaves 438, so each column is 219 pixels wide.
                iWidth /= 2;

                // プリンタ列
                DataGridViewColumn dataGridColPrinter = new DataGridViewTextBoxColumn(); //列用テキストボックス
                // Binds to the PrinterItem property of that name, so renaming the property without
                // changing this string leaves the column empty.
                dataGridColPrinter.DataPropertyName = "PrinterName";
                dataGridColPrinter.Name = Properties.Resources.PrinterName;
                dataGridColPrinter.ReadOnly = true;

                // FreezeModeを与えないと列が移動可能になってしまう
                dataGridColPrinter.Frozen = false;

                // ソート禁止
                dataGridColPrinter.SortMode = DataGridViewColumnSortMode.NotSortable;

                dataGridColPrinter.Width = iWidth;
                dataGridPrinter.Columns.Add(dataGridColPrinter);

                // ポート列
                string[] sPortNameList = null;

                //ポート情報取得
                int iPortCount = GetPortInfo(ref sPortNameList, listPrinterItem);

                //ポートが0の時は異常ケースなので、何かの異常とする
                if (iPortCount <= 0)
                {
                    // A zero or negative count covers the case where the first EnumPorts call
                    // succeeded, where an exception was logged, and where the spooler listed no
                    // ports; all of them abort before the port column is added.
                    return false;
                }

                DataGridViewComboBoxColumn dataGridColPort = new DataGridViewComboBoxColumn();

                // The list already contains every printer's current port, because a combo cell
                // whose bound value is not among its items raises the grid's DataError.
                dataGridColPort.DataSource = sPortNameList;
                
                // The binding works both ways: a value chosen in the drop-down is written into the
                // row's PrinterItem.PortName, which SettingPort then compares with
                // DefultePortName.
                dataGridColPort.DataPropertyName = "PortName";
                // This resource string is also the key that dataGridPrinter_CellClick and
                // SettingPort use to find the port column, so all three must use the same name.
                dataGridColPort.Name = Properties.Resources.PortName;
                dataGridColPort.SortMode = DataGridViewColumnSortMode.NotSortable;

                dataGridColPort.Width = iWidth;
                dataGridPrinter.Columns.Add(dataGridColPort);
                

            }
            catch (OutOfMemoryException ex)
            {
                // The application code becomes the method's code plus the buffer error number, so
                // the log entry identifies both the step and the failure kind; the handlers below
                // add an exception-specific code in the same way.
                StdUtil.ApplicationCode += ERROR_INSUFFICIENT_BUFFER;
                LogManager.WriteLog(
                    "LoadUIData", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.OtherException;
                LogManager.WriteLog(
                        "LoadUIData",
                        StdUtil.GetAppCodeString(),
                        ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 印刷システム情報取得
        /// </summary>
        /// 
        /// <param name="listPrinter">印刷システム情報リスト</param>
        /// 
        /// <returns>取得結果(true : 正常終了, false : 異常終了)</returns>
        private bool CreateDataSource(ref List<PrinterItem> listPrinter)
        {
            // 印刷システム情報
            PRINTER_INFO_2[] printerInfo2;
            // PrintSystem API領域強制入出力用構造体
            UInt32 nStructures = 0;
            // PrintSystem API領域強制入出力用構造体サイズ
            UInt32 cbSTRUCT = 0;
            IntPtr pPrinterList = IntPtr.Zero;
            
            //ローカルプリンタ取得指定
            PrinterEnumFlags Flags = PrinterEnumFlags.PRINTER_ENUM_LOCAL;

            // Fills listPrinter with one PrinterItem per local printer, using the spooler's
            // two-call pattern: a probe with no buffer reports the byte size, and a second call
            // fills a buffer of that size. If the probe fails with any error other than
            // insufficient buffer, or the second call fails, the method still returns true with an
            // empty list.
            try
            {
                // アプリケーションコード設定 START
                StdUtil.ApplicationCode = (int)enumAppCode.CreateDataSource;
                // アプリケーションコード設定 END
                
                if (null == listPrinter)
                {
                    return false;
                }

                // Clearing makes the method safe to call with a list that already holds rows; only
                // freshly read printers remain afterwards.
                listPrinter.Clear();

                // A probe with a zero-size buffer only succeeds when there is nothing to return,
                // and that case is reported as a failure, so callers receive false rather than an
                // empty list.
                if (true == EnumPrinters(Flags, null, 2, IntPtr.Zero, 0, ref cbSTRUCT, ref nStructures))
                {
                    return false;
                }

                //APIエラー情報取得
                int iError = Marshal.GetLastWin32Error();

                if (iError == ERROR_INSUFFICIENT_BUFFER)
                {
                    // cbSTRUCT covers the fixed-size records and also the strings they point to,
                    // which the spooler places after the records in the same block.
                    pPrinterList = Marshal.AllocHGlobal((int)cbSTRUCT);
                    
                    // 2回目の呼び出し
                    if (true == EnumPrinters(Flags, null, 2, pPrinterList, cbSTRUCT, ref cbSTRUCT, ref nStructures))
                    {
                        //マネージ構造に変換する
                        printerInfo2 = new PRINTER_INFO_2[nStructures];
                        // Working with a 64-bit integer keeps the address intact in both 32-bit
                        // and 64-bit processes while it is stepped forward.
                        long iPos = pPrinterList.ToInt64();
                        Type type = typeof(PRINTER_INFO_2);
                        int iSize = Marshal.SizeOf(type);

                        for (int iCnt = 0; iCnt < (int)nStructures; iCnt++)
                        {
                            printerInfo2[iCnt] = (PRINTER_INFO_2)Marshal.PtrToStructure(
                                new IntPtr(iPos),
                                    type);

                            // Records are contiguous, so record n starts at base + n ×
                            // SizeOf(PRINTER_INFO_2).
                            iPos += iSize;

                            // The printer name and the port it currently uses become one grid row;
                            // the port value is what SettingPort later treats as the row's
                            // starting point.
                            listPrinter.Add(new PrinterItem(printerInfo2[iCnt].pPrinterName, printerInfo2[iCnt].pPortName));
                        }
                    }

                    iError = Marshal.GetLastWin32Error();
                }
            }
            catch (OutOfMemoryException ex)
            {
                StdUtil.ApplicationCode += ERROR_INSUFFICIENT_BUFFER;
                LogManager.WriteLog(
                    "CreateDataSource", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
                return false;
            }
            catch (ArgumentOutOfRangeException  ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.ArgumentOutOfRangeException;
                LogManager.WriteLog(
                    "CreateDataSource", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
                return false;
            }
            catch (ArgumentException ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.ArgumentException;
                LogManager.WriteLog(
                    "CreateDataSource", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.OtherException;
                LogManager.WriteLog(
                    "CreateDataSource", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
                return false;
            }
            finally
            {
                // Freed here on every path, after the loop has copied every string into managed
                // memory with PtrToStructure.
                if (IntPtr.Zero != pPrinterList)
                {
                    Marshal.FreeHGlobal(pPrinterList);
                }
            }

            return true;
        }
        
        /// <summary>
        /// ポート情報取得
        /// </summary>
        /// 
        /// <param name="sAryPortNameList">ポートリスト</param>
        /// <param name="listPrinter">印刷システム情報リスト</param>
        /// 
        /// <returns>ポート数</returns>
        private int GetPortInfo(ref string[] sAryPortNameList, List<PrinterItem> listPrinter)
        {
            // ポート情報
            PORT_INFO_2[] portInfo2;
            
            // Stays null if the second EnumPorts call fails, and the merge below then throws, so
            // that path ends in a handler that returns -1.
            string[] sPortNameList = null;

            // PrintSystem API領域強制入出力用構造体
            UInt32 nStructures = 0;
            // PrintSystem API領域強制入出力用構造体サイズ
            UInt32 cbSTRUCT = 0;
            IntPtr pPortList = IntPtr.Zero;

            // The caller has to pass a null reference; the method creates the array itself and
            // returns -1 when one is already supplied.
            if (null != sAryPortNameList)
            {
                return -1;
            }

            try
            {
                // アプリケーションコード設定 START
                StdUtil.ApplicationCode = (int)enumAppCode.GetPortInfo;
                // アプリケーションコード設定 END

                if (true == EnumPorts(null, 2, IntPtr.Zero, 0, ref cbSTRUCT, ref nStructures))
                {
                    // A probe that succeeds with an empty buffer means there are no ports, and
                    // LoadUIData treats the 0 it returns as an error.
                    return 0;
                }

                //APIエラー情報取得
                int iError = Marshal.GetLastWin32Error();

                if (iError == ERROR_INSUFFICIENT_BUFFER)
                {
                    pPortList = Marshal.AllocHGlobal((int)cbSTRUCT);

                    // The same cbSTRUCT variable is used both as the buffer size and as the
                    // needed-bytes output of this second call.
                    if (true == EnumPorts(null, 2, pPortList, cbSTRUCT, ref cbSTRUCT, ref nStructures))
                    {
                        // The names array and the record array both have one slot per port
                        // returned by the second call.
                        sPortNameList = new string[nStructures];
                        portInfo2 = new PORT_INFO_2[nStructures];

                        //マネージ構造に変換する
                        long iPos = pPortList.ToInt64();
                        Type type = typeof(PORT_INFO_2);
                        int iSize = Marshal.SizeOf(type);

                        for (int iCnt = 0; iCnt < (int)nStructures; iCnt++)
                        {
                            portInfo2[iCnt] = (PORT_INFO_2)Marshal.PtrToStructure(
                                new IntPtr(iPos),
                                    type);

                            iPos += iSize;

                            sPortNameList[iCnt] = portInfo2[iCnt].pPortName;
                        }
                    }

                    iError = Marshal.GetLastWin32Error();

                    //mapをもちいずに実装

                    // 画面上 ：0番
                    // 取得一覧 ：0番
                    // というように合致。
                    // 初期化直後にはスK-115ポートの呼称が混在する可能性がある
                    // このチェックがない場合 selectedIndexChange例外発生

                    // 印刷システム情報リスト分ループ
                    List<string> sPortMasterList = new List<string>();

                    sPortMasterList.Clear();

                    // Collects every printer port that the spooler did not enumerate. For example,
                    // if the spooler lists LPT1: and FILE: and one printer sits on LPT1: while
                    // another sits on an unlisted P9, only P9 is collected.
                    for (int i = 0; i < listPrinter.Count; i++)
                    {
                        bool bFound = false;

                        foreach (string sPortName in sPortNameList)
                        {
                            if (sPortName == listPrinter[i].PortName)
                            {
                                bFound = true;
                                break;
                            }
                        }

                        if (false == bFound)
                        {
                            sPortMasterList.Add(listPrinter[i].PortName);
                        }
                    }

                    // The output holds every enumerated port followed by the collected extras; in
                    // the example that is 2 + 1 = 3 slots.
                    sAryPortNameList = new string[nStructures + sPortMasterList.Count];

                    // 取得一覧をコピー
                    Array.Copy(sPortNameList, sAryPortNameList, nStructures);

                    for (int i = 0; i < sPortMasterList.Count; i++)
                    {
                        sAryPortNameList[nStructures + i] = sPortMasterList[i];
                    }

                    // Sorting with the default string comparer means the drop-down order no longer
                    // follows spooler order: the example becomes FILE:, LPT1:, P9.
                    Array.Sort(sAryPortNameList);
                }

                // The count returned is the spooler's port count only; extras appended from the
                // printer list are not included, so a machine whose enumeration fails still
                // returns zero.
                return (int)nStructures;
            }
            catch (ArgumentNullException ex)
            {
                // Each exception type adds its own code to the method's application code before
                // logging, so the log shows which step failed and how; every handler returns -1.
                StdUtil.ApplicationCode += (int)enumExceptionCode.ArgumentNullException;
                LogManager.WriteLog(
                    "GetPortInfo", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
                return -1;
            }
            catch (RankException ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.RankException;
                LogManager.WriteLog(
                    "GetPortInfo", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
                return -1;
            }
            catch (InvalidOperationException ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.InvalidOperationException;
                LogManager.WriteLog(
                    "GetPortInfo",
                    StdUtil.GetAppCodeString(),
                    ex.Message);
                return -1;
            }
            catch (ArrayTypeMismatchException ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.ArrayTypeMismatchException;
                LogManager.WriteLog(
                    "GetPortInfo",
                    StdUtil.GetAppCodeString(),
                    ex.Message);
                return -1;
            }
            catch (InvalidCastException ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.InvalidCastException;
                LogManager.WriteLog(
                    "GetPortInfo", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
                return -1;
            }
            catch (OutOfMemoryException ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.OutOfMemoryException;
                LogManager.WriteLog(
                    "GetPortInfo", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
                return -1;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.ArgumentOutOfRangeException;
                LogManager.WriteLog(
                    "GetPortInfo", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
                return -1;
            }
            catch (ArgumentException ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.ArgumentException;
                LogManager.WriteLog(
                    "GetPortInfo", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
                return -1;
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.OtherException;
                LogManager.WriteLog(
                    "GetPortInfo", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
                return -1;
            }
            finally
            {
                // Freed on every path, as in CreateDataSource: the port names have already been
                // copied into managed strings.
                if (IntPtr.Zero != pPortList)
                {
                    Marshal.FreeHGlobal(pPortList);
                }
            }
        }

        /// <summary>
        /// ユーザ権限チェック
        /// </summary>
        /// 
        /// <returns>取得結果</returns>
        private bool IsUserAnAdministrator()
        {
            // NT version 5.0 is Windows 2000, where the check is called through its shell32
            // ordinal; every other version, including non-NT platforms, calls it by name.
            if (Environment.OSVersion.Platform == System.PlatformID.Win32NT)
            {
                if (Environment.OSVersion.Version.Major == 5)
                {
                    if (Environment.OSVersion.Version.Minor == 0)
                    {
                        return IsUserAnAdmin2K();
                    }
                }
            }

            return IsUserAnAdmin();
        }

        /// <summary>
        /// ポート設定処理
        /// </summary>
        /// 
        /// <returns>結果</returns>
        private bool SettingPort()
        {
            // There is no finally block, so each return path below resets the cursor itself.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                StdUtil.ApplicationCode = (int)enumAppCode.SettingPort;
                // The object is the List<PrinterItem> bound in LoadUIData, and grid edits have
                // already been written into its items.
                IList<PrinterItem> listPrinter = (IList<PrinterItem>)dataGridPrinter.DataSource;

                bool bIsChanged = false;
                // The first pass only decides whether anything changed; an unchanged grid returns
                // true without checking rights or calling the spooler.
                for (int i = 0; i < listPrinter.Count; i++)
                {
                    // 出力ポートの変更があったら設定変更
                    if (listPrinter[i].PortName != listPrinter[i].DefultePortName)
                    {
                        bIsChanged = true;
                        break;
                    }
                }

                // 出力ポートの変更があったら監視ポート設定をする
                // 変更がない場合には何もしない

                if (bIsChanged)
                {
                    // 変更のある設定はAdmin権限で
                    if (!IsUserAnAdministrator())
                    {
                        // 変更があったが管理者がログオンしていない場合メッセージ表示後、
                        // すべてのポート一覧の出力ポートを初期値にする
                        MessageBox.Show(
                            Properties.Resources.errorNotAdminLoggedIn,
                            StdUtil.MessageBoxCaption,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);

                        // The values are reset through the grid cells, so the binding writes
                        // DefultePortName back into each PrinterItem and the display and the list
                        // agree again.
                        for (int i = 0; i < listPrinter.Count; i++)
                        {
                            if (listPrinter[i].PortName != listPrinter[i].DefultePortName)
                            {
                                dataGridPrinter[Properties.Resources.PortName, i].Value
                                    = listPrinter[i].DefultePortName;
                            }
                        }

                        Cursor.Current = Cursors.Default;

                        // A false return makes btnOK_Click set m_bIsError, so the dialog stays
                        // open after the message.
                        return false;
                    }

                    // Collects the names of printers whose update failed, one per line, for a
                    // single message shown after all of them have been tried.
                    string sPrinterName = string.Empty;

                    for (int i = 0; i < listPrinter.Count; i++)
                    {
                        // 設定に変更があったとき
                        if (listPrinter[i].PortName != listPrinter[i].DefultePortName)
                        {
                            // 監理ポートを設定して、コントロールオブジェクトを作成
                            if (false == SetMoniterToPrinter(listPrinter[i].PrinterName, listPrinter[i].PortName))
                            {
                                // Two failures on printers A and B append "\n A\n B" to the
                                // message text, one indented name per line.
                                sPrinterName += "\n ";
                                sPrinterName +=  listPrinter[i].PrinterName;
                            }
                        }
                    }

                    // Any failure returns false so the dialog stays open, but printers that were
                    // updated keep their new port.
                    if (sPrinterName != string.Empty)
                    {
                        MessageBox.Show(
                            Properties.Resources.errorFailedCommunicationPrinter + sPrinterName,
                            StdUtil.MessageBoxCaption,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);

                        Cursor.Current = Cursors.Default;
                        return false;
                    }

                }

            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                StdUtil.ApplicationCode += (int)enumExceptionCode.OtherException;

                LogManager.WriteLog(
                    "SettingPort", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
                return false;
            }
            Cursor.Current = Cursors.Default;

            return true;
        }

        /// <summary>
        /// プリンタのポートを変更する
        /// OpenPrinter SetPrinter API を利用
        /// </summary>
        private bool SetMoniterToPrinter(string strPrinterName, string strPortMonitorName)
        {
            // Reads the printer's full level-2 record, replaces only the port name and writes the
            // whole record back. It returns false when the printer cannot be opened, when either
            // GetPrinter call fails, or when SetPrinter fails.
            IntPtr hPrinter = IntPtr.Zero;
            UInt32 nNeeded = 0;
            UInt32 nReturned = 0;
            bool bRet = false;

            try
            {
                //アプリケーションコード設定 START
                StdUtil.ApplicationCode = (int)enumAppCode.SetMoniterToPrinter;
                //アプリケーションコード設定 END
                
                PRINTER_DEFAULTS Default = new PRINTER_DEFAULTS();

                Default.pDatatype = null;
                Default.pDevMode = IntPtr.Zero;
                // Full access is requested because SetPrinter at level 2 needs administer rights;
                // a non-administrator's OpenPrinter can fail here, and the method then returns
                // false.
                Default.DesiredAccess = PRINTER_ALL_ACCESS;

                if (OpenPrinter(strPrinterName, out hPrinter, ref Default))
                {
                    IntPtr pAddr = IntPtr.Zero;
                    // The probe call's own result is not checked; only the size it reports is
                    // used, and a size of zero is treated as failure.
                    GetPrinter(hPrinter, 2, IntPtr.Zero, 0, ref nNeeded);

                    if (nNeeded <= 0)
                    {
                        int iLastError = Marshal.GetLastWin32Error();
                        string strError = new Win32Exception(iLastError).Message;
                        ClosePrinter(hPrinter);
                        return false;
                    }

                    //GetPrinter
                    pAddr = Marshal.AllocHGlobal((int)nNeeded);
                    // The second call needs a buffer of at least nNeeded bytes; nReturned receives
                    // the needed size again and is not read afterwards.
                    if (false == GetPrinter(hPrinter, 2, pAddr, nNeeded, ref nReturned))
                    {
                        int iLastError = Marshal.GetLastWin32Error();
                        string strError = new Win32Exception(iLastError).Message;
                        Marshal.FreeHGlobal(pAddr);
                        ClosePrinter(hPrinter);
                        return false;
                    }

                    //PRINTER_INFO_2構造体にGetPrinterで取得したデータをコピー
                    PRINTER_INFO_2 pInfo2 = (PRINTER_INFO_2)Marshal.PtrToStructure(pAddr, typeof(PRINTER_INFO_2));

                    //===[ SetPrinterするアドレスの作成]===
                    pInfo2.pPortName = strPortMonitorName;
                    //PRINTER_INFO_2構造体のサイズを取得
                    int nSizeOf = Marshal.SizeOf(pInfo2);

                    // A fresh buffer holds the modified record, so StructureToPtr is told there is
                    // no old content to free.
                    IntPtr pAddrSetInfo = Marshal.AllocHGlobal(nSizeOf);

                    //pInfo2を構造体化し、pAddrSetInfoに転送する。
                    Marshal.StructureToPtr(pInfo2, (pAddrSetInfo), false);

                    //SetPrinter API呼び出し
                    bRet = SetPrinter(hPrinter, 2, pAddrSetInfo, 0);

                    // The string copies StructureToPtr made for the new record go with it.
                    Marshal.DestroyStructure(pAddrSetInfo, typeof(PRINTER_INFO_2));
                    // The original buffer is released only after SetPrinter, because the pDevMode
                    // and pSecurityDescriptor values copied into the new record still point into
                    // it.
                    Marshal.FreeHGlobal(pAddrSetInfo);
                    Marshal.FreeHGlobal(pAddr);
                    ClosePrinter(hPrinter);
                }

            }
            catch (OutOfMemoryException ex)
            {
                // The handle is non-zero only once OpenPrinter has succeeded, so each handler
                // closes it only in that case.
                if (IntPtr.Zero != hPrinter)
                {
                    ClosePrinter(hPrinter);
                }
                StdUtil.ApplicationCode += (int)enumExceptionCode.OutOfMemoryException;
                LogManager.WriteLog(
                    "SetMoniterToPrinter", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
                return false;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                if (IntPtr.Zero != hPrinter)
                {
                    ClosePrinter(hPrinter);
                }
                StdUtil.ApplicationCode += (int)enumExceptionCode.ArgumentOutOfRangeException;
                LogManager.WriteLog(
                    "SetMoniterToPrinter", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
                return false;
            }
            catch (ArgumentException ex)
            {
                if (IntPtr.Zero != hPrinter)
                {
                    ClosePrinter(hPrinter);
                }
                StdUtil.ApplicationCode += (int)enumExceptionCode.ArgumentException;
                LogManager.WriteLog(
                    "SetMoniterToPrinter",
                    StdUtil.GetAppCodeString(),
                    ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                if (IntPtr.Zero != hPrinter)
                {
                    ClosePrinter(hPrinter);
                }
                StdUtil.ApplicationCode += (int)enumExceptionCode.OtherException;
                LogManager.WriteLog(
                    "SetMoniterToPrinter",
                    StdUtil.GetAppCodeString(),
                    ex.Message);
                return false;
            }
            return bRet;
        }

        #endregion

        #region プロパティ
        #endregion

        #region publicメソッド
        /// <summary>
        /// 対象プリンタの出力ポート変更を実施
        /// </summary>
        /// 
        /// <param name="sPrinterKeyword">対象プリンタキーワード</param>
        public int FuncPortChange(string sPrinterKeyword)
        {
            // Return codes: 0 when printers were moved or none matched, 1 when the printer list
            // could not be read, 2 when a port change failed, and -1 on an unexpected exception.
            int iRet = UtilDef.CODE_SUCCESS;
            try
            {
                StdUtil.ApplicationCode = (int)enumAppCode.FuncPortChange;

                List<PrinterItem> listPrinterItem = new List<PrinterItem>();
                List<PrinterItem> listResultPrinterItem = new List<PrinterItem>();

                // データソース作成
                if (false == CreateDataSource(ref listPrinterItem))
                {
                    // Enumeration failed before any printer was touched.
                    iRet = UtilDef.CODE_ERROR_GET_PRINTERS;
                    return iRet;
                }
                //// 対象プリンタ判定
                if( false == SearchTargetPrinter(listPrinterItem, sPrinterKeyword, ref listResultPrinterItem))
                {
                    // No matching printer is not an error, so iRet is still 0 here.
                    return iRet;
                }

                //対象プリンタポート変更
                if( false == ChangePort(listResultPrinterItem))
                {
                    // A failed change may leave the printers before it already moved, because
                    // ChangePort stops at the first failure.
                    iRet = UtilDef.CODE_ERROR_CHANGE_PORT;
                    return iRet;
                }
            }
                
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.OtherException;
                LogManager.WriteLog(
                    "FuncPortChange",
                    StdUtil.GetAppCodeString(),
                    ex.Message);
                iRet = UtilDef.CODE_ERROR_UNKNOWN;
            }

            return iRet;
        }

        /// <summary>
        /// 対象プリンタを検索する
        /// </summary>
        /// 
        /// <param name="list">対象プリンタ情報リスト</param>
        /// <param name="sPrinterKeyword">対象プリンタキーワード</param>
        /// <param name="listResult">検索結果リスト</param>
        /// 
        /// <returns>検索結果</returns>
        private bool SearchTargetPrinter(List<PrinterItem> list, string sPrinterKeyword, ref List<PrinterItem> listResult)
        {
            // Adds to listResult every printer whose name contains the keyword and that is not
            // already on the management port, and returns true only when at least one was added; a
            // null list returns false.
            bool bResult = false;

            try
            {
                StdUtil.ApplicationCode = (int)enumAppCode.SearchTargetPrinter;
                if (null != list && listResult != null)
                {
                    //対象プリンタ：プリンタ情報からプリンタ名称にsPrinterKeywordを含んでいるプリンタを検索する
                    foreach (var item in list)
                    {
                        // IndexOf here is case-sensitive, so the keyword "Office" matches "Office
                        // Color 1" but not "office mono". An empty keyword matches every printer,
                        // and a null keyword throws, which the handler turns into false.
                        if (item.PrinterName.IndexOf(sPrinterKeyword) >= 0 && !item.PortName.Equals(UtilDef.LK114MANAGERPORT_PORTNAME))
                        {
                            listResult.Add(item);
                        }
                    }

                    //検索結果が０なら対象外。=> 終了
                    if (0 < listResult.Count)
                    {
                        // Rows already present in listResult before the call also count toward
                        // this check.
                        bResult = true;
                    }
                }


            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.OtherException;
                LogManager.WriteLog(
                    "SearchTargetPrinter",
                    StdUtil.GetAppCodeString(),
                    ex.Message);
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// プリンタのポートを変更する
        /// コマンドライン用
        /// </summary>
        private bool ChangePort(List<PrinterItem> list)
        {
            // Moves every listed printer to the fixed management port and stops at the first
            // failure. When the caller is not an administrator, nothing is changed and bRet is
            // false.
            bool bRet = false;
            try
            {
                StdUtil.ApplicationCode = (int)enumAppCode.ChangePort;
                //UACのユーザーアカウント制御）で「管理者」昇格しているかどうかを調べる
                bRet = IsUserAnAdministrator();
                if (bRet)
                {
                    //検索結果リスト(PrinterItem型)分、プリンタポートを変更する。
                    foreach (var item in list)
                    {
                        // The port name here is the same literal that SearchTargetPrinter
                        // excludes, so a rerun skips printers that have already been moved.
                        if (false == SetMoniterToPrinter(item.PrinterName, UtilDef.LK114MANAGERPORT_PORTNAME))
                        {
                            bRet = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.OtherException;
                LogManager.WriteLog(
                    "ChangePort",
                    StdUtil.GetAppCodeString(),
                    ex.Message);
                bRet = false;
                
            }
            return bRet;
        }

        /// <summary>
        /// ロードイベント
        /// </summary>
        /// 
        /// <param name="sender">送信元</param>
        /// <param name="e">EventArgs</param>
        private void PrinterPortSelectionForm_Load(object sender, EventArgs e)
        {
            // Builds the grid before the form is shown; LoadUIData writes its own log entries and
            // returns a result, which is not checked here.
            try
            {
                // アプリケーションコード設定 START
                StdUtil.ApplicationCode = (int)enumAppCode.PrinterPortSelectionForm_Load;
                // アプリケーションコード設定 END

                LoadUIData();
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.OtherException;
                LogManager.WriteLog(
                    "PrinterPortSelectionForm_Load", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
            }

        }

        /// <summary>
        /// Opens the port drop-down on a single click instead of needing one click to enter edit
        /// mode and another to open the list.
        /// </summary>
        private void dataGridPrinter_CellClick(object sender,
            DataGridViewCellEventArgs e)
        {
            try
            {
                // アプリケーションコード設定 START
                StdUtil.ApplicationCode = (int)enumAppCode.dataGridPrinter_CellClick;
                // アプリケーションコード設定 END

                if (e.RowIndex < 0)
                {
                    return;
                }

                if (e.ColumnIndex < 0)
                {
                    return;
                }

                // Clicks on the header row or header column, or on the printer column, are
                // ignored.
                if ((dataGridPrinter.Columns[Properties.Resources.PortName]).Index != e.ColumnIndex)
                {
                    return;
                }

                if (dataGridPrinter[e.ColumnIndex, e.RowIndex] is DataGridViewComboBoxCell)
                {
                    // BeginEdit creates the editing ComboBox, which must exist before it can be
                    // dropped down. The grid reuses one editing control, so the handler is removed
                    // before it is added to keep a single subscription.
                    dataGridPrinter.BeginEdit(true);
                    ((ComboBox)dataGridPrinter.EditingControl).DroppedDown = true;
                    ((ComboBox)dataGridPrinter.EditingControl).DropDownClosed -= new EventHandler(ComboBox_DropDownClosed);
                    ((ComboBox)dataGridPrinter.EditingControl).DropDownClosed += new EventHandler(ComboBox_DropDownClosed);
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.OtherException;
                LogManager.WriteLog(
                    "dataGridPrinter_CellClick", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
        }

        /// <summary>
        /// Ends editing once the drop-down closes, so the choice is written to the bound
        /// PrinterItem without waiting for the user to leave the cell.
        /// </summary>
        private void ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                // アプリケーションコード設定 START
                StdUtil.ApplicationCode = (int)enumAppCode.ComboBox_DropDownClosed;
                // アプリケーションコード設定 END

                dataGridPrinter.BeginInvoke(new Action(() =>
                {
                    // Queued with BeginInvoke so that EndEdit runs after the ComboBox has finished
                    // handling its own close event and has set its selected value.
                    dataGridPrinter.EndEdit();
                }));
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.OtherException;
                LogManager.WriteLog(
                    "ComboBox_DropDownClosed",
                    StdUtil.GetAppCodeString(),
                    ex.Message);
            }
        }

        /// <summary>
        /// OKボタンイベント
        /// </summary>
        /// 
        /// <param name="sender">送信元</param>
        /// <param name="e">EventArgs</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // アプリケーションコード設定 START
                StdUtil.ApplicationCode = (int)enumAppCode.btnOK_Click;
                // アプリケーションコード設定 END

                if (false == SettingPort())
                {
                    // Only the flag is set here; Close is still called below and FormClosing
                    // decides whether the window actually closes.
                    m_bIsError = true;
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += (int)enumExceptionCode.OtherException;
                LogManager.WriteLog(
                    "btnOK_Click", 
                    StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
            // Close is called on success and on failure alike; on failure the FormClosing handler
            // cancels the close.
            Close();
        }

        /// <summary>
        /// Cancelボタンイベント
        /// </summary>
        /// 
        /// <param name="sender">送信元</param>
        /// <param name="e">EventArgs</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // m_bIsError is false here unless an OK click has just set it, so Cancel closes the
            // dialog without applying any changes.
            Close();
        }

        /// <summary>
        /// Form終了イベント
        /// </summary>
        /// 
        /// <param name="sender">送信元</param>
        /// <param name="e">EventArgs</param>
        private void PrinterPortSelectionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancels exactly one close after a failed OK and resets the flag, so a later Cancel
            // or OK that succeeds closes the dialog normally.
            if (m_bIsError)
            {
                e.Cancel = true;
                m_bIsError = false;
            }
        }
        #endregion
    }
}
