/* Stand-in for FTDI's FTD2XX.dll (D2XX): the device list is HKLM\HARDWARE\FTD2XX in the machine
   file. In MPSSE mode written bytes run as MPSSE commands, answered through the receive queue,
   and a device with an "Fpga" value has an FPGA behind its port that keeps the bitstream. */
#include "machine.h"

#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { FT_OK, FT_INVALID_HANDLE, FT_DEVICE_NOT_FOUND, FT_DEVICE_NOT_OPENED, FT_IO_ERROR,
       FT_INVALID_PARAMETER = 6, FT_EEPROM_NOT_PRESENT = 14 };
enum { FT_OPEN_BY_SERIAL_NUMBER = 1, FT_OPEN_BY_DESCRIPTION = 2, FT_OPEN_BY_LOCATION = 4 };
enum { MODE_MPSSE = 0x02, FPGA_DONE = 0x10, FPGA_VALID = 0x08, FPGA_PROG_B = 0x04 };

/* An open handle: per-process state of one device. */
typedef struct ftdev {
    uint32_t h;
    char key[KEYMAX]; /* the device key in the machine file */
    uint8_t mode, low;
    uint8_t *rx, *cmd; /* receive queue, pending command bytes */
    size_t nrx, ncmd;
    struct ftdev *next;
} ftdev;

static ftdev *devs;
static uint32_t next_handle;

static ftdev *find(uint32_t h)
{
    ftdev *d = devs;
    while (d && d->h != h) d = d->next;
    return d;
}

/* Key of the idx-th device; 0 if none. */
static int dev_key(machine *m, uint32_t idx, char *out)
{
    int len;
    const char *c = key_child(m, FTD2XX_KEY, idx, &len);
    if (c) snprintf(out, KEYMAX, "%s\\%.*s", FTD2XX_KEY, len, c);
    return c != NULL;
}

static ftdev *opened(const char *key)
{
    ftdev *d = devs;
    while (d && !ci_eq(d->key, key)) d = d->next;
    return d;
}

EXPORT uint32_t FT_CreateDeviceInfoList(uint32_t *n)
{
    char key[KEYMAX];
    machine *m = m_open(0);
    for (*n = 0; dev_key(m, *n, key); ++*n)
        ;
    m_close(m);
    return FT_OK;
}

EXPORT uint32_t FT_GetDeviceInfoDetail(uint32_t idx, uint32_t *flags, uint32_t *type, uint32_t *id, uint32_t *loc,
                                       char *serial, char *desc, uint32_t *handle)
{
    char key[KEYMAX];
    machine *m = m_open(0);
    int ok = dev_key(m, idx, key);
    if (ok) {
        rkey *k = key_find(m, key);
        ftdev *d = opened(key);
        *type = val_dword(val_find(k, "Type"), 3);
        *flags = (d ? 1 : 0) | (*type >= 6 && *type <= 8 ? 2 : 0); /* opened, hi-speed */
        *id = val_dword(val_find(k, "ID"), 0);
        *loc = val_dword(val_find(k, "Location"), 0);
        if (!val_str(val_find(k, "SerialNumber"), serial, 256)) *serial = 0;
        if (!val_str(val_find(k, "Description"), desc, 256)) *desc = 0;
        *handle = d ? d->h : 0;
    }
    m_close(m);
    return ok ? FT_OK : FT_DEVICE_NOT_FOUND;
}

static uint32_t open_key(const char *key, uint32_t *h)
{
    if (opened(key)) return FT_DEVICE_NOT_OPENED;
    ftdev *d = calloc(1, sizeof *d);
    snprintf(d->key, sizeof d->key, "%s", key);
    d->h = *h = ++next_handle;
    d->next = devs;
    devs = d;
    return FT_OK;
}

EXPORT uint32_t FT_Open(uint32_t idx, uint32_t *h)
{
    char key[KEYMAX];
    machine *m = m_open(0);
    uint32_t st = dev_key(m, idx, key) ? open_key(key, h) : FT_DEVICE_NOT_FOUND;
    m_close(m);
    return st;
}

/* arg is a location (FT_OPEN_BY_LOCATION) or a string (by serial number or description). */
EXPORT uint32_t FT_OpenEx(uintptr_t arg, uint32_t how, uint32_t *h)
{
    char key[KEYMAX], s[256];
    uint32_t st = FT_DEVICE_NOT_FOUND;
    if (how != FT_OPEN_BY_LOCATION && how != FT_OPEN_BY_SERIAL_NUMBER && how != FT_OPEN_BY_DESCRIPTION)
        return FT_INVALID_PARAMETER;
    machine *m = m_open(0);
    for (uint32_t i = 0; st == FT_DEVICE_NOT_FOUND && dev_key(m, i, key); i++) {
        rkey *k = key_find(m, key);
        int match = how == FT_OPEN_BY_LOCATION ? val_dword(val_find(k, "Location"), 0) == (uint32_t)arg
                  : val_str(val_find(k, how == FT_OPEN_BY_SERIAL_NUMBER ? "SerialNumber" : "Description"), s, sizeof s)
                        && !strcmp(s, (const char *)arg);
        if (match) st = open_key(key, h);
    }
    m_close(m);
    return st;
}

EXPORT uint32_t FT_Close(uint32_t h)
{
    stub_lock();
    ftdev **p = &devs, *d;
    while (*p && (*p)->h != h) p = &(*p)->next;
    if ((d = *p)) {
        *p = d->next;
        free(d->rx);
        free(d->cmd);
        free(d);
    }
    stub_unlock();
    return d ? FT_OK : FT_INVALID_HANDLE;
}

EXPORT uint32_t FT_EE_UARead(uint32_t h, uint8_t *buf, int len, int *read)
{
    uint32_t st = FT_INVALID_HANDLE;
    machine *m = m_open(0);
    ftdev *d = find(h);
    rval *v = d ? m_value(m, d->key, "UserArea") : NULL;
    if (d) st = v ? FT_OK : FT_EEPROM_NOT_PRESENT;
    if (v) {
        *read = len < (int)v->len ? len : (int)v->len;
        memcpy(buf, v->data, *read);
    }
    m_close(m);
    return st;
}

EXPORT uint32_t FT_EE_UAWrite(uint32_t h, const uint8_t *buf, int len)
{
    uint32_t st = FT_INVALID_HANDLE;
    machine *m = m_open(1);
    ftdev *d = find(h);
    rval *v = d ? m_value(m, d->key, "UserArea") : NULL;
    if (d) st = !v ? FT_EEPROM_NOT_PRESENT : len < 0 || len > (int)v->len ? FT_INVALID_PARAMETER : FT_OK;
    if (st == FT_OK) {
        memcpy(v->data, buf, len);
        m->dirty = 1;
    }
    m_close(m);
    return st;
}

static void put(ftdev *d, uint8_t b)
{
    d->rx = realloc(d->rx, d->nrx + 1);
    d->rx[d->nrx++] = b;
}

/* Runs the complete commands among the pending bytes. The FPGA keeps every byte clocked in
   after a clear until the first read of DONE ends the bitstream (FpgaDone = 1). */
static void mpsse(ftdev *d, const uint8_t *buf, size_t n)
{
    d->cmd = realloc(d->cmd, d->ncmd + n);
    memcpy(d->cmd + d->ncmd, buf, n);
    d->ncmd += n;
    machine *m = m_open(1);
    rkey *k = key_find(m, d->key);
    rval *fpga = val_find(k, "Fpga");
    uint32_t done = val_dword(val_find(k, "FpgaDone"), 0), was_done = done;
    size_t i = 0;
    while (i < d->ncmd) {
        const uint8_t *c = d->cmd + i;
        size_t left = d->ncmd - i;
        size_t need = c[0] == 0x80 || c[0] == 0x86 || c[0] == 0x19 ? 3 : 1;
        if (c[0] == 0x19 && left >= 3) need = 4 + (c[1] | c[2] << 8);
        if (left < need) break;
        switch (c[0]) {
        case 0x80: /* set low byte: value, direction */
            d->low = c[1];
            if (fpga && (c[2] & FPGA_PROG_B) && !(c[1] & FPGA_PROG_B)) { /* PROG_B low clears */
                fpga->len = 0;
                done = 0;
                m->dirty = 1;
            }
            break;
        case 0x81: { /* read low byte */
            uint8_t st = fpga && fpga->len ? FPGA_DONE | FPGA_VALID : 0;
            put(d, (d->low & ~(FPGA_DONE | FPGA_VALID)) | st);
            if (st) done = 1;
            break;
        }
        case 0x86: /* clock divisor */
        case 0x87: /* send immediate */
            break;
        case 0x19: /* clock bytes out */
            if (fpga && !done) {
                fpga->data = realloc(fpga->data, fpga->len + need - 3 + 1);
                memcpy(fpga->data + fpga->len, c + 3, need - 3);
                fpga->len += need - 3;
                m->dirty = 1;
            }
            break;
        default: /* bad command */
            put(d, 0xfa);
            put(d, c[0]);
        }
        i += need;
    }
    memmove(d->cmd, d->cmd + i, d->ncmd - i);
    d->ncmd -= i;
    if (fpga && done != was_done) val_set(m, k, "FpgaDone", REG_DWORD, &done, 4);
    m_close(m);
}

EXPORT uint32_t FT_Write(uint32_t h, const uint8_t *buf, int n, int *written)
{
    stub_lock();
    ftdev *d = find(h);
    if (d && d->mode == MODE_MPSSE && n > 0) mpsse(d, buf, n);
    if (d) *written = n;
    stub_unlock();
    return d ? FT_OK : FT_INVALID_HANDLE;
}

EXPORT uint32_t FT_Read(uint32_t h, uint8_t *buf, int n, int *read)
{
    stub_lock();
    ftdev *d = find(h);
    if (d) {
        *read = n < 0 ? 0 : (size_t)n < d->nrx ? n : (int)d->nrx;
        memcpy(buf, d->rx, *read);
        memmove(d->rx, d->rx + *read, d->nrx -= *read);
    }
    stub_unlock();
    return d ? FT_OK : FT_INVALID_HANDLE;
}

EXPORT uint32_t FT_GetQueueStatus(uint32_t h, uint32_t *rx)
{
    stub_lock();
    ftdev *d = find(h);
    if (d) *rx = d->nrx;
    stub_unlock();
    return d ? FT_OK : FT_INVALID_HANDLE;
}

EXPORT uint32_t FT_SetBitMode(uint32_t h, uint8_t mask, uint8_t mode)
{
    stub_lock();
    ftdev *d = find(h);
    if (d) {
        d->mode = mode;
        d->ncmd = 0;
    }
    stub_unlock();
    return d ? FT_OK : FT_INVALID_HANDLE;
}

/* Empties the receive queue and any half-parsed command; keeps the bit mode. */
EXPORT uint32_t FT_ResetDevice(uint32_t h)
{
    stub_lock();
    ftdev *d = find(h);
    if (d) d->nrx = d->ncmd = 0;
    stub_unlock();
    return d ? FT_OK : FT_INVALID_HANDLE;
}

static uint32_t check(uint32_t h)
{
    stub_lock();
    ftdev *d = find(h);
    stub_unlock();
    return d ? FT_OK : FT_INVALID_HANDLE;
}

EXPORT uint32_t FT_SetBaudRate(uint32_t h, uint32_t baud) { return check(h); }

EXPORT uint32_t FT_CyclePort(uint32_t h) { return check(h); }
