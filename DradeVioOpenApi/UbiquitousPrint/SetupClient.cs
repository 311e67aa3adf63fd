/*
 * Builds a setup session for one device on top of a single OpenApiSetupClient that holds the
 * connection settings and does the SOAP exchanges. Connection and OpenApi login properties read
 * and write that client directly, while the administrator password is kept here and only sent when
 * GetDeviceLock logs in. The setters turn HTTP/IPP on first and then send the setting's XML text.
 * The getters pull one element out of the response message and wrap its outer XML in a setting
 * object. The DeviceLock returned by GetDeviceLock shares the same client, so it works on the
 * session that login opened.
 */
using System;
using System.Xml;

namespace DradeVio.OpenApi.UbiquitousPrint
{
	/// <summary>
	/// This is a Setup Client class for the ubiquitous print function.
	/// </summary>
	public class SetupClient
	{
		/// <summary>
		/// The administrator password lives only in this class; every other setting is delegated to
		/// m_Setup.
		/// </summary>
		string m_AdminPassword;
		string m_OpenApiUserName;
		string m_OpenApiPassword;
		/// <summary>
		/// The single client that every member goes through; DeviceLock instances receive this same
		/// object, so changes to Address or Port affect them too.
		/// </summary>
		OpenApiSetupClient m_Setup;

		/// <summary>
		/// Initializes a new instance of the <see cref="SetupClient"/> class with the IP address.
		/// </summary>
		/// <param name="address">A device IP address.</param>
		public SetupClient(string address)
			: this(address, 50001, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SetupClient"/> class with the IP address, port number, and use of SSL.
		/// </summary>
		/// <param name="address">A device IP address.</param>
		/// <param name="port">A port number to use for connection.</param>
		/// <param name="useSsl">If true, use SSL to communication. If false, not use SSL.</param>
		public SetupClient(string address, int port, bool useSsl)
		{
			// Default administrator password, used until AdminPassword is assigned; it is read on
			// each GetDeviceLock call, not at construction.
			m_AdminPassword = "1234567812345678";
			// All connection settings are stored in m_Setup, so the properties below always
			// reflect its current state.
			m_Setup = new OpenApiSetupClient(address, port,useSsl);
		}

		/// <summary>
		/// Gets or sets the IP address of the device to be connected.
		/// </summary>
		/// <value>The IP address string.</value>
		public string Address
		{
			get { return m_Setup.Address; }
			set { m_Setup.Address = value; }
		}

		/// <summary>
		/// Gets or sets the port number to be connected.
		/// </summary>
		/// <value>The port number.</value>
		public int Port
		{
			get { return m_Setup.Port; }
			set { m_Setup.Port = value; }
		}

		/// <summary>
		/// Gets or sets whether SSL is used for the connection or not.
		/// </summary>
		/// <value>If true, SSL is used. If false, SSL is not used.</value>
		public bool Ssl
		{
			get { return m_Setup.Ssl; }
			set { m_Setup.Ssl = value; }
		}

		/// <summary>
		/// Gets or sets a connection timeout.
		/// </summary>
		/// <value>A timeout in milli second order.</value>
		public int RequestTimeout
		{
			get { return m_Setup.RequestTimeout; }
			set { m_Setup.RequestTimeout = value; }
		}

		/// <summary>
		/// Gets or sets an administrator password.
		/// </summary>
		/// <value>An administrator password</value>
		public string AdminPassword
		{
			get { return m_AdminPassword; }
			set { m_AdminPassword = value; }
		}

		/// <summary>
		/// Gets or sets a login name to be used in OpenApi.
		/// </summary>
		/// <value>A login name to be used in OpenApi.</value>
		public string OpenApiUserName
		{
			get { return m_Setup.OpenApiUserName; }
			set { m_Setup.OpenApiUserName = value; }
		}

		/// <summary>
		/// Gets or sets a login password to be used in OpenApi.
		/// </summary>
		/// <value>A login password to be used in OpenApi.</value>
		public string OpenApiPassword
		{
			get { return m_Setup.OpenApiPassword; }
			set { m_Setup.OpenApiPassword = value; }
		}

		/// <summary>
		/// Gets the function version for the SOAP message.
		/// </summary>
		/// <value>The function version for the SOAP message.</value>
		public FunctionVersion FunctionVersion
		{
			get{ return m_Setup.FunctionVersion; }
		}

		/// <summary>
		/// Gets the DeviceLock object.
		/// This method allows to manage an administrator user at the same time.
		/// </summary>
		/// <param name="deviceLock">
		/// If true, after the DeviceLock object is collected, the administrator user is logged out. If false, the administrator user is not logged out.
		/// </param>
		/// <returns>The DeviceLock object.</returns>
		public DeviceLock GetDeviceLock(bool deviceLock = true)
		{
			try
			{
				// The administrator password and the deviceLock flag are both forwarded to
				// LoginAdmin; any failure there propagates out of this method unchanged.
				m_Setup.LoginAdmin(this.AdminPassword, deviceLock);

				// When EnableSimwinWait is set, the thread blocks for 2000 ms after login and
				// before the DeviceLock is created.
				if (m_Setup.EnableSimwinWait)
				{
					System.Threading.Thread.Sleep(2000);
				}
				// The DeviceLock is built on the logged-in client rather than a new connection.
				return new DeviceLock(m_Setup);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Set the ubiquitous print setting to the device.
		/// </summary>
		/// <param name="setting">A ubiquitous print setting.</param>
		public void SetUbiquitousPrint(UbiquitousPrintSetting setting)
		{
			// HTTP/IPP is switched on before the write when it is off; the setting is sent as the
			// XML produced by its ToString.
			if (!m_Setup.EnabledHttpIppSetting)
			{
				m_Setup.EnabledHttpIppSetting = true;
			}
			m_Setup.SetDeviceSettingWithUbiquitousPrint(setting.ToString());
		}

		/// <summary>
		/// Get the ubiquitous print setting from the device.
		/// </summary>
		/// <returns>A ubiquitous print setting.</returns>
		public UbiquitousPrintSetting GetUbiquitousPrint()
		{
			OpenApiMessage resMsg = m_Setup.GetDeviceSettingWithUbiquitousPrint();
			XmlNode node;
			// The XPath is relative to the response's root element, so only a direct child named
			// UbiquitousPrintSetting is found; when absent, a default setting is returned instead
			// of failing.
			resMsg.TryGetXmlNode("UbiquitousPrintSetting", out node);
			if (node != null)
			{
				return new UbiquitousPrintSetting(node.OuterXml);
			}
			return new UbiquitousPrintSetting();
		}

		/// <summary>
		/// Sets the user defined domain.
		/// </summary>
		/// <param name="setting">A list of user defined domains.</param>
		public void SetUbiquitousTopologyListSetting(TopologyListList setting)
		{
			if (!m_Setup.EnabledHttpIppSetting)
			{
				m_Setup.EnabledHttpIppSetting = true;
			}
			m_Setup.SetDeviceSettingWithTopologyListSetting(setting.ToString());
		}

		/// <summary>
		/// Gets the user defined domain.
		/// </summary>
		/// <returns>A list of user defined domains.</returns>
		public TopologyListList GetUbiquitousTopologyListSetting()
		{
			XmlNode node;
			OpenApiMessage resMsg = m_Setup.GetDeviceSettingWithTopologyListSetting();
			// Same lookup pattern as GetUbiquitousPrint; the topology element's outer XML is
			// read back as the TopologyListList that SetUbiquitousTopologyListSetting wrote.
			resMsg.TryGetXmlNode("UbiquitousTopologyListSetting", out node);
			if (node != null)
			{
				return new TopologyListList(node.OuterXml);
			}
			return new TopologyListList();
		}

		/// <summary>
		/// Reboot the device.
		/// </summary>
		public void Reboot()
		{
			m_Setup.RebootDevice();
		}

		/// <summary>
		/// Gets the registered domain information acquired through the operational panel.
		/// </summary>
		/// <returns>A list of user defined domains.</returns>
		public TopologyListList GetDomainInfo()
		{
			XmlNode node;
			OpenApiMessage resMsg = m_Setup.GetDomainInformation();
			// The ".//" prefix searches all descendants, unlike the direct-child lookups above;
			// unlike those getters, a missing node raises an exception instead of returning a
			// default.
			resMsg.TryGetXmlNode(".//TopologyListList", out node);
			if (node != null)
			{
				return new TopologyListList(node.OuterXml);
			}
			throw new Exception();
		}

	}
}
