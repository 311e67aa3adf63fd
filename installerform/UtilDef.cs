namespace installerform
{
    internal class UtilDef
    {
        /// <summary>
        /// LK-114管理ポートのインストーラパス（32bit用）
        /// </summary>
        public const string LK114_MANAGERPORT_PATH32 = @"\LK-114_ManagerPort\32bit\Setup.exe";
        /// <summary>
        /// LK-114管理ポートのインストーラパス（64bit用）
        /// </summary>
        public const string LK114_MANAGERPORT_PATH64 = @"\LK-114_ManagerPort\64bit\Setup.exe";

        public const string DEFAULT_VERSION = "0.0.00000";

        /// <summary>
        ///プロダクトフォルダ名
        /// </summary>
        public const string PRODUCT_FOLDER = "LK-114_ManagerPort";
        /// <summary>
        /// ツールのタイトル名
        /// </summary>
        public const string TOOL_TITLE = "LK-114_InstallTool";

        /// <summary>
        /// 設定ファイル
        /// </summary>
        public const string SETTINGFILE_NAME = "deviceSetting.xml";
        /// <summary>
        /// ユーザー設定ファイル
        /// </summary>
        public const string USERSETTINGFILE_NAME = "UserSetting.xml";
        /// <summary>
        /// 設定実行ファイル
        /// </summary>
        public const string SETTING_EXE = "umpMonSetCL.exe";
        /// <summary>
        /// セキュリティロック用実行ファイル
        /// </summary>
        public const string AUTH_EXE = "auth.exe";
        /// <summary>
        /// ドライバリストDLL
        /// </summary>
        public const string DRIVERLIST_DLL = "driverList.dll";
        /// <summary>
        /// ドライバリストDLLメインクラス名
        /// </summary>
        public const string DRIVERLIST_CLASS = "DriverList";

        /// <summary>
        /// ツールの32BitFile Path
        /// </summary>
        public const string DLL_LK32_FilePath = "LK32FilePath";
        /// <summary>
        /// ツールの32Bit ProductName
        /// </summary>
        public const string DLL_LK32_ProductName = "LK32ProductName";
        /// <summary>
        /// ツールの32Bit ProductVersion
        /// </summary>
        public const string DLL_LK32_ProductVersion = "LK32ProductVersion";
        /// <summary>
        /// ツールの32Bit FileByteSize
        /// </summary>
        public const string DLL_LK32_FileByteSize = "LK32FileByteSize";
        /// <summary>
        /// ツールの64BitFile Path
        /// </summary>
        public const string DLL_LK64_FilePath = "LK64FilePath";
        /// <summary>
        /// ツールの64Bit ProductName
        /// </summary>
        public const string DLL_LK64_ProductName = "LK64ProductName";
        /// <summary>
        /// ツールの64Bit ProductVersion
        /// </summary>
        public const string DLL_LK64_ProductVersion = "LK64ProductVersion";
        /// <summary>
        /// ツールの64Bit FileByteSize
        /// </summary>
        public const string DLL_LK64_FileByteSize = "LK64FileByteSize";

        /// <summary>
        /// ドライバリストKEY
        /// </summary>
        public const string DLL_DRIVER_KEY = "DriverKey";
        /// <summary>
        /// ドライバリスト表示名
        /// </summary>
        public const string DLL_DRIVER_DISPLAYFILENAME = "DriverDisplayFileName";
        /// <summary>
        /// ドライバFile Path
        /// </summary>
        public const string DLL_DRIVER_FILEPATH = "DriverFilePath";
        /// <summary>
        /// ドライバFile FileByteSize
        /// </summary>
        public const string DLL_DRIVER_FILEBYTESIZE = "DriverFileByteSize";
        /// <summary>
        /// ドライバFile FileName
        /// </summary>
        public const string DLL_DRIVER_FILENAME = "DriverFileName";
        /// <summary>
        /// ドライバFile ProductName
        /// </summary>
        public const string DLL_DRIVER_PRODUCTNAME = "DriverProductName";
        /// <summary>
        /// ドライバFile ProductVersion
        /// </summary>
        public const string DLL_DRIVER_PRODUCTVERSION = "DriverProductVersion";

        /// <summary>
        /// 関数名(ポートチェンジ用ドライバ)
        /// </summary>
        public const string FUNC_PORTCHANGE = "portchange";

        /// <summary>
        /// インストール成功失敗
        /// </summary>
        public static bool bIsResultSuccess;
    }
}
