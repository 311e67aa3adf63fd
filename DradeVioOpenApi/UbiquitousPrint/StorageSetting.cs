using System.Xml.Linq;
using System.Linq;

namespace DradeVio.OpenApi.UbiquitousPrint
{   
    /// <summary>
    /// Define the time that the output target file remains in the Pull Print storage.
    /// </summary>
    public enum DeleteSlackType
    {
        /// <summary>
        /// Never delete print file.
        /// </summary>
        Never = 0,
        /// <summary>
        /// Minium time to delete print file.
        /// </summary>
        MinTime = 5,
        /// <summary>
        /// Maximum time to delete print file(minutes).
        /// </summary>
        MaxTime = 720,
        /// <summary>
        /// 24 hours(minutes).
        /// </summary>
        OneDay = 1440,
        /// <summary>
        /// 24 * 2hours(minutes).
        /// </summary>
        TwoDay = 2880,
        /// <summary>
        /// 24 * 3hours(minutes).
        /// </summary>
        ThreeDay = 4320,
        /// <summary>
        /// 24 * 7hours(minutes).
        /// </summary>
        SevenDay = 10080,
        /// <summary>
        /// 24 * 30hours(minutes).
        /// </summary>
        ThirtyDay = 43200
    }

    /// <summary>
    /// Pull Print storage setting class.
    /// </summary>
    public class StorageSetting
    {
        private const string cXmlFormat = "<StorageSetting><Enable>{0}</Enable>{1}{2}{3}</StorageSetting>";
        private bool _Enabled;
        private int _DeleteSlack;
        private bool _DeleteAfterPrint;
        private int _ResponseTimeout;

        /// <summary>
        /// Initialize StorageSetting.
        /// </summary>
        public StorageSetting()
        {
            _ResponseTimeout = 60;
        }

        /// <summary>
        /// Initialize StorageSetting
        /// </summary>
        /// <param name="xml">StorageSetting XML document.</param>
        public StorageSetting( string xml )
            : this()
        {
            Parse( xml );
        }

        /// <summary>
        /// Get and Set the active condition of pull print printing setting.
        /// </summary>
        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }

        /// <summary>
        /// Get and Set the time that the output target file remains in the Pull Print storage.
        /// </summary>
        public int DeleteSlack
        {
            get {return _DeleteSlack;}
            set {_DeleteSlack = value;}
        }

        /// <summary>
        /// Get and Set the setting whether to delete the output target file after printing from the Pull Print storage.
        /// </summary>
        public bool DeleteAfterPrint
        {
            get {return _DeleteAfterPrint;}
            set {_DeleteAfterPrint = value;}
        }

        /// <summary>
        /// Get and Set the communication timeout time with a client.
        /// </summary>
        public int IppRequestTimeout
        {
            get { return _ResponseTimeout; }
            set { _ResponseTimeout = value; }
        }

        /// <summary>
        /// Get XML string
        /// </summary>
        /// <returns>StorageSetting XML document.</returns>
        public override string ToString()
        {
            return string.Format( cXmlFormat, 
                ( _Enabled ? 2 : 1 ),
                ( _Enabled ? string.Format( @"<{0}>{1}</{0}>", @"DeletionPeriod", _DeleteSlack ) : string.Empty ),
                ( _Enabled ? string.Format( @"<{0}>{1}</{0}>", @"DeleteAfterPrint", _DeleteAfterPrint ? 1 : 2 ) : string.Empty ),
                ( _Enabled ? string.Format( @"<{0}>{1}</{0}>", @"IPPTimeout", _ResponseTimeout ) : string.Empty ) );
        }

        /// <summary>
        /// Parse StorageSetting XML document.
        /// </summary>
        /// <param name="xml">StorageSetting XML document.</param>
        public void Parse( string xml )
        {
            XElement root = XElement.Parse( xml );
            _Enabled = root.Element( @"Enable" ).Value == @"2";
            if ( root.Element( @"DeletionPeriod" ) != null )
            {
                _DeleteSlack = root.Element( @"DeletionPeriod" ).Value.ToInt();
            }
            if ( root.Element( @"DeleteAfterPrint" ) != null )
            {
                _DeleteAfterPrint = root.Element( @"DeleteAfterPrint" ).Value == @"1";
            }
            if ( root.Element( @"IPPTimeout" ) != null )
            {
                _ResponseTimeout = root.Element( @"IPPTimeout" ).Value.ToInt();
            }
        }
    }
}
