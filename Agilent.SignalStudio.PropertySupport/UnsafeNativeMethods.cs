/*
 * Exposes the User32 MsgWaitForMultipleObjects wait call to this assembly.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.SignalStudio.PropertySupport
{
	internal class UnsafeNativeMethods
	{
        /// <summary>
        /// SetLastError lets callers read failures via Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("User32", EntryPoint = "MsgWaitForMultipleObjects", SetLastError = true)]
        internal static extern int MsgWaitForMultipleObjects(int nCount, IntPtr pHandles, short bWaitAll, int dwMilliseconds, int dwWakeMask);
	}
}
