/*
 * Static helpers for a Windows Forms program: reading named values from an XML settings file in
 * the execute folder, building per-machine and per-user data folder paths, reading a registry
 * value, identifying the Windows version, comparing byte ranges, splitting name/IP text and
 * showing message boxes. A setting lookup runs from GetAppSetting through GetExecuteFolder and
 * LoadAppSetting to ReadAppSettings, using the section named after the lowercased executable name.
 * Most methods reset the shared static ApplicationCode to 0 and, instead of throwing, store a
 * UtilDef error code there and return an empty string or false. Nested calls reset and set it as
 * well, so it holds whatever the last method touching it left.
 */
namespace velteDor.Util
{
    using System;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Xml;
    using System.Configuration;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using System.IO;
    using Microsoft.Win32;
    public static class StdUtil
	{
		// アプリケーション名（タイトルバー）
		public static string GetApplicationCaptionName(string sTitle)
		{
        	// GetProductName resets ApplicationCode; sTitle is used only when the ProductName
        	// setting is missing or empty, and an empty sTitle leaves the caption empty.
        	string sMsgBoxCaption = StdUtil.GetProductName();

			if (sMsgBoxCaption == "" && sTitle != "")
			{
				sMsgBoxCaption = sTitle;
			}

			return sMsgBoxCaption;
		}

		// アプリケーション名（メッセージ表示用）
		public static string GetMessageCaptionName(string sTitle)
		{
        	// Same fallback rule as GetApplicationCaptionName, applied to the MessageBoxCaption
        	// setting.
        	string sMsgBoxCaption = StdUtil.GetMessageCaption();

			if (sMsgBoxCaption == "" && sTitle != "")
			{
				sMsgBoxCaption = sTitle;
			}

			return sMsgBoxCaption;
		}

		// メッセージ表示用のアプリケーション名（SetMessageCaptionName で設定）
		public static string MessageBoxCaption { get; set; } = String.Empty;

		// メッセージ表示用のアプリケーション名を設定する（設定が無い場合は実行ファイル名）
		public static void SetMessageCaptionName()
		{
			// After this call the caption is the setting or, failing that, the executable's file
			// name without extension.
			MessageBoxCaption = GetMessageCaptionName(GetFileName());
		}

		// コンボボックス表示用の「名前 (IP)」文字列
		public static string GetGroupData(string sName, string sIp)
		{
			return sName + " (" + sIp + ")";
		}

		// GetGroupData の文字列を名前と IP に分ける（IP だけの文字列は名前を空にする）
		public static void ConvertToGroupNameIP(string sText, ref string sName, ref string sIp)
		{
			int iPos = sText.LastIndexOf(" (");
			if (iPos < 0 || !sText.EndsWith(")"))
			{
				sName = String.Empty;
				sIp = sText;
				return;
			}
			sName = sText.Substring(0, iPos);
			sIp = sText.Substring(iPos + 2, sText.Length - iPos - 3);
		}

		// アプリケーションコード
		static int m_nAppCode = 0;
		/// <summary>
		/// Single static status shared by every caller and thread: 0 after success, a UtilDef
		/// Common_ value after a caught failure.
		/// </summary>
		public static int ApplicationCode
		{
			get
			{
				return m_nAppCode;
			}

			set
			{
				m_nAppCode = value;
			}
		}

		// アプリケーションコード文字列
		public static string GetAppCodeString()
		{
			string sAppCode;

			sAppCode = "(" + m_nAppCode.ToString() + ")";
			// Zero means no error and yields an empty string rather than "(0)"; 112 yields
			// "(112)".
			if (m_nAppCode == 0)
			{
				sAppCode = "";
			}

			return sAppCode;
		}

		// byte配列比較
		public static bool ByteEqual(byte[] a, byte [] b, int nStartPos, int nLength)
		{
			int i;

			// Arrays of different lengths never match, even when the compared range is identical.
			if (a.Length != b.Length )
			{
				return false;
			}

			if (nLength > a.Length)
			{
				return false;
			}

			// The range is nStartPos up to but not including nStartPos + nLength; with 8-byte
			// arrays, start 6 and length 3 end at 9 > 8 and return false, a length of 0 returns
			// true, and a negative nStartPos makes the indexer throw IndexOutOfRangeException.
			int nEndPos = nStartPos + nLength;
			if (nEndPos > a.Length)
			{
				return false;
			}

			for (i = nStartPos; i < nEndPos; i++)
			{
				if (a[i] != b[i])
				{
					return false;
				}
			}

			return true;
		}

		// 実行ファイルのあるフルパスを取得する
		public static string GetModulePath()
		{
			// GetEntryAssembly is null when no managed entry executable started the process; the
			// empty string then stands for no path.
			Assembly oasm = Assembly.GetEntryAssembly();
			if (oasm == null)
			{
				return "";
			}

			return System.IO.Path.GetDirectoryName(oasm.Location);
		}

		/// <summary>
		/// 動作OSの判定
		/// </summary>
		/// <remarks>
		/// ※本メソッドでは以下の値を取得可能
		/// OSVersion.Platform（PlatformIDの列挙型）
		/// ----------------------------------------
		/// Win32NT	        ： Windows NT（2000/XP/2003/Vista）
		/// Win32S	        ： Windows 32s
		/// Win32Windows	： Windows 95/98/Me
		/// WinCE	        ： Windows CE
		/// Unknown	        ： 不明
		/// 
		/// OSVersion.Version.Major
		/// OSVersion.Version.Minor
		/// ----------------------------------------
		/// Windows 2000	5.0
		/// Windows XP	    5.1
		/// Windows 2003	5.2
		/// Windows Vista	6.0
		/// Windows 95	    4.0.950
		/// Windows 98	    4.10
		/// Windows Me	    4.90
		/// </remarks>
		public static OSType GetTypeOS()
		{
			OperatingSystem osInfo = Environment.OSVersion;
			OSType osType = OSType.Unknown;

			// Only Win32Windows and Win32NT are examined; any other platform or unlisted version
			// stays Unknown, so NT 6.1 gives Win7 while NT 6.2 or 10.0 give Unknown.
			switch( osInfo.Platform )
			{
				case PlatformID.Win32Windows:
					if( osInfo.Version.Major == 4 )
					{
						switch( osInfo.Version.Minor )
						{
							case 0:		osType = OSType.Win95;	break;
							case 10:	osType = OSType.Win98;	break;
							case 90:	osType = OSType.WinMe;	break;
						}
					}
					break;

				case PlatformID.Win32NT:
					if( osInfo.Version.Major == 4 )
					{
						osType = OSType.WinNT;
					}
					else if( osInfo.Version.Major == 5 )
					{
						switch( osInfo.Version.Minor )
						{
							case 0:		osType = OSType.Win2000;		break;
							case 1:		osType = OSType.WinXP;			break;
							case 2:		osType = OSType.WinServer2003;	break;
						}
					}
					else if( osInfo.Version.Major == 6 )
					{
						switch( osInfo.Version.Minor )
						{
							case 0:		osType = OSType.WinVista;		break;
							case 1:		osType = OSType.Win7;			break;
						}
					}
					break;
			}

			return osType;
		}

		public static string GetCommonApplicationDataPath(bool bMakeDir)
		{
			// The settings reads below reset and may set the code again, so a failed read can
			// leave 199 while a path is still returned.
			ApplicationCode = 0;
			try
			{
				string folderpath = String.Empty; 
				string strCompanyFolderName = GetAppSetting(UtilDef.AppConfigKeyCompanyFolderName); 
				string strProductFolderName = GetAppSetting(UtilDef.AppConfigKeyProductFolderName); 
				// A missing folder name comes back empty, and Path.Combine ignores an empty part,
				// so the path then shortens toward the CommonApplicationData root.
				folderpath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),strCompanyFolderName);
				folderpath = System.IO.Path.Combine(folderpath,strProductFolderName);

				if (bMakeDir)
				{
					try
					{
						if (!System.IO.Directory.Exists(folderpath))
						{
							// Access rules are added only to a directory this call created; an
							// existing folder keeps its current ACL.
							System.IO.Directory.CreateDirectory(folderpath);
							// An ACL failure is swallowed without touching ApplicationCode,
							// leaving the new directory with its inherited permissions.
							try
							{
								DirectoryInfo newdirectoryinfo = new DirectoryInfo(folderpath);
								System.Security.AccessControl.DirectorySecurity acl;
								acl = newdirectoryinfo.GetAccessControl();

								// Grants the built-in Users group Modify rights, inherited by
								// files and subfolders created inside.
								acl.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
										FileSystemRights.Modify,
										InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
										PropagationFlags.None,
										AccessControlType.Allow));

								newdirectoryinfo.SetAccessControl(acl);
							}
							catch
							{
							}
						}
					}
					catch
					{
						// The computed path is still returned after a creation failure, so callers
						// must check ApplicationCode before using the folder.
						ApplicationCode = UtilDef.Common_199_Exception;
					}
				}

				return folderpath;
			}
			catch (System.Configuration.ConfigurationErrorsException ex) 
			{
				ApplicationCode = UtilDef.Common_112_ConfigurationErrorsException;
				return String.Empty;
			}

			catch (System.ArgumentNullException ex) 
			{
				ApplicationCode = UtilDef.Common_102_ArgumentNullException;
				return String.Empty;
			}

			catch (System.ArgumentException ex) 
			{
				ApplicationCode = UtilDef.Common_101_ArgumentException;
				return String.Empty;
			}
		}

		
		/// <summary>
		/// Same flow as GetCommonApplicationDataPath, but under the per-user LocalApplicationData
		/// folder and with no ACL change.
		/// </summary>
		public static string GetUserApplicationDataPath(bool bMakeDir)
		{
			ApplicationCode = 0;
			string folderpath = String.Empty; 

			try
			{
				string strCompanyFolderName = GetAppSetting(UtilDef.AppConfigKeyCompanyFolderName); 
				string strProductFolderName = GetAppSetting(UtilDef.AppConfigKeyProductFolderName); 

				folderpath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),strCompanyFolderName);
				folderpath = System.IO.Path.Combine(folderpath,strProductFolderName);

				if (bMakeDir)
				{
					// ディレクトリがなけれは作る。
					try
					{
						if (!System.IO.Directory.Exists(folderpath))
						{
							System.IO.Directory.CreateDirectory(folderpath);
						}
					}
					catch
					{
						ApplicationCode = UtilDef.Common_199_Exception;
					}
				}

				return folderpath;
			}
			catch (System.Configuration.ConfigurationErrorsException ex) 
			{
				ApplicationCode = UtilDef.Common_112_ConfigurationErrorsException;
				return String.Empty;
			}

			catch (System.ArgumentNullException ex) 
			{
				ApplicationCode = UtilDef.Common_102_ArgumentNullException;
				return String.Empty;
			}

			catch (System.ArgumentException ex) 
			{
				ApplicationCode = UtilDef.Common_101_ArgumentException;
				return String.Empty;
			}
		}


		public static string GetRegistryKey() 
		{
			ApplicationCode = 0;

			try 
			{
				return GetAppSetting(UtilDef.AppConfigKeyRegistryKey); 
			}
			catch (System.Configuration.ConfigurationErrorsException ex) 
			{
				ApplicationCode = UtilDef.Common_112_ConfigurationErrorsException;
				return String.Empty;
			}
		}


		public static string GetRegistryValueLanguage()
		{
			ApplicationCode = 0;

			try
			{
				// GetRegistryKey and GetAppSetting each reset ApplicationCode; a missing setting
				// gives an empty key or value name.
				string strRegistryKey = GetRegistryKey();
				string strRegistryValue = String.Empty;
				string strRegistryName = GetAppSetting(UtilDef.AppConfigKeyRegistryName);
				RegistryKey regkey;

				// Opens read-only under HKEY_LOCAL_MACHINE; a missing key returns an empty string
				// with ApplicationCode still 0, just like a missing value.
				regkey = Registry.LocalMachine.OpenSubKey(strRegistryKey, false);
				if (regkey == null)
				{
					return String.Empty;
				}

				using (regkey)
				{
					strRegistryValue = (String)regkey.GetValue(strRegistryName);
				}
				if (strRegistryValue == null)
				{
					return String.Empty;
				}

				return strRegistryValue;
			}
			catch (System.Configuration.ConfigurationErrorsException ex) 
			{
				ApplicationCode = UtilDef.Common_112_ConfigurationErrorsException;
				return String.Empty;
			}

			catch (System.ObjectDisposedException ex) 
			{
				ApplicationCode = UtilDef.Common_113_ObjectDisposedException;
				return String.Empty;
			}

			catch (System.Security.SecurityException ex) 
			{
				ApplicationCode = UtilDef.Common_111_SecurityException;
				return String.Empty;
			}

			catch (System.UnauthorizedAccessException ex) 
			{
				ApplicationCode = UtilDef.Common_110_UnauthorizedAccessException;
				return String.Empty;
			}
			
			catch (System.IO.IOException ex) 
			{
				ApplicationCode = UtilDef.Common_105_IOException;
				return String.Empty;
			}

			catch (System.ArgumentNullException ex) 
			{
				ApplicationCode = UtilDef.Common_102_ArgumentNullException;
				return String.Empty;
			}

			catch (System.ArgumentException ex) 
			{
				ApplicationCode = UtilDef.Common_101_ArgumentException;
				return String.Empty;
			}
		}

        public static string GetProductVersion()
        {
            ApplicationCode = 0;

            try
            {
                return GetAppSetting(UtilDef.AppConfigKeyVersion);
            }
            catch (Exception)
            {
                ApplicationCode = UtilDef.Common_199_Exception;
                return String.Empty;
            }
        }

        /// <summary>
        /// name of product.
        /// </summary>
        /// <returns> return string type value.</returns>
		public static string GetProductName()
		{
			ApplicationCode = 0;

			try
			{
				return GetAppSetting(UtilDef.AppConfigKeyProductName);
			}
			catch(Exception)
			{
				ApplicationCode = UtilDef.Common_199_Exception;
				return string.Empty;
			}
		}

		/// <summary>
		/// message title.
		/// </summary>
		/// <returns> return string type value.</returns>
		public static string GetMessageCaption()
		{
			ApplicationCode = 0;

			try
			{
				return GetAppSetting(UtilDef.AppConfigKeyMessageBoxCaption);
			}
			catch(Exception)
			{
				ApplicationCode = UtilDef.Common_199_Exception;
				return string.Empty;
			}
		}

        /// <summary>
        /// Display of dialog box.
        /// </summary>
        /// <param name="sMessage"> message.</param>
        /// <param name="eButton"> button type.</param>
        /// <param name="eIcon"> icon type.</param>
        /// <param name="eDefaultButton"> default button type.</param>
        /// <returns> return DialogResult value.</returns>
        public static DialogResult ShowMessageBox(string sMessage, MessageBoxButtons eButton, MessageBoxIcon eIcon, MessageBoxDefaultButton eDefaultButton)
        {
            // Reads the setting on every call rather than the MessageBoxCaption property, with no
            // executable-name fallback, so a missing setting shows an empty title.
            string sMsgBoxCaption = StdUtil.GetAppSetting(UtilDef.AppConfigKeyMessageBoxCaption);
            return MessageBox.Show(sMessage, sMsgBoxCaption, eButton, eIcon, eDefaultButton);
        }


        /// <summary>
        /// Display of dialog box.
        /// </summary>
        /// <param name="sMessage"> message.</param>
        /// <param name="eButton"> button type.</param>
        /// <param name="eIcon"> icon type.</param>
        /// <returns> return DialogResult value.</returns>
		public static DialogResult ShowMessageBox(string sMessage , MessageBoxButtons eButton, MessageBoxIcon eIcon)
		{	
			return StdUtil.ShowMessageBox(sMessage,eButton,eIcon,MessageBoxDefaultButton.Button1);
		}

        /// <summary>
        /// The judgment of the ASCII character code.
        /// </summary>
        /// <param name="sText"> string value.</param>
        /// <returns> return bool type value.</returns>
		public static bool IsASCII(string sText)
		{
			bool bResult = true;

			try
			{
				// UTF-8 encodes every non-ASCII character as bytes above 0x7F, so one such byte
				// marks the text non-ASCII, and an empty string returns true. A null string throws
				// ArgumentNullException, caught as ArgumentException, returning false with code
				// 101. ApplicationCode is not reset first, so a success leaves any earlier code in
				// place.
				byte[] buff = System.Text.Encoding.UTF8.GetBytes(sText);

				foreach (byte cData in buff)
				{
					if (cData > 0x7F) 
					{
						// 半角以外に文字がある
						bResult = false;
					} 
				}
			}
			catch(ArgumentException)
			{
				bResult = false;
				ApplicationCode = UtilDef.Common_101_ArgumentException;
			}

			return bResult;
		}

		public static String GetDebugMode()
		{
			return GetAppSetting(UtilDef.AppConfigKeyDebugMode);
		}


		public static string GetAppSetting(string strKey)
		{
			// Besides the null check, this call fills m_strPathExe with the startup path on first
			// use, which the next lookup reads.
			if(GetExecuteFolder() == null)
			{
				return String.Empty;
			}
			
			string strSetInfo = String.Empty; 
			// A missing value and a failed load both give an empty string; only ApplicationCode
			// tells an exception (199) from plain absence (0).
			if(!LoadAppSetting(m_strPathExe, strKey, ref strSetInfo))
			{
				return String.Empty;
			}
			return strSetInfo;
		}

		/// <summary>
		/// Empty means no folder chosen yet; GetExecuteFolder then substitutes the startup path.
		/// </summary>
		private static string m_strPathExe = String.Empty;
		private static string GetFileName()
		{
			// Always takes the running process's executable path, even when SetExecuteFolder
			// points elsewhere, so the settings section follows the program's own name.
			return System.IO.Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath);
		}

        
        private static bool LoadAppSetting(string strPath, string strKey, ref string strSetInfo)
		{
			ApplicationCode = 0;
			try
			{
				XmlDocument xmlFileDoc = null;

				 // 設定ファイル名。
				string strAppSetFileName = System.IO.Path.Combine(strPath, UtilDef.AppCommonAppSettingsFileName);

				// 基本情報ファイルが存在しない場合はエラー。
				if(strAppSetFileName == null || !File.Exists(strAppSetFileName))
				{
					// A missing settings file returns false with ApplicationCode still 0.
					return false;
				}

				// プログラム名のファイル名。
				string strExeName = GetFileName();

				// ファイル読み込み
				xmlFileDoc = new XmlDocument();
				// A null XmlResolver keeps Load from fetching external DTDs or entities named in
				// the file.
				xmlFileDoc.XmlResolver = null;
				xmlFileDoc.Load(strAppSetFileName);
				// Element names are compared case-sensitively with this lowercased name, so for
				// MyApp.exe the value must sit at configuration/myapp/appSettings/Key.
				strExeName = strExeName.ToLower();

				// ルートの子ノード読み出し
				XmlNode xmlRoot = xmlFileDoc.SelectSingleNode(UtilDef.AppConfigKey);
				// A file whose root is not the configuration element makes xmlRoot null; the loop
				// then throws, which is reported as 199.
				foreach (XmlNode xmlChildNode in xmlRoot.ChildNodes)
				{
					// プログラム名でアプリの子ノード検索
					if (xmlChildNode.Name == strExeName)
					{
						foreach (XmlNode xmlNode in xmlChildNode.ChildNodes)
						{
							// appSettings 検索
							if (xmlNode.Name == UtilDef.AppSettingsKey)
							{
								// appSettings - setting読み込み
								if (!ReadAppSettings(xmlNode, strKey, ref strSetInfo))
								{
									// A later appSettings block lacking the key returns false, and
									// GetAppSetting then discards any value an earlier block set.
									return false;
								}
							}
						}
						// Only the first matching section is read; if none matches, the method
						// still returns true with strSetInfo unchanged.
						break;
					}
				} 
			}
			catch(Exception)
			{
				ApplicationCode = UtilDef.Common_199_Exception;
				return false;
			}
			
			return true;
		}

		public static void SetExecuteFolder(string strPath)
		{
			// Takes effect on the next lookup; passing String.Empty makes GetExecuteFolder fall
			// back to the startup path again.
			m_strPathExe = strPath;
		}

		public static string GetExecuteFolder()
		{
			if( m_strPathExe == String.Empty )
			{
				m_strPathExe = Application.StartupPath;
			}

			return m_strPathExe;
		}
		

        private static bool ReadAppSettings(XmlNode objXmlNode, string strSettingKey, ref string strSettingInfo)
		{
			ApplicationCode = 0;

			try
			{
				// 引数の未入力チェック
				if (objXmlNode == null)
				{
					return false;
				}

				// 子ノードリストからkeyと一致する子ノードを取得
				foreach (XmlNode xmlChildNode in objXmlNode.ChildNodes)
				{
					// The first child whose element name equals the key wins, and its InnerText,
					// which joins all nested text, becomes the value.
					if (strSettingKey == xmlChildNode.Name)
					{
						strSettingInfo = xmlChildNode.InnerText;
						return true;
					}
				}
			}
			catch(Exception)
			{
				ApplicationCode = UtilDef.Common_199_Exception;
				return false;
			}

			// Reaching here means no child matched: false with ApplicationCode still 0.
			return false;
		}
	}
}
