/*
 * Wraps a native setup-storage object, held through a raw pointer, with methods that read, write
 * and delete values addressed by section and entry. Each method copies its string arguments into
 * unmanaged UTF-16 buffers with Marshal.StringToHGlobalUni, passes them with m_pUss to a matching
 * CUnifiedSetupStorage_ function, then frees them with Marshal.FreeHGlobal. The write and delete
 * methods turn the native int result into a bool, nonzero meaning true. Bool reads and writes go
 * through the int methods as 0 or 1. The string-array and blob writes get their outer buffer from
 * CUnifiedSetupStorage_malloc_array and return it through CUnifiedSetupStorage_free_ptr.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Collections.Specialized;

namespace Dravarex.Fwx.UnifiedSetupStorage
{
	/// <summary>
	/// Integer ids held in static fields that are not readonly, so their values can be reassigned
	/// at run time.
	/// </summary>
	public class GenEntryIds
	{
		public static int IntDefaultLcid = 1;
		public static int IntSystemWideMsgTimeout = 2;
	}

	public partial class UnifiedSetupStorage : IDisposable
	{
		private string m_appName;
		/// <summary>
		/// Every instance method passes this pointer to the native calls, and the only check that
		/// it is non-null is Debug.Assert, which runs only in debug builds.
		/// </summary>
		private unsafe CUnifiedSetupStorage* m_pUss;

		public string AppName
		{
			get
			{
				return m_appName;
			}
		}

		public int GetSetupInt(string section, string entry, int defaultValue)
		{
			unsafe
			{
				Debug.Assert(m_pUss != null);
				
				ushort* section_utf16 = null;
				ushort* entry_utf16 = null;

				// StringToHGlobalUni allocates a null-terminated UTF-16 copy and returns
				// IntPtr.Zero for a null string, which is why the frees below test each pointer
				// against null first.
				IntPtr section_utf16_ptr = Marshal.StringToHGlobalUni(section);
				section_utf16 = (ushort *)section_utf16_ptr.ToPointer();

				IntPtr entry_utf16_ptr = Marshal.StringToHGlobalUni(entry);
				entry_utf16 = (ushort *)entry_utf16_ptr.ToPointer();

				// The buffers are freed as soon as this call returns, so the native side must not
				// keep the section or entry pointers; the int is returned as is.
				int ret = CUnifiedSetupStorage_GetSetupInt(m_pUss, section_utf16, entry_utf16, defaultValue);
				if(entry_utf16 != null)
				{
					IntPtr temp_ptr = new IntPtr(entry_utf16);
					Marshal.FreeHGlobal(temp_ptr);
				}
				if(section_utf16!=null)
				{
					IntPtr temp_ptr = new IntPtr(section_utf16);
					Marshal.FreeHGlobal(temp_ptr);
				}

				return ret;
			}
		}

		[return:MarshalAs(UnmanagedType.U1)]
		public bool GetSetupBool(string section, string entry, [MarshalAs(UnmanagedType.U1)] bool defaultValue)
		{
			// The bool default becomes 1 or 0 for the int read, and any nonzero stored value reads
			// as true, so a stored 5 also gives true.
			int hacked_default_value = defaultValue ? 1 : 0;
			int result = this.GetSetupInt(section, entry, hacked_default_value);
			return (result != 0);
		}

		[return:MarshalAs(UnmanagedType.U1)]
		public bool WriteSetupString(string section, string entry, string value)
		{
			unsafe
			{
				Debug.Assert(m_pUss != null);
				
				ushort* section_utf16 = null;
				ushort* entry_utf16 = null;
				ushort* value_utf16 = null;

				IntPtr section_utf16_ptr = Marshal.StringToHGlobalUni(section);
				section_utf16 = (ushort *)section_utf16_ptr.ToPointer();

				IntPtr entry_utf16_ptr = Marshal.StringToHGlobalUni(entry);
				entry_utf16 = (ushort *)entry_utf16_ptr.ToPointer();

				IntPtr value_utf16_ptr = Marshal.StringToHGlobalUni(value);
				value_utf16 = (ushort *)value_utf16_ptr.ToPointer();

				int ret = CUnifiedSetupStorage_WriteSetupString(m_pUss, section_utf16, entry_utf16, value_utf16);
				if(section_utf16!=null)
				{
					IntPtr temp_ptr = new IntPtr(section_utf16);
					Marshal.FreeHGlobal(temp_ptr);
				}
				if(entry_utf16 != null)
				{
					IntPtr temp_ptr = new IntPtr(entry_utf16);
					Marshal.FreeHGlobal(temp_ptr);
				}
				if(value_utf16 != null)
				{
					IntPtr temp_ptr = new IntPtr(value_utf16);
					Marshal.FreeHGlobal(temp_ptr);
				}
				return (ret != 0);
			}
		}
		
		[return:MarshalAs(UnmanagedType.U1)]
		public bool WriteSetupStrings(string section, string entry, StringCollection values)
		{
			unsafe
			{
				Debug.Assert(m_pUss != null);
				
				ushort* section_utf16 = null;
				ushort* entry_utf16 = null;

				IntPtr section_utf16_ptr = Marshal.StringToHGlobalUni(section);
				section_utf16 = (ushort *)section_utf16_ptr.ToPointer();

				IntPtr entry_utf16_ptr = Marshal.StringToHGlobalUni(entry);
				entry_utf16 = (ushort *)entry_utf16_ptr.ToPointer();

				uint numValues = (uint)values.Count;
				uint pointerSize = (uint)sizeof(ushort*);
				// Byte size of the pointer array; with 3 values and 8-byte pointers this is 24. If
				// the product would exceed uint.MaxValue, it asks for uint.MaxValue instead of
				// letting the multiplication wrap to a small size.
				uint arraySize = numValues <= uint.MaxValue / pointerSize ? numValues * pointerSize : uint.MaxValue;
				ushort** value_utf16 = (ushort **) CUnifiedSetupStorage_malloc_array(arraySize);
				// Each string gets its own HGlobal copy, and its address is stored in the matching
				// slot of the native array.
				for(uint i = 0; i < numValues; i++)
				{
					IntPtr value_utf16_ptr = Marshal.StringToHGlobalUni((string)values[(int)i]);
					value_utf16[i] = (ushort *)value_utf16_ptr.ToPointer();
				}

				int ret = CUnifiedSetupStorage_WriteSetupStrings(m_pUss, section_utf16, entry_utf16, numValues, value_utf16);

				// The element buffers are freed first, because their addresses are read from the
				// outer array, which must still exist at this point.
				for(uint i = 0; i < numValues; i++)
				{
					if(value_utf16[i] != null)
					{
						IntPtr temp_ptr = new IntPtr(value_utf16[i]);
						Marshal.FreeHGlobal(temp_ptr);
					}

				}
				// The outer array came from CUnifiedSetupStorage_malloc_array, so it goes back
				// through the native free function rather than Marshal.FreeHGlobal.
				CUnifiedSetupStorage_free_ptr(value_utf16);

				if(section_utf16!=null)
				{
					IntPtr temp_ptr = new IntPtr(section_utf16);
					Marshal.FreeHGlobal(temp_ptr);
				}
				if(entry_utf16 != null)
				{
					IntPtr temp_ptr = new IntPtr(entry_utf16);
					Marshal.FreeHGlobal(temp_ptr);
				}
				return (ret != 0);
			}
		}

		[return:MarshalAs(UnmanagedType.U1)]
		public bool WriteSetupInt(string section, string entry, int value)
		{
			unsafe
			{
				Debug.Assert(m_pUss != null);
				
				ushort* section_utf16 = null;
				ushort* entry_utf16 = null;

				IntPtr section_utf16_ptr = Marshal.StringToHGlobalUni(section);
				section_utf16 = (ushort *)section_utf16_ptr.ToPointer();

				IntPtr entry_utf16_ptr = Marshal.StringToHGlobalUni(entry);
				entry_utf16 = (ushort *)entry_utf16_ptr.ToPointer();

				int ret = CUnifiedSetupStorage_WriteSetupInt(m_pUss, section_utf16, entry_utf16, value);
				if(entry_utf16 != null)
				{
					IntPtr temp_ptr = new IntPtr(entry_utf16);
					Marshal.FreeHGlobal(temp_ptr);
				}
				if(section_utf16!=null)
				{
					IntPtr temp_ptr = new IntPtr(section_utf16);
					Marshal.FreeHGlobal(temp_ptr);
				}
				return (ret != 0);
			}
		}

		[return:MarshalAs(UnmanagedType.U1)]
		public bool WriteSetupBool(string section, string entry, [MarshalAs(UnmanagedType.U1)] bool value)
		{
			// Stores true as 1 and false as 0, which GetSetupBool reads back through its nonzero
			// test.
			int hacked_value = value ? 1 : 0;
			return this.WriteSetupInt(section, entry, hacked_value);
		}

		[return:MarshalAs(UnmanagedType.U1)]
		public bool WriteSetupBlob(string section, string entry, byte[] blob)
		{
			unsafe
			{
				Debug.Assert(m_pUss != null);
				
				ushort* section_utf16, entry_utf16;
				byte *value;

				// The blob length sets both the native allocation and the number of bytes
				// Marshal.Copy writes into it, so the two always agree.
				uint size = (uint)blob.Length;

				IntPtr section_utf16_ptr = Marshal.StringToHGlobalUni(section);
				section_utf16 = (ushort *)section_utf16_ptr.ToPointer();

				IntPtr entry_utf16_ptr = Marshal.StringToHGlobalUni(entry);
				entry_utf16 = (ushort *)entry_utf16_ptr.ToPointer();

				value = (byte *) CUnifiedSetupStorage_malloc_array(size);
				IntPtr value_ptr = new IntPtr(value);
				Marshal.Copy(blob, 0, value_ptr, (int)size);

				int ret = CUnifiedSetupStorage_WriteSetupBytes(m_pUss, section_utf16, entry_utf16, value, size);
			
				// The copied bytes are released right after the write, so the native write must
				// not hold on to the buffer.
				CUnifiedSetupStorage_free_ptr(value);

				if(section_utf16!=null)
				{
					IntPtr temp_ptr = new IntPtr(section_utf16);
					Marshal.FreeHGlobal(temp_ptr);
				}
				if(entry_utf16 != null)
				{
					IntPtr temp_ptr = new IntPtr(entry_utf16);
					Marshal.FreeHGlobal(temp_ptr);
				}
				
				return (ret != 0);
			}
		}

		[return:MarshalAs(UnmanagedType.U1)]
		public bool DeleteEntry(string section, string entry)
		{
			unsafe
			{
				Debug.Assert(m_pUss != null);
				
				ushort* section_utf16 = null;
				ushort* entry_utf16 = null;

				IntPtr section_utf16_ptr = Marshal.StringToHGlobalUni(section);
				section_utf16 = (ushort *)section_utf16_ptr.ToPointer();

				IntPtr entry_utf16_ptr = Marshal.StringToHGlobalUni(entry);
				entry_utf16 = (ushort *)entry_utf16_ptr.ToPointer();

				int ret = CUnifiedSetupStorage_DeleteEntry(m_pUss, section_utf16, entry_utf16);
				if(section_utf16!=null)
				{
					IntPtr temp_ptr = new IntPtr(section_utf16);
					Marshal.FreeHGlobal(temp_ptr);
				}
				if(entry_utf16 != null)
				{
					IntPtr temp_ptr = new IntPtr(entry_utf16);
					Marshal.FreeHGlobal(temp_ptr);
				}
				return (ret != 0);
			}
		}

		[return:MarshalAs(UnmanagedType.U1)]
		public bool DeleteSection(string section)
		{
			unsafe
			{
				Debug.Assert(m_pUss != null);
				
				ushort* section_utf16 = null;

				IntPtr section_utf16_ptr = Marshal.StringToHGlobalUni(section);
				section_utf16 = (ushort *)section_utf16_ptr.ToPointer();

				int ret = CUnifiedSetupStorage_DeleteSection(m_pUss, section_utf16);
				if(section_utf16!=null)
				{
					IntPtr temp_ptr = new IntPtr(section_utf16);
					Marshal.FreeHGlobal(temp_ptr);
				}
				return (ret != 0);
			}
		}

		/// <summary>
		/// Static, so it needs no instance or m_pUss, and it passes entryId straight to the native
		/// function.
		/// </summary>
		public static int GetGenesisInt(int entryId)
		{
			return CUnifiedSetupStorage_GetGenesisInt(entryId);
		}

		#region IDisposable Members

		/// <summary>
		/// Runs the Dispose(bool) overload with true, then SuppressFinalize keeps the finalizer
		/// from running for an object that has already been cleaned up.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);		
			System.GC.SuppressFinalize(this);
		}

		#endregion
	}
}
