/// <summary>
/// Copies a null-terminated native signed-byte buffer into a string; constructing an instance
/// resets the shared static flag.
/// </summary>
internal class COmpServiceIFLog
{
    private static bool m_bWriteLog;
    public COmpServiceIFLog()
    {
        m_bWriteLog = false;
    }

    public static unsafe string ConvertCharPtrToString(sbyte* pszLog)
    {
        return new string(pszLog);
    }
}
