/*
 * Holds the module-level glue for a mixed native and managed component. It tracks loading and
 * unloading of the module across application domains, declares native entry points as extern
 * methods, and supplies small helpers that work on native objects through raw pointers. Most
 * helpers take the native object as their first argument h and read or write 32-bit fields at
 * fixed byte offsets, so those offsets are the layout contract with the native side. String, BSTR,
 * VARIANT and SAFEARRAY helpers wrap Win32, OLE and CRT calls and either return HRESULTs or raise
 * them through _com_issue_error or AtlThrow. LoadModule, Cleanup and DomainUnload share
 * domainCount, and the domain that brings it to zero runs the default-domain teardown.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Threading;
using System.Xml.Serialization;
using CrtImplementationDetails;
using JalvaVik;

internal partial class Module1
{
    /// <summary>
    /// Set to 1 by the first DomainUnload that gets past its check; the Interlocked.Exchange there
    /// makes the unload work run at most once. FixedAddressValueType keeps each of these statics at
    /// one fixed address, so native code can hold a pointer to it.
    /// </summary>
    [FixedAddressValueType]
    internal static int uninitialized;

    /// <summary>
    /// Progress states of the initialization stages; the Reset methods below put each one back to
    /// Unknown on its own.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress.State perAppDomainState;

    [FixedAddressValueType]
    internal static bool isDefaultDomain;

    [FixedAddressValueType]
    internal static Progress.State nativeState;

    /// <summary>
    /// Nonzero once loading has finished. DomainUnload does nothing while it is zero, so a domain
    /// that never finished loading is not torn down there.
    /// </summary>
    [FixedAddressValueType]
    internal static int initialized;

    [FixedAddressValueType]
    internal static Progress.State vtablesState;

    [FixedAddressValueType]
    internal static Progress.State perProcessState;

    /// <summary>
    /// Capacity of the per-domain exit list, in entries. _initatexit_app_domain sets it to 32 for
    /// its 128-byte block.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    [FixedAddressValueType]
    internal static RootHandle gcRoot;

    /// <summary>
    /// Start and end of the per-domain exit list, stored in the form returned by _encode_pointer.
    /// While begin equals end the list holds no entries.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Single shared generator behind NextRandom, and through it behind ScrambleString and
    /// PickScramblePosition.
    /// </summary>
    private static readonly RandomNumberGenerator randomSource = RandomNumberGenerator.Create();

    /// <summary>
    /// The extern methods declared with MethodCodeType.Native have no managed body and bind to
    /// native code in the same image. SuppressUnmanagedCodeSecurity skips the unmanaged-code
    /// security stack walk on each call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* _getFiberPtrId();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0, Exception p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ati();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowNestedModuleLoadException(Exception p0, Exception p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void RegisterModuleUninitializer(EventHandler p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void terminate();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* _encode_pointer(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* _decode_pointer(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* _encoded_null();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int memmove_s(void* p0, uint p1, void* p2, uint p3);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern HINSTANCE__* GetHInstanceAt(ATL.CAtlBaseModule* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern HRSRC__* FindResourceExW(HINSTANCE__* p0, ushort* p1, ushort* p2, ushort p3);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* LoadResource(HINSTANCE__* p0, HRSRC__* p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* LockResource(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern uint SizeofResource(HINSTANCE__* p0, HRSRC__* p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern HRSRC__* FindResourceW(HINSTANCE__* p0, ushort* p1, ushort* p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int SafeArrayUnlock(tagSAFEARRAY* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int SafeArrayLock(tagSAFEARRAY* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int SafeArrayDestroy(tagSAFEARRAY* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern tagSAFEARRAY* SafeArrayCreate(ushort p0, uint p1, tagSAFEARRAYBOUND* p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int SafeArrayGetUBound(tagSAFEARRAY* p0, uint p1, int* p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int SafeArrayGetLBound(tagSAFEARRAY* p0, uint p1, int* p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int SafeArrayGetVartype(tagSAFEARRAY* p0, ushort* p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int OleRun(IUnknown* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int CoCreateInstance(_GUID* p0, IUnknown* p1, uint p2, _GUID* p3, void** p4);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void _com_issue_errorex(int p0, IUnknown* p1, _GUID* p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int HeapFree(void* p0, uint p1, void* p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* GetProcessHeap();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int VariantClear(tagVARIANT* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void VariantInit(tagVARIANT* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void DeleteArray(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void SysFreeString(ushort* p0);

    [DllImport("msvcrt", EntryPoint = "malloc", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* @new(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int InterlockedDecrement(int* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int InterlockedIncrement(int* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int memcpy_s(void* p0, uint p1, void* p2, uint p3);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern ushort* SysAllocString(ushort* p0);

    [DllImport("msvcrt", EntryPoint = "free", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void delete(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _com_issue_error(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern ushort* SysAllocStringLen(ushort* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int SafeArrayUnaccessData(tagSAFEARRAY* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int SafeArrayAccessData(tagSAFEARRAY* p0, void** p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern tagSAFEARRAY* SafeArrayCreateVector(ushort p0, int p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int ProgIDFromCLSID(_GUID* p0, ushort** p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int CLSIDFromString(ushort* p0, _GUID* p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern sbyte* ExceptionWhat(std.exception* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern std.exception* CopyException(std.exception* p0, std.exception* p1);

    /// <summary>
    /// Strings and arrays that cross COM boundaries here come from CoTaskMemAlloc and go back
    /// through CoTaskMemFree, the COM task allocator.
    /// </summary>
    [DllImport("ole32.dll", EntryPoint = "CoTaskMemAlloc", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* CoTaskMemAlloc(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int VariantChangeType(tagVARIANT* p0, tagVARIANT* p1, ushort p2, ushort p3);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int __CxxDetectRethrow(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void DestroyException(std.exception* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int CLSIDFromProgID(ushort* p0, _GUID* p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int ResetEvent(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern uint WaitForMultipleObjects(uint p0, void** p1, int p2, uint p3);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int CloseHandle(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern uint WaitForSingleObject(void* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int SetEvent(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* CreateEventW(_SECURITY_ATTRIBUTES* p0, int p1, int p2, ushort* p3);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int vswprintf_s(ushort* p0, uint p1, ushort* p2, sbyte* p3);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int _vscwprintf(ushort* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern ushort* wcschr(ushort* p0, ushort p1);

    [DllImport("ole32.dll", EntryPoint = "CoTaskMemFree", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void CoTaskMemFree(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern ushort* ats(CGalvinexExpressionEditor* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int att(CGalvinexExpressionEditor* p0, HWND__* p1, ushort* p2, int p3, int p4, uint p5);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int atu(CGalvinexExpressionEditor* p0, int p1, uint p2, ushort** p3);

    /// <summary>
    /// The expression editor library is reached through DllImport. The two ThisCall imports pass
    /// the object pointer as the implicit this argument, while the Cdecl ones take plain arguments.
    /// </summary>
    [DllImport("GalvinexExpressionEditor", EntryPoint = "FreeExpressionEditor", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void FreeExpressionEditor(void* p0);

    [DllImport("GalvinexExpressionEditor", EntryPoint = "AllocateExpressionEditor", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* AllocateExpressionEditor(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void atx(CGalvinexExpressionEditor* p0, ushort* p1);

    [DllImport("GalvinexExpressionEditor", EntryPoint = "DestructExpressionEditor", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void DestructExpressionEditor(CGalvinexExpressionEditor* p0);

    [DllImport("GalvinexExpressionEditor", EntryPoint = "ConstructExpressionEditor", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern CGalvinexExpressionEditor* ConstructExpressionEditor(CGalvinexExpressionEditor* p0);

    [DllImport("GalvinexExpressionEditor", EntryPoint = "GetExpressionEditorVersion", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetExpressionEditorVersion();

    [DllImport("GalvinexExpressionEditor", EntryPoint = "TestExpressionSyntax", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int TestExpressionSyntax(ushort* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, ushort* p4, int p5);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int lstrlenA(sbyte* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int wcscpy_s(ushort* p0, uint p1, ushort* p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int WideCharToMultiByte(uint p0, uint p1, ushort* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

    /// <summary>
    /// The crypto externs carry provider and key handles as 32-bit uint values. The RSA helpers
    /// near the end keep those handles at offsets 8 and 12 of their object.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int CryptAcquireContextW(uint* p0, ushort* p1, ushort* p2, uint p3, uint p4);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int CryptEncrypt(uint p0, uint p1, int p2, uint p3, byte* p4, uint* p5, uint p6);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int CryptDecrypt(uint p0, uint p1, int p2, uint p3, byte* p4, uint* p5);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int CryptImportKey(uint p0, byte* p1, uint p2, uint p3, uint p4, uint* p5);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int CryptReleaseContext(uint p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int CryptDestroyKey(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int CryptExportKey(uint p0, uint p1, uint p2, uint p3, byte* p4, uint* p5);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int CryptGenKey(uint p0, uint p1, uint p2, uint* p3);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetLastError();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int CryptGetUserKey(uint p0, uint p1, uint* p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int rand();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetTickCount();

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void srand(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* NewArray(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* malloc(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void free(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int VariantChangeTypeEx(tagVARIANT* p0, tagVARIANT* p1, uint p2, ushort p3, ushort p4);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void LeaveCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void EnterCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern uint SysStringByteLen(ushort* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern ushort* SysAllocStringByteLen(sbyte* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern uint SafeArrayGetDim(tagSAFEARRAY* p0);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int LoadStringW(HINSTANCE__* p0, uint p1, ushort* p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int _wcsnicoll(ushort* p0, ushort* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* CoTaskMemRealloc(void* p0, uint p1);

    /// <summary>
    /// uint.MaxValue in __native_dllmain_reason means no reason was recorded, and any other value
    /// counts as set. The int is narrowed to a byte before the test, which does not change the
    /// outcome because result is only ever 0 or 1.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDllMainReasonSet()
    {
        int result;
        if (Module1.__native_dllmain_reason != uint.MaxValue)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return (byte)result != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDllMainReasonAttach()
    {
        // Reason 1 is the attach notification and 0 the detach notification, as in DllMain.
        return Module1.__native_dllmain_reason == 1U;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDllMainReasonDetach()
    {
        return Module1.__native_dllmain_reason == 0U;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsVcclritReasonSet()
    {
        return Module1.__native_vcclrit_reason != uint.MaxValue;
    }

    /// <summary>
    /// Reports false only while a DllMain reason of attach (1) or detach (0) is recorded and no
    /// vcclrit reason is set. An unset DllMain reason, a set vcclrit reason, or any other DllMain
    /// reason counts as outside the loader lock.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsOutsideLoaderLock()
    {
        if (Module1.__native_dllmain_reason == uint.MaxValue || Module1.__native_vcclrit_reason != uint.MaxValue)
        {
            return true;
        }
        return Module1.__native_dllmain_reason != 1U && Module1.__native_dllmain_reason != 0U;
    }

    internal unsafe static int KeepAliveCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when per-process setup exists and has not run, or when native setup exists, has not run
    /// and native startup is still uninitialized. ExitCallback clears these flags, so after it runs
    /// this method can report true again.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        return (Module1.HasPerProcess() && !Module1.initializedPerProcess) || (Module1.HasNative() && !Module1.initializedNative && Module1.__native_startup_state == __enative_startup_state.__uninitialized);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetDomainFlag()
    {
        return Module1.ld;
    }

    /// <summary>
    /// Each Reset method puts a single piece of load state back to its starting value. None of them
    /// touches the other fields or domainCount.
    /// </summary>
    internal static void ResetInitialized()
    {
        Module1.initialized = 0;
    }

    internal static void ResetUninitialized()
    {
        Module1.uninitialized = 0;
    }

    internal static void ResetIsDefaultDomain()
    {
        Module1.isDefaultDomain = false;
    }

    internal static void ResetVtablesState()
    {
        Module1.vtablesState = Progress.State.Unknown;
    }

    internal static void ResetNativeState()
    {
        Module1.nativeState = Progress.State.Unknown;
    }

    internal static void ResetPerProcessState()
    {
        Module1.perProcessState = Progress.State.Unknown;
    }

    internal static void ResetPerAppDomainState()
    {
        Module1.perAppDomainState = Progress.State.Unknown;
    }

    /// <summary>
    /// Stores this stage's failure message in the handle before running the stage. An error
    /// reported from the same handle then names the default-appdomain step.
    /// </summary>
    internal unsafe static void InitializeDefaultAppDomain(LanguageSupport* h)
    {
        Module1.SetStringHandleTarget((StringHandle*)h, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        Module1.InitializeDefaultAppDomainCore();
    }

    /// <summary>
    /// Sets its own stage message first, then registers DomainUnload as the module uninitializer,
    /// so the domain's unload work reaches DomainUnload.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void RegisterUnloadEvents(LanguageSupport* h)
    {
        Module1.SetStringHandleTarget((StringHandle*)h, "The C++ module failed to load during registration for the unload events.\n");
        EventHandler eventHandler = new EventHandler(Module1.DomainUnload);
        Module1.RegisterModuleUninitializer(eventHandler);
    }

    internal static void AppExitCallback()
    {
        Module1._app_exit_callback();
    }

    /// <summary>
    /// Undoes process-level startup. It runs the exit callbacks, calls _cexit only when this module
    /// itself ran native startup, and resets __native_startup_state so that NeedsInitialization
    /// sees native setup as not done. The cookie is not read, and the result is always 0.
    /// </summary>
    internal unsafe static int ExitCallback(void* cookie)
    {
        Module1._exit_callback();
        Module1.initializedPerProcess = false;
        if (Module1.ranNativeStartup)
        {
            Module1._cexit();
            Module1.__native_startup_state = __enative_startup_state.__uninitialized;
            Module1.ranNativeStartup = false;
        }
        Module1.initializedNative = false;
        return 0;
    }

    /// <summary>
    /// Does its work once per domain: initialized must be nonzero, and the exchange on
    /// uninitialized must see 0, so a repeated unload notification falls through. The count is
    /// decremented before the app exit callbacks run, and only the domain that takes it to zero
    /// also runs UninitializeDefaultDomain. For example, with two domains loaded, the first unload
    /// leaves the count at 1 and runs only its own callbacks.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod]
    internal static void DomainUnload(object source, EventArgs arguments)
    {
        if (Module1.initialized != 0 && Interlocked.Exchange(ref Module1.uninitialized, 1) == 0)
        {
            bool isLastDomain = Interlocked.Decrement(ref Module1.domainCount) == 0;
            Module1._app_exit_callback();
            if (isLastDomain)
            {
                Module1.UninitializeDefaultDomain();
            }
        }
    }

    /// <summary>
    /// Undoes the domainCount increment of a failed LoadModule and runs the same exit steps as
    /// DomainUnload. If cleanup itself fails, ThrowNestedModuleLoadException receives both the
    /// original load error and the cleanup error. The untyped catch handles thrown objects that are
    /// not Exception and passes null for the second error.
    /// </summary>
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal unsafe static void Cleanup(LanguageSupport* h, Exception innerException)
    {
        try
        {
            bool isLastDomain = Interlocked.Decrement(ref Module1.domainCount) == 0;
            Module1.AppExitCallback();
            if (isLastDomain)
            {
                Module1.UninitializeDefaultDomain();
            }
        }
        catch (Exception ex)
        {
            Module1.ThrowNestedModuleLoadException(innerException, ex);
        }
        catch
        {
            Module1.ThrowNestedModuleLoadException(innerException, null);
        }
    }

    /// <summary>
    /// Loads the module for one domain. Any failure becomes a module load exception that carries
    /// the stage message stored in h at the moment of failure.
    /// </summary>
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal unsafe static void LoadModule(LanguageSupport* h)
    {
        // Records whether domainCount was raised, so the catch blocks call Cleanup only when there
        // is an increment to undo.
        bool counted = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            Module1.SetStringHandleTarget((StringHandle*)h, "The C++ module failed to load.\n");
            // The increment and the flag sit in the finally block of an empty try inside a
            // constrained region. An asynchronous abort therefore cannot land between raising the
            // count and setting counted.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref Module1.domainCount);
                counted = true;
            }
            // Stages inside LoadModuleCore may overwrite the message in h, so the text reported
            // below is that of the last stage reached.
            Module1.LoadModuleCore(h);
        }
        catch (Exception innerException)
        {
            if (counted)
            {
                Module1.Cleanup(h, innerException);
            }
            // Cleanup runs first so the count is restored before the exception leaves. The message
            // is the current target of the handle, set by the last SetStringHandleTarget call.
            Module1.ThrowModuleLoadException(Module1.GetStringHandleTarget((StringHandle*)h), innerException);
        }
        catch
        {
            if (counted)
            {
                Module1.Cleanup(h, null);
            }
            Module1.ThrowModuleLoadException(Module1.GetStringHandleTarget((StringHandle*)h), null);
        }
    }

    /// <summary>
    /// The language support object doubles as a StringHandle: its first four bytes hold the
    /// GCHandle that carries the stage message. SetStringHandleTarget and GetStringHandleTarget
    /// need that handle, so this call comes before them and DestroyLanguageSupport comes after.
    /// </summary>
    internal unsafe static LanguageSupport* CreateLanguageSupport(LanguageSupport* h)
    {
        Module1.AllocateStringHandle((StringHandle*)h);
        return h;
    }

    internal unsafe static void DestroyLanguageSupport(LanguageSupport* h)
    {
        Module1.FreeStringHandle((StringHandle*)h);
    }

    /// <summary>
    /// Allocates a normal GCHandle with no target and stores its value as a 32-bit int in the first
    /// four bytes of h. The int cast requires handle values to fit in 32 bits.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static StringHandle* AllocateStringHandle(StringHandle* h)
    {
        IntPtr value = (IntPtr)GCHandle.Alloc(null);
        *(int*)h = (int)value.ToPointer();
        return h;
    }

    /// <summary>
    /// Frees the GCHandle and zeroes the slot. A second free would turn 0 back into a GCHandle,
    /// which the runtime rejects, so each handle is freed exactly once.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void FreeStringHandle(StringHandle* h)
    {
        IntPtr value = new IntPtr(*(int*)h);
        GCHandle gchandle = (GCHandle)value;
        gchandle.Free();
        *(int*)h = 0;
    }

    /// <summary>
    /// Replaces the handle's target. The string stays reachable through the handle until the next
    /// set or until the handle is freed.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static StringHandle* SetStringHandleTarget(StringHandle* h, string t)
    {
        IntPtr value = new IntPtr(*(int*)h);
        GCHandle gchandle = (GCHandle)value;
        gchandle.Target = t;
        return h;
    }

    /// <summary>
    /// Yields null when no target has been set since the handle was allocated.
    /// </summary>
    internal unsafe static string GetStringHandleTarget(StringHandle* h)
    {
        IntPtr value = new IntPtr(*(int*)h);
        GCHandle gchandle = (GCHandle)value;
        return (string)gchandle.Target;
    }

    /// <summary>
    /// Adds OnAppDomainExit to the per-domain exit list through _atexit_m_appdomain.
    /// </summary>
    internal unsafe static void RegisterAppDomainExit()
    {
        Module1._atexit_m_appdomain((delegate*<void>)(&OnAppDomainExit));
    }

    /// <summary>
    /// Runs InitializeModule only when it is needed and then asks again. The result therefore tells
    /// whether initialization actually took effect, not merely whether it was attempted.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EnsureInitialized()
    {
        if (!Module1.IsModuleInitialized())
        {
            Module1.InitializeModule();
        }
        return Module1.IsModuleInitialized();
    }

    /// <summary>
    /// Creates the module exit list. 128 bytes from the unmanaged global heap give 32 four-byte
    /// slots, which matches __exit_list_size. Begin and end both start at the encoded block
    /// address, meaning the list is empty. When initialization did not succeed, nothing is
    /// allocated and 0 is returned.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_m()
    {
        int result = 0;
        if (Module1.EnsureInitialized())
        {
            IntPtr intPtr = Marshal.AllocHGlobal(128);
            Module1.__onexitbegin_m = (delegate*<void>*)Module1._encode_pointer(intPtr.ToPointer());
            Module1.__onexitend_m = Module1.__onexitbegin_m;
            Module1.__exit_list_size = 32U;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Uses the same layout as _initatexit_m for the per-domain list. Unlike that method, it
    /// returns 1 even when EnsureInitialized fails and nothing has been allocated.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        if (Module1.EnsureInitialized())
        {
            IntPtr intPtr = Marshal.AllocHGlobal(128);
            Module1.__onexitbegin_app_domain = (delegate*<void>*)Module1._encode_pointer(intPtr.ToPointer());
            Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
            Module1.__exit_list_size_app_domain = 32U;
        }
        return 1;
    }

    /// <summary>
    /// Zeroes the slot before SetRootHandleTarget so that call starts from an empty handle.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void InitRoot(RootHandle* h, object value)
    {
        *(int*)h = 0;
        Module1.SetRootHandleTarget(h, value);
    }

    /// <summary>
    /// A zero slot means there is no handle and yields null. Otherwise the stored int is turned
    /// back into a GCHandle, which is returned boxed as a ValueType.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static ValueType GetRootHandle(RootHandle* h)
    {
        uint handle = (uint)(*(int*)h);
        if (handle != 0U)
        {
            IntPtr intPtr = new IntPtr((int)handle);
            return (ValueType)GCHandle.FromIntPtr(intPtr);
        }
        return null;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The argument is never called. Its bits are read as a metadata method token of this module,
    /// resolved to a method handle, and the method's native entry point is returned in its place.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = Module1.GetThisModuleHandle();
        RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)(void*)methodToken);
        IntPtr functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }

    /// <summary>
    /// Any negative HRESULT is a failure and is raised through _com_issue_error. Zero and positive
    /// success codes pass silently.
    /// </summary>
    internal static void CheckHResult(int hr)
    {
        if (hr < 0)
        {
            Module1._com_issue_error(hr);
        }
    }

    /// <summary>
    /// Copy constructor for _bstr_t. Both objects share one data node, whose reference count at
    /// offset 8 is raised; a null node is shared as null, with no count to raise.
    /// </summary>
    [SpecialName]
    internal unsafe static _bstr_t* InitBstr(_bstr_t* h, _bstr_t* s)
    {
        int data = *(int*)s;
        *(int*)h = data;
        if (data != 0)
        {
            Module1.InterlockedIncrement((int*)(data + 8));
        }
        return h;
    }

    /// <summary>
    /// Builds a new 12-byte data node. Offset 0 holds the wide BSTR, offset 4 a narrow copy that
    /// starts null, and offset 8 the reference count, which starts at 1.
    /// </summary>
    internal unsafe static _bstr_t* InitBstr(_bstr_t* h, ushort* s)
    {
        _bstr_t.Data_t* ptr = (_bstr_t.Data_t*)Module1.@new(12U);
        // constructed stays false only if an error is raised while the node is being filled. In
        // that case the finally block returns the node to the CRT heap before the error leaves.
        bool constructed = false;
        _bstr_t.Data_t* data;
        try
        {
            if (ptr != null)
            {
                *(int*)((byte*)ptr + 4) = 0;
                *(int*)((byte*)ptr + 8) = 1;
                ushort* bstr = Module1.SysAllocString(s);
                *(int*)ptr = (int)bstr;
                // A null result from SysAllocString is a failure only when there was a source,
                // because a null source gives a null BSTR. The failure is raised as E_OUTOFMEMORY.
                if (bstr == null && s != null)
                {
                    Module1._com_issue_error(-2147024882);
                }
                data = ptr;
                constructed = true;
            }
            else
            {
                data = null;
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                Module1.delete(ptr);
            }
        }
        *(int*)h = (int)data;
        // When the 12-byte allocation itself failed, h is left holding null and E_OUTOFMEMORY is
        // raised.
        if (data == null)
        {
            Module1._com_issue_error(-2147024882);
        }
        return h;
    }

    /// <summary>
    /// Drops this object's reference and clears the slot. The node and its strings are freed only
    /// when ReleaseBstrData sees the count reach zero.
    /// </summary>
    internal unsafe static void DestroyBstr(_bstr_t* h)
    {
        uint data = (uint)(*(int*)h);
        if (data != 0U)
        {
            Module1.ReleaseBstrData((_bstr_t.Data_t*)data);
            *(int*)h = 0;
        }
    }

    internal unsafe static void AddRefBstr(_bstr_t* h)
    {
        uint data = (uint)(*(int*)h);
        if (data != 0U)
        {
            Module1.InterlockedIncrement((int*)(data + 8U));
        }
    }

    internal unsafe static void ReleaseBstr(_bstr_t* h)
    {
        uint data = (uint)(*(int*)h);
        if (data != 0U)
        {
            Module1.ReleaseBstrData((_bstr_t.Data_t*)data);
            *(int*)h = 0;
        }
    }

    internal unsafe static _bstr_t.Data_t* InitBstrData(_bstr_t.Data_t* h, ushort* s)
    {
        *(int*)((byte*)h + 4) = 0;
        *(int*)((byte*)h + 8) = 1;
        ushort* value = Module1.SysAllocString(s);
        *(int*)h = (int)value;
        if (value == null && s != null)
        {
            Module1._com_issue_error(-2147024882);
        }
        return h;
    }

    /// <summary>
    /// The count is read after the increment, so under concurrent use the returned value may
    /// already include other threads' changes.
    /// </summary>
    internal unsafe static uint AddRefBstrData(_bstr_t.Data_t* h)
    {
        int* refCount = (int*)((byte*)h + 8);
        Module1.InterlockedIncrement(refCount);
        return (uint)(*refCount);
    }

    /// <summary>
    /// Frees the node when the decremented count reaches zero. The wide string goes through
    /// SysFreeString, the narrow copy through DeleteArray and the node through delete, each
    /// matching how it was allocated. For example, a node shared by two _bstr_t objects survives
    /// the first release at count 1 and is freed by the second.
    /// </summary>
    internal unsafe static uint ReleaseBstrData(_bstr_t.Data_t* h)
    {
        uint refCount = (uint)Module1.InterlockedDecrement((int*)((byte*)h + 8));
        if (refCount == 0U && h != null)
        {
            uint wideString = (uint)(*(int*)h);
            if (wideString != 0U)
            {
                Module1.SysFreeString((ushort*)wideString);
            }
            uint narrowString = (uint)(*(int*)((byte*)h + 4));
            if (narrowString != 0U)
            {
                Module1.DeleteArray((void*)narrowString);
            }
            Module1.delete(h);
        }
        return refCount;
    }

    /// <summary>
    /// The wide BSTR is the node's first field, so the node's address is also the address of that
    /// field.
    /// </summary>
    internal unsafe static ushort** GetBstrDataString(_bstr_t.Data_t* h)
    {
        return (ushort**)h;
    }

    internal unsafe static void* AllocateBstrData(uint sz)
    {
        return Module1.@new(sz);
    }

    /// <summary>
    /// Frees both strings but leaves the node's storage and its field values in place.
    /// </summary>
    internal unsafe static void DestroyBstrData(_bstr_t.Data_t* h)
    {
        uint wideString = (uint)(*(int*)h);
        if (wideString != 0U)
        {
            Module1.SysFreeString((ushort*)wideString);
        }
        uint narrowString = (uint)(*(int*)((byte*)h + 4));
        if (narrowString != 0U)
        {
            Module1.DeleteArray((void*)narrowString);
        }
    }

    /// <summary>
    /// Same freeing as DestroyBstrData. Neither field is cleared afterwards.
    /// </summary>
    internal unsafe static void ClearBstrData(_bstr_t.Data_t* h)
    {
        uint wideString = (uint)(*(int*)h);
        if (wideString != 0U)
        {
            Module1.SysFreeString((ushort*)wideString);
        }
        uint narrowString = (uint)(*(int*)((byte*)h + 4));
        if (narrowString != 0U)
        {
            Module1.DeleteArray((void*)narrowString);
        }
    }

    /// <summary>
    /// Empties h before VariantCopy so the copy never tries to clear uninitialized memory. A failed
    /// copy raises its HRESULT through _com_issue_error.
    /// </summary>
    [SpecialName]
    internal unsafe static _variant_t* InitVariant(_variant_t* h, _variant_t* varSrc)
    {
        Module1.VariantInit((tagVARIANT*)h);
        int hr = Module1.VariantCopy((tagVARIANT*)h, (tagVARIANT*)varSrc);
        if (hr < 0)
        {
            Module1._com_issue_error(hr);
        }
        return h;
    }

    /// <summary>
    /// Deleting-destructor form: the strings are always freed, and bit 0 of p also frees the node's
    /// own storage. The pointer is returned in both cases.
    /// </summary>
    internal unsafe static void* DeleteBstrData(_bstr_t.Data_t* h, uint p)
    {
        uint wideString = (uint)(*(int*)h);
        if (wideString != 0U)
        {
            Module1.SysFreeString((ushort*)wideString);
        }
        uint narrowString = (uint)(*(int*)((byte*)h + 4));
        if (narrowString != 0U)
        {
            Module1.DeleteArray((void*)narrowString);
        }
        if ((p & 1U) != 0U)
        {
            Module1.delete(h);
        }
        return h;
    }

    internal unsafe static uint GetAlarmEditorsNumber(CAlarmOleEditorsImpl* h)
    {
        return (uint)h->m_nLangId;
    }

    internal unsafe static void SetAlarmEditorsNumber(CAlarmOleEditorsImpl* h, uint value)
    {
        h->m_nLangId = (int)value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GetAlarmEditorsFlag(CAlarmOleEditorsImpl* h)
    {
        return h->m_bGlobals != 0;
    }

    /// <summary>
    /// Stores the flag as a single byte, 1 for true and 0 for false.
    /// </summary>
    internal unsafe static void SetAlarmEditorsFlag(CAlarmOleEditorsImpl* h, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        h->m_bGlobals = (byte)(value ? 1 : 0);
    }

    /// <summary>
    /// Runs the native destructor, then frees the object's storage only when bit 0 of p is set. The
    /// same pattern is used by the other Delete methods below.
    /// </summary>
    internal unsafe static void* DeleteAlarmEditors(CAlarmOleEditorsImpl* h, uint p)
    {
        Module1.CAlarmOleEditorsImpl_Destroy(h);
        if ((p & 1U) != 0U)
        {
            Module1.delete(h);
        }
        return h;
    }

    /// <summary>
    /// ATL strings keep a 16-byte header just before their characters, so subtracting 16 from the
    /// stored character pointer reaches the source's header. CloneStringData returns the header to
    /// use, and h stores the address 16 bytes past it.
    /// </summary>
    [SpecialName]
    internal unsafe static ATL.CStringW* ConstructString(ATL.CStringW* h, ATL.CStringW* strSrc)
    {
        ATL.CStringData* ptr = Module1.CloneStringData((ATL.CStringData*)(*(int*)strSrc - 16));
        *(int*)h = (int)((byte*)ptr + 16);
        return h;
    }

    /// <summary>
    /// Counts characters up to the terminator, treating null as an empty string of length 0, and
    /// passes that count to SetStringChars. For example, "abc" gives 3.
    /// </summary>
    internal unsafe static ATL.CStringW* InitString(ATL.CStringW* h, ushort* pszSrc)
    {
        int length;
        if (pszSrc == null)
        {
            length = 0;
        }
        else
        {
            ushort* ptr = pszSrc;
            if (*pszSrc != 0)
            {
                do
                {
                    ptr++;
                }
                while (*ptr != 0);
            }
            length = (int)(ptr - pszSrc);
        }
        Module1.SetStringChars((ATL.CSimpleStringW*)h, pszSrc, length);
        return h;
    }

    internal unsafe static ushort* GetStringBuffer(ATL.CSimpleStringW* h)
    {
        return (ushort*)(*(int*)h);
    }

    /// <summary>
    /// The smart pointer starts empty, and GetEditFilter raises E_POINTER for as long as it stays
    /// empty.
    /// </summary>
    internal unsafe static IEditFilterPtr* InitEditFilterPtr(IEditFilterPtr* h)
    {
        *(int*)h = 0;
        return h;
    }

    internal unsafe static ALARMOLELib.IEditFilter* GetEditFilter(IEditFilterPtr* h)
    {
        if (*(int*)h == 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return (ALARMOLELib.IEditFilter*)(*(int*)h);
    }

    /// <summary>
    /// The int argument stands for the literal null being compared against. Any nonzero value
    /// raises E_POINTER before the comparison is made.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsEditFilterNull(IEditFilterPtr* h, int @null)
    {
        if (@null != 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return *(int*)h == 0;
    }

    internal unsafe static ATL.CComSafeArrayByte* InitByteSafeArray(ATL.CComSafeArrayByte* h)
    {
        *(int*)h = 0;
        return h;
    }

    /// <summary>
    /// The wrapper keeps its array locked, so it unlocks the array before destroying it. Each step
    /// runs only if the previous one succeeded, and the pointer is cleared only when both did.
    /// Failures are not reported to the caller.
    /// </summary>
    internal unsafe static void DisposeByteSafeArray(ATL.CComSafeArrayByte* h)
    {
        uint array = (uint)(*(int*)h);
        if (array != 0U && Module1.SafeArrayUnlock((tagSAFEARRAY*)array) >= 0 && Module1.SafeArrayDestroy((tagSAFEARRAY*)(*(int*)h)) >= 0)
        {
            *(int*)h = 0;
        }
    }

    /// <summary>
    /// Hands the array to the caller unlocked and leaves the wrapper empty. The array is not
    /// destroyed, so from here on the caller owns it.
    /// </summary>
    internal unsafe static tagSAFEARRAY* DetachByteSafeArray(ATL.CComSafeArrayByte* h)
    {
        Module1.SafeArrayUnlock((tagSAFEARRAY*)(*(int*)h));
        tagSAFEARRAY* result = (tagSAFEARRAY*)(*(int*)h);
        *(int*)h = 0;
        return result;
    }

    /// <summary>
    /// pv counts as a resource ID only when it is non-null and every bit above the low 16 is zero;
    /// the low 16 bits are then the ID. For example, pv equal to 101 loads string 101, while a real
    /// string address returns false and leaves h untouched. True is returned for any ID, even when
    /// no module instance holds that string.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryLoadStringResource(ATL.CStringW* h, void* pv)
    {
        bool result = false;
        if (pv != null && ((long)pv & -65536L) == 0L)
        {
            uint id = (uint)((ushort)pv);
            HINSTANCE__* hinstance = Module1.AtlFindStringResourceInstance(id, 0);
            if (hinstance != null)
            {
                Module1.LoadStringFromInstance(h, hinstance, id);
            }
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Same header arithmetic as ConstructString: reach the source's header at 16 bytes before its
    /// characters, clone it, and point h past the clone's header.
    /// </summary>
    [SpecialName]
    internal unsafe static ATL.CSimpleStringW* ConstructSimpleString(ATL.CSimpleStringW* h, ATL.CSimpleStringW* strSrc)
    {
        ATL.CStringData* ptr = (ATL.CStringData*)(*(int*)strSrc - 16);
        *(int*)h = (int)((byte*)Module1.CloneStringData(ptr) + 16);
        return h;
    }

    internal unsafe static ATL.CSimpleStringW* InitSimpleString(ATL.CSimpleStringW* h, ushort* pszSrc)
    {
        int length;
        if (pszSrc == null)
        {
            length = 0;
        }
        else
        {
            ushort* ptr = pszSrc;
            if (*pszSrc != 0)
            {
                do
                {
                    ptr++;
                }
                while (*ptr != 0);
            }
            length = (int)(ptr - pszSrc);
        }
        Module1.SetStringChars(h, pszSrc, length);
        return h;
    }

    /// <summary>
    /// 17 is VT_UI1, the element type of a byte array, and CreateByteSafeArray uses the same value.
    /// </summary>
    internal unsafe static ushort GetByteSafeArrayVarType(ATL.CComSafeArrayByte* h)
    {
        return 17;
    }

    /// <summary>
    /// Refuses to replace an array the wrapper already holds (E_FAIL) and needs non-null bounds
    /// with at least one dimension (E_INVALIDARG). A new array is stored before it is locked, so if
    /// SafeArrayLock fails the wrapper still holds it. The result is the lock's HRESULT, or
    /// E_OUTOFMEMORY when creation failed.
    /// </summary>
    internal unsafe static int CreateByteSafeArray(ATL.CComSafeArrayByte* h, tagSAFEARRAYBOUND* pBound, uint uDims)
    {
        int result;
        if (*(int*)h != 0)
        {
            result = -2147467259;
        }
        else if (pBound != null && uDims != 0U)
        {
            tagSAFEARRAY* ptr = Module1.SafeArrayCreate(17, uDims, pBound);
            *(int*)h = (int)ptr;
            int hr;
            if (!(ptr != null))
            {
                hr = -2147024882;
            }
            else
            {
                hr = Module1.SafeArrayLock(ptr);
            }
            result = hr;
        }
        else
        {
            result = -2147024809;
        }
        return result;
    }

    /// <summary>
    /// Unlocks and then destroys the array, returning the first failing HRESULT and keeping the
    /// pointer when a step fails. An empty wrapper returns 0.
    /// </summary>
    internal unsafe static int DestroyByteSafeArray(ATL.CComSafeArrayByte* h)
    {
        int result = 0;
        uint array = (uint)(*(int*)h);
        if (array != 0U)
        {
            result = Module1.SafeArrayUnlock((tagSAFEARRAY*)array);
            if (result >= 0)
            {
                result = Module1.SafeArrayDestroy((tagSAFEARRAY*)(*(int*)h));
                if (result >= 0)
                {
                    *(int*)h = 0;
                }
            }
        }
        return result;
    }

    internal unsafe static int LockByteSafeArray(ATL.CComSafeArrayByte* h)
    {
        return Module1.SafeArrayLock((tagSAFEARRAY*)(*(int*)h));
    }

    internal unsafe static int UnlockByteSafeArray(ATL.CComSafeArrayByte* h)
    {
        return Module1.SafeArrayUnlock((tagSAFEARRAY*)(*(int*)h));
    }

    /// <summary>
    /// Returns 0 without touching h when no module instance holds the ID; otherwise it returns what
    /// LoadStringFromInstance reports.
    /// </summary>
    internal unsafe static int LoadStringResource(ATL.CStringW* h, uint nID)
    {
        HINSTANCE__* hinstance = Module1.AtlFindStringResourceInstance(nID, 0);
        if (hinstance == null)
        {
            return 0;
        }
        return Module1.LoadStringFromInstance(h, hinstance, nID);
    }

    /// <summary>
    /// Same length rule as InitSimpleString, with null treated as length 0.
    /// </summary>
    internal unsafe static void SetSimpleString(ATL.CSimpleStringW* h, ushort* pszSrc)
    {
        int length;
        if (pszSrc == null)
        {
            length = 0;
        }
        else
        {
            ushort* ptr = pszSrc;
            if (*pszSrc != 0)
            {
                do
                {
                    ptr++;
                }
                while (*ptr != 0);
            }
            length = (int)(ptr - pszSrc);
        }
        Module1.SetStringChars(h, pszSrc, length);
    }

    /// <summary>
    /// Points the string at the characters that follow the 16-byte header.
    /// </summary>
    internal unsafe static void AttachStringData(ATL.CSimpleStringW* h, ATL.CStringData* pData)
    {
        *(int*)h = (int)((byte*)pData + 16);
    }

    internal unsafe static ATL.CStringData* GetStringData(ATL.CSimpleStringW* h)
    {
        return (ATL.CStringData*)(*(int*)h - 16);
    }

    /// <summary>
    /// Counts are in 16-bit characters and are doubled to bytes for memcpy_s. The result of
    /// memcpy_s is not passed back.
    /// </summary>
    internal unsafe static void CopyChars(ushort* pchDest, uint nDestLen, ushort* pchSrc, int nChars)
    {
        Module1.memcpy_s(pchDest, nDestLen << 1, pchSrc, (uint)(nChars << 1));
    }

    /// <summary>
    /// A null pointer gives 0. Otherwise the count stops at the first zero character, which is not
    /// counted.
    /// </summary>
    internal unsafe static int StringLength(ushort* psz)
    {
        if (psz == null)
        {
            return 0;
        }
        ushort* ptr = psz;
        if (*psz != 0)
        {
            do
            {
                ptr++;
            }
            while (*ptr != 0);
        }
        return (int)(ptr - psz);
    }

    /// <summary>
    /// Raises E_OUTOFMEMORY through AtlThrow.
    /// </summary>
    internal static void ThrowMemoryException()
    {
        Module1.AtlThrow(-2147024882);
    }

    internal unsafe static HINSTANCE__* FindStringResourceInstance(uint nID)
    {
        return Module1.AtlFindStringResourceInstance(nID, 0);
    }

    /// <summary>
    /// Header fields read here: offset 4 is the data length, 8 the allocated length and 12 the
    /// reference count. The test ORs 1 - refs with alloc - min, which is negative when either part
    /// is negative. That happens when the buffer is shared (2 references give -1) or too small (10
    /// allocated and 20 needed give -10), and either case goes through ReallocateForWrite before
    /// the pointer is returned.
    /// </summary>
    internal unsafe static ushort* GetBuffer(ATL.CSimpleStringW* h, int nMinBufferLength)
    {
        ATL.CStringData* ptr = (ATL.CStringData*)(*(int*)h - 16);
        if ((1 - *(int*)((byte*)ptr + 12) | *(int*)((byte*)ptr + 8) - nMinBufferLength) < 0)
        {
            Module1.ReallocateForWrite(h, nMinBufferLength);
        }
        return (ushort*)(*(int*)h);
    }

    internal unsafe static ushort* GetStringPointer(ATL.CSimpleStringW* h)
    {
        return (ushort*)(*(int*)h);
    }

    /// <summary>
    /// memmove_s allows the source and destination ranges to overlap, unlike the memcpy_s call in
    /// CopyChars. Counts are again doubled to bytes.
    /// </summary>
    internal unsafe static void CopyCharsOverlapped(ushort* pchDest, uint nDestLen, ushort* pchSrc, int nChars)
    {
        Module1.memmove_s(pchDest, nDestLen << 1, pchSrc, (uint)(nChars << 1));
    }

    /// <summary>
    /// Same shared-or-too-small test as GetBuffer. The caller then writes up to nLength characters
    /// into the returned buffer.
    /// </summary>
    internal unsafe static ushort* PrepareWrite(ATL.CSimpleStringW* h, int nLength)
    {
        ATL.CStringData* ptr = (ATL.CStringData*)(*(int*)h - 16);
        if ((1 - *(int*)((byte*)ptr + 12) | *(int*)((byte*)ptr + 8) - nLength) < 0)
        {
            Module1.ReallocateForWrite(h, nLength);
        }
        return (ushort*)(*(int*)h);
    }

    /// <summary>
    /// The requested length is first raised to the current data length so no characters are lost. A
    /// shared buffer is forked into a private copy of that length. A private buffer that is already
    /// big enough is kept; otherwise it grows by 1024 characters when it holds more than 1024, or
    /// doubles, and never to less than requested. Examples: 100 allocated and 150 needed gives 200;
    /// 2000 and 2100 gives 3024; 100 and 500 gives 500.
    /// </summary>
    internal unsafe static void ReallocateForWrite(ATL.CSimpleStringW* h, int nLength)
    {
        ATL.CStringData* ptr = (ATL.CStringData*)(*(int*)h - 16);
        int dataLength = *(int*)((byte*)ptr + 4);
        if (dataLength > nLength)
        {
            nLength = dataLength;
        }
        if (*(int*)((byte*)ptr + 12) > 1)
        {
            Module1.Fork(h, nLength);
            return;
        }
        int allocLength = *(int*)((byte*)ptr + 8);
        if (allocLength >= nLength)
        {
            return;
        }
        int newLength = allocLength;
        if (newLength > 1024)
        {
            newLength += 1024;
        }
        else
        {
            newLength <<= 1;
        }
        if (newLength < nLength)
        {
            newLength = nLength;
        }
        Module1.Reallocate(h, newLength);
    }

    /// <summary>
    /// A count above 1 means other strings share this data, so writing to it needs a fork first.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsStringShared(ATL.CStringData* h)
    {
        return *(int*)((byte*)h + 12) > 1;
    }

    /// <summary>
    /// String resources are grouped in blocks of 16 IDs under resource type 6, RT_STRING, and block
    /// names start at 1. For example, ID 35 lies in block (35 &gt;&gt; 4) + 1 = 3. This overload
    /// searches in a given language and returns null when the block is missing.
    /// </summary>
    internal unsafe static ATL.ATLSTRINGRESOURCEIMAGE* FindStringResourceImage(HINSTANCE__* hInstance, uint id, ushort wLanguage)
    {
        HRSRC__* ptr = Module1.FindResourceExW(hInstance, (ushort*)6, (ushort*)((id >> 4) + 1U), wLanguage);
        if (ptr == null)
        {
            return null;
        }
        return Module1.AtlGetStringResourceImage(hInstance, ptr, id);
    }

    /// <summary>
    /// An nSrcLength of -1 means the source is measured and its terminator is included, so "ab"
    /// copies 3 characters, which is 6 bytes. memcpy_s results 0 and 80 (STRUNCATE) count as
    /// success. 12 (ENOMEM) raises E_OUTOFMEMORY, 22 (EINVAL) and 34 (ERANGE) raise E_INVALIDARG,
    /// and any other code raises E_FAIL.
    /// </summary>
    internal unsafe static void CopyStringChecked(ushort* pszDest, int nDestLength, ushort* pszSrc, int nSrcLength)
    {
        if (nSrcLength == -1)
        {
            ushort* ptr = pszSrc;
            if (*pszSrc != 0)
            {
                do
                {
                    ptr++;
                }
                while (*ptr != 0);
            }
            nSrcLength = (int)(ptr - pszSrc) + 1;
        }
        int error = Module1.memcpy_s(pszDest, (uint)(nDestLength << 1), pszSrc, (uint)(nSrcLength << 1));
        if (error == 0 || error == 80)
        {
            return;
        }
        if (error == 12)
        {
            Module1.AtlThrow(-2147024882);
        }
        if (error == 12 || error == 22 || error == 34)
        {
            Module1.AtlThrow(-2147024809);
        }
        Module1.AtlThrow(-2147467259);
    }

    /// <summary>
    /// Unlike StringLength there is no null check, so pszSrc must point to a terminated string.
    /// </summary>
    internal unsafe static int GetStringLength(ushort* pszSrc)
    {
        ushort* ptr = pszSrc;
        if (*pszSrc != 0)
        {
            do
            {
                ptr++;
            }
            while (*ptr != 0);
        }
        return (int)(ptr - pszSrc);
    }

    /// <summary>
    /// Same errno-to-HRESULT mapping as CopyStringChecked, with both counts given in characters and
    /// doubled to bytes.
    /// </summary>
    internal unsafe static void CopyCharsChecked(ushort* _S1, uint _N1, ushort* _S2, uint _N)
    {
        int error = Module1.memcpy_s(_S1, _N1 << 1, _S2, _N << 1);
        if (error == 0 || error == 80)
        {
            return;
        }
        if (error == 12)
        {
            Module1.AtlThrow(-2147024882);
        }
        if (error == 12 || error == 22 || error == 34)
        {
            Module1.AtlThrow(-2147024809);
        }
        Module1.AtlThrow(-2147467259);
    }

    /// <summary>
    /// Returns nError unchanged for 0 and 80 (STRUNCATE). Every other value is raised through the
    /// same mapping: ENOMEM as E_OUTOFMEMORY, EINVAL and ERANGE as E_INVALIDARG, anything else as
    /// E_FAIL.
    /// </summary>
    internal static int CheckErrno(int nError)
    {
        if (nError == 12)
        {
            Module1.AtlThrow(-2147024882);
        }
        if (nError == 12 || nError == 22 || nError == 34)
        {
            Module1.AtlThrow(-2147024809);
        }
        else if (nError != 0 && nError != 80)
        {
            Module1.AtlThrow(-2147467259);
            return 0;
        }
        return nError;
    }

    /// <summary>
    /// Character counts are doubled to bytes, and the errno from memcpy_s is returned unchanged.
    /// </summary>
    internal unsafe static int wmemcpy_s(ushort* _S1, uint _N1, ushort* _S2, uint _N)
    {
        return Module1.memcpy_s(_S1, _N1 << 1, _S2, _N << 1);
    }

    /// <summary>
    /// The string is not read; the given length is returned as is.
    /// </summary>
    internal unsafe static int GetStringLength(ushort* pszSrc, int nLength)
    {
        return nLength;
    }

    /// <summary>
    /// Same block arithmetic as the overload above, but through FindResourceW, which takes the name
    /// before the type and no language.
    /// </summary>
    internal unsafe static ATL.ATLSTRINGRESOURCEIMAGE* FindStringResourceImage(HINSTANCE__* hInstance, uint id)
    {
        HRSRC__* ptr = Module1.FindResourceW(hInstance, (ushort*)((id >> 4) + 1U), (ushort*)6);
        if (ptr == null)
        {
            return null;
        }
        return Module1.AtlGetStringResourceImage(hInstance, ptr, id);
    }

    internal unsafe static void AddRefStringData(ATL.CStringData* h)
    {
        Module1.InterlockedIncrement((int*)((byte*)h + 12));
    }

    /// <summary>
    /// A negative reference count marks a locked buffer, one that must not be shared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsStringDataLocked(ATL.CStringData* h)
    {
        return *(int*)((byte*)h + 12) < 0;
    }

    /// <summary>
    /// The characters start right after the 16-byte header.
    /// </summary>
    internal unsafe static void* GetStringDataChars(ATL.CStringData* h)
    {
        return (byte*)h + 16;
    }

    /// <summary>
    /// Fills a SAFEARRAYBOUND: the element count at offset 0 and the lower bound at offset 4.
    /// </summary>
    internal unsafe static ATL.CComSafeArrayBound* InitSafeArrayBound(ATL.CComSafeArrayBound* h, uint ulCount, int lLowerBound)
    {
        *(int*)h = (int)ulCount;
        *(int*)((byte*)h + 4) = lLowerBound;
        return h;
    }

    /// <summary>
    /// For an array reported as VT_UNKNOWN (13), the feature word at offset 2 is checked for both
    /// the 64 (FADF_HAVEIID) and 1024 (FADF_DISPATCH) bits. If both are set, VT_DISPATCH (9) is
    /// reported instead. Other types pass through unchanged, and a failing HRESULT returns before
    /// the check.
    /// </summary>
    internal unsafe static int GetSafeArrayVarType(tagSAFEARRAY* psaArray, ushort* pvtType)
    {
        int hr = Module1.SafeArrayGetVartype(psaArray, pvtType);
        if (hr < 0)
        {
            return hr;
        }
        if (pvtType != null && *pvtType == 13 && psaArray != null)
        {
            ushort features = *(ushort*)((byte*)psaArray + 2);
            if ((features & 64) != 0 && (features & 1024) != 0)
            {
                *pvtType = 9;
            }
        }
        return hr;
    }

    internal unsafe static ATL.CAtlException* InitAtlException(ATL.CAtlException* h, int hr)
    {
        *(int*)h = hr;
        return h;
    }

    /// <summary>
    /// Result of VariantClear is discarded here; ClearComVariant below returns it.
    /// </summary>
    internal unsafe static void DestroyComVariant(ATL.CComVariant* h)
    {
        Module1.VariantClear((tagVARIANT*)h);
    }

    internal unsafe static int ClearComVariant(ATL.CComVariant* h)
    {
        return Module1.VariantClear((tagVARIANT*)h);
    }

    internal unsafe static ATL.CComVariant* InitComVariant(ATL.CComVariant* h)
    {
        Module1.VariantInit((tagVARIANT*)h);
        return h;
    }

    /// <summary>
    /// Same empty-then-copy order as the _variant_t overload above, with a raw VARIANT as the
    /// source.
    /// </summary>
    internal unsafe static _variant_t* InitVariant(_variant_t* h, tagVARIANT* varSrc)
    {
        Module1.VariantInit((tagVARIANT*)h);
        int hr = Module1.VariantCopy((tagVARIANT*)h, varSrc);
        if (hr < 0)
        {
            Module1._com_issue_error(hr);
        }
        return h;
    }

    internal unsafe static void DestroyVariant(_variant_t* h)
    {
        Module1.VariantClear((tagVARIANT*)h);
    }

    /// <summary>
    /// Same length rule as InitString, but through AssignStringChars, which replaces whatever h
    /// held before.
    /// </summary>
    internal unsafe static ATL.CStringW* AssignToString(ATL.CStringW* h, ushort* pszSrc)
    {
        int length;
        if (pszSrc == null)
        {
            length = 0;
        }
        else
        {
            ushort* ptr = pszSrc;
            if (*pszSrc != 0)
            {
                do
                {
                    ptr++;
                }
                while (*ptr != 0);
            }
            length = (int)(ptr - pszSrc);
        }
        Module1.AssignStringChars((ATL.CSimpleStringW*)h, pszSrc, length);
        return h;
    }

    /// <summary>
    /// Same empty-start and E_POINTER rules as the edit filter pointer, applied to the GUI browse
    /// interface.
    /// </summary>
    internal unsafe static IGuiBrowsePtr* InitGuiBrowsePtr(IGuiBrowsePtr* h)
    {
        *(int*)h = 0;
        return h;
    }

    internal unsafe static DravarexUniversalBrowserGUILib.IGuiBrowse* GetGuiBrowse(IGuiBrowsePtr* h)
    {
        if (*(int*)h == 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return (DravarexUniversalBrowserGUILib.IGuiBrowse*)(*(int*)h);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsGuiBrowseNull(IGuiBrowsePtr* h, int @null)
    {
        if (@null != 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return *(int*)h == 0;
    }

    /// <summary>
    /// Mirror of IsGuiBrowseNull: a nonzero argument raises E_POINTER, otherwise it tests for a
    /// non-null pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsGuiBrowseNotNull(IGuiBrowsePtr* h, int @null)
    {
        if (@null != 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return *(int*)h != 0;
    }

    internal unsafe static IBrowsePtr* InitBrowsePtr(IBrowsePtr* h)
    {
        *(int*)h = 0;
        return h;
    }

    /// <summary>
    /// Unlike the other getters, this returns the stored pointer without checking it, so an empty
    /// pointer comes back as null.
    /// </summary>
    internal unsafe static DravarexBrowserLib.IBrowse* GetBrowse(IBrowsePtr* h)
    {
        return (DravarexBrowserLib.IBrowse*)(*(int*)h);
    }

    internal unsafe static IManagePtr* InitManagePtr(IManagePtr* h)
    {
        *(int*)h = 0;
        return h;
    }

    internal unsafe static DravarexBrowserLib.IManage* GetManage(IManagePtr* h)
    {
        if (*(int*)h == 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return (DravarexBrowserLib.IManage*)(*(int*)h);
    }

    internal unsafe static ATL.CSimpleStringW* AssignSimpleString(ATL.CSimpleStringW* h, ushort* pszSrc)
    {
        int length;
        if (pszSrc == null)
        {
            length = 0;
        }
        else
        {
            ushort* ptr = pszSrc;
            if (*pszSrc != 0)
            {
                do
                {
                    ptr++;
                }
                while (*ptr != 0);
            }
            length = (int)(ptr - pszSrc);
        }
        Module1.AssignStringChars(h, pszSrc, length);
        return h;
    }

    internal unsafe static void AssignChars(ATL.CSimpleStringW* h, ushort* pszSrc)
    {
        int length;
        if (pszSrc == null)
        {
            length = 0;
        }
        else
        {
            ushort* ptr = pszSrc;
            if (*pszSrc != 0)
            {
                do
                {
                    ptr++;
                }
                while (*ptr != 0);
            }
            length = (int)(ptr - pszSrc);
        }
        Module1.AssignStringChars(h, pszSrc, length);
    }

    /// <summary>
    /// SysAllocStringLen copies exactly nDataLength characters and adds a terminator.
    /// </summary>
    internal unsafe static ushort* AllocBstrFromChars(ushort* pchData, int nDataLength)
    {
        return Module1.SysAllocStringLen(pchData, (uint)nDataLength);
    }

    /// <summary>
    /// Moves the variant into pDest. pDest is cleared first, then its 16 bytes are overwritten with
    /// those of h, and the type of h is set to 0 (VT_EMPTY) so only pDest owns the value. A null
    /// pDest gives E_POINTER, and a failing VariantClear returns its HRESULT with h left untouched.
    /// </summary>
    internal unsafe static int DetachComVariant(ATL.CComVariant* h, tagVARIANT* pDest)
    {
        if (pDest == null)
        {
            return -2147467261;
        }
        int hr = Module1.VariantClear(pDest);
        if (hr >= 0)
        {
            int error = Module1.memcpy_s(pDest, 16U, h, 16U);
            if (error == 12)
            {
                Module1.AtlThrow(-2147024882);
            }
            if (error == 12 || error == 22 || error == 34)
            {
                Module1.AtlThrow(-2147024809);
            }
            else if (error != 0 && error != 80)
            {
                Module1.AtlThrow(-2147467259);
                return hr;
            }
            *(short*)h = 0;
            hr = 0;
        }
        return hr;
    }

    /// <summary>
    /// Sizes are in bytes here. Otherwise the errno mapping is the same as in CopyCharsChecked.
    /// </summary>
    internal unsafe static void CopyMemoryChecked(void* _S1, uint _S1max, void* _S2, uint _N)
    {
        int error = Module1.memcpy_s(_S1, _S1max, _S2, _N);
        if (error == 0 || error == 80)
        {
            return;
        }
        if (error == 12)
        {
            Module1.AtlThrow(-2147024882);
        }
        if (error == 12 || error == 22 || error == 34)
        {
            Module1.AtlThrow(-2147024809);
        }
        Module1.AtlThrow(-2147467259);
    }

    /// <summary>
    /// A null source means h is converted in place. The flags argument passed to VariantChangeType
    /// is 0.
    /// </summary>
    internal unsafe static int ChangeComVariantType(ATL.CComVariant* h, ushort vtNew, tagVARIANT* pSrc)
    {
        tagVARIANT* ptr = pSrc;
        if (pSrc == null)
        {
            ptr = (tagVARIANT*)h;
        }
        return Module1.VariantChangeType((tagVARIANT*)h, ptr, 0, vtNew);
    }

    /// <summary>
    /// The type is set to 0 (VT_EMPTY) before the copy so VariantCopy finds a valid destination. If
    /// the copy fails, h becomes VT_ERROR (10) holding the HRESULT at offset 8 before AtlThrow, so
    /// it still holds a well-formed value.
    /// </summary>
    internal unsafe static ATL.CComVariant* InitComVariant(ATL.CComVariant* h, tagVARIANT* varSrc)
    {
        *(short*)h = 0;
        int hr = Module1.VariantCopy((tagVARIANT*)h, varSrc);
        if (hr < 0)
        {
            *(short*)h = 10;
            *(int*)((byte*)h + 8) = hr;
            Module1.AtlThrow(hr);
        }
        return h;
    }

    /// <summary>
    /// There is no reset first, because VariantCopy clears the current content of h itself. On
    /// failure h is set to VT_ERROR in the same way as in InitComVariant.
    /// </summary>
    internal unsafe static void CopyToComVariant(ATL.CComVariant* h, tagVARIANT* pSrc)
    {
        int hr = Module1.VariantCopy((tagVARIANT*)h, pSrc);
        if (hr < 0)
        {
            *(short*)h = 10;
            *(int*)((byte*)h + 8) = hr;
            Module1.AtlThrow(hr);
        }
    }

    internal unsafe static int CopyComVariant(ATL.CComVariant* h, tagVARIANT* pSrc)
    {
        return Module1.VariantCopy((tagVARIANT*)h, pSrc);
    }

    /// <summary>
    /// Thread entry point. The start parameter is the CBrowseConfigureInterface whose operations
    /// ServeOperations serves, and the thread's exit code is 0.
    /// </summary>
    internal unsafe static uint OperationThreadProc(void* lpParam)
    {
        Module1.ServeOperations((CBrowseConfigureInterface*)lpParam);
        return 0U;
    }

    /// <summary>
    /// Runs one queued operation if the object at h is active (m_bConnected is nonzero);
    /// otherwise it returns without signalling. The type in m_type is 1..5 and selects the
    /// handler, and the handler's result is stored in m_result. An unknown type leaves the result
    /// untouched but still signals. The completion event m_hCompleted is set last, so a waiter
    /// reads the result only after it has been written.
    /// </summary>
    internal unsafe static void ExecuteOperation(CBrowseConfigureInterface* h, CBrowseConfigureInterface.COperation* pOperation)
    {
        if (h->m_bConnected == 0)
        {
            return;
        }
        int* result = &pOperation->m_result;
        switch (pOperation->m_type - 1)
        {
            case 0:
                *result = Module1.HandleBrowseOperation(h, pOperation);
                break;
            case 1:
                *result = Module1.HandleAddOperation(h, pOperation);
                break;
            case 2:
                *result = Module1.HandleRemoveOperation(h, pOperation);
                break;
            case 3:
                *result = Module1.HandleUpdateOperation(h, pOperation);
                break;
            case 4:
                *result = Module1.HandleCustomActionOperation(h, pOperation);
                break;
        }
        // The event handle is read back from a 32-bit field. When it is zero, the operation
        // completes without signalling anyone.
        uint completedEvent = (uint)pOperation->m_hCompleted;
        if (completedEvent != 0U)
        {
            Module1.SetEvent((void*)completedEvent);
        }
    }

    /// <summary>
    /// Forks a shared buffer into a private copy of the current length before returning it, so
    /// writes through the pointer do not reach other strings sharing the data. A private buffer is
    /// returned as is, without resizing.
    /// </summary>
    internal unsafe static ushort* GetBuffer(ATL.CSimpleStringW* h)
    {
        ATL.CStringData* ptr = (ATL.CStringData*)(*(int*)h - 16);
        if (*(int*)((byte*)ptr + 12) > 1)
        {
            Module1.Fork(h, *(int*)((byte*)ptr + 4));
        }
        return (ushort*)(*(int*)h);
    }

    internal unsafe static ATL.ct* InitCtPointer(ATL.ct* h)
    {
        *(int*)h = 0;
        return h;
    }

    /// <summary>
    /// The smart pointer holds only the interface pointer, so the wrapper's own address is also the
    /// address of that pointer, as an out parameter needs.
    /// </summary>
    internal unsafe static IBrowse** GetBrowseAddress(ATL.CComPtrIBrowse* h)
    {
        return (IBrowse**)h;
    }

    internal unsafe static ATL.NoAddRefReleaseIBrowse* GetBrowseMember(ATL.CComPtrIBrowse* h)
    {
        return (ATL.NoAddRefReleaseIBrowse*)(*(int*)h);
    }

    /// <summary>
    /// Compares raw pointer values only, with no QueryInterface identity check.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsBrowseNotEqual(ATL.CComPtrIBrowse* h, IBrowse* pT)
    {
        return *(int*)h != (int)pT;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsBrowseEqual(ATL.CComPtrIBrowse* h, IBrowse* pT)
    {
        return *(int*)h == (int)pT;
    }

    internal unsafe static ATL.cu* InitCuPointer(ATL.cu* h)
    {
        *(int*)h = 0;
        return h;
    }

    internal unsafe static IConfigure** GetConfigureAddress(ATL.CComPtrIConfigure* h)
    {
        return (IConfigure**)h;
    }

    internal unsafe static ATL.NoAddRefReleaseIConfigure* GetConfigureMember(ATL.CComPtrIConfigure* h)
    {
        return (ATL.NoAddRefReleaseIConfigure*)(*(int*)h);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsConfigureEqual(ATL.CComPtrIConfigure* h, IConfigure* pT)
    {
        return *(int*)h == (int)pT;
    }

    internal unsafe static ATL.cv* InitCvPointer(ATL.cv* h)
    {
        *(int*)h = 0;
        return h;
    }

    internal unsafe static ATL.db* GetDaMember(ATL.da* h)
    {
        return (ATL.db*)(*(int*)h);
    }

    internal unsafe static ATL.CComPtrIBrowse* InitBrowseComPtr(ATL.CComPtrIBrowse* h)
    {
        *(int*)h = 0;
        return h;
    }

    internal unsafe static IBrowse* GetBrowseInterface(ATL.CComPtrIBrowse* h)
    {
        return (IBrowse*)(*(int*)h);
    }

    internal unsafe static ATL.CComPtrIConfigure* InitConfigureComPtr(ATL.CComPtrIConfigure* h)
    {
        *(int*)h = 0;
        return h;
    }

    internal unsafe static IConfigure* GetConfigureInterface(ATL.CComPtrIConfigure* h)
    {
        return (IConfigure*)(*(int*)h);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsConfigureNotEqual(ATL.CComPtrIConfigure* h, IConfigure* pT)
    {
        return *(int*)h != (int)pT;
    }

    internal unsafe static ATL.da* InitDaPointer(ATL.da* h)
    {
        *(int*)h = 0;
        return h;
    }

    /// <summary>
    /// Copies through InitFromString, which takes the CStringW as its simple-string base.
    /// </summary>
    internal unsafe static ATL.CStringW* InitString(ATL.CStringW* h, ATL.CStringW* strSrc)
    {
        Module1.InitFromString((ATL.CSimpleStringW*)h, (ATL.CSimpleStringW*)strSrc);
        return h;
    }

    internal unsafe static ATL.CStringW* AssignToString(ATL.CStringW* h, ushort ch)
    {
        Module1.AssignChar((ATL.CSimpleStringW*)h, ch);
        return h;
    }

    internal unsafe static ATL.CStringW* ConstructString(ATL.CStringW* h, ushort* pch, int nLength, ATL.IAtlStringMgr* pStringMgr)
    {
        Module1.InitFromChars((ATL.CSimpleStringW*)h, pch, nLength, pStringMgr);
        return h;
    }

    internal unsafe static ATL.CSimpleStringW* AssignSimpleString(ATL.CSimpleStringW* h, ushort ch)
    {
        Module1.AssignChar(h, ch);
        return h;
    }

    /// <summary>
    /// The test 2147483647 - tLeft &gt;= tRight keeps the sum within int range without computing
    /// it. For example, 2147483000 plus 700 fails because only 647 is left, and it raises
    /// E_INVALIDARG.
    /// </summary>
    internal static int AddChecked(int tLeft, int tRight)
    {
        int result = default(int);
        if (2147483647 - tLeft >= tRight)
        {
            result = tLeft + tRight;
        }
        else
        {
            Module1.AtlThrow(-2147024809);
        }
        return result;
    }

    /// <summary>
    /// Same test as AddChecked, but it returns E_INVALIDARG instead of throwing and leaves
    /// *ptResult unchanged on failure.
    /// </summary>
    internal unsafe static int TryAdd(int* ptResult, int tLeft, int tRight)
    {
        if (2147483647 - tLeft < tRight)
        {
            return -2147024809;
        }
        *ptResult = tLeft + tRight;
        return 0;
    }

    /// <summary>
    /// nLength is the buffer size in characters, as vswprintf_s expects.
    /// </summary>
    internal unsafe static int FormatString(ushort* pszBuffer, uint nLength, ushort* pszFormat, sbyte* args)
    {
        return Module1.vswprintf_s(pszBuffer, nLength, pszFormat, args);
    }

    /// <summary>
    /// Returns the number of characters the format would produce, without the terminator, so a
    /// buffer needs one more.
    /// </summary>
    internal unsafe static int GetFormattedLength(ushort* pszFormat, sbyte* args)
    {
        return Module1._vscwprintf(pszFormat, args);
    }

    internal unsafe static ushort* FindChar(ushort* pszBlock, ushort chMatch)
    {
        return Module1.wcschr(pszBlock, chMatch);
    }

    /// <summary>
    /// Same GCHandle scheme as the string handle: the handle value is stored as a 32-bit int in the
    /// first four bytes, and the handle holds an ExpressionEditor.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static EditorHandle* AllocateEditorHandle(EditorHandle* h)
    {
        IntPtr value = (IntPtr)GCHandle.Alloc(null);
        *(int*)h = (int)value.ToPointer();
        return h;
    }

    [DebuggerStepThrough]
    internal unsafe static void FreeEditorHandle(EditorHandle* h)
    {
        IntPtr value = new IntPtr(*(int*)h);
        GCHandle gchandle = (GCHandle)value;
        gchandle.Free();
        *(int*)h = 0;
    }

    [DebuggerStepThrough]
    internal unsafe static EditorHandle* SetEditorHandleTarget(EditorHandle* h, ExpressionEditor t)
    {
        IntPtr value = new IntPtr(*(int*)h);
        GCHandle gchandle = (GCHandle)value;
        gchandle.Target = t;
        return h;
    }

    internal unsafe static ExpressionEditor GetEditorHandleTarget(EditorHandle* h)
    {
        IntPtr value = new IntPtr(*(int*)h);
        GCHandle gchandle = (GCHandle)value;
        return (ExpressionEditor)gchandle.Target;
    }

    internal unsafe static int AllocAndCopyString(ushort** dst, ushort** src)
    {
        return Module1.AllocAndCopyString(dst, *src);
    }

    /// <summary>
    /// Gives *dst a CoTaskMem string that the caller frees. A null source becomes an empty string
    /// made of one 2-byte terminator; otherwise length plus one characters are copied, so "abc"
    /// takes 4 characters, which is 8 bytes. When allocation fails, *dst is null and E_OUTOFMEMORY
    /// is returned.
    /// </summary>
    internal unsafe static int AllocAndCopyString(ushort** dst, ushort* src)
    {
        if (src == null)
        {
            void* ptr = Module1.CoTaskMemAlloc(2U);
            *(int*)dst = (int)ptr;
            if (ptr == null)
            {
                return -2147024882;
            }
            *(short*)ptr = 0;
            return 0;
        }
        else
        {
            ushort* end = src;
            if (*src != 0)
            {
                do
                {
                    end++;
                }
                while (*end != 0);
            }
            uint size = (uint)((int)(end - src) + 1);
            void* copy = Module1.CoTaskMemAlloc(size << 1);
            *(int*)dst = (int)copy;
            if (copy == null)
            {
                return -2147024882;
            }
            Module1.wcscpy_s((ushort*)copy, size, src);
            return 0;
        }
    }

    /// <summary>
    /// Null comes back both for a null source and for a failed allocation, so the caller cannot
    /// tell the two apart from the result.
    /// </summary>
    internal unsafe static ushort* CoTaskMemStrDup(ushort* wszSource)
    {
        ushort* result = null;
        if (wszSource != null)
        {
            ushort* end = wszSource;
            if (*wszSource != 0)
            {
                do
                {
                    end++;
                }
                while (*end != 0);
            }
            uint size = (uint)((int)(end - wszSource) + 1);
            ushort* copy = (ushort*)Module1.CoTaskMemAlloc(size << 1);
            if (copy != null)
            {
                Module1.wcscpy_s(copy, size, wszSource);
                result = copy;
            }
        }
        return result;
    }

    /// <summary>
    /// Runs the native destructor, then frees the object's storage only when bit 0 of p is set.
    /// </summary>
    internal unsafe static void* DeleteBrowseConfigureInterface(CBrowseConfigureInterface* h, uint p)
    {
        Module1.BrowseConfigureInterfaceDestruct(h);
        if ((p & 1U) != 0U)
        {
            Module1.delete(h);
        }
        return h;
    }

    /// <summary>
    /// With bit 0 of dwFlags clear, nSrcLen mod 3 is added to the four-thirds estimate. The last
    /// partial 76-character line is then rounded up to a multiple of 4. With bit 1 clear, two
    /// characters are added for each line, counting one line beyond the full ones. Example: 10
    /// bytes with no flags gives 40 / 3 = 13, plus 1 is 14, rounded up to 16, plus 2 for one line
    /// is 18. When four times the source length exceeds int range, E_FAIL is raised.
    /// </summary>
    internal static int Base64EncodeRequiredLength(int nSrcLen, uint dwFlags)
    {
        long length = (long)nSrcLen * 4L;
        if (length > 2147483647L)
        {
            Module1.AtlThrow(-2147467259);
        }
        int result = (int)(length / 3L);
        if ((dwFlags & 1U) == 0U)
        {
            result = nSrcLen - nSrcLen / 3 * 3 + result;
        }
        int lines = result / 76;
        int lineCount = lines + 1;
        int lastLine = result - lines * 76;
        if (lastLine != 0)
        {
            int remainder = lastLine % 4;
            if (remainder != 0)
            {
                result = 4 - remainder + result;
            }
        }
        if ((dwFlags & 2U) == 0U)
        {
            result = lineCount * 2 + result;
        }
        return result;
    }

    /// <summary>
    /// Decoding never yields more bytes than characters read, so the source length works as an
    /// upper bound for the output buffer.
    /// </summary>
    internal static int Base64DecodeRequiredLength(int nSrcLen)
    {
        return nSrcLen;
    }

    /// <summary>
    /// Maps the Base64 alphabet to 0..63: upper-case letters give 0..25, lower-case 26..51, digits
    /// 52..61 (ch + 4, since the digit 0 has code 48), plus gives 62 and slash 63. Anything else,
    /// including the padding sign, gives -1. The unsigned subtractions wrap around for codes below
    /// each range start, so a single comparison checks both ends.
    /// </summary>
    internal static int DecodeBase64Char(uint ch)
    {
        if (ch - 65U <= 25U)
        {
            return (int)(ch - 65U);
        }
        if (ch - 97U <= 25U)
        {
            return (int)(ch - 97U + 26U);
        }
        if (ch - 48U <= 9U)
        {
            return (int)(ch + 4U);
        }
        if (ch == 43U)
        {
            return 62;
        }
        if (ch != 47U)
        {
            return -1;
        }
        return 63;
    }

    /// <summary>
    /// Decodes groups of up to four valid characters into up to three bytes, skipping invalid
    /// characters such as padding without counting them toward a group. A null pbDest, or a group
    /// that would pass the capacity *pnDestLen, switches to counting only: later bytes are counted
    /// but no longer written. On return *pnDestLen holds the full decoded length, and the result is
    /// 1 only when every byte fit. Example: "TWE=" gives three values, 18 bits, so two bytes, 77
    /// and 97.
    /// </summary>
    internal unsafe static int Base64Decode(sbyte* szSrc, int nSrcLen, byte* pbDest, int* pnDestLen)
    {
        if (szSrc != null && pnDestLen != null)
        {
            sbyte* end = szSrc + nSrcLen;
            int written = 0;
            int overflow = (pbDest == null) ? 1 : 0;
            if (szSrc < end)
            {
                // A zero character ends decoding, but only when it is met at the start of a group.
                while (*szSrc != 0)
                {
                    uint bits = 0U;
                    int bitCount = 0;
                    int charCount = 0;
                    while (szSrc < end)
                    {
                        int value = Module1.DecodeBase64Char((uint)(*szSrc));
                        szSrc++;
                        // An invalid character cancels the increment that follows, so it does not
                        // use up one of the group's four places.
                        if (value == -1)
                        {
                            charCount--;
                        }
                        else
                        {
                            bits = bits << 6 | (uint)value;
                            bitCount += 6;
                        }
                        charCount++;
                        if (charCount >= 4)
                        {
                            break;
                        }
                    }
                    // Capacity is checked before the group's bytes are written, so no byte of an
                    // overflowing group lands past the end.
                    if (overflow == 0 && bitCount / 8 + written > *pnDestLen)
                    {
                        overflow = 1;
                    }
                    // Left-aligns the collected bits in a 24-bit window so that bits 16..23 hold
                    // the next output byte. For example, 18 bits are shifted up by 6.
                    bits <<= 24 - bitCount;
                    int byteCount = bitCount / 8;
                    if (0 < byteCount)
                    {
                        uint remaining = (uint)byteCount;
                        written += byteCount;
                        do
                        {
                            if (overflow == 0)
                            {
                                *pbDest = (byte)(bits >> 16);
                                pbDest++;
                            }
                            bits <<= 8;
                            remaining -= 1U;
                        }
                        while (remaining > 0U);
                    }
                    if (szSrc >= end)
                    {
                        break;
                    }
                }
            }
            *pnDestLen = written;
            return (overflow == 0) ? 1 : 0;
        }
        // A null source or a null length pointer returns 0 without writing anything.
        return 0;
    }

    /// <summary>
    /// 2052 bytes: a 4-byte header plus 1024 slots of 16 bits, which is the size ScrambleString
    /// allocates.
    /// </summary>
    internal static uint GetScrambleBlobSize()
    {
        return 2052U;
    }

    /// <summary>
    /// Hides a string of at most 128 characters, terminator included, in a block of random 16-bit
    /// values. Each character, plus 100, goes into a random slot chosen by PickScramblePosition.
    /// The slot right after it holds the position of the next character, and slot 0 holds the
    /// position of the first. The blob comes from NewArray and is handed to the caller through
    /// rpBlob.
    /// </summary>
    internal unsafe static int ScrambleString(ushort* sz, byte** rpBlob)
    {
        ushort* end = sz;
        if (*sz != 0)
        {
            do
            {
                end++;
            }
            while (*end != 0);
        }
        uint length = (uint)((int)(end - sz) + 1);
        // For example, 127 characters plus the terminator make 128, which is allowed; 128
        // characters are rejected with E_INVALIDARG before anything is allocated.
        if (length > 128U)
        {
            return -2147024809;
        }
        void* blob = Module1.NewArray(2052U);
        *(int*)rpBlob = (int)blob;
        if (blob == null)
        {
            return -2147024882;
        }
        *(int*)blob = 0;
        ushort* block = (ushort*)(*(int*)rpBlob + 4);
        *block = 0;
        ushort slot = 1;
        // Fills slots 1 through 1023 with random values, so unused slots look like the stored
        // ones.
        do
        {
            block[slot] = (ushort)Module1.NextRandom();
            slot = (ushort)(slot + 1U);
        }
        while (slot < 1024U);
        ushort index = 0;
        // The loop runs through the terminator too, so the chain ends with an encoded zero.
        if (0U < length)
        {
            do
            {
                ushort position = Module1.PickScramblePosition(index, block);
                block[position] = (ushort)(sz[index] + 100);
                index = (ushort)(index + 1U);
            }
            while (index < length);
        }
        return 0;
    }

    /// <summary>
    /// Draws positions from 1 to 1019, so the link slot after a character, at most 1020, stays
    /// inside the 1024 slots. It walks the chain built so far from slot 0 and rejects any position
    /// equal or adjacent to an earlier character's slot, which protects both earlier characters and
    /// their link slots. On success it writes the position into the current link slot and returns
    /// it. Example: with the first character at 500, a draw of 499, 500 or 501 is redrawn, while
    /// 700 is accepted and written to slot 501.
    /// </summary>
    internal unsafe static ushort PickScramblePosition(ushort ix, ushort* szBlock)
    {
        while (true)
        {
            ushort position = (ushort)((ushort)Module1.NextRandom() & 1023);
            if (position == 0 || position > 1019)
            {
                continue;
            }
            ushort slot = *szBlock;
            bool collision = false;
            // For each earlier character except the last, the next position is read from its link
            // slot. After the last one, slot moves to that character's link slot, where the new
            // position is stored.
            for (ushort index = 0; index < ix; index = (ushort)(index + 1U))
            {
                if (position == slot || position == slot + 1 || position == slot - 1)
                {
                    collision = true;
                    break;
                }
                if (index != ix - 1)
                {
                    slot = szBlock[slot + 1];
                }
                else
                {
                    slot = (ushort)(slot + 1U);
                }
            }
            if (!collision)
            {
                szBlock[slot] = position;
                return position;
            }
        }
    }

    /// <summary>
    /// Applies the same offset of 100 that ScrambleString adds to each character; the arithmetic
    /// wraps modulo 65536.
    /// </summary>
    internal static ushort EncodeChar(ushort w)
    {
        return (ushort)(w + 100);
    }

    /// <summary>
    /// Inverse of EncodeChar, so DecodeChar(EncodeChar(w)) returns w for every 16-bit value.
    /// </summary>
    internal static ushort DecodeChar(ushort w)
    {
        return (ushort)(w - 100);
    }

    internal static ushort NextRandomWord()
    {
        return (ushort)Module1.NextRandom();
    }

    /// <summary>
    /// Combines two bytes from the cryptographic generator, high byte first, and masks them to 15
    /// bits, giving 0..32767. For example, bytes 0x12 and 0x34 give 0x1234, which is 4660.
    /// </summary>
    private static int NextRandom()
    {
        byte[] buffer = new byte[2];
        Module1.randomSource.GetBytes(buffer);
        return ((buffer[0] << 8) | buffer[1]) & 32767;
    }

    /// <summary>
    /// Layout used by the RSA helpers: offset 0 holds the blob size in bytes, 4 the blob pointer, 8
    /// the provider handle and 12 the key handle. All four start at zero.
    /// </summary>
    internal unsafe static CDravarexRSACrypt* InitRsaCrypt(CDravarexRSACrypt* h)
    {
        *(int*)h = 0;
        *(int*)((byte*)h + 4) = 0;
        *(int*)((byte*)h + 8) = 0;
        *(int*)((byte*)h + 12) = 0;
        return h;
    }

    internal unsafe static void DestroyRsaCrypt(CDravarexRSACrypt* h)
    {
        Module1.ReleaseRsaCrypt(h);
    }

    /// <summary>
    /// Fills the public-key blob fields of the object. It acquires a provider, takes the existing
    /// key pair or generates one when none exists, and exports the public part in two passes.
    /// </summary>
    internal unsafe static int CreatePublicKeyBlob(CDravarexRSACrypt* h)
    {
        uint* provider = (uint*)((byte*)h + 8);
        int hr = Module1.AcquireCryptContext(provider);
        if (hr < 0)
        {
            return hr;
        }
        uint* key = (uint*)((byte*)h + 12);
        // Key spec 1 selects the key-exchange key pair (AT_KEYEXCHANGE).
        if (Module1.CryptGetUserKey(*provider, 1U, key) == 0)
        {
            uint error = Module1.GetLastError();
            // 2148073485 is NTE_NO_KEY. Only a missing key leads on to generating one; any other
            // error is returned as an HRESULT.
            if (error != 2148073485U)
            {
                uint result;
                // A Win32 code above zero is mapped as HRESULT_FROM_WIN32 does: its low 16 bits
                // are ORed with 0x80070000, so error 5 becomes 0x80070005. Zero, or a value
                // already negative as an int, is returned unchanged.
                if ((int)error <= 0)
                {
                    result = error;
                }
                else
                {
                    result = ((error & 65535U) | 2147942400U);
                }
                return (int)result;
            }
            if (Module1.CryptGenKey(*provider, 1U, 0U, key) == 0)
            {
                // -2146893811 has the same 32 bits as 2148073485, so a failed key generation is
                // reported with the code tested above.
                return -2146893811;
            }
        }
        // Blob type 6 is PUBLICKEYBLOB. The first export passes a null buffer so that only the
        // required size is written to offset 0; the second export fills a buffer allocated with
        // that size.
        if (Module1.CryptExportKey(*key, 0U, 6U, 0U, null, (uint*)h) == 0)
        {
            uint result;
            if ((int)Module1.GetLastError() <= 0)
            {
                result = Module1.GetLastError();
            }
            else
            {
                result = ((Module1.GetLastError() & 65535U) | 2147942400U);
            }
            return (int)result;
        }
        void* blob = Module1.NewArray(*(uint*)h);
        *(int*)((byte*)h + 4) = (int)blob;
        if (blob == null)
        {
            return -2147024882;
        }
        if (Module1.CryptExportKey(*key, 0U, 6U, 0U, (byte*)blob, (uint*)h) == 0)
        {
            uint result;
            if ((int)Module1.GetLastError() <= 0)
            {
                result = Module1.GetLastError();
            }
            else
            {
                result = ((Module1.GetLastError() & 65535U) | 2147942400U);
            }
            return (int)result;
        }
        return 0;
    }

    /// <summary>
    /// Frees the blob and clears its size, then destroys the key and releases the provider,
    /// clearing each handle whether or not its call succeeded. The result is 0 or the HRESULT of
    /// the last failing step, so a provider failure replaces a key failure.
    /// </summary>
    internal unsafe static int ReleaseRsaCrypt(CDravarexRSACrypt* h)
    {
        int hr = 0;
        Module1.DeleteArray((void*)(*(int*)((byte*)h + 4)));
        *(int*)((byte*)h + 4) = 0;
        *(int*)h = 0;
        uint key = (uint)(*(int*)((byte*)h + 12));
        if (key != 0U)
        {
            if (Module1.CryptDestroyKey(key) == 0)
            {
                uint result;
                if ((int)Module1.GetLastError() <= 0)
                {
                    result = Module1.GetLastError();
                }
                else
                {
                    result = ((Module1.GetLastError() & 65535U) | 2147942400U);
                }
                hr = (int)result;
            }
            *(int*)((byte*)h + 12) = 0;
        }
        uint provider = (uint)(*(int*)((byte*)h + 8));
        if (provider != 0U)
        {
            if (Module1.CryptReleaseContext(provider, 0U) == 0)
            {
                uint result;
                if ((int)Module1.GetLastError() <= 0)
                {
                    result = Module1.GetLastError();
                }
                else
                {
                    result = ((Module1.GetLastError() & 65535U) | 2147942400U);
                }
                hr = (int)result;
            }
            *(int*)((byte*)h + 8) = 0;
        }
        return hr;
    }

    /// <summary>
    /// Builds the blob on first use, then gives the caller a separate copy from NewArray together
    /// with its size. The object's own blob stays with the object until ReleaseRsaCrypt. A failed
    /// copy returns E_OUTOFMEMORY and leaves *rdwKeySize unset.
    /// </summary>
    internal unsafe static int GetPublicKey(CDravarexRSACrypt* h, byte** rpKey, uint* rdwKeySize)
    {
        if (*(int*)((byte*)h + 4) == 0)
        {
            int hr = Module1.CreatePublicKeyBlob(h);
            if (hr < 0)
            {
                return hr;
            }
        }
        void* key = Module1.NewArray((uint)(*(int*)h));
        *(int*)rpKey = (int)key;
        if (key == null)
        {
            return -2147024882;
        }
        uint size = (uint)(*(int*)h);
        if (Module1.memcpy_s(key, size, (void*)(*(int*)((byte*)h + 4)), size) != 0)
        {
            return -2147024882;
        }
        *(int*)rdwKeySize = *(int*)h;
        return 0;
    }

    /// <summary>
    /// The ANSI helpers mirror the wide ones with one-byte characters, so character counts equal
    /// byte sizes and are not doubled.
    /// </summary>
    internal unsafe static sbyte* GetAnsiStringPointer(ATL.CSimpleStringA* h)
    {
        return (sbyte*)(*(int*)h);
    }

    /// <summary>
    /// Forks shared ANSI data to a private copy of the current length before returning the buffer,
    /// as the wide GetBuffer does.
    /// </summary>
    internal unsafe static sbyte* GetAnsiBuffer(ATL.CSimpleStringA* h)
    {
        ATL.CStringData* ptr = (ATL.CStringData*)(*(int*)h - 16);
        if (*(int*)((byte*)ptr + 12) > 1)
        {
            Module1.ForkAnsi(h, *(int*)((byte*)ptr + 4));
        }
        return (sbyte*)(*(int*)h);
    }

    /// <summary>
    /// Same resource-ID test as TryLoadStringResource: a non-null pv with only the low 16 bits set
    /// is an ID. True is returned even when no module instance holds the string.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryLoadAnsiStringResource(ATL.CStringA* h, void* pv)
    {
        bool result = false;
        if (pv != null && ((long)pv & -65536L) == 0L)
        {
            uint id = (uint)((ushort)pv);
            HINSTANCE__* hinstance = Module1.AtlFindStringResourceInstance(id, 0);
            if (hinstance != null)
            {
                Module1.LoadAnsiStringFromInstance(h, hinstance, id);
            }
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Same shared-or-too-small test as the wide GetBuffer, with growth done by
    /// ReallocateAnsiForWrite.
    /// </summary>
    internal unsafe static sbyte* GetAnsiBuffer(ATL.CSimpleStringA* h, int nMinBufferLength)
    {
        ATL.CStringData* ptr = (ATL.CStringData*)(*(int*)h - 16);
        if ((1 - *(int*)((byte*)ptr + 12) | *(int*)((byte*)ptr + 8) - nMinBufferLength) < 0)
        {
            Module1.ReallocateAnsiForWrite(h, nMinBufferLength);
        }
        return (sbyte*)(*(int*)h);
    }

    internal unsafe static int AnsiStringLength(sbyte* psz)
    {
        if (psz == null)
        {
            return 0;
        }
        sbyte* ptr = psz;
        if (*psz != 0)
        {
            do
            {
                ptr++;
            }
            while (*ptr != 0);
        }
        return (int)(ptr - psz);
    }

    internal unsafe static void AttachAnsiStringData(ATL.CSimpleStringA* h, ATL.CStringData* pData)
    {
        *(int*)h = (int)((byte*)pData + 16);
    }

    internal unsafe static ATL.CStringData* GetAnsiStringData(ATL.CSimpleStringA* h)
    {
        return (ATL.CStringData*)(*(int*)h - 16);
    }

    /// <summary>
    /// Returns 0 without touching h when no module instance holds the ID.
    /// </summary>
    internal unsafe static int LoadAnsiStringResource(ATL.CStringA* h, uint nID)
    {
        HINSTANCE__* hinstance = Module1.AtlFindStringResourceInstance(nID, 0);
        if (hinstance == null)
        {
            return 0;
        }
        return Module1.LoadAnsiStringFromInstance(h, hinstance, nID);
    }

    /// <summary>
    /// Counts are bytes, so they go to memcpy_s unchanged; the result of memcpy_s is not passed
    /// back.
    /// </summary>
    internal unsafe static void CopyAnsiChars(sbyte* pchDest, uint nDestLen, sbyte* pchSrc, int nChars)
    {
        Module1.memcpy_s(pchDest, nDestLen, pchSrc, (uint)nChars);
    }

    internal static void ThrowAnsiMemoryException()
    {
        Module1.AtlThrow(-2147024882);
    }

    /// <summary>
    /// Same shared-or-too-small test as PrepareWrite, for one-byte characters.
    /// </summary>
    internal unsafe static sbyte* PrepareAnsiWrite(ATL.CSimpleStringA* h, int nLength)
    {
        ATL.CStringData* ptr = (ATL.CStringData*)(*(int*)h - 16);
        if ((1 - *(int*)((byte*)ptr + 12) | *(int*)((byte*)ptr + 8) - nLength) < 0)
        {
            Module1.ReallocateAnsiForWrite(h, nLength);
        }
        return (sbyte*)(*(int*)h);
    }

    /// <summary>
    /// Same growth rule as ReallocateForWrite, counted in bytes: forks when shared, keeps a buffer
    /// that is large enough, and otherwise grows by 1024 above 1024 or doubles, never to less than
    /// requested.
    /// </summary>
    internal unsafe static void ReallocateAnsiForWrite(ATL.CSimpleStringA* h, int nLength)
    {
        ATL.CStringData* ptr = (ATL.CStringData*)(*(int*)h - 16);
        int dataLength = *(int*)((byte*)ptr + 4);
        if (dataLength > nLength)
        {
            nLength = dataLength;
        }
        if (*(int*)((byte*)ptr + 12) > 1)
        {
            Module1.ForkAnsi(h, nLength);
            return;
        }
        int allocLength = *(int*)((byte*)ptr + 8);
        if (allocLength >= nLength)
        {
            return;
        }
        int newLength = allocLength;
        if (newLength > 1024)
        {
            newLength += 1024;
        }
        else
        {
            newLength <<= 1;
        }
        if (newLength < nLength)
        {
            newLength = nLength;
        }
        Module1.ReallocateAnsi(h, newLength);
    }

    internal unsafe static HINSTANCE__* FindAnsiStringResourceInstance(uint nID)
    {
        return Module1.AtlFindStringResourceInstance(nID, 0);
    }

    /// <summary>
    /// Runs the service manager's native destructor, then frees its storage only when bit 0 of p is
    /// set.
    /// </summary>
    internal unsafe static void* DeleteServiceManager(CDravarexServiceManagerImpl* h, uint p)
    {
        Module1.ServiceManagerImplDestruct(h);
        if ((p & 1U) != 0U)
        {
            Module1.delete(h);
        }
        return h;
    }

    internal unsafe static IDataPointPtr* InitDataPointPtr(IDataPointPtr* h)
    {
        *(int*)h = 0;
        return h;
    }

    /// <summary>
    /// Raises E_POINTER when the wrapped pointer is null, instead of returning null.
    /// </summary>
    internal unsafe static IDataPoint* GetDataPoint(IDataPointPtr* h)
    {
        if (*(int*)h == 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return (IDataPoint*)(*(int*)h);
    }

    /// <summary>
    /// A nonzero comparison argument raises E_POINTER; otherwise it tests whether the wrapped
    /// pointer is null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsDataPointNull(IDataPointPtr* h, int @null)
    {
        if (@null != 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return *(int*)h == 0;
    }

    internal unsafe static IClientPtr* InitClientPtr(IClientPtr* h)
    {
        *(int*)h = 0;
        return h;
    }

    /// <summary>
    /// Same E_POINTER rule as GetDataPoint, applied to the client interface.
    /// </summary>
    internal unsafe static IClient* GetClient(IClientPtr* h)
    {
        if (*(int*)h == 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return (IClient*)(*(int*)h);
    }

    /// <summary>
    /// Builds a VT_BOOL (11) variant holding -1 for true and ~(-1) = 0 for false, the VARIANT_TRUE
    /// and VARIANT_FALSE values, stored at offset 8.
    /// </summary>
    internal unsafe static ATL.CComVariant* InitComVariant(ATL.CComVariant* h, [MarshalAs(UnmanagedType.U1)] bool bSrc)
    {
        *(short*)h = 11;
        int value = -1;
        if (!bSrc)
        {
            value = ~value;
        }
        short boolValue = (short)value;
        *(short*)((byte*)h + 8) = boolValue;
        return h;
    }

    internal unsafe static CInterfaceHelpers* InitInterfaceHelpers(CInterfaceHelpers* h)
    {
        return h;
    }

    internal unsafe static void DestroyInterfaceHelpers(CInterfaceHelpers* h)
    {
    }

    /// <summary>
    /// Frees only the buffer at offset 8; the record itself stays with the caller.
    /// </summary>
    internal unsafe static void FreeUnbData(UNB_ITEM_PROPERTIES* rProperties)
    {
        Module1.CoTaskMemFree((void*)(*(int*)((byte*)rProperties + 8)));
    }

    /// <summary>
    /// When the pointer at offset 4 is set, the contents of the attached item data are freed; then
    /// the buffer at offset 0 is freed. The attribute record itself stays with the caller.
    /// </summary>
    internal unsafe static void FreeUnbData(UNB_ITEM_ATTRIB* rAttribs)
    {
        uint itemData = (uint)(*(int*)((byte*)rAttribs + 4));
        if (itemData != 0U)
        {
            Module1.FreeUnbData((UNB_ITEM_DATA*)itemData);
        }
        Module1.CoTaskMemFree((void*)(*(int*)rAttribs));
    }

    /// <summary>
    /// Layout: offset 0 holds the value count, 4 an array of 16-byte VARIANTs and 8 a separate
    /// buffer. Each VARIANT is cleared before the array is freed, so values it owns, such as BSTRs,
    /// are released too.
    /// </summary>
    internal unsafe static void FreeUnbData(UNB_ITEM_DATA* rItemData)
    {
        Module1.CoTaskMemFree((void*)(*(int*)((byte*)rItemData + 8)));
        uint index = 0U;
        if (0U < (uint)(*(int*)rItemData))
        {
            int offset = 0;
            do
            {
                Module1.VariantClear((tagVARIANT*)(*(int*)((byte*)rItemData + 4) + offset));
                index += 1U;
                offset += 16;
            }
            while (index < (uint)(*(int*)rItemData));
        }
        Module1.CoTaskMemFree((void*)(*(int*)((byte*)rItemData + 4)));
    }

    internal unsafe static void FreeUnbData(UNB_ITEM_IDENT* rItemIdent)
    {
        Module1.CoTaskMemFree((void*)(*(int*)rItemIdent));
    }

    /// <summary>
    /// Clears each of dwCount 20-byte records, frees the array and sets *ppErrInfo to null, so a
    /// second call does nothing. dwCount must match the array's length, and a null array skips
    /// everything.
    /// </summary>
    internal unsafe static void FreeUnbData(uint dwCount, UNB_ERROR_INFO** ppErrInfo)
    {
        if (*(int*)ppErrInfo != 0)
        {
            if (0U < dwCount)
            {
                uint remaining = dwCount;
                int offset = 0;
                do
                {
                    Module1.ClearUnbData((UNB_ERROR_INFO*)(offset + *(int*)ppErrInfo));
                    offset += 20;
                    remaining -= 1U;
                }
                while (remaining > 0U);
            }
            Module1.CoTaskMemFree(*(void**)ppErrInfo);
            *(int*)ppErrInfo = 0;
        }
    }

    /// <summary>
    /// Same pattern as the error-info overload, with 28-byte records.
    /// </summary>
    internal unsafe static void FreeUnbData(uint dwCount, UNB_AFFECTED_ITEMS** ppAffectedItems)
    {
        if (*(int*)ppAffectedItems != 0)
        {
            if (0U < dwCount)
            {
                uint remaining = dwCount;
                int offset = 0;
                do
                {
                    Module1.ClearUnbData((UNB_AFFECTED_ITEMS*)(offset + *(int*)ppAffectedItems));
                    offset += 28;
                    remaining -= 1U;
                }
                while (remaining > 0U);
            }
            Module1.CoTaskMemFree(*(void**)ppAffectedItems);
            *(int*)ppAffectedItems = 0;
        }
    }

    /// <summary>
    /// Same pattern again, with 44-byte records.
    /// </summary>
    internal unsafe static void FreeUnbData(uint dwCount, UNB_BROWSE_DATA** ppBrowseData)
    {
        if (*(int*)ppBrowseData != 0)
        {
            if (0U < dwCount)
            {
                uint remaining = dwCount;
                int offset = 0;
                do
                {
                    Module1.ClearUnbData((UNB_BROWSE_DATA*)(offset + *(int*)ppBrowseData));
                    offset += 44;
                    remaining -= 1U;
                }
                while (remaining > 0U);
            }
            Module1.CoTaskMemFree(*(void**)ppBrowseData);
            *(int*)ppBrowseData = 0;
        }
    }

    /// <summary>
    /// The remaining FreeUnbData array overloads forward to the array helpers below.
    /// </summary>
    internal unsafe static void FreeUnbData(uint dwCount, UNB_CONFIG_DATA** ppConfigData)
    {
        Module1.FreeConfigDataArray(dwCount, ppConfigData);
    }

    internal unsafe static void FreeUnbData(uint dwCount, UNB_ITEM_DATA** ppItemData)
    {
        Module1.FreeItemDataArray(dwCount, ppItemData);
    }

    internal unsafe static void FreeUnbData(uint dwCount, UNB_ITEM_ATTRIB** ppItemAttribs)
    {
        Module1.FreeItemAttribArray(dwCount, ppItemAttribs);
    }

    /// <summary>
    /// Same work as the error-info overload of FreeUnbData: clear each 20-byte record, free the
    /// array, null the pointer.
    /// </summary>
    internal unsafe static void FreeErrorInfoArray(uint dwCount, UNB_ERROR_INFO** ppArray)
    {
        if (*(int*)ppArray != 0)
        {
            if (0U < dwCount)
            {
                uint remaining = dwCount;
                int offset = 0;
                do
                {
                    Module1.ClearUnbData((UNB_ERROR_INFO*)(offset + *(int*)ppArray));
                    offset += 20;
                    remaining -= 1U;
                }
                while (remaining > 0U);
            }
            Module1.CoTaskMemFree(*(void**)ppArray);
            *(int*)ppArray = 0;
        }
    }

    internal unsafe static void FreeAffectedItemsArray(uint dwCount, UNB_AFFECTED_ITEMS** ppArray)
    {
        if (*(int*)ppArray != 0)
        {
            if (0U < dwCount)
            {
                uint remaining = dwCount;
                int offset = 0;
                do
                {
                    Module1.ClearUnbData((UNB_AFFECTED_ITEMS*)(offset + *(int*)ppArray));
                    offset += 28;
                    remaining -= 1U;
                }
                while (remaining > 0U);
            }
            Module1.CoTaskMemFree(*(void**)ppArray);
            *(int*)ppArray = 0;
        }
    }

    internal unsafe static void FreeBrowseDataArray(uint dwCount, UNB_BROWSE_DATA** ppArray)
    {
        if (*(int*)ppArray != 0)
        {
            if (0U < dwCount)
            {
                uint remaining = dwCount;
                int offset = 0;
                do
                {
                    Module1.ClearUnbData((UNB_BROWSE_DATA*)(offset + *(int*)ppArray));
                    offset += 44;
                    remaining -= 1U;
                }
                while (remaining > 0U);
            }
            Module1.CoTaskMemFree(*(void**)ppArray);
            *(int*)ppArray = 0;
        }
    }

    /// <summary>
    /// Frees an array of 12-byte item data records, doing for each record the same work as
    /// FreeUnbData(UNB_ITEM_DATA*), then frees the array and nulls the pointer.
    /// </summary>
    internal unsafe static void FreeItemDataArray(uint dwCount, UNB_ITEM_DATA** ppArray)
    {
        if (*(int*)ppArray != 0)
        {
            if (0U < dwCount)
            {
                int offset = 0;
                uint remaining = dwCount;
                do
                {
                    UNB_ITEM_DATA* item = (UNB_ITEM_DATA*)(offset + *(int*)ppArray);
                    Module1.CoTaskMemFree((void*)(*(int*)((byte*)item + 8)));
                    uint index = 0U;
                    if (0U < (uint)(*(int*)item))
                    {
                        int valueOffset = 0;
                        do
                        {
                            Module1.VariantClear((tagVARIANT*)(*(int*)((byte*)item + 4) + valueOffset));
                            index += 1U;
                            valueOffset += 16;
                        }
                        while (index < (uint)(*(int*)item));
                    }
                    Module1.CoTaskMemFree((void*)(*(int*)((byte*)item + 4)));
                    offset += 12;
                    remaining -= 1U;
                }
                while (remaining > 0U);
            }
            Module1.CoTaskMemFree(*(void**)ppArray);
            *(int*)ppArray = 0;
        }
    }

    /// <summary>
    /// Works through 8-byte attribute records. For each one it frees the attached item data's
    /// contents when present and then the buffer at offset 0; afterwards it frees the array and
    /// nulls the pointer.
    /// </summary>
    internal unsafe static void FreeItemAttribArray(uint dwCount, UNB_ITEM_ATTRIB** ppArray)
    {
        if (*(int*)ppArray != 0)
        {
            uint index = 0U;
            if (0U < dwCount)
            {
                do
                {
                    UNB_ITEM_ATTRIB* attrib = (UNB_ITEM_ATTRIB*)((int)(index * 8U) + *(int*)ppArray);
                    uint itemData = (uint)(*(int*)((byte*)attrib + 4));
                    if (itemData != 0U)
                    {
                        UNB_ITEM_DATA* item = (UNB_ITEM_DATA*)itemData;
                        Module1.CoTaskMemFree((void*)(*(int*)((byte*)item + 8)));
                        uint valueIndex = 0U;
                        if (0U < (uint)(*(int*)item))
                        {
                            int valueOffset = 0;
                            do
                            {
                                Module1.VariantClear((tagVARIANT*)(*(int*)((byte*)item + 4) + valueOffset));
                                valueIndex += 1U;
                                valueOffset += 16;
                            }
                            while (valueIndex < (uint)(*(int*)item));
                        }
                        Module1.CoTaskMemFree((void*)(*(int*)((byte*)item + 4)));
                    }
                    Module1.CoTaskMemFree((void*)(*(int*)attrib));
                    index += 1U;
                }
                while (index < dwCount);
            }
            Module1.CoTaskMemFree(*(void**)ppArray);
            *(int*)ppArray = 0;
        }
    }

    internal static uint GetMaxId()
    {
        return uint.MaxValue;
    }

    internal static uint GetSecondMaxId()
    {
        return 4294967294U;
    }

    /// <summary>
    /// Recognizes only two-character requests whose first character has code 27. The second
    /// character's code minus 33 selects the request, so 33 gives Execute and 42 gives Select.
    /// Every other input, including null, other lengths and unlisted codes, gives None.
    /// </summary>
    internal unsafe static OPERATION_REQUEST ParseOperationRequest(ushort* czOperationRequest)
    {
        if (czOperationRequest != null)
        {
            ushort* ptr = czOperationRequest;
            ushort first = *czOperationRequest;
            if (first != 0)
            {
                do
                {
                    ptr++;
                }
                while (*ptr != 0);
            }
            if ((int)(ptr - czOperationRequest) == 2 && first == 27)
            {
                switch (czOperationRequest[1] - 33)
                {
                    case 0:
                        return OPERATION_REQUEST.Execute;
                    case 9:
                        return OPERATION_REQUEST.Select;
                    case 30:
                        return OPERATION_REQUEST.Query;
                    case 31:
                        return OPERATION_REQUEST.Address;
                    case 61:
                        return OPERATION_REQUEST.Control;
                }
            }
        }
        return OPERATION_REQUEST.None;
    }

    /// <summary>
    /// Maps a VARTYPE to a one-character type code, and unlisted types all get code 69.
    /// TypeCharToVarType reverses each of the 16 listed pairs, for example 3 to 73 and back, since
    /// 73 - 49 = 24 selects 3. Code 69 maps back to 0, so an unlisted type does not survive the
    /// round trip.
    /// </summary>
    internal static ushort VarTypeToTypeChar(ushort vt)
    {
        switch (vt)
        {
            case 1:
                return 78;
            case 2:
                return 83;
            case 3:
                return 73;
            case 4:
                return 70;
            case 5:
                return 68;
            case 6:
                return 67;
            case 7:
                return 84;
            case 8:
                return 82;
            case 11:
                return 66;
            case 14:
                return 77;
            case 16:
                return 72;
            case 17:
                return 49;
            case 18:
                return 50;
            case 19:
                return 52;
            case 22:
                return 88;
            case 23:
                return 89;
            default:
                return 69;
        }
    }

    /// <summary>
    /// Subtracting 49 turns the code into a case index. Codes without a case, and code 69, give 0.
    /// </summary>
    internal static ushort TypeCharToVarType(ushort type)
    {
        switch (type - 49)
        {
            case 0:
                return 17;
            case 1:
                return 18;
            case 3:
                return 19;
            case 17:
                return 11;
            case 18:
                return 6;
            case 19:
                return 5;
            case 20:
                return 0;
            case 21:
                return 4;
            case 23:
                return 16;
            case 24:
                return 3;
            case 28:
                return 14;
            case 29:
                return 1;
            case 33:
                return 8;
            case 34:
                return 2;
            case 35:
                return 7;
            case 39:
                return 22;
            case 40:
                return 23;
        }
        return 0;
    }

    internal unsafe static ATL.CTempBuffer* InitTempBuffer(ATL.CTempBuffer* h)
    {
        *(int*)h = 0;
        return h;
    }

    /// <summary>
    /// The pointer equals the inline storage at offset 4 when the buffer is small, and only a heap
    /// block is passed to free.
    /// </summary>
    internal unsafe static void DestroyTempBuffer(ATL.CTempBuffer* h)
    {
        if (*(int*)h != (int)((byte*)h + 4))
        {
            Module1.FreeTempBufferHeap(h);
        }
    }

    internal unsafe static ushort* GetTempBuffer(ATL.CTempBuffer* h)
    {
        return (ushort*)(*(int*)h);
    }

    /// <summary>
    /// The size in bytes is the element count times 2, checked in 64 bits, and values above uint
    /// range raise E_INVALIDARG. Up to 10 bytes use the inline storage that starts at offset 4, and
    /// larger sizes go to malloc. For example, 5 elements (10 bytes) stay inline, while 6 elements
    /// (12 bytes) use the heap.
    /// </summary>
    internal unsafe static ushort* AllocateTempBufferElements(ATL.CTempBuffer* h, uint nElements)
    {
        uint size = default(uint);
        ulong product = (ulong)nElements * 2UL;
        if (product <= 4294967295UL)
        {
            size = (uint)product;
        }
        else
        {
            Module1.AtlThrow(-2147024809);
        }
        if (size > 10U)
        {
            Module1.AllocateTempBufferHeap(h, size);
        }
        else
        {
            *(int*)h = (int)((byte*)h + 4);
        }
        return (ushort*)(*(int*)h);
    }

    /// <summary>
    /// Same 10-byte threshold as AllocateTempBufferElements, with the size already given in bytes.
    /// </summary>
    internal unsafe static ushort* AllocateTempBufferBytes(ATL.CTempBuffer* h, uint nBytes)
    {
        if (nBytes > 10U)
        {
            Module1.AllocateTempBufferHeap(h, nBytes);
        }
        else
        {
            *(int*)h = (int)((byte*)h + 4);
        }
        return (ushort*)(*(int*)h);
    }

    internal unsafe static void FreeTempBufferHeap(ATL.CTempBuffer* h)
    {
        Module1.free(*(void**)h);
    }

    /// <summary>
    /// A failed malloc raises E_OUTOFMEMORY through AtlThrow before anything is stored in h.
    /// </summary>
    internal unsafe static void AllocateTempBufferHeap(ATL.CTempBuffer* h, uint nBytes)
    {
        ushort* ptr = (ushort*)Module1.malloc(nBytes);
        if (ptr == null)
        {
            Module1.AtlThrow(-2147024882);
        }
        *(int*)h = (int)ptr;
    }

    internal unsafe static void* AllocateHeap(uint nBytes)
    {
        return Module1.malloc(nBytes);
    }

    internal unsafe static void FreeHeap(void* p)
    {
        Module1.free(p);
    }

    /// <summary>
    /// The product is computed in 64 bits and checked against the uint range. For example, 70000
    /// times 70000 is 4,900,000,000, above 4,294,967,295, and raises E_INVALIDARG.
    /// </summary>
    internal static uint MultiplyChecked(uint tLeft, uint tRight)
    {
        ulong product = (ulong)tLeft * (ulong)tRight;
        uint result = default(uint);
        if (product <= 4294967295UL)
        {
            result = (uint)product;
        }
        else
        {
            Module1.AtlThrow(-2147024809);
        }
        return result;
    }

    /// <summary>
    /// Same 64-bit test as MultiplyChecked, but it returns E_INVALIDARG instead of throwing and
    /// leaves *piResult unchanged on overflow.
    /// </summary>
    internal unsafe static int TryMultiply(uint* piResult, uint iLeft, uint iRight)
    {
        ulong product = (ulong)iLeft * (ulong)iRight;
        if (product > 4294967295UL)
        {
            return -2147024809;
        }
        *piResult = (uint)product;
        return 0;
    }

    /// <summary>
    /// Writes nLength copies of ch and no terminator. A zero or negative nLength writes nothing.
    /// </summary>
    internal unsafe static void FillChars(ushort ch, int nLength, ushort* psz)
    {
        int index = 0;
        if (0 < nLength)
        {
            do
            {
                psz[index] = ch;
                index++;
            }
            while (index < nLength);
        }
    }

    /// <summary>
    /// Starts from an empty variant, then sets VT_BSTR (8) and stores a fresh copy of the string at
    /// offset 8. A null source gives a null BSTR. A failed copy of a non-null source turns h into
    /// VT_ERROR holding E_OUTOFMEMORY before AtlThrow.
    /// </summary>
    internal unsafe static ATL.CComVariant* InitComVariant(ATL.CComVariant* h, ushort* lpszSrc)
    {
        *(short*)h = 0;
        Module1.VariantClear((tagVARIANT*)h);
        *(short*)h = 8;
        ushort* value = Module1.SysAllocString(lpszSrc);
        *(int*)((byte*)h + 8) = (int)value;
        if (value == null && lpszSrc != null)
        {
            *(short*)h = 10;
            *(int*)((byte*)h + 8) = -2147024882;
            Module1.AtlThrow(-2147024882);
        }
        return h;
    }

    /// <summary>
    /// Clears the old value first, then follows the same store-and-fail steps as the string
    /// InitComVariant.
    /// </summary>
    internal unsafe static ATL.CComVariant* AssignComVariantString(ATL.CComVariant* h, ushort* lpszSrc)
    {
        Module1.VariantClear((tagVARIANT*)h);
        *(short*)h = 8;
        ushort* value = Module1.SysAllocString(lpszSrc);
        *(int*)((byte*)h + 8) = (int)value;
        if (value == null && lpszSrc != null)
        {
            *(short*)h = 10;
            *(int*)((byte*)h + 8) = -2147024882;
            Module1.AtlThrow(-2147024882);
        }
        return h;
    }

    /// <summary>
    /// Stores the section pointer even when it is null. A null section is neither entered here nor
    /// left later.
    /// </summary>
    internal unsafe static CSLock* EnterLock(CSLock* h, _RTL_CRITICAL_SECTION* pCS)
    {
        *(int*)h = (int)pCS;
        if (pCS != null)
        {
            Module1.EnterCriticalSection(pCS);
        }
        return h;
    }

    /// <summary>
    /// Leaves the section once and clears the pointer, so a later Unlock or LeaveLock does nothing.
    /// </summary>
    internal unsafe static void LeaveLock(CSLock* h)
    {
        uint section = (uint)(*(int*)h);
        if (section != 0U)
        {
            Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)section);
            *(int*)h = 0;
        }
    }

    /// <summary>
    /// Does the same work as LeaveLock.
    /// </summary>
    internal unsafe static void Unlock(CSLock* h)
    {
        uint section = (uint)(*(int*)h);
        if (section != 0U)
        {
            Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)section);
            *(int*)h = 0;
        }
    }

    internal unsafe static int TermCriticalSection(ATL.CComCriticalSection* h)
    {
        Module1.DeleteCriticalSection((_RTL_CRITICAL_SECTION*)h);
        return 0;
    }

    /// <summary>
    /// Copies by byte length with SysAllocStringByteLen, so embedded zero characters and odd byte
    /// lengths survive. A null source stays null, and only a failed copy of a non-null source
    /// raises E_OUTOFMEMORY.
    /// </summary>
    [SpecialName]
    internal unsafe static ATL.CComBSTR* CopyComBstr(ATL.CComBSTR* h, ATL.CComBSTR* src)
    {
        ushort* value;
        uint source = (uint)(*(int*)src);
        if (source == 0U)
        {
            value = null;
        }
        else
        {
            value = Module1.SysAllocStringByteLen(*(sbyte**)src, Module1.SysStringByteLen((ushort*)source));
        }
        *(int*)h = (int)value;
        if (*(int*)src != 0 && value == null)
        {
            Module1.AtlThrow(-2147024882);
        }
        return h;
    }

    /// <summary>
    /// Same copy as CopyComBstr, returned to the caller. A null source and a failed allocation both
    /// give null.
    /// </summary>
    internal unsafe static ushort* CopyBstr(ATL.CComBSTR* h)
    {
        uint source = (uint)(*(int*)h);
        if (source == 0U)
        {
            return null;
        }
        return Module1.SysAllocStringByteLen(*(sbyte**)h, Module1.SysStringByteLen((ushort*)source));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsBstrEmpty(ATL.CComBSTR* h)
    {
        return *(int*)h == 0;
    }

    /// <summary>
    /// Same empty-then-copy order and VT_ERROR-on-failure handling as the tagVARIANT overload.
    /// </summary>
    [SpecialName]
    internal unsafe static ATL.CComVariant* InitComVariant(ATL.CComVariant* h, ATL.CComVariant* varSrc)
    {
        *(short*)h = 0;
        int hr = Module1.VariantCopy((tagVARIANT*)h, (tagVARIANT*)varSrc);
        if (hr < 0)
        {
            *(short*)h = 10;
            *(int*)((byte*)h + 8) = hr;
            Module1.AtlThrow(hr);
        }
        return h;
    }

    /// <summary>
    /// Moves ownership: the source slot is cleared before p is set, so only p holds the handle
    /// afterwards.
    /// </summary>
    [SpecialName]
    internal unsafe static ATL.CHandle* MoveHandle(ATL.CHandle* p, ATL.CHandle* h)
    {
        void* value = *(void**)h;
        *(int*)h = 0;
        *(int*)p = (int)value;
        return p;
    }

    internal unsafe static void AttachHandle(ATL.CHandle* p, void* h)
    {
        *(int*)p = (int)h;
    }

    /// <summary>
    /// Returns the handle and clears the slot, so the caller now owns it.
    /// </summary>
    internal unsafe static void* DetachHandle(ATL.CHandle* h)
    {
        int result = *(int*)h;
        *(int*)h = 0;
        return (void*)result;
    }

    internal unsafe static ATL.CAtlReleaseManagedClassFactories* InitReleaseManagedClassFactories(ATL.CAtlReleaseManagedClassFactories* h)
    {
        return h;
    }

    /// <summary>
    /// Adds OnModuleExit to the module exit list through _atexit_m.
    /// </summary>
    internal unsafe static void RegisterModuleExit()
    {
        Module1._atexit_m((delegate*<void>)(&OnModuleExit));
    }

    /// <summary>
    /// Same move as MoveHandle: the key is taken from key, which is left empty, and stored in h.
    /// </summary>
    [SpecialName]
    internal unsafe static ATL.CRegKey* MoveRegKey(ATL.CRegKey* h, ATL.CRegKey* key)
    {
        HKEY__* value = *(HKEY__**)key;
        *(int*)key = 0;
        *(int*)h = (int)value;
        return h;
    }

    /// <summary>
    /// Returns the key handle and clears the slot, so the caller now owns it.
    /// </summary>
    internal unsafe static HKEY__* DetachRegKey(ATL.CRegKey* h)
    {
        int result = *(int*)h;
        *(int*)h = 0;
        return (HKEY__*)result;
    }

    internal unsafe static void AttachRegKey(ATL.CRegKey* h, HKEY__* hKey)
    {
        *(int*)h = (int)hKey;
    }

    internal unsafe static _variant_t* InitVariant(_variant_t* h)
    {
        Module1.VariantInit((tagVARIANT*)h);
        return h;
    }

    internal unsafe static uint GetBrowserValue(CUnbBrowserImpl* h)
    {
        return (uint)h->m_lcid;
    }

    internal unsafe static void SetBrowserValue(CUnbBrowserImpl* h, uint value)
    {
        h->m_lcid = (int)value;
    }

    /// <summary>
    /// Runs the browser's native destructor, then frees its storage only when bit 0 of p is set.
    /// </summary>
    internal unsafe static void* DeleteUnbBrowser(CUnbBrowserImpl* h, uint p)
    {
        Module1.CUnbBrowserImpl_Destroy(h);
        if ((p & 1U) != 0U)
        {
            Module1.delete(h);
        }
        return h;
    }

    internal unsafe static ATL.CComSafeArrayBstr* InitBstrSafeArray(ATL.CComSafeArrayBstr* h)
    {
        *(int*)h = 0;
        return h;
    }

    /// <summary>
    /// Same unlock-then-destroy order as DisposeByteSafeArray, with the pointer cleared only when
    /// both steps succeed.
    /// </summary>
    internal unsafe static void DisposeBstrSafeArray(ATL.CComSafeArrayBstr* h)
    {
        uint array = (uint)(*(int*)h);
        if (array != 0U && Module1.SafeArrayUnlock((tagSAFEARRAY*)array) >= 0 && Module1.SafeArrayDestroy((tagSAFEARRAY*)(*(int*)h)) >= 0)
        {
            *(int*)h = 0;
        }
    }

    /// <summary>
    /// Hands the array over unlocked and leaves the wrapper empty, without destroying it.
    /// </summary>
    internal unsafe static tagSAFEARRAY* DetachBstrSafeArray(ATL.CComSafeArrayBstr* h)
    {
        Module1.SafeArrayUnlock((tagSAFEARRAY*)(*(int*)h));
        tagSAFEARRAY* result = (tagSAFEARRAY*)(*(int*)h);
        *(int*)h = 0;
        return result;
    }

    internal unsafe static IGuiBrowse3Ptr* InitGuiBrowse3Ptr(IGuiBrowse3Ptr* h)
    {
        *(int*)h = 0;
        return h;
    }

    /// <summary>
    /// Raises E_POINTER when the wrapped pointer is null, instead of returning null.
    /// </summary>
    internal unsafe static DravarexUniversalBrowserGUILib.IGuiBrowse3* GetGuiBrowse3(IGuiBrowse3Ptr* h)
    {
        if (*(int*)h == 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return (DravarexUniversalBrowserGUILib.IGuiBrowse3*)(*(int*)h);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsGuiBrowse3Null(IGuiBrowse3Ptr* h, int @null)
    {
        if (@null != 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return *(int*)h == 0;
    }

    internal unsafe static IWrapperPtr* InitWrapperPtr(IWrapperPtr* h)
    {
        *(int*)h = 0;
        return h;
    }

    /// <summary>
    /// Same E_POINTER rule, applied to the wrapper interface.
    /// </summary>
    internal unsafe static DravarexUniversalBrowserLib.IWrapper* GetWrapper(IWrapperPtr* h)
    {
        if (*(int*)h == 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return (DravarexUniversalBrowserLib.IWrapper*)(*(int*)h);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsWrapperNull(IWrapperPtr* h, int @null)
    {
        if (@null != 0)
        {
            Module1._com_issue_error(-2147467261);
        }
        return *(int*)h == 0;
    }

    /// <summary>
    /// 8 is VT_BSTR, the element type CreateBstrSafeArray also uses.
    /// </summary>
    internal unsafe static ushort GetBstrSafeArrayVarType(ATL.CComSafeArrayBstr* h)
    {
        return 8;
    }

    /// <summary>
    /// Same rules as CreateByteSafeArray, with VT_BSTR elements: an occupied wrapper gives E_FAIL,
    /// missing bounds give E_INVALIDARG, and a new array is stored before it is locked.
    /// </summary>
    internal unsafe static int CreateBstrSafeArray(ATL.CComSafeArrayBstr* h, tagSAFEARRAYBOUND* pBound, uint uDims)
    {
        int result;
        if (*(int*)h != 0)
        {
            result = -2147467259;
        }
        else if (pBound != null && uDims != 0U)
        {
            tagSAFEARRAY* ptr = Module1.SafeArrayCreate(8, uDims, pBound);
            *(int*)h = (int)ptr;
            int hr;
            if (ptr == null)
            {
                hr = -2147024882;
            }
            else
            {
                hr = Module1.SafeArrayLock(ptr);
            }
            result = hr;
        }
        else
        {
            result = -2147024809;
        }
        return result;
    }

    /// <summary>
    /// Returns the first failing HRESULT of unlock or destroy and keeps the pointer when a step
    /// fails; an empty wrapper returns 0.
    /// </summary>
    internal unsafe static int DestroyBstrSafeArray(ATL.CComSafeArrayBstr* h)
    {
        int result = 0;
        uint array = (uint)(*(int*)h);
        if (array != 0U)
        {
            result = Module1.SafeArrayUnlock((tagSAFEARRAY*)array);
            if (result >= 0)
            {
                result = Module1.SafeArrayDestroy((tagSAFEARRAY*)(*(int*)h));
                if (result >= 0)
                {
                    *(int*)h = 0;
                }
            }
        }
        return result;
    }

    internal unsafe static int LockBstrSafeArray(ATL.CComSafeArrayBstr* h)
    {
        return Module1.SafeArrayLock((tagSAFEARRAY*)(*(int*)h));
    }

    internal unsafe static int UnlockBstrSafeArray(ATL.CComSafeArrayBstr* h)
    {
        return Module1.SafeArrayUnlock((tagSAFEARRAY*)(*(int*)h));
    }

    internal unsafe static ushort* GetComBstr(ATL.CComBSTR* h)
    {
        return (ushort*)(*(int*)h);
    }

    /// <summary>
    /// The HRESULT lives at offset 4 of the error info.
    /// </summary>
    internal unsafe static void SetErrorResult(CUnbErrorInfo* h, int hr)
    {
        *(int*)((byte*)h + 4) = hr;
    }

    /// <summary>
    /// Stores the resource ID at offset 12 and the parameter count at offset 16, then allocates
    /// count four-byte entries at offset 20. For example, 3 parameters take 12 bytes. A zero count
    /// stores a null array, and the result is 0 only when the allocation failed.
    /// </summary>
    internal unsafe static int InitErrorParams(CUnbErrorInfo* h, uint nResourceID, uint dwParamCount)
    {
        *(int*)((byte*)h + 12) = (int)nResourceID;
        *(int*)((byte*)h + 16) = (int)dwParamCount;
        if (dwParamCount > 0U)
        {
            void* ptr = Module1.CoTaskMemAlloc(dwParamCount << 2);
            *(int*)((byte*)h + 20) = (int)ptr;
            if (ptr == null)
            {
                return 0;
            }
        }
        else
        {
            *(int*)((byte*)h + 20) = 0;
        }
        return 1;
    }

    /// <summary>
    /// Wide input is returned as is, with no conversion and no copy.
    /// </summary>
    internal unsafe static ushort* T2CW(ushort* lp)
    {
        return lp;
    }

    /// <summary>
    /// Zeroes the three fields at offsets 4, 8 and 12 and always reports 1.
    /// </summary>
    internal unsafe static int ResetPosition(CUnbPosition* h)
    {
        *(int*)((byte*)h + 4) = 0;
        *(int*)((byte*)h + 12) = 0;
        *(int*)((byte*)h + 8) = 0;
        return 1;
    }
}
