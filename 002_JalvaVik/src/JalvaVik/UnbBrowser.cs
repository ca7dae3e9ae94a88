/*
 * Wraps a native browser object held through a raw pointer, created by the constructor from a node
 * name. It offers alarm-area and alarm-source browser dialogs, which both call one shared routine
 * and differ only by a boolean flag. It also exposes a locale ID stored on the native object. The
 * native object is released by calling its destroy routine, then freeing it, then clearing the
 * pointer, on both the Dispose path and the finalizer path.
 */
using System;
using System.Runtime.InteropServices;

namespace JalvaVik
{

public partial class UnbBrowser : IDisposable
{
    /// <summary>
    /// Native object owned by this instance; each release path nulls it after freeing, so a
    /// repeated Dispose finds null and frees nothing.
    /// </summary>
    private unsafe CUnbBrowserImpl* m_pBrowserImpl;

    ~UnbBrowser() { Dispose(false); }
    public UnbBrowser(string nodeName) { Create(nodeName); }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool ShowAlarmAreasBrowser(IntPtr parentWnd, string node, ref string value)
    {
        return ShowAlarmBrowser(parentWnd, node, true, ref value);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool ShowAlarmSourcesBrowser(IntPtr parentWnd, string node, ref string value)
    {
        return ShowAlarmBrowser(parentWnd, node, false, ref value);
    }

    public unsafe int LCID
    {
        // Reads and writes the value directly on the native object, with no copy kept on the
        // managed side.
        get { return m_pBrowserImpl->m_lcid; }
        set { m_pBrowserImpl->m_lcid = value; }
    }

    private unsafe void ReleaseOnDispose()
    {
        CUnbBrowserImpl* pBrowserImpl = m_pBrowserImpl;
        if (pBrowserImpl != null)
        {
            Module1.CUnbBrowserImpl_Destroy(pBrowserImpl);
            Module1.delete(pBrowserImpl);
        }
        m_pBrowserImpl = null;
    }

    private unsafe void Destroy()
    {
        CUnbBrowserImpl* pBrowserImpl = m_pBrowserImpl;
        if (pBrowserImpl != null)
        {
            Module1.CUnbBrowserImpl_Destroy(pBrowserImpl);
            Module1.delete(pBrowserImpl);
        }
        m_pBrowserImpl = null;
    }

    /// <summary>
    /// Element count of dimension nDim is ubound - lbound + 1, so bounds 0..4 give 5; returns 0 on
    /// success.
    /// </summary>
    private unsafe int GetSafeArraySizes(tagSAFEARRAY* sa, uint nDim, int* lBound, int* uBound, int* lSize)
    {
        int hr;
        // A negative HRESULT from either bound query is returned unchanged, and lSize is left
        // unwritten.
        if ((hr = Module1.SafeArrayGetLBound(sa, nDim, lBound)) < 0) return hr;
        if ((hr = Module1.SafeArrayGetUBound(sa, nDim, uBound)) < 0) return hr;
        *lSize = *uBound - *lBound + 1;
        return 0;
    }

    private unsafe void ReleaseOnFinalize()
    {
        CUnbBrowserImpl* pBrowserImpl = m_pBrowserImpl;
        if (pBrowserImpl != null)
        {
            Module1.CUnbBrowserImpl_Destroy(pBrowserImpl);
            Module1.delete(pBrowserImpl);
        }
        m_pBrowserImpl = null;
    }

    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            CUnbBrowserImpl* pBrowserImpl = m_pBrowserImpl;
            if (pBrowserImpl != null)
            {
                Module1.CUnbBrowserImpl_Destroy(pBrowserImpl);
                Module1.delete(pBrowserImpl);
            }
            m_pBrowserImpl = null;
        }
        else
        {
            // Finalizer path, reached with disposing false.
            ReleaseOnFinalize();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        // The native object is already freed, so finalization is suppressed.
        GC.SuppressFinalize(this);
    }
}

}
