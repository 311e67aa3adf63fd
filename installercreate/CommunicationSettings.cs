/*
 * Plain data holders for domain and group communication settings, whose constructors set every
 * string field to empty. GroupInfo owns a list of GroupTargetDeviceIP entries. The Copy methods
 * chain, so GroupInfo.Copy returns a copy whose list and entries are new objects.
 * DomainInformation and GroupTargetDeviceIP hold only strings, which are immutable, so their
 * copies share nothing mutable with the source. CommunicationSettings has a constructor only and
 * holds no state.
 */
using System.Collections.Generic;

namespace installercreate
{
    /// <summary>
    /// 通信設定情報格納クラス
    /// </summary>
    public class CommunicationSettings
    {
        #region メソッド

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommunicationSettings()
        {

        }		
        #endregion

        #endregion
    }

    /// <summary>
    /// ドメイン情報格納クラス
    /// </summary>
    public class DomainInformation
    {
        #region メンバ変数
        private string m_sDomainName;          //ドメイン名
        private string m_sDomainIPAddress;     //ドメインIPアドレス
        private string m_sMIBOFF;              //ドメイン対象データベース名
        private string m_sGroupName;           //グループドメイン名
        private string m_sTMIPAddress;         //グループTMのIPアドレス
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DomainInformation()
        {
            // Empty strings rather than null defaults let a fresh instance be read, compared or
            // copied without null checks, though the setters still accept null.
            m_sDomainName = string.Empty;
            m_sDomainIPAddress = string.Empty;
            m_sMIBOFF = string.Empty;
            m_sGroupName = string.Empty;
            m_sTMIPAddress = string.Empty;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// プロパティ
        /// </summary>
        public string DomainName
        {
            get { return m_sDomainName; }
            set { m_sDomainName = value; }
        }

        /// <summary>
        /// プロパティ
        /// </summary>
        public string DomainIPAddress
        {
            get { return m_sDomainIPAddress; }
            set { m_sDomainIPAddress = value; }
        }

        /// <summary>
        /// プロパティ
        /// </summary>
        public string MIBOFF
        {
            get { return m_sMIBOFF; }
            set { m_sMIBOFF = value; }
        }

        /// <summary>
        /// プロパティ
        /// </summary>
        public string GroupName
        {
            get { return m_sGroupName; }
            set { m_sGroupName = value; }
        }

        /// <summary>
        /// プロパティ
        /// </summary>
        public string TMIPAddress
        {
            get { return m_sTMIPAddress; }
            set { m_sTMIPAddress = value; }
        }
        #endregion

        /// <summary>
        /// オブジェクトコピー
        /// </summary>
        /// <returns>オブジェクト</returns>
        public DomainInformation Copy()
        {
            // Each property is copied by value. Since all five are strings, later edits to either
            // object never show up in the other.
            DomainInformation objCopy = new DomainInformation();
            objCopy.DomainName = this.DomainName;
            objCopy.DomainIPAddress = this.DomainIPAddress;
            objCopy.MIBOFF = this.MIBOFF;
            objCopy.GroupName = this.GroupName;
            objCopy.TMIPAddress = this.TMIPAddress;
            return objCopy;
        }
    }

    /// <summary>
    /// グループ情報格納クラス
    /// </summary>
    public class GroupInfo
    {
        #region メンバ変数
        private string m_sGroupGroupName;           //グループドメイン名
        private string m_sGroupTMIPAddress;         //グループTMのIPアドレス
        /// <summary>
        /// The getter hands out this live list, so callers that add or remove entries change this
        /// object in place.
        /// </summary>
        private List<GroupTargetDeviceIP> m_objGroupTargetDeviceList;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GroupInfo()
        {
            m_sGroupGroupName = string.Empty;
            m_sGroupTMIPAddress = string.Empty;
            // The list starts empty rather than null, so enumerating a new group or calling Copy
            // on it works and yields zero devices.
            m_objGroupTargetDeviceList = new List<GroupTargetDeviceIP>();
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// プロパティ
        /// </summary>
        public string GroupGroupName
        {
            get { return m_sGroupGroupName; }
            set { m_sGroupGroupName = value; }
        }

        /// <summary>
        /// プロパティ
        /// </summary>
        public string GroupTMIPAddress
        {
            get { return m_sGroupTMIPAddress; }
            set { m_sGroupTMIPAddress = value; }
        }

        /// <summary>
        /// プロパティ
        /// </summary>
        public List<GroupTargetDeviceIP> GroupTargetDeviceList
        {
            get { return m_objGroupTargetDeviceList; }
            // The setter stores the caller's list reference without copying, so both sides then
            // share it. A null set here makes Copy throw a NullReferenceException when it calls
            // ConvertAll.
            set { m_objGroupTargetDeviceList = value; }
        }
        #endregion

        /// <summary>
        /// オブジェクトコピー
        /// </summary>
        /// <returns>オブジェクト</returns>
        public GroupInfo Copy()
        {
            GroupInfo objCopy = new GroupInfo();
            objCopy.GroupGroupName = this.GroupGroupName;
            objCopy.GroupTMIPAddress = this.GroupTMIPAddress;
            // ConvertAll builds a new list of the same length and calls Copy on every entry. For
            // example, a group with two device IPs yields a copy holding two new
            // GroupTargetDeviceIP objects, so editing a copied entry leaves the source untouched.
            // A null entry in the list throws when Copy is called on it.
            objCopy.GroupTargetDeviceList = this.GroupTargetDeviceList.ConvertAll(device => device.Copy());
            return objCopy;
        }
    }

    /// <summary>
    /// 対象機器情報格納クラス
    /// </summary>
    public class GroupTargetDeviceIP
    {
        #region メンバ変数
        private string m_sTargetDeviceIP;           //対象機器のIPアドレス
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GroupTargetDeviceIP()
        {
            // An empty default keeps TargetDeviceIP non-null until a caller assigns it.
            m_sTargetDeviceIP = string.Empty;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// プロパティ
        /// </summary>
        public string TargetDeviceIP
        {
            get { return m_sTargetDeviceIP; }
            set { m_sTargetDeviceIP = value; }
        }
        #endregion

        /// <summary>
        /// オブジェクトコピー
        /// </summary>
        /// <returns>オブジェクト</returns>
        public GroupTargetDeviceIP Copy()
        {
            GroupTargetDeviceIP objCopy = new GroupTargetDeviceIP();
            // Copying the single string makes this copy fully independent, which GroupInfo.Copy
            // depends on for its element-by-element copy.
            objCopy.TargetDeviceIP = this.TargetDeviceIP;
            return objCopy;
        }
    }
}
