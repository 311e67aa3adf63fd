/*
 * Holds the SNMP v1 read community name, which defaults to CommonUtility.DEFAULT_READ_COMM_NAME as
 * it stands when the object is constructed.
 */
namespace ompServiceCtrl
{
    public class SnmpV1Settings
    {
        private string m_sReadCommName;

        public SnmpV1Settings()
        {
            m_sReadCommName = CommonUtility.DEFAULT_READ_COMM_NAME;
        }

        public SnmpV1Settings(string sReadCommName)
        {
            m_sReadCommName = sReadCommName;
        }

        public string ReadCommName
        {
            get { return m_sReadCommName; }
            set { m_sReadCommName = value; }
        }

        public SnmpV1Settings Copy()
        {
            // The default constructor sets the default community first, and the line below then
            // overwrites it with this instance's value.
            SnmpV1Settings objCopy = new SnmpV1Settings();
            objCopy.ReadCommName = this.ReadCommName;
            return objCopy;
        }
    }
}
