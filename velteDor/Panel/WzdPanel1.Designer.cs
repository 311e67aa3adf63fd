using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using velteDor.Module;
using velteDor.Properties;
using velteDor.Util;

namespace velteDor.Panel
{
    partial class WzdPanel1
    {
        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WzdPanel1));
            this.labelExplanation = new System.Windows.Forms.Label();
            this.dataGridPrinter = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridPrinter)).BeginInit();
            this.SuspendLayout();
            // 
            // labelExplanation
            // 
            this.labelExplanation.AccessibleDescription = null;
            this.labelExplanation.AccessibleName = null;
            resources.ApplyResources(this.labelExplanation, "labelExplanation");
            this.labelExplanation.Font = null;
            this.labelExplanation.Name = "labelExplanation";
            // 
            // dataGridPrinter
            // 
            this.dataGridPrinter.AccessibleDescription = null;
            this.dataGridPrinter.AccessibleName = null;
            this.dataGridPrinter.AllowUserToAddRows = false;
            this.dataGridPrinter.AllowUserToDeleteRows = false;
            this.dataGridPrinter.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridPrinter, "dataGridPrinter");
            this.dataGridPrinter.BackgroundImage = null;
            this.dataGridPrinter.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridPrinter.Font = null;
            this.dataGridPrinter.MultiSelect = false;
            this.dataGridPrinter.Name = "dataGridPrinter";
            this.dataGridPrinter.RowTemplate.Height = 21;
            this.dataGridPrinter.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // WzdPanel1
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.dataGridPrinter);
            this.Controls.Add(this.labelExplanation);
            this.Font = null;
            this.Name = "WzdPanel1";
            this.Load += new System.EventHandler(this.WzdPanel1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridPrinter)).EndInit();
            this.ResumeLayout(false);

        }

        private Label labelExplanation;
        private DataGridView dataGridPrinter;

        #endregion

        /// <summary>
        /// WindowsＡＰＩで使用され構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct PORT_INFO_2
        {
            // ポートの名前。
            public string pPortName;
            // このポートを管理するポートモニタの名前。 
            public string pMonitorName;
            // ポートの説明。
            public string pDescription;
            // ポートの種類。 
            public UInt32 fPortType;
            // 予約済み。アプリケーションで使う必要がないデータ。
            public UInt32 Reserved;
        }

        /// <summary>
        /// WindowsＡＰＩで使用され構造体
        /// </summary>
        public struct PRINTER_DEFAULTS
        {
            // データ形式。既定であればnull値になる
            public string pDatatype;
            // PRINTER_DEFAULTSで指定されたプリンタのデバイス設定を指定する。既定であれば値 zero（0）
            public IntPtr pDevMode;
            // 必要アクセス権
            public Int32 DesiredAccess;
        }

        /// <summary>
        /// WindowsＡＰＩで使用され構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct PRINTER_INFO_2
        {
            /// サーバー名
            public string pServerName;
            /// プリンタ名
            public string pPrinterName;
            /// 共有名
            public string pShareName;
            /// ポート名
            public string pPortName;
            /// ドライバ
            public string pDriverName;
            /// プリンタのコメント
            public string pComment;
            /// プリンタの位置
            public string pLocation;
            /// プリンタのデバイスモード。
            public IntPtr pDevMode;
            public string pSepFile;
            public string pPrintProcessor;
            public string pDatatype;
            public string pParameters;
            public IntPtr pSecurityDescriptor;
            public uint Attributes;
            public uint Priority;
            public uint DefaultPriority;
            public uint StartTime;
            public uint UntilTime;
            public uint Status;
            public uint cJobs;
            public uint AveragePPM;
        };

        /// <summary>
        /// WindowsＡＰＩで使用され構造体
        /// </summary>
        public struct DEVMODE
        {
            /* device name - never greater than CCHDEVICENAME */
            public const int CCHDEVICENAME = 32;
            /* form name - never greater than CCHFORMNAME */
            public const int CCHFORMNAME = 32;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHDEVICENAME)]
            public string dmDeviceName;

            /* version of the DEVMODE structure
             * -------------------------------- 
             * This member is the version number of the initialization data specification 
             * on which the structure is based. To ensure the correct version is used for 
             * any operating system, use DM_SPECVERSION . 
             */
            public Int16 dmSpecVersion;

            /* driver version
             * -------------- 
             * Printer driver version number assigned by the printer driver developer. 
             */
            public Int16 dmDriverVersion;

            /* size of DEVMODE structure
             * ------------------------- 
             * Size, in bytes (not including any private driver-defined data), of the 
             * initialization data specification. 
             */
            public Int16 dmSize;

            /* driver-private data size
             * ------------------------ 
             * Size, in bytes, of driver-private data. The calling application sets this 
             * value. The printer driver uses it to determine how much driver-private data to 
             * update or copy when either the DM_UPDATE or DM_COPY flag is set. 
             */
            public Int16 dmDriverExtra;

            /* mask of fields that are valid in the rest of the structure
             * ----------------------------------------------------------
             * Bitfield of flags indicating which of the subsequent DEVMODE members 
             * contain assigned values. There is one bit for each member. For example, 
             * the following member is named dmBitsPerPel and its corresponding bit is 
             * DM_BITSPERPEL. While there are both display-only and printer-only
             * fields, drivers that support only printing ignore the display-only fields.
             */
            public Int32 dmFields;

            /* Orientation 
             * ----------- 
             * The orientation of the printed pages. (Portrait, landscape, and so on.) 
             */
            public Int16 dmOrientation;

            /* Paper size
             * ----------
             * Selects the default paper size. For example, US Letter, US Legal, A3, A4, 
             * A4 transverse, B4 JIS, B5 JIS, or China 16K. 
             */
            public Int16 dmPaperSize;

            /* Paper length
             * ------------
             * The length of the paper in tenths of a millimeter. This only has to be set if
             * dmPaperSize is set to DMPAPER_USER - the driver can do the rest.
             */
            public Int16 dmPaperLength;

            /* Paper width
             * -----------
             * The width of the paper in tenths of a millimeter. This only has to be set if
             * dmPaperSize is set to DMPAPER_USER - the driver can do the rest.
             */
            public Int16 dmPaperWidth;

            /* Scaling factor 
             * -------------- 
             * The factor by which the printed output is to be scaled. The apparent page size 
             * is scaled from the physical page size by a factor of dmScale / 100.
             */
            public Int16 dmScale;

            /* Number of copies 
             * ---------------- 
             * The number of copies printed if the printer driver supports multiple-copy 
             * printing. Use the dmFields member to determine whether the printer driver 
             * supports this feature.
             */
            public Int16 dmCopies;

            /* default paper source
             * --------------------                                                  
             * Printer bin from which the paper is fed. You can use the EnumForms 
             * and DeviceCapabilities functions to retrieve available paper sizes and 
             * paper sources.
             */
            public Int16 dmDefaultSource;

            /* print quality
             * -------------
             * Printer resolution. There are four predefined device-independent values: 
             * high, medium, low, and draft. A positive value is assumed to be the 
             * horizontal resolution in dots per inch (dpi), and the dmYResolution member 
             * specifies the vertical resolution. 
             */
            public Int16 dmPrintQuality;

            /* Color enable/disable for color printers 
             * --------------------------------------- 
             * A color printer can print in monochrome if this option is set to DMCOLOR_MONOCHROME. 
             */
            public Int16 dmColor;

            /* duplex enable
             * -------------
             * The duplex mode, DMDUP_SIMPLEX, DMDUP_HORIZONTAL, or DMDUP_VERTICAL.
             * This member is ignored if the printer does not support duplex printing. 
             */
            public Int16 dmDuplex;

            /* Y resolution 
             * ------------
             * Specifies the y-resolution of the printer. The dmPrintQuality member must 
             * contain a positive number, which represents the x-resolution of the printer. 
             * When a positive y-resolution value is specified, this value is used for the 
             * printer's y-resolution and the dmPrintQuality member value becomes the printer's 
             * x-resolution value.
             */
            public Int16 dmYResolution;

            /* TrueType option 
             * --------------- 
             * Specifies how TrueType fonts should be printed (DMTT_BITMAP, DMTT_DOWNLOAD, 
             * DMTT_SUBDEV, or DMTT_DOWNLOAD_OUTLINE).
             */
            public Int16 dmTTOption;

            /* collation when printing multiple copies 
             * --------------------------------------- 
             * Collation for multiple sheet output. Use DMCOLLATE_FALSE to disable, 
             * DMCOLLATE_TRUE to enable, or 0 to indicate this member is not used.
             */
            public Int16 dmCollate;

            /* form name
             * ---------                                                      
             * The name of the form to use; for example, Letter or A4.
             */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHFORMNAME)]
            public string dmFormName;

            public Int16 dmLogPixels;
            public Int32 dmBitsPerPel;
            public Int32 dmPelsWidth;
            public Int32 dmPelsHeight;
            public Int32 dmDisplayFlags;
            public Int32 dmDisplayFrequency;
            public Int32 dmICMMethod;
            public Int32 dmICMIntent;
            public Int32 dmMediaType;
            public Int32 dmDitherType;
            public Int32 dmReserved1;
            public Int32 dmReserved2;
            public Int32 dmPanningWidth;
            public Int32 dmPanningHeight;
            public Int32 dmPositionX;
            public Int32 dmPositionY;
        };



    }
}
