namespace installercreate
{
    partial class SNMPSettingForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SNMPSettingForm));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBoxSnmpSetting = new System.Windows.Forms.GroupBox();
            this.comboBoxAuthAlgo = new System.Windows.Forms.ComboBox();
            this.comboBoxEncrAlgo = new System.Windows.Forms.ComboBox();
            this.textBoxSNMPPassword = new System.Windows.Forms.TextBox();
            this.comboBoxSecurityLevel = new System.Windows.Forms.ComboBox();
            this.textBoxReadUserName = new System.Windows.Forms.TextBox();
            this.textBoxContextName = new System.Windows.Forms.TextBox();
            this.textBoxReadCommName = new System.Windows.Forms.TextBox();
            this.textBoxPortNumber = new System.Windows.Forms.TextBox();
            this.labelAuthAlgo = new System.Windows.Forms.Label();
            this.labelEncrAlgo = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelSecurityLevel = new System.Windows.Forms.Label();
            this.labelReadUserName = new System.Windows.Forms.Label();
            this.labelContextName = new System.Windows.Forms.Label();
            this.labelSNMPv3 = new System.Windows.Forms.Label();
            this.labelReadCommName = new System.Windows.Forms.Label();
            this.labelSNMPv1 = new System.Windows.Forms.Label();
            this.labelPortNo = new System.Windows.Forms.Label();
            this.groupBoxOpenAPISetting = new System.Windows.Forms.GroupBox();
            this.textBoxOpenAPIPassword = new System.Windows.Forms.TextBox();
            this.textBoxOpenAPIUserName = new System.Windows.Forms.TextBox();
            this.labelOpenAPIPassword = new System.Windows.Forms.Label();
            this.labelOpenAPIUserName = new System.Windows.Forms.Label();
            this.groupBoxSnmpSetting.SuspendLayout();
            this.groupBoxOpenAPISetting.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // groupBoxSnmpSetting
            // 
            this.groupBoxSnmpSetting.Controls.Add(this.comboBoxAuthAlgo);
            this.groupBoxSnmpSetting.Controls.Add(this.comboBoxEncrAlgo);
            this.groupBoxSnmpSetting.Controls.Add(this.textBoxSNMPPassword);
            this.groupBoxSnmpSetting.Controls.Add(this.comboBoxSecurityLevel);
            this.groupBoxSnmpSetting.Controls.Add(this.textBoxReadUserName);
            this.groupBoxSnmpSetting.Controls.Add(this.textBoxContextName);
            this.groupBoxSnmpSetting.Controls.Add(this.textBoxReadCommName);
            this.groupBoxSnmpSetting.Controls.Add(this.textBoxPortNumber);
            this.groupBoxSnmpSetting.Controls.Add(this.labelAuthAlgo);
            this.groupBoxSnmpSetting.Controls.Add(this.labelEncrAlgo);
            this.groupBoxSnmpSetting.Controls.Add(this.labelPassword);
            this.groupBoxSnmpSetting.Controls.Add(this.labelSecurityLevel);
            this.groupBoxSnmpSetting.Controls.Add(this.labelReadUserName);
            this.groupBoxSnmpSetting.Controls.Add(this.labelContextName);
            this.groupBoxSnmpSetting.Controls.Add(this.labelSNMPv3);
            this.groupBoxSnmpSetting.Controls.Add(this.labelReadCommName);
            this.groupBoxSnmpSetting.Controls.Add(this.labelSNMPv1);
            this.groupBoxSnmpSetting.Controls.Add(this.labelPortNo);
            resources.ApplyResources(this.groupBoxSnmpSetting, "groupBoxSnmpSetting");
            this.groupBoxSnmpSetting.Name = "groupBoxSnmpSetting";
            this.groupBoxSnmpSetting.TabStop = false;
            // 
            // comboBoxAuthAlgo
            // 
            this.comboBoxAuthAlgo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxAuthAlgo, "comboBoxAuthAlgo");
            this.comboBoxAuthAlgo.FormattingEnabled = true;
            this.comboBoxAuthAlgo.Items.AddRange(new object[] {
            resources.GetString("comboBoxAuthAlgo.Items"),
            resources.GetString("comboBoxAuthAlgo.Items1")});
            this.comboBoxAuthAlgo.Name = "comboBoxAuthAlgo";
            // 
            // comboBoxEncrAlgo
            // 
            this.comboBoxEncrAlgo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxEncrAlgo, "comboBoxEncrAlgo");
            this.comboBoxEncrAlgo.FormattingEnabled = true;
            this.comboBoxEncrAlgo.Items.AddRange(new object[] {
            resources.GetString("comboBoxEncrAlgo.Items"),
            resources.GetString("comboBoxEncrAlgo.Items1")});
            this.comboBoxEncrAlgo.Name = "comboBoxEncrAlgo";
            // 
            // textBoxSNMPPassword
            // 
            resources.ApplyResources(this.textBoxSNMPPassword, "textBoxSNMPPassword");
            this.textBoxSNMPPassword.Name = "textBoxSNMPPassword";
            // 
            // comboBoxSecurityLevel
            // 
            this.comboBoxSecurityLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxSecurityLevel, "comboBoxSecurityLevel");
            this.comboBoxSecurityLevel.FormattingEnabled = true;
            this.comboBoxSecurityLevel.Items.AddRange(new object[] {
            resources.GetString("comboBoxSecurityLevel.Items"),
            resources.GetString("comboBoxSecurityLevel.Items1"),
            resources.GetString("comboBoxSecurityLevel.Items2")});
            this.comboBoxSecurityLevel.Name = "comboBoxSecurityLevel";
            this.comboBoxSecurityLevel.SelectedIndexChanged += new System.EventHandler(this.comboBoxSecurityLevel_SelectedIndexChanged);
            // 
            // textBoxReadUserName
            // 
            resources.ApplyResources(this.textBoxReadUserName, "textBoxReadUserName");
            this.textBoxReadUserName.Name = "textBoxReadUserName";
            // 
            // textBoxContextName
            // 
            resources.ApplyResources(this.textBoxContextName, "textBoxContextName");
            this.textBoxContextName.Name = "textBoxContextName";
            // 
            // textBoxReadCommName
            // 
            resources.ApplyResources(this.textBoxReadCommName, "textBoxReadCommName");
            this.textBoxReadCommName.Name = "textBoxReadCommName";
            // 
            // textBoxPortNumber
            // 
            resources.ApplyResources(this.textBoxPortNumber, "textBoxPortNumber");
            this.textBoxPortNumber.Name = "textBoxPortNumber";
            // 
            // labelAuthAlgo
            // 
            resources.ApplyResources(this.labelAuthAlgo, "labelAuthAlgo");
            this.labelAuthAlgo.Name = "labelAuthAlgo";
            // 
            // labelEncrAlgo
            // 
            resources.ApplyResources(this.labelEncrAlgo, "labelEncrAlgo");
            this.labelEncrAlgo.Name = "labelEncrAlgo";
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Name = "labelPassword";
            // 
            // labelSecurityLevel
            // 
            resources.ApplyResources(this.labelSecurityLevel, "labelSecurityLevel");
            this.labelSecurityLevel.Name = "labelSecurityLevel";
            // 
            // labelReadUserName
            // 
            resources.ApplyResources(this.labelReadUserName, "labelReadUserName");
            this.labelReadUserName.Name = "labelReadUserName";
            // 
            // labelContextName
            // 
            resources.ApplyResources(this.labelContextName, "labelContextName");
            this.labelContextName.Name = "labelContextName";
            // 
            // labelSNMPv3
            // 
            resources.ApplyResources(this.labelSNMPv3, "labelSNMPv3");
            this.labelSNMPv3.Name = "labelSNMPv3";
            // 
            // labelReadCommName
            // 
            resources.ApplyResources(this.labelReadCommName, "labelReadCommName");
            this.labelReadCommName.Name = "labelReadCommName";
            // 
            // labelSNMPv1
            // 
            resources.ApplyResources(this.labelSNMPv1, "labelSNMPv1");
            this.labelSNMPv1.Name = "labelSNMPv1";
            // 
            // labelPortNo
            // 
            resources.ApplyResources(this.labelPortNo, "labelPortNo");
            this.labelPortNo.Name = "labelPortNo";
            // 
            // groupBoxOpenAPISetting
            // 
            this.groupBoxOpenAPISetting.Controls.Add(this.textBoxOpenAPIPassword);
            this.groupBoxOpenAPISetting.Controls.Add(this.textBoxOpenAPIUserName);
            this.groupBoxOpenAPISetting.Controls.Add(this.labelOpenAPIPassword);
            this.groupBoxOpenAPISetting.Controls.Add(this.labelOpenAPIUserName);
            resources.ApplyResources(this.groupBoxOpenAPISetting, "groupBoxOpenAPISetting");
            this.groupBoxOpenAPISetting.Name = "groupBoxOpenAPISetting";
            this.groupBoxOpenAPISetting.TabStop = false;
            // 
            // textBoxOpenAPIPassword
            // 
            resources.ApplyResources(this.textBoxOpenAPIPassword, "textBoxOpenAPIPassword");
            this.textBoxOpenAPIPassword.Name = "textBoxOpenAPIPassword";
            // 
            // textBoxOpenAPIUserName
            // 
            resources.ApplyResources(this.textBoxOpenAPIUserName, "textBoxOpenAPIUserName");
            this.textBoxOpenAPIUserName.Name = "textBoxOpenAPIUserName";
            // 
            // labelOpenAPIPassword
            // 
            resources.ApplyResources(this.labelOpenAPIPassword, "labelOpenAPIPassword");
            this.labelOpenAPIPassword.Name = "labelOpenAPIPassword";
            // 
            // labelOpenAPIUserName
            // 
            resources.ApplyResources(this.labelOpenAPIUserName, "labelOpenAPIUserName");
            this.labelOpenAPIUserName.Name = "labelOpenAPIUserName";
            // 
            // SNMPSettingForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.groupBoxOpenAPISetting);
            this.Controls.Add(this.groupBoxSnmpSetting);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "SNMPSettingForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SNMPSettingForm_FormClosing);
            this.groupBoxSnmpSetting.ResumeLayout(false);
            this.groupBoxSnmpSetting.PerformLayout();
            this.groupBoxOpenAPISetting.ResumeLayout(false);
            this.groupBoxOpenAPISetting.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBoxSnmpSetting;
        private System.Windows.Forms.Label labelPortNo;
        private System.Windows.Forms.Label labelReadCommName;
        private System.Windows.Forms.Label labelSNMPv1;
        private System.Windows.Forms.Label labelContextName;
        private System.Windows.Forms.Label labelSNMPv3;
        private System.Windows.Forms.Label labelReadUserName;
        private System.Windows.Forms.Label labelSecurityLevel;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Label labelAuthAlgo;
        private System.Windows.Forms.Label labelEncrAlgo;
        private System.Windows.Forms.TextBox textBoxPortNumber;
        private System.Windows.Forms.TextBox textBoxReadCommName;
        private System.Windows.Forms.TextBox textBoxContextName;
        private System.Windows.Forms.TextBox textBoxReadUserName;
        private System.Windows.Forms.ComboBox comboBoxSecurityLevel;
        private System.Windows.Forms.ComboBox comboBoxEncrAlgo;
        private System.Windows.Forms.TextBox textBoxSNMPPassword;
        private System.Windows.Forms.ComboBox comboBoxAuthAlgo;
        private System.Windows.Forms.GroupBox groupBoxOpenAPISetting;
        private System.Windows.Forms.Label labelOpenAPIUserName;
        private System.Windows.Forms.Label labelOpenAPIPassword;
        private System.Windows.Forms.TextBox textBoxOpenAPIUserName;
        private System.Windows.Forms.TextBox textBoxOpenAPIPassword;
    }
}
