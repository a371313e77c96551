/*
 * Stand-in for the N5102 digital bus module at the far end of the card's serial link (SSIO), as
 * N5102's SSIO_HwDriver drives it through U2 registers base+0..6 (base 0x2C or 101): TX_DATA, CTRL
 * (RESET_L 0x01, TX_SEND 0x02, RX_NEXT 0x04), STATUS (TX_COMPLETE 0x01, RX_DATA_READY 0x02),
 * RX_DATA, -, PROG_STAT, FIFO_STATUS.
 *
 * A byte goes out on a rising TX_SEND. The byte stream holds commands: 0xFF 0x7F (reset),
 * 0x7F cs (select device), length (0x3F|b0<<7, b1-8, b9-15, 0x00), page (0x1F|p0-1<<6, p2-9,
 * 0x00), register (0x07|r0-3<<4, r4-9, 0x00), instruction words (PAR_WRITE 0x0F02, PAR_READ
 * 0x2F02, SER_WRITE 0x4F02, SER_READ 0x6F02, INTR_CLEAR 0x8F02, USER_RESET 0xAF02) and data frames
 * (0x60, ceil(length/8) bytes, 0x00). A PAR_WRITE frame stores the bytes (lowest first) in the
 * selected device/page/register; a frame under PAR_READ/SER_READ queues that register's bytes,
 * ready at once for RX_NEXT/RX_DATA. While PROG_STAT bit 0 is set (transfer_prog 1, stream_blk 3),
 * TX_DATA words (8 bytes, highest first) and streams to U2 are frame data, or outside a frame an
 * FPGA program, which is counted; TX_SEND bytes are taken while bit 0 is clear.
 *
 * The module is cabled to the second card of each pair ("2,0", "4,0", ...), as the program's dual
 * systems connect it; on the other cards' links nothing answers. Its apps FPGA (device 1) loops the
 * card's digital bus back while its loopback mode register (page 1, register 2) says so: 1 all 32
 * lines, 2 the I half (low 16), 3 the Q half (high 16).
 */
#include <stdlib.h>
#include "n5101asim.h"

enum { TX_DATA, CTRL, STATUS, RX_DATA, PROG_STAT = 5, FIFO_STATUS };
#define RESET_L 0x01
#define TX_SEND 0x02
#define RX_NEXT 0x04
#define TX_COMPLETE 0x01
#define RX_DATA_READY 0x02
#define PROG_ACTIVE 0x01
enum { PAR_WRITE = 0x0F02, PAR_READ = 0x2F02, SER_WRITE = 0x4F02, SER_READ = 0x6F02, USER_RESET = 0xAF02 };

struct reg { int device; unsigned page, address; unsigned long long value; struct reg *next; };

static struct link {
	unsigned long long regs[8];
	unsigned char cmd[4];
	int have, need;
	int in_frame;
	unsigned frame_left, frame_n;
	unsigned char frame[8];
	int device;
	unsigned page, address, length, instruction;
	unsigned char rx[64];
	int rx_head, rx_count;
	unsigned char rx_latch;
	unsigned long program_bytes;
	struct reg *registers;
} links[16];

static struct reg *find(struct link *l, int create)
{
	struct reg *r;

	for (r = l->registers; r; r = r->next)
		if (r->device == l->device && r->page == l->page && r->address == l->address)
			return r;
	if (!create)
		return NULL;
	r = calloc(1, sizeof *r);
	r->device = l->device;
	r->page = l->page;
	r->address = l->address;
	r->next = l->registers;
	l->registers = r;
	return r;
}

static unsigned frame_bytes(struct link *l)
{
	return l->length == 0 ? 0 : (l->length - 1) / 8 + 1;
}

static void reset_link(struct link *l)
{
	l->have = l->need = 0;
	l->in_frame = 0;
	l->device = 0;
	l->page = l->address = l->length = l->instruction = 0;
	l->rx_head = l->rx_count = 0;
}

static void end_frame(struct link *l)
{
	if (l->instruction == PAR_WRITE) {
		unsigned long long value = 0;
		for (unsigned i = l->frame_n; i-- > 0;)
			value = value << 8 | l->frame[i];
		find(l, 1)->value = value;
	}
	l->in_frame = 0;
}

static void start_frame(struct link *l)
{
	l->in_frame = 1;
	l->frame_n = 0;
	l->frame_left = frame_bytes(l);
	if (l->instruction == PAR_READ || l->instruction == SER_READ) {
		struct reg *r = find(l, 0);
		unsigned long long value = r ? r->value : 0;
		for (unsigned i = 0; i < frame_bytes(l) && i < 8 && l->rx_count < 64; i++)
			l->rx[(l->rx_head + l->rx_count++) % 64] = (unsigned char)(value >> (8 * i));
		l->frame_left = 0;
	}
}

static void command(struct link *l)
{
	unsigned char *c = l->cmd;

	if (c[0] == 0xFF) {
		if (c[1] == 0x7F)
			reset_link(l);
	} else if (c[0] == 0x7F) {
		l->device = c[1] & 0x0F;
		l->page = l->address = l->length = l->instruction = 0;
	} else if ((c[0] & 0x7F) == 0x3F)
		l->length = ((c[0] >> 7) | c[1] << 1 | c[2] << 9) + 3;
	else if ((c[0] & 0x3F) == 0x1F)
		l->page = (c[0] >> 6) | c[1] << 2;
	else if ((c[0] & 0x1F) == 0x0F) {
		l->instruction = c[0] << 8 | c[1];
		if (l->instruction == USER_RESET)
			while (l->registers) {
				struct reg *r = l->registers;
				l->registers = r->next;
				free(r);
			}
	} else if ((c[0] & 0x0F) == 0x07)
		l->address = (c[0] >> 4) | c[1] << 4;
}

static void take_byte(struct link *l, unsigned char b)
{
	if (l->in_frame) {
		if (l->frame_left > 0) {
			if (l->frame_n < 8)
				l->frame[l->frame_n++] = b;
			l->frame_left--;
		} else if (b == 0x00)
			end_frame(l);
		return;
	}
	if (l->have < l->need) {
		l->cmd[l->have++] = b;
		if (l->have == l->need)
			command(l);
		return;
	}
	l->cmd[0] = b;
	l->have = 1;
	if (b == 0xFF || b == 0x7F || (b & 0x1F) == 0x0F)
		l->need = 2;
	else if ((b & 0x7F) == 0x3F)
		l->need = 4;
	else if ((b & 0x3F) == 0x1F || (b & 0x0F) == 0x07)
		l->need = 3;
	else {
		l->need = 0;
		if (b == 0x60)
			start_frame(l);
	}
}

/* Data while PROG_STAT bit 0 is set: frame data, or outside a frame an FPGA program. */
static void data_byte(struct link *l, unsigned char b)
{
	if (l->in_frame)
		take_byte(l, b);
	else
		l->program_bytes++;
}

void ssio_u2_write(int card, unsigned offset, unsigned long long value)
{
	struct link *l = &links[card];
	unsigned long long old = l->regs[offset];

	l->regs[offset] = value;
	if (offset == TX_DATA && (l->regs[PROG_STAT] & PROG_ACTIVE))
		for (int i = 7; i >= 0; i--)
			data_byte(l, (unsigned char)(value >> (8 * i)));
	if (offset != CTRL)
		return;
	if (!(value & RESET_L)) {
		reset_link(l);
		return;
	}
	if ((value & TX_SEND) && !(old & TX_SEND) && !(l->regs[PROG_STAT] & PROG_ACTIVE) && card % 2 == 1)
		take_byte(l, (unsigned char)l->regs[TX_DATA]);
	if ((value & RX_NEXT) && !(old & RX_NEXT) && l->rx_count > 0) {
		l->rx_latch = l->rx[l->rx_head];
		l->rx_head = (l->rx_head + 1) % 64;
		l->rx_count--;
	}
}

unsigned long long ssio_u2_read(int card, unsigned offset)
{
	struct link *l = &links[card];

	switch (offset) {
	case STATUS: return TX_COMPLETE | (l->rx_count > 0 ? RX_DATA_READY : 0);
	case RX_DATA: return l->rx_latch;
	case FIFO_STATUS: return 0;
	}
	return l->regs[offset];
}

int ssio_u2_stream(int card, const unsigned char *data, unsigned len)
{
	struct link *l = &links[card];

	if (!(l->regs[PROG_STAT] & PROG_ACTIVE))
		return 0;
	for (unsigned i = 0; i < len; i++)
		data_byte(l, data[i]);
	return 1;
}

unsigned long long ssio_digbus_loopback(int card, unsigned long long sent)
{
	for (struct reg *r = links[card].registers; r; r = r->next)
		if (r->device == 1 && r->page == 1 && r->address == 2)
			switch (r->value) {
			case 1: return sent & 0xFFFFFFFFull;
			case 2: return sent & 0xFFFFull;
			case 3: return sent & 0xFFFF0000ull;
			}
	return 0;
}
