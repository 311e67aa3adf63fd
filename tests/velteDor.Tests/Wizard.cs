using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Linq;
using ManagerPort.Tests;
using velteDor.Util;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace velteDor.Tests
{
    /// <summary>
    /// The wizard as the program starts it, with what a test starts from: the shipped app settings
    /// (umpMonitorSetting, under this host's name and with a company folder of the tests' own, so
    /// the shared UserSetting.xml is never touched), a spooler file for the Windows API stand-in,
    /// and the device stand-in on 127.0.0.71 on request. Message boxes are answered by a timer.
    /// </summary>
    sealed class Wizard : IDisposable
    {
        public const string Device = "127.0.0.71";
        public const string SpoolerText = "port\tUSB001\nport\tLPT1:\nport\tLK-114_ManagerPort\n" +
            "printer\tOffice Laser\tUSB001\tGeneric\nprinter\tLab Copier\tLPT1:\tGeneric\n";
        const BindingFlags c_Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string Temp = Path.Combine(Path.GetTempPath(), "veltedor-tests");
        public static readonly string Spooler = Path.Combine(Temp, "spooler.txt");
        public static readonly string Folder;
        public static readonly ResourceManager Texts = new ResourceManager("velteDor.Properties.Resources", typeof(WizardMonSetup).Assembly);

        public readonly WizardMonSetup Form;
        StandInDevice m_Device;

        static Wizard()
        {
            Directory.CreateDirectory(Temp);
            XDocument settings = XDocument.Load(Path.Combine(Bin, "umpMonitorSetting"));
            XElement node = settings.Root.Element("umpmonsetcl");
            node.Name = Path.GetFileNameWithoutExtension(Application.ExecutablePath).ToLower();
            XElement company = node.Element("appSettings").Element("CompanyFolderName");
            company.Value += " velteDor.Tests";
            // The help folder is looked up beside the executable, here the test host.
            node.Element("appSettings").Element("HelpPath").Value = Path.Combine(Temp, "help");
            settings.Save(Path.Combine(Temp, "umpMonitorSetting"));
            Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), company.Value, "LK-114_ManagerPort");
        }

        /// <summary>Starts from the given UserSetting.xml and DeviceSetting.xml (null: none).</summary>
        public Wizard(string userSetting = null, string deviceSetting = null, bool device = false)
        {
            StdUtil.SetExecuteFolder(Temp);
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
            Directory.CreateDirectory(Folder);
            if (userSetting != null) File.WriteAllText(Path.Combine(Folder, "UserSetting.xml"), userSetting);
            if (deviceSetting != null) File.WriteAllText(Path.Combine(Folder, "DeviceSetting.xml"), deviceSetting);
            File.WriteAllText(Spooler, SpoolerText);
            Environment.SetEnvironmentVariable("WINAPI_SPOOLER_FILE", Spooler);
            if (device) m_Device = new StandInDevice(Device, "device.xml");
            Form = new WizardMonSetup();
            Form.Show();
            Application.DoEvents();
        }

        public static string UserSetting(string mfp1 = "", string port1 = "", int x = 10, int y = 10)
        {
            return "<UserSettings><Version>1</Version><WindowSetting><FormWindowState>Normal</FormWindowState>" +
                "<Location><X>" + x + "</X><Y>" + y + "</Y></Location><Size><Width>606</Width><Height>465</Height></Size></WindowSetting>" +
                "<ConfigurationSetting><ConnetionInformation><ConnectionMFP1>" + mfp1 + "</ConnectionMFP1><PortNumber1>" + port1 +
                "</PortNumber1><ConnectionMFP2></ConnectionMFP2><PortNumber2></PortNumber2></ConnetionInformation>" +
                "<NotifySetting>Both</NotifySetting></ConfigurationSetting></UserSettings>";
        }

        public static XElement Saved()
        {
            return XElement.Load(Path.Combine(Folder, "UserSetting.xml"));
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, c_Any).GetValue(owner);
        }

        /// <summary>The control of that name on the wizard or one of its pages.</summary>
        public T Find<T>(string name) where T : Control
        {
            return (T)Form.Controls.Find(name, true)[0];
        }

        public int Page
        {
            get { return Get<int>(Form, "m_nCurrentPageNo"); }
        }

        public void Click(string button)
        {
            Find<Button>(button).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Runs the step, answering the message box it shows; gives that box's text.</summary>
        public static string Answer(DialogResult result, Action step)
        {
            string text = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open.GetType().Name == "MessageBoxForm")
                    {
                        timer.Stop();
                        text = Get<string>(open, "msgbox_text");
                        open.DialogResult = result;
                        return;
                    }
                }
            };
            timer.Start();
            step();
            timer.Dispose();
            return text;
        }

        /// <summary>Sends the message to the form's own window procedure.</summary>
        public void Send(int msg, int wParam)
        {
            Message m = Message.Create(Form.Handle, msg, (IntPtr)wParam, IntPtr.Zero);
            typeof(WizardMonSetup).GetMethod("WndProc", c_Any).Invoke(Form, new object[] { m });
        }

        public void Dispose()
        {
            if (!Form.IsDisposed)
            {
                Answer(DialogResult.Yes, Form.Close);
                Form.Dispose();
            }
            if (m_Device != null)
            {
                m_Device.Dispose();
            }
            Directory.Delete(Path.GetDirectoryName(Folder), true);
        }
    }
}
