/*
 * Drives the installer tool's SNMP settings dialog and version dialog through their real controls.
 * Each test builds the form, reads or edits controls found by name, and shows it modally with
 * ShowAndRun, whose steps run from the Shown event and end by clicking a button so that ShowDialog
 * returns. The SNMP tests check four things: the form takes its values from the UserSettingData it
 * is given, OK hands back an edited copy, Cancel and a refused port leave the values as given, and
 * missing fields get defaults. The version test runs in a separate application domain through
 * EntryDomain and reads the labels back through that domain's data slots.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using installercreate;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace installercreate.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Searches the whole control tree, nested containers included, and takes the first match;
        /// a name with no control gives an empty array, so indexing it throws
        /// IndexOutOfRangeException rather than returning null.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Shows the form modally and runs the steps once it is on screen; the steps end by clicking
        /// one of its buttons. A form still open after 15 s is closed so that a fault fails the test
        /// instead of hanging it.
        /// </summary>
        private static DialogResult ShowAndRun(Form form, Action steps)
        {
            // A step that throws inside the Shown handler is caught here rather than escaping into
            // the form's message loop; it is rethrown on the test's own stack after ShowDialog
            // returns, with the original as the inner exception.
            Exception failure = null;
            // A Windows Forms timer ticks on the UI thread inside ShowDialog's modal loop, so
            // disposing the form from its tick ends ShowDialog.
            var guard = new Timer { Interval = 15000 };
            guard.Tick += (s, e) => { guard.Stop(); form.Dispose(); };
            // Steps start from Shown, not before ShowDialog, because only then is the modal loop
            // running to process the clicks they make.
            form.Shown += (s, e) =>
            {
                // The 15 s count starts once the form is on screen, not when the form is built.
                guard.Start();
                try { steps(); }
                catch (Exception ex) { failure = ex; form.Dispose(); }
            };
            // Blocks here until a step's click sets DialogResult, or until the guard or a failing
            // step disposes the form.
            DialogResult result = form.ShowDialog();
            // Stopped so the guard cannot fire later and dispose a form the caller is still
            // checking.
            guard.Stop();
            if (failure != null)
            {
                throw new Exception("dialog steps failed", failure);
            }
            return result;
        }

        /// <summary>
        /// Every SNMP field differs from the defaults other tests expect (port 1161 rather than
        /// 161, SHA1/AES rather than MD5/DES), so a field the form fails to copy shows up as a
        /// wrong value.
        /// </summary>
        private static UserSettingData SampleSetting()
        {
            var data = new UserSettingData();
            SNMPSettingData snmp = data.objSNMPSettingData;
            snmp.PortNumber = 1161;
            snmp.CommunityName = "comm";
            snmp.ContextName = "ctx";
            snmp.ReadUserName = "user3";
            snmp.Password = "pw";
            snmp.SecurityLevel = "auth-password/nopiv";
            snmp.AuthAlgo = "SHA1";
            snmp.EncrAlgo = "AES";
            snmp.OAPIUserName = "admin";
            snmp.OAPIPassword = "secret";
            return data;
        }

        [Fact]
        public void SnmpDialogShowsTheValuesAndOkHandsBackTheEditedCopy()
        {
            UserSettingData data = SampleSetting();
            // The constructor fills the controls before the form is shown, so the assertions below
            // can read them without a message loop.
            using (var form = new SNMPSettingForm(data))
            {
                Assert.Equal("1161", Find<TextBox>(form, "textBoxPortNumber").Text);
                Assert.Equal("comm", Find<TextBox>(form, "textBoxReadCommName").Text);
                Assert.Equal("ctx", Find<TextBox>(form, "textBoxContextName").Text);
                Assert.Equal("user3", Find<TextBox>(form, "textBoxReadUserName").Text);
                Assert.Equal("pw", Find<TextBox>(form, "textBoxSNMPPassword").Text);
                Assert.Equal("auth-password/nopiv", Find<ComboBox>(form, "comboBoxSecurityLevel").SelectedItem);
                Assert.Equal("SHA1", Find<ComboBox>(form, "comboBoxAuthAlgo").SelectedItem);
                Assert.Equal("AES", Find<ComboBox>(form, "comboBoxEncrAlgo").SelectedItem);
                Assert.Equal("admin", Find<TextBox>(form, "textBoxOpenAPIUserName").Text);
                Assert.Equal("secret", Find<TextBox>(form, "textBoxOpenAPIPassword").Text);

                // Read inside the steps while the form is live: choosing the first security level,
                // which the later assertion shows to be noauth/nopiv, must disable the password
                // box and both algorithm boxes.
                bool credentialsOff = false;
                DialogResult result = ShowAndRun(form, () =>
                {
                    Find<TextBox>(form, "textBoxPortNumber").Text = "162";
                    Find<TextBox>(form, "textBoxReadCommName").Text = "private";
                    Find<TextBox>(form, "textBoxOpenAPIUserName").Text = "operator";
                    Find<ComboBox>(form, "comboBoxSecurityLevel").SelectedIndex = 0;
                    credentialsOff = !Find<TextBox>(form, "textBoxSNMPPassword").Enabled
                        && !Find<ComboBox>(form, "comboBoxAuthAlgo").Enabled
                        && !Find<ComboBox>(form, "comboBoxEncrAlgo").Enabled;
                    Find<Button>(form, "btnOK").PerformClick();
                });

                Assert.Equal(DialogResult.OK, result);
                Assert.True(credentialsOff);
                // The copy is read from the form after the dialog has closed; the port text "162"
                // comes back parsed as the integer 162.
                SNMPSettingData edited = form.UserSettingData.objSNMPSettingData;
                Assert.Equal(162, edited.PortNumber);
                Assert.Equal("private", edited.CommunityName);
                Assert.Equal("noauth/nopiv", edited.SecurityLevel);
                // The auth algorithm keeps SHA1 even though its box was disabled by the noauth
                // level.
                Assert.Equal("SHA1", edited.AuthAlgo);
                Assert.Equal("operator", edited.OAPIUserName);
                // The caller's object still holds 1161, so OK changed only the form's copy, not
                // the instance passed in.
                Assert.Equal(1161, data.objSNMPSettingData.PortNumber);
            }
        }

        [Fact]
        public void SnmpDialogGivesAMissingLevelAndAlgorithmsTheirDefaults()
        {
            UserSettingData data = SampleSetting();
            // With these three fields null the form falls back to auth-password/piv-password, MD5
            // and DES, while the OpenAPI user name still comes from the data.
            data.objSNMPSettingData.SecurityLevel = null;
            data.objSNMPSettingData.AuthAlgo = null;
            data.objSNMPSettingData.EncrAlgo = null;
            using (var form = new SNMPSettingForm(data))
            {
                Assert.Equal("auth-password/piv-password", Find<ComboBox>(form, "comboBoxSecurityLevel").SelectedItem);
                Assert.Equal("MD5", Find<ComboBox>(form, "comboBoxAuthAlgo").SelectedItem);
                Assert.Equal("DES", Find<ComboBox>(form, "comboBoxEncrAlgo").SelectedItem);
                Assert.Equal("admin", Find<TextBox>(form, "textBoxOpenAPIUserName").Text);
            }
        }

        [Fact]
        public void SnmpDialogCancelHandsBackTheUnchangedCopy()
        {
            using (var form = new SNMPSettingForm(SampleSetting()))
            {
                DialogResult result = ShowAndRun(form, () =>
                {
                    Find<TextBox>(form, "textBoxPortNumber").Text = "9999";
                    Find<TextBox>(form, "textBoxReadCommName").Text = "changed";
                    Find<Button>(form, "btnCancel").PerformClick();
                });

                // After Cancel the form's copy holds the values as given, and the typed 9999 and
                // "changed" are discarded.
                Assert.Equal(DialogResult.Cancel, result);
                Assert.Equal(1161, form.UserSettingData.objSNMPSettingData.PortNumber);
                Assert.Equal("comm", form.UserSettingData.objSNMPSettingData.CommunityName);
            }
        }

        /// <summary>
        /// An empty port and 70000, which is above 65535, each paired with the resource name of the
        /// message the form should show.
        /// </summary>
        [Theory]
        [InlineData("", "Err_Message_PortNumber_Empty")]
        [InlineData("70000", "Err_Message_PortNumber_Invalid")]
        public void SnmpDialogRefusesTheFaultyPortAndStaysOpen(string port, string messageName)
        {
            // A default UserSettingData, whose port 161 is checked at the end to show that the
            // refused value was not stored.
            using (var form = new SNMPSettingForm(new UserSettingData()))
            {
                string shownMessage = null;
                bool stayedOpen = false;

                // MessageBox.Show blocks in its own modal loop; this timer reads the text (Mono keeps
                // it in MessageBoxForm.msgbox_text) and closes the box.
                var closeMessage = new Timer { Interval = 200 };
                closeMessage.Tick += (s, e) =>
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        if (open.GetType().Name == "MessageBoxForm")
                        {
                            // Stopped before the text is read, so a later tick during Close cannot
                            // handle the same box a second time.
                            closeMessage.Stop();
                            shownMessage = (string)open.GetType()
                                .GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)
                                .GetValue(open);
                            open.Close();
                            return;
                        }
                    }
                };
                // Once the click has been handled, checks that the dialog is still up, then cancels.
                var afterClick = new Timer { Interval = 500 };
                afterClick.Tick += (s, e) =>
                {
                    afterClick.Stop();
                    // Visible and not disposed means OK's handler returned without closing the
                    // form; the Cancel click then ends ShowDialog with Cancel.
                    stayedOpen = form.Visible && !form.IsDisposed;
                    Find<Button>(form, "btnCancel").PerformClick();
                };

                DialogResult result = ShowAndRun(form, () =>
                {
                    Find<TextBox>(form, "textBoxPortNumber").Text = port;
                    closeMessage.Start();
                    // PerformClick returns only after the message box closes, because
                    // MessageBox.Show runs its own modal loop in which closeMessage ticks;
                    // afterClick therefore starts counting its 500 ms from the end of the click.
                    Find<Button>(form, "btnOK").PerformClick();
                    afterClick.Start();
                });
                // Stopped in case no message box appeared, so the timer does not keep ticking
                // after the test.
                closeMessage.Stop();

                // The expected text is looked up by name in the form assembly's resources, so the
                // check follows whatever wording those resources hold for the current culture.
                var resources = new ResourceManager("installercreate.Properties.Resources", typeof(SNMPSettingForm).Assembly);
                Assert.Equal(resources.GetString(messageName), shownMessage);
                Assert.True(stayedOpen);
                Assert.Equal(DialogResult.Cancel, result);
                Assert.Equal(161, form.UserSettingData.objSNMPSettingData.PortNumber);
            }
        }

        /// <summary>
        /// Runs inside the second domain; the label texts and the result go back through AppDomain
        /// data because the test's own locals live in the other domain.
        /// </summary>
        private static void ShowVersionDialog()
        {
            using (var form = new VersionForm())
            {
                DialogResult result = ShowAndRun(form, () =>
                {
                    AppDomain.CurrentDomain.SetData("title", Find<Label>(form, "labelAppTitle").Text);
                    AppDomain.CurrentDomain.SetData("version", Find<Label>(form, "labelAppVersion").Text);
                    AppDomain.CurrentDomain.SetData("copyright", Find<Label>(form, "labelCopyright").Text);
                    Find<Button>(form, "buttonOK").PerformClick();
                });
                AppDomain.CurrentDomain.SetData("result", result);
            }
        }

        [Fact]
        public void VersionDialogShowsTitleVersionAndCopyright()
        {
            // Run returns once the step has finished; the domain stays loaded until the assertions
            // have read its data, and finally unloads it.
            AppDomain domain = EntryDomain.Run(ShowVersionDialog);
            try
            {
                // The test assembly is the entry assembly of that domain, so its version is the
                // one the dialog shows.
                Assembly entry = typeof(EntryDomain).Assembly;
                Version version = entry.GetName().Version;
                Assert.Equal(DialogResult.Cancel, domain.GetData("result"));
                Assert.Equal("SYVOZA JALNEVO LK-114_InstallerCreateTool", domain.GetData("title"));
                Assert.Equal(string.Format("Version {0}.{1}.{2:00000}.{3:00000}", version.Major, version.Minor, version.Build, version.Revision), domain.GetData("version"));
                Assert.Equal("Copyright (C) SYVOZA JALNEVO", domain.GetData("copyright"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }
}
