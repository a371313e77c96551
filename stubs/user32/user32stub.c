/*
 * Stand-in for the Windows window manager library user32.dll, which Mono does not have.
 * It holds only the entry points that the fading program (Gui/Win32.cs) calls at run time,
 * from DynamicFadingExcelManager: there are no Windows windows here, so FindWindow finds none and
 * the window calls on such a handle do nothing and report failure / "not minimized".
 * Mapped by a dllmap line in Agilent.BasebandStudio.Fading.dll.config; built into bin/ by the
 * Fading project (gcc).
 */
#include <stddef.h>

/* HWND FindWindow(LPCTSTR lpClassName, LPCTSTR lpWindowName): no window of that class or title. */
void *FindWindow(const char *className, const char *windowName)
{
	(void) className;
	(void) windowName;
	return NULL;
}

/* BOOL IsIconic(HWND): FALSE, the window is not minimized. */
int IsIconic(void *hWnd)
{
	(void) hWnd;
	return 0;
}

/* BOOL OpenIcon(HWND): FALSE, nothing was restored. */
int OpenIcon(void *hWnd)
{
	(void) hWnd;
	return 0;
}

/* BOOL SetForegroundWindow(HWND): FALSE, the window was not brought to the foreground. */
int SetForegroundWindow(void *hWnd)
{
	(void) hWnd;
	return 0;
}
