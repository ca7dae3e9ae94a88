/*
 * Holds the native side of the wrappers: externs into native code, plus managed bodies for the
 * service manager, the browse-configure interface, the expression editor, and the alarm browser
 * and editors. Each BrowseConfigureInterface call goes through RunOperation. RunOperation packs
 * the arguments as 64-bit numbers into a COperation, passes it to ExecuteOperation and returns the
 * result written back. Each Handle…Operation method reads the same argument slots that its
 * matching call fills, and serves them through ConfigurationService. Strings and arrays that cross
 * the interface are COM task memory: NewRawKey, NewErrorInfos and the browse handler allocate
 * them, and FreeRawKey, FreeItemDataValues and FreeBrowseData release them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using CrtImplementationDetails;
using UnbServices;

internal partial class Module1
{
    [FixedAddressValueType]
    internal static uint __native_dllmain_reason;

    [FixedAddressValueType]
    internal static uint __native_vcclrit_reason;

    [FixedAddressValueType]
    internal static __enative_startup_state __native_startup_state;

    [FixedAddressValueType]
    internal static bool initializedPerProcess;

    [FixedAddressValueType]
    internal static bool ld;

    [FixedAddressValueType]
    internal static bool initializedNative;

    [FixedAddressValueType]
    internal static int domainCount;

    [FixedAddressValueType]
    internal static bool ranNativeStartup;

    [FixedAddressValueType]
    internal static uint __exit_list_size;

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_m;

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_m;

    /// <summary>
    /// None of the externs from here on has a managed body. MethodCodeType.Native marks each as
    /// implemented in native code, and SuppressUnmanagedCodeSecurity lets a call skip the
    /// unmanaged-code permission check.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ReleaseBstrData(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void AtlThrow(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern HINSTANCE__* AtlFindStringResourceInstance(uint p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void AssignStringChars(ATL.CSimpleStringW* p0, ushort* p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void SetStringChars(ATL.CSimpleStringW* p0, ushort* p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int LoadAnsiStringFromInstance(ATL.CStringA* p0, HINSTANCE__* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void ForkAnsi(ATL.CSimpleStringA* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void AssignChar(ATL.CSimpleStringW* p0, ushort p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern ATL.ATLSTRINGRESOURCEIMAGE* AtlGetStringResourceImage(HINSTANCE__* p0, HRSRC__* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void Fork(ATL.CSimpleStringW* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern ATL.CStringData* CloneStringData(ATL.CStringData* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int LoadStringFromInstance(ATL.CStringW* p0, HINSTANCE__* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void ReallocateAnsi(ATL.CSimpleStringA* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void Reallocate(ATL.CSimpleStringW* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int AcquireCryptContext(uint* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void InitFromString(ATL.CSimpleStringW* p0, ATL.CSimpleStringW* p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void InitFromChars(ATL.CSimpleStringW* p0, ushort* p1, int p2, ATL.IAtlStringMgr* p3);

    /// <summary>
    /// ClearUnbData is overloaded once per UNB structure, and the overload is chosen by the pointer
    /// type at compile time.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void ClearUnbData(UNB_ERROR_INFO* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void ClearUnbData(UNB_AFFECTED_ITEMS* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void ClearUnbData(UNB_BROWSE_DATA* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void FreeConfigDataArray(uint p0, UNB_CONFIG_DATA** p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void ServeOperations(CBrowseConfigureInterface* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool HasPerProcess();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool HasNative();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool IsModuleInitialized();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void InitializeDefaultAppDomainCore();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void UninitializeDefaultDomain();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void InitializeModule();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void LoadModuleCore(LanguageSupport* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void SetRootHandleTarget(RootHandle* p0, object p1);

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
    public static extern void OnModuleExit();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void OnAppDomainExit();

    #region Service manager

    /// <summary>
    /// Start and Stop turn the manager's stored wide strings back into managed strings on every
    /// call, and pass ConfigurationService's result straight back.
    /// </summary>
    internal unsafe static int ServiceManagerImplStart(CDravarexServiceManagerImpl* h)
    {
        return ConfigurationService.Start(LanmeRia.Convert.StringFromLPWSTR(h->m_wszNetworkNode), LanmeRia.Convert.StringFromLPWSTR(h->m_wszServiceName));
    }

    internal unsafe static int ServiceManagerImplStop(CDravarexServiceManagerImpl* h)
    {
        return ConfigurationService.Stop(LanmeRia.Convert.StringFromLPWSTR(h->m_wszNetworkNode), LanmeRia.Convert.StringFromLPWSTR(h->m_wszServiceName));
    }

    /// <summary>
    /// Releases what the manager holds; the caller then frees the block itself.
    /// </summary>
    internal unsafe static void ServiceManagerImplDestruct(CDravarexServiceManagerImpl* h)
    {
        Module1.CoTaskMemFree(h->m_wszNetworkNode);
        Module1.CoTaskMemFree(h->m_wszServiceName);
        // The pointers are nulled after freeing, so a repeated destruct passes null rather than a
        // pointer that has already been freed.
        h->m_wszNetworkNode = null;
        h->m_wszServiceName = null;
    }

    #endregion

    #region Browse configure interface

    /// <summary>
    /// Connects the interface to the configuration service of its servport; a negative result when
    /// the service cannot be reached.
    /// </summary>
    internal unsafe static int BrowseConfigureInterfaceConnect(CBrowseConfigureInterface* h)
    {
        // The outcome is kept as 1 or 0. Any non-negative value counts as connected, so a positive
        // success code connects as well.
        int hr = ConfigurationService.Connect(LanmeRia.Convert.StringFromLPWSTR(h->m_wszNetworkNode), LanmeRia.Convert.StringFromLPWSTR(h->m_wszClientNode), LanmeRia.Convert.StringFromLPWSTR(h->m_wszServiceName));
        h->m_bConnected = (hr >= 0) ? 1 : 0;
        return hr;
    }

    internal unsafe static void BrowseConfigureInterfaceDestruct(CBrowseConfigureInterface* h)
    {
        Module1.CoTaskMemFree(h->m_wszNetworkNode);
        Module1.CoTaskMemFree(h->m_wszClientNode);
        Module1.CoTaskMemFree(h->m_wszServiceName);
        // This resets the interface to the unconnected state. The block itself is freed
        // separately, as CreateDataConfiguration does with Module1.delete after a failed connect.
        h->m_wszNetworkNode = null;
        h->m_wszClientNode = null;
        h->m_wszServiceName = null;
        h->m_bConnected = 0;
    }

    /// <summary>
    /// Runs one call through ExecuteOperation. Until the interface is connected the call is not
    /// run, and its result is the not-initialised status.
    /// </summary>
    private unsafe static int RunOperation(CBrowseConfigureInterface* h, int type, params void*[] args)
    {
        // The preset result is what the caller gets whenever ExecuteOperation writes none; it is
        // negative because its high bit is set.
        CBrowseConfigureInterface.COperation operation = default(CBrowseConfigureInterface.COperation);
        operation.m_type = type;
        operation.m_result = unchecked((int)0x80080000);
        // Each argument is widened to a 64-bit slot. Callers pass counts and enums cast to void*,
        // and the handlers cast them back. args must fit the slots in m_args; the Add call uses
        // eight.
        for (int i = 0; i < args.Length; i++)
        {
            operation.m_args[i] = (long)args[i];
        }
        Module1.ExecuteOperation(h, &operation);
        return operation.m_result;
    }

    internal unsafe static int BrowseConfigureInterfaceBrowse(CBrowseConfigureInterface* h, UNB_POSITION* pBrowsePosition, UNB_BROWSE_TYPE iFilter, UNB_CACHE_TYPE iCache, uint* pdwCount, UNB_BROWSE_DATA** ppItemData, UNB_ERROR_INFO* pError)
    {
        // Slots: 0 position, 1 filter, 2 cache, 3 count out, 4 data out, 5 error.
        // HandleBrowseOperation reads slots 0, 3, 4 and 5.
        return RunOperation(h, 1, pBrowsePosition, (void*)(long)iFilter, (void*)(long)iCache, pdwCount, ppItemData, pError);
    }

    internal unsafe static int BrowseConfigureInterfaceAdd(CBrowseConfigureInterface* h, UNB_POSITION* pParentBrowsePosition, uint dwCount, UNB_ITEM_IDENT* pItems, UNB_ITEM_DATA* pItemsData, UNB_ERROR_INFO** ppError, UNB_ITEM_PROPERTIES** ppItemProperties, uint* pdwAffectedCount, UNB_AFFECTED_ITEMS** ppAffectedItems)
    {
        // Slots: 0 parent, 1 count, 2 items, 3 item data, 4 errors out, 5 properties out, 6
        // affected count out, 7 affected items out, matching the reads in HandleAddOperation.
        return RunOperation(h, 2, pParentBrowsePosition, (void*)dwCount, pItems, pItemsData, ppError, ppItemProperties, pdwAffectedCount, ppAffectedItems);
    }

    internal unsafe static int BrowseConfigureInterfaceRemove(CBrowseConfigureInterface* h, UNB_POSITION* pParentBrowsePosition, uint dwCount, UNB_ITEM_IDENT* pItems, UNB_ERROR_INFO** ppError, uint* pdwAffectedCount, UNB_AFFECTED_ITEMS** ppAffectedItems)
    {
        // Slots: 0 parent, 1 count, 2 items, 3 errors out, 4 affected count out, 5 affected items
        // out, matching HandleRemoveOperation.
        return RunOperation(h, 3, pParentBrowsePosition, (void*)dwCount, pItems, ppError, pdwAffectedCount, ppAffectedItems);
    }

    internal unsafe static int BrowseConfigureInterfaceUpdate(CBrowseConfigureInterface* h, UNB_POSITION* pParentBrowsePosition, uint dwCount, UNB_ITEM_IDENT* pItems, UNB_ITEM_ATTRIB* pAttributes, UNB_ERROR_INFO** ppError, uint* pdwAffectedCount, UNB_AFFECTED_ITEMS** ppAffectedItems)
    {
        // Like Remove, but with the attributes in slot 3, which moves each output one slot later,
        // matching HandleUpdateOperation.
        return RunOperation(h, 4, pParentBrowsePosition, (void*)dwCount, pItems, pAttributes, ppError, pdwAffectedCount, ppAffectedItems);
    }

    internal unsafe static int BrowseConfigureInterfaceCustomAction(CBrowseConfigureInterface* h, ushort* szXMLRequest, ushort** pszXMLResponse)
    {
        // The request goes in slot 0 and the response pointer's address in slot 1, which
        // HandleCustomActionOperation sets to null.
        return RunOperation(h, 5, szXMLRequest, pszXMLResponse);
    }

    /// <summary>
    /// These three read the interface's stored wide strings afresh on each call, so every handler
    /// uses the names set when the interface was created.
    /// </summary>
    private unsafe static string ServiceNode(CBrowseConfigureInterface* h)
    {
        return LanmeRia.Convert.StringFromLPWSTR(h->m_wszNetworkNode);
    }

    private unsafe static string ClientNode(CBrowseConfigureInterface* h)
    {
        return LanmeRia.Convert.StringFromLPWSTR(h->m_wszClientNode);
    }

    private unsafe static string Servport(CBrowseConfigureInterface* h)
    {
        return LanmeRia.Convert.StringFromLPWSTR(h->m_wszServiceName);
    }

    internal unsafe static RAW_ITEM_KEY NewRawKey(string databaseId, string tableName, string key)
    {
        RAW_ITEM_KEY rawKey;
        // Null parts become empty strings, so all three pointers are always allocated and
        // FreeRawKey can free them without checks. The caller owns the returned key.
        rawKey.wszTableName = LanmeRia.Convert.ComLPWSTRFromString(tableName ?? string.Empty);
        rawKey.wszDBId = LanmeRia.Convert.ComLPWSTRFromString(databaseId ?? string.Empty);
        rawKey.wszKey = LanmeRia.Convert.ComLPWSTRFromString(key ?? string.Empty);
        return rawKey;
    }

    internal unsafe static void FreeRawKey(RAW_ITEM_KEY* rawKey)
    {
        Module1.CoTaskMemFree(rawKey->wszTableName);
        Module1.CoTaskMemFree(rawKey->wszDBId);
        Module1.CoTaskMemFree(rawKey->wszKey);
    }

    /// <summary>
    /// Frees what a VARIANT that crossed from the service holds: the strings that are the only
    /// values it allocates.
    /// </summary>
    private unsafe static void ClearVariant(tagVARIANT* v)
    {
        // The first 16-bit field of a VARIANT is its type tag, and 8 is VT_BSTR; the BSTR pointer
        // sits at byte 8, after the tag and three reserved words. Setting the tag to 0 (VT_EMPTY)
        // afterwards keeps a second clear from freeing the string again.
        if (*(ushort*)v == 8)
        {
            Marshal.FreeBSTR(*(IntPtr*)((byte*)v + 8));
        }
        *(ushort*)v = 0;
    }

    /// <summary>
    /// Clears and frees the values of item data; the UNB_ITEM_DATA itself stays.
    /// </summary>
    internal unsafe static void FreeItemDataValues(UNB_ITEM_DATA* rItemData)
    {
        // Every VARIANT is cleared before its array is freed, because once the array is gone the
        // BSTR pointers inside it can no longer be reached.
        for (uint i = 0; i < rItemData->dwAttrCount; i++)
        {
            ClearVariant(rItemData->rgAttrs + i);
        }
        Module1.CoTaskMemFree(rItemData->rgAttrs);
        // The pointer and count are reset, so a second call loops zero times and frees a null
        // pointer.
        rItemData->rgAttrs = null;
        rItemData->dwAttrCount = 0;
    }

    internal unsafe static void FreeBrowseData(uint dwCount, UNB_BROWSE_DATA* pItemData)
    {
        for (uint i = 0; i < dwCount; i++)
        {
            // Each entry owns its key strings and its VARIANT array; both are released before the
            // entry array itself is freed.
            FreeRawKey(&pItemData[i].Key);
            FreeItemDataValues(&pItemData[i].RemItemData);
        }
        Module1.CoTaskMemFree(pItemData);
    }

    private unsafe static object[] ItemDataValues(UNB_ITEM_DATA* rItemData)
    {
        // The values become managed objects, so the returned array stays usable after the native
        // item data is freed.
        object[] values = new object[rItemData->dwAttrCount];
        for (uint i = 0; i < rItemData->dwAttrCount; i++)
        {
            values[i] = LanmeRia.Convert.ObjectFromNativeVariant(rItemData->rgAttrs + i);
        }
        return values;
    }

    private unsafe static UNB_ERROR_INFO* NewErrorInfos(uint dwCount)
    {
        // The size is computed as dwCount times the struct size. Each entry starts as success with
        // no description, and the block becomes the caller's to free, as FillErrors does.
        UNB_ERROR_INFO* pErrors = (UNB_ERROR_INFO*)Module1.CoTaskMemAlloc((uint)(dwCount * sizeof(UNB_ERROR_INFO)));
        for (uint i = 0; i < dwCount; i++)
        {
            pErrors[i].hrError = 0;
            pErrors[i].wszDescription = null;
        }
        return pErrors;
    }

    /// <summary>
    /// Browse: the tables of the position's database when its table name is empty, else the
    /// entries of that table, each with its values as VARIANTs.
    /// </summary>
    internal unsafe static int HandleBrowseOperation(CBrowseConfigureInterface* h, CBrowseConfigureInterface.COperation* pOperation)
    {
        UNB_POSITION* pPosition = (UNB_POSITION*)pOperation->m_args[0];
        uint* pdwCount = (uint*)pOperation->m_args[3];
        UNB_BROWSE_DATA** ppItemData = (UNB_BROWSE_DATA**)pOperation->m_args[4];
        UNB_ERROR_INFO* pError = (UNB_ERROR_INFO*)pOperation->m_args[5];

        List<BrowseItem> items;
        // The service is asked by database id and table name. The outputs are then set to an empty
        // result, so a failed browse hands back nothing to free.
        int hr = ConfigurationService.Browse(ServiceNode(h), ClientNode(h), Servport(h), LanmeRia.Convert.StringFromLPWSTR(pPosition->Key.wszDBId), LanmeRia.Convert.StringFromLPWSTR(pPosition->Key.wszTableName), out items);
        *pdwCount = 0;
        *ppItemData = null;
        if (pError != null)
        {
            // hr is copied into the error info on both paths. The description stays null because
            // none is set here.
            pError->hrError = hr;
            pError->wszDescription = null;
        }
        if (hr < 0)
        {
            return hr;
        }

        // The entry array and each entry's VARIANT array are COM task memory that the caller then
        // owns and frees with FreeBrowseData. Example: two items with three values each make one
        // two-entry array and two three-VARIANT arrays.
        UNB_BROWSE_DATA* pData = (UNB_BROWSE_DATA*)Module1.CoTaskMemAlloc((uint)(items.Count * sizeof(UNB_BROWSE_DATA)));
        for (int i = 0; i < items.Count; i++)
        {
            BrowseItem item = items[i];
            pData[i].Key = NewRawKey(item.DatabaseId, item.TableName, item.Key);
            // The folder flag is stored as 1 or 0.
            pData[i].IsFolder = item.IsFolder ? 1 : 0;
            pData[i].RemItemData.dwAttrCount = (uint)item.Values.Length;
            pData[i].RemItemData.rgAttrs = (tagVARIANT*)Module1.CoTaskMemAlloc((uint)(item.Values.Length * sizeof(tagVARIANT)));
            for (int v = 0; v < item.Values.Length; v++)
            {
                LanmeRia.Convert.NativeVariantFromObject(item.Values[v], pData[i].RemItemData.rgAttrs + v);
            }
        }
        *pdwCount = (uint)items.Count;
        *ppItemData = pData;
        return hr;
    }

    /// <summary>
    /// Add: each item under its own key; an item added with an empty key gets its new key back in
    /// its properties.
    /// </summary>
    internal unsafe static int HandleAddOperation(CBrowseConfigureInterface* h, CBrowseConfigureInterface.COperation* pOperation)
    {
        uint dwCount = (uint)pOperation->m_args[1];
        UNB_ITEM_IDENT* pItems = (UNB_ITEM_IDENT*)pOperation->m_args[2];
        UNB_ITEM_DATA* pItemsData = (UNB_ITEM_DATA*)pOperation->m_args[3];
        UNB_ERROR_INFO** ppError = (UNB_ERROR_INFO**)pOperation->m_args[4];
        UNB_ITEM_PROPERTIES** ppItemProperties = (UNB_ITEM_PROPERTIES**)pOperation->m_args[5];
        *(uint*)pOperation->m_args[6] = 0;
        *(UNB_AFFECTED_ITEMS**)pOperation->m_args[7] = null;
        // Add, Remove and Update each reconnect first and stop on a negative hr before allocating
        // anything. The affected-item outputs are already cleared at that point, and the error
        // output keeps whatever the caller set.
        int hr = ConfigurationService.Connect(ServiceNode(h), ClientNode(h), Servport(h));
        if (hr < 0)
        {
            return hr;
        }

        UNB_ERROR_INFO* pErrors = NewErrorInfos(dwCount);
        UNB_ITEM_PROPERTIES* pProperties = (UNB_ITEM_PROPERTIES*)Module1.CoTaskMemAlloc((uint)(dwCount * sizeof(UNB_ITEM_PROPERTIES)));
        for (uint i = 0; i < dwCount; i++)
        {
            RAW_ITEM_KEY* pKey = &pItems[i].Key;
            string key = LanmeRia.Convert.StringFromLPWSTR(pKey->wszKey);
            string databaseId = LanmeRia.Convert.StringFromLPWSTR(pKey->wszDBId);
            string tableName = LanmeRia.Convert.StringFromLPWSTR(pKey->wszTableName);
            // key is passed by ref, so the service may replace it. The properties entry is built
            // from key after the call, which is how an empty key comes back filled. Per-item
            // results go into pErrors, and the handler returns 0 even when every item fails.
            pErrors[i].hrError = ConfigurationService.Add(ServiceNode(h), ClientNode(h), Servport(h), databaseId, tableName, ref key, ItemDataValues(&pItemsData[i]));
            pProperties[i].Key = NewRawKey(databaseId, tableName, key);
        }
        *ppError = pErrors;
        *ppItemProperties = pProperties;
        return 0;
    }

    /// <summary>
    /// Remove: each item by its key.
    /// </summary>
    internal unsafe static int HandleRemoveOperation(CBrowseConfigureInterface* h, CBrowseConfigureInterface.COperation* pOperation)
    {
        uint dwCount = (uint)pOperation->m_args[1];
        UNB_ITEM_IDENT* pItems = (UNB_ITEM_IDENT*)pOperation->m_args[2];
        UNB_ERROR_INFO** ppError = (UNB_ERROR_INFO**)pOperation->m_args[3];
        *(uint*)pOperation->m_args[4] = 0;
        *(UNB_AFFECTED_ITEMS**)pOperation->m_args[5] = null;
        int hr = ConfigurationService.Connect(ServiceNode(h), ClientNode(h), Servport(h));
        if (hr < 0)
        {
            return hr;
        }

        UNB_ERROR_INFO* pErrors = NewErrorInfos(dwCount);
        for (uint i = 0; i < dwCount; i++)
        {
            RAW_ITEM_KEY* pKey = &pItems[i].Key;
            // Each item's result goes into its own slot, so a failing key does not stop the
            // remaining removals.
            pErrors[i].hrError = ConfigurationService.Remove(ServiceNode(h), ClientNode(h), Servport(h), LanmeRia.Convert.StringFromLPWSTR(pKey->wszDBId), LanmeRia.Convert.StringFromLPWSTR(pKey->wszTableName), LanmeRia.Convert.StringFromLPWSTR(pKey->wszKey));
        }
        *ppError = pErrors;
        return 0;
    }

    /// <summary>
    /// Update: each item's attributes that are set; empty VARIANTs leave a value as it is.
    /// </summary>
    internal unsafe static int HandleUpdateOperation(CBrowseConfigureInterface* h, CBrowseConfigureInterface.COperation* pOperation)
    {
        uint dwCount = (uint)pOperation->m_args[1];
        UNB_ITEM_IDENT* pItems = (UNB_ITEM_IDENT*)pOperation->m_args[2];
        UNB_ITEM_ATTRIB* pAttributes = (UNB_ITEM_ATTRIB*)pOperation->m_args[3];
        UNB_ERROR_INFO** ppError = (UNB_ERROR_INFO**)pOperation->m_args[4];
        *(uint*)pOperation->m_args[5] = 0;
        *(UNB_AFFECTED_ITEMS**)pOperation->m_args[6] = null;
        int hr = ConfigurationService.Connect(ServiceNode(h), ClientNode(h), Servport(h));
        if (hr < 0)
        {
            return hr;
        }

        UNB_ERROR_INFO* pErrors = NewErrorInfos(dwCount);
        for (uint i = 0; i < dwCount; i++)
        {
            RAW_ITEM_KEY* pKey = &pItems[i].Key;
            // ItemDataValues turns the item's attribute VARIANTs into objects in index order. The
            // native attribute block stays with the caller, which frees it after the call.
            pErrors[i].hrError = ConfigurationService.Update(ServiceNode(h), ClientNode(h), Servport(h), LanmeRia.Convert.StringFromLPWSTR(pKey->wszDBId), LanmeRia.Convert.StringFromLPWSTR(pKey->wszTableName), LanmeRia.Convert.StringFromLPWSTR(pKey->wszKey), ItemDataValues(pAttributes[i].pRemAttributes));
        }
        *ppError = pErrors;
        return 0;
    }

    /// <summary>
    /// Custom action: the service supports none.
    /// </summary>
    internal unsafe static int HandleCustomActionOperation(CBrowseConfigureInterface* h, CBrowseConfigureInterface.COperation* pOperation)
    {
        *(ushort**)pOperation->m_args[1] = null;
        // The response pointer is already null, so the caller has no string to free. The returned
        // value is negative because its high bit is set, so the call reads as a failure.
        return unchecked((int)0x80004001);
    }

    #endregion

    #region Expression editor

    /// <summary>
    /// Constructs the native editor in the block at h, bound to its wrapper through an editor
    /// handle so that the component can reach RaiseTagsButtonPressedEvent.
    /// </summary>
    internal unsafe static CExpressionEditorImpl* ConstructExpressionEditorImpl(CExpressionEditorImpl* h, JalvaVik.ExpressionEditor owner)
    {
        // The editor is constructed before the handle is allocated and pointed at the owner.
        // ExpressionEditor.Destroy releases the editor, then the handle, then the block.
        Module1.ConstructExpressionEditor(&h->m_editor);
        Module1.AllocateEditorHandle(&h->m_owner);
        Module1.SetEditorHandleTarget(&h->m_owner, owner);
        return h;
    }

    #endregion

    #region Alarm browser and alarm editors

    /// <summary>
    /// Releases what the browser holds; the caller then frees the block itself.
    /// </summary>
    internal unsafe static void CUnbBrowserImpl_Destroy(CUnbBrowserImpl* h)
    {
        // The node name is nulled after freeing, so a repeated destroy passes null instead of a
        // pointer that has already been freed. CAlarmOleEditorsImpl_Destroy below does the same.
        Module1.CoTaskMemFree(h->m_wszNodeName);
        h->m_wszNodeName = null;
    }

    /// <summary>
    /// Releases what the alarm editors hold; the caller then frees the block itself.
    /// </summary>
    internal unsafe static void CAlarmOleEditorsImpl_Destroy(CAlarmOleEditorsImpl* h)
    {
        Module1.CoTaskMemFree(h->m_wszNodeName);
        h->m_wszNodeName = null;
    }

    #endregion
}
