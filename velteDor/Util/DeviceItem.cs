/*
 * Holds a read-only address, port and name, and builds a display label from them.
 */
namespace velteDor.Util
{
    public class DeviceItem
    {
        private string m_address;
        private string m_port;
        private string m_name;
        
        public DeviceItem(string address, string port, string name)
        {
            m_address = address;
            m_port = port;
            m_name = name;
        }
        
        public string Address
        {
            get { return m_address; }
        }
        
        public string Port
        {
            get { return m_port; }
        }
        
        public string Name
        {
            get { return m_name; }
        }
        
        /// <summary>
        /// With name "Lab" and address "host1" the label is "Lab(host1)". A null or empty address
        /// gives the name alone, and the port never appears.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(m_address))
            {
                return m_name;
            }
            return m_name + "(" + m_address + ")";
        }
    }
}
