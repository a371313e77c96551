/*
 * Stand-in for the VISA library (visa32.dll, and agvisa32.dll's viGpibControlREN) that the
 * Agilent.BasebandStudio.Visa library and the fading program's E5515C call. Built with gcc into
 * bin/libvisa32stub.so and mapped by Mono dllmaps.
 *
 * A session reaches the instrument its resource name names over TCP on this machine. The names
 * and where they lead come from the environment variable VISA_STANDIN_RESOURCES, e.g.
 *   VISA_STANDIN_RESOURCES="GPIB0::19::INSTR=127.0.0.1:5025;USB0::0x0957::0x1F01::MY1::INSTR=127.0.0.1:5026"
 * TCPIP0::host::INSTR reaches host:5025 and TCPIP0::host::port::SOCKET host:port. viFindRsrc
 * lists the configured names that match the VISA expression ('?' one char, '*'/'+' repeat the
 * preceding atom, [..] classes, '|' alternatives).
 * On the wire a newline stands for END: viRead ends at a newline that is outside quoted strings
 * and block data, and a write with END enabled is followed by a newline.
 */
#include <ctype.h>
#include <netdb.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

typedef int32_t ViStatus;
typedef uint32_t ViSession;

#define VI_SUCCESS 0
#define VI_SUCCESS_MAX_CNT 0x3FFF0006
#define VI_WARN_UNKNOWN_STATUS 0x3FFF0085
#define VI_ERROR_SYSTEM_ERROR ((ViStatus)0xBFFF0000)
#define VI_ERROR_INV_OBJECT ((ViStatus)0xBFFF000E)
#define VI_ERROR_RSRC_NFOUND ((ViStatus)0xBFFF0011)
#define VI_ERROR_TMO ((ViStatus)0xBFFF0015)
#define VI_ERROR_NSUP_ATTR ((ViStatus)0xBFFF001D)
#define VI_ERROR_ALLOC ((ViStatus)0xBFFF003C)
#define VI_ERROR_IO ((ViStatus)0xBFFF003E)
#define VI_ERROR_CONN_LOST ((ViStatus)0xBFFF00A6)
#define VI_ATTR_SEND_END_EN 0x3FFF0016
#define VI_ATTR_TMO_VALUE 0x3FFF001A

enum kind { FREE, RM, INSTR, FIND };
enum state { TOP, QUOTE, HASH, DIGITS, BLOCK };

struct object {
	enum kind kind;
	ViSession rm;            /* owning resource manager */
	int fd;                  /* INSTR: socket to the instrument */
	uint32_t timeout, send_end, ren;
	enum state state;        /* INSTR: where the reply stream stands */
	char quote;
	long digits, remain;
	unsigned char buf[4096];
	size_t pos, len;
	char **names;            /* FIND: the matches */
	int count, next;
};

#define MAX_OBJECTS 1024
static struct object objects[MAX_OBJECTS];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static ViSession new_object(enum kind kind, ViSession rm)
{
	ViSession vi = 0;
	pthread_mutex_lock(&lock);
	for (int i = 0; i < MAX_OBJECTS && !vi; i++)
		if (objects[i].kind == FREE) {
			memset(&objects[i], 0, sizeof objects[i]);
			objects[i].kind = kind;
			objects[i].rm = rm;
			objects[i].fd = -1;
			vi = i + 1;
		}
	pthread_mutex_unlock(&lock);
	return vi;
}

static struct object *get(ViSession vi, enum kind kind)
{
	if (vi < 1 || vi > MAX_OBJECTS || objects[vi - 1].kind != kind)
		return NULL;
	return &objects[vi - 1];
}

static void free_object(struct object *o)
{
	if (o->fd >= 0)
		close(o->fd);
	for (int i = 0; i < o->count; i++)
		free(o->names[i]);
	free(o->names);
	o->kind = FREE;
}

/* The configured resources: "name=host:port" entries separated by ';'. Returns how many were
 * found; names/hosts/ports are filled up to max. */
static int configured(char names[][256], char hosts[][256], char ports[][16], int max)
{
	const char *env = getenv("VISA_STANDIN_RESOURCES");
	int n = 0;
	while (env && *env && n < max) {
		const char *end = strchr(env, ';'), *eq = strchr(env, '='), *colon;
		if (!end)
			end = env + strlen(env);
		if (eq && eq < end) {
			for (colon = end; colon > eq && *colon != ':'; colon--)
				;
			if (colon > eq && eq - env < 256 && colon - eq - 1 < 256 && end - colon - 1 < 16) {
				snprintf(names[n], 256, "%.*s", (int)(eq - env), env);
				snprintf(hosts[n], 256, "%.*s", (int)(colon - eq - 1), eq + 1);
				snprintf(ports[n], 16, "%.*s", (int)(end - colon - 1), colon + 1);
				n++;
			}
		}
		env = *end ? end + 1 : end;
	}
	return n;
}

/* Where a resource name leads: a configured entry, or the host (and port) of a TCPIP name. */
static int locate(const char *name, char *host, char *port)
{
	char names[64][256], hosts[64][256], ports[64][16], field[4][256];
	int n = configured(names, hosts, ports, 64), fields = 0;
	for (int i = 0; i < n; i++) {
		size_t len = strlen(name);
		/* "GPIB0::19" names the same resource as "GPIB0::19::INSTR" */
		if (!strcasecmp(names[i], name) ||
			(strlen(names[i]) == len + 7 && !strncasecmp(names[i], name, len) && !strcasecmp(names[i] + len, "::INSTR"))) {
			strcpy(host, hosts[i]);
			strcpy(port, ports[i]);
			return 1;
		}
	}
	if (strncasecmp(name, "TCPIP", 5))
		return 0;
	for (const char *p = name; p && fields < 4; fields++) {
		const char *sep = strstr(p, "::");
		snprintf(field[fields], 256, "%.*s", (int)(sep ? sep - p : (long)strlen(p)), p);
		p = sep ? sep + 2 : NULL;
	}
	if (fields < 2)
		return 0;
	strcpy(host, field[1]);
	strcpy(port, fields == 4 && !strcasecmp(field[3], "SOCKET") ? field[2] : "5025");
	return 1;
}

ViStatus viOpenDefaultRM(ViSession *rm)
{
	*rm = new_object(RM, 0);
	return *rm ? VI_SUCCESS : VI_ERROR_ALLOC;
}

ViStatus viOpen(ViSession rm, const char *name, uint32_t mode, uint32_t timeout, ViSession *vi)
{
	char host[256], port[256];
	struct addrinfo hints = { 0 }, *addr;
	int fd = -1;
	*vi = 0;
	if (!get(rm, RM))
		return VI_ERROR_INV_OBJECT;
	if (!locate(name, host, port))
		return VI_ERROR_RSRC_NFOUND;
	hints.ai_socktype = SOCK_STREAM;
	if (getaddrinfo(host, port, &hints, &addr))
		return VI_ERROR_RSRC_NFOUND;
	for (struct addrinfo *a = addr; a && fd < 0; a = a->ai_next) {
		fd = socket(a->ai_family, a->ai_socktype, a->ai_protocol);
		if (fd >= 0 && connect(fd, a->ai_addr, a->ai_addrlen)) {
			close(fd);
			fd = -1;
		}
	}
	freeaddrinfo(addr);
	if (fd < 0)
		return VI_ERROR_RSRC_NFOUND;
	*vi = new_object(INSTR, rm);
	if (!*vi) {
		close(fd);
		return VI_ERROR_ALLOC;
	}
	objects[*vi - 1].fd = fd;
	objects[*vi - 1].timeout = 2000;
	objects[*vi - 1].send_end = 1;
	return VI_SUCCESS;
}

/* Closing a resource manager closes every session and find list it opened. */
ViStatus viClose(ViSession vi)
{
	struct object *o = get(vi, RM);
	if (o) {
		pthread_mutex_lock(&lock);
		for (int i = 0; i < MAX_OBJECTS; i++)
			if (objects[i].kind != FREE && objects[i].kind != RM && objects[i].rm == vi)
				free_object(&objects[i]);
		pthread_mutex_unlock(&lock);
	}
	if (!o && !(o = get(vi, INSTR)) && !(o = get(vi, FIND)))
		return VI_ERROR_INV_OBJECT;
	pthread_mutex_lock(&lock);
	free_object(o);
	pthread_mutex_unlock(&lock);
	return VI_SUCCESS;
}

/* Device clear: what the instrument has sent and not been read is thrown away. */
ViStatus viClear(ViSession vi)
{
	struct object *o = get(vi, INSTR);
	if (!o)
		return VI_ERROR_INV_OBJECT;
	while (recv(o->fd, o->buf, sizeof o->buf, MSG_DONTWAIT) > 0)
		;
	o->pos = o->len = 0;
	o->state = TOP;
	return VI_SUCCESS;
}

ViStatus viWrite(ViSession vi, const unsigned char *buf, uint32_t count, uint32_t *retCount)
{
	struct object *o = get(vi, INSTR);
	*retCount = 0;
	if (!o)
		return VI_ERROR_INV_OBJECT;
	while (*retCount < count) {
		struct pollfd p = { o->fd, POLLOUT, 0 };
		ssize_t n;
		if (poll(&p, 1, (int)o->timeout) == 0)
			return VI_ERROR_TMO;
		if ((n = send(o->fd, buf + *retCount, count - *retCount, MSG_NOSIGNAL)) <= 0)
			return VI_ERROR_IO;
		*retCount += (uint32_t)n;
	}
	if (o->send_end && send(o->fd, "\n", 1, MSG_NOSIGNAL) != 1)
		return VI_ERROR_IO;
	return VI_SUCCESS;
}

/* Follows the reply stream byte by byte; true at the newline that ends a reply. */
static int at_end(struct object *o, unsigned char c)
{
	switch (o->state) {
	case QUOTE:
		if (c == (unsigned char)o->quote || c == '\n')
			o->state = TOP;
		return c == '\n';
	case HASH:
		if (c >= '1' && c <= '9') {
			o->digits = c - '0';
			o->remain = 0;
			o->state = DIGITS;
			return 0;
		}
		o->state = TOP;
		return at_end(o, c);
	case DIGITS:
		o->remain = o->remain * 10 + (c - '0');
		if (--o->digits == 0)
			o->state = o->remain > 0 ? BLOCK : TOP;
		return 0;
	case BLOCK:
		if (--o->remain == 0)
			o->state = TOP;
		return 0;
	default:
		if (c == '"' || c == '\'') {
			o->quote = (char)c;
			o->state = QUOTE;
		} else if (c == '#')
			o->state = HASH;
		return c == '\n';
	}
}

ViStatus viRead(ViSession vi, unsigned char *buf, uint32_t count, uint32_t *retCount)
{
	struct object *o = get(vi, INSTR);
	*retCount = 0;
	if (!o)
		return VI_ERROR_INV_OBJECT;
	while (*retCount < count) {
		if (o->pos == o->len) {
			struct pollfd p = { o->fd, POLLIN, 0 };
			ssize_t n;
			if (poll(&p, 1, (int)o->timeout) == 0)
				return VI_ERROR_TMO;
			if ((n = recv(o->fd, o->buf, sizeof o->buf, 0)) <= 0)
				return n == 0 ? VI_ERROR_CONN_LOST : VI_ERROR_IO;
			o->pos = 0;
			o->len = (size_t)n;
		}
		buf[(*retCount)++] = o->buf[o->pos];
		if (at_end(o, o->buf[o->pos++]))
			return VI_SUCCESS;
	}
	return VI_SUCCESS_MAX_CNT;
}

ViStatus viGetAttribute(ViSession vi, uint32_t attribute, uint32_t *state)
{
	struct object *o = get(vi, INSTR);
	if (!o)
		return VI_ERROR_INV_OBJECT;
	if (attribute == VI_ATTR_SEND_END_EN)
		*state = o->send_end;
	else if (attribute == VI_ATTR_TMO_VALUE)
		*state = o->timeout;
	else
		return VI_ERROR_NSUP_ATTR;
	return VI_SUCCESS;
}

ViStatus viSetAttribute(ViSession vi, uint32_t attribute, uint32_t state)
{
	struct object *o = get(vi, INSTR);
	if (!o)
		return VI_ERROR_INV_OBJECT;
	if (attribute == VI_ATTR_SEND_END_EN)
		o->send_end = state != 0;
	else if (attribute == VI_ATTR_TMO_VALUE)
		o->timeout = state;
	else
		return VI_ERROR_NSUP_ATTR;
	return VI_SUCCESS;
}

/* GPIB remote enable: a TCP link has no REN line, so the mode is only kept. */
ViStatus viGpibControlREN(ViSession vi, uint32_t mode)
{
	struct object *o = get(vi, INSTR);
	if (!o)
		return VI_ERROR_INV_OBJECT;
	o->ren = mode;
	return VI_SUCCESS;
}

ViStatus viStatusDesc(ViSession vi, ViStatus status, char *desc)
{
	static const struct { ViStatus status; const char *text; } texts[] = {
		{ VI_SUCCESS, "VI_SUCCESS: Operation completed successfully." },
		{ VI_SUCCESS_MAX_CNT, "VI_SUCCESS_MAX_CNT: The number of bytes read is equal to the input count." },
		{ VI_ERROR_SYSTEM_ERROR, "VI_ERROR_SYSTEM_ERROR: Unknown system error." },
		{ VI_ERROR_INV_OBJECT, "VI_ERROR_INV_OBJECT: The given session or object reference is invalid." },
		{ VI_ERROR_RSRC_NFOUND, "VI_ERROR_RSRC_NFOUND: Insufficient location information or the requested device or resource is not present in the system." },
		{ VI_ERROR_TMO, "VI_ERROR_TMO: Timeout expired before operation completed." },
		{ VI_ERROR_NSUP_ATTR, "VI_ERROR_NSUP_ATTR: The specified attribute is not defined or supported by the referenced session." },
		{ VI_ERROR_ALLOC, "VI_ERROR_ALLOC: Insufficient system resources to perform necessary memory allocation." },
		{ VI_ERROR_IO, "VI_ERROR_IO: Could not perform operation because of I/O error." },
		{ VI_ERROR_CONN_LOST, "VI_ERROR_CONN_LOST: The connection for the given session has been lost." },
	};
	for (size_t i = 0; i < sizeof texts / sizeof texts[0]; i++)
		if (texts[i].status == status) {
			snprintf(desc, 256, "%s", texts[i].text);
			return VI_SUCCESS;
		}
	snprintf(desc, 256, "Unknown status code 0x%08X.", (unsigned)status);
	return VI_WARN_UNKNOWN_STATUS;
}

/* VISA expression matching, case-insensitive: '?' any char, [..] class, '\' escape;
 * '*' / '+' after an atom repeat it zero / one or more times. */
static const char *atom_end(const char *p)
{
	if (*p == '\\' && p[1])
		return p + 2;
	if (*p == '[' && strchr(p, ']'))
		return strchr(p, ']') + 1;
	return p + 1;
}

static int atom_match(const char *p, char c)
{
	int hit = 0, negate;
	if (*p == '?')
		return 1;
	if (*p == '\\')
		return tolower((unsigned char)p[1]) == tolower((unsigned char)c);
	if (*p != '[' || !strchr(p, ']'))
		return tolower((unsigned char)*p) == tolower((unsigned char)c);
	negate = p[1] == '^';
	for (p += 1 + negate; *p != ']'; p++)
		if (p[1] == '-' && p[2] != ']') {
			hit |= tolower((unsigned char)c) >= tolower((unsigned char)p[0]) && tolower((unsigned char)c) <= tolower((unsigned char)p[2]);
			p += 2;
		} else
			hit |= tolower((unsigned char)*p) == tolower((unsigned char)c);
	return hit != negate;
}

static int match(const char *p, const char *end, const char *s)
{
	const char *e;
	if (p == end)
		return *s == 0;
	e = atom_end(p);
	if (e < end && (*e == '*' || *e == '+')) {
		if (*e == '+' && !(*s && atom_match(p, *s++)))
			return 0;
		for (;; s++) {
			if (match(e + 1, end, s))
				return 1;
			if (!*s || !atom_match(p, *s))
				return 0;
		}
	}
	return *s && atom_match(p, *s) && match(e, end, s + 1);
}

static int matches(const char *expr, const char *name)
{
	for (const char *alt = expr;; alt++) {
		const char *bar = strchr(alt, '|');
		const char *end = bar ? bar : alt + strlen(alt);
		if (match(alt, end, name))
			return 1;
		if (!bar)
			return 0;
		alt = bar;
	}
}

ViStatus viFindRsrc(ViSession rm, const char *expr, ViSession *list, uint32_t *retCount, char *desc)
{
	char names[64][256], hosts[64][256], ports[64][16];
	int n = configured(names, hosts, ports, 64);
	struct object *o;
	*list = 0;
	*retCount = 0;
	if (!get(rm, RM))
		return VI_ERROR_INV_OBJECT;
	if (!(*list = new_object(FIND, rm)))
		return VI_ERROR_ALLOC;
	o = &objects[*list - 1];
	o->names = calloc(n > 0 ? n : 1, sizeof *o->names);
	for (int i = 0; i < n; i++)
		if (matches(expr, names[i]))
			o->names[o->count++] = strdup(names[i]);
	if (o->count == 0) {
		viClose(*list);
		*list = 0;
		return VI_ERROR_RSRC_NFOUND;
	}
	*retCount = (uint32_t)o->count;
	snprintf(desc, 256, "%s", o->names[0]);
	o->next = 1;
	return VI_SUCCESS;
}

ViStatus viFindNext(ViSession list, char *desc)
{
	struct object *o = get(list, FIND);
	if (!o)
		return VI_ERROR_INV_OBJECT;
	if (o->next >= o->count)
		return VI_ERROR_RSRC_NFOUND;
	snprintf(desc, 256, "%s", o->names[o->next++]);
	return VI_SUCCESS;
}
