/*
 * Represents one domain-information entry: a device address and the enable flags of the storage,
 * client and topology parts of its UbiquitousPrintSetting. Parse reads those four values from XML
 * and ToString writes only them back, so no other ubiquitous-print setting is carried by this
 * class.
 */
using System.Xml.Linq;

namespace DradeVio.OpenApi.UbiquitousPrint
{
    /// <summary>
    /// ドメイン情報を取得した際の情報を表すクラスです。
    /// </summary>
    public class TopologySettingInfo
    {
        /// <summary>
        /// XMLのフォーマットです。
        /// </summary>
        private const string cXmlFormat = "<TopologySettingInfo><Address>{0}</Address><UbiquitousPrintSetting><StorageSetting><Enable>{1}</Enable></StorageSetting><ClientSetting><Enable>{2}</Enable></ClientSetting><TopologySetting><Enable>{3}</Enable></TopologySetting></UbiquitousPrintSetting></TopologySettingInfo>";

        private string _Address;
        private UbiquitousPrintSetting _UbiquitousPrintSetting;

        /// <summary>
        /// デフォルトコンストラクタです。
        /// </summary>
        public TopologySettingInfo()
        {
            _Address = string.Empty;
            // Parse writes into this object's Storage, Client and Topology members, so the object
            // has to exist before Parse runs.
            _UbiquitousPrintSetting = new UbiquitousPrintSetting();
        }

        /// <summary>
        /// XMLを指定してオブジェクトを初期化します。
        /// </summary>
        /// <param name="xml">ドメイン設定を表すXML。</param>
        public TopologySettingInfo(string xml)
            : this()
        {
            Parse(xml);
        }

        /// <summary>
        /// アドレスを取得または設定します。
        /// </summary>
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }

        /// <summary>
        /// ユビキタスプリント設定を取得または設定します。
        /// </summary>
        public UbiquitousPrintSetting UbiquitousPrintSetting
        {
            get { return _UbiquitousPrintSetting; }
            set { _UbiquitousPrintSetting = value; }
        }

        public override string ToString()
        {
            // Each flag becomes 2 when enabled and 1 otherwise; for example, storage on, client
            // off and topology on give Enable values 2, 1 and 2. The address is inserted
            // unescaped.
            return string.Format(
                cXmlFormat,
                _Address,
                _UbiquitousPrintSetting.Storage.Enabled ? 2 : 1,
                _UbiquitousPrintSetting.Client.Enabled ? 2 : 1,
                _UbiquitousPrintSetting.Topology.Enabled ? 2 : 1);
        }

        /// <summary>
        /// XMLを解析してオブジェクトを設定します。
        /// </summary>
        /// <param name="xml">XML文字列。</param>
        public void Parse(string xml)
        {
            XElement x = XElement.Parse(xml);
            // Every element on these paths must exist, or Element returns null and .Value throws
            // NullReferenceException.
            _Address = x.Element("Address").Value;
            // Only the text 2 means enabled; any other value, such as 1, sets false.
            _UbiquitousPrintSetting.Storage.Enabled = x.Element("UbiquitousPrintSetting").Element("StorageSetting").Element("Enable").Value == "2";
            _UbiquitousPrintSetting.Client.Enabled = x.Element("UbiquitousPrintSetting").Element("ClientSetting").Element("Enable").Value == "2";
            _UbiquitousPrintSetting.Topology.Enabled = x.Element("UbiquitousPrintSetting").Element("TopologySetting").Element("Enable").Value == "2";
        }
    }
}
