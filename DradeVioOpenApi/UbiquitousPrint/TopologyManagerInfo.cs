/*
 * Wraps one topology-manager address and converts it to and from a TopologyManagerInfo XML
 * element.
 */
using System.Xml.Linq;

namespace DradeVio.OpenApi.UbiquitousPrint
{
    /// <summary>
    /// 登録しようとするトポロジーマネージャーのIPアドレスを表すクラスです。
    /// </summary>
    public class TopologyManagerInfo
    {
        /// <summary>
        /// XMLのフォーマットです。
        /// </summary>
        private const string cXmlFormat = "<TopologyManagerInfo><Address>{0}</Address></TopologyManagerInfo>";

        private string _Address;
        /// <summary>
        /// アドレスを取得または設定します。
        /// </summary>
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }

        /// <summary>
        /// デフォルトコンストラクタです。
        /// </summary>
        public TopologyManagerInfo()
        {
            // Starts empty, so ToString yields an empty Address element if nothing is set or
            // parsed.
            _Address = string.Empty;
        }

        /// <summary>
        /// XMLを指定してオブジェクトを初期化します。
        /// </summary>
        /// <param name="sXml">XML文字列。</param>
        public TopologyManagerInfo(string sXml)
            : this()
        {
            Parse(sXml);
        }

        /// <summary>
        /// 解析してオブジェクトを設定します。
        /// </summary>
        /// <param name="sXml">解析する文字列。</param>
        public void Parse(string sXml)
        {
            XElement x = XElement.Parse(sXml);

            // A missing Address element leaves the current value, which is empty for a fresh
            // object, instead of throwing.
            if (x.Element("Address") != null)
            {
                _Address = x.Element("Address").Value;
            }
        }

        /// <summary>
        /// オブジェクトの文字列表現を返します。
        /// </summary>
        /// <returns>オブジェクトの文字列表現。</returns>
        public string ToString()
        {
            // The address is inserted unescaped, so any &, < or > in it passes into the XML as it
            // is.
            return string.Format(cXmlFormat, _Address);
        }
    }
}
