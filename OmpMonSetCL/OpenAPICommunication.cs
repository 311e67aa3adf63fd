/*
 * Checks that a device answers on TCP port 9100 and then asks its OpenAPI setup service for the
 * domain topology. ValidateIp stores whether the address is IPv6 in a static field that
 * GetTopologyList reads when building the description URL. ValidateIp should therefore run first
 * for the same address, and the flag is shared by every instance. On failure both paths set an
 * application code and log the message, then return false or null.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DradeVio.OpenApi.UbiquitousPrint;
using velteDor.Util;

namespace OmpMonSetCL
{
    public class OpenAPICommunication
    {
        public OpenAPICommunication(
            string sIpAddress,
            string sOpenApiUserName,
            string sOpenApiPassword)
        {
            this.m_sIpAddress = sIpAddress;
            this.m_sOpenApiUserName = sOpenApiUserName;
            this.m_sOpenApiPassword = sOpenApiPassword;
        }

        public static bool ValidateIp(string sIpAddress)
        {
            IPAddress address;
            ManualResetEvent timeoutObject = new ManualResetEvent(false);
            TcpClient tclient = null;

            if (IPAddress.TryParse(sIpAddress, out address))
            {
                try
                {
                    // Base code for this step; on failure the exception offset is added to it
                    // before logging.
                    StdUtil.ApplicationCode = 5001000;

                    tclient = new TcpClient(address.AddressFamily);
                    m_bIsIPv6 = (address.AddressFamily == AddressFamily.InterNetworkV6);
                    // The callback sets the event when the attempt finishes, whether it succeeded
                    // or failed; waiting at most 4000 ms turns a silent host into a timeout.
                    IAsyncResult result = tclient.BeginConnect(address, 9100, new AsyncCallback(ConnectCallback), timeoutObject);
                    if (!timeoutObject.WaitOne(4000))
                    {
                        throw new SocketException();
                    }
                    // A refused connection signals the event too, so it is EndConnect that
                    // rethrows that failure into the catch below.
                    tclient.EndConnect(result);
                    return true;
                }
                catch (Exception exception)
                {
                    StdUtil.ApplicationCode += UtilDef.Common_199_Exception;

                    LogManager.WriteLog("ValidateIp", StdUtil.GetAppCodeString(), exception.Message);
                }
                finally
                {
                    if (tclient != null)
                    {
                        tclient.Close();
                        tclient = null;
                    }
                    // A connect still pending after the timeout signals the event later, so the
                    // event is closed only once it has been signalled.
                    if (timeoutObject.WaitOne(0))
                    {
                        timeoutObject.Close();
                    }
                }
            }
            // Reached for an unparsable address or for any failed or timed-out connect.
            return false;
        }

        static private void ConnectCallback(IAsyncResult result)
        {
            ((ManualResetEvent)result.AsyncState).Set();
        }

        public TopologyListList GetTopologyList()
        {
            TopologyListList list = new TopologyListList();
            // This call is outside the try, so a failed description fetch leaves this method as
            // NotSupportedException instead of returning null.
            ExtendDeviceDescription extended = new DeviceDescriptionClient().GetDeviceDescription(m_sIpAddress, m_bIsIPv6);
            if (extended != null)
            {
                this.m_objSetup = new SetupClient(this.m_sIpAddress, extended.OpenAPIPort, extended.UseSSL);
            }
            else
            {
                return null;
            }
            // Version and credentials must be in place before GetDomainInfo, the only remote call
            // made through the setup client here.
            this.m_objSetup.FunctionVersion.Major = 3;
            this.m_objSetup.FunctionVersion.Minor = 5;
            this.m_objSetup.OpenApiUserName = this.m_sOpenApiUserName;
            this.m_objSetup.OpenApiPassword = this.m_sOpenApiPassword;

            try
            {
                StdUtil.ApplicationCode = 5002000;

                list = this.m_objSetup.GetDomainInfo();
            }
            catch (Exception exception)
            {
                StdUtil.ApplicationCode += UtilDef.Common_199_Exception;

                LogManager.WriteLog("GetTopologyList", StdUtil.GetAppCodeString(), exception.Message);
                //エラー時は null を返す
                return null;

            }
            return list;
        }

        private string m_sIpAddress = string.Empty;
        private string m_sOpenApiUserName = string.Empty;
        private string m_sOpenApiPassword = string.Empty;
        private SetupClient m_objSetup;
        /// <summary>
        /// Written by ValidateIp and read by GetTopologyList; because it is static, the last
        /// validated address decides the bracketing for all instances.
        /// </summary>
        static bool m_bIsIPv6;
    }
}
