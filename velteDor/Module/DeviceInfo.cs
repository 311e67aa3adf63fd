/*
 * Holds one device's settings as a mutable record: a storage flag plus address, port and name
 * strings. Each value is exposed through a plain get/set property with no validation.
 */
namespace velteDor.Module
{
    /// <summary>
    /// 装置情報クラス
    /// </summary>
    class DeviceInfo
    {
        private bool m_isStorage;
        private string m_address;
        /// <summary>
        /// The port is kept as text, so nothing here checks that it is numeric or in range.
        /// </summary>
        private string m_port;
        private string m_name;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DeviceInfo()
        {
            // A new instance starts flagged as storage, with empty non-null strings, so every
            // property can be read before any is set.
            m_isStorage = true;
            m_address = string.Empty;
            m_port = string.Empty;
            m_name = string.Empty;
        }

        /// <summary>
        /// 一括収集装置か？
        /// </summary>
        public bool IsStorage
        {
            get { return m_isStorage; }
            set { m_isStorage = value; }
        }
        /// <summary>
        /// アドレス
        /// </summary>
        public string Address
        {
            get { return m_address; }
            set { m_address = value; }
        }
        /// <summary>
        /// ポート番号
        /// </summary>
        public string Port
        {
            get { return m_port; }
            set { m_port = value; }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
    }
}
