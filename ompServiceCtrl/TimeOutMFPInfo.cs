/*
 * Pairs a device IP address string with a timeout time string, both kept as text without parsing.
 * Copy returns an independent holder with the same two values, so later setter calls on one don't
 * affect the other.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;

namespace ompServiceCtrl
{
    /// <summary>
    /// [クラス概要] タイムアウトのMFP情報クラス
    /// </summary> 
    public class TimeOutMFPInfo
    {
        private String m_sMFPIPAddress;
        private String m_sTimeoutTime;

        public TimeOutMFPInfo()
        {
            m_sMFPIPAddress = string.Empty;
            m_sTimeoutTime = string.Empty;
        }

        /// <summary>
        /// Stores both arguments as given, null included; the parameterless constructor uses empty
        /// strings instead.
        /// </summary>
        public TimeOutMFPInfo(String sMFPIPAddress, String sTimeouttime)
        {
            m_sMFPIPAddress = sMFPIPAddress;
            m_sTimeoutTime = sTimeouttime;
        }

        public String MFPIPAddress
        {
            set { m_sMFPIPAddress = value; }
            get { return m_sMFPIPAddress; }
        }

        public String TimeoutTime
        {
            set { m_sTimeoutTime = value; }
            get { return m_sTimeoutTime; }
        }

        public TimeOutMFPInfo Copy()
        {
            TimeOutMFPInfo objCopy = new TimeOutMFPInfo();
            objCopy.MFPIPAddress = this.MFPIPAddress;
            objCopy.TimeoutTime = this.TimeoutTime;
            
            return objCopy;
        }

    }
}
