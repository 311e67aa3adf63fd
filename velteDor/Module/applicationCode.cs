using velteDor.Util;

namespace velteDor.Module
{
    /// <summary>
    /// 設定ファイル処理のエラーコード（UtilDef の共通エラーコードと同じ値）
    /// </summary>
    public enum applicationCode
    {
        /// <summary>引数エラー（ArgumentNullException）</summary>
        パラメータErr = UtilDef.Common_302_ArgumentNullException,
        /// <summary>XML操作エラー</summary>
        XML操作Err = UtilDef.Common_314_XmlException,
        /// <summary>実行時エラー</summary>
        RuntimeErr = UtilDef.Common_399_Exception,
        /// <summary>書込み引数エラー</summary>
        引数エラー = UtilDef.Common_401_XmlWriteNonFile,
        /// <summary>読込み引数エラー（ファイルなし）</summary>
        読込引数エラー = UtilDef.Common_402_XmlReadNonFile,
        /// <summary>設定情報ファイルエラー</summary>
        設定情報ファイルErr = UtilDef.Common_403_XmlReadItems,
        /// <summary>設定引数エラー（ノードなし）</summary>
        設定引数エラー = UtilDef.Common_404_XmlReadNonNode,
        /// <summary>設定項目エラー</summary>
        設定項目エラー = UtilDef.Common_405_XmlReadNodeItems,
        /// <summary>暗号化引数エラー</summary>
        暗号化引数エラー = UtilDef.Common_406_XmlEncryptItemsNull,
        /// <summary>復号化引数エラー</summary>
        復号化引数エラー = UtilDef.Common_407_XmlDecryptItemsNull
    }
}
