using System;
namespace Agilent.BasebandStudio.Fading.Gui
{
    /// <summary>
    /// Values are Win32 SWP_ bit flags and may be combined with bitwise OR.
    /// </summary>
    [Flags]
    internal enum SetWindowPosFlags : int
    {

        NOSIZE = 0x0001,
        NOMOVE = 0x0002,
        NOZORDER = 0x0004,
        NOREDRAW = 0x0008,
        NOACTIVATE = 0x0010,
        FRAMECHANGED = 0x0020,  /* The frame changed: send WM_NCCALCSIZE */
        SHOWWINDOW = 0x0040,
        HIDEWINDOW = 0x0080,
        NOCOPYBITS = 0x0100,
        NOOWNERZORDER = 0x0200,	/* Don't do owner Z ordering */
        NOSENDCHANGING = 0x0400,	/* Don't send WM_WINDOWPOSCHANGING */

        /// <summary>
        /// Aliases share the same bit values as the flags they name.
        /// </summary>
        DRAWFRAME = FRAMECHANGED,
        NOREPOSITION = NOOWNERZORDER,

        DEFERERASE = 0x2000,
        ASYNCWINDOWPOS = 0x4000

    }
}
