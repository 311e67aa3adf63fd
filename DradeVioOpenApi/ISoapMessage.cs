namespace DradeVio.OpenApi
{
    /// <summary>
    /// Interface definition of SOAP message.
    /// </summary>
    internal interface ISoapMessage
    {
        /// <summary>
        /// Get SOAP message string.
        /// </summary>
        /// <returns>SOAP message string.</returns>
        string GetSoapMessageString();

        /// <summary>
        /// HTTP content type.
        /// </summary>
        string ContentType
        {
            get;
        }

        /// <summary>
        /// SOAP message text.
        /// </summary>
        string Text
        {
            get;
        }
    }
}
