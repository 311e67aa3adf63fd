/*
 * Picks a primary and a secondary device from a list of targets. The choice is the sum of the
 * bytes of this host's IP addresses modulo the list length, so a given host picks the same entries
 * while its addresses stay the same. The constructor copies the list, and GetPrimaryMFPInfo and
 * GetSecondaryMFPInfo both call the private GetHashCode for that sum. Each method sets the shared
 * StdUtil.ApplicationCode to its own base code. On an exception, a method adds that exception's
 * code before logging and returns null or false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using velteDor.Util;

namespace OmpMonSetCL
{
    public class HashCodeCalc
    {
        private List<string> m_listTargetDevice;

        #region constructors

        public HashCodeCalc(List<string> listTargetDevice)
        {
            try
            {
                StdUtil.ApplicationCode = 6000000;

                // The list is created before the copy, so a null argument leaves it empty. That
                // exception is logged with the 199 code, and both Get methods then return null.
                m_listTargetDevice = new List<string>();

                listTargetDevice.ForEach(delegate(string sTarget)
                {
                    m_listTargetDevice.Add(sTarget);
                });
            }
            catch (ArgumentNullException argEx)
            {
                StdUtil.ApplicationCode += UtilDef.Common_102_ArgumentNullException;
                LogManager.WriteLog("HashCodeCalc", StdUtil.GetAppCodeString(), argEx.Message);
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                LogManager.WriteLog("HashCodeCalc", StdUtil.GetAppCodeString(), ex.Message);
            }
        }

        #endregion constructors

        #region private member methods

        private bool GetHashCode(ref Int32 nHashCode)
        {
            try
            {
                StdUtil.ApplicationCode = 6001000;

                // パソコンのホスト名取得
                string machineName = Dns.GetHostName();
                if (string.IsNullOrEmpty(machineName)) return false;

                // IP アドレスの取得
                IPHostEntry serverInfo = Dns.GetHostByName(machineName);
                if (null == serverInfo || serverInfo.AddressList.Length <= 0) return false;

                nHashCode = 0;

                foreach (IPAddress srv in serverInfo.AddressList)
                {
                    byte[] bytAddress = srv.GetAddressBytes();
                    if (null != bytAddress)
                    {
                        foreach (byte bytValue in bytAddress)
                        {
                            nHashCode += bytValue;
                        }
                    }
                }

                return true;
            }
            catch (SocketException socketEx)
            {
                // A failed DNS lookup is logged with 123 added to this method's code.
                StdUtil.ApplicationCode += 123;
                LogManager.WriteLog("GetHashCode", StdUtil.GetAppCodeString(), socketEx.Message);
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                LogManager.WriteLog("GetHashCode", StdUtil.GetAppCodeString(), ex.Message);
            }
            
            return false;
        }

        #endregion private member methods

        #region public member methods

        public String GetPrimaryMFPInfo()
        {
            try
            {
                StdUtil.ApplicationCode = 6002000;
                if (m_listTargetDevice == null || m_listTargetDevice.Count < 1) return null;

                List<string> listTarget = new List<string>();
                foreach (String s in m_listTargetDevice)
                {
                    listTarget.Add(s);
                }

                if (null != listTarget && listTarget.Count > 0)
                {
                    Int32 nHashCode = 0;
                    if (GetHashCode(ref nHashCode))
                    {
                        // Example: hash 371 with three targets gives index 371 % 3 = 2, which
                        // selects the third entry.
                        Int32 nIndex = nHashCode % listTarget.Count;
                        Trace.WriteLine(String.Format("★★ompMonSetCL:Hash {0}, Index {1}", nHashCode, nIndex));
                        nIndex = Math.Abs(nIndex);

                        if (0 <= nIndex && nIndex < listTarget.Count)
                        {
                            return listTarget[nIndex];
                        }
                    }
                    return null;
                }

                return null;
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                LogManager.WriteLog("GetPrimaryMFPInfo", StdUtil.GetAppCodeString(), ex.Message);
            }

            return null;
        }

        public String GetSecondaryMFPInfo()
        {
            try
            {
                StdUtil.ApplicationCode = 6003000;

                // A secondary needs at least two targets, so a list of one gives null.
                if (null == m_listTargetDevice || m_listTargetDevice.Count <= 1) return null;

                List<string> listTarget = new List<string>();
                foreach (String s in m_listTargetDevice)
                {
                    listTarget.Add(s);
                }

                if (null != listTarget && listTarget.Count > 1)
                {
                    // This call resets StdUtil.ApplicationCode to the primary's code, so an
                    // exception after it is logged under that code.
                    string sPrimary = GetPrimaryMFPInfo();

                    // List.Remove drops only the first equal entry, so a duplicated primary can
                    // come back as the secondary. A null primary removes nothing.
                    listTarget.Remove(sPrimary);

                    Int32 nHashCode = 0;
                    if (GetHashCode(ref nHashCode))
                    {
                        // Continuing the example: with targets A, B and C and hash 371, C is
                        // primary. A and B remain, and 371 % 2 = 1 picks B.
                        Int32 nIndex = nHashCode % listTarget.Count;
                        nIndex = Math.Abs(nIndex);
                        if (0 <= nIndex && nIndex < listTarget.Count)
                        {
                            return listTarget[nIndex];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;
                LogManager.WriteLog("GetSecondaryMFPInfo", StdUtil.GetAppCodeString(), ex.Message);
            }

            return null;
        }

        #endregion public member methods
    }
}
