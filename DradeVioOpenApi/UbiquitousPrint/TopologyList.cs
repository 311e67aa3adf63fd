/*
 * Holds one topology list, made of a group name, a version and a list of setting entries, and
 * converts it to and from XML. Parse reads a TopologyList element and hands each
 * TopologySettingInfo element to that type's own parser; ToString writes the same layout back,
 * delegating each entry to its own ToString. The XML-string constructor runs the default
 * constructor first, so the fields hold empty values before Parse fills them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DradeVio.OpenApi;

namespace DradeVio.OpenApi.UbiquitousPrint
{
    /// <summary>
    /// TopologyList設定。
    /// </summary>
    public class TopologyList
    {
        /// <summary>
        /// Placeholders are group name, version, entry count and the concatenated entry XML, in
        /// that order.
        /// </summary>
        private const string cXmlFormat = "<TopologyList><GroupName>{0}</GroupName><Version>{1}</Version><ArraySize>{2}</ArraySize>{3}</TopologyList>";

        private string _GroupName;
        private string _Version;
        private List<TopologySettingInfo> _TopologySettingInfo;

        /// <summary>
        /// <see cref="TopologyList"/>クラスのインスタンスを初期化する。
        /// </summary>
        public TopologyList()
        {
            _GroupName = string.Empty;
            _Version = string.Empty;
            _TopologySettingInfo = new List<TopologySettingInfo>();
        }

        /// <summary>
        /// <see cref="TopologyList"/>クラスのインスタンスを初期化する。
        /// </summary>
        /// <param name="xml">MFP情報をPrintJobXCD形式で格納したXML文字列。</param>
        public TopologyList(string xml)
            : this()
        {
            Parse(xml);
        }

        /// <summary>
        /// GroupNameを設定取得する。
        /// </summary>
        public string GroupName
        {
            get
            {
                return this._GroupName;
            }
            set
            {
                this._GroupName = value;
            }
        }

        /// <summary>
        /// Versionを設定取得する。
        /// </summary>
        public string Version
        {
            get
            {
                return this._Version;
            }
            set
            {
                this._Version = value;
            }
        }

        /// <summary>
        /// TopologySettingInfoのListを設定取得する。
        /// </summary>
        public List<TopologySettingInfo> TopologySettingInfo
        {
            get
            {
                return this._TopologySettingInfo;
            }
            set
            {
                this._TopologySettingInfo = value;
            }
        }

        /// <summary>
        /// <see cref="TopologyList"/>クラスのインスタンスの文字列表記を返す。
        /// </summary>
        /// <returns>
        /// <see cref="TopologyList"/>クラスのインスタンスの文字列表記。
        /// </returns>
        public override string ToString()
        {
            string topologySettingInfoXml = string.Empty;

            // Entries are written in list order; with two entries ArraySize becomes 2, regardless
            // of any value read earlier.
            for (int i = 0; i < this.TopologySettingInfo.Count; i++)
            {
                topologySettingInfoXml = topologySettingInfoXml + this.TopologySettingInfo[i].ToString();
            }

            // GroupName and Version are escaped with SecurityElement.Escape, so "A&B" is written
            // as "A&amp;B"; entry XML is inserted as produced.
            return string.Format(TopologyList.cXmlFormat, System.Security.SecurityElement.Escape(this._GroupName), System.Security.SecurityElement.Escape(this._Version), this.TopologySettingInfo.Count, topologySettingInfoXml);
        }

        /// <summary>
        /// 指定したXML文字列を解析し情報を格納する。
        /// </summary>
        /// <param name="xml">MFP情報をPrintJobXCD形式で格納したXML文字列。</param>
        public void Parse(string xml)
        {
            XElement main = XElement.Parse(xml);
            // Descendants walks all levels below the root, not only direct children.
            IEnumerable<XElement> elements = main.Descendants();
            
            // The entry list is replaced rather than cleared, so a list obtained earlier from the
            // property keeps its old contents; GroupName and Version keep their previous values if
            // the XML lacks those elements.
            this._TopologySettingInfo = new List<TopologySettingInfo>();

            foreach (XElement e in elements)
            {
                // Names are compared with an XName that has no namespace, so only unqualified
                // element names match.
                if (e.Name == "GroupName")
                {
                    this._GroupName = e.Value;
                }
                
                else if (e.Name == "Version")
                {
                    this._Version = e.Value;
                }

                else if (e.Name == "ArraySize")
                {
                    // ArraySize is skipped because ToString recomputes the count from the list.
                    continue;
                }

                else if (e.Name == "TopologySettingInfo")
                {
                    // Each entry element is serialized back to a string and parsed again by the
                    // TopologySettingInfo constructor.
                    this._TopologySettingInfo.Add(new TopologySettingInfo(e.ToString()));
                }
            }
        }
    }
}
