/*
 * Stand-in for the native licence library behind Module (Agilent.BasebandStudio.IOConfig.Runtime:
 * new, delete, d, e, g). Built with gcc into bin/libbslicense.so and mapped by a Mono dllmap.
 * It refuses every licence check: it knows no licence, reads no licence file and makes no key.
 */
#include <stdlib.h>

/* lm_status codes (lm_status.cs of Agilent.BasebandStudio.IOConfig.Runtime) */
#define LICENSE_VALID_FOR_USE 0
#define LICENSE_NOT_FOUND 1

void *new(unsigned int size)
{
	return malloc(size ? size : 1);
}

void delete(void *p)
{
	free(p);
}

/* The check of a feature and version for a host id (the card's bar code): always refused. */
int d(const char *hostid, const char *feature, const char *version)
{
	(void)hostid;
	(void)feature;
	(void)version;
	return LICENSE_NOT_FOUND;
}

/* The message for a status code; static storage, valid after the call. */
const char *e(int status)
{
	switch (status) {
	case LICENSE_VALID_FOR_USE:
		return "The license is valid for use.";
	case LICENSE_NOT_FOUND:
		return "No license for this feature was found for this host.";
	default:
		return "Unknown license status.";
	}
}

/* Every licence known, four strings each (feature, bar code, version, expiration date), ended by
 * a null: none. */
char **g(void)
{
	static char *none[] = { NULL };
	return none;
}
