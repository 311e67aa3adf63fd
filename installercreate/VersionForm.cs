namespace installercreate {
    using System;
    using System.Reflection;
    using System.Windows.Forms;

    public partial class VersionForm : Form {
        public VersionForm() {
            this.InitializeComponent();
        }

        private void VersionForm_Load(object sender, EventArgs e) {
            // get Application information
            this.labelAppTitle.Text = "SYVOZA JALNEVO LK-114_InstallerCreateTool";

            Assembly asmThisApplication = Assembly.GetEntryAssembly();
            AssemblyName anInformation = asmThisApplication.GetName();
            System.Version verNumber = anInformation.Version;
            this.labelAppVersion.Text += string.Format(" {0}.{1}.{2}.{3}"
                        , verNumber.Major, verNumber.Minor, verNumber.Build.ToString("00000"), verNumber.Revision.ToString("00000"));

            AssemblyCopyrightAttribute[] CA = (AssemblyCopyrightAttribute[])asmThisApplication.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            this.labelCopyright.Text = CA[0].Copyright;
        }

        private void buttonOK_Click(object sender, EventArgs e) {
            this.Close();
        }
    }
}
