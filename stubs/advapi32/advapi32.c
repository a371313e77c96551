/* Stand-in for the advapi32 calls of AdvApi32Interop (Agilent.BasebandStudio.HwSystem): the shutdown privilege and a system shutdown
 * are not available here, so every call fails with ERROR_PRIVILEGE_NOT_HELD as the last error. */
#include <errno.h>

#define ERROR_PRIVILEGE_NOT_HELD 1314

static int refuse(void)
{
	errno = ERROR_PRIVILEGE_NOT_HELD;
	return 0;
}

int OpenProcessToken(void *process, unsigned int access, void **token) { *token = 0; return refuse(); }
int LookupPrivilegeValueW(const void *system, const void *name, void *luid) { return refuse(); }
int AdjustTokenPrivileges(void *token, int disableAll, void *newState, unsigned int length, void *previous, unsigned int *returnLength) { return refuse(); }
int InitiateSystemShutdownW(const void *machine, const void *message, unsigned int timeout, int forceAppsClosed, int reboot) { return refuse(); }
