/*
 * Represents a SOAP fault as its body element, held namespace-free in an XmlDocument. A message is
 * either created from a fixed fault template or parsed from an envelope or a bare body. Parsing
 * unwraps the Body, removes prefixes and xmlns attributes, then loads the result. The fault fields
 * are read and written by XPath relative to the Fault element. Serialization puts the current body
 * back into an envelope that has a Body but no Header.
 */
using System;
using System.Xml;

namespace DradeVio.OpenApi
{
	/// <summary>
	/// Holds only a body; unlike OpenApiMessage there is no header, version, function version or
	/// attachment.
	/// </summary>
	class FaultMessage : ISoapMessage
	{
		public enum SoapFaultCode
		{
			/// <summary>
			/// The only fault code, and the value FaultCode always returns.
			/// </summary>
			Server = 501,
		}

		/// <summary>
		/// A constant character string as a namespace of XmlDocument in this class.
		/// </summary>
		const string c_XmlNs = "http://schemas.xmlsoap.org/soap/envelope/";

		/// <summary>
		/// A constant character string as a template of Envelope for a SOAP message.
		/// </summary>
		const string c_Envelope = "<env:Envelope xmlns:env=\"" + c_XmlNs + "\"" +
			" xmlns:SOAP-ENC=\"http://schemas.xmlsoap.org/soap/encoding/\"></env:Envelope>";

		/// <summary>
		/// A constant character string as a template of Body for a SOAP message.
		/// </summary>
		const string c_Body =
			"<Fault><faultcode>Server</faultcode><faultstring>Server Error</faultstring>" +
			"<detail><Result><ResultInfo>Nack</ResultInfo><FaultRequest>UnknownRequest</FaultRequest>" +
			"<ErrorDetails>GeneralUnknownRequest</ErrorDetails><ErrorDescription /></Result>" +
			"</detail></Fault>";

		///	<summary>XmlDocument of body of this message.</summary>
		XmlDocument m_Message;

		/// <summary>
		/// Initializes a new instance of the <see cref="FaultMessage"/> class.
		/// </summary>
		public FaultMessage()
			: this(FaultMessage.c_Body)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FaultMessage"/> class.
		/// </summary>
		/// <param name="body">xml string as a body in SOAP message</param>
		public FaultMessage(string body)
		{
			// The document is created before the empty check, so an empty body leaves an empty
			// document whose FirstChild is null; the field accessors then cannot run.
			m_Message = new XmlDocument();
			m_Message.XmlResolver = null;
			if (string.IsNullOrEmpty(body))
			{
				return;
			}
			if (body.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>"))
			{
				// Strips exactly the 38-character declaration, as the OpenApiMessage string
				// constructor does.
				body = body.Remove(0, 38);
			}
			this.Parse(body);
		}

		/// <summary>
		/// Gets the xml string of body of this message.
		/// </summary>
		public string Text
		{
			get { return this.m_Message.OuterXml; }
			// Setting Text parses again and replaces the whole body.
			set { this.Parse(value); }
		}

		public SoapFaultCode FaultCode
		{
			// Always Server, whatever the faultcode element contains.
			get { return SoapFaultCode.Server; }
		}

		public string FaultString
		{
			get 
			{ 
				string text;
				// Paths are relative to the Fault root element; a missing node gives an empty
				// string.
				this.TryGetInnerText("faultstring" , out text);
				return text;
			}
			set { this.TrySetInnerText("faultstring" , value); }
		}

		public string FaultRequest
		{
			get
			{
				string text;
				// The Result element sits under detail, so a body without that nesting reads as
				// empty and ignores writes.
				this.TryGetInnerText("detail/Result/FaultRequest", out text);
				return text;
			}
			set { this.TrySetInnerText("detail/Result/FaultRequest", value); }
		}

		public string ErrorDetails
		{
			get
			{
				string text;
				this.TryGetInnerText("detail/Result/ErrorDetails", out text);
				return text;
			}
			set { this.TrySetInnerText("detail/Result/ErrorDetails", value); }
		}

		public string ErrorDescription
		{
			get
			{
				string text;
				this.TryGetInnerText("detail/Result/ErrorDescription", out text);
				return text;
			}
			set { this.TrySetInnerText("detail/Result/ErrorDescription", value); }
		}

		/// <summary>
		/// Gets Content Type.
		/// </summary>
		public string ContentType
		{
			get
			{
				System.Net.Mime.ContentType contentType = new System.Net.Mime.ContentType();
				contentType.MediaType = "text/xml";
				contentType.CharSet = "utf-8";
				return contentType.ToString();
			}
		}
		public bool TryGetInnerText(string xPath, out string text)
		{
			// Returns false with an empty string when the path matches nothing.
			XmlNode node = m_Message.FirstChild.SelectSingleNode(xPath);
			if (node != null)
			{
				text = node.InnerText;
				return true;
			}
			text = string.Empty;
			return false;
		}

		private bool TrySetInnerText(string xPath, string text)
		{
			// Only the first match is changed; writes to missing nodes are silently ignored and
			// return false.
			XmlNode node = m_Message.FirstChild.SelectSingleNode(xPath);
			if (node != null)
			{
				node.InnerText = text;
				return true;
			}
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
			// Body lookup follows the same order as OpenApiMessage.Parse: the e prefix, then
			// SOAP-ENV, then the whole document; FunctionVersion and Result are not examined.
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
					m_Message.LoadXml(GetXmlWithoutNamespace(soapMessage.DocumentElement.OuterXml));
				}
			}
		}

		/// <summary>
		/// Gets string of the xml without namespace.
		/// </summary>
		/// <param name="xml">xml for removing xmlns.</param>
		/// <returns>A string.</returns>
		public static string GetXmlWithoutNamespace(string xml)
		{
			string nonamespaceXml = xml;

			// Same two-pass stripping as OpenApiMessage.GetXmlWithoutNamespace, which is a
			// separate copy, so the two must be kept in step.
			System.Text.RegularExpressions.Regex nsRex = new System.Text.RegularExpressions.Regex(@"<([^\s>]*) xmlns[^>]*?(/?)>");
			if (nsRex.IsMatch(nonamespaceXml))
			{
				string replace = "<$1$2>";
				if ((2 < nonamespaceXml.Length) && (nonamespaceXml.Substring(nonamespaceXml.Length - 2, 1) == "/"))
				{
					replace = @"<$1/>";
				}
				nonamespaceXml = nsRex.Replace(
					nonamespaceXml, replace);
			}

			nsRex = new System.Text.RegularExpressions.Regex(@"<(/?)[^\s>:/]*:([^\s>]*)");
			if (nsRex.IsMatch(nonamespaceXml))
			{
				nonamespaceXml = nsRex.Replace(
					nonamespaceXml, "<$1$2");
			}
			return nonamespaceXml;

		}

		/// <summary>
		/// Gets the SOAP message string of this message for OpenAPI to be sent to device.
		/// </summary>
		/// <returns> The SOAP message string of this message for OpenAPI.</returns>
		public string GetSoapMessageString()
		{
			XmlDocument soapMessage = new XmlDocument();
			soapMessage.LoadXml(c_Envelope);
			XmlNode envelope = soapMessage.DocumentElement;

			// Only a Body is added, with the env prefix; a fault carries no header.
			XmlElement body = soapMessage.CreateElement("env", "Body", c_XmlNs);
			// The whole Fault element becomes the Body's content.
			body.InnerXml = m_Message.OuterXml;
			envelope.AppendChild(body);

			return envelope.OuterXml;
		}
	}
}
