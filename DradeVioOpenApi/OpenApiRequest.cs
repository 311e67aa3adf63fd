/*
 * Sends one OpenAPI SOAP message over HTTP or HTTPS to a configured host and port and turns the
 * reply into an OpenApiMessage. Request first stamps this object's version, credentials and
 * application ID onto the message, posts its UTF-8 text, and then picks a plain or multipart
 * response parser from the response content type. An HTTP 500 reply is read as a SOAP fault and
 * thrown as OpenApiFaultException. A keep-alive failure is retried once on a new request without
 * keep-alive, and other web errors are rethrown. The constructor installs this class's certificate
 * check as the process-wide ServicePointManager callback.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Security;
using System.Net.Mime;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;

namespace DradeVio.OpenApi
{
    /// <summary>
    /// OpenAPI request configuration class.
    /// </summary>
    internal class OpenApiRequest
    {
        /// <summary>
        /// Tab-separated trace line with a fixed prefix, the application ID and the message text.
        /// It is written for each outgoing message and each parsed reply.
        /// </summary>
        private const string c_MessageLog = "KMOAP\tMSG\t{0}\t{1}";
        private string m_Address;
        private int m_Port;
        private bool m_UseSSL;
        private int m_RequestTimeout;
        private bool m_KeepAlive;
        private IWebProxy m_WebProxy;

        private string m_OpenApiUserName;
        private string m_OpenApiPassword;
        private int m_OpenApiApplicationId;
        /// <summary>
        /// Written onto every outgoing message by Request, together with the user name, password
        /// and application ID below.
        /// </summary>
        private Version m_OpenApiVersion;

        /// <summary>
        /// Initialize OpenApiRequest.
        /// </summary>
        /// <param name="address">Destination-Host Address.</param>
        /// <param name="port">Destination-Host port number.</param>
        /// <param name="useSsl">Destination-Host is SSL support.</param>
        public OpenApiRequest( string address, int port, bool useSsl )
            : this(address, port, useSsl, string.Empty, string.Empty, new Version(101, 0))
        {

        }

        /// <summary>
        /// Initialize OpenApiRequest
        /// </summary>
        /// <param name="address">Destination-Host Address.</param>
        /// <param name="port">Destination-Host port number.</param>
        /// <param name="useSsl">Destination-Host is SSL support.</param>
        /// <param name="openApiUserName">AdministratorID</param>
        /// <param name="openApiPassword">AdministratorPW</param>
        /// <param name="openApiVersion">OpenAPI version</param>
        public OpenApiRequest( string address, int port, bool useSsl, string openApiUserName, string openApiPassword, Version openApiVersion )
        {
            // The application ID is not taken by any constructor and stays 0 until the
            // OpenApiApplicationId setter is used.
            m_Address = address;
            m_Port = port;
            m_UseSSL = useSsl;

            m_OpenApiUserName = openApiUserName;
            m_OpenApiPassword = openApiPassword;
            m_OpenApiVersion = openApiVersion;

            // define RemoteCertificateValidationCallback
            ServicePointManager.ServerCertificateValidationCallback = RemoteCertificateValidationCallback;

            // HttpWebRequest.Timeout is in milliseconds, so the default waits 20 seconds for a
            // response.
            m_RequestTimeout = 20000;
            m_KeepAlive = true;
        }

        /// <summary>
        /// Virtual method definition of RemoteCertificateValidationCallback. 
        /// </summary>
        protected virtual bool RemoteCertificateValidationCallback( object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors )
        {
            // Accepts a server certificate only when SslPolicyErrors.None is reported. Because the
            // constructor assigns it to the static ServicePointManager callback, the most recently
            // constructed instance decides for all HTTPS requests in the process, and derived
            // classes can override the check.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Address of Destination-Host. 
        /// </summary>
        public string Address
        {
            get { return m_Address; }
            set { m_Address = value; }
        }

        /// <summary>
        /// Port number of Destination-Host.
        /// </summary>
        public int Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }

        /// <summary>
        /// SSL support of Destination-Host.
        /// </summary>
        public bool UseSsl
        {
            get { return m_UseSSL; }
            set { m_UseSSL = value; }
        }

        /// <summary>
        /// Time-out for response of request.
        /// </summary>
        public int RequestTimeout
        {
            get { return m_RequestTimeout; }
            set { m_RequestTimeout = value; }
        }

        /// <summary>
        /// Connection setting.
        /// </summary>
        public bool KeepAlive
        {
            get { return m_KeepAlive; }
            set { m_KeepAlive = value; }
        }

        /// <summary>
        /// Proxy setting.
        /// </summary>
        public IWebProxy WebProxy
        {
            set { m_WebProxy = value; }
            get { return m_WebProxy; }
        }        
        
        /// <summary>
        /// Get and Set the OpenAPIVersion.
        /// </summary>
        public Version OpenApiVersion
        {
            get { return m_OpenApiVersion; }
            set { m_OpenApiVersion = value; }
        }

        /// <summary>
        /// Get and Set the Administrator ID.
        /// </summary>
        public string OpenApiUserName
        {
            get { return m_OpenApiUserName; }
            set { m_OpenApiUserName = value; }
        }

        /// <summary>
        /// Get and Set the Administrator Password.
        /// </summary>
        public string OpenApiPassword
        {
            get { return m_OpenApiPassword; }
            set { m_OpenApiPassword = value; }
        }

        /// <summary>
        /// Get and Set the Application-ID.
        /// </summary>
        public int OpenApiApplicationId
        {
            get { return m_OpenApiApplicationId; }
            set { m_OpenApiApplicationId = value; }
        }

        /// <summary>
        /// Post a SOAP request message.
        /// </summary>
        /// <param name="message">SOAP message.</param>
        /// <returns>SOAP Response message.</returns>
        public OpenApiMessage Request( OpenApiMessage message )
        {
            // The outgoing text is traced before the address is built or any header is set.
            Trace.WriteLine( string.Format( c_MessageLog, m_OpenApiApplicationId, message.Text ) );

            // The scheme is https when UseSsl is set and http otherwise, followed by the address,
            // the port and the fixed path "/OpenAPI".
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(
                string.Format( "http{0}://{1}:{2}/OpenAPI", m_UseSSL ? "s" : "", m_Address, m_Port ) );

            // The SOAPAction header is the service namespace URI followed by "#" and message.Name,
            // wrapped in double quotes.
            request.Headers.Set( "SOAPAction", string.Format( @"""http://www.dradevio.com/service/ExtOpenAPI#{0}""", message.Name ) );
            request.Method = "POST";
            request.ContentType = message.ContentType;
            // Messages with attachments also get a MIME-Version header, along with the message's
            // own content type.
            if ( message.HasAttachment )
            {
                request.Headers.Set( "MIME-Version", "1.0" );
            }

            // Copied from this object on each call, so changing these properties affects only
            // later requests.
            request.KeepAlive = m_KeepAlive;
            request.Timeout = m_RequestTimeout;
            request.Proxy = m_WebProxy;

            // These values overwrite whatever the caller set on the message, and they must be
            // assigned before serialization so that the posted text contains them.
            message.Version = m_OpenApiVersion;
            message.UserName = m_OpenApiUserName;
            message.Password = m_OpenApiPassword;
            message.OpenApiApplicationId = m_OpenApiApplicationId;

            byte[] writeBuffer = Encoding.UTF8.GetBytes( message.GetSoapMessageString() );
            // The length is the UTF-8 byte count, not the character count, so text with non-ASCII
            // characters declares more bytes than it has characters.
            request.ContentLength = writeBuffer.Length;
            using ( Stream stream = request.GetRequestStream() )
            {
                stream.Write( writeBuffer, 0, writeBuffer.Length );
            }

            try
            {
                // Both the response and the reader are disposed when the block ends, after the
                // body has been read into the new message.
                using ( HttpWebResponse response = (HttpWebResponse)request.GetResponse() )
                using ( StreamReader reader = new StreamReader( response.GetResponseStream() ) )
                {
                    string contentType = response.ContentType;
                    int startIndex;
                    // Everything from the first occurrence of "start" onward is cut off before
                    // parsing. For example, a content type ending in "; start=..." keeps only the
                    // part before "start". The match is a plain substring search, not a
                    // parameter-name check.
                    if ( ( startIndex = contentType.IndexOf("start") ) >= 0 )
                        contentType = contentType.Substring(0,startIndex);

                    ContentType resContentType = new ContentType( contentType );
                    OpenApiMessage res;
                    // A boundary parameter marks a multipart reply, which is passed to the
                    // constructor that splits on that boundary. Without one, the whole body is
                    // parsed as a single message.
                    if ( string.IsNullOrEmpty( resContentType.Boundary ) )
                    {
                        res = new OpenApiMessage( reader.ReadToEnd() );
                    }
                    else
                    {
                        res = new OpenApiMessage( reader.ReadToEnd(), resContentType.Boundary );
                    }
                    Trace.WriteLine( string.Format( c_MessageLog, m_OpenApiApplicationId, res.Text ) );
                    return res;
                }
            }
            catch ( WebException ex )
            {
                // Only two statuses are handled here; every other WebException status goes to the
                // default case and is rethrown.
                switch ( ex.Status )
                {
                case WebExceptionStatus.ProtocolError:
                    HttpWebResponse fres = (HttpWebResponse)ex.Response;
                    // Only HTTP 500 is read as a SOAP fault body. Any other protocol error status
                    // is rethrown without reading the body.
                    if ( fres.StatusCode != HttpStatusCode.InternalServerError )
                        throw ex;
                    
                    // The using disposes the same response object that fres refers to, and the
                    // fault body is read from its stream.
                    using ( HttpWebResponse response = (HttpWebResponse)ex.Response )
                    using ( StreamReader reader = new StreamReader( fres.GetResponseStream() ) )
                    {
                        // The fault text is traced and then wrapped together with the original
                        // WebException, so callers can reach both the HTTP error and the parsed
                        // fault.
                        FaultMessage res = new FaultMessage( reader.ReadToEnd() );
                        Trace.WriteLine( string.Format( c_MessageLog, m_OpenApiApplicationId, res.Text ) );
                        throw new OpenApiFaultException( ex, res );
                    }
                case WebExceptionStatus.KeepAliveFailure:
                    // retry at once, with a new request: the failed one was already sent
                    request = (HttpWebRequest)HttpWebRequest.Create( request.RequestUri );
                    // The headers, method and content type are rebuilt exactly as for the first
                    // attempt, because a new HttpWebRequest starts with none of them.
                    request.Headers.Set( "SOAPAction", string.Format( @"""http://www.dradevio.com/service/ExtOpenAPI#{0}""", message.Name ) );
                    request.Method = "POST";
                    request.ContentType = message.ContentType;
                    if ( message.HasAttachment )
                    {
                        request.Headers.Set( "MIME-Version", "1.0" );
                    }
                    // Keep-alive is turned off for the retry whatever the KeepAlive setting is.
                    // The retry happens only once.
                    request.KeepAlive = false;
                    request.Timeout = m_RequestTimeout;
                    request.Proxy = m_WebProxy;
                    // The bytes serialized for the first attempt are sent again, so the message is
                    // not stamped or serialized a second time.
                    request.ContentLength = writeBuffer.Length;
                    using ( Stream stream = request.GetRequestStream() )
                    {
                        stream.Write( writeBuffer, 0, writeBuffer.Length );
                    }
                    // This response is handled the same way as a first-attempt response. A
                    // WebException from the retry is not caught here, so a 500 on the retry
                    // reaches the caller as a WebException rather than an OpenApiFaultException.
                    using ( HttpWebResponse response = (HttpWebResponse)request.GetResponse() )
                    using ( StreamReader reader = new StreamReader( response.GetResponseStream() ) )
                    {
                        string contentType = response.ContentType;
                        int startIndex;
                        if ( ( startIndex = contentType.IndexOf("start") ) >= 0 )
                            contentType = contentType.Substring(0,startIndex);

                        ContentType resContentType = new ContentType( contentType );
                        OpenApiMessage res;
                        if ( string.IsNullOrEmpty( resContentType.Boundary ) )
                        {
                            res = new OpenApiMessage( reader.ReadToEnd() );
                        }
                        else
                        {
                            res = new OpenApiMessage( reader.ReadToEnd(), resContentType.Boundary );
                        }
                        Trace.WriteLine( string.Format( c_MessageLog, m_OpenApiApplicationId, res.Text ) );
                        return res;
                    }
                default:
                    // Statuses other than ProtocolError and KeepAliveFailure, such as timeouts or
                    // failed connections, propagate to the caller.
                    throw ex;
                }
            }
        }
    }
}
