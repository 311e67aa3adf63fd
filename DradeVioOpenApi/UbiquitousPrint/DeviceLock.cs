/*
 * Ties a setup client's logout to disposal, so creating an instance in a using block logs the
 * client out when the block ends, and classifies OpenAPI message names by whether they need a
 * login and whether they need the exclusive lock. The two checks are plain name tables: NeedLogin
 * accepts every name NeedDeviceLock accepts plus three more.
 */
using System;

namespace DradeVio.OpenApi.UbiquitousPrint
{
    /// <summary>
    /// 特殊なAPIの実行前に排他処理を行うクラス。IDisposableインターフェースを実装しており、
    /// using句の中でインスタンスを作成し、using句終了時に解放される。
    /// </summary>
    public class DeviceLock : IDisposable
    {
        private OpenApiSetupClient m_Client;

        /// <summary>
        /// Internal, so instances are created only from within this assembly.
        /// </summary>
        internal DeviceLock(OpenApiSetupClient client)
        {
            this.m_Client = client;
        }

        internal OpenApiSetupClient Client
        {
            get { return m_Client; }
        }

        /// <summary>
        /// DeviceLockを解放する。
        /// </summary>
        public void Dispose()
        {
            // Disposal does no other cleanup; each call only runs Logout on the stored client.
            m_Client.Logout();
        }

        /// <summary>
        /// ログインが必要かを調べる。
        /// </summary>
        /// <param name="messageName">OpenAPIのメッセージ名</param>
        /// <returns>ログインが必要な場合はtrue</returns>
        public static bool NeedLogin(string messageName)
        {
            // Names that require the lock also require login, so this check comes first; e.g.
            // "AppReqExtReboot" returns true here.
            if (NeedDeviceLock(messageName))
            {
                return true;
            }

            // These three need login but not the lock; matching is exact and case-sensitive, and
            // null or unknown names reach default and return false.
            switch (messageName)
            {
                case "AppReqExtGetBrowserApplicationCertificate":
                case "AppReqExtGetDeviceSetting":
                case "AppReqExtGetRemoteSetup":
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// 排他処理が必要かを調べる。
        /// </summary>
        /// <param name="messageName">OpenAPIのメッセージ名</param>
        /// <returns>排他処理が必要な場合はtrue</returns>
        public static bool NeedDeviceLock(string messageName)
        {
            // Exact, case-sensitive match against a fixed set of mostly Set, Delete and Reboot
            // messages plus several Get and log file messages; a null name reaches default and
            // yields false.
            switch (messageName)
            {
                case "AppReqExtDeleteApplication":
                case "AppReqExtDeleteBrowserCertificate":
                case "AppReqExtDeleteLanguageData":
                case "AppReqExtGetBrowserCertificateList":
                case "AppReqExtGetRemoteBrowserSetup":
                case "AppReqExtReboot":
                case "AppReqExtRebootRemoteSetup":
                case "AppReqExtSetAccountMap":
                case "AppReqExtSetAccountMapConfiguration":
                case "AppReqExtSetApplication":
                case "AppReqExtSetApplicationDetails":
                case "AppReqExtSetCustomControl":
                case "AppReqExtSetBrowserApplicationCertificate":
                case "AppReqExtSetBrowserCertificate":
                case "AppReqExtSetCertificate":
                case "AppReqExtSetConfigFile":
                case "AppReqExtSetCustomApplicationSetting":
                case "AppReqExtSetDeviceSetting":
                case "AppReqExtSetIcon":
                case "AppReqExtSetLanguageData":
                case "AppReqExtSetRemoteBrowserSetup":
                case "AppReqExtSetRemoteSetup":
                case "AppReqExtGetCounterData":
                case "AppReqExtGetLogFile":
                case "AppReqExtCreateLogFile":
                case "AppReqExtNotifyGetLogFile":
                case "AppReqExtChangeAuthenticationSetting":
                case "AppReqExtClearUserProperties":
                    return true;

                default:
                    return false;
            }
        }
    }
}
