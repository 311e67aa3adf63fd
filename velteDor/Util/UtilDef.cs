/*
 * Compile-time constants shared inside the assembly: fixed file and log names, the element names
 * StdUtil uses to walk the XML settings file, and integer error codes. UtilDef has no access
 * modifier, so it is internal, and the public applicationCode enum republishes some of its codes.
 * Being const, each value is copied into the code that reads it when that code is compiled.
 * AppBaseCommon is 0, so each common code equals its numeric suffix, while the class and method
 * codes run in millions and thousands and the CODE_ set uses 0, 1, 2 and -1.
 */
using System;

namespace velteDor.Util
{
    class UtilDef
    {
        public const string AppCommonMutexInstanceName = "UMPMONSETUP_BAB0083C-A9AB-4137-9CE8-02EE3154C8E2";
        /// <summary>
        /// Composite format string with one placeholder: String.Format(AppCommonVerFormat, "1.2")
        /// returns "Version 1.2".
        /// </summary>
        public const string AppCommonVerFormat = "Version {0}";

        /// <summary>
        /// Bare file names with no folder part; the folder comes from whoever combines them with a
        /// path.
        /// </summary>
        public const string AppCommonUserSettingsFileName = "UserSetting.xml";
        public const string AppCommonPublicSettingsFileName = "PublicSettings.xml";
        public const string AppCommonDeviceSettingsFileName = "DeviceSetting.xml";
        public const string AppCommonUserSettingsLogName = "umpMonSetCL.log";
        public const string AppCommonPublicSettingsLogName = "umpMonSetPS.log";
        /// <summary>
        /// Has no extension, and LoadAppSetting checks File.Exists on the execute folder combined
        /// with exactly this name, so the file on disk must carry no extension either.
        /// </summary>
        public const string AppCommonAppSettingsFileName = "umpMonitorSetting";

        /// <summary>
        /// LoadAppSetting uses this as the XPath for the root element; a file with a different root
        /// makes the lookup fail with 199.
        /// </summary>
        public const string AppConfigKey = "configuration";
        /// <summary>
        /// Element name, inside the executable's section, of the block whose children hold the
        /// values; compared case-sensitively.
        /// </summary>
        public const string AppSettingsKey = "appSettings";
        /// <summary>
        /// Element names under appSettings that ReadAppSettings matches case-sensitively, returning
        /// the element's inner text; StdUtil itself reads Version, ProductName, MessageBoxCaption
        /// and the two folder names.
        /// </summary>
        public const string AppConfigKeyVersion = "Version";
        public const string AppConfigKeyResVersion = "ResourceVersion";
        public const string AppConfigKeyProductName = "ProductName";
        public const string AppConfigKeyMessageBoxCaption = "MessageBoxCaption";
        public const string AppConfigKeyCompanyFolderName = "CompanyFolderName";
        public const string AppConfigKeyProductFolderName = "ProductFolderName";

        /// <summary>
        /// GetRegistryValueLanguage opens the RegistryKey path under HKEY_LOCAL_MACHINE and reads
        /// the value named by RegistryName.
        /// </summary>
        public const string AppConfigKeyRegistryKey = "RegistryKey";
        public const string AppConfigKeyRegistryName = "RegistryName";

        /// <summary>
        /// Any of these read through StdUtil.GetAppSetting yields an empty string when absent, the
        /// same as the keys above.
        /// </summary>
        public const string AppConfigKeyHelpLanguage = "HelpLanguage";
        public const string AppConfigKeyHelpPath = "HelpPath";
        public const string AppConfigKeyHelpURL = "HelpURL";
        public const string AppConfigKeyPortMonitorName = "PortMonitorName";
        public const string AppConfigKeyPortName = "PortName";

        /// <summary>
        /// StdUtil.GetDebugMode returns this setting's raw text without interpreting it.
        /// </summary>
        public const string AppConfigKeyDebugMode = "DebugMode";

        ///
        ///	共通エラーコード
        ///

        // ベースコード
        private const int AppBaseCommon = 0;

        // 成功
        public const int Common_000_Success							= AppBaseCommon + 0;

        // 成功以外
        public const int Common_051_FailedFunction					= AppBaseCommon + 51;
        /// <summary>
        /// Codes 51 to 55 report failed checks rather than exceptions.
        /// </summary>
        public const int Common_052_OutOfRangeValue					= AppBaseCommon + 52;
        public const int Common_053_StringEmpty						= AppBaseCommon + 53;
        public const int Common_054_ValueNull						= AppBaseCommon + 54;
        public const int Common_055_AdminPrivileges                = AppBaseCommon + 55;

        // 例外
        public const int Common_101_ArgumentException				= AppBaseCommon + 101;
        /// <summary>
        /// Codes 101 to 119 each pair with one exception type; StdUtil stores 101, 102, 105 and 110
        /// to 113 from its typed catch blocks.
        /// </summary>
        public const int Common_102_ArgumentNullException			= AppBaseCommon + 102;
        public const int Common_103_ArgumentOutOfRangeException		= AppBaseCommon + 103;
        public const int Common_104_DirectoryNotFoundException		= AppBaseCommon + 104;
        public const int Common_105_IOException						= AppBaseCommon + 105;
        public const int Common_106_InvalidEnumArgumentException		= AppBaseCommon + 106;
        public const int Common_107_OutOfMemoryException				= AppBaseCommon + 107;
        public const int Common_108_PathTooLongException				= AppBaseCommon + 108;
        public const int Common_109_NotSupportedException			= AppBaseCommon + 109;
        public const int Common_110_UnauthorizedAccessException		= AppBaseCommon + 110;
        public const int Common_111_SecurityException				= AppBaseCommon + 111;
        public const int Common_112_ConfigurationErrorsException		= AppBaseCommon + 112;
        public const int Common_113_ObjectDisposedException			= AppBaseCommon + 113;
        public const int Common_114_XmlException						= AppBaseCommon + 114;
        public const int Common_115_WebException						= AppBaseCommon + 115;
        public const int Common_116_RankException					= AppBaseCommon + 116;
        public const int Common_117_InvalidOperationException		    = AppBaseCommon + 117;
        public const int Common_118_ArrayTypeMismatchException		    = AppBaseCommon + 118;
        public const int Common_119_InvalidCastException		        = AppBaseCommon + 119;
        /// <summary>
        /// StdUtil's catch-all code, set wherever it catches a general Exception or an unclassified
        /// failure.
        /// </summary>
        public const int Common_199_Exception						= AppBaseCommon + 199;

        /// -----------------------------------------------
        /// umpMonSetup_CL共通エラーコード
        ///------------------------------------------------
        // 成功以外
        public const int Common_201_LoginArgument                      = AppBaseCommon + 201;
        /// <summary>
        /// Argument and timeout codes 201 to 211 sit apart from the 100-range exception codes.
        /// </summary>
        public const int Common_202_PortNoArgument                     = AppBaseCommon + 202;
        public const int Common_203_PasswordArgument                   = AppBaseCommon + 203;
        public const int Common_204_Timeout                            = AppBaseCommon + 204;
        public const int Common_205_PriorityMFPArgument                = AppBaseCommon + 205;
        public const int Common_206_PriorityMFPPortNoArgument          = AppBaseCommon + 206;
        public const int Common_207_SecondaryMFPArgument               = AppBaseCommon + 207;
        public const int Common_208_SecondaryMFPPortNoArgument         = AppBaseCommon + 208;
        public const int Common_209_PriorityMFPConnArgument			   = AppBaseCommon + 209;
        public const int Common_210_SecondaryMFPConnArgument           = AppBaseCommon + 210;
        public const int Common_211_DuplicateMFPArgument               = AppBaseCommon + 211;

        // 例外
        public const int Common_302_ArgumentNullException			= AppBaseCommon + 302;
        /// <summary>
        /// 302, 314 and 399 are their 100-range counterparts plus 200, under the same exception
        /// names; applicationCode exposes them as its parameter, XML and runtime members.
        /// </summary>
        public const int Common_314_XmlException						= AppBaseCommon + 314;
        public const int Common_399_Exception						= AppBaseCommon + 399;

        /// -----------------------------------------------
        /// umpMonSetup_PS共通エラーコード
        ///------------------------------------------------
        // 例外
        public const int Common_401_XmlWriteNonFile                   = AppBaseCommon + 401;
        /// <summary>
        /// 401 to 407 back the remaining applicationCode members one to one, so renumbering here
        /// changes that enum's values too.
        /// </summary>
        public const int Common_402_XmlReadNonFile                    = AppBaseCommon + 402;
        public const int Common_403_XmlReadItems                      = AppBaseCommon + 403;
        public const int Common_404_XmlReadNonNode                    = AppBaseCommon + 404;
        public const int Common_405_XmlReadNodeItems                  = AppBaseCommon + 405;
        public const int Common_406_XmlEncryptItemsNull               = AppBaseCommon + 406;
        public const int Common_407_XmlDecryptItemsNull               = AppBaseCommon + 407;

        /// -----------------------------------------------
        /// umpMonSetup_FM & umpMonSetup_CL共通エラーコード
        ///------------------------------------------------
        // FormMainWindow.cs
        public const int Common_1000000_MainWnd                        = 1000000;
        /// <summary>
        /// Per-method codes for one class: the class base is 1000000 and each method adds a
        /// multiple of 1000, e.g. 1003000 is the base plus 3 × 1000; the last three digits stay
        /// zero.
        /// </summary>
        public const int Common_1001000_MainWnd_UpdateControl          = 1001000;
        public const int Common_1002000_MainWnd_ShowHelpFile           = 1002000;
        public const int Common_1003000_MainWnd_UpdateWizerd           = 1003000;
        public const int Common_1004000_MainWnd_InitializeFormStyle    = 1004000;
        public const int Common_1005000_MainWnd_SaveFormStyle          = 1005000;
        public const int Common_1010000_MainWnd_FormLoad               = 1010000;
        public const int Common_1020000_MainWnd_buttonPrevClick        = 1020000;
        public const int Common_1030000_MainWnd_buttonNextClick        = 1030000;
        public const int Common_1040000_MainWnd_buttonCancelClick      = 1040000;
        public const int Common_1050000_MainWnd_linkLabelHelpClicked   = 1050000;
        public const int Common_1060000_MainWnd_HelpRequested          = 1060000;
        public const int Common_1070000_MainWnd_FormClosing            = 1070000;
        public const int Common_1080000_MainWnd_WndProc                = 1080000;

        
        ///------------------------------------------------
        /// umpMonSetup_CL共通エラーコード
        ///------------------------------------------------
        // WzdPanel1.cs
        public const int Common_2000000_Panel1                             = 2000000;
        /// <summary>
        /// Same layout with base 2000000, and the next block uses 3000000, where the event-handler
        /// codes run from 3110000 in steps of 10000.
        /// </summary>
        public const int Common_2001000_Panel1_CreateDataSource            = 2001000;
        public const int Common_2002000_Panel1_GetPortInfo                 = 2002000;
        public const int Common_2003000_Panel1_SetMoniterToPrinter         = 2003000;
        public const int Common_2004000_Panel1_InitializePanel             = 2004000;
        public const int Common_2005000_Panel1_SettingPort                 = 2005000;
        public const int Common_2010000_Panel1_buttonExecuteClick          = 2010000;
        public const int Common_2020000_Panel1_buttonCancelClick           = 2020000;
        public const int Common_2030000_Panel1_buttonSysCloseClick         = 2030000;
        public const int Common_2040000_Panel1_buttonCompletedClick        = 2040000;
        public const int Common_2050000_Panel1_UpdatePanel                 = 2050000;
        public const int Common_2060000_Panel1_WzdPanel1Load               = 2060000;

        // WzdPanel2.cs
        public const int Common_3000000_Panel2                             = 3000000;
        public const int Common_3001000_Panel2_InitializePanel             = 3001000;
        public const int Common_3002000_Panel2_UpdatePanelInfo             = 3002000;
        public const int Common_3003000_Panel2_SavePortSetting         = 3003000;
        public const int Common_3010000_Panel2_buttonExecuteClick          = 3010000;
        public const int Common_3020000_Panel2_buttonCancelClick           = 3020000;
        public const int Common_3030000_Panel2_buttonSysCloseClick         = 3030000;
        public const int Common_3040000_Panel2_buttonCompletedClick        = 3040000;
        public const int Common_3050000_Panel2_UpdatePanel                 = 3050000;
        public const int Common_3110000_Panel2_textPriorityMFPEnter        = 3110000;
        public const int Common_3120000_Panel2_textPriorityPortNoEnter     = 3120000;
        public const int Common_3130000_Panel2_textSecondaryMFPEnter       = 3130000;
        public const int Common_3140000_Panel2_textSecondaryPortNoEnter    = 3140000;
        public const int Common_3150000_Panel2_textPriorityPortNoKeyPress  = 3150000;
        public const int Common_3160000_Panel2_textSecondaryPortNoKeyPress = 3160000;
        public const int Common_3170000_Panel2_comboPriorityDevice_SelectedIndexChanged     = 3170000;
        public const int Common_3180000_Panel2_chkPriorityDirectInput_CheckedChanged        = 3180000;
        public const int Common_3190000_Panel2_comboSecondaryDevice_SelectedIndexChanged    = 3190000;
        public const int Common_3200000_Panel2_chkSecondaryDirectInput_CheckedChanged       = 3200000;
        
        // WzdPanel3.cs
        public const int Common_4000000_Panel3                             = 4000000;

        /// <summary>
        /// A separate small result scheme: 0 for success, positive values for specific failures and
        /// -1 for unknown; CODE_SUCCESS equals Common_000_Success.
        /// </summary>
        public const int CODE_SUCCESS               = 0;    // 成功.
        public const int CODE_ERROR_GET_PRINTERS    = 1;    // プリンタ取得失敗.
        public const int CODE_ERROR_CHANGE_PORT     = 2;    // ポート変更失敗.
        public const int CODE_ERROR_UNKNOWN         = -1;   // 原因不明エラー.

        public const string FUNC_PORTCHANGE = "portchange";

        // UMP Manager モニタのポートモニタ名
        public const string LK114MANAGERPORT_PORTNAME = "LK-114_ManagerPort";
    }
}
