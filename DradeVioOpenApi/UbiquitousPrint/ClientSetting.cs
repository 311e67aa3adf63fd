/*
 * Holds the client part of a ubiquitous-print setting, which is an enable flag, a request timeout
 * and a print protocol, and converts it to and from a ClientSetting XML element. Parse fills the
 * fields from XML on top of the defaults of 60 and Raw, and ToString writes them back.
 */
using System.Xml.Linq;

namespace DradeVio.OpenApi.UbiquitousPrint
{
    /// <summary>
    /// クライアント設定を表すクラスです。
    /// </summary>
    public class ClientSetting
    {
        /// <summary>
        /// XMLのフォーマットです。
        /// </summary>
        private const string cXmlFormat = "<ClientSetting><Enable>{0}</Enable>{1}{2}</ClientSetting>";

        private bool _Enabled;
        private int _RequestTimeout;
        private PrintProtocolType _PrintProtocol;

        /// <summary>
        /// デフォルトコンストラクタです。
        /// </summary>
        public ClientSetting()
        {
            // These defaults remain when Parse finds no Timeout or PrintProtocolSetting element.
            _RequestTimeout = 60;
            _PrintProtocol = PrintProtocolType.Raw;
        }

        /// <summary>
        /// XMLを指定してオブジェクトを初期化します。
        /// </summary>
        /// <param name="xml">クライアントを表すXML。</param>
        public ClientSetting(string xml)
            : this()
        {
            Parse(xml);
        }

        /// <summary>
        /// 有効・無効を取得または設定します。
        /// </summary>
        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }

        /// <summary>
        /// 要求タイムアウトを取得または設定します。
        /// </summary>
        public int RequestTimeout
        {
            get { return _RequestTimeout; }
            set { _RequestTimeout = value; }
        }

        /// <summary>
        /// プリントプロトコルを取得または設定します。
        /// </summary>
        public PrintProtocolType PrintProtocol
        {
            get { return _PrintProtocol; }
            set { _PrintProtocol = value; }
        }

        /// <summary>
        /// クライアント設定の文字列表現を返します。
        /// </summary>
        /// <returns>クライアント設定の文字列表現。</returns>
        public override string ToString()
        {
            // When enabled, writes Enable 2 plus Timeout and PrintProtocolSetting, with Raw as 1
            // and any other protocol as 2; when disabled, writes Enable 1 only. For example,
            // enabled with 60 and Raw gives
            // <ClientSetting><Enable>2</Enable><Timeout>60</Timeout><PrintProtocolSetting>1</PrintProtocolSetting></ClientSetting>.
            return string.Format(
                cXmlFormat,
                _Enabled ? 2 : 1,
                _Enabled ? string.Format("<{0}>{1}</{0}>", "Timeout", _RequestTimeout) : string.Empty,
                _Enabled ? string.Format("<{0}>{1}</{0}>", "PrintProtocolSetting", _PrintProtocol == PrintProtocolType.Raw ? 1 : 2) : string.Empty);
        }

        /// <summary>
        /// クライアント設定を解析します。
        /// </summary>
        /// <param name="xml">クライアントを表すXML。</param>
        public void Parse(string xml)
        {
            XElement x = XElement.Parse(xml);
            // Enable must exist or .Value throws NullReferenceException; only the text 2 means
            // enabled.
            this._Enabled = x.Element("Enable").Value == "2";
            if (x.Element("Timeout") != null)
            {
                // An unparsable timeout becomes 0 through ToInt; a missing one keeps the current
                // value.
                _RequestTimeout = x.Element("Timeout").Value.ToInt();
            }

            if (x.Element("PrintProtocolSetting") != null)
            {
                // The number is cast straight to the enum, unlike ToString, which maps Raw to 1
                // and every other value to 2.
                _PrintProtocol = (PrintProtocolType)x.Element("PrintProtocolSetting").Value.ToInt();
            }
        }
    }
}
