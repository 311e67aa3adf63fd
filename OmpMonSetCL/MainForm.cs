/*
 * Runs the settings window around one in-memory UserSettings object, read from UserSetting.xml at
 * start-up. Every handler edits that object, and SettingFile.Write saves it on save, OK, SNMP and
 * connection-info edits. Changing or updating a domain checks the IP, fetches the domain's
 * topology over OpenAPI with the stored credentials, and fills the group list with groups that
 * have storage-enabled devices. Picking a group rebuilds the stored group list from the last
 * fetched topology and passes the group's target devices to HashCodeCalc, which gives the primary
 * and secondary printer shown. DataToUI redraws the controls from the settings object, and its
 * combo selections fire the domain and group change handlers, so it must run after the settings
 * are updated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DradeVio.OpenApi.UbiquitousPrint;
using OmpMonSetCL.Properties;
using velteDor.Util;


namespace OmpMonSetCL
{
    /// <summary>
    /// This class defines the view and behavior of MainForm.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// With bRevert 0 this Win32 call returns a handle to the window menu that can be changed;
        /// MainForm_Load uses it to add the separator and the version item.
        /// </summary>
        [DllImport("USER32.dll", SetLastError = true)]
        static extern IntPtr GetSystemMenu(IntPtr hWnd, uint bRevert);
        /// <summary>
        /// With fByPosition false, uItem is read as a menu item identifier rather than as a
        /// position, and the item described by lpmii is inserted before it; the call returns false
        /// when the insert does not happen.
        /// </summary>
        [DllImport("USER32.dll", SetLastError = true)]
        static extern bool InsertMenuItem(IntPtr hMenu, uint uItem,
        bool fByPosition, ref MENUITEMINFO lpmii);
        /// <summary>
        /// Passed by reference to the native menu call, so the fields must keep this order: C# lays
        /// out structs sequentially, and cbSize is set to the size of this layout before each call.
        /// </summary>
        struct MENUITEMINFO
        {
            public uint cbSize, fMask, fType, fState, wID;
            public IntPtr hSubMenu, hbmpChecked, hbmpUnchecked;
            public uint dwItemData;
            public string dwTypeData;
            public uint cch;
            public IntPtr hbmpItem;
        }

        /// <summary>
        /// Flag values written into fMask and fType: MIIM_TYPE with MFT_SEPARATOR adds a separator
        /// line, while MIIM_ID with MIIM_STRING makes the call read wID and dwTypeData for the
        /// version item.
        /// </summary>
        private const uint MIIM_ID = 0x00000002;
        private const uint MIIM_TYPE = 0x00000010;
        private const uint MIIM_STRING = 0x00000040;
        private const uint MFT_STRING = 0x00000000;
        private const uint MFT_SEPARATOR = 0x00000800;

        /// <summary>
        /// The dialog objects are created again on every click of their button or link; these
        /// fields only keep the most recent one, disposed when its handler ends.
        /// </summary>
        private SNMPSettingForm m_objSnmpSettingForm;
        private ConnectionInfoForm m_objConnInfoForm;

        /// <summary>
        /// Points at UserSetting.xml in the folder returned by StdUtil; every save in this form
        /// writes the whole m_objUserSetting through it, never a part.
        /// </summary>
        SettingFile m_objSettingFile;
        /// <summary>
        /// The single settings object: handlers and UIToData change it, DataToUI shows it, and
        /// nothing reaches disk until a SettingFile.Write call.
        /// </summary>
        UserSettings m_objUserSetting;
        /// <summary>
        /// Created again for each domain fetch, from the domain IP and the OpenAPI credentials in
        /// the communication setting.
        /// </summary>
        OpenAPICommunication m_objOpenAPIComm;
        /// <summary>
        /// Topology of the last domain fetched; comboBoxGroupList_SelectedIndexChanged rebuilds the
        /// stored group list from it, so after a fetch the group data follows the server rather
        /// than the file.
        /// </summary>
        TopologyListList m_objDomainInformation;
        /// <summary>
        /// Set true by the group update link and false by the domain change button; its only use is
        /// to pick which failure message DomainInfoChangeOrUpdate shows.
        /// </summary>
        bool m_bIsGroupInfoUpdate;

        private IContainer components;
        private GroupBox groupBoxDomainSetting;
        private ComboBox comboBoxDomainList;
        private Label labelDomain;
        private Button btnDomainChange;
        private GroupBox groupBoxGroup;
        private Label labelGroup;
        private ComboBox comboBoxGroupList;
        private LinkLabel linkLabelGroupInfoUpdate;
        private GroupBox groupBoInformationManamement;
        private Label label1;
        private LinkLabel linkLabelSaveConnInfo;
        private LinkLabel linkLabelEditConnInfo;
        private LinkLabel linkLabelImportSettingFile;
        private GroupBox groupBoxConnectionInformation;
        private Label label2;
        private Label labelSecondaryMFPInfo;
        private Label labelPrimaryMFPInfo;
        private Button btnSNMPSetting;
        private LinkLabel linkLabelPrinterPortSelection;
        private Button btnOK;
        private Button btnCancel;
        private Label labelIPConnAlgoDesc;
        private Label labelSecondaryIP;
        private Label labelPrimaryIP;

        /// <summary>
        /// Initializes a new instance of the System.Windows.Forms.Form class.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            string applicationFolderPath = StdUtil.GetCommonApplicationDataPath(true);

            // The settings file name is fixed; only the folder comes from StdUtil.
            applicationFolderPath = Path.Combine(applicationFolderPath, UtilDef.AppCommonUserSettingsFileName);

            m_objSettingFile = new SettingFile(applicationFolderPath);

            // Starts as an empty object and is replaced only when a topology fetch in
            // DomainInfoChangeOrUpdate succeeds.
            m_objDomainInformation = new TopologyListList();

            m_objUserSetting = m_objSettingFile.Read() ?? new UserSettings();

            // Loaded settings in which two domain entries share an IP are thrown away and the form
            // starts from a new UserSettings; for example domains A, B, A fail because entries 0
            // and 2 match.
            if (IsValidUserSettingData(m_objUserSetting) == false)
            {
                m_objUserSetting = new UserSettings();
            }
        }

        /// <summary>
        ///  This function is used to perform the action when the MainForm has loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Load adds a separator and a version item to the window menu, sets the message
            // caption, then calls DataToUI, which restores the window state and position and fills
            // both combos; the combo selections it makes already fire the domain and group
            // handlers during load.
            try
            {
                //Set the Application code to 1001000
                StdUtil.ApplicationCode = 1001000;

                // The menu handle is used only for the two inserts below.
                IntPtr hMenu = GetSystemMenu(this.Handle, 0);
                MENUITEMINFO mi = new MENUITEMINFO();
               
                // Windows needs cbSize set before the call; the same struct is reused for the
                // second insert, so only the fields that change are set again.
                mi.cbSize = (uint)Marshal.SizeOf(typeof(MENUITEMINFO));
                // First insert: only the type is read (MIIM_TYPE), and MFT_SEPARATOR makes it a
                // separator with no text and no ID.
                mi.fMask = MIIM_TYPE;
                mi.fType = MFT_SEPARATOR;
                mi.fState = 0;
                mi.wID = 0;
                mi.hSubMenu = IntPtr.Zero;
                mi.hbmpChecked = IntPtr.Zero;
                mi.hbmpUnchecked = IntPtr.Zero;
                mi.dwItemData = 0;
                mi.dwTypeData = "";
                mi.cch = 0;
                mi.hbmpItem = IntPtr.Zero;
                InsertMenuItem(hMenu, 1, false, ref mi);

                // Second insert: the mask now tells Windows to read wID and the text. The ID
                // 0x1388 is the value WndProc compares against to open the version dialog, so the
                // two must stay equal.
                mi.fMask = MIIM_ID | MIIM_STRING;
                mi.fType = MFT_STRING;
                mi.wID = 0x1388;
                // The item text is the Version string from the resources.
                mi.dwTypeData=Properties.Resources.Version;
                InsertMenuItem(hMenu, 1, false, ref mi);

                //Set the Message Caption with Exe File name
                StdUtil.SetMessageCaptionName();

                //Read User Settings from XML file and load to the user interface. 
                DataToUI();

                // The shield icon is scaled to 20 by 20 and drawn as a bitmap at the left of the
                // port selection link, with the link text centred.
                Icon icon = new Icon(SystemIcons.Shield, new Size(20, 20));

                linkLabelPrinterPortSelection.Image = icon.ToBitmap();
                linkLabelPrinterPortSelection.ImageAlign = ContentAlignment.MiddleLeft;
                linkLabelPrinterPortSelection.TextAlign = ContentAlignment.MiddleCenter;

            }
            catch (Exception ex)
            {
                // All handlers here follow the same scheme: the code set on entry plus 199 marks a
                // failure in that handler, so 1001000 becomes 1001199. Nested calls overwrite the
                // code, so a failure after DataToUI has returned is logged as 1015000 + 199 =
                // 1015199, with the caller's name.
                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("MainForm_Load", StdUtil.GetAppCodeString(), ex.Message);
            }
        }

        /// <summary>
        /// This method will gets called when the TextBox got changed in Domain ComboBox.
        /// This method will clear the Group ComboBox and displays Group information which is/are saved 
        /// for SelectedDomainIP.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxDomainList_TextChanged(object sender, EventArgs e)
        {
            // Runs on every text change of the domain combo, including when DataToUI sets
            // SelectedIndex, and always leaves SelectedDomainIP equal to the IP parsed from the
            // current text.
            try
            {
                //Set the Application code to 1002000
                StdUtil.ApplicationCode = 1002000;

                //Clear the Group ComboBox
                comboBoxGroupList.Items.Clear();

                //Get the Group Name and IP Address from the Domain ComboBox
                string sGroupName = string.Empty;
                string sDomainIp = string.Empty;
                // The group list is filled again only when the parsed IP equals the
                // SelectedDomainIP stored before this change; any other IP leaves the group combo
                // empty. Because the IP is stored at the end, changing from A to B clears the
                // groups, and a later change that still parses to B fills them from
                // ConnectionInformation.GroupInfoList.
                StdUtil.ConvertToGroupNameIP(comboBoxDomainList.Text, ref sGroupName, ref sDomainIp);
                //Display All Group Information with DomainIP Address matching with SelectedDomainIP
                if (sDomainIp == m_objUserSetting.ConfigurationSetting.ConnectionInformation.SelectedDomainIP)
                {
                    //Load all Group Information with the matching of Domain IP address and Selected IP address
                    foreach (GroupInfo objGroup in m_objUserSetting.ConfigurationSetting.ConnectionInformation.GroupInfoList)
                    {
                        // Items are built with StdUtil.GetGroupData from the name and TM IP. Other
                        // methods parse them back with StdUtil.ConvertToGroupNameIP or look them
                        // up with IndexOf, so the two helpers must stay in step.
                        string sData = StdUtil.GetGroupData(objGroup.GroupName, objGroup.TMIPAddress);

                        comboBoxGroupList.Items.Add(sData);
                    }

                    // The saved group choice is read from the domain entry with this IP, because
                    // the choice is kept per domain while the group list is shared.
                    DomainInformation domainInfo = m_objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList.FirstOrDefault(objDomain => objDomain.DomainIPAddress == sDomainIp);

                    if (domainInfo != null)
                    {
                        // IndexOf returns -1 when the saved group is not among the items, and
                        // setting SelectedIndex to -1 clears the selection instead of throwing.
                        comboBoxGroupList.SelectedIndex = comboBoxGroupList.Items.IndexOf(StdUtil.GetGroupData(domainInfo.SelectedGroupInfo.GroupName, domainInfo.SelectedGroupInfo.TMIPAddress));
                    }
                }
                // Stored after the comparison above, so the next text change is compared against
                // this IP.
                m_objUserSetting.ConfigurationSetting.ConnectionInformation.SelectedDomainIP = sDomainIp;
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("comboBoxDomainList_TextChanged", StdUtil.GetAppCodeString(), ex.Message);
            }
        }

        /// <summary>
        ///  This method gets called when the Domain Change button got clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDomainChange_Click(object sender, EventArgs e)
        {
            try
            {
                //Set the Application code to 1003000
                StdUtil.ApplicationCode = 1003000;

                // The IP is checked with OpenAPICommunication.ValidateIp before anything is
                // fetched; if the check fails, the data saved for that IP is shown instead of
                // server data.
                bool isConnected = false;

                //Reset the IsGroupInfoUpdate flag
                m_bIsGroupInfoUpdate = false;

                //Get the Domain Name and Domain IP Address from the Domain Combobox

                string sDomainName = string.Empty;
                string sDomainIp = string.Empty;
                StdUtil.ConvertToGroupNameIP(comboBoxDomainList.Text, ref sDomainName, ref sDomainIp);

                //Check If the Domain IP specified is valid or Not.
                isConnected = OpenAPICommunication.ValidateIp(sDomainIp);
                // If the check fails, the domain still becomes the selected one. If it has saved
                // groups, those groups replace the connection-level GroupInfoList so that the
                // group combo shows them.
                if (isConnected == false)
                {
                    MessageBox.Show(Properties.Resources.errorChangeDomainNotConnected,
                                    StdUtil.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    if ((m_objUserSetting.ConfigurationSetting != null) && (m_objUserSetting.ConfigurationSetting.ConnectionInformation != null))
                    {
                        m_objUserSetting.ConfigurationSetting.ConnectionInformation.SelectedDomainIP = sDomainIp;
                        // List.Find returns null when no domain has this IP. That case, or a
                        // domain with no saved groups, leaves the current group list and the
                        // controls as they are.
                        DomainInformation objDomain = m_objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList.Find(objDomainInfo => objDomainInfo.DomainIPAddress == sDomainIp);
                        if ((objDomain != null) && (objDomain.GroupInfoList != null) && (objDomain.GroupInfoList.Count > 0))
                        {
                            // The same GroupInfo objects are added, not copies, so later changes
                            // to them also change the domain's own list.
                            m_objUserSetting.ConfigurationSetting.ConnectionInformation.GroupInfoList.Clear();

                            objDomain.GroupInfoList.ForEach(objGrp => {
                                m_objUserSetting.ConfigurationSetting.ConnectionInformation.GroupInfoList.Add(objGrp);
                            });

                            // DataToUI moves the form to WindowSetting.Location, so the current
                            // position is stored first to keep the window where it is.
                            m_objUserSetting.WindowSetting.Location = DesktopLocation;
                            DataToUI();
                        }
                    }
                    // Returns without calling DomainInfoChangeOrUpdate, so no domain entry is
                    // added for an IP that failed the check.
                    return;
                }

                //Get Domain information and save it to the XML file.
                try
                {
                    // Adds the domain if it is new, fetches its topology and fills the group combo
                    // again. Failures are reported inside that method with the domain change
                    // message, because m_bIsGroupInfoUpdate was reset above.
                    DomainInfoChangeOrUpdate();
                }
                catch (Exception)
                {

                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("btnDomainChange_Click", StdUtil.GetAppCodeString(), ex.Message);
            }
        }

        /// <summary>
        ///  This method gets called when the index in the Group Combobox is changed and 
        ///  is used to populate the IP address to the Content Label based on the Group selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxGroupList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs when a group is picked by the user or by code (DataToUI and
            // DomainInfoChangeOrUpdate set SelectedIndex). It records the choice in the domain
            // entry, rebuilds the stored group list from the last topology, and shows the devices
            // of the chosen group.
            try
            {
                //Set the Application code to 1004000
                StdUtil.ApplicationCode = 1004000;

                //Get the Group Name and Group IP Address from the Domain Combobox
                string sGroupName = string.Empty;
                string sTMIPAddress = string.Empty;
                string sDomainName = string.Empty;
                string sDomainIp = string.Empty;
                StdUtil.ConvertToGroupNameIP(comboBoxDomainList.Text, ref sDomainName, ref sDomainIp);

                // Both combos are parsed: the domain IP finds the entry, and the group text gives
                // the name and TM IP stored as that domain's selection.
                DomainInformation domainInfo = m_objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList.FirstOrDefault(objDomainInfo => objDomainInfo.DomainIPAddress == sDomainIp);

                if (domainInfo != null)
                {
                    sGroupName = string.Empty;
                    sTMIPAddress = string.Empty;
                    StdUtil.ConvertToGroupNameIP(comboBoxGroupList.Text, ref sGroupName, ref sTMIPAddress);

                    //Update the new Group information to the XML object.
                    domainInfo.SelectedGroupInfo.GroupName = sGroupName;
                    // Only the in-memory entry changes here; it reaches the XML file at the next
                    // write.
                    domainInfo.SelectedGroupInfo.TMIPAddress = sTMIPAddress;
                }
                // This is a reference to the stored list, so the Clear and Add calls below change
                // the settings object directly.
                List<GroupInfo> listGroupInfo = m_objUserSetting.ConfigurationSetting.ConnectionInformation.GroupInfoList;

                // When the last topology holds no groups, the saved list is not cleared and the
                // loop below adds nothing, so groups read from the file survive a selection.
                if ((m_objDomainInformation != null) && (m_objDomainInformation.TopologyList.Count != 0))
                {
                    listGroupInfo.Clear();
                }

                GroupInfo objGrpInfo = null;
                List<string> listTargetDevice = null;
                // Each combo item is parsed and matched by group name to a fetched topology entry.
                // A group enters the stored list only if at least one device has storage enabled,
                // and its target list holds only those devices: devices X (on), Y (off) and Z (on)
                // give targets X and Z.
                for (int iIndex = 0; iIndex < comboBoxGroupList.Items.Count; iIndex++)
                {
                    sGroupName = string.Empty;
                    sTMIPAddress = string.Empty;
                    StdUtil.ConvertToGroupNameIP(comboBoxGroupList.Items[iIndex].ToString(), ref sGroupName, ref sTMIPAddress);

                    TopologyList objTopologyList = m_objDomainInformation.TopologyList.FirstOrDefault(objGrp => sGroupName.Equals(objGrp.GroupName));
                    if (objTopologyList != null)
                    {
                        List<TopologySettingInfo> topologyListFiltered = objTopologyList.TopologySettingInfo.FindAll(objGrp => objGrp.UbiquitousPrintSetting.Storage.Enabled);

                        if ((topologyListFiltered != null) && (topologyListFiltered.Count != 0))
                        {
                            listTargetDevice = new List<string>();
                            listTargetDevice.Clear();

                            topologyListFiltered.ForEach(objList =>
                            {
                                listTargetDevice.Add(objList.Address);
                            });
                            // The TM IP comes from the combo item, which is the address
                            // DomainInfoChangeOrUpdate took from the group's first
                            // topology-enabled device.
                            objGrpInfo = new GroupInfo(sGroupName, sTMIPAddress, listTargetDevice);
                            listGroupInfo.Add(objGrpInfo);
                        }
                    }
                }
                sGroupName = string.Empty;
                sTMIPAddress = string.Empty;
                // The chosen group is found again in the rebuilt list by TM IP, not by name.
                StdUtil.ConvertToGroupNameIP(comboBoxGroupList.Items[comboBoxGroupList.SelectedIndex].ToString(), ref sGroupName, ref sTMIPAddress);
                GroupInfo objGroupInfo = listGroupInfo.FirstOrDefault(objGrp => objGrp.TMIPAddress.Equals(sTMIPAddress));
                if (objGroupInfo != null)
                {
                    // The targets are copied into a new list before they are passed on.
                    listTargetDevice = new List<string>();
                    objGroupInfo.TargetDeviceList.ForEach(sTMIP =>
                    {
                        listTargetDevice.Add(sTMIP);
                    });
                    // With exactly one target there is no secondary device, so the secondary
                    // labels and the connection description are hidden; any other count shows
                    // them.
                    if (listTargetDevice.Count == 1)
                    {
                            labelSecondaryMFPInfo.Visible = labelSecondaryIP.Visible = labelIPConnAlgoDesc.Visible = false;
                    }
                    else
                    {
                            labelSecondaryMFPInfo.Visible = labelSecondaryIP.Visible = labelIPConnAlgoDesc.Visible = true;
                    }
                    // The primary and secondary labels are filled from these targets.
                    HashCodeCalculation(listTargetDevice);
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("comboBoxGroupList_SelectedIndexChanged", StdUtil.GetAppCodeString(), ex.Message);
            }
        }

        /// <summary>
        /// This function is used to perform the actions when the Group Info Update link is clicked, 
        /// It actions to be done are
        /// 1. Update the content of the Group Combo Box with the current information in the XML.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkLabelGroupInfoUpdate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Fetches the groups again for the domain in the combo. Unlike the domain change
            // button, a failed IP check shows a message that names the IP and does not fall back
            // to saved groups.
            try
            {
                //Set the Application code to 1005000
                StdUtil.ApplicationCode = 1005000;

                //SEt the IsGroupInfoUpdate as true to identify the error message
                m_bIsGroupInfoUpdate = true;

                //Get the Domain Name and Domain IP Address from the Domain Combobox
                string sDomainName = string.Empty;
                string sDomainIp = string.Empty;
                StdUtil.ConvertToGroupNameIP(comboBoxDomainList.Text, ref sDomainName, ref sDomainIp);

                //Check If the Domain IP specified is valid or Not.
                bool isConnected = OpenAPICommunication.ValidateIp(sDomainIp);
                // The message is built with String.Format, so the resource text needs a
                // placeholder for the IP.
                if (isConnected == false)
                {
                    MessageBox.Show(String.Format(Properties.Resources.errorGroupUpdateDomainNotConnected, sDomainIp),
                                    StdUtil.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
                //Get Domain information and save it to the XML file.
                DomainInfoChangeOrUpdate();
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("linkLabelGroupInfoUpdate_LinkClicked", StdUtil.GetAppCodeString(), ex.Message);
            }
        }

        /// <summary>
        /// This function is used to perform the action when the Save Link Info 
        /// link label while is clicked, the actions what is to be performed are:
        /// 1. Write the configuration value that is changed to the XML file.      
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkLabelSaveConnInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                //Set the Application code to 1006000
                StdUtil.ApplicationCode = 1006000;

                // Saving needs both a domain and a group in the combos; otherwise the click does
                // nothing and shows no message.
                if ((comboBoxDomainList.Text == string.Empty) || (comboBoxGroupList.Text == string.Empty))
                {
                    return;
                }

                //Get User Configuration from User Interface and save it to the XML file.
                bool result = UIToData();
                // UIToData may ask for a domain name or for an overwrite confirmation; a false
                // result, including a refusal, skips the write.
                if (result)
                {
                    //Save (Update)the user information to the User Settings XML file
                    bool bFileStatus = m_objSettingFile.Write(m_objUserSetting);
                    // Write reports failure by returning false; the in-memory settings keep the
                    // changes either way.
                    if (bFileStatus == false)
                    {
                        MessageBox.Show(Properties.Resources.errorSavingSettingsToFile,
                                    StdUtil.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        // The position is stored before DataToUI so that the refresh does not move
                        // the window.
                        m_objUserSetting.WindowSetting.Location = DesktopLocation;
                        //Reload the information to the controls
                        DataToUI();
                    }
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("linkLabelSaveConnInfo_LinkClicked", StdUtil.GetAppCodeString(), ex.Message);
            }
        }
        /// <summary>
        /// This function is used to perform the action when the 
        /// Finalize Connecion Information link label while is clicked, the actions what is to be performed are:
        /// 1. Write the Domain and Share Group information to the XML file. 
        /// 2. Read the information from the XML file and update it to the screen.       
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkLabelEditConnInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                //Set the Application code to 1007000
                StdUtil.ApplicationCode = 1007000;

                // The dialog gets the stored domain list and the selected IP. Only on OK is the
                // domain list replaced with the dialog's list and written.
                m_objConnInfoForm = new ConnectionInfoForm(m_objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList,
                m_objUserSetting.ConfigurationSetting.ConnectionInformation.SelectedDomainIP);
                DialogResult dlgResult = m_objConnInfoForm.ShowDialog();
                if (dlgResult == DialogResult.OK)
                {
                    //Update configuration Information to XML
                    m_objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList = m_objConnInfoForm.GetDomainInfoList;

                    // DataToUI runs both before and after the write, so the controls show the
                    // edited list even when the write then fails.
                    DataToUI();
                    bool bFileStatus = m_objSettingFile.Write(m_objUserSetting);
                    if (bFileStatus == false)
                    {
                        MessageBox.Show(Properties.Resources.errorSavingSettingsToFile,
                                    StdUtil.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        //Refresh data in UI
                        DataToUI();
                    }

                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("linkLabelEditConnInfo_LinkClicked", StdUtil.GetAppCodeString(), ex.Message);
            }
            finally
            {
                if (m_objConnInfoForm != null)
                {
                    m_objConnInfoForm.Dispose();
                }
            }
        }

        /// <summary>
        /// This function is used to perform the action when the 
        /// Import Setting file link label while is clicked, the actions what is to be performed are:        
        /// 2. Read the setting from the file and update it to the screen.       
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkLabelImportSettingFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenFileDialog objSettingFile = null;
            try
            {
                //Set the Application code to 1008000
                StdUtil.ApplicationCode = 1008000;

                // Only the connection information of the chosen file is taken, and nothing is
                // written here: the import reaches UserSetting.xml only through a later write
                // (save, OK, SNMP or connection edit).
                objSettingFile = new OpenFileDialog();
                objSettingFile.Filter = Properties.Resources.FileImpotFilter;
                objSettingFile.Title = Properties.Resources.FileImpotDialogTitle;

                DialogResult dlgResult = objSettingFile.ShowDialog();
                if (dlgResult == DialogResult.OK)
                {
                    //Update the user information to the User Settings XML file
                    SettingFile objSetting = new SettingFile(objSettingFile.FileName);
                    if (objSetting != null)
                    {
                        // A file that can't be read gives null and is refused like an invalid one.
                        UserSettings dataObj = objSetting.Read();

                        {

                            //Check If imported xml file is valid
                            if (dataObj == null || IsValidUserSettingData(dataObj) == false)
                            {
                                // A file whose domain list repeats an IP is refused with a
                                // message, and the current settings stay as they are.
                                MessageBox.Show(Properties.Resources.errorInvalidImportFile,
                                               StdUtil.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                return;
                            }

                            // A copy of the imported connection information replaces the current
                            // one; SNMP and window settings are not taken from the file.
                            m_objUserSetting.ConfigurationSetting.ConnectionInformation = dataObj.ConfigurationSetting.ConnectionInformation.Copy();

                            DataToUI();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("linkLabelImportSettingFile_LinkClicked", StdUtil.GetAppCodeString(), ex.Message);
            }
            finally
            {
                if (objSettingFile != null)
                {
                    objSettingFile.Dispose();
                }
            }
        }

        /// <summary>
        /// This function is used to perform the action when the SNMPSetting button is clicked, 
        /// the actions what is to be performed are:
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSNMPSetting_Click(object sender, EventArgs e)
        {
            try
            {
                //Set the Application code to 1009000
                StdUtil.ApplicationCode = 1009000;

                //Open the SNMP Setting Form.
                m_objSnmpSettingForm = new SNMPSettingForm(m_objUserSetting.ConfigurationSetting.CommmunicationSetting);
                // On OK, a copy of the dialog's communication setting replaces the stored one.
                // Window state and desktop position are stored so that the write and the DataToUI
                // refresh keep the window as it is.
                DialogResult dlgResult = m_objSnmpSettingForm.ShowDialog();
                if (dlgResult == DialogResult.OK)
                {
                    m_objUserSetting.ConfigurationSetting.CommmunicationSetting = m_objSnmpSettingForm.CommunicationSetting.Copy();
                    m_objUserSetting.WindowSetting.FormWindowsState = WindowState;
                    m_objUserSetting.WindowSetting.Location = DesktopLocation;
                    //Save (Update)the user information to the User Settings XML file
                    bool bFileStatus = m_objSettingFile.Write(m_objUserSetting);
                    if (bFileStatus == false)
                    {
                        MessageBox.Show(Properties.Resources.errorSavingSettingsToFile,
                                    StdUtil.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        //Reload the information to the controls
                        DataToUI();
                    }
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("btnSNMPSetting_Click", StdUtil.GetAppCodeString(), ex.Message);
            }
            finally
            {
                if (m_objSnmpSettingForm != null)
                {
                    m_objSnmpSettingForm.Dispose();
                }
            }
        }



        /// <summary>
        /// This function is used to perform the action when the PrinterPortSelection Label is clicked, 
        /// the actions what is to be performed are:
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkLabelPrinterPortSelection_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                //Set the Application code to 1010000
                StdUtil.ApplicationCode = 1010000;

                //Open the Printer Port Selection Form.
                using (PrinterPortSelectionForm objPrinterPortForm = new PrinterPortSelectionForm())
                {
                    // The port dialog gets no data from this form, and its result is not read.
                    objPrinterPortForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("linkLabelPrinterPortSelection_LinkClicked", StdUtil.GetAppCodeString(), ex.Message);
            }
        }

        /// <summary>
        /// This function is Used to peform the modification and the values back to UserSetting.xml
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // OK stores the window state and position, saves through UIToData and
            // SettingFile.Write, then closes the form whatever the save outcome, including a
            // refused prompt or a failed write. FormClosing may still cancel the close.
            try
            {
                //Set the Application code to 1011000
                StdUtil.ApplicationCode = 1011000;

                //Save Form Resolution information.
                m_objUserSetting.WindowSetting.FormWindowsState = WindowState;
                // DesktopLocation uses working-area coordinates and is the value DataToUI
                // restores.
                m_objUserSetting.WindowSetting.Location = DesktopLocation;

                //Get User Configuration from User Interface and save it to the XML file.
                bool result = UIToData();
                if (result)
                {
                    //Save (Update) the user information to the User Settings XML file
                    bool bFileStatus = m_objSettingFile.Write(m_objUserSetting);
                    if (bFileStatus == false)
                    {
                        MessageBox.Show(Properties.Resources.errorSavingSettingsToFile,
                                    StdUtil.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        //Reload the information to the controls
                        DataToUI();
                    }
                }
                Close();
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("btnOK_Click", StdUtil.GetAppCodeString(), ex.Message);
            }
        }

        /// <summary>
        /// Cancel closes without writing, so in-memory changes go with the form. The button is also
        /// the form's CancelButton, so Escape does the same, and FormClosing can still ask for
        /// confirmation.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// This method handles the system menu command of the version menu item
        /// and shows the version dialog.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Catches the window menu command for the version item added in MainForm_Load; every
            // other message goes on to the base handler.
            try
            {
                //Set the Application code to 1013000
                StdUtil.ApplicationCode = 1013000;

                // The doc comment above calls this message the system menu command; its WParam
                // holds the chosen item ID.
                if (m.Msg == 0x0112)
                {
                    IntPtr ptrData = m.WParam;
                    Int32 iWParam = ptrData.ToInt32();
                    // 0x1388 must equal the wID given to the version item in MainForm_Load. The
                    // whole WParam is compared, so a value with any other bits set does not match.
                    if (iWParam == 0x1388)
                    {
                        using (installercreate.VersionForm objAboutForm = new installercreate.VersionForm())
                        {
                            objAboutForm.ShowDialog();
                        }
                        // Returning here skips base.WndProc, so the default handling never sees
                        // this command.
                        return;
                    }
                }
                // All other messages must reach the base handler, or the form stops doing its
                // normal window handling.
                base.WndProc(ref m);
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("WndProc", StdUtil.GetAppCodeString(), ex.Message);
            }
        }

        /// <summary>
        /// This function asks for confirmation when the form is closed while no Domain 
        /// or no Group is selected, and cancels the closing if the user answers No.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing with an empty domain or group asks for confirmation. The default button is
            // No (Button2), so pressing Enter keeps the form open; this also runs after the Close
            // in btnOK_Click.
            if ((comboBoxDomainList.Text == string.Empty) || (comboBoxGroupList.Text == string.Empty))
            {
                DialogResult dlgResult = MessageBox.Show(Properties.Resources.errorNoInfoClosing,
                                                        StdUtil.MessageBoxCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                if (dlgResult == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        ///  This function is used to update the Saved Connection Information to the User Settings XML file.
        /// </summary>
        private bool UIToData()
        {
            FormDomainName objDomainName = null;
            try
            {
                //Set the Application code to 1014000
                StdUtil.ApplicationCode = 1014000;

                //Get the Group Name and Group IP Address from the Domain Combobox
                string sDomainName = string.Empty;
                // Returns true only when the caller should write the settings: the domain must
                // exist and either already has a name the user agrees to keep or gets a new,
                // unique name.
                string sDomainIp = string.Empty;
                StdUtil.ConvertToGroupNameIP(comboBoxDomainList.Text, ref sDomainName, ref sDomainIp);

                DomainInformation objDomain = m_objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList.FirstOrDefault(objDomainInfo => objDomainInfo.DomainIPAddress == sDomainIp);

                // False when the combo's IP has no domain entry, such as an IP that was neither
                // loaded nor passed through DomainInfoChangeOrUpdate.
                if (objDomain == null)
                {
                    return false;
                }
                // SelectedDomainIP and the domain's selected group are set before any prompt, so
                // they stay changed in memory even if the method later returns false.
                m_objUserSetting.ConfigurationSetting.ConnectionInformation.SelectedDomainIP = sDomainIp;

                //Get the Group Name and Group IP Address from the Group Combobox
                string sGroupName = string.Empty;
                string sTMIPAddress = string.Empty;
                StdUtil.ConvertToGroupNameIP(comboBoxGroupList.Text, ref sGroupName, ref sTMIPAddress);

                objDomain.SelectedGroupInfo.GroupName = sGroupName;
                objDomain.SelectedGroupInfo.TMIPAddress = sTMIPAddress;

                //Check if the Domain name is nullor empty for the Selected Domain IP.
                if (!string.IsNullOrEmpty(objDomain.DomainName))
                {
                    //Show the DomainName is already exists dialog
                    DialogResult dlgResult = MessageBox.Show(Properties.Resources.errorInfoOverwriteMessage,
                                                        StdUtil.MessageBoxCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    // A domain that already has a name asks whether to overwrite. Yes returns true
                    // and keeps the existing name; No, the default, returns false and the caller
                    // skips the write.
                    if (dlgResult == DialogResult.Yes)
                    {
                        //Update the Domain Name that need to overwirte
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    //The Selected Domain IP doesn't have the Domain Name 
                    objDomainName = new FormDomainName();

                    // An unnamed domain must be named here; closing the name dialog with anything
                    // other than OK returns false.
                    DialogResult dlgResult = objDomainName.ShowDialog();
                    if (dlgResult != DialogResult.OK)
                    {
                        return false;
                    }

                    //Check if the Domain Name is already specified for any Domains in the list.
                    foreach (DomainInformation objDomainInfo in m_objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList)
                    {
                        // The new name must differ from every domain's name. Equals is ordinal and
                        // case-sensitive, so "Office" is refused when "Office" exists, but
                        // "office" is accepted.
                        if (objDomainInfo.DomainName.Equals(objDomainName.GetDomainName))
                        {
                            MessageBox.Show(Properties.Resources.errorDomainNameExists,
                                            StdUtil.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            return false;
                        }
                    }
                    //Update the Domain Name that need to write
                    objDomain.DomainName = objDomainName.GetDomainName;
                    // The name is set only after the check passes, so a refused name leaves the
                    // domain unnamed.
                    return true;
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("UIToData", StdUtil.GetAppCodeString(), ex.Message);
                return false;
            }
            finally
            {
                if (objDomainName != null)
                {
                    objDomainName.Dispose();
                }
            }
        }

        /// <summary>
        /// This function is ued to update the UI with User Settings loaded from the XML
        /// </summary>
        private void DataToUI()
        {
            // Fills the controls from m_objUserSetting in a fixed order: window, domain items,
            // group items, domain selection, group selection, device labels. Selecting the domain
            // fires comboBoxDomainList_TextChanged, which fills the group items again, and
            // selecting the group fires comboBoxGroupList_SelectedIndexChanged, so the group step
            // must follow the domain step.
            try
            {
                //Set the Application code to 1015000
                StdUtil.ApplicationCode = 1015000;

                WindowState = m_objUserSetting.WindowSetting.FormWindowsState;
                // The form moves to the stored position, so callers that want to keep the current
                // position store it in WindowSetting first.
                DesktopLocation = m_objUserSetting.WindowSetting.Location;

                //Load the Domain ComboBox values
                comboBoxDomainList.Items.Clear();

                // Unnamed domains are shown as the bare IP and named ones in the GetGroupData
                // form; ConvertToGroupNameIP has to read both shapes back.
                foreach (DomainInformation objDomain in m_objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList)
                {
                    if (string.IsNullOrEmpty(objDomain.DomainName))
                    {
                        comboBoxDomainList.Items.Add(objDomain.DomainIPAddress);
                    }
                    else
                    {
                        string sData = StdUtil.GetGroupData(objDomain.DomainName, objDomain.DomainIPAddress);
                        comboBoxDomainList.Items.Add(sData);
                    }
                }

                //Load the Group Combo Box
                comboBoxGroupList.Items.Clear();

                foreach (GroupInfo objGroup in m_objUserSetting.ConfigurationSetting.ConnectionInformation.GroupInfoList)
                {
                    comboBoxGroupList.Items.Add(StdUtil.GetGroupData(objGroup.GroupName, objGroup.TMIPAddress));
                }

                //Select the Selected Domain in the combo box
                if (m_objUserSetting.ConfigurationSetting.ConnectionInformation.SelectedDomainIP != string.Empty)
                {
                    // The loop stops at the first item whose parsed IP matches; when none matches,
                    // no domain item is selected.
                    string sDomainName;
                    string sDomainIPAddress;
                    sDomainName = string.Empty;
                    sDomainIPAddress = string.Empty;
                    for (int index = 0; index < comboBoxDomainList.Items.Count; index++)
                    {
                        StdUtil.ConvertToGroupNameIP(comboBoxDomainList.Items[index].ToString(), ref sDomainName, ref sDomainIPAddress);

                        if (sDomainIPAddress == m_objUserSetting.ConfigurationSetting.ConnectionInformation.SelectedDomainIP)
                        {
                            comboBoxDomainList.SelectedIndex = index;
                            break;
                        }
                    }
                }

                // Every domain whose IP equals the selected one is visited and the last match
                // wins; domain lists loaded from a file have unique IPs, since
                // IsValidUserSettingData requires that.
                string sSelectedTMIP = string.Empty;
                foreach (DomainInformation objDomain in m_objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList)
                {
                    if (objDomain.DomainIPAddress == m_objUserSetting.ConfigurationSetting.ConnectionInformation.SelectedDomainIP)
                    {
                        sSelectedTMIP = objDomain.SelectedGroupInfo.TMIPAddress;
                        comboBoxGroupList.SelectedIndex = comboBoxGroupList.Items.IndexOf(StdUtil.GetGroupData(objDomain.SelectedGroupInfo.GroupName, objDomain.SelectedGroupInfo.TMIPAddress));
                    }
                }

                // The device labels use the group whose TM IP matches the selected domain's saved
                // group; an empty or unmatched IP leaves the labels unchanged.
                GroupInfo objGroupInfo = m_objUserSetting.ConfigurationSetting.ConnectionInformation.GroupInfoList.FirstOrDefault(objGroup => objGroup.TMIPAddress == sSelectedTMIP);

                if (objGroupInfo != null)
                {
                    HashCodeCalculation(objGroupInfo.TargetDeviceList);
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("DataToUI", StdUtil.GetAppCodeString(), ex.Message);
            }
        }

        /// <summary>
        ///  This function is used to calculate the Hash Code and Display the Primary and Secondary MFP
        /// </summary>
        private void HashCodeCalculation(List<string> listTargetDevice)
        {
            // HashCodeCalc takes the target addresses and gives the primary and secondary device
            // text. An empty primary returns before either label is set, and an empty secondary
            // sets only the primary, so a label that is not set keeps its earlier text.
            try
            {
                //Set the Application code to 1016000
                StdUtil.ApplicationCode = 1016000;

                //Calculate the Hash code for the Target Device Lists.
                HashCodeCalc objHashCode = new HashCodeCalc(listTargetDevice);

                //Get the Primary MFP Info
                string sPrimaryMFPInfo = objHashCode.GetPrimaryMFPInfo();
                if (string.IsNullOrEmpty(sPrimaryMFPInfo))
                {
                    return;
                }
                labelPrimaryIP.Text = sPrimaryMFPInfo;

                //Get the Secondary MFP Info
                string sSecondaryMFPInfo = objHashCode.GetSecondaryMFPInfo();
                if (string.IsNullOrEmpty(sSecondaryMFPInfo))
                {
                    return;
                }
                labelSecondaryIP.Text = sSecondaryMFPInfo;
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("HashCodeCalculation", StdUtil.GetAppCodeString(), ex.Message);
            }
        }


        /// <summary>
        /// This function is called when the Change Domain button or Update button gets clicked.
        /// This function will get the Group information of the Domain over OpenAPI.
        /// The sequence of actions performed by this function is:
        /// 1.Check If the Domain IP Address already exists. If it doesn't, it adds it to the comboBoxDomainList comboBox and to the Domain list.
        /// 2.Update the Group information to the comboBoxGroupList with the Topology list of the Domain.
        /// </summary>
        private void DomainInfoChangeOrUpdate()
        {
            // Expects an IP already checked by ValidateIp. It notes whether the IP is known and
            // copies its saved group choice, adds a new domain entry if needed, fetches the
            // topology, fills the group combo again, then selects the saved group again.
            try
            {
                //Set the Application code to 1017000
                StdUtil.ApplicationCode = 1017000;

                bool bIsDomainIpFound = false;
                SelectedGroupInformation objSelGrpInfo = null;

                // The wait cursor is reset to Default both at the normal end and in the catch.
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                string sDomainName = string.Empty;
                string sDomainIp = string.Empty;
                StdUtil.ConvertToGroupNameIP(comboBoxDomainList.Text, ref sDomainName, ref sDomainIp);
                foreach (DomainInformation objDomainInfo in m_objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList)
                {
                    if (objDomainInfo.DomainIPAddress.Equals(sDomainIp))
                    {
                        bIsDomainIpFound = true;
                        if (objDomainInfo.SelectedGroupInfo != null)
                        {
                            // A copy is taken because comboBoxGroupList_SelectedIndexChanged
                            // writes into the domain's SelectedGroupInfo whenever the group
                            // selection changes, so the original may change before the selection
                            // below.
                            objSelGrpInfo = objDomainInfo.SelectedGroupInfo.Copy();
                        }
                    }
                }
                if (bIsDomainIpFound == false)
                {
                    // A new IP is added as a bare item, with an entry whose selected group is
                    // empty; the entry stays even if the fetch below fails.
                    comboBoxDomainList.Items.Add(sDomainIp);
                    DomainInformation objDomainInfo = new DomainInformation();
                    objDomainInfo.DomainIPAddress = sDomainIp;
                    objDomainInfo.SelectedGroupInfo = new SelectedGroupInformation();
                    m_objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList.Add(objDomainInfo);
                }

                // Credentials come from the OpenAPI part of the communication setting; if any
                // object in that chain is null, an empty user name and password are used.
                if (m_objUserSetting != null && m_objUserSetting.ConfigurationSetting != null && m_objUserSetting.ConfigurationSetting.CommmunicationSetting != null 
                    && m_objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI != null)
                {
                    string sUserName = m_objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Username;
                    string sPassword = m_objUserSetting.ConfigurationSetting.CommmunicationSetting.OpenAPI.Password;
                    m_objOpenAPIComm = new OpenAPICommunication(sDomainIp, sUserName, sPassword);
                }
                else
                {
                    m_objOpenAPIComm = new OpenAPICommunication(sDomainIp, string.Empty, string.Empty);
                }
                // A null topology is turned into an exception so that the catch shows the failure
                // message; the group combo then keeps its earlier items, because they are cleared
                // only after this check, and the last fetched topology is kept with them.
                TopologyListList objTopology = m_objOpenAPIComm.GetTopologyList();
                if (objTopology == null)
                {
                    throw new Exception();
                }
                m_objDomainInformation = objTopology;
                comboBoxGroupList.Items.Clear();
                foreach (TopologyList objGrp in m_objDomainInformation.TopologyList)
                {
                    // A group is listed only if some device has storage enabled, and it is shown
                    // with the address of its first topology-enabled device. For example, A
                    // (storage on, topology off) and B (storage off, topology on) list the group
                    // with B's address; without a topology-enabled device the group is left out.
                    List<TopologySettingInfo> topologyListFiltered = objGrp.TopologySettingInfo.FindAll(objTmp => objTmp.UbiquitousPrintSetting.Storage.Enabled);
                    if ((topologyListFiltered != null) && (topologyListFiltered.Count != 0))
                    {
                        TopologySettingInfo objTopologySettingInfo = objGrp.TopologySettingInfo.FirstOrDefault(objTemp => objTemp.UbiquitousPrintSetting.Topology.Enabled);
                        if (objTopologySettingInfo != null)
                        {
                            comboBoxGroupList.Items.Add(StdUtil.GetGroupData(objGrp.GroupName, objTopologySettingInfo.Address));
                        }
                    }
                }
                // The saved group is selected again only if the same name and address appear in
                // the new items; otherwise nothing is selected and the stored group list is
                // rebuilt only when a group is next picked.
                if (objSelGrpInfo != null)
                {
                    string sData = StdUtil.GetGroupData(objSelGrpInfo.GroupName, objSelGrpInfo.TMIPAddress);
                    for (int index = 0; index < comboBoxGroupList.Items.Count; index++)
                    {
                        if (sData.Equals(comboBoxGroupList.Items[index].ToString()))
                        {
                            // Setting SelectedIndex fires comboBoxGroupList_SelectedIndexChanged,
                            // which rebuilds the stored group list from the topology just fetched
                            // and updates the device labels.
                            comboBoxGroupList.SelectedIndex = index;
                        }
                    }
                }
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                // Reached for a failed or null fetch as well as for any other error above.
                System.Windows.Forms.Cursor.Current = Cursors.Default;

                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("DomainInfoChangeOrUpdate", StdUtil.GetAppCodeString(), ex.Message);

                // The flag set by the calling handler picks the message: the group update link or
                // the domain change button.
                if (m_bIsGroupInfoUpdate)
                {
                    MessageBox.Show(Properties.Resources.errorGroupUpdateDomainInvalid,
                                    StdUtil.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    MessageBox.Show(Properties.Resources.errorChangeDomainInvalid,
                                    StdUtil.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
        }


        /// <summary>
        /// This function is used to verify that the Platform configuration Information  
        /// for Duplicate Domain IP Address.
        /// </summary>
        /// <param name="objUserSetting"></param>
        /// <returns></returns>
        private bool IsValidUserSettingData(UserSettings objUserSetting)
        {
            // True when no two domain entries share an IP. An exception during the check, such as
            // an entry with a null IP, gives false.
            try
            {
                //Set the Application code to 1018000
                StdUtil.ApplicationCode = 1018000;

                //Verify that the Platform configuration Information for Duplicate Domain IP Address.
                if (objUserSetting != null)
                {
                    if ((objUserSetting.ConfigurationSetting != null) && (objUserSetting.ConfigurationSetting.ConnectionInformation != null)
                        && (objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList != null) &&
                        (objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList.Count != 0))
                    {
                        // Each entry is compared only with the entries after it, so three entries
                        // give the pairs 0-1, 0-2 and 1-2. The comparison is exact string
                        // equality, so the same address written two ways counts as two.
                        for (int main = 0; main < objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList.Count; main++)
                        {
                            for (int sub = main + 1; sub < objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList.Count; sub++)
                            {

                                if (objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList[main].DomainIPAddress.Equals(
                                        objUserSetting.ConfigurationSetting.ConnectionInformation.DomainInfoList[sub].DomainIPAddress))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                // A null or empty domain list counts as valid.
                return true;
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode = StdUtil.ApplicationCode + UtilDef.Common_199_Exception;
                LogManager.WriteLog("IsValidUserSettingData", StdUtil.GetAppCodeString(), ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only when called through Dispose, not from the
            // finalizer; the base class then releases the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            groupBoxDomainSetting = new GroupBox();
            btnDomainChange = new Button();
            comboBoxDomainList = new ComboBox();
            labelDomain = new Label();
            groupBoxGroup = new GroupBox();
            linkLabelGroupInfoUpdate = new LinkLabel();
            comboBoxGroupList = new ComboBox();
            labelGroup = new Label();
            groupBoInformationManamement = new GroupBox();
            linkLabelImportSettingFile = new LinkLabel();
            linkLabelEditConnInfo = new LinkLabel();
            linkLabelSaveConnInfo = new LinkLabel();
            label1 = new Label();
            groupBoxConnectionInformation = new GroupBox();
            labelSecondaryIP = new Label();
            labelPrimaryIP = new Label();
            labelIPConnAlgoDesc = new Label();
            btnSNMPSetting = new Button();
            labelSecondaryMFPInfo = new Label();
            labelPrimaryMFPInfo = new Label();
            label2 = new Label();
            linkLabelPrinterPortSelection = new LinkLabel();
            btnOK = new Button();
            btnCancel = new Button();
            groupBoxDomainSetting.SuspendLayout();
            groupBoxGroup.SuspendLayout();
            groupBoInformationManamement.SuspendLayout();
            groupBoxConnectionInformation.SuspendLayout();
            SuspendLayout();
            // 
            // groupBoxDomainSetting
            // 
            resources.ApplyResources(groupBoxDomainSetting, "groupBoxDomainSetting");
            groupBoxDomainSetting.Controls.Add(btnDomainChange);
            groupBoxDomainSetting.Controls.Add(comboBoxDomainList);
            groupBoxDomainSetting.Controls.Add(labelDomain);
            groupBoxDomainSetting.ForeColor = SystemColors.HotTrack;
            groupBoxDomainSetting.Name = "groupBoxDomainSetting";
            groupBoxDomainSetting.TabStop = false;
            // 
            // btnDomainChange
            // 
            resources.ApplyResources(btnDomainChange, "btnDomainChange");
            btnDomainChange.ForeColor = SystemColors.ControlText;
            btnDomainChange.Name = "btnDomainChange";
            btnDomainChange.UseVisualStyleBackColor = true;
            btnDomainChange.Click += new EventHandler(btnDomainChange_Click);
            // 
            // comboBoxDomainList
            // 
            resources.ApplyResources(comboBoxDomainList, "comboBoxDomainList");
            comboBoxDomainList.FormattingEnabled = true;
            comboBoxDomainList.Name = "comboBoxDomainList";
            comboBoxDomainList.TextChanged += new EventHandler(comboBoxDomainList_TextChanged);
            // 
            // labelDomain
            // 
            resources.ApplyResources(labelDomain, "labelDomain");
            labelDomain.ForeColor = SystemColors.ControlText;
            labelDomain.Name = "labelDomain";
            // 
            // groupBoxGroup
            // 
            resources.ApplyResources(groupBoxGroup, "groupBoxGroup");
            groupBoxGroup.Controls.Add(linkLabelGroupInfoUpdate);
            groupBoxGroup.Controls.Add(comboBoxGroupList);
            groupBoxGroup.Controls.Add(labelGroup);
            groupBoxGroup.ForeColor = SystemColors.HotTrack;
            groupBoxGroup.Name = "groupBoxGroup";
            groupBoxGroup.TabStop = false;
            // 
            // linkLabelGroupInfoUpdate
            // 
            resources.ApplyResources(linkLabelGroupInfoUpdate, "linkLabelGroupInfoUpdate");
            linkLabelGroupInfoUpdate.ForeColor = SystemColors.ControlText;
            linkLabelGroupInfoUpdate.Name = "linkLabelGroupInfoUpdate";
            linkLabelGroupInfoUpdate.TabStop = true;
            linkLabelGroupInfoUpdate.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabelGroupInfoUpdate_LinkClicked);
            // 
            // comboBoxGroupList
            // 
            resources.ApplyResources(comboBoxGroupList, "comboBoxGroupList");
            comboBoxGroupList.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxGroupList.FormattingEnabled = true;
            comboBoxGroupList.Name = "comboBoxGroupList";
            comboBoxGroupList.SelectedIndexChanged += new EventHandler(comboBoxGroupList_SelectedIndexChanged);
            // 
            // labelGroup
            // 
            resources.ApplyResources(labelGroup, "labelGroup");
            labelGroup.ForeColor = SystemColors.ControlText;
            labelGroup.Name = "labelGroup";
            // 
            // groupBoInformationManamement
            // 
            resources.ApplyResources(groupBoInformationManamement, "groupBoInformationManamement");
            groupBoInformationManamement.Controls.Add(linkLabelImportSettingFile);
            groupBoInformationManamement.Controls.Add(linkLabelEditConnInfo);
            groupBoInformationManamement.Controls.Add(linkLabelSaveConnInfo);
            groupBoInformationManamement.Controls.Add(label1);
            groupBoInformationManamement.ForeColor = SystemColors.HotTrack;
            groupBoInformationManamement.Name = "groupBoInformationManamement";
            groupBoInformationManamement.TabStop = false;
            // 
            // linkLabelImportSettingFile
            // 
            resources.ApplyResources(linkLabelImportSettingFile, "linkLabelImportSettingFile");
            linkLabelImportSettingFile.ForeColor = SystemColors.ControlText;
            linkLabelImportSettingFile.Name = "linkLabelImportSettingFile";
            linkLabelImportSettingFile.TabStop = true;
            linkLabelImportSettingFile.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabelImportSettingFile_LinkClicked);
            // 
            // linkLabelEditConnInfo
            // 
            resources.ApplyResources(linkLabelEditConnInfo, "linkLabelEditConnInfo");
            linkLabelEditConnInfo.ForeColor = SystemColors.ControlText;
            linkLabelEditConnInfo.Name = "linkLabelEditConnInfo";
            linkLabelEditConnInfo.TabStop = true;
            linkLabelEditConnInfo.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabelEditConnInfo_LinkClicked);
            // 
            // linkLabelSaveConnInfo
            // 
            resources.ApplyResources(linkLabelSaveConnInfo, "linkLabelSaveConnInfo");
            linkLabelSaveConnInfo.ForeColor = SystemColors.ControlText;
            linkLabelSaveConnInfo.Name = "linkLabelSaveConnInfo";
            linkLabelSaveConnInfo.TabStop = true;
            linkLabelSaveConnInfo.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabelSaveConnInfo_LinkClicked);
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = SystemColors.ControlText;
            label1.Name = "label1";
            // 
            // groupBoxConnectionInformation
            // 
            resources.ApplyResources(groupBoxConnectionInformation, "groupBoxConnectionInformation");
            groupBoxConnectionInformation.Controls.Add(labelSecondaryIP);
            groupBoxConnectionInformation.Controls.Add(labelPrimaryIP);
            groupBoxConnectionInformation.Controls.Add(labelIPConnAlgoDesc);
            groupBoxConnectionInformation.Controls.Add(btnSNMPSetting);
            groupBoxConnectionInformation.Controls.Add(labelSecondaryMFPInfo);
            groupBoxConnectionInformation.Controls.Add(labelPrimaryMFPInfo);
            groupBoxConnectionInformation.Controls.Add(label2);
            groupBoxConnectionInformation.ForeColor = SystemColors.HotTrack;
            groupBoxConnectionInformation.Name = "groupBoxConnectionInformation";
            groupBoxConnectionInformation.TabStop = false;
            // 
            // labelSecondaryIP
            // 
            resources.ApplyResources(labelSecondaryIP, "labelSecondaryIP");
            labelSecondaryIP.ForeColor = SystemColors.ControlText;
            labelSecondaryIP.Name = "labelSecondaryIP";
            // 
            // labelPrimaryIP
            // 
            resources.ApplyResources(labelPrimaryIP, "labelPrimaryIP");
            labelPrimaryIP.ForeColor = SystemColors.ControlText;
            labelPrimaryIP.Name = "labelPrimaryIP";
            // 
            // labelIPConnAlgoDesc
            // 
            resources.ApplyResources(labelIPConnAlgoDesc, "labelIPConnAlgoDesc");
            labelIPConnAlgoDesc.ForeColor = SystemColors.ControlText;
            labelIPConnAlgoDesc.Name = "labelIPConnAlgoDesc";
            // 
            // btnSNMPSetting
            // 
            resources.ApplyResources(btnSNMPSetting, "btnSNMPSetting");
            btnSNMPSetting.ForeColor = SystemColors.ControlText;
            btnSNMPSetting.Name = "btnSNMPSetting";
            btnSNMPSetting.UseVisualStyleBackColor = true;
            btnSNMPSetting.Click += new EventHandler(btnSNMPSetting_Click);
            // 
            // labelSecondaryMFPInfo
            // 
            resources.ApplyResources(labelSecondaryMFPInfo, "labelSecondaryMFPInfo");
            labelSecondaryMFPInfo.ForeColor = SystemColors.ControlText;
            labelSecondaryMFPInfo.Name = "labelSecondaryMFPInfo";
            // 
            // labelPrimaryMFPInfo
            // 
            resources.ApplyResources(labelPrimaryMFPInfo, "labelPrimaryMFPInfo");
            labelPrimaryMFPInfo.ForeColor = SystemColors.ControlText;
            labelPrimaryMFPInfo.Name = "labelPrimaryMFPInfo";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.ForeColor = SystemColors.ControlText;
            label2.Name = "label2";
            // 
            // linkLabelPrinterPortSelection
            // 
            resources.ApplyResources(linkLabelPrinterPortSelection, "linkLabelPrinterPortSelection");
            linkLabelPrinterPortSelection.Name = "linkLabelPrinterPortSelection";
            linkLabelPrinterPortSelection.TabStop = true;
            linkLabelPrinterPortSelection.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabelPrinterPortSelection_LinkClicked);
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.Name = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // MainForm
            // 
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(linkLabelPrinterPortSelection);
            Controls.Add(groupBoxConnectionInformation);
            Controls.Add(groupBoInformationManamement);
            Controls.Add(groupBoxGroup);
            Controls.Add(groupBoxDomainSetting);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Name = "MainForm";
            FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
            Load += new EventHandler(MainForm_Load);
            groupBoxDomainSetting.ResumeLayout(false);
            groupBoxDomainSetting.PerformLayout();
            groupBoxGroup.ResumeLayout(false);
            groupBoxGroup.PerformLayout();
            groupBoInformationManamement.ResumeLayout(false);
            groupBoInformationManamement.PerformLayout();
            groupBoxConnectionInformation.ResumeLayout(false);
            groupBoxConnectionInformation.PerformLayout();
            ResumeLayout(false);
        }
    }
}
