/*
 * Holds one printer's name together with two port names, a current one and a default. The
 * constructor sets both ports to the same value. After that, each port is changed only through its
 * own setter, so the default keeps the constructed value unless it is set directly.
 */
using System.Drawing.Printing;

namespace OmpMonSetCL
{
    public class PrinterItem
    {
        /// <summary>
        /// プリンタ名
        /// </summary>
        string _name = null;

        /// <summary>
        /// ポート名
        /// </summary>
        string _port = null;

        /// <summary>
        /// 既定のポート名
        /// </summary>
        string _portDef = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sName">
        /// プリンタ名
        /// </param>
        /// <param name="sPort">
        /// ポート名
        /// </param>
        public PrinterItem(
            string sName,
            string sPort)
        {
            // プリンタ名
            _name = sName;
            // ポート名
            _port = sPort;
            // 既定のポート名
            _portDef = sPort;
        }

        /// <summary>
        /// プリンタ名
        /// </summary>
        public string PrinterName
        {
            set
            {
                _name = value;
            }
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Setting the current port leaves DefultePortName unchanged, so the two can differ after a
        /// change.
        /// </summary>
        public string PortName
        {
            set
            {
                _port = value;
            }
            get
            {
                return _port;
            }
        }

        /// <summary>
        /// Starts equal to the port given to the constructor, and changes only through this setter.
        /// </summary>
        public string DefultePortName
        {
            set
            {
                _portDef = value;
            }
            get
            {
                return _portDef;
            }
        }
    }
}
