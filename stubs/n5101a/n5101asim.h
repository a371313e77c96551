/*
 * Stand-in for the N5101A PCI card and its Windows driver: what the parts of the stand-in
 * (n5101asim.c = card and driver, comserver.c = comServer on the card's MicroBlaze,
 * ssio.c = N5102 serial link) share. Every hook is called with the card lock held.
 */
#ifndef N5101ASIM_H
#define N5101ASIM_H

/* U2 register RAM of a card (16-bit address, 48-bit value); used by the hooks. */
unsigned long long sim_u2_get(int card, unsigned addr);
void sim_u2_set(int card, unsigned addr, unsigned long long value);
/* Whether U2 holds a configured image (the comServer runs inside it). */
int sim_u2_configured(int card);
/* Drives application signal 0..3 from U2 to U1; a rising edge ends WAIT_FOR_APP_SIGNAL. */
void sim_app_signal_from_u2(int card, int which, int level);

/* comserver.c: every U2 register write/read not taken by the SSIO link, and U2 reset. */
void comserver_u2_write(int card, unsigned addr, unsigned long long value);
unsigned long long comserver_u2_read(int card, unsigned addr, unsigned long long stored);
void comserver_reset(int card);

/* ssio.c: the link's registers base+0..7 and streams to U2. N5102's SSIO_HwDriver reaches them at
 * the base its caller gives: 0x2C (the fading program's N5102A) or 101 (HwSystem's N5101A_N5102A_HwSystem self-tests
 * engine); both bases reach the same link. ssio_u2_stream returns 1 when the link takes the stream
 * (program/stream mode). ssio_digbus_loopback is what the module sends back on the digital bus. */
void ssio_u2_write(int card, unsigned offset, unsigned long long value);
unsigned long long ssio_u2_read(int card, unsigned offset);
int ssio_u2_stream(int card, const unsigned char *data, unsigned len);
unsigned long long ssio_digbus_loopback(int card, unsigned long long sent);

/* The link register a U2 address names, or -1. */
#define SSIO_OFFSET(addr) ((addr) - 0x2Cu < 8 ? (int)((addr) - 0x2Cu) : (addr) - 101u < 8 ? (int)((addr) - 101u) : -1)

#endif
