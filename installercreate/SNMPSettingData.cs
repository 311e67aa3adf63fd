/*
 * Holds one set of SNMP and OpenAPI connection settings as plain mutable values, each read and
 * written through a get/set property that accepts any value, including null strings or any port
 * number. The constructor fills in defaults, and Copy gives an independent instance with the same
 * values.
 */
namespace installercreate {
	/// <summary> SNMP/OpenAPI 設定 (SNMPSettingForm が編集し、UserSettingData が保持する) </summary>
	public class SNMPSettingData {
		private int m_nPortNumber;
		private string m_sCommunityName;
		private string m_sContextName;
		private string m_sReadUserName;
		private string m_sPassword;
		private string m_sSecurityLevel;
		private string m_sAuthAlgo;
		private string m_sEncrAlgo;
		private string m_sOAPIUserName;
		private string m_sOAPIPassword;

		public SNMPSettingData() {
			// Port 161 is the standard SNMP agent port.
			m_nPortNumber = 161;
			// The community name, read user name, security level and algorithms start from shared
			// UtilDef defaults; context name and both passwords start empty.
			m_sCommunityName = UtilDef.DEFAULT_READ_COMM_NAME;
			m_sContextName = string.Empty;
			m_sReadUserName = UtilDef.DEFAULT_READ_USER_NAME;
			m_sPassword = string.Empty;
			m_sSecurityLevel = UtilDef.DEFAULT_SECURITY_LEVEL;
			m_sAuthAlgo = UtilDef.DEFAULT_AUTH_ALGO;
			m_sEncrAlgo = UtilDef.DEFAULT_ENCR_ALGO;
			m_sOAPIUserName = string.Empty;
			m_sOAPIPassword = string.Empty;
		}

		public int PortNumber {
			get { return m_nPortNumber; }
			set { m_nPortNumber = value; }
		}
		public string CommunityName {
			get { return m_sCommunityName; }
			set { m_sCommunityName = value; }
		}
		public string ContextName {
			get { return m_sContextName; }
			set { m_sContextName = value; }
		}
		public string ReadUserName {
			get { return m_sReadUserName; }
			set { m_sReadUserName = value; }
		}
		public string Password {
			get { return m_sPassword; }
			set { m_sPassword = value; }
		}
		public string SecurityLevel {
			get { return m_sSecurityLevel; }
			set { m_sSecurityLevel = value; }
		}
		public string AuthAlgo {
			get { return m_sAuthAlgo; }
			set { m_sAuthAlgo = value; }
		}
		public string EncrAlgo {
			get { return m_sEncrAlgo; }
			set { m_sEncrAlgo = value; }
		}
		public string OAPIUserName {
			get { return m_sOAPIUserName; }
			set { m_sOAPIUserName = value; }
		}
		public string OAPIPassword {
			get { return m_sOAPIPassword; }
			set { m_sOAPIPassword = value; }
		}

		/// <summary>
		/// The copy starts from the constructor defaults and then has every field overwritten. The
		/// strings are immutable, so sharing them is harmless, and a later change to either object
		/// never shows in the other.
		/// </summary>
		public SNMPSettingData Copy() {
			SNMPSettingData objCopy = new SNMPSettingData();
			objCopy.PortNumber = this.PortNumber;
			objCopy.CommunityName = this.CommunityName;
			objCopy.ContextName = this.ContextName;
			objCopy.ReadUserName = this.ReadUserName;
			objCopy.Password = this.Password;
			objCopy.SecurityLevel = this.SecurityLevel;
			objCopy.AuthAlgo = this.AuthAlgo;
			objCopy.EncrAlgo = this.EncrAlgo;
			objCopy.OAPIUserName = this.OAPIUserName;
			objCopy.OAPIPassword = this.OAPIPassword;
			return objCopy;
		}
	}
}
