namespace velteDor
{
    partial class WizardMonSetup
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardMonSetup));
            this.panelNavi = new System.Windows.Forms.Panel();
            this.panelPage = new System.Windows.Forms.Panel();
            this.panelFutter = new System.Windows.Forms.Panel();
            this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonPrev = new System.Windows.Forms.Button();
            this.panelFutter.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelNavi
            // 
            this.panelNavi.AccessibleDescription = null;
            this.panelNavi.AccessibleName = null;
            resources.ApplyResources(this.panelNavi, "panelNavi");
            this.panelNavi.BackgroundImage = null;
            this.panelNavi.Font = null;
            this.panelNavi.Name = "panelNavi";
            // 
            // panelPage
            // 
            this.panelPage.AccessibleDescription = null;
            this.panelPage.AccessibleName = null;
            resources.ApplyResources(this.panelPage, "panelPage");
            this.panelPage.BackgroundImage = null;
            this.panelPage.Font = null;
            this.panelPage.Name = "panelPage";
            // 
            // panelFutter
            // 
            this.panelFutter.AccessibleDescription = null;
            this.panelFutter.AccessibleName = null;
            resources.ApplyResources(this.panelFutter, "panelFutter");
            this.panelFutter.BackgroundImage = null;
            this.panelFutter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelFutter.Controls.Add(this.linkLabelHelp);
            this.panelFutter.Controls.Add(this.buttonCancel);
            this.panelFutter.Controls.Add(this.buttonNext);
            this.panelFutter.Controls.Add(this.buttonPrev);
            this.panelFutter.Font = null;
            this.panelFutter.Name = "panelFutter";
            // 
            // linkLabelHelp
            // 
            this.linkLabelHelp.AccessibleDescription = null;
            this.linkLabelHelp.AccessibleName = null;
            resources.ApplyResources(this.linkLabelHelp, "linkLabelHelp");
            this.linkLabelHelp.Font = null;
            this.linkLabelHelp.Name = "linkLabelHelp";
            this.linkLabelHelp.TabStop = true;
            this.linkLabelHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelHelp_LinkClicked);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = null;
            this.buttonCancel.Font = null;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.AccessibleDescription = null;
            this.buttonNext.AccessibleName = null;
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.BackgroundImage = null;
            this.buttonNext.Font = null;
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonPrev
            // 
            this.buttonPrev.AccessibleDescription = null;
            this.buttonPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonPrev, "buttonPrev");
            this.buttonPrev.BackgroundImage = null;
            this.buttonPrev.Font = null;
            this.buttonPrev.Name = "buttonPrev";
            this.buttonPrev.UseVisualStyleBackColor = true;
            this.buttonPrev.Click += new System.EventHandler(this.buttonPrev_Click);
            // 
            // WizardMonSetup
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.panelFutter);
            this.Controls.Add(this.panelPage);
            this.Controls.Add(this.panelNavi);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "WizardMonSetup";
            this.Load += new System.EventHandler(this.WizardMonSetup_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WizardMonSetup_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.WizardMonSetup_HelpRequested);
            this.panelFutter.ResumeLayout(false);
            this.panelFutter.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panelNavi;
        private System.Windows.Forms.Panel panelPage;
        private System.Windows.Forms.Panel panelFutter;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonPrev;
        private System.Windows.Forms.LinkLabel linkLabelHelp;
    }
}
