using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;
using ManagerPort.Tests;
using velteDor.Util;

namespace OmpMonSetCL.Tests
{
    /// <summary>
    /// What one test starts from: the program's app settings (the shipped umpMonitorSetting, under
    /// this test host's name and with a company folder of the tests' own, so the shared
    /// UserSetting.xml of the print path is never touched), a UserSetting.xml in that folder, a
    /// spooler file for the Windows API stand-in, and on request the device stand-in.
    /// </summary>
    sealed class Scene : IDisposable
    {
        public const string Domain = "127.0.0.61";
        public const string Silent = "127.0.0.69";

        public static readonly string Bin = Path.GetDirectoryName(typeof(Scene).Assembly.Location);
        public static readonly string Folder;
        static readonly string s_Temp = Path.Combine(Path.GetTempPath(), "ompmonsetcl-tests");

        public readonly string Spooler = Path.Combine(s_Temp, "spooler.txt");
        StandInDevice m_Device;

        static Scene()
        {
            Directory.CreateDirectory(s_Temp);
            XDocument settings = XDocument.Load(Path.Combine(Bin, "umpMonitorSetting"));
            XElement node = settings.Root.Element("ompmonsetcl");
            node.Name = Path.GetFileNameWithoutExtension(Application.ExecutablePath).ToLower();
            XElement company = node.Element("appSettings").Element("CompanyFolderName");
            company.Value += " OmpMonSetCL.Tests";
            settings.Save(Path.Combine(s_Temp, "umpMonitorSetting"));
            StdUtil.SetExecuteFolder(s_Temp);
            Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), company.Value, "LK-114_ManagerPort");
        }

        public Scene(UserSettings saved = null, string spooler = "")
        {
            Directory.CreateDirectory(Folder);
            if (saved != null)
            {
                Write(Path.Combine(Folder, "UserSetting.xml"), saved);
            }
            File.WriteAllText(Spooler, spooler);
            Environment.SetEnvironmentVariable("WINAPI_SPOOLER_FILE", Spooler);
        }

        /// <summary>Starts the device stand-in for the domain, with the topology of domain.xml or of the given data file.</summary>
        public Scene WithDevice(string dataFile = "domain.xml")
        {
            m_Device = new StandInDevice(Domain, dataFile);
            return this;
        }

        /// <summary>The settings as UserSetting.xml holds them now.</summary>
        public UserSettings Saved
        {
            get
            {
                using (var reader = new StreamReader(Path.Combine(Folder, "UserSetting.xml")))
                {
                    return (UserSettings)new XmlSerializer(typeof(UserSettings)).Deserialize(reader);
                }
            }
        }

        public static void Write(string path, UserSettings settings)
        {
            using (var writer = new StreamWriter(path))
            {
                new XmlSerializer(typeof(UserSettings)).Serialize(writer, settings);
            }
        }

        /// <summary>Settings with these domains (name, IP), the first one selected.</summary>
        public static UserSettings Domains(params string[] nameAndIp)
        {
            var settings = new UserSettings();
            ConnectionInformation info = settings.ConfigurationSetting.ConnectionInformation;
            for (int i = 0; i < nameAndIp.Length; i += 2)
            {
                info.DomainInfoList.Add(new DomainInformation(nameAndIp[i], nameAndIp[i + 1], false, new SelectedGroupInformation(), new List<GroupInfo>()));
            }
            info.SelectedDomainIP = nameAndIp[1];
            return settings;
        }

        /// <summary>Opens the settings window as the program does, and shows it.</summary>
        public static MainForm Open()
        {
            var form = new MainForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public void Dispose()
        {
            if (m_Device != null)
            {
                m_Device.Dispose();
                m_Device = null;
            }
            if (Directory.Exists(Folder))
            {
                Directory.Delete(Path.GetDirectoryName(Folder), true);
            }
        }
    }
}
