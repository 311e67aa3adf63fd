/*
 * Drives a three-page setup wizard form. The Load handler fills the navigation panel with one
 * WzdNavi and the page panel with three page controls. The back, next and cancel handlers first
 * ask the current page, through IWizardMonSetup, whether to act; only then does UpdateWizerd move
 * the shared index m_nCurrentPageNo and UpdateControls refresh the buttons and navigation. Help
 * requests map that index to a topic in a help file found through application settings. Window
 * position is read from a user settings XML on load and written back on closing, where a missing
 * host or port brings up a Yes/No prompt that can stop the close. Every method sets
 * StdUtil.ApplicationCode to its own base value and adds an offset before logging a failure.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using velteDor.Module;
using velteDor.Navi;
using velteDor.Panel;
using velteDor.Util;

namespace velteDor
{
    public partial class WizardMonSetup : Form
    {
        /// <summary>
        /// Index of the page on show, used directly as an index into panelPage.Controls. It stays
        /// -1 until Load finishes, so the range checks in the button handlers reject any click
        /// before then. After Next on the last page it reaches 3.
        /// </summary>
        private int m_nCurrentPageNo = -1;

        /// <summary>
        /// With bRevert 0 the Win32 call returns a handle to the window's system menu that can be
        /// changed, which Load extends with a separator and a version item.
        /// </summary>
        [DllImport("USER32.dll", SetLastError = true)]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, uint bRevert);
        /// <summary>
        /// With fByPosition false, uItem is read as an item identifier rather than a position; both
        /// calls in Load pass 1.
        /// </summary>
        [DllImport("USER32.dll", SetLastError = true)]
        private static extern bool InsertMenuItem(IntPtr hMenu, uint uItem,
                            bool fByPosition, ref MENUITEMINFO lpmii);

        /// <summary>
        /// Managed copy of the Win32 menu item record, passed by reference to InsertMenuItem. The
        /// fields must stay in this order because they are laid out sequentially to match the
        /// native structure, and cbSize is filled from Marshal.SizeOf of this struct.
        /// </summary>
        private struct MENUITEMINFO
        {
            public uint cbSize;
            public uint fMask;
            public uint fType;
            public uint fState;
            public uint wID;
            public IntPtr hSubMenu;
            public IntPtr hbmpChecked;
            public IntPtr hbmpUnchecked;
            public uint dwItemData;
            public string dwTypeData;
            public uint cch;
            public IntPtr hbmpItem;
        }

        /// <summary>
        /// Command identifier stored on the added version menu item. WndProc compares the
        /// WM_SYSCOMMAND wParam against it, so both uses depend on this one value.
        /// </summary>
        private const int MENUSYSTEM_VER_ID = 5000;
        /// <summary>
        /// Page numbers are zero-based indexes into panelPage.Controls and must match the order in
        /// which Load adds WzdPanel1, WzdPanel2cl and WzdPanel3.
        /// </summary>
        private const int PANEL_PAGE1_NO = 0; 	//パネルページ１
        private const int PANEL_PAGE2_NO = 1;	//パネルページ２
        private const int PANEL_PAGE3_NO = 2;	//パネルページ３
        private const int PANEL_PAGE_TOP = 0;
        /// <summary>
        /// Last valid page index: 2 - 0 = 2. The button handlers accept only PANEL_PAGE_TOP through
        /// PANEL_PAGE_END, so adding a page needs a new constant here and a wider end value.
        /// </summary>
        private const int PANEL_PAGE_END = (PANEL_PAGE3_NO - PANEL_PAGE1_NO);
        /// <summary>
        /// Both files sit under the folder from StdUtil.GetCommonApplicationDataPath(true). The
        /// settings file holds the window position and the connection host and port checked on
        /// closing.
        /// </summary>
        private const string USER_SETTINGS_FILE_NAME = "UserSetting.xml";
        private const string LOG_FILE_NAME = "umpMonSetCL.log";


        public WizardMonSetup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets button state and captions for the page in m_nCurrentPageNo and tells the navigation
        /// panel which page is current. For an index outside 0..2, such as 3 after the last Next,
        /// it returns without changing anything. It does not show or hide pages; UpdateWizerd does
        /// that after calling this.
        /// </summary>
        private void  UpdateControls()
        {        
            // Base code for this method. On an exception 199 is added, so the logged code becomes
            // 1001199.
            StdUtil.ApplicationCode = UtilDef.Common_1001000_MainWnd_UpdateControl;

            try
            {
                switch (m_nCurrentPageNo)
                {
                    // First page: back is disabled and hidden, since there is no earlier page.
                    case PANEL_PAGE1_NO:
                        buttonPrev.Enabled = false;
                        buttonNext.Enabled = true;
                        buttonCancel.Enabled = true;
                        buttonPrev.Visible = false;
                        buttonPrev.Text = Properties.Resources.Button_Text_Back;
                        buttonNext.Text = Properties.Resources.Button_Text_Next;
                        buttonCancel.Text = Properties.Resources.Button_Text_Cancel;
                        break;
                    case PANEL_PAGE2_NO:
                        buttonPrev.Enabled = true;
                        buttonNext.Enabled = true;
                        buttonCancel.Enabled = true;
                        buttonPrev.Visible = true;
                        buttonPrev.Text = Properties.Resources.Button_Text_Back;
                        buttonNext.Text = Properties.Resources.Button_Text_Next;
                        buttonCancel.Text = Properties.Resources.Button_Text_Cancel;
                        break;
                    // Last page: back and cancel are disabled, so only Next, captioned with the
                    // completion text, can be used, and it closes the wizard with OK.
                    case PANEL_PAGE3_NO:
                        buttonPrev.Enabled = false;
                        buttonNext.Enabled = true;
                        buttonCancel.Enabled = false;
                        buttonPrev.Visible = true;
                        buttonPrev.Text = Properties.Resources.Button_Text_Back;
                        buttonNext.Text = Properties.Resources.Button_Text_Complited;
                        buttonCancel.Text = Properties.Resources.Button_Text_Cancel;
                        break;
                    default:
                        return;
                }

                // The navigation control is expected as the first child of panelNavi, added in
                // Load. Before that the panel is empty and the update is skipped. A child of
                // another type would fail the cast and be logged with +199.
                if (panelNavi.Controls.Count > 0)
                {
                    WzdNavi naviPanel = (WzdNavi)panelNavi.Controls[0];
                    naviPanel.UpdatePage(m_nCurrentPageNo);
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("UpdateControls", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
            
        }

        /// <summary>
        /// Applies a wizard operation that the current page has already approved. It moves
        /// m_nCurrentPageNo, closes the form at the end or on abort, and refreshes the buttons. It
        /// then shows only the page whose index matches and calls that page's UpdatePanel with the
        /// operation.
        /// </summary>
        private void  UpdateWizerd(WzdOpe wzdOpe)
        {
            StdUtil.ApplicationCode = UtilDef.Common_1003000_MainWnd_UpdateWizerd;
            
            try
            {
                switch (wzdOpe)
                {
                    case WzdOpe.WzdNext:
                        // Example with three pages: Next on index 2 gives 3, equal to the page
                        // count, so the dialog result becomes OK and the form is closed.
                        // Processing still continues below, where no page matches 3 and every page
                        // is hidden and disabled. When FormClosing cancels the close, it has put the
                        // index back to 2, so the last page is shown again.
                        m_nCurrentPageNo++;
                        if (m_nCurrentPageNo == panelPage.Controls.Count)
                        {
                            DialogResult = DialogResult.OK;
                            Close();
                        }
                        break;
                    case WzdOpe.WzdPrev:
                        // Clamped at the first page: Prev on index 0 stays at 0 instead of going
                        // to -1.
                        m_nCurrentPageNo = Math.Max(PANEL_PAGE_TOP, m_nCurrentPageNo - 1);
                        break;
                    // Setting DialogResult before Close makes Cancel the form's result.
                    // FormClosing still runs and keeps the form open if the connection prompt is
                    // answered No.
                    case WzdOpe.WzdAbort:
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                    default:
                        return;
                }

                // 表示状態の制御
                UpdateControls();

                // パネル画面の表示切り替え
                int i = 0;
                // The counter i stands for each page's position in panelPage.Controls, so the
                // comparison with m_nCurrentPageNo relies on the controls staying in the order
                // Load added them.
                foreach (UserControl pageObj in panelPage.Controls)
                {
                    bool bVisible = (i == m_nCurrentPageNo);
                    if (bVisible)
                    {
                        pageObj.Enabled = bVisible;
                        pageObj.Visible = bVisible;
                        // Every page control must implement IWizardMonSetup, or the cast throws
                        // and is logged with +199. UpdatePanel receives the operation that led to
                        // this page.
                        IWizardMonSetup control = (IWizardMonSetup)pageObj;
                        control.UpdatePanel(wzdOpe);
                    }
                    else
                    {
                        pageObj.Visible = bVisible;
                        pageObj.Enabled = bVisible;
                    }
                    i++;
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("UpdateWizerd", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
        }

        /// <summary>
        /// Opens the help file for the given control, at topic strURL, or at the table of contents
        /// when strURL is null or empty. Returns false, after logging, when parent is null, the
        /// HelpURL setting is empty or the resolved file does not exist.
        /// </summary>
        private bool ShowHelpFile(Control parent, String strURL)
        {
            StdUtil.ApplicationCode = UtilDef.Common_1002000_MainWnd_ShowHelpFile;

            try
            {
                // 呼び出し元のコントロールが無い場合
                if (parent == null)
                {
                    StdUtil.ApplicationCode += UtilDef.Common_054_ValueNull;
                    Sp1LogManage.WriteLog("ShowHelpFile", StdUtil.GetAppCodeString(), "");
                    return false;
                }

                // ヘルプ格納フォルダ名を取り出す
                String sHelpURL = velteDor.Util.StdUtil.GetAppSetting(UtilDef.AppConfigKeyHelpURL);
                // HelpURL names the help file itself; without it there is nothing to open.
                if (sHelpURL == String.Empty)
                {
                    Sp1LogManage.WriteLog("ShowHelpFile", StdUtil.GetAppCodeString(), "");
                    return false;
                }

                // ヘルプ格納パスを取り出す
                String sHelpPath = velteDor.Util.StdUtil.GetAppSetting(UtilDef.AppConfigKeyHelpPath);
                // ヘルプファイルへのフルパス取得
                System.IO.FileInfo fi = new System.IO.FileInfo(Application.ExecutablePath);
                // Paths are built from the executable's folder, not the working directory. The
                // HelpPath setting adds an optional subfolder.
                string helpPath = fi.Directory.FullName;
                if (sHelpPath != String.Empty)
                    helpPath = Path.Combine(helpPath, sHelpPath);
                string helpFile = Path.Combine(helpPath, sHelpURL);


                // 言語選択判定フラグ取得
                string strLanguageFlag = velteDor.Util.StdUtil.GetAppSetting(UtilDef.AppConfigKeyHelpLanguage);
                // When HelpLanguage is "true" in any letter case, a language-specific file is
                // tried first. With HelpPath "help", language "en" and HelpURL "app.chm", the
                // method looks for help\en\app.chm under the executable's folder and keeps
                // help\app.chm when that file is absent.
                if (strLanguageFlag.ToLower() == "true")
                {
                    // レジストリの言語情報を取得
                    string strLanguage = velteDor.Util.StdUtil.GetRegistryValueLanguage();
                    if (strLanguage != String.Empty)
                    {
                        string strPath = fi.Directory.FullName;
                        if (sHelpPath != String.Empty)
                            strPath = Path.Combine(strPath, sHelpPath);
                        strPath = Path.Combine(strPath, strLanguage);

                        strPath = Path.Combine(strPath, sHelpURL);
                        // The language file replaces the default only if it exists; otherwise
                        // helpFile keeps the path built above.
                        if (File.Exists(strPath))
                        {
                            helpFile = strPath;
                        }
                    }
                }

                // ファイルの存在チェック
                if (!System.IO.File.Exists(helpFile))
                {
                    // A missing file adds 51 to the base code, so the log shows 1002051.
                    StdUtil.ApplicationCode += UtilDef.Common_051_FailedFunction;
                    Sp1LogManage.WriteLog("ShowHelpFile", StdUtil.GetAppCodeString(), "");
                    return (false);
                }

                // ヘルプファイルを表示
                if (strURL != String.Empty && strURL != null)
                {
                    // strURL is passed as the topic parameter; the per-page Help_Tag resources
                    // supply it.
                    Help.ShowHelp(parent, helpFile, HelpNavigator.Topic, strURL);
                }
                else
                {
                    Help.ShowHelp(parent, helpFile, HelpNavigator.TableOfContents);
                }

            }
            catch (OutOfMemoryException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_107_OutOfMemoryException;
                Sp1LogManage.WriteLog("ShowHelpFile", StdUtil.GetAppCodeString(), 
                    ex.Message);
                return (false);
            }
            catch (ArgumentNullException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_102_ArgumentNullException;
                Sp1LogManage.WriteLog("ShowHelpFile", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
            catch (ArgumentException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_101_ArgumentException;
                Sp1LogManage.WriteLog("ShowHelpFile", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("ShowHelpFile", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
            return (true);
        }

        /// <summary>
        /// Restores the window's desktop location and window state from the user settings file.
        /// Returns false when the data folder path is empty or the file cannot be read into a
        /// SettingInfo; the form then keeps the location and state it already has.
        /// </summary>
        private bool InitializeFormStyle()
        {
            StdUtil.ApplicationCode = UtilDef.Common_1004000_MainWnd_InitializeFormStyle;

            try
            {
                SettingFileCL settingMan=null;
                SettingInfo settingInfo=null;
                string filePath=string.Empty;
                // SaveFormStyle uses the same folder and file name, so what closing writes is what
                // the next load reads.
                filePath = StdUtil.GetCommonApplicationDataPath(true);
                if (filePath == string.Empty)
                {
                    Sp1LogManage.WriteLog("InitializeFormStyle", StdUtil.GetAppCodeString(), 
                        "GetUserApplicationDataPath");
                    return false;
                }
                filePath = Path.Combine(filePath, USER_SETTINGS_FILE_NAME);

                settingMan = new SettingFileCL();
                settingInfo = settingMan.Read(filePath);
                if (settingInfo == null)
                {
                    Sp1LogManage.WriteLog("InitializeFormStyle", StdUtil.GetAppCodeString(), "Read");
                    return false;
                }
                else
                {
                    // The saved XPos and YPos become the desktop location as they are, and
                    // WindowState is applied after the position.
                    Point pos = new Point(); 
                    pos.X = settingInfo.XPos;
                    pos.Y = settingInfo.YPos;
                    // 配置座標の再設定
                    DesktopLocation = pos;
                    // フォームウィンドウの状態の設定
                    WindowState = settingInfo.WindowState;
                }
            }
            catch (OutOfMemoryException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_107_OutOfMemoryException;
                Sp1LogManage.WriteLog("InitializeFormStyle", StdUtil.GetAppCodeString(), 
                    ex.Message);
                return false;
            }
            catch (ArgumentNullException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_102_ArgumentNullException;
                Sp1LogManage.WriteLog("InitializeFormStyle", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
            catch (ArgumentException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_101_ArgumentException;
                Sp1LogManage.WriteLog("InitializeFormStyle", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("InitializeFormStyle", StdUtil.GetAppCodeString(), 
                    ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the current window location, state and size to the settings file, and reports
        /// through bServerSetting whether a host and port were already stored. bServerSetting is
        /// set to true first and replaced only after a successful write, so any early return or
        /// exception leaves it true while the method returns false.
        /// </summary>
        private bool SaveFormStyle(ref bool bServerSetting)
        {
            bServerSetting = true;

            StdUtil.ApplicationCode = UtilDef.Common_1005000_MainWnd_SaveFormStyle;

            try
            {
                SettingFileCL settingMan = null;
                SettingInfo settingInfo = null;
                // ユーザ設定ファイルのパス取得
                string filePath = null;
                bool bSave = true;

                filePath = StdUtil.GetCommonApplicationDataPath(true);
                if (filePath == string.Empty )
                {
                    Sp1LogManage.WriteLog("SaveFormStyle", StdUtil.GetAppCodeString(), 
                        "GetUserApplicationDataPath");
                    return false;
                }
                filePath = Path.Combine(filePath, USER_SETTINGS_FILE_NAME);

                settingMan = new SettingFileCL();
                settingInfo = settingMan.Read(filePath);
                // bSave records whether the file already held both ConnectionMFP1 and PortNumber1.
                // For example, a file with a host but an empty port gives false.
                if (settingInfo == null)
                {
                    bSave = false;

                }
                else
                {
                    if (string.IsNullOrEmpty(settingInfo.ConnectionMFP1) || string.IsNullOrEmpty(settingInfo.PortNumber1))
                    {
                        bSave = false;
                    }
                }

                // When the file could not be read, a new SettingInfo is written instead, so
                // closing always tries to leave a settings file that holds the window values.
                if (settingInfo == null)
                {
                    settingInfo = new SettingInfo();
                }
                settingInfo.XPos = this.DesktopLocation.X;
                settingInfo.YPos = this.DesktopLocation.Y;
                settingInfo.WindowState = this.WindowState;
                settingInfo.Width = this.Size.Width;
                settingInfo.Height = this.Size.Height;

                // Only a file that does not exist yet gets blank connection fields; an existing
                // file keeps whatever host and port it held.
                if (!File.Exists(filePath))
                {
                    //ファイルが初期インストール直後なら、接続先可能性があるホスト名も設定
                    settingInfo.ConnectionMFP1 = string.Empty;
                    settingInfo.PortNumber1 = string.Empty;
                }
                // AppPath records the executable's folder on every save.
                settingInfo.AppPath = Path.GetDirectoryName(Application.ExecutablePath);
                settingMan.Write(filePath, settingInfo);
                // Reached only after Write returns, so a failed write leaves the caller's flag at
                // true.
                bServerSetting = bSave;
            }
            catch (OutOfMemoryException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_107_OutOfMemoryException;
                Sp1LogManage.WriteLog("SaveFormStyle", StdUtil.GetAppCodeString(), 
                    ex.Message);
                return false;
            }
            catch (ArgumentNullException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_102_ArgumentNullException;
                Sp1LogManage.WriteLog("SaveFormStyle", StdUtil.GetAppCodeString(), 
                    ex.Message);
                return false;
            }
            catch (ArgumentException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_101_ArgumentException;
                Sp1LogManage.WriteLog("SaveFormStyle", StdUtil.GetAppCodeString(), 
                    ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("SaveFormStyle", StdUtil.GetAppCodeString(), 
                    ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs once before the form is shown, and the order matters. The log path is set before
        /// the later steps that log. The pages are added before they are indexed by position.
        /// m_nCurrentPageNo becomes 0 only at the end, so no button acts on a partly built wizard.
        /// </summary>
        private void WizardMonSetup_Load(object sender, EventArgs e)
        {
            StdUtil.ApplicationCode = UtilDef.Common_1010000_MainWnd_FormLoad;

            try
            {
                IntPtr hSystemMenu = GetSystemMenu(this.Handle, 0);

                MENUITEMINFO mif = new MENUITEMINFO();
                // cbSize must hold the marshalled size of the managed struct so the native call
                // accepts the record.
                mif.cbSize = (uint)(Marshal.SizeOf(typeof(MENUITEMINFO)));
                mif.fMask = 0x00000010;	//MIIM_TYPE;
                mif.fType = 0x00000800;	//MFT_SEPARATOR;
                mif.fState = 0; 	    //MFS_ENABLED;
                mif.wID = 0;
                mif.hSubMenu = IntPtr.Zero;
                mif.hbmpChecked = IntPtr.Zero;
                mif.hbmpUnchecked = IntPtr.Zero;
                mif.dwItemData = 0;
                mif.dwTypeData = "";
                mif.cch = 0;
                mif.hbmpItem = IntPtr.Zero;

                // The first insert adds a separator. The same record is then reused for the
                // version entry, with only the mask, type, identifier and text changed.
                InsertMenuItem(hSystemMenu, 1, false, ref mif);

                // With MIIM_ID set, MENUSYSTEM_VER_ID is stored on the item; that is the value
                // WndProc later receives in wParam.
                mif.fMask = 0x00000042;   //MIIM_ID | MIIM_TYPE;
                mif.fType = 0x00000000;	//MFT_STRING;
                mif.wID = MENUSYSTEM_VER_ID;
                mif.dwTypeData = Properties.Resources.Menu_Version;
                InsertMenuItem(hSystemMenu, 1, false, ref mif);
                
                // Log出力先定義ファイルのパスを設定する
                string logDefFilePath = StdUtil.GetCommonApplicationDataPath(true);
                // Log出力設定ファイルのパスを格納
                logDefFilePath = Path.Combine(logDefFilePath, LOG_FILE_NAME);
                // Log出力先定義ファイルのパスを設定
                Sp1LogManage.FilePath = logDefFilePath;


                // フォームのタイトルを設定
                this.Text = StdUtil.GetApplicationCaptionName(Properties.Resources.App_TitleName);

                // フォームスタイルの初期化
                InitializeFormStyle();
                // ナビゲーションをパネルに登録
                panelNavi.Controls.Add(new WzdNavi(this));
                // ページ１～３内容をパネルに登録
                panelPage.Controls.Add(new WzdPanel1(this));
                panelPage.Controls.Add(new WzdPanel2cl(this));
                panelPage.Controls.Add(new WzdPanel3(this));
                // 全部を見えない状態にする
                foreach (Control page in panelPage.Controls)
                {
                    // Every page fills panelPage and starts hidden, disabled and out of the tab
                    // order; the first page is shown and enabled again below.
                    page.Dock = DockStyle.Fill;
                    page.Enabled = false;
                    page.Visible = false;
                    page.TabStop = false;
                }
                // １ページ目だけ表示
                panelPage.Controls[0].Enabled = true;
                panelPage.Controls[0].Visible = true;
                panelPage.Controls[0].TabStop = true;

                // 最初のTABオーダーが１ページ目コントロールに行くよう修正
                panelPage.Controls[1].TabStop = true;

                // ウィザードの開始ページ設定
                m_nCurrentPageNo = 0; 
                // UpdateControls sets the first-page buttons. UpdateWizerd is not called here, so
                // the first page's UpdatePanel does not run at load.
                UpdateControls();

            }
            catch (OutOfMemoryException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_107_OutOfMemoryException;
                Sp1LogManage.WriteLog("WizardMonSetup_Load", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
            catch (ArgumentNullException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_102_ArgumentNullException;
                Sp1LogManage.WriteLog("WizardMonSetup_Load", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
            catch (ArgumentException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_101_ArgumentException;
                Sp1LogManage.WriteLog("WizardMonSetup_Load", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("WizardMonSetup_Load", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
        }

        /// <summary>
        /// Back, Next and Cancel share one pattern. Each rejects an index outside 0..2, lets the
        /// current page veto the operation through buttonExecute_Click, and passes the operation to
        /// UpdateWizerd only when that returns true. A false return leaves the wizard on the same
        /// page.
        /// </summary>
        private void buttonPrev_Click(object sender, EventArgs e)
        {
            StdUtil.ApplicationCode = UtilDef.Common_1020000_MainWnd_buttonPrevClick;

            try
            {
                // Before Load completes the index is -1, and after finishing it can be 3. Both
                // cases log with +52, as 1020052, and do nothing else.
                if (m_nCurrentPageNo < PANEL_PAGE_TOP || m_nCurrentPageNo > PANEL_PAGE_END)
                {
                    StdUtil.ApplicationCode += UtilDef.Common_052_OutOfRangeValue;
                    Sp1LogManage.WriteLog("buttonPrev_Click", StdUtil.GetAppCodeString(),
                        "Page:" + m_nCurrentPageNo.ToString());
                    return;
                }

                // The cast requires every page in panelPage to implement IWizardMonSetup.
                IWizardMonSetup control = (IWizardMonSetup)panelPage.Controls[m_nCurrentPageNo];
                if (control.buttonExecute_Click(WzdOpe.WzdPrev))
                {
                    // 前ページ戻り
                    UpdateWizerd(WzdOpe.WzdPrev);
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("buttonPrev_Click", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            StdUtil.ApplicationCode = UtilDef.Common_1030000_MainWnd_buttonNextClick;

            try
            {
                if (m_nCurrentPageNo < PANEL_PAGE_TOP || m_nCurrentPageNo > PANEL_PAGE_END)
                {
                    StdUtil.ApplicationCode += UtilDef.Common_052_OutOfRangeValue;
                    Sp1LogManage.WriteLog("buttonNext_Click", StdUtil.GetAppCodeString(),
                        "Page:" + m_nCurrentPageNo.ToString());
                    return;
                }

                IWizardMonSetup control = (IWizardMonSetup)panelPage.Controls[m_nCurrentPageNo];
                // On the last page, a true return makes UpdateWizerd close the form with OK.
                if (control.buttonExecute_Click(WzdOpe.WzdNext))
                {
                    // 次ページ送り
                    UpdateWizerd(WzdOpe.WzdNext);
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("buttonNext_Click", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            StdUtil.ApplicationCode = UtilDef.Common_1040000_MainWnd_buttonCancelClick;

            try
            {
                if (m_nCurrentPageNo < PANEL_PAGE_TOP || m_nCurrentPageNo > PANEL_PAGE_END)
                {
                    StdUtil.ApplicationCode += UtilDef.Common_052_OutOfRangeValue;
                    Sp1LogManage.WriteLog("buttonCancel_Click", StdUtil.GetAppCodeString(),
                        "Page:" + m_nCurrentPageNo.ToString());
                    return;
                }

                IWizardMonSetup control = (IWizardMonSetup)panelPage.Controls[m_nCurrentPageNo];
                // Abort also goes through the page first, so a page can refuse cancellation by
                // returning false.
                if (control.buttonExecute_Click(WzdOpe.WzdAbort))
                {
                    // ウィザード中断
                    UpdateWizerd(WzdOpe.WzdAbort);
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("buttonCancel_Click", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
        }

        /// <summary>
        /// Maps the current page to its help topic resource. An index outside 0..2 becomes an
        /// ArgumentOutOfRangeException, so it is logged with +103 and nothing is opened.
        /// </summary>
        private void linkLabelHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            StdUtil.ApplicationCode = UtilDef.Common_1050000_MainWnd_linkLabelHelpClicked;

            try
            {
                switch (m_nCurrentPageNo)
                {
                    case PANEL_PAGE1_NO:
                        // The return value of ShowHelpFile is not used; that method logs its own
                        // failures.
                        ShowHelpFile(this,Properties.Resources.Help_Tag_PagePanel1);
                        break;
                    case PANEL_PAGE2_NO:
                        ShowHelpFile(this, Properties.Resources.Help_Tag_PagePanel2);
                        break;
                    case PANEL_PAGE3_NO:
                        ShowHelpFile(this, Properties.Resources.Help_Tag_PagePanel3);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_103_ArgumentOutOfRangeException;
                Sp1LogManage.WriteLog("linkLabelHelp_LinkClicked", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("linkLabelHelp_LinkClicked", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
        }

        /// <summary>
        /// Same mapping as the help link, run when help is requested on the form, for example with
        /// F1.
        /// </summary>
        private void WizardMonSetup_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            StdUtil.ApplicationCode = UtilDef.Common_1060000_MainWnd_HelpRequested;

            try
            {
                switch (m_nCurrentPageNo)
                {
                    case PANEL_PAGE1_NO:
                        ShowHelpFile(this, Properties.Resources.Help_Tag_PagePanel1);
                        break;
                    case PANEL_PAGE2_NO:
                        ShowHelpFile(this, Properties.Resources.Help_Tag_PagePanel2);
                        break;
                    case PANEL_PAGE3_NO:
                        ShowHelpFile(this, Properties.Resources.Help_Tag_PagePanel3);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_103_ArgumentOutOfRangeException;
                Sp1LogManage.WriteLog("WizardMonSetup_HelpRequested", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("WizardMonSetup_HelpRequested", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
        }

        /// <summary>
        /// Runs on every close, including closes started by UpdateWizerd. The settings are saved
        /// first because their flag decides the prompt: when no host or port was stored, a Yes/No
        /// message asks whether to close anyway, and No sets e.Cancel to keep the form open and
        /// brings an index moved past the last page back to it.
        /// </summary>
        private void WizardMonSetup_FormClosing(object sender, FormClosingEventArgs e)
        {
            StdUtil.ApplicationCode = UtilDef.Common_1070000_MainWnd_FormClosing;

            try
            {
                // Starts false, but SaveFormStyle sets it to true on entry, so a save that fails
                // before its checks leaves it true and no prompt is shown.
                Boolean bServerSetting = false;
                // フォームスタイルの保存
                if (!SaveFormStyle(ref bServerSetting))
                {
                    //保存失敗
                    Sp1LogManage.WriteLog("WizardMonSetup_FormClosing", 
                        StdUtil.GetAppCodeString(), "");
                }
                //bServerSetting：はサーバー登録されているかのフラグ、
                if (!bServerSetting)  //false
                {
                    DialogResult ret = MessageBox.Show(Properties.Resources.Common_Chk_Message_NotSetting,
                        StdUtil.GetMessageCaptionName(Properties.Resources.App_TitleName), 
                        MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                    if (ret == DialogResult.No)
                    {
                        e.Cancel = true;
                        // Back on the last page when its Next had moved past it
                        m_nCurrentPageNo = Math.Min(m_nCurrentPageNo, PANEL_PAGE_END);
                    }
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("WizardMonSetup_FormClosing", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
        }

        /// <summary>
        /// Catches WM_SYSCOMMAND for the added version item and shows frmVersion modally; every
        /// other message goes to the base handler. ApplicationCode is reset on each message the
        /// window receives.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            StdUtil.ApplicationCode = UtilDef.Common_1080000_MainWnd_WndProc;

            try
            {
                if (m.Msg == 0x0112)
                {
                    // WM_SYSCOMMANDメッセージの時
                    IntPtr p = m.WParam;
                    // wParam carries the menu command identifier, which is compared with
                    // MENUSYSTEM_VER_ID.
                    int key = p.ToInt32();
                    if (key == MENUSYSTEM_VER_ID)
                    {
                        using (installercreate.VersionForm frm = new installercreate.VersionForm())
                        {
                            frm.ShowDialog();
                        }
                        // Returning here skips base.WndProc, so the default system-command
                        // handling never sees the version command.
                        return;
                    }
                }

                // An exception thrown inside the base processing is caught and logged below
                // instead of propagating.
                base.WndProc(ref m);
            }
            catch (ArgumentException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_101_ArgumentException;
                Sp1LogManage.WriteLog("WndProc", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("WndProc", StdUtil.GetAppCodeString(), 
                    ex.Message);
            }
        }
    }
}
