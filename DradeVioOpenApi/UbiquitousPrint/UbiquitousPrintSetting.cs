/*
 * Holds one print setting made of storage, client and topology parts plus a list of group member
 * addresses, and converts it to and from an UbiquitousPrintSetting XML element. Each part parses
 * and writes its own XML; the topology part also takes the client's Enabled flag both when it is
 * parsed and when it is written, so the client must be ready before the topology in both
 * directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using DradeVio.OpenApi;


namespace DradeVio.OpenApi.UbiquitousPrint
{
    /// <summary>
    /// UbiquitousPrint設定。
    /// </summary>
    public class UbiquitousPrintSetting
    {
        /// <summary>
        /// Placeholders are storage, client, topology and group list XML, written in that order.
        /// </summary>
        private const string cXmlFormat = "<UbiquitousPrintSetting>{0}{1}{2}{3}</UbiquitousPrintSetting>";

        private StorageSetting _Storage;
        private ClientSetting _Client;
        private List<string> _GroupMembers;
        private TopologySetting _Topology;

        /// <summary>
        /// <see cref="UbiquitousPrintSetting"/>クラスのインスタンスを初期化する。
        /// </summary>
        public UbiquitousPrintSetting()
        {
            _Storage = new StorageSetting();
            _Client = new ClientSetting();
            _Topology = new TopologySetting();
            _GroupMembers = new List<string>();
        }

        /// <summary>
        /// <see cref="UbiquitousPrintSetting"/>クラスのインスタンスを初期化する。
        /// </summary>
        /// <param name="xml">MFP情報をPrintJobXCD形式で格納したXML文字列。</param>
        public UbiquitousPrintSetting(string xml)
            : this()
        {
            Parse(xml);
        }

        /// <summary>
        /// Storageを取得する。
        /// </summary>
        public StorageSetting Storage
        {
            get { return _Storage; }
        }

        /// <summary>
        /// Clientを取得する。
        /// </summary>
        public ClientSetting Client
        {
            get { return _Client; }
        }

        /// <summary>
        /// Topologyを取得する。
        /// </summary>
        public TopologySetting Topology
        {
            get { return _Topology; }
        }

        /// <summary>
        /// グループメンバーを取得する。
        /// </summary>
        public List<string> GroupMembers
        {
            get { return _GroupMembers; }
        }

        /// <summary>
        /// <see cref="UbiquitousPrintSetting"/>クラスのインスタンスの文字列表記を返す。
        /// </summary>
        /// <returns>
        /// <see cref="UbiquitousPrintSetting"/>クラスのインスタンスの文字列表記。
        /// </returns>
        public override string ToString()
        {
            // Group members become a GroupSettingList with a count and one GroupSettingInfo per
            // address; for members "a" and "b" it holds ArraySize 2 and two Address elements,
            // while an empty list gives ArraySize 0 and no entries.
            return string.Format(
                cXmlFormat,
                _Storage.ToString(),
                _Client.ToString(),
                _Topology.ToString(_Client.Enabled),
                string.Format(
                    "<GroupSettingList><ArraySize>{0}</ArraySize>{1}</GroupSettingList>",
                    _GroupMembers.Count,
                    string.Join(
                        string.Empty,
                        _GroupMembers.Select(m =>
                            {
                                return string.Format(
                                    "<GroupSettingInfo><Address>{0}</Address></GroupSettingInfo>",
                                    m
                                );
                            }).ToArray()
                    )
                )
            );
        }

        /// <summary>
        /// 指定したXML文字列を解析し情報を格納する。
        /// </summary>
        /// <param name="xml">MFP情報をPrintJobXCD形式で格納したXML文字列。</param>
        public void Parse(string xml)
        {
            // All four child elements must be present: Element returns null for a missing one and
            // the chained call then throws NullReferenceException; each GroupSettingInfo also
            // needs an Address.
            XElement e = XElement.Parse(xml);
            _Storage = new StorageSetting(e.Element("StorageSetting").ToString());
            // Client is parsed before Topology because the topology constructor takes the freshly
            // parsed Enabled flag.
            _Client = new ClientSetting(e.Element("ClientSetting").ToString());
            _Topology = new TopologySetting(e.Element("TopologySetting").ToString(), _Client.Enabled);
            // Every field is replaced by a new object, so references fetched earlier from the
            // getters no longer reflect this instance.
            _GroupMembers = new List<string>(e.Element("GroupSettingList")
                .Elements("GroupSettingInfo")
                .Select((e1) => e1.Element("Address").Value)
            );
        }
    }
}
