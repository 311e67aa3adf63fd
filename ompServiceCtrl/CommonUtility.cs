/*
 * Gathers fixed values used across the program: two sets of eight SNMP OID strings, a port number,
 * a default read community, a manager-port key, and message and log format texts. Within each OID
 * set the strings differ only in their final arc, 1 through 8, so the _0 to _7 suffix is that arc
 * minus one.
 */
namespace ompServiceCtrl
{
    public class CommonUtility
    {
        public const string OID_PORT_STATUS_0 = "1.3.6.1.4.1.18334.1.1.1.1.6.3.3.1.2.1.1";
        public const string OID_PORT_STATUS_1 = "1.3.6.1.4.1.18334.1.1.1.1.6.3.3.1.2.1.2";
        public const string OID_PORT_STATUS_2 = "1.3.6.1.4.1.18334.1.1.1.1.6.3.3.1.2.1.3";
        public const string OID_PORT_STATUS_3 = "1.3.6.1.4.1.18334.1.1.1.1.6.3.3.1.2.1.4";
        public const string OID_PORT_STATUS_4 = "1.3.6.1.4.1.18334.1.1.1.1.6.3.3.1.2.1.5";
        public const string OID_PORT_STATUS_5 = "1.3.6.1.4.1.18334.1.1.1.1.6.3.3.1.2.1.6";
        public const string OID_PORT_STATUS_6 = "1.3.6.1.4.1.18334.1.1.1.1.6.3.3.1.2.1.7";
        public const string OID_PORT_STATUS_7 = "1.3.6.1.4.1.18334.1.1.1.1.6.3.3.1.2.1.8";
        public const string OID_PORT_NUMBER_0 = "1.3.6.1.4.1.2699.1.2.1.3.1.1.6.1.1";
        public const string OID_PORT_NUMBER_1 = "1.3.6.1.4.1.2699.1.2.1.3.1.1.6.1.2";
        public const string OID_PORT_NUMBER_2 = "1.3.6.1.4.1.2699.1.2.1.3.1.1.6.1.3";
        public const string OID_PORT_NUMBER_3 = "1.3.6.1.4.1.2699.1.2.1.3.1.1.6.1.4";
        public const string OID_PORT_NUMBER_4 = "1.3.6.1.4.1.2699.1.2.1.3.1.1.6.1.5";
        public const string OID_PORT_NUMBER_5 = "1.3.6.1.4.1.2699.1.2.1.3.1.1.6.1.6";
        public const string OID_PORT_NUMBER_6 = "1.3.6.1.4.1.2699.1.2.1.3.1.1.6.1.7";
        public const string OID_PORT_NUMBER_7 = "1.3.6.1.4.1.2699.1.2.1.3.1.1.6.1.8";

        /// <summary>
        /// These static fields are not readonly, so any code may reassign them at runtime.
        /// SnmpV1Settings reads DEFAULT_READ_COMM_NAME when each instance is constructed, so a
        /// change affects only instances created afterwards.
        /// </summary>
        public static int MIB_OFF_PORT_NUMBER = 9100;
        public static string DEFAULT_READ_COMM_NAME = "public";
        public static string LK_114_ManagerPort = "LK-114_ManagerPort";
        /// <summary>
        /// Composite format string for String.Format with three slots, filled in order with the IP
        /// address, the port number and the result.
        /// </summary>
        public static string CONNECTION_INFO_LOG = "[IP Address : {0}] [Port Number : {1}] [Result : {2}]";
        public static string SNMP_SETTING_ERROR_MSG = "Please confirm SNMP setting.";
    }
}
