using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace ompTalralinWrapper.Util
{
    /// <summary>
    /// Hash value counting class of this machine.
    /// Performs selection of MFP.
    /// </summary>
    public class HashCodeCalc
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="listTargetDevice">Target Devices(ip Address o machine name). </param>
        public HashCodeCalc(List<String> listTargetDevice)
        {
            try
            {
                //////////////////////////////////////
                //List copy.
                m_listTargetDevice = new List<string>();
                foreach (String strTarget in listTargetDevice)
                {
                    m_listTargetDevice.Add(strTarget);
                }
            }
            catch (ArgumentNullException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Get the hashcode value of the host domain name.
        /// </summary>
        /// <param name="nHashCode">Hash value.</param>
        /// <returns>[true]/[false]</returns>
        private Boolean GetHashCode(ref Int32 nHashCode)
        {
            try
            {
                String strHost = Dns.GetHostName();
                if (String.IsNullOrEmpty(strHost)) // check hostname or not
                {
                    return false;
                }

                IPHostEntry hostInfo = Dns.GetHostByName(strHost);
                if ((hostInfo == null) || (hostInfo.AddressList.Length <= 0)) //cheeck hostinfo
                {
                    return false;
                }

                nHashCode = 0;
                Byte[] bytAddress;
                foreach (IPAddress ipaddr in hostInfo.AddressList)
                {
                    bytAddress = ipaddr.GetAddressBytes(); //get Ip Address List
                    if (bytAddress != null)
                    {   // counting hash code
                        foreach (Byte bytValue in bytAddress)
                        {
                            nHashCode += bytValue;
                        }
                    }
                }
                return true;
            }
            catch (SocketException)
            {
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Get MFP infomation that this machine should be primary choice.
        /// </summary>
        /// <returns>Result (null : Failure ,Except null :success)</returns>
        public String GetPrimaryMFPInfo()
        {
            try
            {
                if (m_listTargetDevice == null || m_listTargetDevice.Count < 1) // check for Target device list.
                {
                    return null;
                }

                List<String> listMFPInfo = new List<String>();
                foreach (String strClient in m_listTargetDevice)
                {
                    listMFPInfo.Add(strClient);
                }

                Int32 nHashCode = 0;
                if (listMFPInfo != null && listMFPInfo.Count > 0)
                {
                    nHashCode = 0;

                    if (GetHashCode(ref nHashCode) == false) // Calling the method of "GetHashCode" for the calculation of "hashCodePcClient".
                    {
                        //Could not get hashcode
                        return null;
                    }

                    Int32 nIndex = nHashCode % listMFPInfo.Count; // Remainder of division to the number of devices as the "hashCodePcClient"
                    nIndex = System.Math.Abs(nIndex); // If a negative value, convert to absolute value

                    if (nIndex >= 0 && nIndex < listMFPInfo.Count) // Confirm that the index is within range
                    {
                        return listMFPInfo[nIndex]; // Recognize as the primary printer to target the device to the relative position of the list to "hashCodePcClient" Return
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Get MFP infomation that this machine should be secondary choice.
        /// </summary>
        /// <returns>Result (null : Failure ,Except null :success)</returns>
        public String GetSecondaryMFPInfo()
        {
            try
            {
                // If the device 1 unit clients is 1 unit, he (it is considered being the primary printer) can not select to secondary printer should return it to
                if (m_listTargetDevice == null || m_listTargetDevice.Count <= 1) // check for Target device list.
                {
                    return null;
                }

                List<String> listMFPInfo = new List<String>();
                foreach (String strClient in m_listTargetDevice)
                {
                    listMFPInfo.Add(strClient);
                }

                if (listMFPInfo != null && listMFPInfo.Count > 1)
                {
                    String strPrinter = GetPrimaryMFPInfo(); // Get printer name that should be primary
                    listMFPInfo.Remove(strPrinter); // Remove printer name that should be primary

                    Int32 nHashCode = 0;
                    if (GetHashCode(ref nHashCode) == false) // Calling the method of "GetHashCode" for the calculation of "hashCodePcClient".
                    {
                        return null;
                    }
                    Int32 nIndex = nHashCode % listMFPInfo.Count;	// Remainder of division to the number of devices as the "hashCodePcClient"
                    nIndex = System.Math.Abs(nIndex); // If a negative value, convert to absolute value

                    //Or more specified secondary printer can be selected more than one.
                    if (nIndex >= 0 && nIndex < listMFPInfo.Count)	// Confirm that the index is within range
                    {
                        return listMFPInfo[nIndex]; //Resulting print device is recognized to the relative position of the list as "hashCodePcClient". Return
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        private List<String> m_listTargetDevice;// Target devices.

    }
}
