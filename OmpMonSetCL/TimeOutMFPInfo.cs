/*
 * Pairs a device IP address with the time it timed out, both kept as strings with no parsing or
 * format check.
 */
namespace OmpMonSetCL
{
    public class TimeOutMFPInfo
    {
        #region Private member
        //!	@brief	MFPIPAddress
        private string m_sMFPIPAddress;
        //!	@brief	MFPTimeOutTime
        private string m_sTimeoutTime;
        #endregion

        #region Constructor
        public TimeOutMFPInfo()
        {
            m_sMFPIPAddress = string.Empty;
            m_sTimeoutTime = string.Empty;
        }
        /// <summary>
        /// Values are stored as given, so null or badly formatted text is kept.
        /// </summary>
        public TimeOutMFPInfo(string sMFPIPAddress, string sTimeouttime)
        {
            m_sMFPIPAddress = sMFPIPAddress;
            m_sTimeoutTime = sTimeouttime;
        }
        #endregion

        #region Public property
        public string MFPIPAddress
        {
            get { return m_sMFPIPAddress; }
            set { m_sMFPIPAddress = value; }
        }
        
        public string TimeoutTime
        {
            get { return m_sTimeoutTime; }
            set { m_sTimeoutTime = value; }
        }
        #endregion

        #region Copy
        /// <summary>
        /// The object initializer runs the parameterless constructor first, then overwrites both
        /// empty strings with this instance's values.
        /// </summary>
        public TimeOutMFPInfo Copy()
        {
            return new TimeOutMFPInfo
            {
                MFPIPAddress = MFPIPAddress,
                TimeoutTime = TimeoutTime
            };
        }
        #endregion
    }
}
