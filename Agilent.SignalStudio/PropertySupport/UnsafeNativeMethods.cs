/*
 * Exposes the User32 MsgWaitForMultipleObjects wait function to managed code through platform
 * invoke.
 */
namespace Agilent.SignalStudio.PropertySupport
{
    using System;
    using System.Runtime.InteropServices;

    internal class UnsafeNativeMethods
    {
        /// <summary>
        /// SetLastError keeps the Win32 error code readable via Marshal.GetLastWin32Error after a
        /// failed call.
        /// </summary>
        [DllImport("User32", EntryPoint="MsgWaitForMultipleObjects", SetLastError=true)]
        internal static extern int MsgWaitForMultipleObjects(int nCount, IntPtr pHandles, short bWaitAll, int dwMilliseconds, int dwWakeMask);
    }
}
