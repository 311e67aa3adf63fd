/*
 * Models one SOAP message as just its body element, held namespace-free in an XmlDocument, plus
 * optional binary attachment bytes. Parsing takes a full envelope or a bare body, removes every
 * namespace prefix and xmlns attribute, then picks up an optional FunctionVersion element and, for
 * responses, an error result. Sending goes the other way: the message type is read from the root
 * element name's prefix, a matching header is built, and the body is wrapped in an envelope. With
 * an attachment the output becomes a multipart/related body whose content IDs come from the local
 * time. Request messages also produce their own Ack, Nack or plain response messages, which are
 * parsed again through the string constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Xml;
using System.IO;
using System.Net.Mime;

namespace DradeVio.OpenApi
{
	/// <summary>
	/// A message to be used OpenApi.
	/// </summary>
	[Serializable()]
	[System.Runtime.InteropServices.ProgId("OpenApi.OpenApiMessage")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
	[System.Runtime.InteropServices.Guid("EC63D3F1-0417-4390-B2CB-2ED246D83454")]
	class OpenApiMessage : ISoapMessage
	{
		/// <summary>
		/// A constant character string as a namespace of XmlDocument in this class.
		/// </summary>
		const string c_XmlNs = "http://schemas.xmlsoap.org/soap/envelope/";

		/// <summary>
		/// A constant character string as a template of Envelope for a SOAP message.
		/// </summary>
		const string c_Envelope = "<e:Envelope xmlns:e=\"" + c_XmlNs + "\"" +
			" xmlns:SOAP-ENC=\"http://schemas.xmlsoap.org/soap/encoding/\"></e:Envelope>";

		/// <summary>
		/// A constant character string as a template of Header for a SOAP message.
		/// </summary>
		const string c_AppHeader = "<me:{0}Header xmlns:me=\"http://www.dradevio.com/Header/ExtOpenAPI\">" +
			"<ApplicationID>{1}</ApplicationID>{2}<Version><Major>{3}</Major><Minor>{4}</Minor></Version>" +
			"</me:{0}Header>";

		/// <summary>
		/// A constant character string as a template of Header for a SOAP message.
		/// </summary>
		const string c_DevHeader = "<me:{0}Header xmlns:me=\"http://www.dradevio.com/Header/ExtOpenAPI\">" +
			"<Version><Major>{1}</Major><Minor>{2}</Minor></Version><DevManagementID>{3}</DevManagementID>" +
			"</me:{0}Header>";

		/// <summary>
		/// A constant character string as a template of Body for a SOAP message.
		/// </summary>
		const string c_Body = "<m:{0} xmlns:m=\"http://www.dradevio.com/service/ExtOpenAPI\">{1}</m:{0}>";

		/// <summary>
		/// A constant character string as a template of MIMEXmlPart for a SOAP message.
		/// </summary>
		const string c_XmlPart =
			"--MIME_boundary\r\n" +
			"Content-Type: text/xml;charset=\"utf-8\"\r\n" +
			"Content-Transfer-Encoding: 8bit\r\n" +
			"Content-ID: {0}\r\n\r\n" +
			 "{1}\r\n\r\n";

		/// <summary>
		/// A application identifier of HostApplication sent from Device to HostApplication.
		/// </summary>
		const int c_ApplicationId = 0;

		/// <summary>
		/// A character string as accept message.
		/// </summary>
		const string ACK = "<{0}>{1}<Result><ResultInfo>1</ResultInfo></Result>{2}</{0}>";

		/// <summary>
		/// A constant character string as a template of Response for a SOAP message.
		/// </summary>
		const string c_Response = "<{0}>{1}{2}</{0}>";

		/// <summary>
		/// A constant character string as a template of Nack for a SOAP message.
		/// </summary>
		const string c_Nack = "<{0}>{1}" +
			"<Result><ResultInfo>2</ResultInfo>" +
			"<ErrorInfo><Code>{2}</Code><Description>{3}</Description></ErrorInfo>" +
			"</Result></{0}>";

		///	<summary>Version of this message.</summary>
		System.Version m_Version;

		///	<summary>User name of this message.</summary>
		string m_UserName;

		///	<summary>Password of this message.</summary>
		string m_Password;

		///	<summary>Function version for this message.</summary>
		FunctionVersion m_FunctionVersion;

		///	<summary>XmlDocument of body of this message.</summary>
		XmlDocument m_Message;

		///	<summary>NackResponse of this message.</summary>
		NackResponse m_NackResponse;

		///	<summary>OpenApiAttachment of this message.</summary>
		OpenApiAttachment m_Attachment;

		/// <summary>OpenApiApplicationId of this message.</summary>
		int m_OpenApiApplicationId;

		/// <summary>AttachmentFilePath of this message.</summary>
		string m_AttachmentFilePath;

		/// <summary>Content ID of the XML part of this message.</summary>
		string m_ContentId;

		/// <summary>
		/// Initializes a new instance of the <see cref="OpenApiMessage"/> class.
		/// </summary>
		private OpenApiMessage()
		{
			// Every public constructor chains here, so each message starts with an empty document
			// and these defaults.
			m_Message = new XmlDocument();
			// With no resolver, loading never fetches external DTDs or entities.
			m_Message.XmlResolver = null;
			// Whitespace is kept so that Text gives back the body as it was loaded.
			m_Message.PreserveWhitespace = true;
			// Default version 101.0; its Major and Minor go into the SOAP header, and
			// CreateResponseMessage copies it to responses.
			m_Version = new Version(101, 0);
			m_UserName = string.Empty;
			m_Password = string.Empty;
			// FunctionVersion starts non-null, so IsExternal is true until a Parse finds no
			// FunctionVersion element and clears it.
			m_FunctionVersion = new FunctionVersion();
			// One content ID, from the local time, for both the start parameter and the XML part.
			m_ContentId = CreateContentId("address");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OpenApiMessage"/> class
		/// with XML text such as SOAP message(Envelope, Header, Body and MIMEPart) and MIME boundary.
		/// </summary>
		/// <param name="body">XML text such as SOAP message(Envelope, Header, Body and MIMEPart).</param>
		/// <param name="boundary">MIME boundary.</param>
		public OpenApiMessage(string body, string boundary)
			: this()
		{
			// Takes the multipart path, which sets both the body and the Attachment.
			this.Parse(body, boundary);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OpenApiMessage"/> class with XML text of body for OpenAPI.
		/// </summary>
		/// <param name="body">XML text of body for OpenAPI.</param>
		public OpenApiMessage(string body) : this()
		{
			// An empty body leaves the document empty: Name is then empty and MessageType is
			// Unknown, since no non-empty type name is a prefix of "".
			if (string.IsNullOrEmpty(body))
			{
				return;
			}
			if (body.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>"))
			{
				// 38 is the exact length of the declaration tested above; any other spelling of a
				// declaration is passed to Parse unchanged.
				body = body.Remove(0, 38);
			}
			this.Parse(body);
		}

		/// <summary>
		/// Gets or sets the application identifier of this message.
		/// </summary>
		/// <value>A application identifier.</value>
		public int OpenApiApplicationId
		{
			get { return this.m_OpenApiApplicationId; }
			set { this.m_OpenApiApplicationId = value; }
		}

		/// <summary>
		/// Gets or sets the version of this message.
		/// </summary>
		/// <value>A version for OpenAPI.</value>
		public Version Version
		{
			get { return this.m_Version; }
			set { this.m_Version = value; }
		}

		/// <summary>
		/// Gets or sets the user name of this message.
		/// </summary>
		/// <value>A user name for OpenAPI.</value>
		public string UserName
		{
			get { return this.m_UserName; }
			set { this.m_UserName = value; }
		}

		/// <summary>
		/// Gets or sets the password of this message.
		/// </summary>
		/// <value>A password for OpenAPI.</value>
		public string Password
		{
			get { return this.m_Password; }
			set { this.m_Password = value; }
		}

		/// <summary>
		/// Gets the name of root element of this message.
		/// </summary>
		/// <value>A name of root element.</value>
		public string Name
		{
			get
			{
				// Empty when nothing has been parsed yet.
				if (m_Message.DocumentElement != null)
				{
					return m_Message.DocumentElement.Name;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets the XML text of body of this message.
		/// </summary>
		/// <value>A XML text of body of this message.</value>
		public string Text
		{
			get { return this.m_Message.OuterXml; }
			// Assigning Text parses again, replacing the body and re-reading FunctionVersion and
			// the error result.
			set { this.Parse(value); }
		}

		/// <summary>
		/// Gets the message type of this message.
		/// </summary>
		/// <value>One of values of OpenApiMessageType.</value>
		public OpenApiMessageType MessageType
		{
			// Derived from the root name every time, so it follows any change made through Text.
			get { return ToOpenApiMessageType(this.Name); }
		}

		/// <summary>
		/// Gets the FunctionVersion object for this message.
		/// </summary>
		/// <value>A FunctionVersion object for this message.</value>
		public FunctionVersion FunctionVersion
		{
			get { return this.m_FunctionVersion; }
		}

		/// <summary>
		/// Gets whether this message is External or not.
		/// </summary>
		/// <value>If true, the message is External, if false, not External.</value>
		public bool IsExternal
		{
			get{
				// True when the last Parse found a FunctionVersion element, or when no Parse has
				// run yet.
				if (this.m_FunctionVersion != null)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Gets whether this message has NackResponse or not.
		/// </summary>
		/// <value>If true, this message has NackResponse, if false, not.</value>
		public bool HasNackResponse
		{
			get
			{
				if (m_NackResponse == null)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Gets whether this message has the accept message or not.
		/// </summary>
		/// <value>If true, this message has the accept message, if false, not.</value>
		public bool IsAckResponse
		{
			get
			{
				// The indexer returns an empty string for a missing node, so a message without
				// Result/ResultInfo reports false.
				return (this["Result/ResultInfo"] == "1");
			}
		}

		/// <summary>
		/// Gets the NackResponse object of this message.
		/// </summary>
		/// <value>A NackResponse object.</value>
		public NackResponse NackResponse
		{
			get { return this.m_NackResponse; }
		}

		/// <summary>
		/// Gets or sets the OpenApiAttachment object of this message.
		/// </summary>
		/// <value>An OpenApiAttachment object.</value>
		public OpenApiAttachment Attachment
		{
			get { return this.m_Attachment; }
			set { this.m_Attachment = value; }
		}

		/// <summary>
		/// Gets whether this message has OpenApiAttachmenti or not.
		/// </summary>
		/// <value>If true, this message has OpenApiAttachment, if false if not.</value>
		public bool HasAttachment
		{
			get {
				if (m_Attachment == null)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Gets or sets the file path of OpenApiAttachment object of this message for HTTP Post.
		/// </summary>
		/// <value>The file path.</value>
		public string AttachmentFilePath
		{
			get { return this.m_AttachmentFilePath; }
			set { this.m_AttachmentFilePath = value; }
		}

		/// <summary>
		/// Gets the content type of this message.
		/// </summary>
		/// <value>A content type of this message.</value>
		public string ContentType
		{
			get
			{
				// The start parameter names the XML part by the content ID that GetSoapMessageString
				// gives it.
				if (this.HasAttachment)
				{
					return string.Format("multipart/related; type=\"text/xml\"; boundary=MIME_boundary; start=\"{0}\"", m_ContentId);
				}
				ContentType contentType = new ContentType();
				contentType.MediaType = "text/xml";
				contentType.CharSet = "utf-8";
				// Produces "text/xml; charset=utf-8" for messages without an attachment.
				return contentType.ToString();
			}
		}

		/// <summary>
		/// Gets whether this message needs login or not.
		/// </summary>
		/// <value>If true, this message needs login, if false, not.</value>
		public bool NeedLogin
		{
			get
			{
				// This is a plain substring test on the serialized body, so it matches only when
				// AuthKey is the first child of OperatorInfo, with no whitespace between the two
				// tags.
				if (m_Message.InnerXml.Contains("<OperatorInfo><AuthKey"))
				{
					switch (this.Name)
					{
						// A logout carries an AuthKey but is reported as not needing login.
						case "AppReqExtLogout":
							return false;
						default:
							return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the inner text of the node as xPath of XmlDocument this message has.
		/// </summary>
		/// <value>The inner text.</value>
		public string this[string xPath]
		{
			get
			{
				string text;
				// A missing node yields an empty string, never null.
				this.TryGetInnerText(xPath, out text);
				return text;
			}
			set { this.TrySetInnerText(xPath, value); }
		}

		/// <summary>
		/// Gets whether this message has the port or UseSsl Configuration.
		/// </summary>
		/// <value>If true, this message has the port or UseSsl Configuration, if false if not.</value>
		public bool HasOpenApiPortChange
		{
			get
			{
				// True if any one of the three settings is present and non-empty.
				return (!string.IsNullOrEmpty(this["OpenAPISetting/UseSsl"])
					|| !string.IsNullOrEmpty(this["OpenAPISetting/PortNo"])
					|| !string.IsNullOrEmpty(this["OpenAPISetting/SslPortNo"]));
			}
		}


		/// <summary>
		/// Gets the underlying XmlDocument, which stores this message.
		/// </summary>
		/// <value>A XmlDocument of body of this message.</value>
		public XmlDocument XmlDocument
		{
			get { return this.m_Message; }
		}

		/// <summary>
		/// Set the inner text of the node as xPath of XmlDocument this message has.
		/// </summary>
		/// <param name="xPath"></param>
		/// <param name="text">Text to be set as inner text.</param>
		/// <returns></returns>
		public bool TrySetInnerText(string xPath, string text)
		{
			// XPath is evaluated from the root element, so the message must be loaded, because
			// DocumentElement is null on an empty document. Only the first match is changed, and
			// setting InnerText replaces all of its children.
			XmlNode node = m_Message.DocumentElement.SelectSingleNode(xPath);
			if (node != null)
			{
				node.InnerText = text;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the XmlNodeList object including the XmlNode objects as xPath of XmlDocument this message has.
		/// </summary>
		/// <param name="xPath"></param>
		/// <param name="nodes">A XmlNodeList object to be got.</param>
		/// <returns>If true, it got the XmlNodeList. If false if not.</returns>
		public bool TryGetXmlNodes(string xPath, out XmlNodeList nodes)
		{
			// SelectNodes returns an empty list rather than null, so nodes is always assigned.
			nodes = m_Message.DocumentElement.SelectNodes(xPath);
			if (nodes.Count != 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the XmlNode object as xPath of XmlDocument this message has.
		/// </summary>
		/// <param name="xPath"></param>
		/// <param name="node">A xmlnode object to be got.</param>
		/// <returns>If true, it got the XmlNode object. If false if not.</returns>
		public bool TryGetXmlNode(string xPath, out XmlNode node)
		{
			node = m_Message.DocumentElement.SelectSingleNode(xPath);
			if (node != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Clone this message.
		/// </summary>
		/// <returns>The cloned message.</returns>
		public virtual OpenApiMessage Clone()
		{
			// The clone is rebuilt from the body XML alone, so Version, UserName, Password, the
			// application ID and AttachmentFilePath go back to their defaults, while
			// FunctionVersion is parsed again.
			OpenApiMessage message = new OpenApiMessage(this.m_Message.OuterXml);
			if (this.HasAttachment)
			{
				// The attachment bytes are read into a new array through a fresh stream, so the
				// clone does not share the array.
				message.Attachment = new OpenApiAttachment(new MemoryStream(this.m_Attachment.ContentBytes));
			}
			return message;
		}

		/// <summary>
		/// Gets the SOAP message string of this message for OpenAPI to be sent to device.
		/// </summary>
		/// <returns>The SOAP message string of this message for OpenAPI.</returns>
		public string GetSoapMessageString()
		{
			// Builds the envelope with a header chosen by message type and the body in the service
			// namespace.
			string message = this.CreateSoapMessageString(m_OpenApiApplicationId, this.m_Version, this.m_Message);
			if (this.HasAttachment)
			{
				StringBuilder builder = new StringBuilder();
				// Multipart layout: the XML part labelled with a ".0001" content ID, then the
				// attachment part with its own header and the closing boundary.
				builder.AppendFormat(c_XmlPart, m_ContentId, message);
				builder.Append(this.m_Attachment.GetMimePartString());
				return builder.ToString();
			}
			return message;
		}

		/// <summary>
		/// Gets the SOAP message string of this message for OpenAPI to be sent to device.
		/// </summary>
		/// <returns>The SOAP message string of this message for OpenAPI.</returns>
		public string GetSoapMessageStringNotWithMime()
		{
			// Always the bare envelope, even when an attachment exists.
			return this.CreateSoapMessageString(m_OpenApiApplicationId, this.m_Version, this.m_Message);
		}

		/// <summary>
		/// Creates a response instance of OpenApiMessage corresponding to a message instance of OpenApiMessage.
		/// </summary>
		/// <param name="requestMessage">A request message instance of OpenApiMessage.</param>
		/// <returns>A response message instance of OpenApiMessage.</returns>
		public static OpenApiMessage CreateResponseMessage(OpenApiMessage requestMessage)
		{
			// Only the version is carried over; the body stays empty until Text is set.
			OpenApiMessage message = new OpenApiMessage();
			message.m_Version = requestMessage.m_Version;
			return message;
		}

		/// <summary>
		/// Gets string of the xml without namespace.
		/// </summary>
		/// <param name="xml">xml for removing xmlns.</param>
		/// <returns>A string.</returns>
		public static string GetXmlWithoutNamespace(string xml)
		{
			string nonamespaceXml = xml;

			// First pass removes attribute lists that begin with xmlns: "<m:A xmlns:m=\"u\"
			// b=\"1\">" becomes "<m:A>", which drops any attribute after the xmlns as well; a
			// self-closing tag keeps its "/".
			System.Text.RegularExpressions.Regex nsRex = new System.Text.RegularExpressions.Regex(@"<([^\s>]*) xmlns[^>]*?(/?)>");
			if (nsRex.IsMatch(nonamespaceXml))
			{
				string replace = "<$1$2>";
				// The choice is made once for the whole string: when its second-to-last character
				// is "/", as in "<a xmlns=\"u\"/>", every match is rewritten as self-closing,
				// giving "<a/>".
				if ((2 < nonamespaceXml.Length) && (nonamespaceXml.Substring(nonamespaceXml.Length - 2, 1) == "/"))
				{
					replace = @"<$1/>";
				}
				nonamespaceXml = nsRex.Replace(
					nonamespaceXml, replace);
			}

			// Second pass drops prefixes from start and end tags: "<m:A>" becomes "<A>" and
			// "</m:A>" becomes "</A>"; "<?xml" is untouched because no colon follows before the
			// space.
			nsRex = new System.Text.RegularExpressions.Regex(@"<(/?)[^\s>:/]*:([^\s>]*)");
			if (nsRex.IsMatch(nonamespaceXml))
			{
				nonamespaceXml = nsRex.Replace(
					nonamespaceXml, "<$1$2");
			}
			return nonamespaceXml;

		}

		/// <summary>
		/// Saves this messages body(SOAP message) to a file.
		/// </summary>
		/// <param name="filePath">A file path to save to.</param>
		public void SaveXmlFile(string filePath)
		{
			// An empty path is rejected before any file is opened.
			if (string.IsNullOrEmpty(filePath))
			{
				throw new ArgumentNullException("filePath");
			}

			using (StreamWriter writer = new StreamWriter(filePath))
			{
				// Writes the same declaration that the string constructor strips, so the file can
				// be loaded back through it.
				writer.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
				writer.Write(this.Text);
			}
		}

		/// <summary>
		/// Saves this attachment to a file.
		/// </summary>
		/// <param name="filePath">A file path to save to.</param>
		public void SaveAttachmentFile(string filePath)
		{
			if (string.IsNullOrEmpty(filePath))
			{
				throw new ArgumentNullException("filePath");
			}
			if (!this.HasAttachment)
			{
				throw new InvalidOperationException("Attachment doesn't exist.");
			}

			// FileMode.Create overwrites an existing file.
			using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
			{
				stream.Write(m_Attachment.ContentBytes, 0, m_Attachment.ContentBytes.Length);
			}
		}

		/// <summary>
		/// Gets the response instance of this request message corresponding to a XML string of body.
		/// </summary>
		/// <param name="xml">A XML string of body.</param>
		/// <returns>The response of a SOAP message for OpenAPI.</returns>
		public OpenApiMessage GetResponse(string xml)
		{
			if (xml == null)
			{
				throw new ArgumentNullException("xml");
			}

			// Throws unless this message is an AppReq or a DevReq.
			string resMessageName = this.GetResponseMessageName();

			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			// The xml must be a well-formed document with a single root element.
			doc.LoadXml(xml);
			string body = xml;
			// If the caller already passed the whole response element, only its children are used,
			// so it is not nested twice. For example, a request named AppReqX given
			// "<AppResX><A/></AppResX>" yields body "<A/>".
			if (doc.FirstChild.Name == resMessageName)
			{
				body = doc.FirstChild.InnerXml;
			}

			// FunctionVersion XML goes in front of the body, so this message must have a
			// FunctionVersion.
			return new OpenApiMessage(
				string.Format(c_Response, resMessageName, this.FunctionVersion.ToXmlString(), body));
		}

		/// <summary>
		/// Gets the response instance of this request message corresponding to a XML string of body.
		/// </summary>
		/// <param name="xml">A XML string of body.</param>
		/// <returns>The response of a SOAP message for OpenAPI.</returns>
		public OpenApiMessage GetAckResponse(string xml)
		{
			if (xml == null)
			{
				throw new ArgumentNullException("xml");
			}

			string resMessageName = this.GetResponseMessageName();

			// The Result element with ResultInfo 1 is placed ahead of the caller's xml, which is
			// inserted as text without being parsed first.
			return new OpenApiMessage(
				string.Format(ACK, resMessageName, this.FunctionVersion.ToXmlString(), xml));
		}

		/// <summary>
		/// Gets the accept message instance of this request message.
		/// </summary>
		/// <returns>The accept message instance of this request message.</returns>
		public OpenApiMessage GetAckResponse()
		{
			// Goes through GetResponse, so the Result element follows FunctionVersion.
			return this.GetResponse("<Result><ResultInfo>1</ResultInfo></Result>");
		}

		/// <summary>
		/// Gets the Nack response instance of this request message corresponding to the description.
		/// Error code is set to "1".
		/// </summary>
		/// <param name="description">A error description.</param>
		/// <returns>The Nack response of a SOAP message for OpenAPI.</returns>
		public OpenApiMessage GetNackResponse(string description)
		{
			// Uses error code "1".
			return this.GetNackResponse("1", description);
		}

		/// <summary>
		/// Gets the Nack response instance of this request message corresponding to a error code and the description.
		/// </summary>
		/// <param name="errorCode">A error code.</param>
		/// <param name="description">A error description.</param>
		/// <returns> The Nack response of a SOAP message for OpenAPI.</returns>
		public OpenApiMessage GetNackResponse(string errorCode, string description)
		{
			if (string.IsNullOrEmpty(errorCode))
			{
				throw new ArgumentNullException("errorCode");
			}
			if (string.IsNullOrEmpty(description))
			{
				throw new ArgumentNullException("description");
			}

			string resMessageName = this.GetResponseMessageName();

			// Builds a Result with ResultInfo 2 and an ErrorInfo; because the name is a response
			// type, parsing the new message fills its NackResponse.
			return new OpenApiMessage(
				string.Format(c_Nack, resMessageName,
				this.FunctionVersion.ToXmlString(), errorCode, System.Security.SecurityElement.Escape(description)));
		}

		/// <summary>
		/// Gets the response message name corresponding to a message name of this message is only request in AppReq or DevReq.
		/// </summary>
		/// <returns>A response message name.</returns>
		public string GetResponseMessageName()
		{
			switch (this.MessageType)
			{
				case OpenApiMessageType.AppReq:
					// Replace changes every occurrence: "AppReqExtLogout" becomes
					// "AppResExtLogout".
					return this.Name.Replace(OpenApiMessageType.AppReq.ToString(), OpenApiMessageType.AppRes.ToString());

				case OpenApiMessageType.DevReq:
					return this.Name.Replace(OpenApiMessageType.DevReq.ToString(), OpenApiMessageType.DevRes.ToString());

				default:
					throw new InvalidOperationException("This method can be used, when message type is only AppReq or DevReq.");
			}
		}

		/// <summary>
		/// Converts a message name into OpenApiMessageType.
		/// </summary>
		/// <param name="messageName">A message name to be converted to OpenApiMessageType.</param>
		/// <returns>A OpenApiMessageType corresponding to the message name is returned. 
		/// If the message name is none of the OpenApiMessageType, Unknown is retunerd.</returns>
		public static OpenApiMessageType ToOpenApiMessageType(String messageName)
		{
			// Checks the enum values in declaration order with a case-sensitive ordinal prefix
			// test, so the first type name that begins the message name wins and the rest of the
			// name is ignored.
			foreach (OpenApiMessageType type in Enum.GetValues(typeof(OpenApiMessageType)))
			{
				if (messageName.StartsWith(type.ToString(), StringComparison.Ordinal))
				{
					return type;
				}
			}
			return OpenApiMessageType.Unknown;
		}

		private bool TryGetInnerText(string xPath, out string text)
		{
			XmlNode node = m_Message.DocumentElement.SelectSingleNode(xPath);
			if (node != null)
			{
				text = node.InnerText;
				return true;
			}
			// A missing node gives an empty string and false.
			text = string.Empty;
			return false;
		}

		private void Parse(string source)
		{
			if (string.IsNullOrEmpty(source))
			{
				throw new ArgumentNullException(source);
			}

			XmlDocument soapMessage = new XmlDocument();
			soapMessage.XmlResolver = null;
			soapMessage.PreserveWhitespace = true;
			soapMessage.LoadXml(source);
			// GetElementsByTagName matches the qualified name, so only the "e" and "SOAP-ENV"
			// prefixes are recognised; an envelope with any other prefix falls through to the last
			// branch.
			XmlNodeList nodeList = soapMessage.GetElementsByTagName("e:Body");
			if (0 < nodeList.Count)
			{
				m_Message.LoadXml(GetXmlWithoutNamespace(nodeList[0].InnerXml));
			}
			else
			{
				nodeList = soapMessage.GetElementsByTagName("SOAP-ENV:Body");
				if (0 < nodeList.Count)
				{
					m_Message.LoadXml(GetXmlWithoutNamespace(nodeList[0].InnerXml));
				}
				else
				{
					// With no Body, the whole document becomes the message, as for a bare
					// "<AppResX>...</AppResX>" built by GetResponse.
					m_Message.LoadXml(GetXmlWithoutNamespace(soapMessage.DocumentElement.OuterXml));
				}
			}

			// FunctionVersion is looked for only as a direct child of the root element.
			XmlNode functionVersionNode = m_Message.DocumentElement.SelectSingleNode("FunctionVersion");
			if (functionVersionNode != null)
			{
				if (m_FunctionVersion == null)
				{
					m_FunctionVersion = new FunctionVersion();
				}
				m_FunctionVersion.Parse(functionVersionNode);
			}
			else
			{
				// Clearing it makes IsExternal false, and makes GetResponse and the Ack and Nack
				// builders fail for this message.
				m_FunctionVersion = null;
			}

			switch (MessageType)
			{
				case OpenApiMessageType.AppRes:
				case OpenApiMessageType.DevRes:
					// Searches the whole source document for the first Result element, not just
					// the body root's children.
					nodeList = soapMessage.GetElementsByTagName("Result");
					if (0 < nodeList.Count)
					{
						// ToNackResponse returns null for ResultInfo 1, so HasNackResponse stays
						// false for accepted responses.
						m_NackResponse = ToNackResponse(nodeList[0]);
					}
					break;
				default:
					break;
			}
		}

		private static string[] c_Separator = new string[] { "\r\n\r\n" };
		private static string[] c_CrLf = new string[] { "\r\n" };
		private static string[] c_Hyphen = new string[] { "--" };

		private void Parse(string source, string boundary)
		{
			if (string.IsNullOrEmpty(source))
			{
				throw new ArgumentNullException("source");
			}
			if (string.IsNullOrEmpty(boundary))
			{
				throw new ArgumentNullException("boundary");
			}

			// Splits on blank lines with empty pieces removed; item 1 must begin with the XML on a
			// single line, and item 2 must begin with the base64 attachment.
			string[] contentItems = source.Split(OpenApiMessage.c_Separator, StringSplitOptions.RemoveEmptyEntries);

			// Only the first line of item 1 is parsed as the SOAP message.
			this.Parse(contentItems[1].Split(OpenApiMessage.c_CrLf, StringSplitOptions.RemoveEmptyEntries)[0]);

			// Line breaks are removed and the text before the first "--" is decoded; text that is
			// not valid base64 makes Convert.FromBase64String throw.
			m_Attachment = new OpenApiAttachment(new MemoryStream(Convert.FromBase64String(
				contentItems[2].Replace(OpenApiMessage.c_CrLf[0], string.Empty).Split(OpenApiMessage.c_Hyphen, StringSplitOptions.RemoveEmptyEntries)[0])));
		}

		private string CreateSoapMessageString(int applicationId, Version version, XmlDocument message)
		{
			// An empty message serializes to an empty string instead of an empty envelope.
			if (message.DocumentElement == null)
			{
				return string.Empty;
			}

			// A fresh envelope document is built on every call, so repeated calls do not stack
			// headers.
			XmlDocument soapMessage = new XmlDocument();
			soapMessage.LoadXml(c_Envelope);
			XmlNode envelope = soapMessage.DocumentElement;

			XmlElement header = soapMessage.CreateElement("e", "Header", c_XmlNs);
			// The header type comes from the root element's name, and the dev management ID is
			// always 0 from this path.
			header.InnerXml = this.CreateHeaderString(
				applicationId, version, message.DocumentElement.Name, 0);
			envelope.AppendChild(header);

			XmlElement body = soapMessage.CreateElement("e", "Body", c_XmlNs);
			// The body element gets the message rebuilt in the service namespace.
			body.InnerXml = CreateBodyString(message);

			envelope.AppendChild(body);

			return envelope.OuterXml;
		}

		private string CreateHeaderString(
			int applicationId, Version version, string messageName, int devManagementId)
		{
			if (messageName == null)
			{
				throw new ArgumentNullException("messageName");
			}
			OpenApiMessageType type = ToOpenApiMessageType(messageName);
			switch (type)
			{
				case OpenApiMessageType.AppReq:
					// AppReq always writes ApplicationID 0, whatever applicationId is, and adds
					// the UserName and Password elements only when a user name is set; both values
					// are escaped and inserted as text into the template.
					return string.Format(CultureInfo.InvariantCulture, c_AppHeader,
						OpenApiMessageType.AppReq.ToString(), c_ApplicationId,
						(string.IsNullOrEmpty(m_UserName)) ? string.Empty : 
						string.Format("<UserName>{0}</UserName><Password>{1}</Password>", System.Security.SecurityElement.Escape(m_UserName), System.Security.SecurityElement.Escape(m_Password)),
						version.Major.ToString(CultureInfo.InvariantCulture), 
						version.Minor.ToString(CultureInfo.InvariantCulture));

				case OpenApiMessageType.AppRes:
					// AppRes uses the given applicationId and never carries credentials.
					return string.Format(CultureInfo.InvariantCulture, c_AppHeader,
						OpenApiMessageType.AppRes.ToString(), applicationId.ToString(CultureInfo.InvariantCulture), 
						string.Empty,
						version.Major.ToString(CultureInfo.InvariantCulture), 
						version.Minor.ToString(CultureInfo.InvariantCulture));

				case OpenApiMessageType.DevReq:
					// The three device types share c_DevHeader and differ only in the header
					// element name prefix.
					return string.Format(CultureInfo.InvariantCulture, c_DevHeader,
						OpenApiMessageType.DevReq.ToString(),
						version.Major.ToString(CultureInfo.InvariantCulture),
						version.Minor.ToString(CultureInfo.InvariantCulture), 
						devManagementId.ToString(CultureInfo.InvariantCulture));

				case OpenApiMessageType.DevRes:
					return string.Format(CultureInfo.InvariantCulture, c_DevHeader,
						OpenApiMessageType.DevRes.ToString(),
						version.Major.ToString(CultureInfo.InvariantCulture),
						version.Minor.ToString(CultureInfo.InvariantCulture), 
						devManagementId.ToString(CultureInfo.InvariantCulture));

				case OpenApiMessageType.DevRpt:
					return string.Format(CultureInfo.InvariantCulture, c_DevHeader,
						OpenApiMessageType.DevRpt.ToString(),
						version.Major.ToString(CultureInfo.InvariantCulture),
						version.Minor.ToString(CultureInfo.InvariantCulture), 
						devManagementId.ToString(CultureInfo.InvariantCulture));

				default:
					// Unknown and any other type have no header, so serializing a message whose
					// root name matches no header case throws here.
					throw new ArgumentException("messageName");
			}
		}

		private static string CreateBodyString(XmlDocument message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}
			// The root name is emitted again under the prefix m in the service namespace, wrapping
			// the inner XML of the root element.
			return string.Format(CultureInfo.InvariantCulture, c_Body, message.DocumentElement.Name, message.DocumentElement.InnerXml);
		}

		private static string CreateContentId(string address)
		{
			if (string.IsNullOrEmpty(address))
			{
				throw new ArgumentNullException("address");
			}

			// The content ID comes from local time: at 14:05:09 with "address" it is
			// "140509.0001@[address]".
			string time = DateTime.Now.ToString("HHmmss");
			return string.Format("{0}.0001@[{1}]", time, address);
		}


		private static NackResponse ToNackResponse(XmlNode source)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			foreach (XmlNode node in source.ChildNodes)
			{
				switch (node.Name)
				{
					case "ResultInfo":
						// Any ResultInfo other than "1" moves on to look for ErrorInfo.
						if (node.InnerText != "1")
						{
							continue;
						}
						// ResultInfo "1" is an accepted result, so no NackResponse is produced.
						return null;

					case "ErrorInfo":
						XmlNodeList items = node.SelectNodes("*");
						if (1 < items.Count)
						{
							// The first child element is taken as the code and the second as the
							// description; with a single child, only a description is set.
							return new NackResponse(items[0].InnerText, items[1].InnerText);
						}
						else
						{
							return new NackResponse(string.Empty, items[0].InnerText);
						}
				}
			}
			// Null when neither ResultInfo nor ErrorInfo decides the outcome.
			return null;
		}
	}

	[Serializable()]
	class OpenApiAttachment
	{
		/// <summary>
		/// The attachment part's header; {0} receives the ".0002" content ID.
		/// </summary>
		private const string c_Header =
			 "--MIME_boundary\r\n" +
			"Content-Type: application/octet-stream\r\n" +
			"Content-Transfer-Encoding: base64\r\n" +
			"Content-ID: {0}\r\n\r\n";

		/// <summary>
		/// Closes the whole multipart body, so the attachment part must be the last part.
		/// </summary>
		private const string c_Footer = "\r\n\r\n--MIME_boundary--";

		/// <summary>
		/// The entire payload is held in memory.
		/// </summary>
		private byte[] m_ContentBytes;

		/// <summary>
		/// Opens the file read-only with read sharing; the stream is disposed once its bytes are
		/// read.
		/// </summary>
		public OpenApiAttachment(string fileName)
			: this(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
		{
		}

		public OpenApiAttachment(Stream stream)
		{
			// Reads the whole stream when the attachment is constructed.
			this.m_ContentBytes = ToBytesFromStream(stream);
		}

		internal string GetMimePartString()
		{
			// Uses the second ID (".0002") so the attachment differs from the XML part, which uses
			// ".0001".
			string[] contentIds = CreateContentIds("address");

			StringBuilder builder = new StringBuilder();
			builder.AppendFormat(c_Header, contentIds[1]);
			builder.Append(this.ContentBase64String);
			builder.Append(c_Footer);
			return builder.ToString();
		}

		private static byte[] ToBytesFromStream(Stream contentsStream)
		{
			if (contentsStream == null)
			{
				throw new ArgumentNullException("contentsStream");
			}

			// The using block disposes the caller's stream, so the caller must not reuse it;
			// reading relies on Length, so the stream must report its length.
			using (Stream stream = contentsStream)
			{
				byte[] bytes = new byte[stream.Length];
				stream.Read(bytes, 0, (int)stream.Length);
				return bytes;
			}
		}

		private static string[] CreateContentIds(string address)
		{
			if (string.IsNullOrEmpty(address))
			{
				throw new ArgumentNullException("address");
			}

			string time = DateTime.Now.ToString("HHmmss");
			// Both IDs share one timestamp and differ only in the ".0001" and ".0002" suffix.
			return new string[]{
				string.Format("{0}.0001@[{1}]", time, address),
				string.Format("{0}.0002@[{1}]", time, address) 
			};
		}

		public byte[] ContentBytes
		{
			get { return this.m_ContentBytes; }
		}

		public string ContentBase64String
		{
			// The bytes are encoded again on every read.
			get { return Convert.ToBase64String(this.m_ContentBytes); }
		}
	}
}
