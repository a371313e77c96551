/*
 * Holds one process-wide status string and raises StatusReported with a null sender after each
 * Report or Clear, so listeners must call GetLastStatus to read the new value.
 */
using System;

namespace Agilent.BasebandStudio.Framework
{
	public class ApplicationStatusSink
	{
		private ApplicationStatusSink()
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
			_status = "Ready";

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

		private static string _status = "Ready";
	}
}
