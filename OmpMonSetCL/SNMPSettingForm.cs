/*
 * Lets an operator edit SNMP and device web API access settings for a working
 * CommunicationSettings object. The constructor either fills the controls from the settings it is
 * given or fills them with defaults. OK checks the port, then UIToData writes every control back
 * into that object, which callers read through CommunicationSetting. A failed check shows its
 * message and returns; the OK button carries no DialogResult (Mono would start the close before
 * the check runs), so the dialog stays open for correction. Every method that can fail sets StdUtil.ApplicationCode first, and its catch
 * adds an error offset to that code and logs it with the method name.
 */
namespace OmpMonSetCL
{
    using System;
    using System.Windows.Forms;
    using velteDor.Util;

    /// <summary>
    /// SNMP setting form
    /// </summary>
    public partial class SNMPSettingForm : Form
    {
        /// <summary>
        /// No Authentication Index
        /// </summary>
        private const int NO_AUTH_INDEX = 0;

        /// <summary>
        /// CCommunicationSettings object
        /// </summary>
        private CommunicationSettings m_objCommunicationSetting;

        /// <summary>
        /// is it error
        /// </summary>
        private bool m_bIsError = false;

        /// <summary>
        /// initialize a new instance
        /// </summary>
        /// <param name="objCommunicationSetting">Communication Settings</param>
        public SNMPSettingForm(CommunicationSettings objCommunicationSetting)
        {
            try
            {
                // Each method sets this shared code on entry, so a later log entry carries the
                // code of the method that failed.
                StdUtil.ApplicationCode = 3000000;
                InitializeComponent();

                // The form edits the result of Copy(), not the passed object; a null argument
                // leaves the field null, and the next step then makes a fresh instance.
                m_objCommunicationSetting = objCommunicationSetting == null ? null : objCommunicationSetting.Copy();

                // With no settings given, only the port, community name, user name and the three
                // combo boxes get defaults; context name, both passwords and the web API user name
                // keep the designer's initial text.
                if (m_objCommunicationSetting == null)
                {
                    // create instance only
                    m_objCommunicationSetting = new CommunicationSettings();

                    // set default setting if null
                    this.SetDefaultPortNumber();
                    this.SetDefaultReadCommName();
                    this.SetDefaultReadUserName();
                    // Selecting index 2 raises SelectedIndexChanged; since 2 is not NO_AUTH_INDEX,
                    // the password and algorithm controls come up enabled.
                    this.SetDefaultSecurityLevel();
                    this.SetDefaultAuthenticationAlgorithm();
                    this.SetDefaultEncryptionAlgorithm();
                }
                else
                {
                    // DataToUI applies the same default helpers field by field wherever a stored
                    // value is missing or out of range.
                    this.DataToUI();
                }
            }
            catch (Exception ex)
            {
                // The error offset is added to the constructor's code before logging; the form is
                // still returned to the caller.
                StdUtil.ApplicationCode += (int)LogAppCodeEnum.NEW_ERROR;
                LogManager.WriteLog("SNMPSettingForm", StdUtil.GetAppCodeString(), ex.Message);
            }
        }

        /// <summary>
        /// get the communication settings
        /// </summary>
        public CommunicationSettings CommunicationSetting
        {
            get
            {
                // This is the working instance. It only takes the edited values after OK passes
                // the port checks and UIToData runs; after Cancel it holds whatever was loaded or
                // created in the constructor.
                return m_objCommunicationSetting;
            }
        }

        /// <summary>
        /// ComboBoxSecurityLevel observer
        /// </summary>
        /// <param name="sender">comboBoxSecurityLevel</param>
        /// <param name="e">EventArgs object</param>
        private void comboBoxSecurityLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the first entry disables the v3 password and both algorithm lists; every other
            // index enables them. Disabled boxes keep their text, and UIToData still saves it.
            if (comboBoxSecurityLevel.SelectedIndex == NO_AUTH_INDEX)
            {
                // Authentication password
                labelPassword.Enabled = false;
                textBoxSNMPPassword.Enabled = false;

                // Authentication algorithm
                labelAuthAlgo.Enabled = false;
                comboBoxAuthAlgo.Enabled = false;

                // Encryption algorithm
                labelEncrAlgo.Enabled = false;
                comboBoxEncrAlgo.Enabled = false;
            }
            else
            {
                // Authentication password
                labelPassword.Enabled = true;
                textBoxSNMPPassword.Enabled = true;

                // Authentication algorithm
                labelAuthAlgo.Enabled = true;
                comboBoxAuthAlgo.Enabled = true;

                // Encryption algorithm
                labelEncrAlgo.Enabled = true;
                comboBoxEncrAlgo.Enabled = true;
            }
        }

        /// <summary>
        /// BtnOK observer
        /// </summary>
        /// <param name="sender">btnOK</param>
        /// <param name="e">EventArgs object</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                StdUtil.ApplicationCode = 3001000;
                // This receives the parsed port for the range check only; UIToData parses the text
                // again.
                int iPortNumber = 0;

                // The port number is required. Set a value.
                if (this.textBoxPortNumber.Text == string.Empty)
                {
                    // Only a truly empty box is caught here. Text of spaces passes this check and
                    // fails the TryParse below instead.
                    MessageBox.Show(
                        Properties.Resources.errorPortEmpty,
                        StdUtil.MessageBoxCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1);

                    return; // Input error (Click [OK])
                }

                // The port number should be an integer ranging from 1 to 65535. Set a value.
                if (!int.TryParse(textBoxPortNumber.Text, out iPortNumber)
                    || iPortNumber < 1 || iPortNumber > 65535)
                {
                    // Example: "abc" fails TryParse, "0" and "70000" fail the range, and "   "
                    // fails TryParse; all of them show this message. " 161" parses to 161, because
                    // int.TryParse accepts surrounding white space by default, so it is accepted.
                    MessageBox.Show(
                        Properties.Resources.errorPortInvalid,
                        StdUtil.MessageBoxCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1);

                    return; // Input error (Click [OK])
                }

                // This is reached only with a port text that parses to 1–65535, which keeps the
                // int.Parse in UIToData from failing.
                UIToData();
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += (int)LogAppCodeEnum.NEW_ERROR;
                LogManager.WriteLog("btnOK_Click", StdUtil.GetAppCodeString(), ex.Message);
            }
            // This is reached after a write, or after an exception was logged, but not after a
            // validation return; a failed write leaves m_bIsError set, so the close is cancelled.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// BtnCancel observer
        /// </summary>
        /// <param name="sender">btnCancel</param>
        /// <param name="e">EventArgs object</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing is written back here, and m_bIsError is always false at this point because
            // the closing handler clears it, so the close goes through.
            Close();
        }

        /// <summary>
        /// SNMPSettingForm_FormClosing observer
        /// </summary>
        /// <param name="sender">SNMPSettingForm</param>
        /// <param name="e">EventArgs object</param>
        private void SNMPSettingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                StdUtil.ApplicationCode = 3003000;
                // This runs for every close, including Cancel and the window's close box, but only
                // a pending error, set when UIToData fails, stops it.
                if (m_bIsError)
                {
                    // Display error inputs
                    textBoxPortNumber.Focus();
                    e.Cancel = true;
                    // The flag is cleared at once, so the next close attempt (Cancel, or OK with
                    // valid input) is not blocked.
                    m_bIsError = false;
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += (int)LogAppCodeEnum.NEW_ERROR;
                LogManager.WriteLog("SNMPSettingForm_FormClosing", StdUtil.GetAppCodeString(), ex.Message);
            }
        }

        /// <summary>
        /// Set the default port number
        /// </summary>
        private void SetDefaultPortNumber()
        {
            // UIToData parses this text, so the default must stay a valid integer in 1–65535.
            textBoxPortNumber.Text = "161";
        }

        /// <summary>
        /// Set the default value of the community name
        /// </summary>
        private void SetDefaultReadCommName()
        {
            textBoxReadCommName.Text = "public";
        }

        /// <summary>
        /// Set the default USM user name
        /// </summary>
        private void SetDefaultReadUserName()
        {
            textBoxReadUserName.Text = "initial";
        }

        /// <summary>
        /// Set the default authentication level
        /// </summary>
        private void SetDefaultSecurityLevel()
        {
            // Index 2 is taken by position in the designer's item list; reordering those items
            // changes which level is the default.
            comboBoxSecurityLevel.SelectedIndex = 2;
        }

        /// <summary>
        /// Set the default authentication algorithm
        /// </summary>
        private void SetDefaultAuthenticationAlgorithm()
        {
            // The first item of the list is used as the default.
            comboBoxAuthAlgo.SelectedIndex = 0;
        }

        /// <summary>
        /// Set the default encryption algorithm
        /// </summary>
        private void SetDefaultEncryptionAlgorithm()
        {
            // The first item of the list is used as the default.
            comboBoxEncrAlgo.SelectedIndex = 0;
        }

        /// <summary>
        /// Write values from the member CCommunicationSettings to the UI
        /// </summary>
        private void DataToUI()
        {
            try
            {
                // Stored values are checked one by one; a missing or unusable value falls back to
                // its default helper instead of aborting the load.
                StdUtil.ApplicationCode = 3004000;

                // Port Number
                if (m_objCommunicationSetting.SnmpSetting.PortNumber >= 1 &&
                    m_objCommunicationSetting.SnmpSetting.PortNumber <= 65535)
                {
                    // Only ports in 1–65535 are shown. A stored 0 or 70000 shows the default "161"
                    // instead.
                    textBoxPortNumber.Text = m_objCommunicationSetting.SnmpSetting.PortNumber.ToString();
                }
                else
                {
                    SetDefaultPortNumber();
                }

                // Read Community Name
                if (string.IsNullOrEmpty(m_objCommunicationSetting.SnmpSetting.SnmpV1Setting.ReadCommName))
                {
                    // Both null and "" count as missing and get the default. Context name and
                    // passwords below have no such fallback and are shown as stored.
                    SetDefaultReadCommName();
                }
                else
                {
                    textBoxReadCommName.Text = m_objCommunicationSetting.SnmpSetting.SnmpV1Setting.ReadCommName;
                }

                // Context Name
                textBoxContextName.Text = m_objCommunicationSetting.SnmpSetting.SnmpV3Setting.ContextName;

                // Read User Name
                if (string.IsNullOrEmpty(m_objCommunicationSetting.SnmpSetting.SnmpV3Setting.ReadUserName))
                {
                    SetDefaultReadUserName();
                }
                else
                {
                    textBoxReadUserName.Text = m_objCommunicationSetting.SnmpSetting.SnmpV3Setting.ReadUserName;
                }

                // Password
                textBoxSNMPPassword.Text = m_objCommunicationSetting.SnmpSetting.SnmpV3Setting.Password;

                // Security Level
                int iTempIndex = comboBoxSecurityLevel.Items.IndexOf(m_objCommunicationSetting.SnmpSetting.SnmpV3Setting.SecurityLevel ?? string.Empty);
                // Combo values are stored as item text, so the lookup is by text. A value not in
                // the list, such as text from another culture's resources, or a missing (null)
                // one, gives -1 and the default.
                if (iTempIndex == -1)
                {
                    SetDefaultSecurityLevel();
                }
                else
                {
                    // Setting the index raises SelectedIndexChanged, which enables or disables the
                    // related controls. The password is already in its box by now, so it is kept
                    // even when the box is disabled.
                    comboBoxSecurityLevel.SelectedIndex = iTempIndex;
                }

                // Authentication Algorithm
                iTempIndex = comboBoxAuthAlgo.Items.IndexOf(m_objCommunicationSetting.SnmpSetting.SnmpV3Setting.AuthAlgo ?? string.Empty);
                if (iTempIndex == -1)
                {
                    SetDefaultAuthenticationAlgorithm();
                }
                else
                {
                    comboBoxAuthAlgo.SelectedIndex = iTempIndex;
                }

                // Encryption Algorithm
                iTempIndex = comboBoxEncrAlgo.Items.IndexOf(m_objCommunicationSetting.SnmpSetting.SnmpV3Setting.EncrAlgo ?? string.Empty);
                if (iTempIndex == -1)
                {
                    SetDefaultEncryptionAlgorithm();
                }
                else
                {
                    comboBoxEncrAlgo.SelectedIndex = iTempIndex;
                }

                //-------------------------------------------------------------
                // OpenAPI
                //-------------------------------------------------------------
                // userName
                this.textBoxOpenAPIUserName.Text = m_objCommunicationSetting.OpenAPI.Username;
                // password
                this.textBoxOpenAPIPassword.Text = m_objCommunicationSetting.OpenAPI.Password;
            }
            catch (ArgumentNullException ex)
            {
                // Logged with its own offset, and any fields after the failing one keep their
                // earlier text.
                StdUtil.ApplicationCode += (int)LogAppCodeEnum.ARGUMENT_NULL;
                LogManager.WriteLog("DataToUI", StdUtil.GetAppCodeString(), ex.Message);
            }
            catch (Exception ex)
            {
                // Any other error is logged with the general offset, and the rest of the fields
                // also keep their earlier text.
                StdUtil.ApplicationCode += (int)LogAppCodeEnum.NEW_ERROR;
                LogManager.WriteLog("DataToUI", StdUtil.GetAppCodeString(), ex.Message);
            }
        }

        /// <summary>
        /// Writes a value from the UI to the member CCommunicationSettings
        /// </summary>
        private void UIToData()
        {
            try
            {
                // Fields are written in order; if one throws, the earlier ones are already in the
                // working object and the later ones are not, and m_bIsError keeps the form open.
                StdUtil.ApplicationCode = 3005000;

                // btnOK_Click validated this text first, so this parse succeeds when called from
                // there.
                m_objCommunicationSetting.SnmpSetting.PortNumber = int.Parse(textBoxPortNumber.Text);
                m_objCommunicationSetting.SnmpSetting.SnmpV1Setting.ReadCommName = textBoxReadCommName.Text;
                m_objCommunicationSetting.SnmpSetting.SnmpV3Setting.ContextName = textBoxContextName.Text;
                m_objCommunicationSetting.SnmpSetting.SnmpV3Setting.ReadUserName = textBoxReadUserName.Text;
                m_objCommunicationSetting.SnmpSetting.SnmpV3Setting.Password = textBoxSNMPPassword.Text;
                // The combo boxes hold resource strings, so the cast holds. The index is always
                // set, either by a default helper or by DataToUI.
                m_objCommunicationSetting.SnmpSetting.SnmpV3Setting.SecurityLevel = (string)comboBoxSecurityLevel.Items[comboBoxSecurityLevel.SelectedIndex];
                m_objCommunicationSetting.SnmpSetting.SnmpV3Setting.AuthAlgo = (string)comboBoxAuthAlgo.Items[comboBoxAuthAlgo.SelectedIndex];
                m_objCommunicationSetting.SnmpSetting.SnmpV3Setting.EncrAlgo = (string)comboBoxEncrAlgo.Items[comboBoxEncrAlgo.SelectedIndex];
                //OpenAPIの設定
                m_objCommunicationSetting.OpenAPI.Username = this.textBoxOpenAPIUserName.Text;
                // Both web API values are written as typed, including empty text.
                m_objCommunicationSetting.OpenAPI.Password = this.textBoxOpenAPIPassword.Text;
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += (int)LogAppCodeEnum.NEW_ERROR;
                LogManager.WriteLog("UIToData", StdUtil.GetAppCodeString(), ex.Message);
                m_bIsError = true;
            }
        }
    }
}
