using ompServiceCtrl;

namespace ompTalralinWrapper.Util
{
    /// <summary>
    /// 定义Util namespace中，几个类共用的常数
    /// </summary>
    internal class UtilDef
    {
        
        #region 常数定义
        /// <summary>
        /// 用户设定文件名
        /// </summary>
        public const string AppCommonUserSettingsFileName = "UserSetting.xml";
        #endregion

        /// <summary>
        /// web serivce query ok or not
        /// </summary>
        public enum wsResultID
        {
            wsrTrue = 0,            // return true
            wsrFalse = 1,           // return false
            wsrWait = 2,           // return "" enum change new or wait response
            wsrUnknown = 3          // return unknown
        }
    }
}
