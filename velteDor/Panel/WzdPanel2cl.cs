/*
 * Hosts one wizard page where the user picks a required primary device and an optional secondary
 * device, each as an address and a port, plus a notification choice, and saves them to a user
 * settings file. When the wizard moves forward into the page, InitializePanel reads the device
 * list file and the user settings file, fills both drop-downs and shows the stored values, either
 * by selecting the matching device or by switching to direct text entry. When the wizard moves
 * forward out of the page, SavePortSetting runs CheckInputData, which validates the entries in a
 * fixed order and then probes each device with a TCP connect, and only after that writes the
 * settings together with the wizard window's position and size. Each method first sets the shared
 * StdUtil.ApplicationCode, so any log line or error message carries the code of the step that was
 * running.
 */
namespace velteDor.Panel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Threading;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Security.Cryptography.X509Certificates;
    using System.Net.Security;

    using velteDor.Module;
    using velteDor.Util;
    using velteDor.Properties;

    /// <summary>
    /// Implements the wizard callbacks (UpdatePanel and the button handlers) so the hosting wizard
    /// can drive the page; the network probe runs inside buttonExecute_Click and blocks the calling
    /// thread while it waits.
    /// </summary>
    public class WzdPanel2cl : System.Windows.Forms.UserControl, IWizardMonSetup
    {
        /// <summary>
        /// Milliseconds ConnectOpen waits for the connect callback, so an unreachable device holds
        /// the caller up to 4 seconds, and two probes can take up to 8.
        /// </summary>
        private const int m_Timeout = 4000;

        /// <summary>
        /// Port shown when the stored setting has no port for a device; it is kept as text because
        /// it goes straight into a text box.
        /// </summary>
        private const string DEFAULT_PORT_NUM = "9100";

        #region コントロール

        private System.Windows.Forms.Label labelExplanation;
        private System.Windows.Forms.GroupBox grpBoxSecondaryInfo;
        private System.Windows.Forms.TextBox textSecondaryPortNo;
        private System.Windows.Forms.TextBox textSecondaryMFP;
        private System.Windows.Forms.Label labelSecondaryComment2;
        private System.Windows.Forms.Label labelSecondaryComment1;
        private System.Windows.Forms.Label labelSecondaryPortNo;
        private System.Windows.Forms.Label labelSecondaryMFP;
        private System.Windows.Forms.GroupBox grpBoxPriorityInfo;
        private System.Windows.Forms.TextBox textPriorityPortNo;
        private System.Windows.Forms.TextBox textPriorityMFP;
        private System.Windows.Forms.Label labelPriorityComment2;
        private System.Windows.Forms.Label labelPriorityComment1;
        private System.Windows.Forms.Label labelPriorityPortNo;
        private System.Windows.Forms.Label labelPriorityMFP;
        /// <summary>
        /// Wizard window passed in at construction; SavePortSetting reads its desktop location,
        /// size and window state to store them with the port settings.
        /// </summary>
        private WizardMonSetup m_fmWzd;
        private System.Windows.Forms.GroupBox grpBoxSecondaryInfo2;
        private System.Windows.Forms.GroupBox grpBoxPriorityInfo2;
        private System.Windows.Forms.Label labelSecondaryDevice;
        private System.Windows.Forms.CheckBox chkSecondaryDirectInput;
        private System.Windows.Forms.ComboBox comboSecondaryDevice;
        private System.Windows.Forms.Label labelPriorityDevice;
        private System.Windows.Forms.CheckBox chkPriorityDirectInput;
        private System.Windows.Forms.ComboBox comboPriorityDevice;
        private System.Windows.Forms.GroupBox grpBoxNotifySetting;
        private System.Windows.Forms.RadioButton rdoBtnBoth;
        private System.Windows.Forms.RadioButton rdoBtnNone;
        private System.Windows.Forms.RadioButton rdoBtnError;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WzdPanel2cl(WizardMonSetup fmWzd)
        {
            InitializeComponent();
            // If this is null at save time, SavePortSetting reads the existing settings file
            // instead of taking the window geometry.
            m_fmWzd = fmWzd;
        }

        #endregion

        #region コンポーネント初期化

        /// <summary>
        /// Texts, positions and sizes come from the localized resources for this type. The handlers
        /// for key filtering, select-on-focus, device choice and the direct-input toggles are
        /// attached here, and rdoBtnBoth starts checked so one notification option is selected even
        /// before any settings are loaded.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WzdPanel2cl));
            this.labelExplanation = new System.Windows.Forms.Label();
            this.grpBoxSecondaryInfo = new System.Windows.Forms.GroupBox();
            this.labelSecondaryDevice = new System.Windows.Forms.Label();
            this.grpBoxSecondaryInfo2 = new System.Windows.Forms.GroupBox();
            this.textSecondaryPortNo = new System.Windows.Forms.TextBox();
            this.textSecondaryMFP = new System.Windows.Forms.TextBox();
            this.labelSecondaryComment2 = new System.Windows.Forms.Label();
            this.labelSecondaryComment1 = new System.Windows.Forms.Label();
            this.labelSecondaryPortNo = new System.Windows.Forms.Label();
            this.labelSecondaryMFP = new System.Windows.Forms.Label();
            this.chkSecondaryDirectInput = new System.Windows.Forms.CheckBox();
            this.comboSecondaryDevice = new System.Windows.Forms.ComboBox();
            this.grpBoxPriorityInfo = new System.Windows.Forms.GroupBox();
            this.labelPriorityDevice = new System.Windows.Forms.Label();
            this.chkPriorityDirectInput = new System.Windows.Forms.CheckBox();
            this.comboPriorityDevice = new System.Windows.Forms.ComboBox();
            this.grpBoxPriorityInfo2 = new System.Windows.Forms.GroupBox();
            this.textPriorityPortNo = new System.Windows.Forms.TextBox();
            this.textPriorityMFP = new System.Windows.Forms.TextBox();
            this.labelPriorityComment2 = new System.Windows.Forms.Label();
            this.labelPriorityComment1 = new System.Windows.Forms.Label();
            this.labelPriorityPortNo = new System.Windows.Forms.Label();
            this.labelPriorityMFP = new System.Windows.Forms.Label();
            this.grpBoxNotifySetting = new System.Windows.Forms.GroupBox();
            this.rdoBtnNone = new System.Windows.Forms.RadioButton();
            this.rdoBtnError = new System.Windows.Forms.RadioButton();
            this.rdoBtnBoth = new System.Windows.Forms.RadioButton();
            this.grpBoxSecondaryInfo.SuspendLayout();
            this.grpBoxSecondaryInfo2.SuspendLayout();
            this.grpBoxPriorityInfo.SuspendLayout();
            this.grpBoxPriorityInfo2.SuspendLayout();
            this.grpBoxNotifySetting.SuspendLayout();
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
            // grpBoxSecondaryInfo
            // 
            this.grpBoxSecondaryInfo.AccessibleDescription = null;
            this.grpBoxSecondaryInfo.AccessibleName = null;
            resources.ApplyResources(this.grpBoxSecondaryInfo, "grpBoxSecondaryInfo");
            this.grpBoxSecondaryInfo.BackgroundImage = null;
            this.grpBoxSecondaryInfo.Controls.Add(this.labelSecondaryDevice);
            this.grpBoxSecondaryInfo.Controls.Add(this.grpBoxSecondaryInfo2);
            this.grpBoxSecondaryInfo.Controls.Add(this.chkSecondaryDirectInput);
            this.grpBoxSecondaryInfo.Controls.Add(this.comboSecondaryDevice);
            this.grpBoxSecondaryInfo.Font = null;
            this.grpBoxSecondaryInfo.Name = "grpBoxSecondaryInfo";
            this.grpBoxSecondaryInfo.TabStop = false;
            // 
            // labelSecondaryDevice
            // 
            this.labelSecondaryDevice.AccessibleDescription = null;
            this.labelSecondaryDevice.AccessibleName = null;
            resources.ApplyResources(this.labelSecondaryDevice, "labelSecondaryDevice");
            this.labelSecondaryDevice.Font = null;
            this.labelSecondaryDevice.Name = "labelSecondaryDevice";
            // 
            // grpBoxSecondaryInfo2
            // 
            this.grpBoxSecondaryInfo2.AccessibleDescription = null;
            this.grpBoxSecondaryInfo2.AccessibleName = null;
            resources.ApplyResources(this.grpBoxSecondaryInfo2, "grpBoxSecondaryInfo2");
            this.grpBoxSecondaryInfo2.BackgroundImage = null;
            this.grpBoxSecondaryInfo2.Controls.Add(this.textSecondaryPortNo);
            this.grpBoxSecondaryInfo2.Controls.Add(this.textSecondaryMFP);
            this.grpBoxSecondaryInfo2.Controls.Add(this.labelSecondaryComment2);
            this.grpBoxSecondaryInfo2.Controls.Add(this.labelSecondaryComment1);
            this.grpBoxSecondaryInfo2.Controls.Add(this.labelSecondaryPortNo);
            this.grpBoxSecondaryInfo2.Controls.Add(this.labelSecondaryMFP);
            this.grpBoxSecondaryInfo2.Font = null;
            this.grpBoxSecondaryInfo2.Name = "grpBoxSecondaryInfo2";
            this.grpBoxSecondaryInfo2.TabStop = false;
            // 
            // textSecondaryPortNo
            // 
            this.textSecondaryPortNo.AccessibleDescription = null;
            this.textSecondaryPortNo.AccessibleName = null;
            resources.ApplyResources(this.textSecondaryPortNo, "textSecondaryPortNo");
            this.textSecondaryPortNo.BackgroundImage = null;
            this.textSecondaryPortNo.Font = null;
            this.textSecondaryPortNo.Name = "textSecondaryPortNo";
            this.textSecondaryPortNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textSecondaryPortNo_KeyPress);
            this.textSecondaryPortNo.Enter += new System.EventHandler(this.textSecondaryPortNo_Enter);
            // 
            // textSecondaryMFP
            // 
            this.textSecondaryMFP.AccessibleDescription = null;
            this.textSecondaryMFP.AccessibleName = null;
            resources.ApplyResources(this.textSecondaryMFP, "textSecondaryMFP");
            this.textSecondaryMFP.BackgroundImage = null;
            this.textSecondaryMFP.Font = null;
            this.textSecondaryMFP.Name = "textSecondaryMFP";
            this.textSecondaryMFP.Enter += new System.EventHandler(this.textSecondaryMFP_Enter);
            // 
            // labelSecondaryComment2
            // 
            this.labelSecondaryComment2.AccessibleDescription = null;
            this.labelSecondaryComment2.AccessibleName = null;
            resources.ApplyResources(this.labelSecondaryComment2, "labelSecondaryComment2");
            this.labelSecondaryComment2.Font = null;
            this.labelSecondaryComment2.Name = "labelSecondaryComment2";
            // 
            // labelSecondaryComment1
            // 
            this.labelSecondaryComment1.AccessibleDescription = null;
            this.labelSecondaryComment1.AccessibleName = null;
            resources.ApplyResources(this.labelSecondaryComment1, "labelSecondaryComment1");
            this.labelSecondaryComment1.Font = null;
            this.labelSecondaryComment1.Name = "labelSecondaryComment1";
            // 
            // labelSecondaryPortNo
            // 
            this.labelSecondaryPortNo.AccessibleDescription = null;
            this.labelSecondaryPortNo.AccessibleName = null;
            resources.ApplyResources(this.labelSecondaryPortNo, "labelSecondaryPortNo");
            this.labelSecondaryPortNo.Font = null;
            this.labelSecondaryPortNo.Name = "labelSecondaryPortNo";
            // 
            // labelSecondaryMFP
            // 
            this.labelSecondaryMFP.AccessibleDescription = null;
            this.labelSecondaryMFP.AccessibleName = null;
            resources.ApplyResources(this.labelSecondaryMFP, "labelSecondaryMFP");
            this.labelSecondaryMFP.Font = null;
            this.labelSecondaryMFP.Name = "labelSecondaryMFP";
            // 
            // chkSecondaryDirectInput
            // 
            this.chkSecondaryDirectInput.AccessibleDescription = null;
            this.chkSecondaryDirectInput.AccessibleName = null;
            resources.ApplyResources(this.chkSecondaryDirectInput, "chkSecondaryDirectInput");
            this.chkSecondaryDirectInput.BackgroundImage = null;
            this.chkSecondaryDirectInput.Font = null;
            this.chkSecondaryDirectInput.Name = "chkSecondaryDirectInput";
            this.chkSecondaryDirectInput.UseVisualStyleBackColor = true;
            this.chkSecondaryDirectInput.CheckedChanged += new System.EventHandler(this.chkSecondaryDirectInput_CheckedChanged);
            // 
            // comboSecondaryDevice
            // 
            this.comboSecondaryDevice.AccessibleDescription = null;
            this.comboSecondaryDevice.AccessibleName = null;
            resources.ApplyResources(this.comboSecondaryDevice, "comboSecondaryDevice");
            this.comboSecondaryDevice.BackgroundImage = null;
            this.comboSecondaryDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSecondaryDevice.Font = null;
            this.comboSecondaryDevice.FormattingEnabled = true;
            this.comboSecondaryDevice.Name = "comboSecondaryDevice";
            this.comboSecondaryDevice.SelectedIndexChanged += new System.EventHandler(this.comboSecondaryDevice_SelectedIndexChanged);
            // 
            // grpBoxPriorityInfo
            // 
            this.grpBoxPriorityInfo.AccessibleDescription = null;
            this.grpBoxPriorityInfo.AccessibleName = null;
            resources.ApplyResources(this.grpBoxPriorityInfo, "grpBoxPriorityInfo");
            this.grpBoxPriorityInfo.BackgroundImage = null;
            this.grpBoxPriorityInfo.Controls.Add(this.labelPriorityDevice);
            this.grpBoxPriorityInfo.Controls.Add(this.chkPriorityDirectInput);
            this.grpBoxPriorityInfo.Controls.Add(this.comboPriorityDevice);
            this.grpBoxPriorityInfo.Controls.Add(this.grpBoxPriorityInfo2);
            this.grpBoxPriorityInfo.Font = null;
            this.grpBoxPriorityInfo.Name = "grpBoxPriorityInfo";
            this.grpBoxPriorityInfo.TabStop = false;
            // 
            // labelPriorityDevice
            // 
            this.labelPriorityDevice.AccessibleDescription = null;
            this.labelPriorityDevice.AccessibleName = null;
            resources.ApplyResources(this.labelPriorityDevice, "labelPriorityDevice");
            this.labelPriorityDevice.Font = null;
            this.labelPriorityDevice.Name = "labelPriorityDevice";
            // 
            // chkPriorityDirectInput
            // 
            this.chkPriorityDirectInput.AccessibleDescription = null;
            this.chkPriorityDirectInput.AccessibleName = null;
            resources.ApplyResources(this.chkPriorityDirectInput, "chkPriorityDirectInput");
            this.chkPriorityDirectInput.BackgroundImage = null;
            this.chkPriorityDirectInput.Font = null;
            this.chkPriorityDirectInput.Name = "chkPriorityDirectInput";
            this.chkPriorityDirectInput.UseVisualStyleBackColor = true;
            this.chkPriorityDirectInput.CheckedChanged += new System.EventHandler(this.chkPriorityDirectInput_CheckedChanged);
            // 
            // comboPriorityDevice
            // 
            this.comboPriorityDevice.AccessibleDescription = null;
            this.comboPriorityDevice.AccessibleName = null;
            resources.ApplyResources(this.comboPriorityDevice, "comboPriorityDevice");
            this.comboPriorityDevice.BackgroundImage = null;
            this.comboPriorityDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPriorityDevice.Font = null;
            this.comboPriorityDevice.FormattingEnabled = true;
            this.comboPriorityDevice.Name = "comboPriorityDevice";
            this.comboPriorityDevice.SelectedIndexChanged += new System.EventHandler(this.comboPriorityDevice_SelectedIndexChanged);
            // 
            // grpBoxPriorityInfo2
            // 
            this.grpBoxPriorityInfo2.AccessibleDescription = null;
            this.grpBoxPriorityInfo2.AccessibleName = null;
            resources.ApplyResources(this.grpBoxPriorityInfo2, "grpBoxPriorityInfo2");
            this.grpBoxPriorityInfo2.BackgroundImage = null;
            this.grpBoxPriorityInfo2.Controls.Add(this.textPriorityPortNo);
            this.grpBoxPriorityInfo2.Controls.Add(this.textPriorityMFP);
            this.grpBoxPriorityInfo2.Controls.Add(this.labelPriorityComment2);
            this.grpBoxPriorityInfo2.Controls.Add(this.labelPriorityComment1);
            this.grpBoxPriorityInfo2.Controls.Add(this.labelPriorityPortNo);
            this.grpBoxPriorityInfo2.Controls.Add(this.labelPriorityMFP);
            this.grpBoxPriorityInfo2.Font = null;
            this.grpBoxPriorityInfo2.Name = "grpBoxPriorityInfo2";
            this.grpBoxPriorityInfo2.TabStop = false;
            // 
            // textPriorityPortNo
            // 
            this.textPriorityPortNo.AccessibleDescription = null;
            this.textPriorityPortNo.AccessibleName = null;
            resources.ApplyResources(this.textPriorityPortNo, "textPriorityPortNo");
            this.textPriorityPortNo.BackgroundImage = null;
            this.textPriorityPortNo.Font = null;
            this.textPriorityPortNo.Name = "textPriorityPortNo";
            this.textPriorityPortNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textPriorityPortNo_KeyPress);
            this.textPriorityPortNo.Enter += new System.EventHandler(this.textPriorityPortNo_Enter);
            // 
            // textPriorityMFP
            // 
            this.textPriorityMFP.AccessibleDescription = null;
            this.textPriorityMFP.AccessibleName = null;
            resources.ApplyResources(this.textPriorityMFP, "textPriorityMFP");
            this.textPriorityMFP.BackgroundImage = null;
            this.textPriorityMFP.Font = null;
            this.textPriorityMFP.Name = "textPriorityMFP";
            this.textPriorityMFP.Enter += new System.EventHandler(this.textPriorityMFP_Enter);
            // 
            // labelPriorityComment2
            // 
            this.labelPriorityComment2.AccessibleDescription = null;
            this.labelPriorityComment2.AccessibleName = null;
            resources.ApplyResources(this.labelPriorityComment2, "labelPriorityComment2");
            this.labelPriorityComment2.Font = null;
            this.labelPriorityComment2.Name = "labelPriorityComment2";
            // 
            // labelPriorityComment1
            // 
            this.labelPriorityComment1.AccessibleDescription = null;
            this.labelPriorityComment1.AccessibleName = null;
            resources.ApplyResources(this.labelPriorityComment1, "labelPriorityComment1");
            this.labelPriorityComment1.Font = null;
            this.labelPriorityComment1.Name = "labelPriorityComment1";
            // 
            // labelPriorityPortNo
            // 
            this.labelPriorityPortNo.AccessibleDescription = null;
            this.labelPriorityPortNo.AccessibleName = null;
            resources.ApplyResources(this.labelPriorityPortNo, "labelPriorityPortNo");
            this.labelPriorityPortNo.Font = null;
            this.labelPriorityPortNo.Name = "labelPriorityPortNo";
            // 
            // labelPriorityMFP
            // 
            this.labelPriorityMFP.AccessibleDescription = null;
            this.labelPriorityMFP.AccessibleName = null;
            resources.ApplyResources(this.labelPriorityMFP, "labelPriorityMFP");
            this.labelPriorityMFP.Font = null;
            this.labelPriorityMFP.Name = "labelPriorityMFP";
            // 
            // grpBoxNotifySetting
            // 
            this.grpBoxNotifySetting.AccessibleDescription = null;
            this.grpBoxNotifySetting.AccessibleName = null;
            resources.ApplyResources(this.grpBoxNotifySetting, "grpBoxNotifySetting");
            this.grpBoxNotifySetting.BackgroundImage = null;
            this.grpBoxNotifySetting.Controls.Add(this.rdoBtnNone);
            this.grpBoxNotifySetting.Controls.Add(this.rdoBtnError);
            this.grpBoxNotifySetting.Controls.Add(this.rdoBtnBoth);
            this.grpBoxNotifySetting.Font = null;
            this.grpBoxNotifySetting.Name = "grpBoxNotifySetting";
            this.grpBoxNotifySetting.TabStop = false;
            // 
            // rdoBtnNone
            // 
            this.rdoBtnNone.AccessibleDescription = null;
            this.rdoBtnNone.AccessibleName = null;
            resources.ApplyResources(this.rdoBtnNone, "rdoBtnNone");
            this.rdoBtnNone.BackgroundImage = null;
            this.rdoBtnNone.Font = null;
            this.rdoBtnNone.Name = "rdoBtnNone";
            this.rdoBtnNone.TabStop = true;
            this.rdoBtnNone.UseVisualStyleBackColor = true;
            // 
            // rdoBtnError
            // 
            this.rdoBtnError.AccessibleDescription = null;
            this.rdoBtnError.AccessibleName = null;
            resources.ApplyResources(this.rdoBtnError, "rdoBtnError");
            this.rdoBtnError.BackgroundImage = null;
            this.rdoBtnError.Font = null;
            this.rdoBtnError.Name = "rdoBtnError";
            this.rdoBtnError.TabStop = true;
            this.rdoBtnError.UseVisualStyleBackColor = true;
            // 
            // rdoBtnBoth
            // 
            this.rdoBtnBoth.AccessibleDescription = null;
            this.rdoBtnBoth.AccessibleName = null;
            resources.ApplyResources(this.rdoBtnBoth, "rdoBtnBoth");
            this.rdoBtnBoth.BackgroundImage = null;
            this.rdoBtnBoth.Checked = true;
            this.rdoBtnBoth.Font = null;
            this.rdoBtnBoth.Name = "rdoBtnBoth";
            this.rdoBtnBoth.TabStop = true;
            this.rdoBtnBoth.UseVisualStyleBackColor = true;
            // 
            // WzdPanel2cl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.grpBoxNotifySetting);
            this.Controls.Add(this.grpBoxPriorityInfo);
            this.Controls.Add(this.grpBoxSecondaryInfo);
            this.Controls.Add(this.labelExplanation);
            this.Font = null;
            this.Name = "WzdPanel2cl";
            this.grpBoxSecondaryInfo.ResumeLayout(false);
            this.grpBoxSecondaryInfo.PerformLayout();
            this.grpBoxSecondaryInfo2.ResumeLayout(false);
            this.grpBoxSecondaryInfo2.PerformLayout();
            this.grpBoxPriorityInfo.ResumeLayout(false);
            this.grpBoxPriorityInfo.PerformLayout();
            this.grpBoxPriorityInfo2.ResumeLayout(false);
            this.grpBoxPriorityInfo2.PerformLayout();
            this.grpBoxNotifySetting.ResumeLayout(false);
            this.grpBoxNotifySetting.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region IWizardMonSetupメソッド

        /// <summary>
        /// ウィザードパネル更新
        /// </summary>
        /// <param name="wzdOpe">操作情報</param>
        public void UpdatePanel(WzdOpe wzdOpe)
        {
            // Marks this step in the shared code before anything below can log.
            StdUtil.ApplicationCode = UtilDef.Common_3050000_Panel2_UpdatePanel;

            // Only a forward move into the page reloads the lists and stored values; any other
            // operation leaves what the user already entered.
            if (wzdOpe == WzdOpe.WzdNext)
            {
                InitializePanel();
            }
        }

        /// <summary>
        /// 「次へ」・「実行」ボタン押下時処理
        /// </summary>
        /// <remarks>数値チェック、MFP疎通チェック、ポート番号登録</remarks>
        public bool buttonExecute_Click(WzdOpe wzdOpe)
        {
            StdUtil.ApplicationCode = 3050000;

            // Validation, probing and saving run only on a forward move; for any other operation
            // this handler returns true at once.
            if (wzdOpe == WzdOpe.WzdNext)
            {
                // Returns false when any check, probe or the file write fails; each failed input
                // check has already shown its own message box.
                if (!SavePortSetting())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// キャンセルボタン押下時処理
        /// </summary>
        /// <returns></returns>
        public bool buttonCancel_Click()
        {
            // Settings are written only by SavePortSetting, so cancelling returns true without
            // touching the settings file.
            StdUtil.ApplicationCode = UtilDef.Common_3020000_Panel2_buttonCancelClick;
            return true;
        }

        /// <summary>
        /// ウィザード終了ボタン押下時処理
        /// </summary>
        public bool buttonSysClose_Click()
        {
            // Allows closing without saving; nothing typed on this page is written.
            StdUtil.ApplicationCode = UtilDef.Common_3030000_Panel2_buttonSysCloseClick;
            return true;
        }

        /// <summary>
        /// 閉じるボタン押下時処理
        /// </summary>
        public bool buttonCompleted_Click()
        {
            // Returns true without saving; the file is written only on a forward move through
            // buttonExecute_Click.
            StdUtil.ApplicationCode = UtilDef.Common_3040000_Panel2_buttonCompletedClick;
            return true;
        }

        #endregion

        #region 内部メソッド

        #region イベント

        /// <summary>
        /// テキスト項目フォーカス取得処理
        /// テキストのテキストが全選択された状態になる。
        /// </summary>
        private void textPriorityMFP_Enter(object sender, EventArgs e)
        {
            StdUtil.ApplicationCode = UtilDef.Common_3110000_Panel2_textPriorityMFPEnter;
            try
            {
                // Selecting the whole text on focus lets a new address replace the old one in a
                // single typing pass.
                this.textPriorityMFP.SelectAll();
            }
            catch (Exception ex)
            {
                // += adds the exception code onto the step code set at entry, so the log shows
                // both the handler and the failure kind; the handler then returns and leaves the
                // text as it was.
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("textPriorityMFP_Enter", StdUtil.GetAppCodeString(), ex.Message);
                return;
            }
        }

        /// <summary>
        /// ポート番号 フォーカス取得処理
        /// テキストのテキストが全選択された状態になる。
        /// </summary>
        private void textPriorityPortNo_Enter(object sender, EventArgs e)
        {
            StdUtil.ApplicationCode = UtilDef.Common_3120000_Panel2_textPriorityPortNoEnter;
            try
            {
                // Same select-all behaviour for the port box.
                this.textPriorityPortNo.SelectAll();
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("textPriorityPortNo_Enter", StdUtil.GetAppCodeString(), ex.Message);
                return;
            }
        }

        /// <summary>
        /// テキスト項目フォーカス取得処理
        /// テキストのテキストが全選択された状態になる。
        /// </summary>
        private void textSecondaryMFP_Enter(object sender, EventArgs e)
        {
            StdUtil.ApplicationCode = UtilDef.Common_3130000_Panel2_textSecondaryMFPEnter;
            try
            {
                this.textSecondaryMFP.SelectAll();
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("textSecondaryMFP_Enter", StdUtil.GetAppCodeString(), ex.Message);
                return;
            }
        }

        /// <summary>
        /// ポート番号 フォーカス取得処理
        /// テキストのテキストが全選択された状態になる。
        /// </summary>
        private void textSecondaryPortNo_Enter(object sender, EventArgs e)
        {
            StdUtil.ApplicationCode = UtilDef.Common_3140000_Panel2_textSecondaryPortNoEnter;
            try
            {
                this.textSecondaryPortNo.SelectAll();
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("textSecondaryPortNo_Enter", StdUtil.GetAppCodeString(), ex.Message);
                return;
            }
        }

        /// <summary>
        /// テキスト項目キー入力処理
        /// ポート番号の項目に数値のみ入力されるようにする
        /// </summary>
        private void textPriorityPortNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            StdUtil.ApplicationCode = UtilDef.Common_3150000_Panel2_textPriorityPortNoKeyPress;
            try
            {
                // Digits pass, and control characters also pass so Backspace and similar editing
                // keys still work. Anything else, for example '-' or 'a', is swallowed by setting
                // Handled. Text set from the device list or the settings file bypasses this
                // filter, so InputCheck_PriorityMFPPortNo still range-checks the value.
                if (e.KeyChar >= '0' && e.KeyChar <= '9' || char.IsControl(e.KeyChar))
                {
                    // 何もしない
                }
                else
                {
                    e.Handled = true;	// 該当するキー以外すべて処理しない
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("textPriorityPortNo_KeyPress", StdUtil.GetAppCodeString(), ex.Message);
                return;
            }
        }

        /// <summary>
        /// テキスト項目キー入力処理
        /// ポート番号の項目に数値のみ入力されるようにする
        /// </summary>
        private void textSecondaryPortNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            StdUtil.ApplicationCode = UtilDef.Common_3160000_Panel2_textSecondaryPortNoKeyPress;
            try
            {
                // Same filter as the primary port box.
                if (e.KeyChar >= '0' && e.KeyChar <= '9' || char.IsControl(e.KeyChar))
                {
                    // 何もしない
                }
                else
                {
                    e.Handled = true;	// 該当するキー以外すべて処理しない
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("textSecondaryPortNo_KeyPress", StdUtil.GetAppCodeString(), ex.Message);
                return;
            }
        }

        /// <summary>
        /// コンボボックス値変更処理
        /// ・IPアドレス・ポート番号のテキストボックス値反映
        /// </summary>
        private void comboPriorityDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            StdUtil.ApplicationCode = UtilDef.Common_3170000_Panel2_comboPriorityDevice_SelectedIndexChanged;
            try
            {
                // Index -1, the state set when direct input is switched on, is ignored so the text
                // boxes keep their values; index 0 is the blank entry and copies an empty address
                // and port.
                if (comboPriorityDevice.SelectedIndex > -1)
                {
                    // Items are DeviceItem objects added in InitializePanel, so the cast holds for
                    // any selected entry.
                    textPriorityMFP.Text = ((DeviceItem)comboPriorityDevice.SelectedItem).Address;
                    textPriorityPortNo.Text = ((DeviceItem)comboPriorityDevice.SelectedItem).Port;
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("comboPriorityDevice_SelectedIndexChanged", StdUtil.GetAppCodeString(), ex.Message);
                return;
            }
        }

        /// <summary>
        /// チェックボックス値変更処理
        /// ・直接入力の有効無効設定
        /// </summary>
        private void chkPriorityDirectInput_CheckedChanged(object sender, EventArgs e)
        {
            StdUtil.ApplicationCode = UtilDef.Common_3180000_Panel2_chkPriorityDirectInput_CheckedChanged;
            try
            {
                // Turning direct input on captures the current address and port, clears the
                // selection and writes the captured values back, so the user starts editing from
                // the device that was selected. Turning it off only swaps the control states; the
                // text boxes keep what was typed until another device is chosen.
                if (chkPriorityDirectInput.Checked)
                {
                    // 直接入力有効化
                    string sMFP = textPriorityMFP.Text;
                    string sPortNo = textPriorityPortNo.Text;

                    // 入力欄コンボボックスで初期化
                    comboPriorityDevice.SelectedIndex = -1;

                    // コンボボックス値変化の影響を受けない変数に退避した現在の値に再代入
                    textPriorityMFP.Text = sMFP;
                    // After the reset the drop-down shows nothing while the text boxes still hold
                    // the previous device.
                    textPriorityPortNo.Text = sPortNo;

                    // This sets Checked to true again; that does not fire this handler a second
                    // time because the value does not change, so the call does not recurse.
                    PriorityMFP_DirectInputControl(true);
                }
                else
                {
                    // 入力欄コンボボックスで設定
                    PriorityMFP_DirectInputControl(false);
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("chkPriorityDirectInput_CheckedChanged", StdUtil.GetAppCodeString(), ex.Message);
                return;
            }
        }

        /// <summary>
        /// コンボボックス値変更処理
        /// ・IPアドレス・ポート番号のテキストボックス値反映
        /// </summary>
        private void comboSecondaryDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            StdUtil.ApplicationCode = UtilDef.Common_3190000_Panel2_comboSecondaryDevice_SelectedIndexChanged;
            try
            {
                // Same rules as the primary handler: -1 is ignored, and the blank entry at index 0
                // clears both boxes.
                if (comboSecondaryDevice.SelectedIndex > -1)
                {
                    textSecondaryMFP.Text = ((DeviceItem)comboSecondaryDevice.SelectedItem).Address;
                    textSecondaryPortNo.Text = ((DeviceItem)comboSecondaryDevice.SelectedItem).Port;
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("comboSecondaryDevice_SelectedIndexChanged", StdUtil.GetAppCodeString(), ex.Message);
                return;
            }
        }

        /// <summary>
        /// チェックボックス値変更処理
        /// ・直接入力の有効無効設定
        /// </summary>
        private void chkSecondaryDirectInput_CheckedChanged(object sender, EventArgs e)
        {
            StdUtil.ApplicationCode = UtilDef.Common_3200000_Panel2_chkSecondaryDirectInput_CheckedChanged;
            try
            {
                // Mirrors the primary toggle for the secondary device, including the capture and
                // restore around clearing the selection.
                if (chkSecondaryDirectInput.Checked)
                {
                    // 直接入力有効化
                    string sMFP = textSecondaryMFP.Text;
                    string sPortNo = textSecondaryPortNo.Text;

                    // 入力欄コンボボックスで初期化
                    comboSecondaryDevice.SelectedIndex = -1;

                    // コンボボックス値変化の影響を受けない変数に退避した現在の値に再代入
                    textSecondaryMFP.Text = sMFP;
                    textSecondaryPortNo.Text = sPortNo;

                    // As with the primary device, Checked is already true here, so no further
                    // CheckedChanged event fires.
                    SecondaryMFP_DirectInputControl(true);
                }
                else
                {
                    // 入力欄コンボボックスで設定
                    SecondaryMFP_DirectInputControl(false);
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("chkSecondaryDirectInput_CheckedChanged", StdUtil.GetAppCodeString(), ex.Message);
                return;
            }
        }

        #endregion

        #region 初期化関連

        /// <summary>
        /// パネル初期化メソッド
        /// </summary>
        private bool InitializePanel()
        {
            StdUtil.ApplicationCode = UtilDef.Common_3001000_Panel2_InitializePanel;
            try
            {
                SettingFileCL objSettingFileCL = null;
                SettingInfo objSetting = null;
                string sPath = null;

                // Sets the control's Text from the application title held in resources.
                this.Text = StdUtil.GetApplicationCaptionName(Resources.App_TitleName);

                // [-- user setting --]
                if (UtilDef.AppCommonUserSettingsFileName == string.Empty)
                {
                    // Fails early when no user settings file name is defined, before any list is
                    // built.
                    Sp1LogManage.WriteLog("InitializePanel", StdUtil.GetAppCodeString(), "AppCommonUserSettingsFileName");
                    return false;
                }

                // [-- client setting --]
                sPath = StdUtil.GetCommonApplicationDataPath(true);
                // An empty data path stops initialization; both files read below are looked up in
                // this folder.
                if (sPath == string.Empty)
                {
                    Sp1LogManage.WriteLog("InitializePanel", StdUtil.GetAppCodeString(), "GetModulePath");
                    return false;
                }

                // デバイス情報取得
                string strCommonApplicationDataPath = sPath;
                // The device list file sits in the same common application data folder as the user
                // settings file.
                string strDeviceConfigPath = System.IO.Path.Combine(strCommonApplicationDataPath, UtilDef.AppCommonDeviceSettingsFileName);
                DeviceSettingFileCL objDeviceSettingFileCL = null;
                List<DeviceInfo> listDevicesInfo = null;
                objDeviceSettingFileCL = new DeviceSettingFileCL();
                // A null or empty result leaves both drop-downs empty, which switches both devices
                // to direct input below.
                listDevicesInfo = objDeviceSettingFileCL.Read(strDeviceConfigPath);

                // Clearing first lets a repeated forward move rebuild the lists without
                // duplicating entries.
                comboPriorityDevice.Items.Clear();
                comboSecondaryDevice.Items.Clear();

                if (listDevicesInfo != null && 0 < listDevicesInfo.Count)
                {
                    // 主印刷機：保存領域を持っているデバイスを抽出
                    foreach (DeviceInfo objDevice in listDevicesInfo)
                    {
                        // Only devices flagged IsStorage go into the primary list, while every
                        // device goes into the secondary list. Example: devices A (storage) and B
                        // (no storage) give primary items [blank, A] and secondary items [blank,
                        // A, B].
                        if (objDevice.IsStorage)
                        {
                            // 空リスト追加
                            if (0 == comboPriorityDevice.Items.Count)
                            {
                                // The blank entry is inserted just before the first real item, so
                                // index 0 is always blank, and a list with no matching devices
                                // stays completely empty rather than holding a lone blank.
                                comboPriorityDevice.Items.Add(new DeviceItem("", "", ""));
                            }
                            // リストに追加
                            comboPriorityDevice.Items.Add(new DeviceItem(objDevice.Address, objDevice.Port, objDevice.Name));
                        }

                        // 空リスト追加
                        if (0 == comboSecondaryDevice.Items.Count)
                        {
                            // Same blank-first rule for the secondary list, which gets it as soon
                            // as any device exists.
                            comboSecondaryDevice.Items.Add(new DeviceItem("", "", ""));
                        }
                        // リストに追加
                        comboSecondaryDevice.Items.Add(new DeviceItem(objDevice.Address, objDevice.Port, objDevice.Name));
                    }
                }

                // コンボボックスで設定していない場合、すぐに入力できるようにする
                if (0 == comboPriorityDevice.Items.Count)
                {
                    // No selectable devices: the text boxes become editable and the address box
                    // gets focus so the user can type at once.
                    PriorityMFP_DirectInputControl(true);
                    textPriorityMFP.Focus();
                }
                else
                {
                    // Devices exist: start in drop-down mode; UpdatePanelInfo may still switch to
                    // direct input when the stored address matches no device.
                    PriorityMFP_DirectInputControl(false);
                    comboPriorityDevice.Focus();
                }

                if (0 == comboSecondaryDevice.Items.Count)
                {
                    // The secondary device has no focus call, so focus stays where the primary
                    // branch put it.
                    SecondaryMFP_DirectInputControl(true);
                }
                else
                {
                    SecondaryMFP_DirectInputControl(false);
                }

                // sPath now points at the user settings file instead of the folder.
                sPath = System.IO.Path.Combine(sPath, UtilDef.AppCommonUserSettingsFileName);
                objSettingFileCL = new SettingFileCL();

                // ユーザー設定読込み
                objSetting = objSettingFileCL.Read(sPath);

                // A failed read stops here; the lists stay filled, but no stored values are shown.
                if (objSetting == null)
                {
                    Sp1LogManage.WriteLog("InitializePanel", StdUtil.GetAppCodeString(), "Read");
                    return false;
                }

                // The stored values are applied only after both lists exist, because
                // UpdatePanelInfo looks up matching items in them.
                if (!UpdatePanelInfo(objSetting))
                {
                    Sp1LogManage.WriteLog("InitializePanel", StdUtil.GetAppCodeString(), "UpdatePanelInfo");
                    return false;
                }
            }
            catch (OutOfMemoryException ex)
            {
                // Exception-specific codes are added onto the step code so the log line shows
                // which kind of failure occurred.
                StdUtil.ApplicationCode += UtilDef.Common_107_OutOfMemoryException;
                Sp1LogManage.WriteLog("InitializePanel", StdUtil.GetAppCodeString(), ex.Message);
                return false;
            }
            catch (ArgumentNullException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_102_ArgumentNullException;
                Sp1LogManage.WriteLog("InitializePanel", StdUtil.GetAppCodeString(), ex.Message);
            }
            catch (ArgumentException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_101_ArgumentException;
                Sp1LogManage.WriteLog("InitializePanel", StdUtil.GetAppCodeString(), ex.Message);
            }
            catch (Exception ex)
            {
                // The general handler replaces the step code rather than adding to it.
                StdUtil.ApplicationCode = UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("InitializePanel", StdUtil.GetAppCodeString(), ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="objSetting">ユーザー設定情報</param>
        private bool UpdatePanelInfo(SettingInfo objSetting)
        {
            StdUtil.ApplicationCode = UtilDef.Common_3002000_Panel2_UpdatePanelInfo;
            try
            {
                // A null setting is refused before any control is touched.
                if (objSetting == null)
                {
                    Sp1LogManage.WriteLog("UpdatePanelInfo", StdUtil.GetAppCodeString(), "objSetting");
                    return false;
                }

                // MFP
                this.textPriorityMFP.Text = objSetting.ConnectionMFP1;

                // An empty stored port falls back to 9100, which lies inside the 1 to 65535 range
                // checked before saving.
                if (string.IsNullOrEmpty(objSetting.PortNumber1))
                {
                    this.textPriorityPortNo.Text = DEFAULT_PORT_NUM;
                }
                else
                {
                    this.textPriorityPortNo.Text = objSetting.PortNumber1;
                }

                this.textSecondaryMFP.Text = objSetting.ConnectionMFP2;

                // Same fallback for the secondary port, so the box shows 9100 even when no
                // secondary address is stored.
                if (string.IsNullOrEmpty(objSetting.PortNumber2))
                {
                    this.textSecondaryPortNo.Text = DEFAULT_PORT_NUM;
                }
                else
                {
                    this.textSecondaryPortNo.Text = objSetting.PortNumber2;
                }

                // 通知設定
                switch (objSetting.NotifySetting)
                {
                    case SettingInfo.eNotifySetting.Both:
                        this.rdoBtnBoth.Checked = true;
                        break;
                    case SettingInfo.eNotifySetting.Error:
                        this.rdoBtnError.Checked = true;
                        break;
                    case SettingInfo.eNotifySetting.None:
                        this.rdoBtnNone.Checked = true;
                        break;
                }

                // 主印刷機コンボボックスのアイテムがMFPの値と一致する場合、コンボボックスに反映する
                foreach (DeviceItem listitem in comboPriorityDevice.Items)
                {
                    // A match needs both the address and the port to be equal as text. Example: a
                    // stored address X with an empty port becomes X with 9100, so it selects a
                    // device listed as X/9100 but not one listed as X/515. The blank entry matches
                    // only when both boxes are empty.
                    if (listitem.Address == textPriorityMFP.Text && listitem.Port == textPriorityPortNo.Text)
                    {
                        // Setting SelectedItem fires the SelectedIndexChanged handler, which
                        // writes the same address and port back into the text boxes.
                        comboPriorityDevice.SelectedItem = listitem;
                        break;
                    }
                }
                // 副機コンボボックスのアイテムがMFPの値と一致する場合、コンボボックスに反映する
                foreach (DeviceItem listitem in comboSecondaryDevice.Items)
                {
                    if (listitem.Address == textSecondaryMFP.Text && listitem.Port == textSecondaryPortNo.Text)
                    {
                        comboSecondaryDevice.SelectedItem = listitem;
                        break;
                    }
                }

                // The mode is decided here only when an address is stored; with an empty address
                // the mode chosen in InitializePanel stays.
                if (textPriorityMFP.Text != "")
                {
                    // Index > 0 means a real device matched, since index 0 is the blank entry;
                    // otherwise the stored address is shown as direct input.
                    if (comboPriorityDevice.SelectedIndex > 0)
                    {
                        PriorityMFP_DirectInputControl(false);
                        comboPriorityDevice.Focus();
                    }
                    else
                    {
                        PriorityMFP_DirectInputControl(true);
                        textPriorityMFP.Focus();
                    }
                }

                if (textSecondaryMFP.Text != "")
                {
                    // Same decision for the secondary device, without moving focus.
                    if (comboSecondaryDevice.SelectedIndex > 0)
                    {
                        SecondaryMFP_DirectInputControl(false);
                    }
                    else
                    {
                        SecondaryMFP_DirectInputControl(true);
                    }
                }
            }
            catch (InvalidEnumArgumentException ex)
            {
                // This handler sets its code rather than adding it to the step code.
                StdUtil.ApplicationCode = UtilDef.Common_106_InvalidEnumArgumentException;
                Sp1LogManage.WriteLog("UpdatePanelInfo", StdUtil.GetAppCodeString(), ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("UpdatePanelInfo", StdUtil.GetAppCodeString(), ex.Message);
                return false;
            }

            return true;
        }

        #endregion

        #region 登録関連

        /// <summary>
        /// ポート番号を登録する
        /// </summary>
        private bool SavePortSetting()
        {
            // The wait cursor covers validation and the network probes, which can take several
            // seconds; each early return inside the try restores the default cursor first.
            Cursor.Current = Cursors.WaitCursor;

            StdUtil.ApplicationCode = UtilDef.Common_3003000_Panel2_SavePortSetting;
            try
            {
                // The wizard is used here only as a Form, for its window geometry.
                Form form = m_fmWzd;

                SettingFileCL objSettingFileCL = null;
                SettingInfo objSetting = null;
                string sPath = null;

                // 入力チェック
                if (!CheckInputData())
                {
                    // CheckInputData has already shown a message and moved focus, so only the
                    // cursor and the log are handled here.
                    Cursor.Current = Cursors.Default;

                    Sp1LogManage.WriteLog("SavePortSetting", StdUtil.GetAppCodeString(), "CheckInputData");
                    return false;
                }

                sPath = StdUtil.GetCommonApplicationDataPath(true);

                // No message box is shown on this path; the failure is only logged.
                if (sPath == null)
                {
                    Cursor.Current = Cursors.Default;

                    Sp1LogManage.WriteLog("SavePortSetting", StdUtil.GetAppCodeString(), "GetModulePath");
                    return false;
                }

                // The same file name that InitializePanel read is rebuilt from the data folder.
                sPath = System.IO.Path.Combine(sPath, UtilDef.AppCommonUserSettingsFileName);

                // A new SettingInfo is filled instead of reading the file back, so when the wizard
                // form is present only the fields set below, plus that object's own values, are
                // written.
                objSetting = new SettingInfo();
                objSettingFileCL = new SettingFileCL();

                // ユーザー設定
                if (form != null)
                {
                    objSetting.XPos = form.DesktopLocation.X;
                    objSetting.YPos = form.DesktopLocation.Y;
                    objSetting.WindowState = form.WindowState;
                    objSetting.Width = form.Size.Width;
                    objSetting.Height = form.Size.Height;
                }
                else
                {
                    // Without a form, the stored settings are loaded and then overwritten field by
                    // field, so the saved window geometry is kept.
                    Sp1LogManage.WriteLog("SavePortSetting", "", "FromData null");

                    objSetting = objSettingFileCL.Read(sPath);
                }

                // The text boxes hold the address and port whether they came from the drop-down or
                // were typed, so they are the single source for what is saved.
                objSetting.ConnectionMFP1 = this.textPriorityMFP.Text;
                objSetting.PortNumber1 = this.textPriorityPortNo.Text;

                objSetting.ConnectionMFP2 = this.textSecondaryMFP.Text;
                // The secondary port is written only when a secondary address is given; otherwise
                // PortNumber2 keeps whatever objSetting already holds, which is the stored value
                // when the file was read.
                if (!String.IsNullOrEmpty(this.textSecondaryMFP.Text))
                {
                    objSetting.PortNumber2 = this.textSecondaryPortNo.Text;
                }
                
                // All three radio buttons sit in one group box, so at most one is checked;
                // anything that is not Both or Error is saved as None.
                if (this.rdoBtnBoth.Checked)
                {
                    objSetting.NotifySetting = SettingInfo.eNotifySetting.Both;
                }
                else if (this.rdoBtnError.Checked)
                {
                    objSetting.NotifySetting = SettingInfo.eNotifySetting.Error;
                }
                else
                {
                    objSetting.NotifySetting = SettingInfo.eNotifySetting.None;
                }

                // applicationPath設定
                objSetting.AppPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);

                // A failed write is the one save failure here that shows a message box, using the
                // same failed-save text as the unexpected-error path in CheckInputData.
                if (!objSettingFileCL.Write(sPath, objSetting))
                {
                    Cursor.Current = Cursors.Default;

                    MessageBox.Show(Resources.Common_Err_Message_FailedSaveFile + StdUtil.GetAppCodeString(),
                                    StdUtil.GetMessageCaptionName(Resources.App_TitleName),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                    Sp1LogManage.WriteLog("SavePortSetting", StdUtil.GetAppCodeString(), "");
                    return false;
                }
            }
            catch (OutOfMemoryException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_107_OutOfMemoryException;
                Sp1LogManage.WriteLog("SavePortSetting", StdUtil.GetAppCodeString(), ex.Message);
                return false;
            }
            catch (ArgumentNullException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_102_ArgumentNullException;
                Sp1LogManage.WriteLog("SavePortSetting", StdUtil.GetAppCodeString(), ex.Message);
                return false;
            }
            catch (ArgumentException ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_101_ArgumentException;
                Sp1LogManage.WriteLog("SavePortSetting", StdUtil.GetAppCodeString(), ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                // The general handler replaces the step code and logs the stack trace as a second
                // line.
                StdUtil.ApplicationCode = UtilDef.Common_199_Exception;
                Sp1LogManage.WriteLog("SavePortSetting", StdUtil.GetAppCodeString(), ex.Message);
                Sp1LogManage.WriteLog("SavePortSetting", StdUtil.GetAppCodeString(), ex.StackTrace);
                return false;
            }

            Cursor.Current = Cursors.Default;

            return true;
        }

        /// <summary>
        /// 入力チェック
        /// テキストボックスで入力された値のチェック
        /// </summary>
        private bool CheckInputData()
        {
            // The checks run in a fixed order and stop at the first failure, each showing its own
            // message: field checks first, then the duplicate check, and the network probes last.
            // No connection is attempted until the text is valid, and Convert.ToInt32 in the
            // probes always receives a range-checked numeric port.
            try
            {
                // 主印刷機
                if (!InputCheck_PriorityMFP())
                {
                    return false;
                }

                // 主機ポート番号
                if (!InputCheck_PriorityMFPPortNo())
                {
                    return false;
                }

                // 副機
                if (!InputCheck_SecondaryMFP())
                {
                    return false;
                }

                // 副機ポート番号
                if (!InputCheck_SecondaryMFPPortNo())
                {
                    return false;
                }

                // 入力デバイス重複チェック
                if (!InputCheck_DuplicateMFP())
                {
                    return false;
                }

                // MFP疎通確認 - 主機MFP
                if (!InputCheck_PriorityMFP_Authentication())
                {
                    return false;
                }

                // MFP疎通確認 - 副機MFP
                if (!InputCheck_SecondaryMFP_Authentication())
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Reached only when a check throws instead of returning false; it reuses the
                // save-failure message.
                StdUtil.ApplicationCode = UtilDef.Common_199_Exception;
                MessageBox.Show(Resources.Common_Err_Message_FailedSaveFile + StdUtil.GetAppCodeString(),
                                StdUtil.GetMessageCaptionName(Resources.App_TitleName),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                Sp1LogManage.WriteLog("CheckInputData", StdUtil.GetAppCodeString(), ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 主印刷機入力チェック
        /// </summary>
        private bool InputCheck_PriorityMFP()
        {
            // The primary device is mandatory, so both the address and the port must be non-empty.
            if (textPriorityMFP.Text == string.Empty || textPriorityPortNo.Text == string.Empty)
            {
                StdUtil.ApplicationCode = UtilDef.Common_205_PriorityMFPArgument;
                MessageBox.Show(Resources.Common_Err_Message_NotSettingPriorityMFP + StdUtil.GetAppCodeString(),
                                StdUtil.GetMessageCaptionName(Resources.App_TitleName),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                Sp1LogManage.WriteLog("InputCheck_PriorityMFP", StdUtil.GetAppCodeString(), "");

                // 直接入力選択時の未設定時フォーカス処理
                if (comboPriorityDevice.Enabled)
                {
                    // In drop-down mode focus goes to the list; in direct-input mode it goes to
                    // whichever box is empty, checking the address first.
                    comboPriorityDevice.Focus();
                }
                else if (textPriorityMFP.Text == string.Empty)
                {
                    textPriorityMFP.Focus();
                }
                else
                {
                    this.textPriorityPortNo.Focus();
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// 主印刷機ポート番号入力チェック
        /// </summary>
        private bool InputCheck_PriorityMFPPortNo()
        {
            Int32 iPortNo = 0;
            // TryParse leaves 0 for text that is not a whole number, so such text fails the range
            // check. Example: "9100" passes, while "0", "70000" and empty text fail.
            Int32.TryParse(textPriorityPortNo.Text, out iPortNo);

            if (iPortNo < 1 || iPortNo > 65535)
            {
                StdUtil.ApplicationCode = UtilDef.Common_206_PriorityMFPPortNoArgument;
                MessageBox.Show(Resources.Common_Err_Message_FailedOverPortNo + StdUtil.GetAppCodeString(),
                                StdUtil.GetMessageCaptionName(Resources.App_TitleName),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                Sp1LogManage.WriteLog("InputCheck_PriorityMFPPortNo", StdUtil.GetAppCodeString(), "PortNo" + textPriorityPortNo);
                textPriorityPortNo.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// 副機入力チェック
        /// </summary>
        private bool InputCheck_SecondaryMFP()
        {
            // The secondary device is optional: an empty address passes, and only an address
            // without a port is rejected.
            if (textSecondaryMFP.Text != string.Empty && textSecondaryPortNo.Text == string.Empty)
            {
                StdUtil.ApplicationCode = UtilDef.Common_207_SecondaryMFPArgument;
                MessageBox.Show(Resources.Common_Err_Message_NotSettingSecondaryMFP + StdUtil.GetAppCodeString(),
                                StdUtil.GetMessageCaptionName(Resources.App_TitleName),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                Sp1LogManage.WriteLog("InputCheck_SecondaryMFP", StdUtil.GetAppCodeString(), "");

                // 直接入力選択時の未設定時フォーカス処理
                if (comboSecondaryDevice.Enabled)
                {
                    // Focus follows the same mode rule as the primary check.
                    comboSecondaryDevice.Focus();
                }
                else if (textSecondaryMFP.Text == string.Empty)
                {
                    textSecondaryMFP.Focus();
                }
                else
                {
                    this.textSecondaryPortNo.Focus();
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// 副機ポート番号入力チェック
        /// </summary>
        private bool InputCheck_SecondaryMFPPortNo()
        {
            // The range check applies only when a secondary address is given, with the same 1 to
            // 65535 rule as the primary port.
            if (!String.IsNullOrEmpty(textSecondaryMFP.Text) && textSecondaryPortNo.Text != string.Empty)
            {
                Int32 iPortNo = 0;
                Int32.TryParse(textSecondaryPortNo.Text, out iPortNo);

                if (iPortNo < 1 || iPortNo > 65535)
                {
                    StdUtil.ApplicationCode = UtilDef.Common_208_SecondaryMFPPortNoArgument;
                    MessageBox.Show(Resources.Common_Err_Message_FailedOverPortNo + StdUtil.GetAppCodeString(),
                                    StdUtil.GetMessageCaptionName(Resources.App_TitleName),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                    Sp1LogManage.WriteLog("InputCheck_SecondaryMFPPortNo", StdUtil.GetAppCodeString(), "PortNo" + textSecondaryPortNo);
                    textSecondaryPortNo.Focus();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 主機のMFP接続確認
        /// </summary>
        /// <returns></returns>
        private bool InputCheck_PriorityMFP_Authentication()
        {
            string sLog = string.Empty;

            try
            {
                // The port text was range-checked earlier in CheckInputData, so the conversion
                // succeeds; any failure inside ConnectOpen reaches this method as an exception.
                ConnectOpen(this.textPriorityMFP.Text, System.Convert.ToInt32(this.textPriorityPortNo.Text));
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                // Both handlers show the same message and move focus the same way: to the list in
                // drop-down mode, otherwise to the address box.
                StdUtil.ApplicationCode += UtilDef.Common_209_PriorityMFPConnArgument;
                MessageBox.Show(Resources.Common_Err_Message_FailedAccessPriorityMFP + StdUtil.GetAppCodeString(),
                                StdUtil.GetMessageCaptionName(Resources.App_TitleName),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                Sp1LogManage.WriteLog("InputCheck_PriorityMFP_Authentication", StdUtil.GetAppCodeString(), sLog + ", " + ex.Message);

                if (comboPriorityDevice.Enabled)
                {
                    comboPriorityDevice.Focus();
                }
                else
                {
                    textPriorityMFP.Focus();
                }
                return false;
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_209_PriorityMFPConnArgument;
                MessageBox.Show(Resources.Common_Err_Message_FailedAccessPriorityMFP + StdUtil.GetAppCodeString(),
                                StdUtil.GetMessageCaptionName(Resources.App_TitleName),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                Sp1LogManage.WriteLog("InputCheck_PriorityMFP_Authentication", StdUtil.GetAppCodeString(), sLog + ", " + ex.Message);

                if (comboPriorityDevice.Enabled)
                {
                    comboPriorityDevice.Focus();
                }
                else
                {
                    textPriorityMFP.Focus();
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// 副機のMFP接続確認
        /// </summary>
        /// <returns></returns>
        private bool InputCheck_SecondaryMFP_Authentication()
        {
            string sLog = string.Empty;

            try
            {
                // With no secondary address there is nothing to probe, and the check passes.
                if (this.textSecondaryMFP.Text != string.Empty)
                {
                    ConnectOpen(this.textSecondaryMFP.Text, System.Convert.ToInt32(this.textSecondaryPortNo.Text));
                }
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                // The failure codes and focus rules are the same as for the primary probe, using
                // the secondary code, message and controls.
                StdUtil.ApplicationCode += UtilDef.Common_210_SecondaryMFPConnArgument;
                MessageBox.Show(Resources.Common_Err_Message_FailedAccessSecondaryMFP + StdUtil.GetAppCodeString(),
                                StdUtil.GetMessageCaptionName(Resources.App_TitleName),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                Sp1LogManage.WriteLog("InputCheck_SecondaryMFP_Authentication", StdUtil.GetAppCodeString(), sLog + ", " + ex.Message);

                if (comboSecondaryDevice.Enabled)
                {
                    comboSecondaryDevice.Focus();
                }
                else
                {
                    textSecondaryMFP.Focus();
                }
                return false;
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_210_SecondaryMFPConnArgument;
                MessageBox.Show(Resources.Common_Err_Message_FailedAccessSecondaryMFP + StdUtil.GetAppCodeString(),
                                StdUtil.GetMessageCaptionName(Resources.App_TitleName),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                Sp1LogManage.WriteLog("InputCheck_SecondaryMFP_Authentication", StdUtil.GetAppCodeString(), sLog + ", " + ex.Message);

                if (comboSecondaryDevice.Enabled)
                {
                    comboSecondaryDevice.Focus();
                }
                else
                {
                    textSecondaryMFP.Focus();
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// 証明書検証コールバックメソッド
        /// </summary>
        /// <returns>成功：true</returns>
        private static bool CertificateValidationCallback(
            object sender,
            X509Certificate certificate,
            X509Chain chainSsl,
            SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;

        }
		
        /// <summary>
        /// MFP管理ポートとのコネクション
        /// </summary>
        /// <param name="sServerName">MFPのIPアドレス</param>
        /// <param name="iPortNo">ポート番号</param>
        /// <returns></returns>
        private void ConnectOpen(string sServerName, int iPortNo)
        {
            // ConnectCallback signals this event when the connect attempt completes, whether it
            // succeeded or failed.
            ManualResetEvent clientDone = new ManualResetEvent(false);
            clientDone.Reset();
            TcpClient objTcpClient = null;
            try
            {
                try
                {
                    // IPアドレスかどうかを確認
                    System.Net.IPAddress ipAddress;
                    // An IP literal is connected directly, using a client created for the matching
                    // address family; any other text is passed to BeginConnect as a host name.
                    if (System.Net.IPAddress.TryParse(sServerName, out ipAddress))
                    {
                        // IPアドレスの場合はインスタンス化するために必ずアドレスファミリを指定する
                        objTcpClient = new TcpClient(ipAddress.AddressFamily);

                        // クライアント(動作PC)からTCPで送る情報を非同期的に接続要求を開始
                        objTcpClient.BeginConnect(
                            ipAddress,
                            iPortNo,
                            new AsyncCallback(ConnectCallback),
                            clientDone);
                    }
                    else
                    {
                        objTcpClient = new TcpClient();

                        // クライアント(動作PC)からTCPで送る情報を非同期的に接続要求を開始
                        objTcpClient.BeginConnect(
                            sServerName,
                            iPortNo,
                            new AsyncCallback(ConnectCallback),
                            clientDone);
                    }

                    // Waits at most m_Timeout (4000 ms); if there is no signal in time, the probe
                    // is treated as a failed connection.
                    if (!clientDone.WaitOne(m_Timeout))
                    {
                        throw new System.Net.Sockets.SocketException();
                    }
                    // 応答済みなら解放する（タイムアウト時は後から来るコールバックがSetするため残す）
                    clientDone.Close();
                }
                catch (Exception)
                {
                    // Any exception raised here, including the timeout above and anything
                    // BeginConnect throws, is replaced by a plain SocketException, so callers see
                    // a single exception type.
                    throw new System.Net.Sockets.SocketException();
                }
                // A signalled event only means the attempt finished; a refused connection signals
                // as well, so the Connected flag decides success.
                if (!objTcpClient.Client.Connected)
                {
                    throw new System.Net.Sockets.SocketException();
                }
            }
            finally
            {
                // The client is closed whenever it was created, so a successful probe only opens
                // and closes the connection and sends no data.
                if (objTcpClient != null)
                {
                    objTcpClient.Close();
                    objTcpClient = null;
                }
            }
        }

        /// <summary>
        /// 接続要求完了時の処理
        /// </summary>
        private void ConnectCallback(IAsyncResult result)
        {
            // The event arrives as the AsyncState given to BeginConnect; signalling it releases
            // the WaitOne in ConnectOpen.
            ManualResetEvent clientDone = (ManualResetEvent)result.AsyncState;
            clientDone.Set();
        }

        /// <summary>
        /// デバイス重複入力チェック
        /// </summary>
        private bool InputCheck_DuplicateMFP()
        {
            // Rejects a device entered twice only when a secondary address is set and both the
            // address and the port match exactly as text. Example: primary and secondary both X
            // with port 9100 fail, while X/9100 and X/9101 pass.
            if (textSecondaryMFP.Text != string.Empty && textPriorityMFP.Text == textSecondaryMFP.Text && textPriorityPortNo.Text == textSecondaryPortNo.Text)
            {
                StdUtil.ApplicationCode = UtilDef.Common_211_DuplicateMFPArgument;
                MessageBox.Show(Resources.Common_Err_Message_DuplicateMFP + StdUtil.GetAppCodeString(),
                                StdUtil.GetMessageCaptionName(Resources.App_TitleName),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                Sp1LogManage.WriteLog("InputCheck_DuplicateMFP", StdUtil.GetAppCodeString(), "");

                // 直接入力選択時の未設定時フォーカス処理
                if (comboPriorityDevice.Enabled)
                {
                    // Focus goes to the primary input, following the same mode rule as the other
                    // checks.
                    comboPriorityDevice.Focus();
                }
                else
                {
                    textPriorityMFP.Focus();
                }
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// 主印刷機の入力欄有効化無効化
        /// </summary>
        /// <param name="IsDirectInput">直接入力処理がtrue</param>
        private void PriorityMFP_DirectInputControl(bool IsDirectInput)
        {
            // Sets the four control states together, so the drop-down's Enabled flag always shows
            // which mode is active; the input checks read it to decide where to move focus.
            // Changing Checked here fires chkPriorityDirectInput_CheckedChanged, which calls back
            // with the same mode and stops, because Checked then no longer changes.
            if (!IsDirectInput)
            {
                // 入力欄設定
                comboPriorityDevice.Enabled = true;
                chkPriorityDirectInput.Checked = false;
                // ReadOnly rather than Enabled keeps the selected device's address visible and
                // selectable while it cannot be edited; TabStop false makes tabbing skip the
                // boxes.
                textPriorityMFP.ReadOnly = true;
                textPriorityMFP.TabStop = false;
                textPriorityPortNo.ReadOnly = true;
                textPriorityPortNo.TabStop = false;
            }
            else
            {
                // 直接入力設定
                comboPriorityDevice.Enabled = false;
                // In direct-input mode the drop-down is disabled, so only the text boxes supply
                // the address and port.
                chkPriorityDirectInput.Checked = true;
                textPriorityMFP.ReadOnly = false;
                textPriorityMFP.TabStop = true;
                textPriorityPortNo.ReadOnly = false;
                textPriorityPortNo.TabStop = true;
            }
        }

        /// <summary>
        /// 副機の入力欄有効化無効化
        /// </summary>
        /// <param name="IsDirectInput">直接入力処理がtrue</param>
        private void SecondaryMFP_DirectInputControl(bool IsDirectInput)
        {
            // Secondary counterpart, with the same event round trip through
            // chkSecondaryDirectInput_CheckedChanged.
            if (!IsDirectInput)
            {
                // 入力欄設定
                comboSecondaryDevice.Enabled = true;
                chkSecondaryDirectInput.Checked = false;
                textSecondaryMFP.ReadOnly = true;
                textSecondaryMFP.TabStop = false;
                textSecondaryPortNo.ReadOnly = true;
                textSecondaryPortNo.TabStop = false;
            }
            else
            {
                // 直接入力設定
                comboSecondaryDevice.Enabled = false;
                chkSecondaryDirectInput.Checked = true;
                textSecondaryMFP.ReadOnly = false;
                textSecondaryMFP.TabStop = true;
                textSecondaryPortNo.ReadOnly = false;
                textSecondaryPortNo.TabStop = true;
            }
        }

        #endregion

    }
}
