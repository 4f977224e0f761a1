/* Stand-in for Windows' setupapi.dll (ANSI, plain names): device information sets as snapshots
   of instance ids from the Enum tree of the machine file; properties and device/driver keys
   read and written there. */
#include "machine.h"

#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define DIGCF_PRESENT 0x2
#define DIGCF_ALLCLASSES 0x4
#define DIGCF_DEVICEINTERFACE 0x10
#define DIREG_DEV 1
#define DIREG_DRV 2
#define ERROR_INVALID_REG_PROPERTY 0x209
#define ERROR_KEY_DOES_NOT_EXIST 0xE0000204
#define ERROR_NO_SUCH_DEVINST 0xE000020B

typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GUID;
typedef struct { uint32_t cbSize; GUID ClassGuid; uint32_t DevInst; uintptr_t Reserved; } SP_DEVINFO_DATA;

typedef struct devset { uintptr_t h; int n; char **ids; struct devset *next; } devset;
static devset *sets;
static uintptr_t next_set = 0x100000;

static BOOL fail(int e)
{
    errno = e;
    return 0;
}

static devset *find_set(uintptr_t h)
{
    devset *s = sets;
    while (s && s->h != h) s = s->next;
    return s;
}

/* The instance id that d names in set h; NULL with *err set. */
static const char *member(uintptr_t h, const SP_DEVINFO_DATA *d, int *err)
{
    devset *s = find_set(h);
    *err = !s ? ERROR_INVALID_HANDLE
         : !d || d->Reserved != h || d->DevInst < 1 || d->DevInst > (uint32_t)s->n ? ERROR_INVALID_PARAMETER : 0;
    return *err ? NULL : s->ids[d->DevInst - 1];
}

static void add(devset *s, machine *m, const char *id, uint32_t flags)
{
    for (int i = 0; i < s->n; i++)
        if (ci_eq(s->ids[i], id)) return;
    if ((flags & DIGCF_PRESENT) && !dev_present(m, id)) return;
    s->ids = realloc(s->ids, (s->n + 1) * sizeof *s->ids);
    s->ids[s->n++] = strdup(id);
}

EXPORT uintptr_t SetupDiGetClassDevs(const GUID *g, const char *enumerator, void *hwnd, uint32_t flags)
{
    char guid[40] = "", key[KEYMAX], sub[KEYMAX], id[KEYMAX], canon[KEYMAX];
    const char *c;
    int len;
    if (g)
        snprintf(guid, sizeof guid, "{%08x-%04x-%04x-%02x%02x-%02x%02x%02x%02x%02x%02x}", g->Data1, g->Data2,
                 g->Data3, g->Data4[0], g->Data4[1], g->Data4[2], g->Data4[3], g->Data4[4], g->Data4[5],
                 g->Data4[6], g->Data4[7]);
    machine *m = m_open(0);
    devset *s = calloc(1, sizeof *s);
    if ((flags & DIGCF_DEVICEINTERFACE) && !(flags & DIGCF_ALLCLASSES)) {
        /* members of the interface class: DeviceInstance of each DeviceClasses\{guid} entry */
        snprintf(key, sizeof key, "%s\\%s", DEVCLASSES_KEY, guid);
        for (int i = 0; (c = key_child(m, key, i, &len)); i++) {
            snprintf(sub, sizeof sub, "%s\\%.*s", key, len, c);
            if (!val_str(m_value(m, sub, "DeviceInstance"), id, sizeof id)) continue;
            snprintf(sub, sizeof sub, "%s\\%s", ENUM_KEY, id);
            if (key_exists(m, sub, canon)) add(s, m, canon + sizeof ENUM_KEY, flags);
        }
    } else {
        char **ids;
        int n = m_devices(m, &ids);
        size_t el = enumerator ? strlen(enumerator) : 0;
        for (int i = 0; i < n; i++) {
            snprintf(key, sizeof key, "%s\\%s", ENUM_KEY, ids[i]);
            if (el && (ci_ncmp(ids[i], enumerator, el) || ids[i][el] != '\\')) continue;
            if (!(flags & DIGCF_ALLCLASSES) && !(val_str(m_value(m, key, "ClassGUID"), id, sizeof id) && ci_eq(id, guid)))
                continue;
            add(s, m, ids[i], flags);
        }
        strv_free(ids, n);
    }
    s->h = next_set += 4;
    s->next = sets;
    sets = s;
    m_close(m);
    return s->h;
}

EXPORT BOOL SetupDiDestroyDeviceInfoList(uintptr_t h)
{
    stub_lock();
    devset **p = &sets, *s;
    while (*p && (*p)->h != h) p = &(*p)->next;
    if ((s = *p)) {
        *p = s->next;
        strv_free(s->ids, s->n);
        free(s);
    }
    stub_unlock();
    return s ? 1 : fail(ERROR_INVALID_HANDLE);
}

EXPORT BOOL SetupDiEnumDeviceInfo(uintptr_t h, uint32_t index, SP_DEVINFO_DATA *d)
{
    char key[KEYMAX], guid[64];
    machine *m = m_open(0);
    devset *s = find_set(h);
    int e = !s ? ERROR_INVALID_HANDLE : index >= (uint32_t)s->n ? ERROR_NO_MORE_ITEMS : 0;
    if (!e) {
        GUID *g = &d->ClassGuid;
        memset(g, 0, sizeof *g);
        snprintf(key, sizeof key, "%s\\%s", ENUM_KEY, s->ids[index]);
        if (val_str(m_value(m, key, "ClassGUID"), guid, sizeof guid))
            sscanf(guid, "{%8x-%4hx-%4hx-%2hhx%2hhx-%2hhx%2hhx%2hhx%2hhx%2hhx%2hhx}", &g->Data1, &g->Data2, &g->Data3,
                   &g->Data4[0], &g->Data4[1], &g->Data4[2], &g->Data4[3], &g->Data4[4], &g->Data4[5],
                   &g->Data4[6], &g->Data4[7]);
        d->DevInst = index + 1;
        d->Reserved = h;
    }
    m_close(m);
    return e ? fail(e) : 1;
}

EXPORT BOOL SetupDiGetDeviceInstanceId(uintptr_t h, SP_DEVINFO_DATA *d, char *buf, uint32_t chars, uint32_t *required)
{
    int e;
    stub_lock();
    const char *id = member(h, d, &e);
    if (id) {
        uint32_t n = strlen(id) + 1;
        if (required) *required = n;
        if (!buf || chars < n) e = ERROR_INSUFFICIENT_BUFFER;
        else memcpy(buf, id, n);
    }
    stub_unlock();
    return e ? fail(e) : 1;
}

static const char *prop_name(uint32_t prop)
{
    static const char *const names[] = {
        "DeviceDesc", "HardwareID", "CompatibleIDs", NULL, "Service", NULL, NULL,
        "Class", "ClassGUID", "Driver", "ConfigFlags", "Mfg", "FriendlyName",
    };
    return prop < sizeof names / sizeof *names ? names[prop] : NULL;
}

EXPORT BOOL SetupDiGetDeviceRegistryProperty(uintptr_t h, SP_DEVINFO_DATA *d, uint32_t prop, uint32_t *regType,
                                             uint8_t *buf, uint32_t size, uint32_t *required)
{
    char key[KEYMAX];
    int e;
    machine *m = m_open(0);
    const char *id = member(h, d, &e), *name = prop_name(prop);
    if (id && !name) e = ERROR_INVALID_REG_PROPERTY;
    if (!e) {
        snprintf(key, sizeof key, "%s\\%s", ENUM_KEY, id);
        rval *v = m_value(m, key, name);
        if (!v) e = ERROR_INVALID_DATA;
        else {
            if (required) *required = v->len;
            if (regType) *regType = v->type;
            if (!buf || size < v->len) e = ERROR_INSUFFICIENT_BUFFER;
            else memcpy(buf, v->data, v->len);
        }
    }
    m_close(m);
    return e ? fail(e) : 1;
}

EXPORT BOOL SetupDiSetDeviceRegistryProperty(uintptr_t h, SP_DEVINFO_DATA *d, uint32_t prop, const uint8_t *buf,
                                             uint32_t size)
{
    char key[KEYMAX];
    int e;
    machine *m = m_open(1);
    const char *id = member(h, d, &e), *name = prop_name(prop);
    if (id && !name) e = ERROR_INVALID_REG_PROPERTY;
    if (!e) {
        snprintf(key, sizeof key, "%s\\%s", ENUM_KEY, id);
        uint32_t type = prop == 1 || prop == 2 ? REG_MULTI_SZ : prop == 0xA ? REG_DWORD : REG_SZ;
        if (!key_exists(m, key, NULL)) e = ERROR_NO_SUCH_DEVINST;
        else if (!buf || !size) val_delete(m, key_find(m, key), name);
        else val_set(m, key_create(m, key), name, type, buf, size);
    }
    m_close(m);
    return e ? fail(e) : 1;
}

/* A registry handle to Enum\<id>\Device Parameters (DIREG_DEV) or to the driver key
   Control\Class\<Driver> (DIREG_DRV); (HKEY)-1 if there is none. */
EXPORT HKEY SetupDiOpenDevRegKey(uintptr_t h, SP_DEVINFO_DATA *d, uint32_t scope, uint32_t profile,
                                 uint32_t keyType, uint32_t sam)
{
    char key[KEYMAX], drv[KEYMAX], canon[KEYMAX];
    int e;
    HKEY r = (HKEY)-1;
    machine *m = m_open(0);
    const char *id = member(h, d, &e);
    if (id) {
        snprintf(key, sizeof key, "%s\\%s", ENUM_KEY, id);
        if (keyType == DIREG_DEV) snprintf(key + strlen(key), sizeof key - strlen(key), "\\Device Parameters");
        else if (keyType == DIREG_DRV && val_str(m_value(m, key, "Driver"), drv, sizeof drv) && *drv)
            snprintf(key, sizeof key, "%s\\%s", CLASS_KEY, drv);
        else e = keyType == DIREG_DRV ? ERROR_KEY_DOES_NOT_EXIST : ERROR_INVALID_PARAMETER;
        if (!e && key_exists(m, key, canon)) r = h_new(canon);
        else if (!e) e = ERROR_KEY_DOES_NOT_EXIST;
    }
    m_close(m);
    if (e) errno = e;
    return r;
}

/* Deletes the device: its Enum key tree, its driver key and its DeviceClasses entries. */
EXPORT BOOL SetupDiRemoveDevice(uintptr_t h, SP_DEVINFO_DATA *d)
{
    char key[KEYMAX], drv[KEYMAX], inst[KEYMAX];
    int e;
    machine *m = m_open(1);
    const char *id = member(h, d, &e);
    if (id) {
        snprintf(key, sizeof key, "%s\\%s", ENUM_KEY, id);
        if (!key_exists(m, key, NULL)) e = ERROR_NO_SUCH_DEVINST;
    }
    if (!e) {
        if (val_str(m_value(m, key, "Driver"), drv, sizeof drv) && *drv) {
            snprintf(key, sizeof key, "%s\\%s", CLASS_KEY, drv);
            key_delete(m, key);
        }
        snprintf(key, sizeof key, "%s\\%s", ENUM_KEY, id);
        key_delete(m, key);
        for (int i = 0; i < m->nkeys; i++) {
            rkey *k = &m->keys[i];
            if (ci_ncmp(k->path, DEVCLASSES_KEY "\\", sizeof DEVCLASSES_KEY) ||
                !val_str(val_find(k, "DeviceInstance"), inst, sizeof inst) || !ci_eq(inst, id))
                continue;
            snprintf(key, sizeof key, "%s", k->path);
            key_delete(m, key);
            i = -1; /* the keys moved: start over */
        }
    }
    m_close(m);
    return e ? fail(e) : 1;
}

EXPORT BOOL SetupDiSetClassInstallParams(uintptr_t h, SP_DEVINFO_DATA *d, void *params, uint32_t size) { return 1; }

EXPORT BOOL SetupDiChangeState(uintptr_t h, SP_DEVINFO_DATA *d) { return 1; }
