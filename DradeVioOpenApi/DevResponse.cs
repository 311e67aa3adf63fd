/*
 * Holds one reply from the device as three values fixed at construction: the OpenAPI message text,
 * a MIME stream and a content ID, each exposed through a read-only property.
 */
using System.IO;
namespace DradeVio.OpenApi
{
    /// <summary>
    /// 装置からの応答クラス
    /// </summary>
    class DevResponse
    {
        private string _OpenAPIMessage;
        /// <summary>
        /// The stream is stored exactly as passed; this class never reads, rewinds or disposes it,
        /// so its position and lifetime stay with whoever uses MimeStream.
        /// </summary>
        private Stream _MimeStream;
        private string _ContentId;

        /// <summary>
        /// <see cref="DevResponse"/>クラスのインスタンスを初期化する。
        /// </summary>
        /// <param name="openAPIMessage">OpenAPIメッセージ</param>
        /// <param name="mimeStream">MIMEストリーム</param>
        /// <param name="contentId">ContentID</param>
        public DevResponse(string openAPIMessage, Stream mimeStream, string contentId)
        {
            _OpenAPIMessage = openAPIMessage;
            _MimeStream = mimeStream;
            _ContentId = contentId;
        }

        /// <summary>
        /// OpenAPIメッセージを取得する
        /// </summary>
        public string OpenAPIMessage
        {
            get
            {
                return _OpenAPIMessage;
            }
        }

        /// <summary>
        /// MIMEストリームを取得する
        /// </summary>
        public Stream MimeStream
        {
            get
            {
                return _MimeStream;
            }
        }

        /// <summary>
        /// ContentIDを取得する
        /// </summary>
        public string ContentId
        {
            get
            {
                return _ContentId;
            }
        }

    }
}
