using System.Xml.Linq;

namespace DradeVio.OpenApi.UbiquitousPrint
{
    /// <summary>
    /// Specifies the print protocol method utilized by Ubiquitous Print.
    /// </summary>
    public enum PrintProtocolType
    {
        Raw = 1,
        Ipp = 2
    }

    /// <summary>
    /// AffiliationGroupSetting object is setting about the group of the topology.
    /// </summary>
    public class AffiliationGroupSetting
    {
        private const string cXmlFormat = "<AffiliationGroupSetting><GroupName>{0}</GroupName>{1}<Timeout>{2}</Timeout></AffiliationGroupSetting>";
        //Indicates the affiliation group name.
        private string m_sGroupName;
        //Indicates the setting information about the manager device of the Ubiquitous Print topology.
        private TopologyManagerInfo m_objTopologyManagerInfo;
        //Indicates the time to disconnect the communication with the client.
        private int m_nTimeout;

        /// <summary>
        /// Indicates the affiliation group name.
        /// </summary>
		public string GroupName
		{
			get{ return m_sGroupName; }
			set{ m_sGroupName = value; }
		}

        /// <summary>
        /// Indicates the setting information about the manager device of the Ubiquitous Print topology.
        /// </summary>
        public TopologyManagerInfo TopologyManagerInfo
        {
            get { return m_objTopologyManagerInfo; }
            set { m_objTopologyManagerInfo = value; }
        }

        /// <summary>
        /// Indicates the time to disconnect the communication with the client.
        /// </summary>
        public int Timeout
        {
            get { return m_nTimeout; }
            set { m_nTimeout = value; }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public AffiliationGroupSetting()
        {
            m_objTopologyManagerInfo = new TopologyManagerInfo();
            m_nTimeout = 60;
        }

        /// <summary>
        /// constructor
        /// </summary>
        public AffiliationGroupSetting(string sXml)
            : this()
        {
            Parse(sXml);
        }

        /// <summary>
        /// Set the value by parsing the AffiliationGroupSetting.
        /// </summary>
        public void Parse( string sXml )
		{
			XElement xTarget = XElement.Parse(sXml);
            if (xTarget.Element(@"GroupName") != null)
            {
                GroupName = xTarget.Element(@"GroupName").Value;
            }
			if( xTarget.Element(@"TopologyManagerInfo") != null )
			{
				this.TopologyManagerInfo = new TopologyManagerInfo( xTarget.Element(@"TopologyManagerInfo").ToString() );
			}
            if (xTarget.Element(@"Timeout") != null)
            {
                m_nTimeout = xTarget.Element(@"Timeout").Value.ToInt();
            }
		}


        /// <summary>
        /// Return a AffiliationGroupSetting string.
        /// </summary>
        /// <returns>AffiliationGroupSetting string.</returns>
		public override string ToString()
		{
			return string.Format( cXmlFormat, 
				System.Security.SecurityElement.Escape(m_sGroupName),
				this.TopologyManagerInfo.ToString(),
				this.Timeout );
		}
    }
}
