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

/* ssio.c: U2 addresses 0x2C..0x33 (006 SSIO_HwDriver at base 0x2C) and streams to U2.
 * ssio_u2_stream returns 1 when the link takes the stream (program/stream mode). */
void ssio_u2_write(int card, unsigned addr, unsigned long long value);
unsigned long long ssio_u2_read(int card, unsigned addr);
int ssio_u2_stream(int card, const unsigned char *data, unsigned len);

#define SSIO_FIRST_ADDR 0x2C
#define SSIO_LAST_ADDR 0x33

#endif
