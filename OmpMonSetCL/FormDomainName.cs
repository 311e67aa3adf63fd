/*
 * Asks for the name of a domain that is saved for the first time (MainForm.UIToData). OK is
 * enabled only while the name is not empty; GetDomainName gives the name typed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OmpMonSetCL
{
    /// <summary>
    /// Domain name input dialog.
    /// </summary>
    public class FormDomainName : Form
    {
        private Label labelDomainName;
        private TextBox textBoxDomainName;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Initializes a new instance of the FormDomainName class.
        /// </summary>
        public FormDomainName()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The domain name typed by the user.
        /// </summary>
        public string GetDomainName
        {
            get { return textBoxDomainName.Text; }
        }

        private void textBoxDomainName_TextChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = !string.IsNullOrWhiteSpace(textBoxDomainName.Text);
        }

        /// <summary>
        /// Creates and lays out the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            labelDomainName = new Label();
            textBoxDomainName = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            labelDomainName.AutoSize = true;
            labelDomainName.Location = new Point(12, 15);
            labelDomainName.Text = "Domain name:";
            textBoxDomainName.Location = new Point(12, 35);
            textBoxDomainName.Size = new Size(300, 20);
            textBoxDomainName.Name = "textBoxDomainName";
            textBoxDomainName.TextChanged += new EventHandler(textBoxDomainName_TextChanged);
            btnOK.Location = new Point(156, 70);
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            btnOK.Name = "btnOK";
            btnOK.Enabled = false;
            btnOK.DialogResult = DialogResult.OK;
            btnCancel.Location = new Point(237, 70);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            btnCancel.Name = "btnCancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(324, 105);
            Controls.Add(labelDomainName);
            Controls.Add(textBoxDomainName);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FormDomainName";
            Text = "Domain Name";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
