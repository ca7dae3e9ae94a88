/*
 * Wraps an integer result code with optional detail text, treating negative codes as failures and
 * zero or positive codes as successes. Message text comes from GetMessage, which first checks a
 * fixed table of known codes, then falls back to the exception the runtime builds for the code,
 * and finally to "Success". ToString adds any details after that text. Implicit conversions let
 * ints and results be used in place of each other, and FromErrorInfo builds a result from a native
 * error struct.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LanmeRia
{
	///**
	//* @brief Describes the result code of an operation together with optional details.
	//*/
	public class OperationResult
	{
		/// <summary>
		/// Only the sign matters for Succeeded and Failed: below zero is a failure.
		/// </summary>
		private int m_hResult;
		/// <summary>
		/// Stays null when the one-argument constructor or the int conversion builds the object.
		/// </summary>
		private string m_details;

		public OperationResult(int hResult, string message)
		{
			m_hResult = hResult;
			m_details = message;
		}

		public OperationResult(int hResult)
		{
			m_hResult = hResult;
		}

		public int HResult
		{
			get { return m_hResult; }
		}

		public bool Succeeded
		{
			// Succeeded and Failed are exact opposites: 0 succeeds and -1 fails.
			get { return m_hResult >= 0; }
		}

		public bool Failed
		{
			get { return m_hResult < 0; }
		}

		public string Message
		{
			get { return GetMessage(); }
		}

		public string Details
		{
			get { return m_details; }
		}

		/// <summary>
		/// Message and ToString both go through this method, so an override changes both.
		/// </summary>
		protected virtual string GetMessage()
		{
			switch (m_hResult)
			{
				case -2147221242:
					return "Sql operation denied. Check if user is a member of appropriate server role.";
				case -2147220479:
					return "Invalid global alias name.";
				case -2147220478:
					return "Global alias not found.";
				case -2147220473:
					return "Syntax error in global alias command.";
				case -2147220472:
					return "Invalid global alias theme name.";
				case -2147220219:
					return "Invalid global alias scope.";
				case -2147220216:
					return "Global alias not initialized.";
				case -2147219967:
					return "SQL operation timed out.";
				case -2147219965:
					return "Server failed.";
				case -2147219701:
					return "Database file initial size too small. The primary file must be at least 5 MB to accommodate a copy of the model database.";
				case -2147217913:
					return "Column data type does not match and cannot be converted.";
				case -2147217873:
					return "Integrity violation or corrupted database.";
				case -2147216384:
					return "Invalid role used to access SQL Server.";
				case -2147216334:
					return "Database file already exists. Choose different name.";
				case -2147203052:
					return "Current windows user is not associated with trusted SQL Server connection.";
				case -2147203048:
					return "Login to SQL server failed.";
				case -2147180543:
					return "Invalid database version.";
				case -2147180542:
					return "Invalid database structure.";
				case -2147180541:
					return "Concurrency violation. Record already exists or was changed or removed recently.";
				case -2147180540:
					return "Invalid database record.";
				case -2147180539:
					return "Database is too old.";
				case -2147180538:
					return "Unknown, probably newer database format.";
				case -2147180536:
					return "Operation timed out.";
				case -2147180535:
					return "Hierarchy too deep - maximum allowed length exceeded.";
				case -1073479674:
					return "User does not exist.";
				case -1073479673:
					return "Invalid password.";
				case -1073479672:
					return "User account disabled.";
				case -1073479671:
					return "User account locked out.";
				case -1073479670:
					return "The user is not allowed to change the password.";
				case -1073479669:
					return "The password is too short.";
				case -1073479668:
					return "The password was recently used.";
				case -1073479667:
					return "The password was recently changed.";
				case -1073479666:
					return "The user is not allowed to change the password.";
				case -1073479665:
					return "User must change password.";
				case -1073479664:
					return "This operation requires administrative rights.";
				case -1073479663:
					return "The password does not meet complexity requirements.";
				case -1073479662:
					return "This operation is not allowed.";
			}

			// Codes missing from the table go to Marshal.GetExceptionForHR; when it returns null,
			// the text "Success" is used.
			System.Exception exception = Marshal.GetExceptionForHR(m_hResult);
			if (exception != null)
			{
				return exception.Message;
			}
			return "Success";
		}

		public override string ToString()
		{
			string text = GetMessage();
			// Details go on a new line only when they are non-empty; for example, code -1073479673
			// with details "x" gives "Invalid password.\nx".
			if (!string.IsNullOrEmpty(m_details))
			{
				text = text + "\n" + m_details;
			}
			return text;
		}

		/// <summary>
		/// Uses the same sign rule as Failed, so callers can check a raw int without building an
		/// object.
		/// </summary>
		public static bool IsFailCode(int hResult)
		{
			return hResult < 0;
		}

		public static bool IsSuccessCode(int hResult)
		{
			return hResult >= 0;
		}

		/// <summary>
		/// Returns a new object built from hr, and the object it is called on is left unchanged.
		/// </summary>
		[SpecialName]
		public OperationResult op_Assign(int hr)
		{
			return new OperationResult(hr);
		}

		/// <summary>
		/// Reads the native struct directly: the result code, then a wide-string pointer that may
		/// be null.
		/// </summary>
		internal static unsafe OperationResult FromErrorInfo(UNB_ERROR_INFO* errorInfo)
		{
			int hResult = errorInfo->hrError;
			ushort* message = errorInfo->wszDescription;
			// A null pointer means no detail text, so the result is built without details instead
			// of reading the string.
			if (message != null)
			{
				return new OperationResult(hResult, Convert.StringFromLPWSTR(message));
			}
			return new OperationResult(hResult);
		}

		/// <summary>
		/// Allows an int to be used wherever an OperationResult is expected; the result has no
		/// details.
		/// </summary>
		public static implicit operator OperationResult(int hr)
		{
			return new OperationResult(hr);
		}

		public static implicit operator int(OperationResult result)
		{
			// A null result converts to 0, which the sign rule counts as success.
			if (result == null)
			{
				return 0;
			}
			return result.m_hResult;
		}
	}
}
