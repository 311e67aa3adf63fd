/*
 * Drives administrative setup of a multifunction device over OpenAPI. Each operation fills an XML
 * body template with a function-version element, usually the stored auth key and an optional
 * setting fragment, sends it through one shared OpenApiRequest and turns a NACK reply into an
 * ApplicationException carrying the reply's description. LoginAdmin stores the auth key that the
 * setting, remote-setup and reboot calls embed, and Logout clears it, so those calls belong
 * between a successful login and logout. Remote-setup and domain calls use a separate fixed
 * version, and ConfirmPowerOn needs no login and reports failure as false instead of throwing.
 */
using System;
using System.Threading;
using System.Xml;
using DradeVio.OpenApi.UbiquitousPrint;

namespace DradeVio.OpenApi
{
    /// <summary>
    /// 複合機のセットアップを行うクライアントです。
    /// </summary>
    internal class OpenApiSetupClient
    {
        /// <summary>
        /// OpenAPIの認証のログインリクエストメッセージの本文です。
        /// </summary>
        private const string c_AppReqExtLogin = "<AppReqExtLogin>{0}<OperatorInfo><UserName>Admin</UserName><UserPassword>{1}</UserPassword></OperatorInfo><DeviceLock>{2}</DeviceLock></AppReqExtLogin>";

        /// <summary>
        /// OpenAPIの認証のログアウトリクエストメッセージの本文です。
        /// </summary>
        private const string c_AppReqExtLogout = "<AppReqExtLogout>{0}<OperatorInfo><AuthKey>{1}</AuthKey></OperatorInfo></AppReqExtLogout>";

        /// <summary>
        /// OpenAPIのユビキタスプリント設定要求メッセージの本文です。
        /// </summary>
        private const string c_AppReqExtSetDeviceSettingUbiquitousPrintSetting = "<AppReqExtSetDeviceSetting>{0}<OperatorInfo><AuthKey>{1}</AuthKey></OperatorInfo><SettingType>13</SettingType>{2}</AppReqExtSetDeviceSetting>";

        /// <summary>
        /// OpenAPIのユビキタスプリント設定取得要求メッセージの本文です。
        /// </summary>
        private const string c_AppReqExtGetDeviceSettingUbiquitousPrintSetting = "<AppReqExtGetDeviceSetting>{0}<OperatorInfo><AuthKey>{1}</AuthKey></OperatorInfo><SettingType>13</SettingType></AppReqExtGetDeviceSetting>";

        /// <summary>
        /// OpenAPIの装置情報取得要求メッセージの本文です。
        /// </summary>
        private const string c_AppReqExtGetDeviceInfo = "<AppReqExtGetDeviceInfo>{0}<DeviceInfoType>{1}</DeviceInfoType></AppReqExtGetDeviceInfo>";

        /// <summary>
        /// OpenAPIリモートセットアップ設定要求メッセージの本文です。
        /// </summary>
        private const string c_AppReqExtSetRemoteSetup = "<AppReqExtSetRemoteSetup>{0}<OperatorInfo><AuthKey>{1}</AuthKey></OperatorInfo>{2}</AppReqExtSetRemoteSetup>";

        /// <summary>
        /// OpenAPIリモートセットアップ取得要求メッセージの本文です。
        /// </summary>
        private const string c_AppReqExtGetRemoteSetup = "<AppReqExtGetRemoteSetup>{0}<OperatorInfo><AuthKey>{1}</AuthKey></OperatorInfo></AppReqExtGetRemoteSetup>";

        /// <summary>
        /// OpenAPI電源ON確認要求メッセージの本文です。
        /// </summary>
        private const string c_AppReqExtConfirm3 = "<AppReqExtConfirm>{0}<Item>3</Item></AppReqExtConfirm>";

        /// <summary>
        /// HTTP-IPP設定のためのXMLのフォーマットです。
        /// </summary>
        private const string c_EnableHttpIppSetting = "<HttpSetting><Enable>2</Enable><HttpIppSetting><Enable>{0}</Enable></HttpIppSetting></HttpSetting>";

        /// <summary>
        /// OpenAPIのトポロジー設定要求メッセージの本文です。
        /// </summary>
        private const string c_AppReqExtSetDeviceSettingUbiquitousPrintSettingTopologyListSetting = "<AppReqExtSetDeviceSetting>{0}<OperatorInfo><AuthKey>{1}</AuthKey></OperatorInfo><SettingType>19</SettingType>{2}</AppReqExtSetDeviceSetting>";

        /// <summary>
        /// OpenAPIのトポロジー取得要求メッセージの本文です。
        /// </summary>
        private const string c_AppReqExtGetDeviceSettingUbiquitousPrintSettingTopologyListSetting = "<AppReqExtGetDeviceSetting>{0}<OperatorInfo><AuthKey>{1}</AuthKey></OperatorInfo><SettingType>19</SettingType></AppReqExtGetDeviceSetting>";

        /// <summary>
        /// OpenAPIのリモートセットアップ再起動要求メッセージの本文です。
        /// </summary>
        private const string c_AppReqExtRebootRemoteSetup = "<AppReqExtRebootRemoteSetup>{0}<OperatorInfo><AuthKey>{1}</AuthKey></OperatorInfo></AppReqExtRebootRemoteSetup>";

        /// <summary>
        /// OpenAPIのドメイン情報取得メッセージの本文です。
        /// </summary>
        private const string c_AppReqExtGetTopologySetting = "<AppReqExtGetTopologySetting>{0}</AppReqExtGetTopologySetting>";

        /// <summary>
        /// メッセージを送受信するためのOpenApiRequestです。
        /// </summary>
        private OpenApiRequest m_Request;

        /// <summary>
        /// 認証キーです。
        /// </summary>
        private string m_AuthKey;

        /// <summary>
        /// 装置から取得した機能バージョンです。
        /// </summary>
        private FunctionVersion m_FunctionVersion;
        
        /// <summary>
        /// ゼロEDIT用のファンクションバージョンです。
        /// </summary>
        private FunctionVersion m_FunctionVersionForZed;

        /// <summary>
        /// 登録可能バージョンの配列を取得または設定します。
        /// </summary>
        private FunctionVersion[] m_RegisterableVersions;

        /// <summary>
        /// アプリケーション識別子を取得または設定します。
        /// </summary>
        private string m_ApplicationId;

        /// <summary>
        /// ソリューションキーを取得または設定します。
        /// </summary>
        private string m_SolutionKey;

        /// <summary>
        /// OpenAPI設定の変更有無を取得または設定します。
        /// </summary>
        private bool m_ChangedOpenApiSetting;

        /// <summary>
        /// Setup動作時のウエイトを取得または設定します。
        /// </summary>
        private int m_WaitTime;

        /// <summary>
        /// Simwinウエイト有効設定を取得または設定します。
        /// </summary>
        private bool m_EnableSimwinWait;
        
        /// <summary>
        /// 指定したIPアドレスとポート番号で初期化します。
        /// </summary>
        /// <param name="address">IPアドレス</param>
        /// <param name="port">ポート番号</param>
        public OpenApiSetupClient(string address, int port, bool useSsl)
            : this(new OpenApiRequest(address, port, useSsl))
        {
        }

        /// <summary>
        /// 指定したIPアドレスとポート番号で初期化します。
        /// </summary>
        /// <param name="request">リクエスト。</param>
        public OpenApiSetupClient(OpenApiRequest request)
        {
            // Connection settings such as address, port, SSL, timeout and OpenAPI credentials live
            // in this request object, and the properties below read and write them directly.
            // Sharing the instance with other code therefore shares those settings.
            m_Request = request;

            // Both versions start as Setup 3.5. The FunctionVersion property replaces only this
            // one, so remote-setup and domain-information requests keep sending Setup 3.5 while
            // login, device-setting, power-on and reboot requests follow the replacement.
            m_FunctionVersion = new FunctionVersion(OpenApiApplicationType.Setup, 3, 5);
            m_FunctionVersionForZed = new FunctionVersion(OpenApiApplicationType.Setup, 3, 5);
            // The default list holds twelve application kinds, each at version 4.0; the
            // RegisterableVersions property can replace the whole array.
            m_RegisterableVersions = new FunctionVersion[]
            {
                new FunctionVersion(OpenApiApplicationType.Authentication, 4, 0),
                new FunctionVersion(OpenApiApplicationType.AuthenticationBrowser, 4, 0),
                new FunctionVersion(OpenApiApplicationType.GeneralBrowser, 4, 0),
                new FunctionVersion(OpenApiApplicationType.ScanBrowser, 4, 0),
                new FunctionVersion(OpenApiApplicationType.PullPrintBrowser, 4, 0),
                new FunctionVersion(OpenApiApplicationType.OtherA, 4, 0),
                new FunctionVersion(OpenApiApplicationType.PullPrint, 4, 0),
                new FunctionVersion(OpenApiApplicationType.ScanTypeD, 4, 0),
                new FunctionVersion(OpenApiApplicationType.ScreenSaver, 4, 0),
                new FunctionVersion(OpenApiApplicationType.JobLog, 4, 0),
                new FunctionVersion(OpenApiApplicationType.ScanTypeS, 4, 0),
                new FunctionVersion(OpenApiApplicationType.BrowserLauncher, 4, 0)
            };
        }

        /// <summary>
        /// IPアドレスを取得または設定します。
        /// </summary>
        public string Address
        {
            get { return m_Request.Address; }
            // Writes through to the shared request, so the next call goes to the new address.
            set { m_Request.Address = value; }
        }

        /// <summary>
        /// ポート番号を取得または設定します。
        /// </summary>
        public int Port
        {
            get { return m_Request.Port; }
            set { m_Request.Port = value; }
        }

        /// <summary>
        /// SSLの使用を取得または設定します。
        /// </summary>
        public bool Ssl
        {
            get { return m_Request.UseSsl; }
            set { m_Request.UseSsl = value; }
        }

        /// <summary>
        /// リクエストタイムアウト時間をミリ秒で取得または設定します。
        /// </summary>
        public int RequestTimeout
        {
            // Value is in milliseconds; ConfirmPowerOn temporarily overrides it with 3000 and
            // restores the previous value afterwards.
            get { return m_Request.RequestTimeout; }
            set { m_Request.RequestTimeout = value; }
        }

        /// <summary>
        /// 認証キーを取得します。
        /// </summary>
        public string AuthKey
        {
            // Null until the first LoginAdmin, then the key from the last successful login, and
            // empty after Logout.
            get { return m_AuthKey; }
        }

        /// <summary>
        /// ソリューションキーを取得または設定します。
        /// </summary>
        public string SolutionKey
        {
            get { return m_SolutionKey; }
            set { m_SolutionKey = value; }
        }

        /// <summary>
        /// ファンクションバージョンを取得または設定します。
        /// </summary>
        public FunctionVersion FunctionVersion
        {
            get { return m_FunctionVersion; }
            // Replacing the version changes the version element of login, logout, device-setting,
            // power-on and reboot bodies, but not remote-setup or domain-information ones.
            set { m_FunctionVersion = value; }
        }

        /// <summary>
        /// 登録可能バージョンを取得または設定します。
        /// </summary>
        public FunctionVersion[] RegisterableVersions
        {
            // The array itself is handed out, so changing its elements through the getter changes
            // this client's list.
            get { return m_RegisterableVersions; }
            set { m_RegisterableVersions = value; }
        }

        /// <summary>
        /// アプリケーション識別子を取得または設定します。
        /// </summary>
        public string ApplicationId
        {
            get { return m_ApplicationId; }
            set { m_ApplicationId = value; }
        }

        /// <summary>
        /// OpenAPI設定の変更有無を取得または設定します。
        /// </summary>
        public bool ChangedOpenApiSetting
        {
            get { return m_ChangedOpenApiSetting; }
            set { m_ChangedOpenApiSetting = value; }
        }

        /// <summary>
        /// Simwinウエイト有効設定を取得または設定します。
        /// </summary>
        public bool EnableSimwinWait
        {
            get { return m_EnableSimwinWait; }
            set { m_EnableSimwinWait = value; }
        }

        /// <summary>
        /// OpenAPIユーザー名を取得または設定します。
        /// </summary>
        public string OpenApiUserName
        {
            get { return m_Request.OpenApiUserName; }
            set { m_Request.OpenApiUserName = value; }
        }

        /// <summary>
        /// OpenAPIパスワードを取得または設定します。
        /// </summary>
        public string OpenApiPassword
        {
            get { return m_Request.OpenApiPassword; }
            set { m_Request.OpenApiPassword = value; }
        }

        #region 操作

        /// <summary>
        /// 管理者のログインを行います。
        /// </summary>
        /// <param name="adminPassword">管理者パスワード。</param>
        /// <param name="deviceLock">デバイス使用中ロックの有無。</param>
        /// <returns>認証キー。</returns>
        public string LoginAdmin(string adminPassword, bool deviceLock = true)
        {
            // The password is XML-escaped so characters such as & or < cannot break the body.
            // deviceLock true is sent as 1 and false as 2, and the user name is always Admin.
            string body = string.Format(c_AppReqExtLogin, m_FunctionVersion.ToXmlString(), System.Security.SecurityElement.Escape(adminPassword), deviceLock ? "1" : "2");
            OpenApiMessage req = new OpenApiMessage(body);
            // Sends synchronously through the shared request; exceptions thrown by Request are not
            // caught here and reach the caller.
            OpenApiMessage res = m_Request.Request(req);
            // On NACK the previous auth key stays as it was and nothing is stored.
            if (res.HasNackResponse)
            {
                // The NACK description becomes the exception message, the same pattern every
                // throwing call in this class uses.
                throw new ApplicationException(res.NackResponse.Description);
            }

            // Stored for every later call that embeds OperatorInfo/AuthKey, until Logout clears
            // it.
            m_AuthKey = res["OperatorInfo/AuthKey"];
            return m_AuthKey;
        }

        /// <summary>
        /// ログアウトを行います。
        /// </summary>
        public void Logout()
        {
            try
            {
                string body = string.Format(c_AppReqExtLogout, m_FunctionVersion.ToXmlString(), m_AuthKey);
                OpenApiMessage req = new OpenApiMessage(body);
                OpenApiMessage res = m_Request.Request(req);
                // The wait runs only after an accepted logout with a positive m_WaitTime, which is
                // then reset to 0, so each set value causes at most one wait.
                if (!res.HasNackResponse && m_WaitTime > 0)
                {
                    Thread.Sleep(m_WaitTime);
                    m_WaitTime = 0;
                }
            }
            finally
            {
                // Runs even when the request throws, so the client never keeps a key after a
                // logout attempt; later authenticated calls then send an empty key.
                m_AuthKey = string.Empty;
            }
        }

        /// <summary>
        /// ユビキタスプリント設定を設定します。
        /// </summary>
        /// <param name="settingXml">ユビキタスプリント設定XMLのBody部分。</param>
        public void SetDeviceSettingWithUbiquitousPrint(string settingXml)
        {
            // settingXml is inserted verbatim, not escaped, so it has to be a well-formed XML
            // fragment already. This template sends SettingType 13, its only difference from the
            // topology variant.
            string body = string.Format(
                c_AppReqExtSetDeviceSettingUbiquitousPrintSetting,
                m_FunctionVersion.ToXmlString(),
                m_AuthKey,
                settingXml);

            OpenApiMessage req = new OpenApiMessage(body);
            OpenApiMessage res = m_Request.Request(req);
            if (res.HasNackResponse)
            {
                throw new ApplicationException(res.NackResponse.Description);
            }
        }

        /// <summary>
        /// トポロジー設定を設定します。
        /// </summary>
        /// <param name="settingXml">トポロジー設定XMLのBody部分。</param>
        public void SetDeviceSettingWithTopologyListSetting(string settingXml)
        {
            // Same flow as SetDeviceSettingWithUbiquitousPrint, but the template sends SettingType
            // 19.
            string body = string.Format(
                c_AppReqExtSetDeviceSettingUbiquitousPrintSettingTopologyListSetting,
                m_FunctionVersion.ToXmlString(),
                m_AuthKey,
                settingXml);

            OpenApiMessage req = new OpenApiMessage(body);
            OpenApiMessage res = m_Request.Request(req);
            if (res.HasNackResponse)
            {
                throw new ApplicationException(res.NackResponse.Description);
            }
        }

        /// <summary>
        /// ユビキタスプリント設定を取得します。
        /// </summary>
        /// <returns>ユビキタスプリント設定XMLのBody部分。</returns>
        public OpenApiMessage GetDeviceSettingWithUbiquitousPrint()
        {
            // Requires a prior login because the body embeds the stored key; an empty key left by
            // Logout is sent as it is.
            string body = string.Format(
                c_AppReqExtGetDeviceSettingUbiquitousPrintSetting,
                m_FunctionVersion.ToXmlString(),
                m_AuthKey);

            OpenApiMessage req = new OpenApiMessage(body);
            OpenApiMessage res = m_Request.Request(req);
            if (res.HasNackResponse)
            {
                throw new ApplicationException(res.NackResponse.Description);
            }

            // The whole reply message is returned, not only the setting fragment, so nodes are
            // read from it by the caller.
            return res;
        }

        /// <summary>
        /// トポロジー設定を取得します。
        /// </summary>
        /// <returns>トポロジー設定XMLのBody部分。</returns>
        public OpenApiMessage GetDeviceSettingWithTopologyListSetting()
        {
            // Same as GetDeviceSettingWithUbiquitousPrint, but requesting SettingType 19.
            string body = string.Format(
                c_AppReqExtGetDeviceSettingUbiquitousPrintSettingTopologyListSetting,
                m_FunctionVersion.ToXmlString(),
                m_AuthKey);

            OpenApiMessage req = new OpenApiMessage(body);
            OpenApiMessage res = m_Request.Request(req);
            if (res.HasNackResponse)
            {
                throw new ApplicationException(res.NackResponse.Description);
            }

            return res;
        }

        /// <summary>
        /// よく見る：アドレス帳-->ソフトウェアキーボードおよびIPアドレス入力-->HTTP-IPP設定を有効(チェック)にします。
        /// </summary>
        public void EnableHttpIppSetting()
        {
            // Sends 2 in the inner HttpIppSetting Enable; the outer HttpSetting Enable is fixed at
            // 2 in the template.
            SetRemoteSetup(string.Format(c_EnableHttpIppSetting, 2));
        }

        /// <summary>
        /// リモートセットアップを設定します。
        /// </summary>
        /// <param name="settingXml">リモートセットアップ設定XML。</param>
        private void SetRemoteSetup(string settingXml)
        {
            // Uses m_FunctionVersionForZed rather than m_FunctionVersion, so this request keeps
            // the Setup 3.5 version even after FunctionVersion is replaced.
            string body = string.Format(c_AppReqExtSetRemoteSetup, m_FunctionVersionForZed.ToXmlString(), m_AuthKey, settingXml);
            OpenApiMessage req = new OpenApiMessage(body);
            OpenApiMessage res = m_Request.Request(req);
            // A rejected setting throws, so both EnableHttpIppSetting and the property setter pass
            // the failure on.
            if (res.HasNackResponse)
            {
                throw new ApplicationException(res.NackResponse.Description);
            }
        }

        /// <summary>
        /// よく見る：アドレス帳-->ソフトウェアキーボードおよびIPアドレス入力-->HTTP-IPP設定を有効になっているかどうかを取得します。
        /// </summary>
        public bool EnabledHttpIppSetting
        {
            get
            {
                // A NACK from GetRemoteSetup throws, so reading this property can raise
                // ApplicationException instead of returning false.
                OpenApiMessage res = GetRemoteSetup();
                XmlNode node;
                // True only when both the outer HttpSetting Enable and the inner HttpIppSetting
                // Enable exist and equal 2. A missing node or any other value, such as 1, gives
                // false.
                if (res.TryGetXmlNode("HttpSetting/Enable", out node))
                {
                    if (node.InnerText != "2")
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                // Checked only after the outer Enable has passed; for example, outer 2 with inner
                // 1 returns false here.
                if (res.TryGetXmlNode("HttpSetting/HttpIppSetting/Enable", out node))
                {
                    if (node.InnerText != "2")
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                return true;
            }

            // true writes 2 and false writes 1 into the inner Enable, while the outer Enable stays
            // 2 either way. After setting false, the getter returns false because of the inner
            // value.
            set
            {
                // よく見る：アドレス帳-->ソフトウェアキーボードおよびIPアドレス入力-->HTTP-IPP設定
                SetRemoteSetup(string.Format(c_EnableHttpIppSetting, value ? 2 : 1));
            }
        }
        /// <summary>
        /// リモートセットアップを取得します。
        /// </summary>
        /// <returns>リモートセットアップXML。</returns>
        private OpenApiMessage GetRemoteSetup()
        {
            // Like SetRemoteSetup, this uses the separate Setup 3.5 version and needs the stored
            // auth key.
            string body = string.Format(c_AppReqExtGetRemoteSetup, m_FunctionVersionForZed.ToXmlString(), m_AuthKey);
            OpenApiMessage req = new OpenApiMessage(body);
            OpenApiMessage res = m_Request.Request(req);
            if (res.HasNackResponse)
            {
                throw new ApplicationException(res.NackResponse.Description);
            }

            return res;
        }
        
        /// <summary>
        /// 複合機が起動しているかどうかを確認します。
        /// </summary>
        /// <returns>起動していればtrue。</returns>
        public bool ConfirmPowerOn()
        {
            string body = string.Format(c_AppReqExtConfirm3, m_FunctionVersion.ToXmlString());
            OpenApiMessage req = new OpenApiMessage(body);

            // The caller's timeout is saved so that the short probe timeout does not carry over
            // into later requests.
            int previousTimeout = m_Request.RequestTimeout;
            try
            {
                // A 3000 ms limit keeps the probe short when the device is off; for example, a
                // previous 30000 ms timeout is put back in finally.
                m_Request.RequestTimeout = 3000;
                // The body carries only the current version and no auth key, so no login is
                // needed.
                OpenApiMessage res = m_Request.Request(req);
                // A NACK counts as not running.
                if (res.HasNackResponse)
                {
                    return false;
                }

                return true;
            }
            catch
            {
                // Any exception, including a timeout or connection failure, is reported as false
                // rather than passed on.
                return false;
            }
            finally
            {
                // Runs on every path, including the early returns and exceptions, so the caller's
                // timeout is always restored.
                m_Request.RequestTimeout = previousTimeout;
            }
        }

        /// <summary>
        /// 複合機を再起動します。
        /// </summary>
        public void RebootDevice()
        {
            // Requires a prior login for the key and uses m_FunctionVersion. A NACK throws;
            // otherwise the method returns without waiting for the device.
            string body = string.Format(c_AppReqExtRebootRemoteSetup, m_FunctionVersion.ToXmlString(), m_AuthKey);
            OpenApiMessage req = new OpenApiMessage(body);
            OpenApiMessage res = m_Request.Request(req);
            if (res.HasNackResponse)
            {
                throw new ApplicationException(res.NackResponse.Description);
            }
        }

        /// <summary>
        /// ドメイン情報を取得する
        /// </summary>
        /// <returns>ドメイン設定XML。</returns>
        public OpenApiMessage GetDomainInformation()
        {
            // The template has only the version placeholder, so the body carries no auth key and
            // string.Format ignores the extra argument. The version sent is the fixed Setup 3.5.
            string body = string.Format(c_AppReqExtGetTopologySetting, m_FunctionVersionForZed.ToXmlString(), m_AuthKey);
            OpenApiMessage req = new OpenApiMessage(body);
            OpenApiMessage res = m_Request.Request(req);
            if (res.HasNackResponse)
            {
                throw new ApplicationException(res.NackResponse.Description);
            }

            return res;
        }

        #endregion
    }
}
