namespace DradeVio.OpenApi
{
    /// <summary>
    /// This enum is set which type Soap message was sent.
    /// </summary>
    public enum OpenApiMessageType
    {
        /// <summary>
        /// Request from application to machine device.
        /// </summary>
        AppReq = 1,
        /// <summary>
        /// Response from application to machine device.
        /// </summary>
        AppRes = 2,
        /// <summary>
        /// Request from machine device to application.
        /// </summary>
        DevReq = 3,
        /// <summary>
        /// Response from machine device to application.
        /// </summary>
        DevRes = 4,
        /// <summary>
        /// Notification from machine device to application.
        /// </summary>
        DevRpt = 5,
        /// <summary>
        /// Type was unknown in OpenAPI library. 
        /// </summary>
        Unknown = 255,
    };   
}
