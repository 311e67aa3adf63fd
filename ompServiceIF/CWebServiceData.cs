/*
 * Holds one service control object and the time it was last updated, through plain get and set
 * pairs; callers decide when each is set, and disposing releases nothing, including the held
 * object.
 */
using ompTalralinWrapper;

internal class CWebServiceData : System.IDisposable
{
    private OmpSrvcCtrlWrapper m_objOmpServiceCtrl;
    /// <summary>
    /// Stays default(DateTime) until SetLatestUpdateTime is first called.
    /// </summary>
    private System.DateTime m_objTime;
    public CWebServiceData() { }

    private void HandleException()
    {
    }

    public OmpSrvcCtrlWrapper GetOmpServiceCtrlObj()
    {
        return m_objOmpServiceCtrl;
    }
    public System.DateTime GetLatestUpdateTime()
    {
        return m_objTime;
    }

    public void SetOmpServiceCtrlObj(OmpSrvcCtrlWrapper objompServiceCtrl)
    {
        m_objOmpServiceCtrl = objompServiceCtrl;
    }
    public void SetLatestUpdateTime(System.DateTime objTime)
    {
        m_objTime = objTime;
    }

    protected virtual void Dispose(bool disposing) { }

    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
}
