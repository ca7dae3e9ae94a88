using System;

using UnbServices;

namespace JalvaVik
{

public partial class UnbBrowser
{
    /// <summary>
    /// Creates the native browser for the node, with the default LCID (1033).
    /// </summary>
    private unsafe void Create(string nodeName)
    {
        CUnbBrowserImpl* pBrowserImpl = (CUnbBrowserImpl*)Module1.@new((uint)sizeof(CUnbBrowserImpl));
        if (pBrowserImpl == null)
        {
            throw new OutOfMemoryException();
        }
        *pBrowserImpl = default(CUnbBrowserImpl);
        pBrowserImpl->m_wszNodeName = LanmeRia.Convert.ComLPWSTRFromString(nodeName ?? string.Empty);
        pBrowserImpl->m_lcid = 1033;
        m_pBrowserImpl = pBrowserImpl;
    }

    /// <summary>
    /// Shows the alarm browser for the areas or the sources of the node (the browser's own node
    /// when empty). True and the picked item's id in value when one is picked; false and value
    /// unchanged when cancelled.
    /// </summary>
    private unsafe bool ShowAlarmBrowser(IntPtr parentWnd, string node, bool areas, ref string value)
    {
        if (string.IsNullOrEmpty(node))
        {
            node = LanmeRia.Convert.StringFromLPWSTR(m_pBrowserImpl->m_wszNodeName);
        }
        string itemId = value;
        if (!UniversalBrowser.Show(parentWnd, node, UnbBrowserCategories.OPC_AE, areas ? UniversalBrowser.AlarmAreas : UniversalBrowser.AlarmSources, m_pBrowserImpl->m_lcid, ref itemId))
        {
            return false;
        }
        value = itemId;
        return true;
    }
}

}
