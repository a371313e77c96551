/*
 * Keeps the latest connection status text, which is empty by default and after Clear, and raises
 * StatusReported with a null sender after each Report or Clear.
 */
using System;

namespace Agilent.BasebandStudio.Framework
{
	public class ConnectionStatusSink
	{
		private ConnectionStatusSink()
		{
		}

		public static void Report(string status)
		{
			_status = status;

			if (StatusReported != null)
			{
				StatusReported(null, EventArgs.Empty);
			}
		}

		public static void Clear()
		{
			_status = "";

			if (StatusReported != null)
			{
				StatusReported(null, EventArgs.Empty);
			}
		}

		public static string GetLastStatus()
		{
			return _status;
		}

		public static EventHandler StatusReported;

		private static string _status = "";
	}
}
