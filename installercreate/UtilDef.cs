namespace installercreate {
	class UtilDef {
		/// <summary> ツール表示用 </summary>
		public const string TOOL_TITLE = "LK-114_InstallerCreateTool";
		/// <summary> (プログラムファイル下の) アプリケーションフォルダ名 </summary>
		public const string APP_DIRNAME = "LK-114_InstallTool";
		/// <summary> LK-114 manager Port(32bit OS) インストーラファイル名 </summary>
		public const string LK114_MANAGERPORT_PATH32 = @"\LK-114_ManagerPort\32bit\Setup.exe";
		/// <summary> LK-114 manager Port(64bit OS) インストーラファイル名 </summary>
		public const string LK114_MANAGERPORT_PATH64 = @"\LK-114_ManagerPort\64bit\Setup.exe";
		/// <summary> インストールツール フォルダ </summary>
		public const string INSTFORM_PATH = @"\InstForm";
		/// <summary> LK-114 Invoke Log ファイル名 </summary>
		public const string LOG_FILENAME = @"invoke.log";
		/// <summary> invokeXMLファイル名 </summary>
		public const string XML_FILENAME = @"LogonScriptRun.xml";
		/// <summary> invokeファイル名 </summary>
		public const string FILENAME_INVOKE = "invoke.exe";
		/// <summary> authファイル名 </summary>
		public const string FILENAME_AUTH = "auth.exe";
		/// <summary> driverListファイル名 </summary>
		public const string FILENAME_DRIVERLIST = "driverList.dll";
		/// <summary> InstFormファイル名 </summary>
		public const string FILENAME_INSTFORM = "InstForm.exe";
		/// <summary> invokeファイルManifest名 </summary>
		public const string FILENAME_INVOKE_MANIFEST = "invoke.exe.manifest";
		/// <summary> 設定ファイル名 </summary>
		public const string FILENAME_USERSETTING = "UserSetting.xml";
		/// <summary>機器情報ファイル格納フォルダ名(32bit)</summary>
		public const string LK114_MANAGERPORT_PATH32_DEVICEINFO = @"\LK-114_ManagerPort\32bit\DeviceInfo";
		/// <summary> 機器情報ファイル格納フォルダ名(64bit)</summary>
		public const string LK114_MANAGERPORT_PATH64_DEVICEINFO = @"\LK-114_ManagerPort\64bit\DeviceInfo";
		/// <summary> デフォルトのSNMPv1/v2c コミュニティ名</summary>
		public const string DEFAULT_READ_COMM_NAME = "public";
		/// <summary> デフォルトのSNMPv3 UserName</summary>
		public const string DEFAULT_READ_USER_NAME = "initial";
		/// <summary> デフォルトのSNMPv3 セキュリティレベル</summary>
		public const string DEFAULT_SECURITY_LEVEL = "auth-password/piv-password";
		/// <summary> デフォルトのSNMPv3 暗号化アルゴリズム</summary>
		public const string DEFAULT_ENCR_ALGO = "DES";
		/// <summary> デフォルトのSNMPv3 認証アルゴリズム</summary>
		public const string DEFAULT_AUTH_ALGO = "MD5";



	}
}
