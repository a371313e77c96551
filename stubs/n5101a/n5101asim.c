/*
 * Stand-in for the N5101A PCI card and its Windows driver (kernel32, setupapi and the C runtime
 * calls of the Pci plug-in's Module), mapped only for Agilent.BasebandStudio.N5101A.Pci by its .dll.config.
 *
 * N5101A_SIM_CARDS cards (default 1) are found by SetupDi as \\.\N5101A-SIM<n>. Each card has
 * U1 registers, a U2 register RAM (16-bit address, 48-bit value) that streams land in at the
 * address held in 0x8300, U2 configuration (needs the sync word 0xAA995566), a 4 MiB flash kept
 * in $N5101A_SIM_DIR/card<n>.flash (default ~/.n5101asim, else /tmp/n5101asim) that starts erased,
 * so it holds no bar code, and application signal waits. The fixtures the self-tests ask for are
 * fitted: a loopback fixture on each card's LVDS port, and an AuxIO cable between cards 2k and
 * 2k+1; in loop mode (2) a port reads back its own outputs and sends out what comes in. An N5102A
 * sits on the serial link and digital bus of cards 2k+1 ("2,0", "4,0", ...; ssio.c).
 * Win32 errors go out in errno, driver errors as 0xE0000000|N5101AError in OVERLAPPED.Internal.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <limits.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>
#include "n5101asim.h"

typedef struct { uintptr_t Internal, InternalHigh; uint32_t Offset, OffsetHigh; void *hEvent; } OVERLAPPED;
typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GUID;
typedef struct { uint32_t cbSize; GUID ClassGuid; uint32_t DevInst; uintptr_t Reserved; } SP_DEVINFO_DATA;
typedef struct { uint32_t cbSize; GUID InterfaceClassGuid; uint32_t Flags; uintptr_t Reserved; } SP_DEVICE_INTERFACE_DATA;
typedef struct { uint32_t cbSize; char DevicePath[1]; } SP_DEVICE_INTERFACE_DETAIL_DATA_A;

/* {6C3E2A50-8B1D-4F27-9E0A-5101A0000001}, the interface class of the Pci plug-in's Mercury.Interface.Guid */
static const GUID card_guid = { 0x6C3E2A50, 0x8B1D, 0x4F27, { 0x9E, 0x0A, 0x51, 0x01, 0xA0, 0x00, 0x00, 0x01 } };

#define MAX_CARDS 16
#define FLASH_SIZE (4u << 20)
#define U2_MASK 0xFFFFFFFFFFFFull
#define START_ADR 0x8300
/* The I/O ports of a U2 test design: mode register, outputs at +0x20, inputs at +0x28. */
#define LVDS_PORT 0x7730
#define AUXIO_PORT 0x7760
#define PORT_OUTPUTS 0x20
#define PORT_INPUTS 0x28
#define PORT_LOOP 2
/* The digital bus to the N5102A in the N5102A system design: what the card sends, what comes back. */
#define DIGBUS_OUT 0x7C
#define DIGBUS_IN 0x19

#define STATUS_SUCCESS 0u
#define STATUS_PENDING 0x103u
#define STATUS_CANCELLED 0xC0000120u
#define STATUS_INVALID_PARAMETER 0xC000000Du
#define STATUS_INVALID_DEVICE_REQUEST 0xC0000010u
#define CARD_ERROR(e) (0xE0000000u | (e))
enum { NOT_QWORD_ALIGNED = 4, INIT_DEASSERTED = 6 };

enum { IOCTL_CONFIGURE_U2 = 0x222001, IOCTL_READ_FLASH = 0x222006, IOCTL_WRITE_FLASH = 0x222008,
	IOCTL_GET_FLASH_PROGRESS = 0x22200C, IOCTL_READ_U1 = 0x222010, IOCTL_WRITE_U1 = 0x222014,
	IOCTL_WAIT_FOR_APP_SIGNAL = 0x222018, IOCTL_READ_U2 = 0x222024, IOCTL_WRITE_U2 = 0x222028 };

enum { REAR_PANEL_LED, CONTROL_PLANE_LED, FROM_U2_0, FROM_U2_3 = FROM_U2_0 + 3, TO_U2_0, TO_U2_3 = TO_U2_0 + 3,
	FAILSAFE, TEST_REGISTER, LOCAL_TEMPERATURE, REMOTE_TEMPERATURE, U1_REGISTERS };

struct card {
	unsigned long long u2[65536];
	uint32_t u1[U1_REGISTERS];
	int configured;
	int edge[4];
	unsigned char *flash;
	int flash_fd;
	uint32_t flash_written, flash_to_write;
};

struct handle { int card; };

enum { OP_READ_STREAM, OP_WAIT_SIGNAL };
struct op { OVERLAPPED *ov; struct handle *h; int kind, signal; struct op *next; };

static struct card *cards[MAX_CARDS];
static struct op *pending;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t changed = PTHREAD_COND_INITIALIZER;

static int card_count(void)
{
	const char *s = getenv("N5101A_SIM_CARDS");
	int n = s ? atoi(s) : 1;
	return n < 0 ? 0 : n > MAX_CARDS ? MAX_CARDS : n;
}

/* The flash file is made erased (0xFF) when it does not exist yet. */
static struct card *get_card(int n)
{
	char dir[512], path[600];
	const char *env = getenv("N5101A_SIM_DIR"), *home = getenv("HOME");
	struct card *c;

	if (cards[n])
		return cards[n];
	if (env && *env)
		snprintf(dir, sizeof dir, "%s", env);
	else if (home && *home)
		snprintf(dir, sizeof dir, "%s/.n5101asim", home);
	else
		snprintf(dir, sizeof dir, "/tmp/n5101asim");
	mkdir(dir, 0777);
	snprintf(path, sizeof path, "%s/card%d.flash", dir, n);

	c = calloc(1, sizeof *c);
	c->flash = malloc(FLASH_SIZE);
	memset(c->flash, 0xFF, FLASH_SIZE);
	c->flash_fd = open(path, O_RDWR | O_CREAT, 0666);
	if (c->flash_fd >= 0 && pread(c->flash_fd, c->flash, FLASH_SIZE, 0) != (ssize_t)FLASH_SIZE) {
		memset(c->flash, 0xFF, FLASH_SIZE);
		if (pwrite(c->flash_fd, c->flash, FLASH_SIZE, 0) != (ssize_t)FLASH_SIZE)
			perror("n5101asim: flash file");
	}
	cards[n] = c;
	return c;
}

unsigned long long sim_u2_get(int card, unsigned addr) { return cards[card]->u2[addr & 0xFFFF]; }
void sim_u2_set(int card, unsigned addr, unsigned long long value) { cards[card]->u2[addr & 0xFFFF] = value & U2_MASK; }
int sim_u2_configured(int card) { return cards[card]->configured; }

static void complete(OVERLAPPED *ov, uint32_t status, uint32_t bytes)
{
	ov->InternalHigh = bytes;
	ov->Internal = status;
	pthread_cond_broadcast(&changed);
}

/* Ends the pending operations that match; a signal wait consumes the latched edge. */
static void finish_pending(struct handle *h, int card, int signal, uint32_t status)
{
	struct op **p = &pending, *o;

	while ((o = *p) != NULL) {
		int match = h ? o->h == h : (o->kind == OP_WAIT_SIGNAL && o->h->card == card && o->signal == signal);
		if (match) {
			*p = o->next;
			if (!h)
				cards[card]->edge[signal] = 0;
			complete(o->ov, status, 0);
			free(o);
		} else
			p = &o->next;
	}
}

void sim_app_signal_from_u2(int card, int which, int level)
{
	struct card *c = cards[card];

	if (level && !c->u1[FROM_U2_0 + which])
		c->edge[which] = 1;
	c->u1[FROM_U2_0 + which] = level != 0;
	if (c->edge[which])
		finish_pending(NULL, card, which, STATUS_SUCCESS);
}

static void u2_store(int card, unsigned addr, unsigned long long value)
{
	addr &= 0xFFFF;
	if (SSIO_OFFSET(addr) >= 0) {
		ssio_u2_write(card, SSIO_OFFSET(addr), value);
		return;
	}
	sim_u2_set(card, addr, value);
	comserver_u2_write(card, addr, value & U2_MASK);
}

static unsigned long long port_in(int card, unsigned port, int depth);

/* The lines a card drives out of a port: its outputs register, or in loop mode the lines that come
 * in. A card whose U2 holds no design drives nothing; so does a loop with no driver in it. */
static unsigned long long port_out(int card, unsigned port, int depth)
{
	struct card *c = card < MAX_CARDS ? cards[card] : NULL;

	if (c == NULL || !c->configured || depth > 2)
		return 0;
	return c->u2[port] == PORT_LOOP ? port_in(card, port, depth + 1) : c->u2[port + PORT_OUTPUTS];
}

/* What reaches a port's connector: the loopback fixture on LVDS, the paired card's port on AuxIO. */
static unsigned long long port_in(int card, unsigned port, int depth)
{
	return port_out(port == LVDS_PORT ? card : card ^ 1, port, depth);
}

static unsigned long long u2_load(int card, unsigned addr)
{
	addr &= 0xFFFF;
	if (SSIO_OFFSET(addr) >= 0)
		return ssio_u2_read(card, SSIO_OFFSET(addr)) & U2_MASK;
	if (addr == DIGBUS_IN && cards[card]->configured)
		return ssio_digbus_loopback(card, cards[card]->u2[DIGBUS_OUT]) & U2_MASK;
	if ((addr == LVDS_PORT + PORT_INPUTS || addr == AUXIO_PORT + PORT_INPUTS) && cards[card]->configured) {
		unsigned port = addr - PORT_INPUTS;
		return (cards[card]->u2[port] == PORT_LOOP ? cards[card]->u2[port + PORT_OUTPUTS] : port_in(card, port, 0)) & U2_MASK;
	}
	return comserver_u2_read(card, addr, sim_u2_get(card, addr)) & U2_MASK;
}

/* Temperatures in 1/1024 degree C from the host's thermal zone; none is an error. */
static int temperature(int zone, uint32_t *value)
{
	char path[64];
	long milli;
	FILE *f;

	snprintf(path, sizeof path, "/sys/class/thermal/thermal_zone%d/temp", zone);
	if ((f = fopen(path, "r")) == NULL)
		return 0;
	if (fscanf(f, "%ld", &milli) != 1)
		milli = LONG_MIN;
	fclose(f);
	if (milli == LONG_MIN)
		return 0;
	*value = (uint32_t)(int32_t)(milli * 1024 / 1000);
	return 1;
}

/* Runs one request; returns STATUS_PENDING when it was queued. */
static uint32_t ioctl_request(struct handle *h, uint32_t code, void *in, uint32_t insz, void *out, uint32_t outsz,
	uint32_t *bytes, OVERLAPPED *ov)
{
	struct card *c = cards[h->card];
	uint32_t *w = in;

	*bytes = 0;
	switch (code) {
	case IOCTL_READ_U1:
		if (insz < 8 || outsz < 4 || w[1] >= U1_REGISTERS)
			return STATUS_INVALID_PARAMETER;
		if (w[1] == LOCAL_TEMPERATURE || w[1] == REMOTE_TEMPERATURE) {
			if (!temperature(w[1] == LOCAL_TEMPERATURE ? 0 : 1, out))
				return STATUS_INVALID_DEVICE_REQUEST;
		} else
			*(uint32_t *)out = c->u1[w[1]];
		*bytes = 4;
		return STATUS_SUCCESS;
	case IOCTL_WRITE_U1:
		if (insz < 12 || !(w[1] <= CONTROL_PLANE_LED || (w[1] >= TO_U2_0 && w[1] <= TO_U2_3) || w[1] == TEST_REGISTER))
			return STATUS_INVALID_PARAMETER;
		c->u1[w[1]] = w[1] == TEST_REGISTER ? w[2] : w[2] != 0;
		return STATUS_SUCCESS;
	case IOCTL_READ_U2: {
		unsigned long long value;
		if (insz < 6 || outsz < 16 || w[0] != 8)
			return STATUS_INVALID_PARAMETER;
		value = u2_load(h->card, *(uint16_t *)(w + 1));
		*(uint32_t *)out = 0;
		memcpy((char *)out + 8, &value, 8);
		*bytes = 16;
		return STATUS_SUCCESS;
	}
	case IOCTL_WRITE_U2: {
		unsigned long long value;
		if (insz < 16 || outsz < 4 || w[0] != 9)
			return STATUS_INVALID_PARAMETER;
		memcpy(&value, (char *)in + 8, 8);
		u2_store(h->card, *(uint16_t *)(w + 1), value);
		*(uint32_t *)out = 0;
		*bytes = 4;
		return STATUS_SUCCESS;
	}
	case IOCTL_CONFIGURE_U2: {
		/* The image travels in the out buffer. Configuring starts by resetting U2. */
		static const unsigned char sync[4] = { 0xAA, 0x99, 0x55, 0x66 };
		int found = 0;
		if (outsz % 8 != 0)
			return CARD_ERROR(NOT_QWORD_ALIGNED);
		memset(c->u2, 0, sizeof c->u2);
		c->configured = 0;
		comserver_reset(h->card);
		for (uint32_t i = 0; !found && i + 4 <= outsz; i++)
			found = memcmp((char *)out + i, sync, 4) == 0;
		if (!found)
			return CARD_ERROR(INIT_DEASSERTED);
		c->configured = 1;
		return STATUS_SUCCESS;
	}
	case IOCTL_READ_FLASH:
		if (insz < 12 || w[1] > FLASH_SIZE || w[2] > FLASH_SIZE - w[1] || outsz < w[2])
			return STATUS_INVALID_PARAMETER;
		memcpy(out, c->flash + w[1], w[2]);
		*bytes = w[2];
		return STATUS_SUCCESS;
	case IOCTL_WRITE_FLASH:
		if (insz < 12 || w[1] > FLASH_SIZE || w[2] > FLASH_SIZE - w[1] || insz - 12 < w[2])
			return STATUS_INVALID_PARAMETER;
		c->flash_to_write = w[2];
		c->flash_written = 0;
		memcpy(c->flash + w[1], (char *)in + 12, w[2]);
		if (c->flash_fd < 0 || pwrite(c->flash_fd, c->flash + w[1], w[2], w[1]) != (ssize_t)w[2])
			return STATUS_INVALID_DEVICE_REQUEST;
		c->flash_written = w[2];
		return STATUS_SUCCESS;
	case IOCTL_GET_FLASH_PROGRESS:
		if (outsz < 8)
			return STATUS_INVALID_PARAMETER;
		((uint32_t *)out)[0] = c->flash_written;
		((uint32_t *)out)[1] = c->flash_to_write;
		*bytes = 8;
		return STATUS_SUCCESS;
	case IOCTL_WAIT_FOR_APP_SIGNAL: {
		struct op *o;
		if (insz < 8 || w[1] > 3)
			return STATUS_INVALID_PARAMETER;
		if (c->edge[w[1]]) {
			c->edge[w[1]] = 0;
			return STATUS_SUCCESS;
		}
		o = calloc(1, sizeof *o);
		o->ov = ov; o->h = h; o->kind = OP_WAIT_SIGNAL; o->signal = (int)w[1];
		o->next = pending;
		pending = o;
		return STATUS_PENDING;
	}
	}
	return STATUS_INVALID_DEVICE_REQUEST;
}

static int win32_error(uint32_t status)
{
	switch (status) {
	case STATUS_PENDING: return 997;
	case STATUS_CANCELLED: return 995;
	case STATUS_INVALID_PARAMETER: return 87;
	case STATUS_INVALID_DEVICE_REQUEST: return 1;
	}
	return 317;
}

/* Completes the overlapped request the way the Win32 call reports it. */
static int report(OVERLAPPED *ov, uint32_t status, uint32_t bytes, uint32_t *bytes_out)
{
	if (bytes_out)
		*bytes_out = bytes;
	if (status == STATUS_PENDING) {
		ov->Internal = STATUS_PENDING;
		ov->InternalHigh = 0;
	} else
		complete(ov, status, bytes);
	pthread_mutex_unlock(&lock);
	if (status == STATUS_SUCCESS)
		return 1;
	errno = win32_error(status);
	return 0;
}

static int bad_handle(void *h)
{
	if (h == NULL || h == (void *)-1) {
		errno = 6;
		return 1;
	}
	return 0;
}

void *CreateFileA(const char *name, uint32_t access, uint32_t share, void *security, uint32_t disposition,
	uint32_t flags, void *template_file)
{
	int n;
	char end;
	struct handle *h;

	if (sscanf(name, "\\\\.\\N5101A-SIM%d%c", &n, &end) != 1 || n < 0 || n >= card_count()) {
		errno = 2;
		return (void *)-1;
	}
	pthread_mutex_lock(&lock);
	get_card(n);
	pthread_mutex_unlock(&lock);
	h = malloc(sizeof *h);
	h->card = n;
	return h;
}

int CancelIo(void *file)
{
	if (bad_handle(file))
		return 0;
	pthread_mutex_lock(&lock);
	finish_pending(file, 0, 0, STATUS_CANCELLED);
	pthread_mutex_unlock(&lock);
	return 1;
}

int CloseHandle(void *object)
{
	if (bad_handle(object))
		return 0;
	CancelIo(object);
	free(object);
	return 1;
}

int DeviceIoControl(void *device, uint32_t code, void *in, uint32_t insz, void *out, uint32_t outsz,
	uint32_t *bytes_returned, OVERLAPPED *ov)
{
	uint32_t bytes, status;

	if (bad_handle(device))
		return 0;
	pthread_mutex_lock(&lock);
	status = ioctl_request(device, code, in, insz, out, outsz, &bytes, ov);
	return report(ov, status, bytes, bytes_returned);
}

/* Stream to U2: qwords land at the address in START_ADR, one every 4 addresses. */
int WriteFile(void *file, const void *buffer, uint32_t count, uint32_t *written, OVERLAPPED *ov)
{
	struct handle *h = file;
	uint32_t status = STATUS_SUCCESS;

	if (bad_handle(file))
		return 0;
	pthread_mutex_lock(&lock);
	if (!ssio_u2_stream(h->card, buffer, count)) {
		if (count % 8 != 0)
			status = CARD_ERROR(NOT_QWORD_ALIGNED);
		else {
			unsigned addr = (unsigned)sim_u2_get(h->card, START_ADR);
			for (uint32_t i = 0; i < count / 8; i++) {
				unsigned long long value;
				memcpy(&value, (const char *)buffer + 8 * i, 8);
				u2_store(h->card, addr + 4 * i, value);
			}
		}
	}
	return report(ov, status, status == STATUS_SUCCESS ? count : 0, written);
}

/* Stream from U2: no U2 design produces data, so the read stays pending until cancelled. */
int ReadFile(void *file, void *buffer, uint32_t count, uint32_t *read, OVERLAPPED *ov)
{
	struct op *o;

	if (bad_handle(file))
		return 0;
	pthread_mutex_lock(&lock);
	o = calloc(1, sizeof *o);
	o->ov = ov; o->h = file; o->kind = OP_READ_STREAM;
	o->next = pending;
	pending = o;
	return report(ov, STATUS_PENDING, 0, read);
}

int GetOverlappedResult(void *file, OVERLAPPED *ov, uint32_t *bytes, int wait)
{
	uint32_t status;

	if (bad_handle(file))
		return 0;
	pthread_mutex_lock(&lock);
	while (ov->Internal == STATUS_PENDING && wait)
		pthread_cond_wait(&changed, &lock);
	status = (uint32_t)ov->Internal;
	if (bytes)
		*bytes = (uint32_t)ov->InternalHigh;
	pthread_mutex_unlock(&lock);
	if (status == STATUS_SUCCESS)
		return 1;
	errno = status == STATUS_PENDING ? 996 : win32_error(status);
	return 0;
}

/* SetupDi: one interface per card, for the card's interface class only. */
struct devinfo_set { int count; };

void *SetupDiGetClassDevsA(const GUID *class_guid, const char *enumerator, void *parent, uint32_t flags)
{
	struct devinfo_set *set = malloc(sizeof *set);

	set->count = class_guid && (flags & 0x10) && memcmp(class_guid, &card_guid, sizeof card_guid) == 0 ? card_count() : 0;
	return set;
}

int SetupDiDestroyDeviceInfoList(void *set)
{
	free(set);
	return 1;
}

int SetupDiEnumDeviceInterfaces(void *set, SP_DEVINFO_DATA *info, const GUID *guid, uint32_t index,
	SP_DEVICE_INTERFACE_DATA *data)
{
	if (data == NULL || data->cbSize != sizeof *data) {
		errno = 87;
		return 0;
	}
	if ((int)index >= ((struct devinfo_set *)set)->count) {
		errno = 259;
		return 0;
	}
	data->InterfaceClassGuid = card_guid;
	data->Flags = 1;
	data->Reserved = index + 1;
	return 1;
}

int SetupDiGetDeviceInterfaceDetailA(void *set, SP_DEVICE_INTERFACE_DATA *data, SP_DEVICE_INTERFACE_DETAIL_DATA_A *detail,
	uint32_t size, uint32_t *required, SP_DEVINFO_DATA *info)
{
	char path[32];
	uint32_t need;

	snprintf(path, sizeof path, "\\\\.\\N5101A-SIM%d", (int)data->Reserved - 1);
	need = 4 + (uint32_t)strlen(path) + 1;
	if (required)
		*required = need;
	if (detail == NULL || size < need) {
		errno = 122;
		return 0;
	}
	if ((detail->cbSize != 5 && detail->cbSize != 8) || (info && info->cbSize != sizeof *info)) {
		errno = 1784;
		return 0;
	}
	strcpy(detail->DevicePath, path);
	if (info) {
		info->ClassGuid = card_guid;
		info->DevInst = (uint32_t)data->Reserved;
		info->Reserved = data->Reserved;
	}
	return 1;
}

/* Card n sits on PCI bus n + 1, device 0, function 0. */
int SetupDiGetDeviceRegistryPropertyA(void *set, SP_DEVINFO_DATA *info, uint32_t property, uint32_t *type,
	unsigned char *buffer, uint32_t size, uint32_t *required)
{
	char text[64];
	uint32_t value, need, bus = (uint32_t)info->Reserved;
	const void *src = &value;

	switch (property) {
	case 0x15: value = bus; need = 4; break;
	case 0x1C: value = 0; need = 4; break;
	case 0x0D:
		snprintf(text, sizeof text, "PCI bus %u, device 0, function 0", bus);
		src = text;
		need = (uint32_t)strlen(text) + 1;
		break;
	default:
		errno = 13;
		return 0;
	}
	if (type)
		*type = property == 0x0D ? 1 : 4;
	if (required)
		*required = need;
	if (buffer == NULL || size < need) {
		errno = 122;
		return 0;
	}
	memcpy(buffer, src, need);
	return 1;
}

/* The C runtime calls of Module (dllmap msvcrt). */
void *_aligned_malloc(unsigned int size, unsigned int alignment)
{
	void *p = NULL;
	return posix_memalign(&p, alignment < sizeof(void *) ? sizeof(void *) : alignment, size ? size : 1) == 0 ? p : NULL;
}

void _aligned_free(void *p) { free(p); }
void *sim_malloc(unsigned int size) { return malloc(size ? size : 1); }
void sim_free(void *p) { free(p); }
