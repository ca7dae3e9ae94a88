/*
 * Static helpers that move strings and VARIANTs between managed objects and native UTF-16 pointers
 * through Marshal. Who frees a buffer depends on its allocator. LPWSTRFromString allocates from
 * the global heap, and FreeLPWSTRFromString releases exactly that. ComLPWSTRFromString uses the
 * COM task allocator, so its buffer belongs with Marshal.FreeCoTaskMem instead.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace LanmeRia
{
	public class Convert
	{
        // ---------------------------------------------------------------------------
        //  Convert ***
        // ---------------------------------------------------------------------------
        // Here you will find some members allowing you to convert between managed
        // and unmanaged worlds. 
	
        // ---------------------------------------------------------------------------
        //  Convert.ComLPWSTRFromString
        // ---------------------------------------------------------------------------
		public static unsafe ushort* ComLPWSTRFromString(string str)
		{
			// The caller owns the returned buffer; a null string gives a null pointer.
			IntPtr ptrRetVal = Marshal.StringToCoTaskMemUni(str);
			return (ushort*)ptrRetVal.ToPointer();
		}

        // ---------------------------------------------------------------------------
        //  Convert.LPWSTRFromString
        // ---------------------------------------------------------------------------
        public static unsafe ushort* LPWSTRFromString(string str)
        {
			// The caller owns this global-heap buffer and releases it through
			// FreeLPWSTRFromString; a null string gives a null pointer.
			IntPtr ptrRetVal = Marshal.StringToHGlobalUni(str);
			return (ushort*)ptrRetVal.ToPointer();
		}

        // ---------------------------------------------------------------------------
        //  Convert.FreeLPWSTRFromString
        // ---------------------------------------------------------------------------
        public static unsafe void FreeLPWSTRFromString(ushort* wszString)
        {
			// A null pointer is ignored, so freeing an unset string does nothing.
			if (wszString != null)
			{
				IntPtr ptrString = new IntPtr(wszString);
				Marshal.FreeHGlobal(ptrString);
			}
        }

        // ---------------------------------------------------------------------------
        //  Convert.StringFromLPWSTR
        // ---------------------------------------------------------------------------
        public static unsafe string StringFromLPWSTR(ushort* wszString)
        {
            // Copies characters up to the first null character; a null pointer gives null.
            IntPtr ptrString = new IntPtr(wszString);
            return Marshal.PtrToStringUni(ptrString);
        }

        // ---------------------------------------------------------------------------
        //  Convert.NativeVariantFromObject
        //  
        //! Converts managed variant object to a native VARIANT structure.
        // ---------------------------------------------------------------------------
        public static unsafe void NativeVariantFromObject(object obj, tagVARIANT* v)
		{
            IntPtr ptrVariant = new IntPtr(v);
			// Writes into the caller's VARIANT storage. Whatever the VARIANT then holds, such as a
			// BSTR for a string, is the caller's to release with VariantClear.
			Marshal.GetNativeVariantForObject(obj, ptrVariant);
		}

        // ---------------------------------------------------------------------------
        //  Convert.ObjectFromNativeVariant
        //
        //! Converts native VARIANT structuure to a managed variant object
        // ---------------------------------------------------------------------------
        public static unsafe object ObjectFromNativeVariant(tagVARIANT* v)
        {
            IntPtr ptrVariant = new IntPtr(v);
            // Returns a managed copy, so the native VARIANT stays the caller's to clear.
            return Marshal.GetObjectForNativeVariant(ptrVariant);
        }
	};
}
