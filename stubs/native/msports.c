/* Stand-in for Windows' msports.dll: the COM port name database (ComDB), kept as the 32-byte
   "ComDB" bitmap under Control\COM Name Arbiter in the machine file (bit n-1 = COMn claimed). */
#include "machine.h"

#include <string.h>

#define PORTS 256

static uintptr_t next_db = 0xc0db0000;

static void load(machine *m, uint8_t bits[PORTS / 8])
{
    rval *v = m_value(m, COMDB_KEY, "ComDB");
    memset(bits, 0, PORTS / 8);
    if (v) memcpy(bits, v->data, v->len < PORTS / 8 ? v->len : PORTS / 8);
}

static void store(machine *m, const uint8_t bits[PORTS / 8])
{
    val_set(m, key_create(m, COMDB_KEY), "ComDB", REG_BINARY, bits, PORTS / 8);
}

EXPORT uint32_t ComDBOpen(uintptr_t *db)
{
    stub_lock();
    *db = next_db += 4;
    stub_unlock();
    return 0;
}

EXPORT uint32_t ComDBClose(uintptr_t db) { return 0; }

EXPORT uint32_t ComDBClaimPort(uintptr_t db, uint32_t n, BOOL force, BOOL *forced)
{
    uint8_t bits[PORTS / 8];
    uint32_t e = 0;
    if (n < 1 || n > PORTS) return ERROR_INVALID_PARAMETER;
    machine *m = m_open(1);
    load(m, bits);
    int taken = bits[(n - 1) / 8] >> ((n - 1) % 8) & 1;
    if (taken && !force) e = ERROR_SHARING_VIOLATION;
    else if (!taken) {
        bits[(n - 1) / 8] |= 1 << ((n - 1) % 8);
        store(m, bits);
    }
    m_close(m);
    if (forced) *forced = taken && force;
    return e;
}

EXPORT uint32_t ComDBReleasePort(uintptr_t db, uint32_t n)
{
    uint8_t bits[PORTS / 8];
    if (n < 1 || n > PORTS) return ERROR_INVALID_PARAMETER;
    machine *m = m_open(1);
    load(m, bits);
    if (bits[(n - 1) / 8] >> ((n - 1) % 8) & 1) {
        bits[(n - 1) / 8] &= ~(1 << ((n - 1) % 8));
        store(m, bits);
    }
    m_close(m);
    return 0;
}

/* reportType 0 (CDB_REPORT_BITS): the bitmap; 1 (CDB_REPORT_BYTES): one byte per port. */
EXPORT uint32_t ComDBGetCurrentPortUsage(uintptr_t db, uint8_t *buf, uint32_t size, uint32_t reportType,
                                         uint32_t *maxPorts)
{
    uint8_t bits[PORTS / 8];
    if (maxPorts) *maxPorts = PORTS;
    if (!buf) return 0;
    if (reportType > 1) return ERROR_INVALID_PARAMETER;
    machine *m = m_open(0);
    load(m, bits);
    m_close(m);
    if (reportType == 0) memcpy(buf, bits, size < PORTS / 8 ? size : PORTS / 8);
    else
        for (uint32_t i = 0; i < size && i < PORTS; i++) buf[i] = bits[i / 8] >> (i % 8) & 1;
    return 0;
}
