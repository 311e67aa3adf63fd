/*
 * Fetches a device's description document over HTTP and turns it into an ExtendDeviceDescription.
 * A nested WebClient subclass applies a configurable timeout to each request it creates. The outer
 * client uses that subclass with a 5000 ms timeout, a fixed user-agent and the default proxy. It
 * builds the URL from the address, parses the reply as XML, wraps it under a root element when
 * needed, and reports any failure as NotSupportedException.
 */
using System;
using System.Net;
using System.Xml.Linq;

namespace OmpMonSetCL
{
    public class DeviceDescriptionClient
    {
        #region Public
        public class ExtendedWebClient : WebClient
        {
            /// <summary>
            /// Timeout in milliseconds copied onto each WebRequest; 100000 unless changed.
            /// </summary>
            private int m_Timeout;

            /// <exception cref="OutOfMemoryException">メモリが不足しています。</exception>
            public ExtendedWebClient()
            {
                m_Timeout = 100000;
            }

            /// <exception cref="ArgumentNullException">
            /// <para><paramref name="address" /> は null です。</para>
            /// </exception>
            /// <exception cref="NotSupportedException">要求された URI が指定のプロトコルのどれにも一致しませんでした。-または-要求された URI にプロキシがありません。</exception>
            /// <exception cref="OutOfMemoryException">メモリが不足しています。</exception>
            /// <exception cref="UriFormatException">指定された文字列は URI に変換できませんでした。</exception>
            protected override WebRequest GetWebRequest(Uri address)
            {
                // WebClient calls this hook for each download, which is what makes the Timeout
                // property take effect.
                WebRequest wr = base.GetWebRequest(address);
                wr.Timeout = m_Timeout;
                return wr;
            }

            public int Timeout
            {
                get
                {
                    return m_Timeout;
                }
                set
                {
                    m_Timeout = value;
                }
            }
        }

        public DeviceDescriptionClient()
        {
            m_Client = new ExtendedWebClient();
            m_Client.Proxy = WebRequest.DefaultWebProxy;
            m_Client.Headers.Add("user-agent", m_UserAgent);
            m_Client.Timeout = 5000;
        }

        public ExtendDeviceDescription GetDeviceDescription(String address, Boolean bIsIPv6)
        {
            try
            {
                if (bIsIPv6)
                {
                    address = String.Format("[{0}]", address);
                }
                String sResponse = m_Client.DownloadString(String.Format(m_UrlString, address));
                XElement xml = XElement.Parse(sResponse);
                // ExtendDeviceDescription looks for Configuration among the root's children, so a
                // reply whose top element is not root is wrapped in one to keep that lookup one
                // level down.
                if (xml.Name.LocalName != "root")
                {
                    var XEl_root = new XElement("root");
                    XEl_root.Add(xml);
                    xml = XEl_root;
                }
                return new ExtendDeviceDescription(xml);
            }
            catch
            {
                // Network, XML and field-parsing errors all end up here, so callers see only this
                // exception and not the original cause.
                throw new NotSupportedException();
            }
        }

        public Int32 Timeout
        {
            get
            {
                return m_Client.Timeout;
            }
            set
            {
                m_Client.Timeout = value;
            }
        }

        #endregion

        #region Private

        private const String m_UrlString = "http://{0}/OpenAPI/DeviceDescription/";
        private const String m_UserAgent = "OpenAPI SDK/2.x";

        private ExtendedWebClient m_Client;
        
        #endregion
    }
}
