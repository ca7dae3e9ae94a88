/*
 * Declares, for the managed code, the native classes, interface pointers, handles and enums of the
 * browser, configuration, expression-editor and alarm-editor code, so that managed code can name
 * them and read the few fields it needs. Each struct's StructLayout fixes its size: sequential
 * ones lay their fields out in order with natural alignment, and explicit ones pin each named
 * field to a byte offset and leave the bytes between them unnamed. Nothing in the file runs or
 * allocates; it only fixes sizes, offsets and enum values, so any change here must match the
 * native layout byte for byte.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

// Declarations of the native types that the managed code names. Types whose fields the managed
// code never reads stay opaque: only their size, for a 64-bit process, is given.

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct CDravarexRSACrypt
{
}

/// <summary>
/// Size 1 is the smallest a struct can take, so a native class with no data still occupies one
/// byte.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1), NativeCppClass]
internal struct CInterfaceHelpers
{
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct CSLock
{
}

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct CUnbErrorInfo
{
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct CUnbPosition
{
}

[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
internal struct HINSTANCE__
{
}

[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
internal struct HKEY__
{
}

[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
internal struct HRSRC__
{
}

[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
internal struct HWND__
{
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IBrowse
{
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IClient
{
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IConfigure
{
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IDataPoint
{
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IUnknown
{
}

[StructLayout(LayoutKind.Sequential, Size = 32), NativeCppClass]
internal struct UNB_AFFECTED_ITEMS
{
}

[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
internal struct UNB_CONFIG_DATA
{
}

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct _EXCEPTION_POINTERS
{
}

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct _GUID
{
}

[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass]
internal struct _RTL_CRITICAL_SECTION
{
}

[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
internal struct _SECURITY_ATTRIBUTES
{
}

[StructLayout(LayoutKind.Sequential, Size = 28), NativeCppClass]
internal struct _s__ThrowInfo
{
}

[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
internal struct _variant_t
{
}

[StructLayout(LayoutKind.Sequential, Size = 32), NativeCppClass]
internal struct tagSAFEARRAY
{
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct tagSAFEARRAYBOUND
{
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IEditFilterPtr
{
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IGuiBrowsePtr
{
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IBrowsePtr
{
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IManagePtr
{
}

[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
internal struct EditorHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IDataPointPtr
{
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IClientPtr
{
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IGuiBrowse3Ptr
{
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IWrapperPtr
{
}

/// <summary>
/// The only public type in the file, so unlike the internal ones it may appear in the signatures of
/// public members; its 24 bytes also set the step of a tagVARIANT pointer, as used by
/// UNB_ITEM_DATA.rgAttrs.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
public struct tagVARIANT
{
}
/// <summary>
/// The pointer fills bytes 0 to 7, the int fills 8 to 11 and the byte sits at 12, and bytes 13 to
/// 15 are left unnamed to reach the size of 16.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 16), NativeCppClass]
internal unsafe struct CAlarmOleEditorsImpl
{
	[FieldOffset(0)]
	internal ushort* m_wszNodeName;
	[FieldOffset(8)]
	internal int m_nLangId;
	[FieldOffset(12)]
	internal byte m_bGlobals;
}

/// <summary>
/// The pointer fills bytes 0 to 7 and bytes 8 to 15 stay unnamed; the int at 16 ends at 20, which
/// leaves 4 more unnamed bytes up to 24.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 24), NativeCppClass]
internal unsafe struct CUnbBrowserImpl
{
	[FieldOffset(0)]
	internal ushort* m_wszNodeName;
	[FieldOffset(16)]
	internal int m_lcid;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct CGalvinexExpressionEditor
{
}

/// <summary>
/// The size is 12: the 8-byte m_editor comes first and the 4-byte m_owner follows at offset 8, so
/// together they fill all 12 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12), NativeCppClass]
internal struct CExpressionEditorImpl
{
	internal CGalvinexExpressionEditor m_editor;
	internal EditorHandle m_owner;
}

/// <summary>
/// No size is given, so the two 8-byte pointers set it: m_wszNetworkNode is at 0 and
/// m_wszServiceName at 8, 16 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Sequential), NativeCppClass]
internal unsafe struct CDravarexServiceManagerImpl
{
	internal ushort* m_wszNetworkNode;
	internal ushort* m_wszServiceName;
}

/// <summary>
/// The connection to a servport's configuration service. The flag at offset 60 tells
/// ExecuteOperation whether the connection is up.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 64), NativeCppClass]
internal unsafe struct CBrowseConfigureInterface
{
	[FieldOffset(0)]
	internal ushort* m_wszNetworkNode;
	[FieldOffset(8)]
	internal ushort* m_wszClientNode;
	[FieldOffset(16)]
	internal ushort* m_wszServiceName;
	/// <summary>
	/// The three pointers fill bytes 0 to 23, and bytes 24 to 59 are left unnamed; this int fills
	/// 60 to 63, the last four bytes of the 64.
	/// </summary>
	[FieldOffset(60)]
	internal int m_bConnected;

	/// <summary>
	/// One call to the service: its type (1 to 5) at offset 4, its result at offset 8, the
	/// completion event at offset 12 and the call's arguments after them.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 80), NativeCppClass]
	internal struct COperation
	{
		/// <summary>
		/// Bytes 0 to 3 of the operation are left unnamed.
		/// </summary>
		[FieldOffset(4)]
		internal int m_type;
		[FieldOffset(8)]
		internal int m_result;
		[FieldOffset(12)]
		internal int m_hCompleted;
		/// <summary>
		/// A fixed buffer of eight 8-byte slots covering bytes 16 to 79, which with the 16 bytes
		/// before it gives the size of 80. Indexing it needs an unsafe context and has no bounds
		/// check, so only indexes 0 to 7 stay inside the operation.
		/// </summary>
		[FieldOffset(16)]
		internal fixed long m_args[8];
	}
}

/// <summary>
/// Three 8-byte pointers in order, at offsets 0, 8 and 16, make the key 24 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential), NativeCppClass]
internal unsafe struct RAW_ITEM_KEY
{
	internal ushort* wszTableName;
	internal ushort* wszDBId;
	internal ushort* wszKey;
}

/// <summary>
/// UNB_POSITION, UNB_ITEM_IDENT and UNB_ITEM_PROPERTIES each hold only a key, so each is laid out
/// exactly as RAW_ITEM_KEY: 24 bytes with the three pointers at the same offsets.
/// </summary>
[StructLayout(LayoutKind.Sequential), NativeCppClass]
internal struct UNB_POSITION
{
	internal RAW_ITEM_KEY Key;
}

[StructLayout(LayoutKind.Sequential), NativeCppClass]
internal struct UNB_ITEM_IDENT
{
	internal RAW_ITEM_KEY Key;
}

[StructLayout(LayoutKind.Sequential), NativeCppClass]
internal struct UNB_ITEM_PROPERTIES
{
	internal RAW_ITEM_KEY Key;
}

/// <summary>
/// The uint fills bytes 0 to 3, then 4 bytes of padding bring rgAttrs to offset 8 for pointer
/// alignment; bytes 16 to 23 stay unnamed.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
internal unsafe struct UNB_ITEM_DATA
{
	internal uint dwAttrCount;
	/// <summary>
	/// Pointer arithmetic on this field steps by the 24-byte size of tagVARIANT, so entry 2 starts
	/// 48 bytes past rgAttrs.
	/// </summary>
	internal tagVARIANT* rgAttrs;
}

/// <summary>
/// Bytes 0 to 7 stay unnamed, and pRemAttributes fills the second half of the 16.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 16), NativeCppClass]
internal unsafe struct UNB_ITEM_ATTRIB
{
	[FieldOffset(8)]
	internal UNB_ITEM_DATA* pRemAttributes;
}

/// <summary>
/// Key takes bytes 0 to 23, RemItemData 24 to 47 and IsFolder 48 to 51. The struct is then padded
/// to 56, a multiple of the 8-byte alignment of its pointers.
/// </summary>
[StructLayout(LayoutKind.Sequential), NativeCppClass]
internal struct UNB_BROWSE_DATA
{
	internal RAW_ITEM_KEY Key;
	internal UNB_ITEM_DATA RemItemData;
	internal int IsFolder;
}

/// <summary>
/// hrError fills bytes 0 to 3 and 4 padding bytes follow, so wszDescription sits at 8 and the
/// struct is 16 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Sequential), NativeCppClass]
internal unsafe struct UNB_ERROR_INFO
{
	internal int hrError;
	internal ushort* wszDescription;
}

/// <summary>
/// Only two values have names, 5 and 8. An int cast to this enum keeps its value whatever it is, so
/// other status numbers arrive unnamed and fail any test against these two.
/// </summary>
internal enum UNB_STATUS
{
	USR_SS_CONNECT_FAILURE = 5,
	USR_SS_NOT_INITIALISED = 8
}

/// <summary>
/// The values are implicit: UNB_TYPE_ALL is 0, UNB_TYPE_BRANCHES_ONLY 1 and UNB_TYPE_LEAVES_ONLY 2,
/// so reordering the members changes their numbers.
/// </summary>
internal enum UNB_BROWSE_TYPE
{
	UNB_TYPE_ALL,
	UNB_TYPE_BRANCHES_ONLY,
	UNB_TYPE_LEAVES_ONLY
}

/// <summary>
/// UNB_CACHE_ALL is 0 and UNB_CACHE_SMALL_BROWSE is 1, so a zeroed value means UNB_CACHE_ALL.
/// </summary>
internal enum UNB_CACHE_TYPE
{
	UNB_CACHE_ALL,
	UNB_CACHE_SMALL_BROWSE
}

/// <summary>
/// None is 0, and Execute through Control take 1 to 5 in declaration order.
/// </summary>
internal enum OPERATION_REQUEST
{
	None,
	Execute,
	Select,
	Query,
	Address,
	Control
}

/// <summary>
/// The values are 0, 1 and 2 in declaration order, with __uninitialized as the zero value.
/// </summary>
internal enum __enative_startup_state
{
	__uninitialized,
	__initializing,
	__initialized
}

namespace ATL
{
	[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
	internal struct ATLSTRINGRESOURCEIMAGE
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 64), NativeCppClass]
	internal struct CAtlBaseModule
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
	internal struct CAtlException
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1), NativeCppClass]
	internal struct CAtlReleaseManagedClassFactories
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct CComBSTR
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass]
	internal struct CComCriticalSection
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct CComSafeArrayBound
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
	internal struct CComVariant
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct CHandle
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
	internal struct CRegKey
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
	internal struct CStringData
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct IAtlStringMgr
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct CStringW
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct CComSafeArrayByte
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct CSimpleStringW
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct ct
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct cu
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct cv
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct CComPtrIBrowse
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct NoAddRefReleaseIBrowse
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct CComPtrIConfigure
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct NoAddRefReleaseIConfigure
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct da
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct db
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct CStringA
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct CSimpleStringA
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 272), NativeCppClass]
	internal struct CTempBuffer
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct CComSafeArrayBstr
	{
	}
}

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
	internal struct exception
	{
	}
}

namespace CrtImplementationDetails
{
	[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
	internal struct LanguageSupport
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1), NativeCppClass]
	internal struct ThisModule
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
	internal struct StringHandle
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
	internal struct RootHandle
	{
	}

	/// <summary>
	/// A plain managed struct with no layout attributes and no fields; it only scopes the State
	/// enum below.
	/// </summary>
	internal struct Progress
	{
		/// <summary>
		/// Unknown is 0, so a default State is Unknown.
		/// </summary>
		internal enum State
		{
			Unknown,
			Started,
			Completed
		}
	}
}

namespace DravarexBrowserLib
{
	/// <summary>
	/// Distinct from the global IBrowse of the same size; inside DravarexBrowserLib the simple name
	/// IBrowse means this one.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct IBrowse
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct IManage
	{
	}
}

namespace DravarexUniversalBrowserLib
{
	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct IWrapper
	{
	}
}

namespace DravarexUniversalBrowserGUILib
{
	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct IGuiBrowse
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct IGuiBrowse3
	{
	}
}

namespace ALARMOLELib
{
	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct IEditFilter
	{
	}
}
