using System.Security.Cryptography;
using System.Windows.Forms;

namespace installercreate
{
    /// <summary>
    /// 汎用サポートクラス
    /// </summary>
    public class GenericSupport
    {
        #region 定数

        /// <summary>
        /// 会社フォルダ
        /// </summary>
        public const string COMPANY_FOLDER = "ExampleVendor";

        /// <summary>
        /// アプリケーションタイトル(LK114)
        /// </summary>
        public const string APPLICATION_TITLE = "ExampleVendor LK-114_InstallerCreateTool";
        #endregion
    }
}
