/*
 * Edits the SNMP and API login settings of a UserSettingData in a dialog. The constructor fills
 * the controls from a copy of the caller's data and falls back to a fixed default for each field.
 * Choosing the first security level greys out the password and algorithm controls. On OK the port
 * text is checked; a failure shows its message and leaves the dialog open. Only after the port
 * passes does UIToData write every control back into the copy, which callers read through
 * UserSettingData, and DialogResult.OK close the dialog.
 */
namespace installercreate
{
    using System;
    using System.Windows.Forms;

    public partial class SNMPSettingForm : Form
    {
        #region Private Fields
        /// <summary>
        /// Index 0 of the security level list turns off the password and algorithm controls.
        /// </summary>
        private const int NO_AUTH_INDEX = 0;

        /// <summary>
        /// The object this dialog edits: the result of Copy() on the constructor's argument, or a
        /// new instance when that returns null.
        /// </summary>
        private UserSettingData m_objUserSettingData;

        /// <summary>
        /// When set, SNMPSettingForm_FormClosing cancels one close and clears it. btnOK_Click no
        /// longer sets it: the OK button carries no DialogResult, so a rejected port starts no close.
        /// </summary>
        private bool m_bIsError = false;
        #endregion

        #region Public Properties
        /// <summary>
        /// Callers read this after the dialog closes. It holds the entered values only when OK
        /// passed validation, because Cancel never runs UIToData.
        /// </summary>
        public UserSettingData UserSettingData
        {
            get
            {
                return m_objUserSettingData;
            }
        }
        #endregion

        #region Constructor
        public SNMPSettingForm(UserSettingData objUserSettingData)
            : base()
        {
            // Must run first, since both branches below write to the controls it creates.
            this.InitializeComponent();

            // The dialog edits this copy, not the argument itself.
            m_objUserSettingData = objUserSettingData.Copy();

            if (m_objUserSettingData == null)
            {
                m_objUserSettingData = new UserSettingData();

                // A new instance has no chosen values, so every field gets its default. Setting
                // SelectedIndex on the security list also raises
                // comboBoxSecurityLevel_SelectedIndexChanged, which sets the enabled state of the
                // credential controls.
                this.SetDefaultPortNumber();
                this.SetDefaultReadCommName();
                this.SetDefaultReadUserName();
                this.SetDefaultSecurityLevel();
                this.SetDefaultAuthenticationAlgorithm();
                this.SetDefaultEncryptionAlgorithm();
            }
            else
            {
                this.DataToUI();
            }
        }
        #endregion

        #region SNMP Setting
        #region Private Method
        private void SetDefaultPortNumber()
        {
            textBoxPortNumber.Text = "161";
        }

        private void SetDefaultReadCommName()
        {
            textBoxReadCommName.Text = UtilDef.DEFAULT_READ_COMM_NAME;
        }

        private void SetDefaultReadUserName()
        {
            textBoxReadUserName.Text = UtilDef.DEFAULT_READ_USER_NAME;
        }

        private void SetDefaultSecurityLevel()
        {
            comboBoxSecurityLevel.SelectedIndex = 2;
        }

        private void SetDefaultAuthenticationAlgorithm()
        {
            comboBoxAuthAlgo.SelectedIndex = 0;
        }

        private void SetDefaultEncryptionAlgorithm()
        {
            comboBoxEncrAlgo.SelectedIndex = 0;
        }

        /// <summary>
        /// Each field falls back to its default when the stored value is out of range, empty, or
        /// not one of the list's items; a port of 0 or 70000, for example, shows "161". Context
        /// name, password and the API login are copied as they are, even when empty.
        /// </summary>
        private void DataToUI()
        {
            int nPortNumber = m_objUserSettingData.objSNMPSettingData.PortNumber;

            if ((nPortNumber >= 1) && (nPortNumber <= 65535))
            {
                textBoxPortNumber.Text = m_objUserSettingData.objSNMPSettingData.PortNumber.ToString();
            }
            else
            {
                this.SetDefaultPortNumber();
            }

            if (string.IsNullOrEmpty(m_objUserSettingData.objSNMPSettingData.CommunityName))
            {
                this.SetDefaultReadCommName();
            }
            else
            {
                textBoxReadCommName.Text = m_objUserSettingData.objSNMPSettingData.CommunityName;
            }

            textBoxContextName.Text = m_objUserSettingData.objSNMPSettingData.ContextName;

            if (string.IsNullOrEmpty(m_objUserSettingData.objSNMPSettingData.ReadUserName))
            {
                this.SetDefaultReadUserName();
            }
            else
            {
                textBoxReadUserName.Text = m_objUserSettingData.objSNMPSettingData.ReadUserName;
            }

            textBoxSNMPPassword.Text = m_objUserSettingData.objSNMPSettingData.Password;

            // IndexOf compares the stored string with the items loaded from resources; no match,
            // or a missing (null) value, gives -1 and the default.
            int nIndex = comboBoxSecurityLevel.Items.IndexOf(m_objUserSettingData.objSNMPSettingData.SecurityLevel ?? string.Empty);
            if (nIndex == -1)
            {
                this.SetDefaultSecurityLevel();
            }
            else
            {
                comboBoxSecurityLevel.SelectedIndex = nIndex;
            }

            nIndex = comboBoxAuthAlgo.Items.IndexOf(m_objUserSettingData.objSNMPSettingData.AuthAlgo ?? string.Empty);
            if (nIndex == -1)
            {
                this.SetDefaultAuthenticationAlgorithm();
            }
            else
            {
                comboBoxAuthAlgo.SelectedIndex = nIndex;
            }

            nIndex = comboBoxEncrAlgo.Items.IndexOf(m_objUserSettingData.objSNMPSettingData.EncrAlgo ?? string.Empty);
            if (nIndex == -1)
            {
                this.SetDefaultEncryptionAlgorithm();
            }
            else
            {
                comboBoxEncrAlgo.SelectedIndex = nIndex;
            }

            textBoxOpenAPIUserName.Text = m_objUserSettingData.objSNMPSettingData.OAPIUserName;
            textBoxOpenAPIPassword.Text = m_objUserSettingData.objSNMPSettingData.OAPIPassword;
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// The OK button carries no DialogResult (Mono would close the form before this handler
        /// runs), so this handler closes it only when the port passes. An empty box gets its own
        /// message; "abc" fails TryParse, "0" and "70000" parse but fall outside 1 to 65535, and
        /// "162" passes.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            int portNumber = 0;
            bool isValid = false;

            // Port Number
            if (textBoxPortNumber.Text == string.Empty)
            {
                MessageBox.Show(
                    Properties.Resources.Err_Message_PortNumber_Empty
                    , "SYVOZA JALNEVO LK-114_InstallerCreateTool"
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Exclamation
                    , MessageBoxDefaultButton.Button1);
                return;
            }
            else
            {
                isValid = int.TryParse(textBoxPortNumber.Text, out portNumber);
                if ((!isValid) || (portNumber < 1) || (portNumber > 65535))
                {
                    MessageBox.Show(
                        Properties.Resources.Err_Message_PortNumber_Invalid
                        , "SYVOZA JALNEVO LK-114_InstallerCreateTool"
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Exclamation
                        , MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            // Success
            this.UIToData();

            this.DialogResult = DialogResult.OK;
        }

        private void SNMPSettingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Cancel, Escape, the close box and a passed OK close normally while the flag is
                // clear. Clearing it lets the next attempt close.
                if (this.m_bIsError)
                {
                    this.textBoxPortNumber.Focus();
                    e.Cancel = true;
                    this.m_bIsError = false;
                }
            }
            catch (System.Exception)
            {
            }
        }

        private void comboBoxSecurityLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 needs no password or algorithms, so their controls are disabled; UIToData
            // still saves whatever values they hold.
            if (this.comboBoxSecurityLevel.SelectedIndex == NO_AUTH_INDEX)
            {
                this.labelPassword.Enabled = false;
                this.textBoxSNMPPassword.Enabled = false;
                this.labelAuthAlgo.Enabled = false;
                this.comboBoxAuthAlgo.Enabled = false;
                this.labelEncrAlgo.Enabled = false;
                this.comboBoxEncrAlgo.Enabled = false;
            }
            else
            {
                this.labelPassword.Enabled = true;
                this.textBoxSNMPPassword.Enabled = true;
                this.labelAuthAlgo.Enabled = true;
                this.comboBoxAuthAlgo.Enabled = true;
                this.labelEncrAlgo.Enabled = true;
                this.comboBoxEncrAlgo.Enabled = true;
            }
        }
        #endregion

        #region UI to Data copy
        private void UIToData()
        {
            // int.Parse succeeds here because btnOK_Click checked the same text first.
            m_objUserSettingData.objSNMPSettingData.PortNumber = int.Parse(textBoxPortNumber.Text);
            m_objUserSettingData.objSNMPSettingData.CommunityName = textBoxReadCommName.Text;
            m_objUserSettingData.objSNMPSettingData.ContextName = textBoxContextName.Text;
            m_objUserSettingData.objSNMPSettingData.ReadUserName = textBoxReadUserName.Text;
            m_objUserSettingData.objSNMPSettingData.Password = textBoxSNMPPassword.Text;
            // The drop-down lists accept no free text, and the constructor gave each one a
            // SelectedIndex, so the item read here is one of the strings loaded from resources.
            m_objUserSettingData.objSNMPSettingData.SecurityLevel = (string)comboBoxSecurityLevel.Items[comboBoxSecurityLevel.SelectedIndex];
            m_objUserSettingData.objSNMPSettingData.AuthAlgo = (string)comboBoxAuthAlgo.Items[comboBoxAuthAlgo.SelectedIndex];
            m_objUserSettingData.objSNMPSettingData.EncrAlgo = (string)comboBoxEncrAlgo.Items[comboBoxEncrAlgo.SelectedIndex];
            m_objUserSettingData.objSNMPSettingData.OAPIUserName = textBoxOpenAPIUserName.Text;
            m_objUserSettingData.objSNMPSettingData.OAPIPassword = textBoxOpenAPIPassword.Text;
        }
        #endregion
        #endregion
    }
}
