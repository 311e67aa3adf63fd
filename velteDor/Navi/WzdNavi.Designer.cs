namespace velteDor.Navi {
    partial class WzdNavi {
        /// <summary> 
        /// 必要なデザイナ変数です。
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

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(velteDor.Navi.WzdNavi));
            this.labelPanel1 = new System.Windows.Forms.Label();
            this.labelPanel2 = new System.Windows.Forms.Label();
            this.labelPanel3 = new System.Windows.Forms.Label();
            this.imageListArrow = new System.Windows.Forms.ImageList(this.components);
            this.pictureBoxArrow1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxArrow2 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxArrow1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxArrow2)).BeginInit();
            this.SuspendLayout();
            // 
            // labelPanel1
            // 
            this.labelPanel1.AccessibleDescription = null;
            this.labelPanel1.AccessibleName = null;
            resources.ApplyResources(this.labelPanel1, "labelPanel1");
            this.labelPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.labelPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelPanel1.Font = null;
            this.labelPanel1.Name = "labelPanel1";
            // 
            // labelPanel2
            // 
            this.labelPanel2.AccessibleDescription = null;
            this.labelPanel2.AccessibleName = null;
            resources.ApplyResources(this.labelPanel2, "labelPanel2");
            this.labelPanel2.BackColor = System.Drawing.SystemColors.Window;
            this.labelPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelPanel2.Font = null;
            this.labelPanel2.Name = "labelPanel2";
            // 
            // labelPanel3
            // 
            this.labelPanel3.AccessibleDescription = null;
            this.labelPanel3.AccessibleName = null;
            resources.ApplyResources(this.labelPanel3, "labelPanel3");
            this.labelPanel3.BackColor = System.Drawing.SystemColors.Window;
            this.labelPanel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelPanel3.Font = null;
            this.labelPanel3.Name = "labelPanel3";
            // 
            // imageListArrow
            // 
            this.imageListArrow.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListArrow.ImageStream")));
            this.imageListArrow.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListArrow.Images.SetKeyName(0, "Black.png");
            this.imageListArrow.Images.SetKeyName(1, "Gray.png");
            // 
            // pictureBoxArrow1
            // 
            this.pictureBoxArrow1.AccessibleDescription = null;
            this.pictureBoxArrow1.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxArrow1, "pictureBoxArrow1");
            this.pictureBoxArrow1.BackgroundImage = null;
            this.pictureBoxArrow1.Font = null;
            this.pictureBoxArrow1.ImageLocation = null;
            this.pictureBoxArrow1.Name = "pictureBoxArrow1";
            this.pictureBoxArrow1.TabStop = false;
            // 
            // pictureBoxArrow2
            // 
            this.pictureBoxArrow2.AccessibleDescription = null;
            this.pictureBoxArrow2.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxArrow2, "pictureBoxArrow2");
            this.pictureBoxArrow2.BackgroundImage = null;
            this.pictureBoxArrow2.Font = null;
            this.pictureBoxArrow2.ImageLocation = null;
            this.pictureBoxArrow2.Name = "pictureBoxArrow2";
            this.pictureBoxArrow2.TabStop = false;
            // 
            // WzdNavi
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.pictureBoxArrow2);
            this.Controls.Add(this.pictureBoxArrow1);
            this.Controls.Add(this.labelPanel3);
            this.Controls.Add(this.labelPanel2);
            this.Controls.Add(this.labelPanel1);
            this.Font = null;
            this.Name = "WzdNavi";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxArrow1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxArrow2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Collections.Generic.List<System.Windows.Forms.Label> m_listLabel = new System.Collections.Generic.List<System.Windows.Forms.Label>();
        private System.Collections.Generic.List<System.Windows.Forms.PictureBox> m_picBox = new System.Collections.Generic.List<System.Windows.Forms.PictureBox>();
        private System.Windows.Forms.Label labelPanel1;
        private System.Windows.Forms.Label labelPanel2;
        private System.Windows.Forms.Label labelPanel3;
        private System.Windows.Forms.ImageList imageListArrow;
        private System.Windows.Forms.PictureBox pictureBoxArrow1;
        private System.Windows.Forms.PictureBox pictureBoxArrow2;
        private WizardMonSetup m_fmWzd;
    }
}
