using System;

namespace DradeVio.OpenApi
{
    /// <summary>
    /// OpenApiクライアントのイベント引数の基本クラスです。
    /// </summary>
    internal abstract class OpenApiEventArgs : EventArgs
    {
        /// <summary>
        /// 送信元のアドレスです。
        /// </summary>
        private string m_Address;

        /// <summary>
        /// メッセージです。
        /// </summary>
        protected OpenApiMessage m_Message;

        /// <summary>
        /// 指定した値で初期化します。
        /// </summary>
        /// <param name="address">アドレス。</param>
        /// <param name="message">メッセージ。</param>
        public OpenApiEventArgs(string address, OpenApiMessage message)
        {
            m_Address = address;
            m_Message = message;
        }

        /// <summary>
        /// アドレスを取得します。
        /// </summary>
        public string Address
        {
            get { return m_Address; }
        }

        /// <summary>
        /// アプリケーションの種類を取得します。
        /// </summary>
        public OpenApiApplicationType ApplicationType
        {
            get { return m_Message.FunctionVersion.ApplicationType; }
        }

        /// <summary>
        /// メッセージを取得します。
        /// </summary>
        public OpenApiMessage Message
        {
            get { return m_Message; }
        }
    }
}
