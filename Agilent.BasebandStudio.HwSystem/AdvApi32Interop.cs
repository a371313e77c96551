/*
 * Wraps Win32 calls that enable the shutdown privilege of the current process and then ask Windows
 * to shut down or restart. AcquireShutdownPrivilege opens this process's token, looks up the
 * privilege identifier, enables it and closes the token. InitiateSystemShutdown passes its
 * arguments unchanged to the native call, which Windows refuses unless that privilege is enabled,
 * so the privilege is acquired first.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Shutting down the computer after a flash update, through advapi32.
	/// </summary>
	public class AdvApi32Interop
	{
		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern bool OpenProcessToken(IntPtr processHandle, TokenAccessRight desiredAccess, out IntPtr tokenHandle);

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "LookupPrivilegeValueW")]
		private static extern bool LookupPrivilegeValue(string systemName, string name, out Luid luid);

		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern bool AdjustTokenPrivileges(IntPtr tokenHandle, bool disableAllPrivileges,
			ref TokenPrivileges newState, uint bufferLength, IntPtr previousState, IntPtr returnLength);

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "InitiateSystemShutdownW")]
		private static extern bool InitiateSystemShutdownNative(string machineName, string message, int timeout,
			bool forceAppsClosed, bool rebootAfterShutdown);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool CloseHandle(IntPtr handle);

		private AdvApi32Interop()
		{
		}

		/// <summary>
		/// Enables the shutdown privilege of this process; false when it is not held.
		/// </summary>
		public static bool AcquireShutdownPrivilege()
		{
			IntPtr token;
			// AdjustTokenPrivileges needs the adjust right on the token; if the token cannot be
			// opened there is no handle to close, so false is returned before the try block.
			if (!OpenProcessToken(Process.GetCurrentProcess().Handle, TokenAccessRight.AdjustPrivileges | TokenAccessRight.Query, out token))
			{
				return false;
			}
			try
			{
				// The structure holds a single privilege entry, so the count of 1 must match it.
				TokenPrivileges privileges = new TokenPrivileges();
				privileges.PrivilegeCount = 1;
				privileges.Privileges.Attributes = PrivilegeAttribute.Enabled;
				// AdjustTokenPrivileges succeeds without assigning a privilege the account lacks;
				// the last error tells.
				return LookupPrivilegeValue(null, "SeShutdownPrivilege", out privileges.Privileges.Luid)
					&& AdjustTokenPrivileges(token, false, ref privileges, 0, IntPtr.Zero, IntPtr.Zero)
					&& Marshal.GetLastWin32Error() == 0;
			}
			finally
			{
				// Closing in finally releases the token handle whether the lookup or adjustment
				// succeeded or failed.
				CloseHandle(token);
			}
		}

		public static bool InitiateSystemShutdown(string machineName, string message, int timeout,
			bool forceAppsClosed, bool rebootAfterShutdown)
		{
			// Returns the native success flag; because SetLastError is true,
			// Marshal.GetLastWin32Error gives the reason when it is false.
			return InitiateSystemShutdownNative(machineName, message, timeout, forceAppsClosed, rebootAfterShutdown);
		}
	}
}
