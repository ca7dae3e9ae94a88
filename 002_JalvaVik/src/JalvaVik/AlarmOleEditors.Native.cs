using System;

namespace JalvaVik
{
	public partial class AlarmOleEditors
	{
		#region Class methods

		#region Private members

		/// <summary>
		/// Creates the native editors for the node: the default language (1033), not global.
		/// </summary>
		private unsafe void Create(string nodeName)
		{
			CAlarmOleEditorsImpl* pEditorImpl = (CAlarmOleEditorsImpl*)Module1.@new((uint)sizeof(CAlarmOleEditorsImpl));
			if (pEditorImpl == null)
			{
				throw new OutOfMemoryException();
			}
			*pEditorImpl = default(CAlarmOleEditorsImpl);
			pEditorImpl->m_wszNodeName = LanmeRia.Convert.ComLPWSTRFromString(nodeName ?? string.Empty);
			pEditorImpl->m_nLangId = 1033;
			m_pEditorImpl = pEditorImpl;
		}

		#endregion

		#endregion
	}
}
