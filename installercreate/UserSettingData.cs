/*
 * Holds the installer's user settings: a ManagerPort flag, domain and group lists, and SNMP
 * settings. Copy and the four-argument constructor keep both lists by reference, shared with their
 * source, but take the SNMP settings through SNMPSettingData.Copy.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace installercreate {
	public class UserSettingData {
		private bool m_bShowManagerPort;                                        // ManagerPortインストール確認フラグ
		private List<DomainInformation> m_lstDomainInformationList;        // ドメイン制御設定リスト
		private SNMPSettingData m_objSNMPSettingData;                         // SNMP設定送信
		private List<GroupInfo> m_lstGroupInfoList;

		/// <summary>
		/// Leaves no member null, so Copy on a default-built instance can still call the SNMP
		/// object's Copy.
		/// </summary>
		public UserSettingData() {
			m_bShowManagerPort = false;
			m_lstDomainInformationList = new List<DomainInformation>();
			m_lstGroupInfoList = new List<GroupInfo>();
			m_objSNMPSettingData = new SNMPSettingData();
		}

		/// <summary>
		/// Both lists are kept by reference, and a null objSNMPSettingData throws on its Copy call.
		/// </summary>
		public UserSettingData(bool bShowManagerPort, List<DomainInformation> lstDomainInformationList, List<GroupInfo> lstGroupInfoList, SNMPSettingData objSNMPSettingData) {
			m_bShowManagerPort = bShowManagerPort;
			m_lstDomainInformationList = lstDomainInformationList;
			//ディープコピー
			m_objSNMPSettingData = objSNMPSettingData.Copy();
			m_lstGroupInfoList = lstGroupInfoList;
		}

		public bool ShowManagerPort {
			get {
				return m_bShowManagerPort;
			}
			set {
				m_bShowManagerPort = value;
			}
		}
		public List<DomainInformation> lstDomainInformationList {
			get {
				return m_lstDomainInformationList;
			}
			set {
				m_lstDomainInformationList = value;
			}
		}
		public List<GroupInfo> lstGroupInfoList {
			get {
				return m_lstGroupInfoList;
			}
			set {
				m_lstGroupInfoList = value;
			}
		}
		public SNMPSettingData objSNMPSettingData {
			get {
				return m_objSNMPSettingData;
			}
			set {
				m_objSNMPSettingData = value;
			}
		}

		public UserSettingData Copy() {
			UserSettingData objUserSettingData = new UserSettingData();
			objUserSettingData.ShowManagerPort = this.ShowManagerPort;
			// The lists are shared, so adding a domain or group through the copy also changes this
			// instance.
			objUserSettingData.lstDomainInformationList = this.lstDomainInformationList;
			objUserSettingData.lstGroupInfoList = this.m_lstGroupInfoList;
			// The SNMP object comes from its own Copy rather than being shared like the lists, and
			// a null object here throws.
			objUserSettingData.objSNMPSettingData = this.objSNMPSettingData.Copy();

			return objUserSettingData;
		}

	}
}
