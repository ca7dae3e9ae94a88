/*
 * Mirrors a native 4-byte string handle that points to shared, reference-counted string data.
 * Copying a handle shares the data and bumps its count, and destroying one releases the data and
 * zeroes the handle.
 */
using System.Data.Common;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using System.Runtime.CompilerServices;

[StructLayout(LayoutKind.Sequential, Size = 4), MiscellaneousBits(64),
	DebugInfoInPDB, NativeCppClass]
internal struct _bstr_t
{
	[SpecialName]
	public static unsafe void CopyConstruct(_bstr_t* target, _bstr_t* source)
	{
		int data = *(int*)source;
		*(int*)target = data;
		if (data != 0)
		{
			// The reference count sits 8 bytes into the block the handle points to.
			int* refCount = (int*)(data + 8);
			Module1.InterlockedIncrement(refCount);
		}
	}

	[SpecialName]
	public static unsafe void Destruct(_bstr_t* target)
	{
		uint data = (uint)(*(int*)target);
		if (data != 0u)
		{
			// Zeroing after release makes a second Destruct on the same handle do nothing.
			Module1.ReleaseBstrData(data);
			*(int*)target = 0;
		}
	}

	[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
	internal struct Data_t
	{
	}
}
