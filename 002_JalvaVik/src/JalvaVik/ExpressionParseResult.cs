/*
 * Wraps an integer parse status code in which 0 means success and any other value means failure.
 * Implicit conversions let code pass ints and results in place of each other.
 */
using System;
using LanmeRia;

namespace JalvaVik
{
    public class ExpressionParseResult
    {
        public ExpressionParseResult(int code)
        {
            m_code = code;
        }

        public int Code
        {
            get { return m_code; }
            set { m_code = value; }
        }

        public bool Succeeded
        {
            get { return (0 == m_code); }
        }

        public bool Failed
        {
            get { return (0 != m_code); }
        }

        public static bool IsFailCode(int code)
        {
            return (0 != code);
        }

        public static bool IsSuccessCode(int code)
        {
            return (0 == code);
        }

        public override string ToString()
        {
            try
            {
                // A code with no named member in ExpressionParseResultCodes prints as its number.
                return ((ExpressionParseResultCodes)m_code).ToString();
            }
            catch (Exception)
            {
                return "Unknown code";
            }
        }

        /// <summary>
        /// Returns a new result and leaves this one unchanged.
        /// </summary>
        public ExpressionParseResult op_Assign(int code)
		{
			return new ExpressionParseResult(code);
		}

        public static implicit operator ExpressionParseResult(int code)
		{
			return new ExpressionParseResult(code);
		}

        public static implicit operator int(ExpressionParseResult result)
		{
			// A null result converts to 0, which reads as success.
			return (null == result) ? 0 : result.m_code;
		}

		private int m_code;
    }
}
