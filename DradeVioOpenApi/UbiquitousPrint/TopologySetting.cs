/*
 * Models the TopologySetting element of the ubiquitous-print setting: an enable flag, a timeout, a
 * group name, a list of topology-manager addresses and a nested AffiliationGroupSetting. Both
 * ToString and Parse take the client's enable state, and the two flags pick one of three shapes.
 * With client and topology enabled, everything is included; with topology enabled alone, the
 * affiliation group is omitted; with topology disabled, only the affiliation group is carried.
 * Passing the same isClientEnabled to both sides keeps a round trip consistent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace DradeVio.OpenApi.UbiquitousPrint
{
    /// <summary>
    /// 対象MFPがトポロジー情報を取得する際の、コネクション要求時間のタイムアウト値と
    /// 接続先となるトポロジーマネージャーのIPアドレスリスト、グループ名の設定を表すクラスです。
    /// </summary>
    public class TopologySetting
    {
        /// <summary>
        /// XMLのフォーマットです。
        /// </summary>
        private const string cXmlFormat = "<TopologySetting><Enable>{0}</Enable>{1}{2}{3}{4}</TopologySetting>";

        private bool _Enabled;
        private int _Timeout;
        private string _GroupName;
        private List<string> _TopologyMembers;
        private AffiliationGroupSetting _AffiliationGroupSetting;

        /// <summary>
        /// 有効・無効を取得または設定します。
        /// </summary>
        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }

        /// <summary>
        /// 要求タイムアウト値を取得または設定します。
        /// </summary>
        public int Timeout
        {
            get { return _Timeout; }
            set { _Timeout = value; }
        }

        /// <summary>
        /// グループ名を取得または設定します。
        /// </summary>
        public string GroupName
        {
            get { return _GroupName; }
            set { _GroupName = value; }
        }

        /// <summary>
        /// IPアドレスリストを取得または設定します。
        /// </summary>
        public List<string> TopologyMembers
        {
            get { return _TopologyMembers; }
            set { _TopologyMembers = value; }
        }

        public AffiliationGroupSetting AffiliationGroupSetting
        {
            get { return _AffiliationGroupSetting; }
            set { _AffiliationGroupSetting = value; }
        }

        /// <summary>
        /// デフォルトコンストラクタです。
        /// </summary>
        public TopologySetting()
        {
            // Defaults are an empty member list, a 60 timeout and a fresh AffiliationGroupSetting;
            // the group name stays null until it is set or parsed.
            _AffiliationGroupSetting = new AffiliationGroupSetting();
            _TopologyMembers = new List<string>();
            _Timeout = 60;
        }

        /// <summary>
        /// XMLを指定してオブジェクトを初期化します。
        /// </summary>
        /// <param name="sXml">XML文字列。</param>
        /// <param name="isClientEnabled">クライアントの有効・無効を指定する。</param>
        public TopologySetting(string sXml, bool isClientEnabled)
            : this()
        {
            // Runs after the default constructor, so any element Parse skips keeps its default.
            Parse(sXml, isClientEnabled);
        }

        /// <summary>
        /// トポロジーの設定(XML)を返します。
        /// </summary>
        /// <param name="isClientEnabled">クライアントの有効・無効を指定する。</param>
        /// <returns>トポロジーの設定(XML)文字列。</returns>
        public string ToString(bool isClientEnabled)
        {
            // With both flags on, writes Enable 2, Timeout, the escaped GroupName, the manager
            // list and the affiliation group; member addresses are written unescaped. For example,
            // timeout 60, group G1 and two members give ArraySize 2 followed by two
            // TopologyManagerInfo elements.
            if (isClientEnabled && _Enabled)
            {
                return string.Format(
                cXmlFormat,
                2,
                string.Format("<{0}>{1}</{0}>", "Timeout", _Timeout),
                string.Format("<{0}>{1}</{0}>", "GroupName", System.Security.SecurityElement.Escape(_GroupName)),
                string.Format(
                            "<TopologyManagerList><ArraySize>{0}</ArraySize>{1}</TopologyManagerList>",
                            _TopologyMembers.Count,
                            string.Join(
                                    string.Empty,
                                    this._TopologyMembers.Select(m => string.Format(
                                            "<TopologyManagerInfo><Address>{0}</Address></TopologyManagerInfo>",
                                            m)).ToArray())),
                this.AffiliationGroupSetting.ToString());
            }

            // Otherwise, an enabled topology gives the same output minus the affiliation group,
            // while a disabled topology gives Enable 1 followed only by the affiliation group.
            return string.Format(
                cXmlFormat,
                _Enabled ? 2 : 1,
                _Enabled ? string.Format("<{0}>{1}</{0}>", "Timeout", _Timeout) : string.Empty,
                _Enabled ? string.Format("<{0}>{1}</{0}>", "GroupName", System.Security.SecurityElement.Escape(_GroupName)) : string.Empty,
                _Enabled ? string.Format(
                            "<TopologyManagerList><ArraySize>{0}</ArraySize>{1}</TopologyManagerList>",
                            _TopologyMembers.Count,
                            string.Join(
                                    string.Empty,
                                    this._TopologyMembers.Select(m => string.Format(
                                            "<TopologyManagerInfo><Address>{0}</Address></TopologyManagerInfo>",
                                            m)).ToArray()))
                                    : string.Empty,
                _Enabled ? string.Empty : this.AffiliationGroupSetting.ToString());
        }

        /// <summary>
        /// XMLを解析してオブジェクトを設定します。
        /// </summary>
        /// <param name="sXml">XML文字列。</param>
        /// <param name="isClientEnabled">クライアントの有効・無効を指定する。</param>
        public void Parse(string sXml, bool isClientEnabled)
        {
            XElement x = XElement.Parse(sXml);
            // Enable must exist. Only the text 2 counts as enabled, and this flag decides which
            // elements are read below.
            this._Enabled = x.Element("Enable").Value == "2";

            if (isClientEnabled && _Enabled)
            {
                // A missing Timeout or GroupName keeps the current value, and an unparsable
                // Timeout becomes 0.
                if (x.Element("Timeout") != null)
                {
                    _Timeout = x.Element("Timeout").Value.ToInt();
                }

                if (x.Element("GroupName") != null)
                {
                    _GroupName = x.Element("GroupName").Value;
                }

                // When enabled, TopologyManagerList must exist and every TopologyManagerInfo needs
                // an Address, or a NullReferenceException follows. The list is replaced, not
                // appended to.
                _TopologyMembers = new List<string>(
                    x.Element("TopologyManagerList").Elements("TopologyManagerInfo").Select(e => e.Element("Address").Value));
                
                // Rebuilt from the element's own XML text; without the element, the previous
                // affiliation group is kept.
                if (x.Element("AffiliationGroupSetting") != null)
                {
                    this.AffiliationGroupSetting = new AffiliationGroupSetting(x.Element("AffiliationGroupSetting").ToString());
                }
            }
            else
            {
                // With the client disabled but the topology enabled, the same fields as above are
                // read, but any AffiliationGroupSetting element is ignored.
                if (_Enabled)
                {
                    if (x.Element("Timeout") != null)
                    {
                        _Timeout = x.Element("Timeout").Value.ToInt();
                    }

                    if (x.Element("GroupName") != null)
                    {
                        _GroupName = x.Element("GroupName").Value;
                    }

                    // Same rule as above: the list element is required and replaces the old
                    // members.
                    _TopologyMembers = new List<string>(
                        x.Element("TopologyManagerList").Elements("TopologyManagerInfo").Select(e => e.Element("Address").Value));          
                }
                else
                {
                    // With the topology disabled, only the affiliation group is read, so timeout,
                    // group name and members keep their earlier values.
                    if (x.Element("AffiliationGroupSetting") != null)
                    {
                        this.AffiliationGroupSetting = new AffiliationGroupSetting(x.Element("AffiliationGroupSetting").ToString());
                    }
                }
            }
        }
    }
}
