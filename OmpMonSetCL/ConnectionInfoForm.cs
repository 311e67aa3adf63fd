/*
 * Edits the saved connection information (MainForm's edit link): lists each saved domain with
 * its name and IP, selects the domain in use, and removes the entries the user picks. It works
 * on a copy of the list; after OK, GetDomainInfoList hands the edited list back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace OmpMonSetCL
{
    /// <summary>
    /// Connection information edit dialog.
    /// </summary>
    public class ConnectionInfoForm : Form
    {
        private List<DomainInformation> m_listDomainInfo;

        private ListView listViewDomain;
        private Button btnRemove;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Initializes a new instance with the saved domains and the selected domain IP.
        /// </summary>
        public ConnectionInfoForm(List<DomainInformation> listDomainInfo, string sSelectedDomainIP)
        {
            InitializeComponent();

            m_listDomainInfo = new List<DomainInformation>();
            listDomainInfo.ForEach(objDomain => m_listDomainInfo.Add(objDomain.Copy()));

            foreach (DomainInformation objDomain in m_listDomainInfo)
            {
                ListViewItem item = new ListViewItem(new string[] { objDomain.DomainName, objDomain.DomainIPAddress });
                item.Tag = objDomain;
                item.Selected = (objDomain.DomainIPAddress == sSelectedDomainIP);
                listViewDomain.Items.Add(item);
            }
        }

        /// <summary>
        /// The edited domain list.
        /// </summary>
        public List<DomainInformation> GetDomainInfoList
        {
            get { return m_listDomainInfo; }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listViewDomain.SelectedItems)
            {
                m_listDomainInfo.Remove((DomainInformation)item.Tag);
                listViewDomain.Items.Remove(item);
            }
        }

        /// <summary>
        /// Creates and lays out the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            listViewDomain = new ListView();
            btnRemove = new Button();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            listViewDomain.Location = new Point(12, 12);
            listViewDomain.Size = new Size(360, 180);
            listViewDomain.Name = "listViewDomain";
            listViewDomain.View = View.Details;
            listViewDomain.FullRowSelect = true;
            listViewDomain.HideSelection = false;
            listViewDomain.Columns.Add("Domain Name", 180);
            listViewDomain.Columns.Add("IP Address", 170);
            btnRemove.Location = new Point(12, 200);
            btnRemove.Size = new Size(75, 23);
            btnRemove.Text = "Remove";
            btnRemove.Name = "btnRemove";
            btnRemove.Click += new EventHandler(btnRemove_Click);
            btnOK.Location = new Point(216, 200);
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            btnOK.Name = "btnOK";
            btnOK.DialogResult = DialogResult.OK;
            btnCancel.Location = new Point(297, 200);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            btnCancel.Name = "btnCancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(384, 235);
            Controls.Add(listViewDomain);
            Controls.Add(btnRemove);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "ConnectionInfoForm";
            Text = "Connection Information";
            ResumeLayout(false);
        }
    }
}
