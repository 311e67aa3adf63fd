/*
 * MFP device stand-in: a small server playing one OpenAPI device (an MFP) on a loopback address,
 * for tests and examples. It is not the device's software. Start it as
 *   mono DeviceStandIn.exe <address> <data file> <jobs folder>
 * It keeps the device's state in memory, starting from the data file (see device.xml), and answers
 * from it:
 *   <address>:80     GET /OpenAPI/DeviceDescription/ (product name, OpenAPI port and SSL flag)
 *   <address>:50001  POST /OpenAPI, the SOAP requests of the setup client: login (admin password,
 *                    AuthKey, device lock), logout, device settings of types 13 and 19, remote setup
 *                    (HttpSetting flags), reboot and the topology. A refused request gets a Nack; a
 *                    request the device cannot serve (unknown name or function version, unreadable
 *                    body) gets a SOAP fault with HTTP 500.
 *   <address>:9100   raw print port: the bytes of each connection are stored as one file in the
 *                    jobs folder (connections that send nothing store nothing).
 * It prints "ready" once all listeners are up and exits when its standard input closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace DeviceStandIn
{
    class Program
    {
        const int c_OpenApiPort = 50001;
        const string c_EnvNs = "http://schemas.xmlsoap.org/soap/envelope/";
        const string c_Envelope = "<SOAP-ENV:Envelope xmlns:SOAP-ENV=\"" + c_EnvNs + "\"><SOAP-ENV:Header>{0}</SOAP-ENV:Header><SOAP-ENV:Body>{1}</SOAP-ENV:Body></SOAP-ENV:Envelope>";
        const string c_Header = "<me:AppResHeader xmlns:me=\"http://www.dradevio.com/Header/ExtOpenAPI\"><ApplicationID>0</ApplicationID><Version><Major>{0}</Major><Minor>{1}</Minor></Version></me:AppResHeader>";
        const string c_Body = "<m:{0} xmlns:m=\"http://www.dradevio.com/service/ExtOpenAPI\">{1}{2}</m:{0}>";
        const string c_Ack = "<Result><ResultInfo>1</ResultInfo></Result>";
        const string c_Nack = "<Result><ResultInfo>2</ResultInfo><ErrorInfo><Code>{0}</Code><Description>{1}</Description></ErrorInfo></Result>";
        const string c_Fault = "<SOAP-ENV:Fault><faultcode>SOAP-ENV:Server</faultcode><faultstring>Server Error</faultstring><detail><Result><ResultInfo>Nack</ResultInfo><FaultRequest>{0}</FaultRequest><ErrorDetails>GeneralUnknownRequest</ErrorDetails><ErrorDescription>{1}</ErrorDescription></Result></detail></SOAP-ENV:Fault>";
        const string c_Description = "<root><Configuration><DeviceConfiguration><ProductName>{0}</ProductName></DeviceConfiguration><OpenApiConfiguration><PortNo>{1}</PortNo><Ssl>false</Ssl></OpenApiConfiguration></Configuration></root>";

        /// <summary>The Setup function version this device serves.</summary>
        static readonly Version s_SetupVersion = new Version(3, 5);

        static XElement s_Device;
        static readonly HashSet<string> s_AuthKeys = new HashSet<string>();
        static string s_LockedBy;
        static string s_JobsFolder;
        static int s_JobCount;

        static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: mono DeviceStandIn.exe <address> <data file> <jobs folder>");
                return 2;
            }
            IPAddress address = IPAddress.Parse(args[0]);
            s_Device = XElement.Load(args[1]);
            s_JobsFolder = args[2];
            Directory.CreateDirectory(s_JobsFolder);

            HttpListener http = new HttpListener();
            http.Prefixes.Add(string.Format("http://{0}:80/", address));
            http.Prefixes.Add(string.Format("http://{0}:{1}/", address, c_OpenApiPort));
            http.Start();
            TcpListener raw = new TcpListener(address, 9100);
            raw.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            raw.Start();
            Start(() => ServeHttp(http));
            Start(() => ServeRaw(raw));

            Console.WriteLine("ready");
            Console.Out.Flush();
            while (Console.In.ReadLine() != null)
            {
            }
            return 0;
        }

        static void Start(ThreadStart work)
        {
            new Thread(work) { IsBackground = true }.Start();
        }

        static void ServeRaw(TcpListener listener)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                int number = Interlocked.Increment(ref s_JobCount);
                Start(() => StoreJob(client, number));
            }
        }

        static void StoreJob(TcpClient client, int number)
        {
            using (client)
            using (MemoryStream job = new MemoryStream())
            {
                client.GetStream().CopyTo(job);
                if (job.Length == 0)
                {
                    return;
                }
                // Written beside and then renamed, so a reader never sees a job half stored.
                string name = Path.Combine(s_JobsFolder, string.Format("job{0:D4}-{1:yyyyMMddHHmmssfff}.prn", number, DateTime.Now));
                File.WriteAllBytes(name + ".part", job.ToArray());
                File.Move(name + ".part", name);
            }
        }

        static void ServeHttp(HttpListener listener)
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                int status = 200;
                string text;
                if (context.Request.Url.Port == 80 && context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath == "/OpenAPI/DeviceDescription/")
                {
                    text = string.Format(c_Description, Escape(s_Device.Element("ProductName").Value), c_OpenApiPort);
                }
                else if (context.Request.Url.Port == c_OpenApiPort && context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == "/OpenAPI")
                {
                    string request;
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        request = reader.ReadToEnd();
                    }
                    lock (s_Device)
                    {
                        text = Answer(request, ref status);
                    }
                }
                else
                {
                    status = 404;
                    text = string.Empty;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Answers one SOAP request: an envelope with the response body, or a fault with status 500.
        /// </summary>
        static string Answer(string request, ref int status)
        {
            string name = "UnknownRequest";
            try
            {
                XElement envelope = XElement.Parse(request);
                XElement body = envelope.Element(XName.Get("Body", c_EnvNs)).Elements().First();
                name = body.Name.LocalName;
                XElement function = body.Element("FunctionVersion");
                Version version = new Version((int)function.Element("Major"), (int)function.Element("Minor"));
                if ((int)function.Element("ApplicationType") != 6 || version > s_SetupVersion)
                {
                    throw new NotSupportedException("Function version " + version + " is not served.");
                }
                string result = Handle(name, body);
                XElement header = envelope.Descendants("Version").FirstOrDefault();
                return string.Format(c_Envelope,
                    string.Format(c_Header, header == null ? "101" : header.Element("Major").Value, header == null ? "0" : header.Element("Minor").Value),
                    string.Format(c_Body, name.Replace("AppReq", "AppRes"), function.ToString(SaveOptions.DisableFormatting), result));
            }
            catch (Exception ex)
            {
                status = 500;
                return string.Format(c_Envelope, string.Empty, string.Format(c_Fault, Escape(name), Escape(ex.Message)));
            }
        }

        /// <summary>
        /// Carries out one request on the device's state; returns the Result and the answer's elements.
        /// </summary>
        static string Handle(string name, XElement body)
        {
            string authKey = (string)body.Elements("OperatorInfo").Elements("AuthKey").FirstOrDefault();
            switch (name)
            {
                case "AppReqExtGetTopologySetting":
                    return c_Ack + Text(s_Device.Element("TopologyListList"));

                case "AppReqExtLogin":
                    if ((string)body.Element("OperatorInfo").Element("UserPassword") != s_Device.Element("AdminPassword").Value)
                    {
                        return Nack("1", "The administrator password is wrong.");
                    }
                    bool deviceLock = (string)body.Element("DeviceLock") == "1";
                    if (deviceLock && s_LockedBy != null)
                    {
                        return Nack("2", "The device is locked by another user.");
                    }
                    authKey = Guid.NewGuid().ToString("N");
                    s_AuthKeys.Add(authKey);
                    s_LockedBy = deviceLock ? authKey : s_LockedBy;
                    return c_Ack + "<OperatorInfo><AuthKey>" + authKey + "</AuthKey></OperatorInfo>";
            }

            if (authKey == null || !s_AuthKeys.Contains(authKey))
            {
                return Nack("3", "The AuthKey is not valid.");
            }
            if ((name.StartsWith("AppReqExtSet") || name == "AppReqExtRebootRemoteSetup") && s_LockedBy != authKey)
            {
                return Nack("4", "The device is not locked by this user.");
            }
            switch (name)
            {
                case "AppReqExtLogout":
                    s_AuthKeys.Remove(authKey);
                    s_LockedBy = s_LockedBy == authKey ? null : s_LockedBy;
                    return c_Ack;

                case "AppReqExtGetRemoteSetup":
                    return c_Ack + Text(s_Device.Element("HttpSetting"));

                case "AppReqExtSetRemoteSetup":
                    foreach (XElement setting in body.Elements().Where(e => e.Name != "FunctionVersion" && e.Name != "OperatorInfo"))
                    {
                        Merge(s_Device, setting);
                    }
                    return c_Ack;

                case "AppReqExtGetDeviceSetting":
                    switch ((string)body.Element("SettingType"))
                    {
                        case "13":
                            return c_Ack + Text(s_Device.Element("UbiquitousPrintSetting"));
                        case "19":
                            return c_Ack + "<UbiquitousTopologyListSetting>" + Text(s_Device.Element("TopologyListList")) + "</UbiquitousTopologyListSetting>";
                    }
                    return Nack("5", "The setting type is not supported.");

                case "AppReqExtSetDeviceSetting":
                    if (s_Device.Element("HttpSetting").Descendants("Enable").Any(e => e.Value != "2"))
                    {
                        return Nack("6", "HTTP and HTTP-IPP must be on.");
                    }
                    XElement value = null;
                    switch ((string)body.Element("SettingType"))
                    {
                        case "13":
                            value = body.Element("UbiquitousPrintSetting");
                            break;
                        case "19":
                            value = body.Elements("UbiquitousTopologyListSetting").Elements("TopologyListList").FirstOrDefault();
                            break;
                    }
                    if (value == null)
                    {
                        return Nack("5", "The setting type is not supported.");
                    }
                    s_Device.Element(value.Name).ReplaceWith(value);
                    return c_Ack;

                case "AppReqExtRebootRemoteSetup":
                    // A restart ends every session.
                    s_AuthKeys.Clear();
                    s_LockedBy = null;
                    return c_Ack;
            }
            throw new NotSupportedException(name + " is not served.");
        }

        /// <summary>
        /// Writes the leaf values of a setting into the element of the same name in the state.
        /// </summary>
        static void Merge(XElement state, XElement setting)
        {
            XElement target = state.Element(setting.Name);
            if (target == null)
            {
                state.Add(setting);
            }
            else if (!setting.HasElements)
            {
                target.Value = setting.Value;
            }
            else
            {
                foreach (XElement child in setting.Elements())
                {
                    Merge(target, child);
                }
            }
        }

        static string Nack(string code, string description)
        {
            return string.Format(c_Nack, code, Escape(description));
        }

        static string Text(XElement element)
        {
            return element.ToString(SaveOptions.DisableFormatting);
        }

        static string Escape(string text)
        {
            return new XText(text).ToString();
        }
    }
}
