namespace DradeVio.OpenApi
{
    /// <summary>
    /// OpenApiRequestクラスのイベント引数です。
    /// </summary>
    internal class OpenApiRequestEventArgs : OpenApiEventArgs
    {
        /// <summary>
        /// レスポンスです。
        /// </summary>
        private OpenApiMessage m_Response;

        /// <summary>
        /// 指定した値で初期化します。
        /// </summary>
        /// <param name="address">アドレス。</param>
        /// <param name="message">リクエストメッセージ。</param>
        public OpenApiRequestEventArgs(string address, OpenApiMessage message)
            : base(address, message)
        {
            m_Response = OpenApiMessage.CreateResponseMessage(message);
        }

        /// <summary>
        /// リクエストを取得します。
        /// </summary>
        public OpenApiMessage Request
        {
            get { return m_Message; }
        }

        /// <summary>
        /// レスポンスを取得または設定します。
        /// </summary>
        public OpenApiMessage Response
        {
            get { return m_Response; }
            set { m_Response = value; }
        }
    }
}
