/*
 * Wraps a native alarm editor object held through a raw pointer, created by the constructor from a
 * node name. The LCID and Global properties read and write fields on that native object directly,
 * so they need a live pointer. Dispose and the finalizer both end in Destroy, which tears down and
 * deletes the native object, then clears the pointer.
 */
using System;

namespace JalvaVik
{
	public partial class AlarmOleEditors : IDisposable
	{
		#region Class members

		#region Private members
		/// <summary>
		/// Owned native object; set to null by Destroy once it has been released.
		/// </summary>
		private unsafe CAlarmOleEditorsImpl* m_pEditorImpl;
		#endregion
		#endregion

		#region Class Construction/Destruction

		#region Public members

		public AlarmOleEditors(string nodeName)
		{
			Create(nodeName);
		}

		~AlarmOleEditors()
		{
			Dispose(false);
		}
		#endregion

		#region IDispoable implementation
		protected virtual void Dispose(bool bDisposing)
		{
			if (bDisposing)
			{
				Destroy();
			}
			else
			{
				ReleaseOnFinalize();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
            GC.SuppressFinalize(this);
		}

		#endregion
		#endregion

		#region Class properties

		#region Public members

		public unsafe int LCID
		{
			get 
			{ 
				return m_pEditorImpl->m_nLangId; 
			}
			set 
			{ 
				m_pEditorImpl->m_nLangId = value; 
			}
		}

		public unsafe bool Global
		{
			get 
			{
				// The native field is a byte flag, so any nonzero value reads as true and writes
				// store 1 or 0.
				return m_pEditorImpl->m_bGlobals != 0;
			}
			set 
			{
				m_pEditorImpl->m_bGlobals = (byte)(value ? 1 : 0);
			}
		}


		#endregion
		#endregion

		#region Class methods

		#region Private members

		private void ReleaseOnDispose()
		{
			Destroy();
		}

		private void ReleaseOnFinalize()
		{
			Destroy();
		}

		private unsafe void Destroy()
		{
			if (m_pEditorImpl != null)
			{
				// The native destroy runs before delete, so the object's own teardown happens
				// before its memory is freed.
				Module1.CAlarmOleEditorsImpl_Destroy(m_pEditorImpl);
				Module1.delete(m_pEditorImpl);
			}
			// Clearing the pointer makes a second Destroy, from Dispose and then a finalizer, do
			// nothing.
			m_pEditorImpl = null;
		}
		#endregion
		#endregion
	}
	
}
