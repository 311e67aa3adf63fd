/*
 * Pairs a device identifier string with a port number; the default constructor leaves the string
 * empty and the port at zero.
 */
using System;

namespace ompServiceCtrl
{
    public class ConnectionInfo
    {
        private int m_nPortNumber;                                
        private string m_sConnectionMFP = String.Empty;         

        public ConnectionInfo()
        { }

        /// <summary>
        /// Stores both values as given, with no range check on the port and no null check on the
        /// string.
        /// </summary>
        public ConnectionInfo(string sConnectionMFP
            , int nPortNumber)
        {
            m_sConnectionMFP = sConnectionMFP;
            m_nPortNumber = nPortNumber;
        }

        public string ConnectionMFP
        {
            get { return m_sConnectionMFP; }
            set { m_sConnectionMFP = value; }
        }

        public int PortNumber
        {
            get { return m_nPortNumber; }
            set { m_nPortNumber = value; }
        }
    }
}
