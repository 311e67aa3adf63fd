/*
 * Reads the model name, OpenAPI port and SSL flag out of a parsed description tree once, in the
 * constructor, and exposes them read-only.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace OmpMonSetCL
{
    public class ExtendDeviceDescription
    {
        #region Public

        public ExtendDeviceDescription(XElement response)
        {
            var configuration = response.Elements().FirstOrDefault(e => e.Name.LocalName == "Configuration");
            // The path is Configuration/DeviceConfiguration/ProductName with a fixed prefix
            // removed; a missing element throws NullReferenceException rather than yielding null.
            m_ModelName = configuration.Elements().FirstOrDefault(e => e.Name.LocalName == "DeviceConfiguration").Elements().FirstOrDefault(e => e.Name.LocalName == "ProductName").Value.Replace("DRADEVIO ", String.Empty);

            var openApiConfiguration = configuration.Elements().FirstOrDefault(e => e.Name.LocalName == "OpenApiConfiguration");
            m_OpenAPIPort = Int32.Parse(openApiConfiguration.Elements().FirstOrDefault(e => e.Name.LocalName == "PortNo").Value);
            // Only the exact text true sets the flag, so True or 1 give false; PortNo must be an
            // integer or Int32.Parse throws.
            m_UseSSL = openApiConfiguration.Elements().FirstOrDefault(e => e.Name.LocalName == "Ssl").Value == "true";

        }

        public String ModelName
        {
            get
            {
                return m_ModelName;
            }
        }

        public Int32 OpenAPIPort
        {
            get
            {
                return m_OpenAPIPort;
            }
        }

        public Boolean UseSSL
        {
            get
            {
                return m_UseSSL;
            }
        }

        #endregion

        #region Private

        private String m_ModelName;
        private Int32 m_OpenAPIPort;
        private Boolean m_UseSSL;

        #endregion
    }
}
