using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Xunit;

namespace OmpMonSetCL.Tests
{
    /// <summary>
    /// The jobs of the settings window, driven through MainForm and the dialogs it opens, against
    /// the device stand-in and the Windows API stand-in's spooler; then the rules they rest on.
    /// </summary>
    public class MainFormTests
    {
        /// <summary>
        /// Reads the form assembly's Properties.Resources set in the current UI culture, so the
        /// expected texts match the localized strings.
        /// </summary>
        static readonly ResourceManager s_Texts = new ResourceManager("OmpMonSetCL.Properties.Resources", typeof(MainForm).Assembly);

        static string Text(string name)
        {
            return s_Texts.GetString(name);
        }

        static ComboBox Combo(MainForm form, string name)
        {
            return Ui.Field<ComboBox>(form, name);
        }

        /// <summary>
        /// Returns each item's display text, which for domains and groups reads as "Name (IP)".
        /// </summary>
        static string[] Items(ComboBox combo)
        {
            return combo.Items.Cast<object>().Select(item => item.ToString()).ToArray();
        }

        /// <summary>
        /// Registers the answer for the next message box and asserts that its text equals the named
        /// resource string; the default answer is OK.
        /// </summary>
        static void Expect(string message, DialogResult answer = DialogResult.OK)
        {
            Ui.AnswerMessage(answer, shown => Assert.Equal(Text(message), shown));
        }

        /// <summary>Types the domain's IP and clicks Change, as the user fetches a domain.</summary>
        static void ChangeDomain(MainForm form, string ip)
        {
            // Setting Text rather than SelectedIndex lets a test type an IP the list does not hold
            // yet, or a saved entry's display text.
            Combo(form, "comboBoxDomainList").Text = ip;
            Ui.Click(Ui.Field<Button>(form, "btnDomainChange"));
        }

        static UserSettings SavedWithGroup(params string[] nameAndIp)
        {
            UserSettings settings = Scene.Domains(nameAndIp);
            ConnectionInformation info = settings.ConfigurationSetting.ConnectionInformation;
            info.GroupInfoList.Add(new GroupInfo("Floor3", "127.0.0.65", new List<string> { "127.0.0.65" }));
            info.DomainInfoList[0].SelectedGroupInfo = new SelectedGroupInformation("Floor3", "127.0.0.65");
            return settings;
        }

        /// <summary>
        /// Hiding and disposing the form in finally lets the next test open a new form even after a
        /// failed assertion; the using then disposes the scene.
        /// </summary>
        static void Run(Scene scene, Action<MainForm> test)
        {
            using (scene)
            {
                Ui.Run(() =>
                {
                    MainForm form = Scene.Open();
                    try { test(form); }
                    finally { form.Hide(); form.Dispose(); }
                });
            }
        }

        [Fact]
        public void Start_ShowsTheSavedDomainGroupAndPrinter()
        {
            // Built without WithDevice, so the domain and group shown come from the saved
            // settings, with Scene.Domain appearing as 127.0.0.61.
            Run(new Scene(SavedWithGroup("Office", Scene.Domain)), form =>
            {
                Assert.Equal("Office (127.0.0.61)", Combo(form, "comboBoxDomainList").Text);
                Assert.Equal("Floor3 (127.0.0.65)", Combo(form, "comboBoxGroupList").Text);
                Assert.Equal("127.0.0.65", Ui.Field<Label>(form, "labelPrimaryIP").Text);
                // Floor3 has one member, so only the primary label is filled and the secondary
                // label is hidden.
                Assert.False(Ui.Field<Label>(form, "labelSecondaryIP").Visible);
            });
        }

        [Fact]
        public void ChangeDomain_ListsTheGroupsWithStorageFromTheDevice()
        {
            Run(new Scene().WithDevice(), form =>
            {
                // The fetch fills the group list from the device and also adds the typed IP to the
                // domain list.
                ChangeDomain(form, Scene.Domain);
                Assert.Equal(new[] { "Floor1 (127.0.0.62)", "Floor3 (127.0.0.65)" }, Items(Combo(form, "comboBoxGroupList")));
                Assert.Contains(Scene.Domain, Items(Combo(form, "comboBoxDomainList")));
            });
        }

        [Fact]
        public void ChangeDomain_UnreachableDomainShowsItsSavedGroups()
        {
            // Lab's address is Scene.Silent, which gets no answer here; its saved group is put on
            // the domain itself, so the fallback has something to show.
            UserSettings saved = Scene.Domains("Office", Scene.Domain, "Lab", Scene.Silent);
            saved.ConfigurationSetting.ConnectionInformation.DomainInfoList[1].GroupInfoList.Add(new GroupInfo("Lab1", "127.0.0.66", new List<string> { "127.0.0.66" }));
            Run(new Scene(saved), form =>
            {
                // The answer is queued first because the unreachable domain raises this box during
                // the Change click.
                Expect("errorChangeDomainNotConnected");
                // The saved entry's display text selects the Lab domain.
                ChangeDomain(form, "Lab (127.0.0.69)");
                Assert.Equal(new[] { "Lab1 (127.0.0.66)" }, Items(Combo(form, "comboBoxGroupList")));
            });
        }

        [Fact]
        public void UpdateGroupInfo_FetchesTheGroupsAgainAndKeepsTheChosenOne()
        {
            UserSettings saved = Scene.Domains("Office", Scene.Domain);
            ConnectionInformation info = saved.ConfigurationSetting.ConnectionInformation;
            info.GroupInfoList.Add(new GroupInfo("Floor1", "127.0.0.62", new List<string> { "127.0.0.60" }));
            info.DomainInfoList[0].SelectedGroupInfo = new SelectedGroupInformation("Floor1", "127.0.0.62");
            Run(new Scene(saved).WithDevice(), form =>
            {
                Assert.Equal("127.0.0.60", Ui.Field<Label>(form, "labelPrimaryIP").Text);
                Ui.Click(Ui.Field<LinkLabel>(form, "linkLabelGroupInfoUpdate"));
                Assert.Equal(new[] { "Floor1 (127.0.0.62)", "Floor3 (127.0.0.65)" }, Items(Combo(form, "comboBoxGroupList")));
                // The refresh keeps Floor1 selected instead of moving to another group.
                Assert.Equal("Floor1 (127.0.0.62)", Combo(form, "comboBoxGroupList").Text);
                // Both labels are sorted before the comparison, since the test does not fix which
                // address is the primary one.
                Assert.Equal(new[] { "127.0.0.62", "127.0.0.63" }, new[] { Ui.Field<Label>(form, "labelPrimaryIP").Text, Ui.Field<Label>(form, "labelSecondaryIP").Text }.OrderBy(ip => ip));
            });
        }

        [Fact]
        public void UpdateGroupInfo_UnreachableDomainIsNamedInTheMessage()
        {
            Run(new Scene(Scene.Domains("Lab", Scene.Silent)), form =>
            {
                // The message has the unreachable address formatted into its placeholder.
                Ui.AnswerMessage(DialogResult.OK, shown => Assert.Equal(string.Format(Text("errorGroupUpdateDomainNotConnected"), Scene.Silent), shown));
                Ui.Click(Ui.Field<LinkLabel>(form, "linkLabelGroupInfoUpdate"));
            });
        }

        [Fact]
        public void UpdateGroupInfo_AFailedFetchStillLetsTheUserPickASavedGroup()
        {
            // A device whose print port answers but which has no topology to give.
            string device = Path.Combine(Path.GetTempPath(), "ompmonsetcl-notopology.xml");
            File.WriteAllText(device, "<Device><ProductName>DRADEVIO MFP-1</ProductName><AdminPassword>1</AdminPassword></Device>");
            UserSettings saved = SavedWithGroup("Office", Scene.Domain);
            // Floor1 is inserted first, so index 0 picks a saved group once the fetch has failed.
            saved.ConfigurationSetting.ConnectionInformation.GroupInfoList.Insert(0, new GroupInfo("Floor1", "127.0.0.62", new List<string> { "127.0.0.62" }));
            Run(new Scene(saved).WithDevice(device), form =>
            {
                Expect("errorGroupUpdateDomainInvalid");
                Ui.Click(Ui.Field<LinkLabel>(form, "linkLabelGroupInfoUpdate"));
                Combo(form, "comboBoxGroupList").SelectedIndex = 0;
                // After the failed fetch, the label comes from the saved group's member list.
                Assert.Equal("127.0.0.62", Ui.Field<Label>(form, "labelPrimaryIP").Text);
            });
            File.Delete(device);
        }

        [Fact]
        public void PickGroup_ShowsThePrimaryAndSecondaryPrinterOfTheGroup()
        {
            Run(new Scene().WithDevice(), form =>
            {
                ChangeDomain(form, Scene.Domain);
                ComboBox groups = Combo(form, "comboBoxGroupList");
                // Index 1 is Floor3 with one member; index 0 is Floor1 with two, which makes the
                // secondary label visible.
                groups.SelectedIndex = 1;
                Assert.Equal("127.0.0.65", Ui.Field<Label>(form, "labelPrimaryIP").Text);
                Assert.False(Ui.Field<Label>(form, "labelSecondaryIP").Visible);
                groups.SelectedIndex = 0;
                Assert.True(Ui.Field<Label>(form, "labelSecondaryIP").Visible);
                Assert.Equal(new[] { "127.0.0.62", "127.0.0.63" }, new[] { Ui.Field<Label>(form, "labelPrimaryIP").Text, Ui.Field<Label>(form, "labelSecondaryIP").Text }.OrderBy(ip => ip));
            });
        }

        [Fact]
        public void SaveConnectionInfo_NamesANewDomainThenAsksBeforeOverwriting()
        {
            using (var scene = new Scene().WithDevice())
            {
                Run(scene, form =>
                {
                    ChangeDomain(form, Scene.Domain);
                    // Picks Floor3, which the save below records as the domain's selected group.
                    Combo(form, "comboBoxGroupList").SelectedIndex = 1;
                    Ui.Answer("FormDomainName", name =>
                    {
                        Button ok = Ui.Field<Button>(name, "btnOK");
                        // OK stays disabled until a name is typed.
                        Assert.False(ok.Enabled);
                        Ui.Field<TextBox>(name, "textBoxDomainName").Text = "Office";
                        ok.PerformClick();
                    });
                    // Saving an unnamed domain opens FormDomainName; the answer above names it,
                    // and the combo then shows that name.
                    Ui.Click(Ui.Field<LinkLabel>(form, "linkLabelSaveConnInfo"));
                    Assert.Equal("Office (127.0.0.61)", Combo(form, "comboBoxDomainList").Text);
                    // Single shows that the save created exactly one domain entry.
                    DomainInformation domain = scene.Saved.ConfigurationSetting.ConnectionInformation.DomainInfoList.Single();
                    Assert.Equal("Office", domain.DomainName);
                    Assert.Equal("Floor3", domain.SelectedGroupInfo.GroupName);

                    Combo(form, "comboBoxGroupList").SelectedIndex = 0;
                    // Saving the same domain again asks before overwriting: No keeps Floor3, and
                    // Yes writes Floor1.
                    Expect("errorInfoOverwriteMessage", DialogResult.No);
                    Ui.Click(Ui.Field<LinkLabel>(form, "linkLabelSaveConnInfo"));
                    Assert.Equal("Floor3", scene.Saved.ConfigurationSetting.ConnectionInformation.DomainInfoList[0].SelectedGroupInfo.GroupName);
                    Expect("errorInfoOverwriteMessage", DialogResult.Yes);
                    Ui.Click(Ui.Field<LinkLabel>(form, "linkLabelSaveConnInfo"));
                    Assert.Equal("Floor1", scene.Saved.ConfigurationSetting.ConnectionInformation.DomainInfoList[0].SelectedGroupInfo.GroupName);
                });
            }
        }

        [Fact]
        public void SaveConnectionInfo_RefusesANameAnotherDomainHas()
        {
            // The first domain has an empty name, so saving it asks for one, while the second
            // domain already owns the name Office.
            using (var scene = new Scene(SavedWithGroup("", Scene.Domain, "Office", "127.0.0.66")))
            {
                Run(scene, form =>
                {
                    Ui.Answer("FormDomainName", name =>
                    {
                        Ui.Field<TextBox>(name, "textBoxDomainName").Text = "Office";
                        Ui.Field<Button>(name, "btnOK").PerformClick();
                    });
                    // The taken name is refused with this box, and the saved name stays empty.
                    Expect("errorDomainNameExists");
                    Ui.Click(Ui.Field<LinkLabel>(form, "linkLabelSaveConnInfo"));
                    Assert.Equal("", scene.Saved.ConfigurationSetting.ConnectionInformation.DomainInfoList[0].DomainName);
                });
            }
        }

        [Fact]
        public void EditConnectionInfo_RemovesTheChosenDomain()
        {
            using (var scene = new Scene(Scene.Domains("Office", Scene.Domain, "Lab", "127.0.0.66")))
            {
                Run(scene, form =>
                {
                    Ui.Answer("ConnectionInfoForm", dialog =>
                    {
                        ListView list = Ui.Field<ListView>(dialog, "listViewDomain");
                        // The dialog opens with the first domain selected; the test moves the
                        // selection to Lab before clicking Remove.
                        Assert.True(list.Items[0].Selected);
                        list.Items[0].Selected = false;
                        list.Items[1].Selected = true;
                        Ui.Field<Button>(dialog, "btnRemove").PerformClick();
                        Ui.Field<Button>(dialog, "btnOK").PerformClick();
                    });
                    Ui.Click(Ui.Field<LinkLabel>(form, "linkLabelEditConnInfo"));
                    // Removing Lab updates both the combo and the saved settings.
                    Assert.Equal(new[] { "Office (127.0.0.61)" }, Items(Combo(form, "comboBoxDomainList")));
                    Assert.Equal("Office", scene.Saved.ConfigurationSetting.ConnectionInformation.DomainInfoList.Single().DomainName);
                });
            }
        }

        [Fact]
        public void Import_ShowsTheDomainsOfTheFile()
        {
            string file = Path.Combine(Path.GetTempPath(), "ompmonsetcl-import.xml");
            // Scene.Write stores the settings in the file form the import reads.
            Scene.Write(file, Scene.Domains("Lab", "127.0.0.66", "Shop", "127.0.0.67"));
            Run(new Scene(Scene.Domains("Office", Scene.Domain)), form =>
            {
                Ui.AnswerFile(file);
                Ui.Click(Ui.Field<LinkLabel>(form, "linkLabelImportSettingFile"));
                // The imported domains replace the list shown, so Office is gone.
                Assert.Equal(new[] { "Lab (127.0.0.66)", "Shop (127.0.0.67)" }, Items(Combo(form, "comboBoxDomainList")));
            });
            File.Delete(file);
        }

        [Fact]
        public void Import_RefusesAnUnreadableFileAndOneWithDuplicateDomainIps()
        {
            string unreadable = Path.Combine(Path.GetTempPath(), "ompmonsetcl-bad.xml");
            string duplicate = Path.Combine(Path.GetTempPath(), "ompmonsetcl-dup.xml");
            File.WriteAllText(unreadable, "not a setting file");
            // Both domains share one IP, which must be refused just like an unreadable file.
            Scene.Write(duplicate, Scene.Domains("Lab", "127.0.0.66", "Shop", "127.0.0.66"));
            Run(new Scene(Scene.Domains("Office", Scene.Domain)), form =>
            {
                // Each refused file leaves the list as it was, so the second import also starts
                // from Office alone.
                foreach (string file in new[] { unreadable, duplicate })
                {
                    Ui.AnswerFile(file);
                    Expect("errorInvalidImportFile");
                    Ui.Click(Ui.Field<LinkLabel>(form, "linkLabelImportSettingFile"));
                    Assert.Equal(new[] { "Office (127.0.0.61)" }, Items(Combo(form, "comboBoxDomainList")));
                }
            });
            File.Delete(unreadable);
            File.Delete(duplicate);
        }

        [Fact]
        public void SnmpSetting_SavesTheEditedSettings()
        {
            using (var scene = new Scene(Scene.Domains("Office", Scene.Domain)))
            {
                Run(scene, form =>
                {
                    Ui.Answer("SNMPSettingForm", dialog =>
                    {
                        Ui.Field<TextBox>(dialog, "textBoxPortNumber").Text = "1161";
                        Ui.Field<TextBox>(dialog, "textBoxReadCommName").Text = "private";
                        Ui.Field<TextBox>(dialog, "textBoxOpenAPIUserName").Text = "operator";
                        Ui.Field<Button>(dialog, "btnOK").PerformClick();
                    });
                    Ui.Click(Ui.Field<Button>(form, "btnSNMPSetting"));
                    // After OK, the port, read community and OpenAPI user name all appear in the
                    // saved communication settings.
                    CommunicationSettings saved = scene.Saved.ConfigurationSetting.CommmunicationSetting;
                    Assert.Equal(1161, saved.SnmpSetting.PortNumber);
                    Assert.Equal("private", saved.SnmpSetting.SnmpV1Setting.ReadCommName);
                    Assert.Equal("operator", saved.OpenAPI.Username);
                });
            }
        }

        [Fact]
        public void SnmpSetting_RefusesAPortOutOfRange()
        {
            using (var scene = new Scene(Scene.Domains("Office", Scene.Domain)))
            {
                Run(scene, form =>
                {
                    Ui.Answer("SNMPSettingForm", dialog =>
                    {
                        // 70000 is above 65535, the largest port number.
                        Ui.Field<TextBox>(dialog, "textBoxPortNumber").Text = "70000";
                        Ui.Field<Button>(dialog, "btnOK").PerformClick();
                        // DoEvents processes the pending click and the error box before the
                        // dialog's state is checked.
                        Application.DoEvents();
                        Assert.True(dialog.Visible);
                        // DialogResult stays None, so OK did not close the dialog.
                        Assert.Equal(DialogResult.None, dialog.DialogResult);
                        Ui.Field<Button>(dialog, "btnCancel").PerformClick();
                    });
                    // Queued for the box that OK raises inside the dialog.
                    Expect("errorPortInvalid");
                    Ui.Click(Ui.Field<Button>(form, "btnSNMPSetting"));
                    // Cancel leaves the saved port as it was.
                    Assert.NotEqual(70000, scene.Saved.ConfigurationSetting.CommmunicationSetting.SnmpSetting.PortNumber);
                });
            }
        }

        /// <summary>Answers the port dialog: a port picked for the first printer, then OK.</summary>
        static void ChangeFirstPrinterPort(string port, Action<Form> afterOk)
        {
            Ui.Answer("PrinterPortSelectionForm", dialog =>
            {
                DataGridView grid = Ui.Field<DataGridView>(dialog, "dataGridPrinter");
                // The column is found by its bound property, not its position, so the grid's
                // column order does not matter.
                DataGridViewColumn column = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "PortName");
                grid[column.Index, 0].Value = port;
                Ui.Field<Button>(dialog, "btnOK").PerformClick();
                // DoEvents lets OK's work, whether closing the dialog or showing a failure, finish
                // before afterOk inspects the dialog.
                Application.DoEvents();
                afterOk(dialog);
            });
        }

        /// <summary>
        /// A tab-separated spooler file: port lines name a port, and printer lines give a name, a
        /// port and a last field. P9 appears only as Home's port, with no port line of its own.
        /// </summary>
        const string c_Spooler = "port\tLPT1:\nport\tLK-114_ManagerPort\nprinter\tOffice Color\tLPT1:\tGeneric\nprinter\tHome\tP9\tGeneric\n";

        [Fact]
        public void PrinterPort_ChangesThePortThroughTheSpooler()
        {
            using (var scene = new Scene(Scene.Domains("Office", Scene.Domain), c_Spooler))
            {
                Run(scene, form =>
                {
                    ChangeFirstPrinterPort("LK-114_ManagerPort", dialog => Assert.False(dialog.Visible));
                    Ui.Click(Ui.Field<LinkLabel>(form, "linkLabelPrinterPortSelection"));
                });
                // Only Office Color's port changes; every other line, Home's included, is written
                // back as it was.
                Assert.Equal(c_Spooler.Replace("Color\tLPT1:", "Color\tLK-114_ManagerPort"), File.ReadAllText(scene.Spooler));
            }
        }

        [Fact]
        public void PrinterPort_ListsThePrintersItCouldNotChange()
        {
            using (var scene = new Scene(Scene.Domains("Office", Scene.Domain), c_Spooler))
            {
                Run(scene, form =>
                {
                    ChangeFirstPrinterPort("P9", dialog =>
                    {
                        // A failed change keeps the dialog open, and Cancel then closes it.
                        Assert.True(dialog.Visible);
                        Ui.Field<Button>(dialog, "btnCancel").PerformClick();
                    });
                    // The name of the printer that failed follows the text after a newline and a
                    // space.
                    Ui.AnswerMessage(DialogResult.OK, shown => Assert.Equal(Text("errorFailedCommunicationPrinter") + "\n Office Color", shown));
                    Ui.Click(Ui.Field<LinkLabel>(form, "linkLabelPrinterPortSelection"));
                });
                // The failed change leaves the spooler file untouched.
                Assert.Equal(c_Spooler, File.ReadAllText(scene.Spooler));
            }
        }

        [Fact]
        public void Ok_SavesAndCloses()
        {
            using (var scene = new Scene(SavedWithGroup("Office", Scene.Domain)))
            {
                Run(scene, form =>
                {
                    // OK asks before overwriting the saved domain; answering Yes saves and hides
                    // the form.
                    Expect("errorInfoOverwriteMessage", DialogResult.Yes);
                    Ui.Click(Ui.Field<Button>(form, "btnOK"));
                    Assert.False(form.Visible);
                    // After the save, the domain's own GroupInfoList holds just Floor3.
                    Assert.Equal("Floor3", scene.Saved.ConfigurationSetting.ConnectionInformation.DomainInfoList[0].GroupInfoList.Single().GroupName);
                });
            }
        }

        [Fact]
        public void Cancel_WithNoDomainOrGroupAsksBeforeClosing()
        {
            // An empty scene has no domain or group, so Cancel asks first: No keeps the form open,
            // and Yes closes it.
            Run(new Scene(), form =>
            {
                Expect("errorNoInfoClosing", DialogResult.No);
                Ui.Click(Ui.Field<Button>(form, "btnCancel"));
                Assert.True(form.Visible);
                Expect("errorNoInfoClosing", DialogResult.Yes);
                Ui.Click(Ui.Field<Button>(form, "btnCancel"));
                Assert.False(form.Visible);
            });
        }

        [Fact]
        public void VersionItem_OpensTheVersionDialog()
        {
            Run(new Scene(), form =>
            {
                Ui.Answer("VersionForm", dialog => dialog.DialogResult = DialogResult.OK);
                // 0x0112 is the Windows WM_SYSCOMMAND message; the test expects this command value
                // to open VersionForm.
                Message message = Message.Create(form.Handle, 0x0112, new IntPtr(0x1388), IntPtr.Zero);
                // WndProc takes the Message by ref, so it is passed in an object array for the
                // reflective call.
                object[] args = { message };
                // WndProc is protected, so it is reached through reflection.
                typeof(MainForm).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
            });
        }

        [Fact]
        public void Start_DiscardsSavedSettingsWithDuplicateDomainIps()
        {
            // Both saved domains share Scene.Domain's IP, and the form starts with no domain
            // listed.
            Run(new Scene(Scene.Domains("Office", Scene.Domain, "Lab", Scene.Domain)), form =>
            {
                Assert.Empty(Items(Combo(form, "comboBoxDomainList")));
            });
        }
    }
}
