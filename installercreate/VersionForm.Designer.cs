namespace installercreate
{
	partial class VersionForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VersionForm));
            this.labelCopyright = new System.Windows.Forms.Label();
            this.labelAppVersion = new System.Windows.Forms.Label();
            this.pictureIcon = new System.Windows.Forms.PictureBox();
            this.labelAppTitle = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // labelCopyright
            // 
            this.labelCopyright.AccessibleDescription = null;
            this.labelCopyright.AccessibleName = null;
            resources.ApplyResources(this.labelCopyright, "labelCopyright");
            this.labelCopyright.AutoEllipsis = true;
            this.labelCopyright.Font = null;
            this.labelCopyright.Name = "labelCopyright";
            // 
            // labelAppVersion
            // 
            this.labelAppVersion.AccessibleDescription = null;
            this.labelAppVersion.AccessibleName = null;
            resources.ApplyResources(this.labelAppVersion, "labelAppVersion");
            this.labelAppVersion.Font = null;
            this.labelAppVersion.Name = "labelAppVersion";
            // 
            // pictureIcon
            // 
            this.pictureIcon.AccessibleDescription = null;
            this.pictureIcon.AccessibleName = null;
            resources.ApplyResources(this.pictureIcon, "pictureIcon");
            this.pictureIcon.BackColor = System.Drawing.Color.White;
            this.pictureIcon.BackgroundImage = null;
            this.pictureIcon.Font = null;
            this.pictureIcon.ImageLocation = null;
            this.pictureIcon.Name = "pictureIcon";
            this.pictureIcon.TabStop = false;
            // 
            // labelAppTitle
            // 
            this.labelAppTitle.AccessibleDescription = null;
            this.labelAppTitle.AccessibleName = null;
            resources.ApplyResources(this.labelAppTitle, "labelAppTitle");
            this.labelAppTitle.BackColor = System.Drawing.SystemColors.Window;
            this.labelAppTitle.Name = "labelAppTitle";
            // 
            // buttonOK
            // 
            this.buttonOK.AccessibleDescription = null;
            this.buttonOK.AccessibleName = null;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackgroundImage = null;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonOK.Font = null;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.SystemColors.Window;
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // VersionForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.buttonOK;
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.labelAppVersion);
            this.Controls.Add(this.pictureIcon);
            this.Controls.Add(this.labelAppTitle);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.label3);
            this.Font = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VersionForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.VersionForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureIcon)).EndInit();
            this.ResumeLayout(false);

        }
		
		private System.Windows.Forms.Label labelCopyright;
		private System.Windows.Forms.Label labelAppVersion;
		private System.Windows.Forms.PictureBox pictureIcon;
		private System.Windows.Forms.Label labelAppTitle;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label label3;
	}
}
