/*
 * Declares user32 functions through P/Invoke for finding, restoring, raising and positioning
 * top-level windows, plus two helpers built on them. FindWin32Window turns a raw handle from
 * FindWindow into an IWin32Window, so it can serve where Windows Forms expects an owner window.
 * The Rectangle overload of SetWindowPos unpacks position and size into the four integer
 * arguments.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Fading.Gui
{
	internal class Win32
	{
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool BringWindowToTop(IntPtr hWnd);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr FindWindow(string className, string windowName);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool GetWindowRect(IntPtr hWnd, out Rectangle rect);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool IsIconic(IntPtr hWnd);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool IsWindow(IntPtr hWnd);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool OpenIcon(IntPtr hWnd);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool ShowWindow(IntPtr hWnd, int command);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter,
			int x, int y, int width, int height, SetWindowPosFlags flags);

		/// <summary>
		/// Z-order placement values passed as hWndInsertAfter to SetWindowPos, matching the Win32
		/// constants of the same names.
		/// </summary>
		public static readonly IntPtr HWND_TOP = new IntPtr(0);
		public static readonly IntPtr HWND_BOTTOM = new IntPtr(1);
		public static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
		public static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);

		public static IWin32Window FindWin32Window(string className,
			string windowName)
		{
			// FindWindow returns a zero handle when no window matches, and the wrapper is still
			// created holding that zero.
			return new Win32Window(FindWindow(className, windowName));
		}

		public static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter,
			Rectangle rect, SetWindowPosFlags flags)
		{
			return SetWindowPos(hWnd, hWndInsertAfter, rect.X, rect.Y, rect.Width,
				rect.Height, flags);
		}

		/// <summary>
		/// Minimal IWin32Window that only reports the handle it was built with.
		/// </summary>
		private class Win32Window : IWin32Window
		{
			public IntPtr Handle
			{
				get
				{
					return handle;
				}
			}

			private readonly IntPtr handle;

			public Win32Window(IntPtr handle)
			{
				this.handle = handle;
			}
		}
	}
}
