/*
 * Carries the native dialog and tags-button window handles for an expression editor event, which
 * stay read-only. It also carries two values a handler may set and the raiser can read back
 * afterwards: a tag string and the AddTagTokens flag.
 */
using System;

namespace JalvaVik
{
    public class ExpressionEditorEventArgs : EventArgs
    {
        /// <summary>
        /// TagString starts null and AddTagTokens starts true until a handler changes them.
        /// </summary>
        public ExpressionEditorEventArgs(IntPtr dialogWnd, IntPtr tagsButtonWnd)
        {
            m_dialogWnd = dialogWnd;
            m_tagsButtonWnd = tagsButtonWnd;
            m_tagString = null;
            m_addTagTokens = true;
        }

        public IntPtr DialogWnd
        {
            get
            {
                return m_dialogWnd;
            }
        }

        public IntPtr TagsButtonWnd
        {
            get
            {
                return m_tagsButtonWnd;
            }
        }

        public string TagString
        {
            get
            {
                return m_tagString;
            }

            set
            {
                m_tagString = value;
            }
        }

        public bool AddTagTokens
        {
            get
            {
                return m_addTagTokens;
            }

            set
            {
                m_addTagTokens = value;
            }
        }

        private IntPtr m_dialogWnd;
        private IntPtr m_tagsButtonWnd;
        private string m_tagString;
        private bool m_addTagTokens;
    }
}
