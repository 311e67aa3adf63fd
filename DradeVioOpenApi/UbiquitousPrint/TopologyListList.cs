/*
 * Holds a collection of TopologyList objects and converts it to and from the XML that wraps them
 * in UbiquitousTopologyListSetting and TopologyListList elements. Parse collects every
 * TopologyList element and lets TopologyList parse each one; ToString concatenates their XML with
 * a recomputed ArraySize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace DradeVio.OpenApi.UbiquitousPrint
{
    /// <summary>
    /// TopologyListの一覧設定。
    /// </summary>
    public class TopologyListList
    {
        private const string cXmlFormat = "<UbiquitousTopologyListSetting><TopologyListList><ArraySize>{0}</ArraySize>{1}</TopologyListList></UbiquitousTopologyListSetting>";

        private List<TopologyList> _TopologyList;

        /// <summary>
        /// <see cref="TopologyListList"/>クラスのインスタンスを初期化する。
        /// </summary>
        public TopologyListList()
        {
            _TopologyList = new List<TopologyList>();
        }

        /// <summary>
        /// <see cref="TopologyListList"/>クラスのインスタンスを初期化する。
        /// </summary>
        /// <param name="xml">TopologyListの一覧を格納したXML文字列。</param>
        public TopologyListList(string xml)
            : this()
        {
            Parse(xml);
        }

        /// <summary>
        /// TopologyListのListを設定取得する。
        /// </summary>
        public List<TopologyList> TopologyList
        {
            get
            {
                return this._TopologyList;
            }
            set
            {
                this._TopologyList = value;
            }
        }

        /// <summary>
        /// <see cref="TopologyListList"/>クラスのインスタンスの文字列表記を返す。
        /// </summary>
        /// <returns>
        /// <see cref="TopologyListList"/>クラスのインスタンスの文字列表記。
        /// </returns>
        public override string ToString()
        {
            string topologyListXml = string.Empty;

            for (int i = 0; i < this._TopologyList.Count; i++)
            {
                topologyListXml = topologyListXml + this._TopologyList[i].ToString();
            }

            // The count comes from the list itself, so three lists give ArraySize 3.
            return string.Format(TopologyListList.cXmlFormat, this._TopologyList.Count, topologyListXml);
        }

        /// <summary>
        /// 指定したXML文字列を解析し情報を格納する。
        /// </summary>
        /// <param name="xml">TopologyListの一覧を格納したXML文字列。</param>
        public void Parse(string xml)
        {
            XElement main = XElement.Parse(xml);
            // Matching on LocalName accepts TopologyList elements at any depth and in any
            // namespace.
            IEnumerable<XElement> elements = main.Descendants().Where((e) => e.Name.LocalName == "TopologyList");

            // Parse appends to the current list instead of replacing it, so calling it twice on
            // the same instance keeps the first result and adds the second.
            foreach (XElement e in elements)
            {
                // Each match is passed as serialized XML to the TopologyList constructor, which
                // parses it again.
                this._TopologyList.Add(new TopologyList(e.ToString()));
            }
        }
    }
}
