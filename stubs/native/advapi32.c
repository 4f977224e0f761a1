/* Stand-in for Windows' advapi32.dll: the registry calls (UTF-16 names, Win32 error codes) of
   Mono's Win32RegistryApi and SafeRegistryHandle, over the keys of the machine file. */
#include "machine.h"

#include <stdio.h>
#include <string.h>

/* Path of base\sub into out: 0 or ERROR_INVALID_HANDLE. */
static int resolve(HKEY base, const uint16_t *sub, char *out)
{
    if (!h_path(base, out)) return ERROR_INVALID_HANDLE;
    size_t n = strlen(out);
    if (sub && *sub && n + 1 < KEYMAX) {
        out[n++] = '\\';
        u16to8(sub, u16len(sub), out + n, KEYMAX - n);
    }
    return 0;
}

static void to8(const uint16_t *s, char *out) { u16to8(s, u16len(s), out, KEYMAX); }

/* Copies a UTF-8 name of len bytes as UTF-16 into buf of *chars units. */
static int put_name(const char *s, int len, uint16_t *buf, int *chars)
{
    char tmp[KEYMAX];
    uint16_t w[KEYMAX];
    snprintf(tmp, sizeof tmp, "%.*s", len, s);
    int n = u8to16(tmp, w, KEYMAX);
    if (n >= *chars) return ERROR_MORE_DATA;
    memcpy(buf, w, (n + 1) * 2);
    *chars = n;
    return 0;
}

/* UTF-16 units of len bytes of UTF-8. */
static int units(const char *s, int len)
{
    int n = 0;
    for (int i = 0; i < len; i++) n += ((s[i] & 0xc0) != 0x80) + ((s[i] & 0xf8) == 0xf0);
    return n;
}

EXPORT int RegOpenKeyEx(HKEY base, const uint16_t *sub, void *reserved, int access, HKEY *out)
{
    char path[KEYMAX], canon[KEYMAX];
    int e = resolve(base, sub, path);
    if (e) return e;
    machine *m = m_open(0);
    int ok = key_exists(m, path, canon);
    m_close(m);
    if (!ok) return ERROR_FILE_NOT_FOUND;
    *out = h_new(canon);
    return 0;
}

EXPORT int RegCreateKeyEx(HKEY base, const uint16_t *sub, int reserved, void *cls, int options,
                          int access, void *sa, HKEY *out, int *disposition)
{
    char path[KEYMAX], canon[KEYMAX], parent[KEYMAX];
    int e = resolve(base, sub, path), existed;
    if (e) return e;
    h_path(base, parent);
    machine *m = m_open(1);
    if ((existed = key_exists(m, path, canon)))
        ;
    else if (!key_exists(m, parent, NULL)) e = ERROR_KEY_DELETED;
    else strcpy(canon, key_create(m, path)->path);
    m_close(m);
    if (e) return e;
    *out = h_new(canon);
    if (disposition) *disposition = existed ? 2 : 1;
    return 0;
}

EXPORT int RegCloseKey(HKEY h) { return h_close(h) ? 0 : ERROR_INVALID_HANDLE; }

EXPORT int RegFlushKey(HKEY h)
{
    char path[KEYMAX];
    return h_path(h, path) ? 0 : ERROR_INVALID_HANDLE;
}

EXPORT int RegDeleteKey(HKEY h, const uint16_t *sub)
{
    char path[KEYMAX];
    int len, e = resolve(h, sub, path);
    if (e) return e;
    machine *m = m_open(1);
    if (!key_exists(m, path, NULL)) e = ERROR_FILE_NOT_FOUND;
    else if (key_child(m, path, 0, &len)) e = ERROR_ACCESS_DENIED; /* has subkeys */
    else key_delete(m, path);
    m_close(m);
    return e;
}

EXPORT int RegDeleteValue(HKEY h, const uint16_t *name)
{
    char path[KEYMAX], vname[KEYMAX];
    int e = 0;
    if (!h_path(h, path)) return ERROR_INVALID_HANDLE;
    to8(name, vname);
    machine *m = m_open(1);
    if (!key_exists(m, path, NULL)) e = ERROR_KEY_DELETED;
    else if (!val_delete(m, key_find(m, path), vname)) e = ERROR_FILE_NOT_FOUND;
    m_close(m);
    return e;
}

EXPORT int RegQueryValueEx(HKEY h, const uint16_t *name, void *reserved, int *type, uint8_t *data, int *size)
{
    char path[KEYMAX], vname[KEYMAX];
    int e = 0;
    rval *v;
    if (!h_path(h, path)) return ERROR_INVALID_HANDLE;
    if (data && !size) return ERROR_INVALID_PARAMETER;
    to8(name, vname);
    machine *m = m_open(0);
    if (!key_exists(m, path, NULL)) e = ERROR_KEY_DELETED;
    else if (!(v = m_value(m, path, vname))) e = ERROR_FILE_NOT_FOUND;
    else {
        if (type) *type = v->type;
        if (data && (uint32_t)*size < v->len) e = ERROR_MORE_DATA;
        else if (data) memcpy(data, v->data, v->len);
        if (size) *size = v->len;
    }
    m_close(m);
    return e;
}

/* Mono's Win32RegistryApi passes a string's size in chars, NUL included (it takes
   Marshal.SystemDefaultCharSize, 1 here, as bytes per char): such a size is doubled. */
static int string_size(const uint8_t *data, int size)
{
    const uint16_t *s = (const uint16_t *)data;
    if (size >= 2 && size % 2 == 0 && !s[size / 2 - 1]) return size; /* a size in bytes */
    for (int i = 0; i < size; i++)
        if (!s[i]) return i == size - 1 ? 2 * size : size;
    return size;
}

EXPORT int RegSetValueEx(HKEY h, const uint16_t *name, void *reserved, int type, const uint8_t *data, int size)
{
    char path[KEYMAX], vname[KEYMAX];
    int e = 0;
    if (!h_path(h, path)) return ERROR_INVALID_HANDLE;
    to8(name, vname);
    if (data && (type == REG_SZ || type == REG_EXPAND_SZ)) size = string_size(data, size);
    machine *m = m_open(1);
    if (!key_exists(m, path, NULL)) e = ERROR_KEY_DELETED;
    else val_set(m, key_create(m, path), vname, type, data, size);
    m_close(m);
    return e;
}

EXPORT int RegEnumKeyExW(HKEY h, int idx, uint16_t *name, int *nameChars, int *reserved,
                         uint16_t *cls, int *clsLen, int64_t *time)
{
    char path[KEYMAX];
    const char *c;
    int len, e;
    if (!h_path(h, path)) return ERROR_INVALID_HANDLE;
    machine *m = m_open(0);
    if (!key_exists(m, path, NULL)) e = ERROR_KEY_DELETED;
    else if (!(c = key_child(m, path, idx, &len))) e = ERROR_NO_MORE_ITEMS;
    else if (!(e = put_name(c, len, name, nameChars))) {
        if (clsLen && cls && *clsLen > 0) *cls = 0;
        if (clsLen) *clsLen = 0;
        if (time) *time = 0;
    }
    m_close(m);
    return e;
}

EXPORT int RegEnumKeyEx(HKEY, int, uint16_t *, int *, int *, uint16_t *, int *, int64_t *)
    __attribute__((alias("RegEnumKeyExW")));

EXPORT int RegEnumKey(HKEY h, int idx, uint16_t *name, int chars)
{
    return RegEnumKeyExW(h, idx, name, &chars, NULL, NULL, NULL, NULL);
}

EXPORT int RegEnumValue(HKEY h, int idx, uint16_t *name, int *nameChars, void *reserved,
                        int *type, uint8_t *data, int *dataLen)
{
    char path[KEYMAX];
    int e;
    rkey *k;
    if (!h_path(h, path)) return ERROR_INVALID_HANDLE;
    machine *m = m_open(0);
    if (!key_exists(m, path, NULL)) e = ERROR_KEY_DELETED;
    else if (!(k = key_find(m, path)) || idx < 0 || idx >= k->nvals) e = ERROR_NO_MORE_ITEMS;
    else {
        rval *v = &k->vals[idx];
        e = put_name(v->name, strlen(v->name), name, nameChars);
        if (type) *type = v->type;
        if (dataLen && data && (uint32_t)*dataLen < v->len) e = ERROR_MORE_DATA;
        else if (dataLen && data) memcpy(data, v->data, v->len);
        if (dataLen) *dataLen = v->len;
    }
    m_close(m);
    return e;
}

EXPORT int RegQueryInfoKeyW(HKEY h, uint16_t *cls, int *clsLen, void *reserved, int *subKeys,
                            int *maxSubKeyLen, int *maxClassLen, int *values, int *maxValueNameLen,
                            int *maxValueLen, int *secDesc, int64_t *lastWrite)
{
    char path[KEYMAX];
    const char *c;
    int len, e = 0, ns = 0, ms = 0, mn = 0, mv = 0;
    if (!h_path(h, path)) return ERROR_INVALID_HANDLE;
    machine *m = m_open(0);
    rkey *k = key_find(m, path);
    if (!key_exists(m, path, NULL)) e = ERROR_KEY_DELETED;
    for (; !e && (c = key_child(m, path, ns, &len)); ns++)
        if (units(c, len) > ms) ms = units(c, len);
    for (int i = 0; k && i < k->nvals; i++) {
        int n = units(k->vals[i].name, strlen(k->vals[i].name));
        if (n > mn) mn = n;
        if ((int)k->vals[i].len > mv) mv = k->vals[i].len;
    }
    if (!e) {
        if (clsLen && cls && *clsLen > 0) *cls = 0;
        if (clsLen) *clsLen = 0;
        if (subKeys) *subKeys = ns;
        if (maxSubKeyLen) *maxSubKeyLen = ms;
        if (maxClassLen) *maxClassLen = 0;
        if (values) *values = k ? k->nvals : 0;
        if (maxValueNameLen) *maxValueNameLen = mn;
        if (maxValueLen) *maxValueLen = mv;
        if (secDesc) *secDesc = 0;
        if (lastWrite) *lastWrite = 0;
    }
    m_close(m);
    return e;
}

EXPORT int RegQueryInfoKey(HKEY, uint16_t *, int *, void *, int *, int *, int *, int *, int *, int *,
                           int *, int64_t *) __attribute__((alias("RegQueryInfoKeyW")));
