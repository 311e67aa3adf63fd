/*
 * A wizard step panel whose only content is an explanation label laid out from resources. It keeps
 * the owning WizardMonSetup passed to its constructor, and its IWizardMonSetup members do nothing,
 * with each button handler returning true.
 */
namespace velteDor.Panel
{
	using System.Drawing;
	using System.Windows.Forms;
	using velteDor.Util;
	using velteDor.Module;
    using System.Security.Principal;
	/// <summary>
	/// wzdPanel3 の概要の説明です。
	/// </summary>
	public class WzdPanel3 : System.Windows.Forms.UserControl, IWizardMonSetup
	{

        private System.Windows.Forms.Label labelExplanation;
		WizardMonSetup           m_fmWzd;


		public WzdPanel3(WizardMonSetup fmWzd)
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();

			m_fmWzd = fmWzd;
		}

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WzdPanel3));
            this.labelExplanation = new System.Windows.Forms.Label();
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
            // WzdPanel3
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.labelExplanation);
            this.Font = null;
            this.Name = "WzdPanel3";
            this.ResumeLayout(false);

		}


		#region IWizardMonSetup メンバ

		/// <summary>
		/// No state on this panel depends on wzdOpe.
		/// </summary>
		public void UpdatePanel(WzdOpe wzdOpe)
		{
		}

		public bool buttonExecute_Click(WzdOpe wzdOpe)
		{
			return true;
		}

		public bool buttonCancel_Click()
		{
			return true;
		}

		public bool buttonSysClose_Click()
		{
			return true;
		}

		public bool buttonCompleted_Click()
		{
			return true;
		}

		#endregion
	}
}
