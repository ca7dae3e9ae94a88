using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Dravarex.Fwx.UnifiedSetupStorage
{
	/// <summary>
	/// The native store of one application: the path of its key in the current user's part of the
	/// registry, as a wide string from the global heap.
	/// </summary>
	[StructLayout(LayoutKind.Sequential), NativeCppClass]
	internal unsafe struct CUnifiedSetupStorage
	{
		internal ushort* m_wszKeyPath;
	}

	public partial class UnifiedSetupStorage
	{
		/// <summary>
		/// Each application's settings live under this key, a subkey per section.
		/// </summary>
		private const string StorageRootKey = @"Software\Dravarex\UnifiedSetupStorage";

		/// <summary>
		/// The system-wide values live under this key of the machine-wide part of the registry, a
		/// value per GenEntryIds name.
		/// </summary>
		private const string GenesisKey = @"Software\Dravarex\UnifiedSetupStorage\Genesis";

		/// <summary>
		/// Opens the setup store of the application; its settings persist between instances.
		/// </summary>
		public UnifiedSetupStorage(string appName)
		{
			unsafe
			{
				m_appName = appName;
				CUnifiedSetupStorage* pUss = (CUnifiedSetupStorage*)Marshal.AllocHGlobal(sizeof(CUnifiedSetupStorage)).ToPointer();
				pUss->m_wszKeyPath = (ushort*)Marshal.StringToHGlobalUni(StorageRootKey + @"\" + appName).ToPointer();
				m_pUss = pUss;
			}
		}

		~UnifiedSetupStorage()
		{
			Dispose(false);
		}

		/// <summary>
		/// Releases the native store once; a second call does nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			unsafe
			{
				if (m_pUss != null)
				{
					Marshal.FreeHGlobal(new IntPtr(m_pUss->m_wszKeyPath));
					Marshal.FreeHGlobal(new IntPtr(m_pUss));
					m_pUss = null;
				}
			}
		}

		#region Native store

		private static unsafe RegistryKey OpenSection(CUnifiedSetupStorage* pUss, ushort* section, bool create)
		{
			string path = Marshal.PtrToStringUni(new IntPtr(pUss->m_wszKeyPath)) + @"\" + Marshal.PtrToStringUni(new IntPtr(section));
			return create ? Registry.CurrentUser.CreateSubKey(path) : Registry.CurrentUser.OpenSubKey(path, true);
		}

		private static unsafe int WriteValue(CUnifiedSetupStorage* pUss, ushort* section, ushort* entry, object value, RegistryValueKind kind)
		{
			using (RegistryKey key = OpenSection(pUss, section, true))
			{
				key.SetValue(Marshal.PtrToStringUni(new IntPtr(entry)), value, kind);
			}
			return 1;
		}

		/// <summary>
		/// The stored whole number, or defaultValue when the section or the entry is missing or
		/// holds no whole number.
		/// </summary>
		private static unsafe int CUnifiedSetupStorage_GetSetupInt(CUnifiedSetupStorage* pUss, ushort* section, ushort* entry, int defaultValue)
		{
			using (RegistryKey key = OpenSection(pUss, section, false))
			{
				object value = (key == null) ? null : key.GetValue(Marshal.PtrToStringUni(new IntPtr(entry)));
				return (value is int) ? (int)value : defaultValue;
			}
		}

		private static unsafe int CUnifiedSetupStorage_WriteSetupString(CUnifiedSetupStorage* pUss, ushort* section, ushort* entry, ushort* value)
		{
			return WriteValue(pUss, section, entry, Marshal.PtrToStringUni(new IntPtr(value)), RegistryValueKind.String);
		}

		private static unsafe int CUnifiedSetupStorage_WriteSetupStrings(CUnifiedSetupStorage* pUss, ushort* section, ushort* entry, uint numValues, ushort** values)
		{
			string[] strings = new string[numValues];
			for (uint i = 0; i < numValues; i++)
			{
				strings[i] = Marshal.PtrToStringUni(new IntPtr(values[i]));
			}
			return WriteValue(pUss, section, entry, strings, RegistryValueKind.MultiString);
		}

		private static unsafe int CUnifiedSetupStorage_WriteSetupInt(CUnifiedSetupStorage* pUss, ushort* section, ushort* entry, int value)
		{
			return WriteValue(pUss, section, entry, value, RegistryValueKind.DWord);
		}

		private static unsafe int CUnifiedSetupStorage_WriteSetupBytes(CUnifiedSetupStorage* pUss, ushort* section, ushort* entry, byte* value, uint size)
		{
			byte[] bytes = new byte[size];
			Marshal.Copy(new IntPtr(value), bytes, 0, (int)size);
			return WriteValue(pUss, section, entry, bytes, RegistryValueKind.Binary);
		}

		/// <summary>
		/// Zero when the section or the entry is missing.
		/// </summary>
		private static unsafe int CUnifiedSetupStorage_DeleteEntry(CUnifiedSetupStorage* pUss, ushort* section, ushort* entry)
		{
			using (RegistryKey key = OpenSection(pUss, section, false))
			{
				string name = Marshal.PtrToStringUni(new IntPtr(entry));
				if (key == null || key.GetValue(name) == null)
				{
					return 0;
				}
				key.DeleteValue(name);
				return 1;
			}
		}

		/// <summary>
		/// Removes the section with every entry in it; zero when it is missing.
		/// </summary>
		private static unsafe int CUnifiedSetupStorage_DeleteSection(CUnifiedSetupStorage* pUss, ushort* section)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Marshal.PtrToStringUni(new IntPtr(pUss->m_wszKeyPath)), true))
			{
				string name = Marshal.PtrToStringUni(new IntPtr(section));
				using (RegistryKey sectionKey = (key == null) ? null : key.OpenSubKey(name))
				{
					if (sectionKey == null)
					{
						return 0;
					}
				}
				key.DeleteSubKeyTree(name);
				return 1;
			}
		}

		/// <summary>
		/// Reads a system-wide value from the machine-wide GenesisKey, named as its GenEntryIds
		/// field. An unset IntDefaultLcid reads 1033 (English, United States), an unset
		/// IntSystemWideMsgTimeout 30000 (milliseconds), and an unknown id 0.
		/// </summary>
		private static int CUnifiedSetupStorage_GetGenesisInt(int entryId)
		{
			string name;
			int defaultValue;
			if (entryId == GenEntryIds.IntDefaultLcid)
			{
				name = "IntDefaultLcid";
				defaultValue = 1033;
			}
			else if (entryId == GenEntryIds.IntSystemWideMsgTimeout)
			{
				name = "IntSystemWideMsgTimeout";
				defaultValue = 30000;
			}
			else
			{
				return 0;
			}
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(GenesisKey))
			{
				object value = (key == null) ? null : key.GetValue(name);
				return (value is int) ? (int)value : defaultValue;
			}
		}

		private static unsafe void* CUnifiedSetupStorage_malloc_array(uint size)
		{
			return Marshal.AllocHGlobal((int)size).ToPointer();
		}

		private static unsafe void CUnifiedSetupStorage_free_ptr(void* p)
		{
			Marshal.FreeHGlobal(new IntPtr(p));
		}

		#endregion
	}
}
