using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using velteDor.Panel;
using Xunit;

namespace velteDor.Tests
{
    public class WizardTests
    {
        const string ManagerPort = "LK-114_ManagerPort";

        /// <summary>
        /// Gives the port column of a printer line; "printer\tOffice Laser\tUSB001\tGeneric" splits
        /// into four fields, and field 2 is "USB001". First throws when the printer is not listed.
        /// </summary>
        static string Spooled(string printer)
        {
            return File.ReadAllLines(Wizard.Spooler).First(l => l.StartsWith("printer\t" + printer + "\t")).Split('\t')[2];
        }

        /// <summary>
        /// An absent log counts as empty, so a test can delete the log and still compare against
        /// "".
        /// </summary>
        static string LogText()
        {
            string log = Path.Combine(Wizard.Folder, "umpMonSetCL.log");
            return File.Exists(log) ? File.ReadAllText(log) : "";
        }

        [Fact]
        public void StartRestoresTheWindowAndTheNavigationFollowsThePages()
        {
            using (var wizard = new Wizard(Wizard.UserSetting(x: 40, y: 30)))
            {
                // The X and Y of the setting, 40 and 30, must come back as the window location.
                Assert.Equal(new System.Drawing.Point(40, 30), wizard.Form.DesktopLocation);
                Assert.Equal(0, wizard.Page);
                Assert.False(wizard.Form.Controls.Find("WzdPanel2cl", true)[0].Visible);
                Assert.False(wizard.Form.Controls.Find("WzdPanel3", true)[0].Visible);
                Assert.Equal(BorderStyle.FixedSingle, wizard.Find<Label>("labelPanel1").BorderStyle);
                Assert.False(wizard.Find<Button>("buttonPrev").Visible);

                // Page is read from the form's private page counter by reflection; Next moves to 1
                // and shows the second panel and the Prev button.
                wizard.Click("buttonNext");
                Assert.Equal(1, wizard.Page);
                Assert.True(wizard.Form.Controls.Find("WzdPanel2cl", true)[0].Visible);
                Assert.False(wizard.Form.Controls.Find("WzdPanel1", true)[0].Visible);
                Assert.Equal(BorderStyle.FixedSingle, wizard.Find<Label>("labelPanel2").BorderStyle);
                Assert.Equal(BorderStyle.None, wizard.Find<Label>("labelPanel1").BorderStyle);
                Assert.True(wizard.Find<Button>("buttonPrev").Visible);

                wizard.Click("buttonPrev");
                Assert.Equal(0, wizard.Page);
                Assert.True(wizard.Form.Controls.Find("WzdPanel1", true)[0].Visible);
            }
        }

        [Theory]
        [InlineData("<X>40</X>", "<X></X>")]
        [InlineData("<Width>606</Width>", "<Width></Width>")]
        public void StartTakesAWindowSettingWithOneEmptyValue(string value, string empty)
        {
            // Blanks one window value (X or Width); the wizard must still start and apply the
            // untouched Y of 30.
            using (var wizard = new Wizard(Wizard.UserSetting(x: 40, y: 30).Replace(value, empty)))
            {
                Assert.Equal(30, wizard.Form.DesktopLocation.Y);
            }
        }

        [Fact]
        public void PageOneListsThePrintersAndNextAppliesTheChangedPort()
        {
            using (var wizard = new Wizard(Wizard.UserSetting()))
            {
                var grid = wizard.Find<DataGridView>("dataGridPrinter");
                // Rows follow the order of the printer lines in SpoolerText, and the port combo
                // column offers the manager port as a choice.
                Assert.Equal(new[] { "Office Laser", "Lab Copier" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
                Assert.Equal(new[] { "USB001", "LPT1:" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));
                Assert.Contains(ManagerPort, (string[])((DataGridViewComboBoxColumn)grid.Columns[1]).DataSource);

                // Changing the cell alone writes nothing; the spooler file only changes when Next
                // is clicked.
                grid[1, 0].Value = ManagerPort;
                wizard.Click("buttonNext");

                Assert.Equal(ManagerPort, Spooled("Office Laser"));
                // Only the edited row's printer moves; Lab Copier keeps LPT1:.
                Assert.Equal("LPT1:", Spooled("Lab Copier"));
                Assert.Equal(1, wizard.Page);
            }
        }

        [DllImport("libc", SetLastError = true)]
        static extern int seteuid(uint euid);

        [DllImport("libc", SetLastError = true)]
        static extern int chmod(string path, uint mode);

        [Fact]
        public void PageOneWithoutAdminRightsSaysSoAndPutsThePortsBack()
        {
            using (var wizard = new Wizard(Wizard.UserSetting()))
            {
                var grid = wizard.Find<DataGridView>("dataGridPrinter");
                grid[1, 0].Value = ManagerPort;
                // The page logs the refusal; the log must stay writable for the other user.
                string log = Path.Combine(Wizard.Folder, "umpMonSetCL.log");
                // Creates the log as root if it is missing, then opens it to everyone with mode
                // 666 (octal).
                File.AppendAllText(log, "");
                chmod(log, Convert.ToUInt32("666", 8));

                string message;
                // Switching the effective uid away from 0 succeeds only when the tests run as
                // root, so the assert also checks that precondition.
                Assert.Equal(0, seteuid(65534));
                try
                {
                    message = Wizard.Answer(DialogResult.OK, () => wizard.Click("buttonNext"));
                }
                finally
                {
                    // Restores root in every case, because the later steps and the other tests
                    // delete folders and write files as root.
                    seteuid(0);
                }

                Assert.StartsWith(Wizard.Texts.GetString("Common_Err_Message_FailedAdminPrivileges"), message);
                // After the refusal, both the grid cell and the spooler file are back at USB001
                // and the wizard stays on page 0.
                Assert.Equal("USB001", grid[1, 0].Value);
                Assert.Equal("USB001", Spooled("Office Laser"));
                Assert.Equal(0, wizard.Page);
            }
        }

        const string Devices = "<DeviceSettings><!-- devices --><Storage><!-- storage --><MFP><!-- first --><Address>" + Wizard.Device + "</Address><Port>9100</Port><Name>Storage MFP</Name></MFP></Storage>" +
            "<Client><MFP><Address>127.0.0.72</Address><Port>9100</Port><Name>Client MFP</Name></MFP></Client></DeviceSettings>";

        [Fact]
        public void PageTwoSavesTheListedDeviceWithTheNotifySettingAndFinishCloses()
        {
            // No UserSetting.xml yet: page 2 writes the first one, with the wizard's window values.
            using (var wizard = new Wizard(null, Devices, device: true))
            {
                wizard.Click("buttonNext");
                var primary = wizard.Find<ComboBox>("comboPriorityDevice");
                // The primary combo offers an empty entry and the storage MFP as "Name(address)";
                // the secondary combo holds three items.
                Assert.Equal(new[] { "", "Storage MFP(" + Wizard.Device + ")" }, primary.Items.Cast<object>().Select(i => i.ToString()));
                Assert.Equal(3, wizard.Find<ComboBox>("comboSecondaryDevice").Items.Count);

                primary.SelectedIndex = 1;
                // Picking the listed device fills the address box with its address.
                Assert.Equal(Wizard.Device, wizard.Find<TextBox>("textPriorityMFP").Text);
                wizard.Find<RadioButton>("rdoBtnError").Checked = true;
                wizard.Click("buttonNext");

                Assert.Equal(2, wizard.Page);
                var saved = Wizard.Saved().Element("ConfigurationSetting");
                // The saved port 9100 comes from the device file; the Error radio button saves
                // NotifySetting as "Error".
                Assert.Equal(Wizard.Device, saved.Element("ConnetionInformation").Element("ConnectionMFP1").Value);
                Assert.Equal("9100", saved.Element("ConnetionInformation").Element("PortNumber1").Value);
                Assert.Equal("Error", saved.Element("NotifySetting").Value);
                Assert.Equal(Wizard.Texts.GetString("Button_Text_Complited"), wizard.Find<Button>("buttonNext").Text);

                // With the MFP gone from the file, Finish asks first; No stays on the last page.
                string file = Path.Combine(Wizard.Folder, "UserSetting.xml");
                // The saved file is swapped for one with an empty MFP1 so that Finish prompts,
                // then put back before the next click.
                string kept = File.ReadAllText(file);
                File.WriteAllText(file, Wizard.UserSetting());
                string prompt = Wizard.Answer(DialogResult.No, () => wizard.Click("buttonNext"));
                Assert.Equal(Wizard.Texts.GetString("Common_Chk_Message_NotSetting"), prompt);
                Assert.Equal(2, wizard.Page);
                Assert.True(wizard.Form.Controls.Find("WzdPanel3", true)[0].Visible);
                File.WriteAllText(file, kept);

                // Finish closes without the prompt, an MFP being set.
                prompt = Wizard.Answer(DialogResult.No, () => wizard.Click("buttonNext"));
                // Answer gives null when no message box opened during the click.
                Assert.Null(prompt);
                // A closed form may be disposed or just hidden, so either state is accepted.
                Assert.True(wizard.Form.IsDisposed || !wizard.Form.Visible);
                Assert.Equal(DialogResult.OK, wizard.Form.DialogResult);
            }
        }

        [Theory]
        [InlineData("", "9100", "", "", "Common_Err_Message_NotSettingPriorityMFP")]
        [InlineData(Wizard.Device, "70000", "", "", "Common_Err_Message_FailedOverPortNo")]
        [InlineData(Wizard.Device, "9100", "127.0.0.72", "", "Common_Err_Message_NotSettingSecondaryMFP")]
        [InlineData(Wizard.Device, "9100", "127.0.0.72", "0", "Common_Err_Message_FailedOverPortNo")]
        [InlineData(Wizard.Device, "9100", Wizard.Device, "9100", "Common_Err_Message_DuplicateMFP")]
        [InlineData("127.0.0.73", "9100", "", "", "Common_Err_Message_FailedAccessPriorityMFP")]
        [InlineData(Wizard.Device, "9100", "127.0.0.74", "9100", "Common_Err_Message_FailedAccessSecondaryMFP")]
        public void PageTwoRefusesFaultyInputAndStays(string mfp1, string port1, string mfp2, string port2, string messageName)
        {
            using (var wizard = new Wizard(Wizard.UserSetting(), device: true))
            {
                wizard.Click("buttonNext");
                // With no DeviceSetting.xml given, page two is expected to start in direct input
                // mode, so the text boxes are what gets validated.
                Assert.True(wizard.Find<CheckBox>("chkPriorityDirectInput").Checked);
                wizard.Find<TextBox>("textPriorityMFP").Text = mfp1;
                wizard.Find<TextBox>("textPriorityPortNo").Text = port1;
                wizard.Find<TextBox>("textSecondaryMFP").Text = mfp2;
                wizard.Find<TextBox>("textSecondaryPortNo").Text = port2;

                string message = Wizard.Answer(DialogResult.OK, () => wizard.Click("buttonNext"));

                Assert.StartsWith(Wizard.Texts.GetString(messageName), message);
                Assert.Equal(1, wizard.Page);
                // The refused values are never saved; MFP1 keeps the empty value that
                // UserSetting() wrote.
                Assert.Equal("", Wizard.Saved().Element("ConfigurationSetting").Element("ConnetionInformation").Element("ConnectionMFP1").Value);
            }
        }

        [Fact]
        public void PageTwoPortFieldsTakeDigitsOnly()
        {
            using (var wizard = new Wizard(Wizard.UserSetting()))
            {
                wizard.Click("buttonNext");
                foreach (string name in new[] { "textPriorityPortNo", "textSecondaryPortNo" })
                {
                    var box = wizard.Find<TextBox>(name);
                    var letter = new KeyPressEventArgs('a');
                    var digit = new KeyPressEventArgs('7');
                    // OnKeyPress is protected, so it is invoked by reflection to raise the box's
                    // KeyPress handlers; a rejected key comes back marked Handled.
                    typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box, new object[] { letter });
                    typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box, new object[] { digit });
                    Assert.True(letter.Handled);
                    Assert.False(digit.Handled);
                }
            }
        }

        [Fact]
        public void CancelAsksFirstWhenNoMfpIsSet()
        {
            // With no UserSetting.xml, no MFP is set, so Cancel must ask first.
            using (var wizard = new Wizard())
            {
                string prompt = Wizard.Answer(DialogResult.No, () => wizard.Click("buttonCancel"));
                Assert.Equal(Wizard.Texts.GetString("Common_Chk_Message_NotSetting"), prompt);
                // No keeps the wizard open; Yes then closes it with DialogResult.Cancel.
                Assert.True(wizard.Form.Visible);

                prompt = Wizard.Answer(DialogResult.Yes, () => wizard.Click("buttonCancel"));
                Assert.Equal(Wizard.Texts.GetString("Common_Chk_Message_NotSetting"), prompt);
                Assert.True(wizard.Form.IsDisposed || !wizard.Form.Visible);
                Assert.Equal(DialogResult.Cancel, wizard.Form.DialogResult);
            }
        }

        [Fact]
        public void HelpLinkAndF1OpenTheHelpFileOfThePage()
        {
            // The Wizard's static setup points HelpPath at Temp/help, so removing it makes the
            // first help request fail and log "ShowHelpFile".
            string help = Path.Combine(Wizard.Temp, "help");
            if (Directory.Exists(help)) Directory.Delete(help, true);
            using (var wizard = new Wizard(Wizard.UserSetting()))
            {
                var link = wizard.Find<LinkLabel>("linkLabelHelp");
                var clicked = typeof(WizardMonSetup).GetMethod("linkLabelHelp_LinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                clicked.Invoke(wizard.Form, new object[] { link, new LinkLabelLinkClickedEventArgs(null) });
                Assert.Contains("ShowHelpFile", LogText());

                // With the shipped help file in place the help opens: nothing is logged.
                Directory.CreateDirectory(help);
                File.Copy(Path.Combine(Wizard.Bin, "help", "index.htm"), Path.Combine(help, "index.htm"));
                // Removes the failure log so that any new entry would show up in the final check.
                File.Delete(Path.Combine(Wizard.Folder, "umpMonSetCL.log"));
                clicked.Invoke(wizard.Form, new object[] { link, new LinkLabelLinkClickedEventArgs(null) });
                // Moves to page 1, so F1 through OnHelpRequested is also checked on a page other
                // than the first.
                wizard.Click("buttonNext");
                typeof(Control).GetMethod("OnHelpRequested", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(wizard.Form, new object[] { new HelpEventArgs(System.Drawing.Point.Empty) });
                Assert.Equal("", LogText());
            }
        }

        /// <summary>Test host entry point: runs the step that RunAsProgram handed to its domain.</summary>
        public static void Main()
        {
            ((CrossAppDomainDelegate)AppDomain.CurrentDomain.GetData("step"))();
        }

        /// <summary>
        /// Runs the step in a new application domain whose entry assembly is this one, as the
        /// version dialog reads its version and copyright from the program that opens it.
        /// </summary>
        static AppDomain RunAsProgram(CrossAppDomainDelegate step)
        {
            // The new domain reuses this domain's setup so that it loads the same assemblies from
            // the test binaries.
            AppDomain domain = AppDomain.CreateDomain("program", null, AppDomain.CurrentDomain.SetupInformation);
            // The delegate handed over here is what the static Main of this assembly fetches and
            // calls.
            domain.SetData("step", step);
            // Runs this assembly's Main, making it the new domain's entry assembly; the call
            // returns once the step has finished.
            domain.ExecuteAssembly(typeof(WizardTests).Assembly.Location);
            // The domain is returned still loaded so the caller can read the data the step stored,
            // and the caller unloads it.
            return domain;
        }

        static void OpenVersionFromTheWindowMenu()
        {
            using (var wizard = new Wizard(Wizard.UserSetting()))
            {
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        if (open is installercreate.VersionForm)
                        {
                            timer.Stop();
                            AppDomain.CurrentDomain.SetData("copyright", open.Controls.Find("labelCopyright", true)[0].Text);
                            open.Close();
                        }
                    }
                };
                timer.Start();
                // The timer is disposed right after Send, so the dialog must be found and closed
                // while Send is still running.
                wizard.Send(0x0112, 5000);
                timer.Dispose();
            }
        }

        [Fact]
        public void VersionItemOfTheWindowMenuOpensTheVersionDialog()
        {
            AppDomain domain = RunAsProgram(OpenVersionFromTheWindowMenu);
            try
            {
                Assert.Equal("Copyright (C) SYVOZA JALNEVO", domain.GetData("copyright"));
            }
            finally
            {
                // Unloading releases the forms and the static state the step created in the other
                // domain.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Writes the given spooler text, runs the portchange command and gives its exit code.
        /// Without admin rights it runs through setpriv as uid and gid 65534 with no supplementary
        /// groups.
        /// </summary>
        static int PortChange(string keyword, string spooler, bool admin = true)
        {
            File.WriteAllText(Wizard.Spooler, spooler);
            string args = "umpMonSetCL.exe portchange \"" + keyword + "\"";
            var info = new ProcessStartInfo(admin ? "mono" : "setpriv", admin ? args : "--reuid=65534 --regid=65534 --clear-groups mono " + args)
            {
                WorkingDirectory = Wizard.Bin,
                UseShellExecute = false,
            };
            info.EnvironmentVariables["WINAPI_SPOOLER_FILE"] = Wizard.Spooler;
            using (var process = Process.Start(info))
            {
                // After 60 s without an exit, reading ExitCode throws and the test fails.
                process.WaitForExit(60000);
                return process.ExitCode;
            }
        }

        [Fact]
        public void PortChangeMovesTheMatchingPrintersAndGivesItsExitCodes()
        {
            // The keyword matches Office Laser only, so exit code 0 moves that printer to the
            // manager port and leaves Lab Copier on LPT1:.
            Assert.Equal(0, PortChange("Laser", Wizard.SpoolerText));
            Assert.Equal(ManagerPort, Spooled("Office Laser"));
            Assert.Equal("LPT1:", Spooled("Lab Copier"));

            // An empty spooler gives exit code 1.
            Assert.Equal(1, PortChange("Laser", ""));
            // Without the manager port line, the command gives exit code 2 and the printer keeps
            // USB001.
            Assert.Equal(2, PortChange("Laser", Wizard.SpoolerText.Replace("port\tLK-114_ManagerPort\n", "")));
            Assert.Equal("USB001", Spooled("Office Laser"));
        }

        [Fact]
        public void PortChangeWithoutAdminRightsChangesNothing()
        {
            // Run as another user, the command gives exit code 2 and the spooler file is left as
            // written.
            Assert.Equal(2, PortChange("Laser", Wizard.SpoolerText, admin: false));
            Assert.Equal("USB001", Spooled("Office Laser"));
        }
    }
}
