using System;

namespace JalvaVik
{
	public partial class ExpressionEditor
	{
		#region Class methods

		#region Public members

		/// <summary>
		/// Tests the syntax of the expression through the editor component.
		/// </summary>
		public unsafe ExpressionParseResult TestExpressionSyntax(string expression)
		{
			ushort* wszExpression = LanmeRia.Convert.LPWSTRFromString(expression ?? string.Empty);
			try
			{
				return new ExpressionParseResult(Module1.TestExpressionSyntax(wszExpression));
			}
			finally
			{
				LanmeRia.Convert.FreeLPWSTRFromString(wszExpression);
			}
		}

		#endregion

		#region Private members

		/// <summary>
		/// Releases what Create made, once: the native editor, its handle to this wrapper and its
		/// block.
		/// </summary>
		private unsafe void Destroy()
		{
			CExpressionEditorImpl* pEditor = m_pExpressionEditor;
			if (pEditor != null)
			{
				m_pExpressionEditor = null;
				Module1.DestructExpressionEditor(&pEditor->m_editor);
				Module1.FreeEditorHandle(&pEditor->m_owner);
				Module1.FreeExpressionEditor(pEditor);
			}
		}

		#endregion

		#endregion
	}
}
