/*
 * Holds the last reported error text, which is empty by default and after Clear, and raises
 * ErrorReported with a null sender after each Report or Clear.
 */
using System;

namespace Agilent.BasebandStudio.Framework
{
	public class ErrorSink
	{
		private ErrorSink()
		{
		}

		public static void Report(string error)
		{
			_error = error;

			if (ErrorReported != null)
			{
				ErrorReported(null, EventArgs.Empty);
			}
		}

		public static void Clear()
		{
			_error = "";

			if (ErrorReported != null)
			{
				ErrorReported(null, EventArgs.Empty);
			}
		}

		public static string GetLastError()
		{
			return _error;
		}

		public static EventHandler ErrorReported;

		private static string _error = "";
	}
}
