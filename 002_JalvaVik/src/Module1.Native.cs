using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using b;

internal partial class Module1
{
    [FixedAddressValueType]
    internal static uint __native_dllmain_reason;

    [FixedAddressValueType]
    internal static uint __native_vcclrit_reason;

    [FixedAddressValueType]
    internal static __enative_startup_state __native_startup_state;

    [FixedAddressValueType]
    internal static bool lc;

    [FixedAddressValueType]
    internal static bool ld;

    [FixedAddressValueType]
    internal static bool le;

    [FixedAddressValueType]
    internal static int lf;

    [FixedAddressValueType]
    internal static bool ln;

    [FixedAddressValueType]
    internal static uint lu;

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* lv;

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* lw;

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void aaf(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void adt(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern HINSTANCE__* adg(uint p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void aff(ATL.am* p0, ushort* p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void aci(ATL.am* p0, ushort* p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int aku(ATL.dn* p0, HINSTANCE__* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void akq(ATL.dp* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void aie(ATL.am* p0, ushort p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern ATL.ATLSTRINGRESOURCEIMAGE* adi(HINSTANCE__* p0, HRSRC__* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void adc(ATL.am* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern ATL.CStringData* acl(ATL.CStringData* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int ach(ATL.ak* p0, HINSTANCE__* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void alc(ATL.dp* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void ade(ATL.am* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void alf(CDravarexServiceManagerImpl* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int ajz(uint* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void afz(CBrowseConfigureInterface* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void abw(ATL.am* p0, ATL.am* p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void abu(ATL.am* p0, ushort* p1, int p2, ATL.IAtlStringMgr* p3);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void amh(UNB_ERROR_INFO* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void amh(UNB_AFFECTED_ITEMS* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void amh(UNB_BROWSE_DATA* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void amn(uint p0, UNB_CONFIG_DATA** p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void aqb(CUnbBrowserImpl* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void agj(CBrowseConfigureInterface* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool yb();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool yc();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool zi();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void yf();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void yw();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void zh();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void yt(LanguageSupport* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void zu(m* p0, object p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _app_exit_callback();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _exit_callback();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int _atexit_m(delegate*<void> p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int _atexit_m_appdomain(delegate*<void> p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void apo();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void zm();

    #region Filled by the jobs' issues

    internal unsafe static void aaw(CAlarmOleEditorsImpl* h) { throw new System.NotImplementedException(); }
    internal unsafe static void CUnbBrowserImpl_Destroy(CUnbBrowserImpl* h) { throw new System.NotImplementedException(); }
    internal unsafe static int ServiceManagerImplStart(CDravarexServiceManagerImpl* h) { throw new System.NotImplementedException(); }
    internal unsafe static int ServiceManagerImplStop(CDravarexServiceManagerImpl* h) { throw new System.NotImplementedException(); }
    internal unsafe static void ServiceManagerImplDestruct(CDravarexServiceManagerImpl* h) { throw new System.NotImplementedException(); }
    internal unsafe static CExpressionEditorImpl* aio(CExpressionEditorImpl* h, JalvaVik.ExpressionEditor owner) { throw new System.NotImplementedException(); }
    internal unsafe static int BrowseConfigureInterfaceBrowse(CBrowseConfigureInterface* h, UNB_POSITION* pBrowsePosition, UNB_BROWSE_TYPE iFilter, UNB_CACHE_TYPE iCache, uint* pdwCount, UNB_BROWSE_DATA** ppItemData, UNB_ERROR_INFO* pError) { throw new System.NotImplementedException(); }
    internal unsafe static int BrowseConfigureInterfaceAdd(CBrowseConfigureInterface* h, UNB_POSITION* pParentBrowsePosition, uint dwCount, UNB_ITEM_IDENT* pItems, UNB_ITEM_DATA* pItemsData, UNB_ERROR_INFO** ppError, UNB_ITEM_PROPERTIES** ppItemProperties, uint* pdwAffectedCount, UNB_AFFECTED_ITEMS** ppAffectedItems) { throw new System.NotImplementedException(); }
    internal unsafe static int BrowseConfigureInterfaceRemove(CBrowseConfigureInterface* h, UNB_POSITION* pParentBrowsePosition, uint dwCount, UNB_ITEM_IDENT* pItems, UNB_ERROR_INFO** ppError, uint* pdwAffectedCount, UNB_AFFECTED_ITEMS** ppAffectedItems) { throw new System.NotImplementedException(); }
    internal unsafe static int BrowseConfigureInterfaceUpdate(CBrowseConfigureInterface* h, UNB_POSITION* pParentBrowsePosition, uint dwCount, UNB_ITEM_IDENT* pItems, UNB_ITEM_ATTRIB* pAttributes, UNB_ERROR_INFO** ppError, uint* pdwAffectedCount, UNB_AFFECTED_ITEMS** ppAffectedItems) { throw new System.NotImplementedException(); }
    internal unsafe static int BrowseConfigureInterfaceCustomAction(CBrowseConfigureInterface* h, ushort* szXMLRequest, ushort** pszXMLResponse) { throw new System.NotImplementedException(); }
    internal unsafe static void BrowseConfigureInterfaceDestruct(CBrowseConfigureInterface* h) { throw new System.NotImplementedException(); }
    internal unsafe static int agd(CBrowseConfigureInterface* h, CBrowseConfigureInterface.COperation* pOperation) { throw new System.NotImplementedException(); }
    internal unsafe static int age(CBrowseConfigureInterface* h, CBrowseConfigureInterface.COperation* pOperation) { throw new System.NotImplementedException(); }
    internal unsafe static int agf(CBrowseConfigureInterface* h, CBrowseConfigureInterface.COperation* pOperation) { throw new System.NotImplementedException(); }
    internal unsafe static int agg(CBrowseConfigureInterface* h, CBrowseConfigureInterface.COperation* pOperation) { throw new System.NotImplementedException(); }
    internal unsafe static int agh(CBrowseConfigureInterface* h, CBrowseConfigureInterface.COperation* pOperation) { throw new System.NotImplementedException(); }

    #endregion
}
