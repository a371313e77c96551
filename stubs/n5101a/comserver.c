/*
 * Stand-in for the comServer that runs on the MicroBlaze inside the card's U2 image, answering
 * the packets of the fading program's etherCommunications: the request is written at REQ_ADDR (register by
 * register, or streamed after START_ADR), writing 2 then 0 to CTRL_REG processes it, and the
 * reply goes to RSP_ADDR. A packet is {length word (high half = one's complement of the low
 * half), type, payload, XOR checksum (the XOR of the whole packet is 0), sequence number}; the
 * reply type word carries a status in its high half and the request's sequence number.
 * A packet that fails its length or checksum check gets no reply. The comServer only runs
 * while U2 holds a configured image; configuring U2 resets it.
 *
 * Hooks for the fader engine: mem_write/mem_read (the MicroBlaze's 32-bit memory, registers at
 * 0xFFF1xxxx, DPRAM 0xFFF14000-0xFFF17FFF), user_request (REQ_USER + n), comserver_u2_write/
 * comserver_u2_read (every U2 register access outside the SSIO link).
 *
 * What the fader application on the MicroBlaze does besides (the fading program's N5101AFadingSimulationTranslator,
 * DynamicFadingController, SimonConsole): in real-time mode 4 it plays the dynamic fading queue
 * (QUE_STATUS 0x6100 underflow flag, QUE_MAX_SIZE 0x6104, write index 0x6108, read index 0x610C,
 * rows from QUE_DATA 0x6110); a row is as many words as memory word 0xFFF15000 says, and lasts the
 * dwell time in its last word (10 us ticks), so the read index advances with time, and running out
 * of rows after the first one sets the underflow flag. Its console echoes what is typed into the
 * TODEVICE register 0x7FFA back through FROMDEVICE 0x7FF8.
 */
#include <stdint.h>
#include <stdlib.h>
#include <time.h>
#include "n5101asim.h"

#define REQ_ADDR 0x4000
#define RSP_ADDR 0x6000
#define CTRL_REG 0x8304
#define MAXMESSAGELEN 2000
#define COMSERVER_VERSION 0x00010000u
enum { REQ_VERS = 0, REQ_WRITE_MEM = 1, REQ_READ_MEM = 2, REQ_TXFR = 3, REQ_USER = 256 };
enum { STATUS_OK = 0, STATUS_BAD_REQUEST = 1 };
enum { RTMODE_DYN_FADING = 4, RTMODE_ISSETTLED = 7 };
enum { QUE_STATUS = 0x6100, QUE_MAX_SIZE = 0x6104, QUE_WR_INDEX = 0x6108, QUE_RD_INDEX = 0x610C, QUE_DATA = 0x6110, QUE_ROWS = 64 };
#define DYN_ROW_WORDS 0xFFF15000u
#define CONSOLE_FROMDEVICE 0x7FF8
#define CONSOLE_TODEVICE 0x7FFA

struct page { uint32_t base; uint32_t words[1024]; struct page *next; };

static struct server {
	unsigned long long ctrl;
	struct page *memory;
	uint32_t rt_mode;
	double last, played;	/* queue clock: time of the last update, time spent in the current row */
	int playing;
} servers[16];

static uint32_t *word_at(int card, uint32_t addr, int create)
{
	struct page *p;

	for (p = servers[card].memory; p; p = p->next)
		if (p->base == (addr & ~0xFFFu))
			return &p->words[(addr & 0xFFF) / 4];
	if (!create)
		return NULL;
	p = calloc(1, sizeof *p);
	p->base = addr & ~0xFFFu;
	p->next = servers[card].memory;
	servers[card].memory = p;
	return &p->words[(addr & 0xFFF) / 4];
}

static void mem_write(int card, uint32_t addr, uint32_t value)
{
	*word_at(card, addr, 1) = value;
}

static uint32_t mem_read(int card, uint32_t addr)
{
	uint32_t *w = word_at(card, addr, 0);
	return w ? *w : 0;
}

static double now(void)
{
	struct timespec t;

	clock_gettime(CLOCK_MONOTONIC, &t);
	return t.tv_sec + t.tv_nsec / 1e9;
}

/* User request 0 sets the real-time mode (0-6); mode 7 asks whether it has settled, which it has
 * at once. Returns the status and fills reply/count. */
static uint32_t user_request(int card, uint32_t number, const uint32_t *payload, uint32_t n, uint32_t *reply, uint32_t *count)
{
	if (number != 0 || n < 1 || payload[0] > RTMODE_ISSETTLED)
		return STATUS_BAD_REQUEST;
	if (payload[0] == RTMODE_ISSETTLED)
		reply[(*count)++] = 1;
	else {
		servers[card].rt_mode = payload[0];
		servers[card].played = 0;
		servers[card].last = now();
		servers[card].playing = 0;
	}
	return STATUS_OK;
}

static void process(int card)
{
	static uint32_t req[MAXMESSAGELEN + 4], reply[MAXMESSAGELEN];
	uint32_t length = (uint32_t)sim_u2_get(card, REQ_ADDR), n = length & 0xFFFF, check = 0, count = 0, status = STATUS_OK;
	uint32_t type, seq, i, *payload = req + 2;

	if ((length >> 16) != (~n & 0xFFFF) || n > MAXMESSAGELEN)
		return;
	for (i = 0; i < n + 4; i++)
		check ^= req[i] = (uint32_t)sim_u2_get(card, REQ_ADDR + 4 * i);
	if (check != 0)
		return;
	type = req[1] & 0xFFFF;
	seq = req[n + 3];

	switch (type) {
	case REQ_VERS:
		reply[count++] = COMSERVER_VERSION;
		reply[count++] = n;
		if (n > 0)
			reply[count++] = ~payload[0];
		break;
	case REQ_WRITE_MEM:
		if (n < 1)
			status = STATUS_BAD_REQUEST;
		for (i = 1; i < n; i++)
			mem_write(card, payload[0] + 4 * (i - 1), payload[i]);
		break;
	case REQ_READ_MEM:
		if (n < 2 || payload[1] > MAXMESSAGELEN)
			status = STATUS_BAD_REQUEST;
		else
			for (i = 0; i < payload[1]; i++)
				reply[count++] = mem_read(card, payload[0] + 4 * i);
		break;
	case REQ_TXFR:
		if (n < 1)
			status = STATUS_BAD_REQUEST;
		break;
	default:
		status = type >= REQ_USER ? user_request(card, type - REQ_USER, payload, n, reply, &count) : STATUS_BAD_REQUEST;
	}

	check = 0;
	for (i = 0; i < count + 4; i++) {
		uint32_t w = i == 0 ? (count & 0xFFFF) | (~count << 16)
			: i == 1 ? (status << 16) | type
			: i < count + 2 ? reply[i - 2]
			: i == count + 2 ? check ^ seq : seq;
		check ^= w;
		sim_u2_set(card, RSP_ADDR + 4 * i, w);
	}
}

/* Plays the dynamic fading queue up to now. */
static void play_queue(int card)
{
	struct server *s = &servers[card];
	double t = now(), left = t - s->last;
	uint32_t words = mem_read(card, DYN_ROW_WORDS);
	unsigned rd = (unsigned)sim_u2_get(card, QUE_RD_INDEX), wr = (unsigned)sim_u2_get(card, QUE_WR_INDEX);

	s->last = t;
	if (s->rt_mode != RTMODE_DYN_FADING || words == 0)
		return;
	while (left > 0) {
		double dwell;
		if (rd == wr) {
			if (s->playing)
				sim_u2_set(card, QUE_STATUS, 1);
			s->played = 0;
			break;
		}
		s->playing = 1;
		dwell = sim_u2_get(card, QUE_DATA + 4 * (rd * words + words - 1)) * 10e-6;
		if (s->played + left < dwell) {
			s->played += left;
			break;
		}
		left -= dwell - s->played;
		s->played = 0;
		rd = (rd + 1) % QUE_ROWS;
	}
	sim_u2_set(card, QUE_RD_INDEX, rd);
}

void comserver_reset(int card)
{
	struct server *s = &servers[card];

	while (s->memory) {
		struct page *p = s->memory;
		s->memory = p->next;
		free(p);
	}
	s->ctrl = 0;
	s->rt_mode = 0;
	s->playing = 0;
}

/* Writing 2 then 0 to CTRL_REG processes the request; 1 then 0 resets the MicroBlaze. */
void comserver_u2_write(int card, unsigned addr, unsigned long long value)
{
	struct server *s = &servers[card];
	unsigned long long old = s->ctrl;

	if (!sim_u2_configured(card))
		return;
	if (addr == CONSOLE_TODEVICE)
		sim_u2_set(card, CONSOLE_FROMDEVICE, value);
	if (addr != CTRL_REG)
		return;
	s->ctrl = value;
	if ((old & 2) && !(value & 2))
		process(card);
	if ((old & 1) && !(value & 1))
		s->rt_mode = 0;
}

unsigned long long comserver_u2_read(int card, unsigned addr, unsigned long long stored)
{
	if (!sim_u2_configured(card) || addr < QUE_STATUS || addr > QUE_RD_INDEX)
		return stored;
	play_queue(card);
	return addr == QUE_MAX_SIZE ? QUE_ROWS : sim_u2_get(card, addr);
}
