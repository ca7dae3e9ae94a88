/*
 * Pairs a native expression editor with managed settings: the expression text, a locale id and a
 * token flag live in fields, and the native editor holds only a pointer back to this wrapper.
 * Create allocates a raw block and builds the native editor in it, freeing the block if
 * construction throws. The native side reports tag button presses through
 * RaiseTagsButtonPressedEvent, which calls the handlers combined by the TagsButtonPressed event.
 * Dispose, the finalizer and both Release methods all call Destroy.
 */
using System;

namespace JalvaVik
{
	public partial class ExpressionEditor : IDisposable
	{
		#region Class members

		#region Private members
		private EventHandler<ExpressionEditorEventArgs> m_tagButtonPressedHandler;
		private String m_expression;
		private int m_lcid;
		private bool m_prependExpressionToken;
		private unsafe CExpressionEditorImpl* m_pExpressionEditor;
		#endregion
		#endregion

		#region Class construction/destruction

		#region Public members

		public ExpressionEditor() 
		{
			Create();
		}

		~ExpressionEditor()
		{
			Destroy();
		}

		#endregion
		#endregion

		#region Class properties

		#region Public members

		/// <summary>
		/// Checks the stored Expression by passing it to the overload that takes a string.
		/// </summary>
		public ExpressionParseResult TestExpressionSyntax()
		{
			return TestExpressionSyntax(m_expression);
		}

		
		public String Expression
		{
			get 
			{
				return m_expression;
			}
			set 
			{
				m_expression = value;
			}
		}


		public int LCID
		{
			get 
			{
				return m_lcid;
			}
			set 
			{
				m_lcid = value;
			}
		}

		public bool PrependExpressionToken
		{
			get 
			{ 
				return m_prependExpressionToken;
			}
			set
			{
				m_prependExpressionToken = value;
			}
		}

		public static int DllVersion
		{
			get
			{
				// The native version number is cast to int for callers.
				return (int)Module1.GetExpressionEditorVersion();
			}
		}


		#endregion		
		#endregion

		#region Class methods

		#region Public members

		public event EventHandler<ExpressionEditorEventArgs> TagsButtonPressed
		{
			// Combine with a null list returns the new handler alone, and Remove of the last
			// handler returns null, which is why the raise methods test for null.
			add { m_tagButtonPressedHandler = (EventHandler<ExpressionEditorEventArgs>)System.Delegate.Combine(m_tagButtonPressedHandler, value); }
			remove { m_tagButtonPressedHandler = (EventHandler<ExpressionEditorEventArgs>)System.Delegate.Remove(m_tagButtonPressedHandler, value); }
		}
		#endregion

		#region Internal members

		internal unsafe void Create()
		{
			// Defaults are set before the native editor is built, so they are in place when it
			// first reads back through this wrapper.
			m_expression = string.Empty;
			m_lcid = 1033;
			m_prependExpressionToken = true;
			// Raw block; ConstructExpressionEditorImpl then constructs the native editor in it, bound
			// to this wrapper.
			CExpressionEditorImpl* pAllocated = (CExpressionEditorImpl*)Module1.AllocateExpressionEditor((uint)sizeof(CExpressionEditorImpl));
			// If allocation returns null, pEditor stays null and bConstructed still becomes true,
			// so nothing is freed and the handle is null.
			CExpressionEditorImpl* pEditor = null;
			bool bConstructed = false;
			try
			{
				if (pAllocated != null)
				{
					pEditor = Module1.ConstructExpressionEditorImpl(pAllocated, this);
				}
				bConstructed = true;
			}
			finally
			{
				// ConstructExpressionEditorImpl threw, so the block is freed here and not leaked; the
				// handle stays null.
				if (!bConstructed)
				{
					Module1.FreeExpressionEditor(pAllocated);
				}
			}
			m_pExpressionEditor = pEditor;
		}

		internal unsafe void RaiseTagsButtonPressedEvent(ExpressionEditorEventArgs eventArgs)
		{
			// Copying the delegate to a local first means a handler removed between the null check
			// and the call cannot leave a null reference to invoke.
			EventHandler<ExpressionEditorEventArgs> pEventHandler = 
				m_tagButtonPressedHandler;
			if (pEventHandler != null)
			{
				pEventHandler(this, eventArgs);
			}
		}

		#endregion

		#region Private members

		/// <summary>
		/// Unlike RaiseTagsButtonPressedEvent, this passes the caller's sender through instead of
		/// this wrapper.
		/// </summary>
		private void raise_TagsButtonPressed(object sender, ExpressionEditorEventArgs eventArgs)
		{
			EventHandler<ExpressionEditorEventArgs> pEventHandler = 
				m_tagButtonPressedHandler;
			if (pEventHandler != null)
			{
				pEventHandler(sender, eventArgs);
			}
		}

		private void ReleaseOnDispose()
		{
			Destroy();
		}

		private void ReleaseOnFinalize()
		{
			Destroy();
		}
		#endregion
		#endregion

		#region Implements IDisposable

		/// <summary>
		/// Both branches call Destroy, so disposing and finalizing release the editor the same way.
		/// </summary>
		protected virtual void Dispose(bool bDisposing)
		{
			if (bDisposing)
			{
				Destroy();
			}
			else
			{
				Destroy();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
            GC.SuppressFinalize(this);
		}
		#endregion
	}
}
