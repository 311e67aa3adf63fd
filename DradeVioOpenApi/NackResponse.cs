/*
 * Represents a NACK reply as an error code and a description, both required and fixed after
 * construction, with a readable text form and a check against a given code and description pair.
 */
using System;

namespace DradeVio.OpenApi
{
    /// <summary>
    /// WSDL のNACKタイプを表すクラス
    /// </summary>
    [Serializable()]
    class NackResponse
    {
        private string m_ErrorCode;
        private string m_Description;

        /// <summary>
        /// <see cref="NackResponse"/>クラスのインスタンスを初期化する。
        /// </summary>
        /// <param name="errorCode">エラーコード。</param>
        /// <param name="description">エラーコードの説明。</param>
        public NackResponse(string errorCode, string description)
        {
            // Null for either argument throws ArgumentNullException, so both fields are never null
            // afterwards; empty strings are accepted.
            if (null == errorCode)
            {
                throw new System.ArgumentNullException("errorCode");
            }
            if (null == description)
            {
                throw new System.ArgumentNullException("description");
            }

            m_ErrorCode = errorCode;
            m_Description = description;
        }

        /// <summary>
        /// <see cref="NackResponse"/>クラスのインスタンスの文字列表記を返す。
        /// </summary>
        /// <returns>
        /// <see cref="NackResponse"/>クラスのインスタンスの文字列表記。
        /// </returns>
        public override string ToString()
        {
            // Uses bare carriage returns as separators; for code "E1" and description "busy" the
            // result is "Application returned NACK response.\r ErrorCode :E1.\r Description :busy.
            // ".
            return string.Format("Application returned NACK response.\r ErrorCode :{0}.\r Description :{1}. ",
                m_ErrorCode,
                m_Description);
        }

        /// <summary>
        /// 現在のインスタンスが指定したエラーコードと説明を持っているかを指定する値を返す。
        /// </summary>
        /// <param name="errorCode">エラーコード。</param>
        /// <param name="description">エラーコードの説明。</param>
        /// <returns>
        /// 現在のインスタンスが指定したエラーコードと説明を持っている場合は<c>true</c>。
        /// また現在のインスタンスが指定したエラーコードと説明を持っていない場合は<c>false</c>。
        /// </returns>
        public bool Equals(string errorCode, string description)
        {
            // Both values must match, using ordinal, case-sensitive string comparison; since the
            // fields are never null, passing null for either argument simply yields false.
            return m_ErrorCode == errorCode && m_Description == description;
        }

        /// <summary>
        /// エラーコードを取得する。
        /// </summary>
        public string ErrorCode
        {
            get
            {
                return m_ErrorCode;
            }
        }

        /// <summary>
        /// 説明を取得する。
        /// </summary>
        public string Description
        {
            get
            {
                return m_Description;
            }
        }
    }
}
