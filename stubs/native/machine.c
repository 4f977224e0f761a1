/* Shared core of the Windows stand-ins: loads and saves the machine file, keeps its registry
   tree (keys in file order, values as Windows type + raw bytes) and the registry handles. */
#define _GNU_SOURCE
#include "machine.h"

#include <fcntl.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <unistd.h>

static pthread_mutex_t lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;

void stub_lock(void) { pthread_mutex_lock(&lock); }
void stub_unlock(void) { pthread_mutex_unlock(&lock); }

static const char *const roots[] = {
    "HKEY_CLASSES_ROOT", "HKEY_CURRENT_USER", "HKEY_LOCAL_MACHINE", "HKEY_USERS",
    "HKEY_PERFORMANCE_DATA", "HKEY_CURRENT_CONFIG", "HKEY_DYN_DATA",
};

/* ---- text ---- */

static int lc(int c) { c &= 0xff; return c >= 'A' && c <= 'Z' ? c + 32 : c; }

int ci_ncmp(const char *a, const char *b, size_t n)
{
    for (size_t i = 0; i < n; i++) {
        int d = lc(a[i]) - lc(b[i]);
        if (d || !a[i]) return d;
    }
    return 0;
}

int ci_eq(const char *a, const char *b) { return !ci_ncmp(a, b, SIZE_MAX); }

size_t u16len(const uint16_t *s)
{
    size_t n = 0;
    while (s && s[n]) n++;
    return n;
}

/* n UTF-16 units to NUL-terminated UTF-8; returns the bytes written. */
size_t u16to8(const uint16_t *s, size_t n, char *out, size_t outsz)
{
    size_t o = 0;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xd800 && c < 0xdc00 && i + 1 < n && s[i + 1] >= 0xdc00 && s[i + 1] < 0xe000)
            c = 0x10000 + ((c - 0xd800) << 10) + (s[++i] - 0xdc00);
        char b[4];
        int k = c < 0x80 ? 1 : c < 0x800 ? 2 : c < 0x10000 ? 3 : 4;
        if (k == 1) b[0] = c;
        else {
            for (int j = k - 1; j > 0; j--, c >>= 6) b[j] = 0x80 | (c & 0x3f);
            b[0] = (0xf00 >> k) | c;
        }
        if (o + k >= outsz) break;
        memcpy(out + o, b, k);
        o += k;
    }
    out[o] = 0;
    return o;
}

/* UTF-8 to NUL-terminated UTF-16 (at most max units with the NUL); returns the units. */
size_t u8to16(const char *s, uint16_t *out, size_t max)
{
    const unsigned char *p = (const unsigned char *)s;
    size_t o = 0;
    while (*p && o + 1 < max) {
        uint32_t c = *p++;
        int extra = c >= 0xf0 ? 3 : c >= 0xe0 ? 2 : c >= 0xc0 ? 1 : 0;
        if (extra) c &= 0x3f >> extra;
        while (extra-- && (*p & 0xc0) == 0x80) c = c << 6 | (*p++ & 0x3f);
        if (c < 0x10000) out[o++] = c;
        else if (o + 2 < max) {
            out[o++] = 0xd800 + ((c - 0x10000) >> 10);
            out[o++] = 0xdc00 + (c & 0x3ff);
        } else break;
    }
    out[o] = 0;
    return o;
}

/* ---- parse and write the .reg text ---- */

/* Reads a quoted string (p past the opening quote) in place; returns the end or NULL. */
static char *unquote(char *p, char **str)
{
    char *o = *str = p;
    for (; *p && *p != '"'; p++) {
        if (*p == '\\' && p[1]) p++;
        *o++ = *p;
    }
    if (*p != '"') return NULL;
    *o = 0;
    return p + 1;
}

static void parse_value(machine *m, rkey *k, char *p)
{
    char *name = "", *s;
    if (*p == '@') p++;
    else if (!(p = unquote(p + 1, &name))) return;
    if (*p++ != '=') return;
    if (*p == '"') {
        if (!unquote(p + 1, &s)) return;
        size_t n = strlen(s) + 1;
        uint16_t *w = malloc(n * 2);
        n = u8to16(s, w, n) + 1;
        val_set(m, k, name, REG_SZ, w, n * 2);
        free(w);
    } else if (!strncmp(p, "dword:", 6)) {
        uint32_t d = strtoul(p + 6, NULL, 16);
        uint8_t b[4] = { d, d >> 8, d >> 16, d >> 24 };
        val_set(m, k, name, REG_DWORD, b, 4);
    } else if (!strncmp(p, "hex", 3)) {
        uint32_t type = REG_BINARY, n = 0;
        if (p[3] == '(') type = strtoul(p + 4, &p, 16);
        if (!(p = strchr(p, ':'))) return;
        uint8_t *b = malloc(strlen(p) / 2 + 1);
        for (char *e; *p; p = e) {
            while (*p == ':' || *p == ',' || *p == ' ' || *p == '\t') p++;
            unsigned long v = strtoul(p, &e, 16);
            if (e == p) break;
            b[n++] = v;
        }
        val_set(m, k, name, type, b, n);
        free(b);
    }
}

static void parse(machine *m, char *p)
{
    rkey *k = NULL;
    char *line = NULL;
    size_t cap = 0;
    if (!strncmp(p, "\xef\xbb\xbf", 3)) p += 3;
    while (*p) {
        size_t n = 0;
        for (;;) { /* one logical line: joins lines ending in '\' */
            char *e = strchr(p, '\n');
            size_t l = e ? (size_t)(e - p) : strlen(p);
            char *next = e ? e + 1 : p + l;
            while (l && (*p == ' ' || *p == '\t')) p++, l--;
            while (l && (p[l - 1] == '\r' || p[l - 1] == ' ' || p[l - 1] == '\t')) l--;
            if (n + l + 1 > cap) line = realloc(line, cap = 2 * (n + l + 1));
            memcpy(line + n, p, l);
            line[n += l] = 0;
            p = next;
            if (!*p || !n || line[n - 1] != '\\' || (line[0] != '"' && line[0] != '@')) break;
            line[--n] = 0;
        }
        if (n && line[0] == '[') {
            char *e = strrchr(line, ']');
            k = NULL;
            if (e && line[1] != '-') {
                *e = 0;
                k = key_create(m, line + 1);
            }
        } else if (k && n && (line[0] == '"' || line[0] == '@'))
            parse_value(m, k, line);
    }
    free(line);
    m->dirty = 0;
}

static void put_quoted(FILE *f, const char *s)
{
    fputc('"', f);
    for (; *s; s++) {
        if (*s == '\\' || *s == '"') fputc('\\', f);
        fputc(*s, f);
    }
    fputc('"', f);
}

/* REG_SZ that the "string" form holds exactly: one final NUL, no other NUL, CR or LF. */
static int plain_sz(const rval *v)
{
    if (v->type != REG_SZ || v->len < 2 || v->len % 2) return 0;
    for (uint32_t i = 0; i < v->len; i += 2) {
        int u = v->data[i] | v->data[i + 1] << 8;
        if ((u == 0) != (i + 2 == v->len) || u == '\n' || u == '\r') return 0;
    }
    return 1;
}

static char *serialize(machine *m, size_t *len)
{
    char *buf;
    FILE *f = open_memstream(&buf, len);
    fputs("Windows Registry Editor Version 5.00\n", f);
    for (int i = 0; i < m->nkeys; i++) {
        rkey *k = &m->keys[i];
        fprintf(f, "\n[%s]\n", k->path);
        for (int j = 0; j < k->nvals; j++) {
            rval *v = &k->vals[j];
            const uint8_t *d = v->data;
            if (*v->name) put_quoted(f, v->name);
            else fputc('@', f);
            fputc('=', f);
            if (plain_sz(v)) {
                char *s = malloc(v->len * 2 + 1);
                u16to8((const uint16_t *)d, v->len / 2, s, v->len * 2 + 1);
                put_quoted(f, s);
                free(s);
            } else if (v->type == REG_DWORD && v->len == 4)
                fprintf(f, "dword:%08x", d[0] | d[1] << 8 | d[2] << 16 | (uint32_t)d[3] << 24);
            else {
                if (v->type == REG_BINARY) fputs("hex:", f);
                else fprintf(f, "hex(%x):", v->type);
                for (uint32_t b = 0; b < v->len; b++) fprintf(f, b ? ",%02x" : "%02x", d[b]);
            }
            fputc('\n', f);
        }
    }
    fclose(f);
    return buf;
}

/* ---- the machine ---- */

machine *m_open(int write)
{
    static int warned;
    const char *path = getenv("STUB_MACHINE");
    stub_lock();
    machine *m = calloc(1, sizeof *m);
    m->write = write;
    m->fd = path ? open(path, (write ? O_RDWR : O_RDONLY) | O_CLOEXEC) : -1;
    if (m->fd < 0) {
        if (!warned++) fprintf(stderr, "winstub: cannot open machine file STUB_MACHINE=%s\n", path ? path : "(unset)");
        return m;
    }
    flock(m->fd, write ? LOCK_EX : LOCK_SH);
    char *text = NULL;
    size_t n = 0, cap = 0;
    for (ssize_t r = 1; r > 0; n += r) {
        if (n + 4096 > cap) text = realloc(text, cap = 2 * cap + 4096);
        r = read(m->fd, text + n, cap - n - 1);
        if (r < 0) r = 0;
    }
    text[n] = 0;
    parse(m, text);
    free(text);
    return m;
}

void m_close(machine *m)
{
    if (m->fd >= 0) {
        if (m->write && m->dirty) {
            size_t n, off = 0;
            char *s = serialize(m, &n);
            for (ssize_t w; off < n && (w = pwrite(m->fd, s + off, n - off, off)) > 0; off += w)
                ;
            if (ftruncate(m->fd, n)) perror("winstub: ftruncate");
            free(s);
        }
        flock(m->fd, LOCK_UN);
        close(m->fd);
    }
    for (int i = 0; i < m->nkeys; i++) {
        for (int j = 0; j < m->keys[i].nvals; j++) {
            free(m->keys[i].vals[j].name);
            free(m->keys[i].vals[j].data);
        }
        free(m->keys[i].vals);
        free(m->keys[i].path);
    }
    free(m->keys);
    free(m);
    stub_unlock();
}

/* ---- keys ---- */

/* If kpath lies below path, its next component (length in *len). */
static const char *below(const char *kpath, const char *path, int *len)
{
    size_t n = strlen(path);
    if (ci_ncmp(kpath, path, n) || kpath[n] != '\\') return NULL;
    const char *c = kpath + n + 1, *e = strchr(c, '\\');
    *len = e ? e - c : (int)strlen(c);
    return c;
}

/* A key exists when listed, when a listed key lies below it, or as a root. canon gets its
   spelling in the file. */
int key_exists(machine *m, const char *path, char *canon)
{
    size_t n = strlen(path);
    for (size_t i = 0; i < sizeof roots / sizeof *roots; i++)
        if (ci_eq(path, roots[i])) {
            if (canon) strcpy(canon, roots[i]);
            return 1;
        }
    for (int i = 0; i < m->nkeys; i++) {
        const char *k = m->keys[i].path;
        if (!ci_ncmp(k, path, n) && (k[n] == 0 || k[n] == '\\')) {
            if (canon) {
                memcpy(canon, k, n);
                canon[n] = 0;
            }
            return 1;
        }
    }
    return 0;
}

rkey *key_find(machine *m, const char *path)
{
    for (int i = 0; i < m->nkeys; i++)
        if (ci_eq(m->keys[i].path, path)) return &m->keys[i];
    return NULL;
}

rkey *key_create(machine *m, const char *path)
{
    rkey *k = key_find(m, path);
    if (k) return k;
    char buf[KEYMAX], canon[KEYMAX];
    snprintf(buf, sizeof buf, "%s", path);
    for (char *e = buf + strlen(buf); e; e = memrchr(buf, '\\', e - buf)) {
        char c = *e;
        *e = 0;
        int found = key_exists(m, buf, canon);
        *e = c;
        if (found) { /* spell the existing part as the file does */
            memcpy(buf, canon, strlen(canon));
            break;
        }
    }
    m->keys = realloc(m->keys, (m->nkeys + 1) * sizeof *m->keys);
    k = memset(&m->keys[m->nkeys++], 0, sizeof *k);
    k->path = strdup(buf);
    m->dirty = 1;
    return k;
}

void key_delete(machine *m, const char *path)
{
    char p[KEYMAX];
    int len, o = 0;
    snprintf(p, sizeof p, "%s", path);
    for (int i = 0; i < m->nkeys; i++) {
        rkey *k = &m->keys[i];
        if (ci_eq(k->path, p) || below(k->path, p, &len)) {
            for (int j = 0; j < k->nvals; j++) {
                free(k->vals[j].name);
                free(k->vals[j].data);
            }
            free(k->vals);
            free(k->path);
            m->dirty = 1;
        } else m->keys[o++] = *k;
    }
    m->nkeys = o;
}

/* The idx-th direct subkey of path, in file order (pointer into a key path, length in *len). */
const char *key_child(machine *m, const char *path, int idx, int *len)
{
    for (int i = 0, n = 0; i < m->nkeys; i++) {
        const char *c = below(m->keys[i].path, path, len), *d;
        int seen = 0, l2;
        for (int j = 0; c && j < i && !seen; j++)
            seen = (d = below(m->keys[j].path, path, &l2)) && l2 == *len && !ci_ncmp(c, d, l2);
        if (c && !seen && n++ == idx) return c;
    }
    return NULL;
}

/* ---- values ---- */

rval *val_find(rkey *k, const char *name)
{
    for (int i = 0; k && i < k->nvals; i++)
        if (ci_eq(k->vals[i].name, name ? name : "")) return &k->vals[i];
    return NULL;
}

void val_set(machine *m, rkey *k, const char *name, uint32_t type, const void *data, uint32_t len)
{
    rval *v = val_find(k, name);
    if (!v) {
        k->vals = realloc(k->vals, (k->nvals + 1) * sizeof *k->vals);
        v = &k->vals[k->nvals++];
        v->name = strdup(name ? name : "");
        v->data = NULL;
    }
    v->type = type;
    v->len = len;
    v->data = realloc(v->data, len + 1);
    if (len) memcpy(v->data, data, len);
    m->dirty = 1;
}

int val_delete(machine *m, rkey *k, const char *name)
{
    rval *v = val_find(k, name);
    if (!v) return 0;
    free(v->name);
    free(v->data);
    memmove(v, v + 1, (k->vals + --k->nvals - v) * sizeof *v);
    m->dirty = 1;
    return 1;
}

rval *m_value(machine *m, const char *path, const char *name)
{
    return val_find(key_find(m, path), name);
}

/* A REG_SZ / REG_EXPAND_SZ value as UTF-8. */
int val_str(const rval *v, char *out, size_t n)
{
    if (!v || (v->type != REG_SZ && v->type != REG_EXPAND_SZ)) return 0;
    const uint16_t *s = (const uint16_t *)v->data;
    size_t units = 0;
    while (units < v->len / 2 && s[units]) units++;
    u16to8(s, units, out, n);
    return 1;
}

uint32_t val_dword(const rval *v, uint32_t def)
{
    if (!v || v->len < 4) return def;
    return v->data[0] | v->data[1] << 8 | v->data[2] << 16 | (uint32_t)v->data[3] << 24;
}

/* ---- devices ---- */

static void strv_add(char ***v, int *n, const char *s)
{
    *v = realloc(*v, (*n + 1) * sizeof **v);
    (*v)[(*n)++] = strdup(s);
}

void strv_free(char **v, int n)
{
    while (n--) free(v[n]);
    free(v);
}

int m_devices(machine *m, char ***ids)
{
    char a[KEYMAX], b[KEYMAX], id[KEYMAX];
    const char *c;
    int n = 0, l;
    *ids = NULL;
    for (int i = 0; (c = key_child(m, ENUM_KEY, i, &l)); i++) {
        snprintf(a, sizeof a, "%s\\%.*s", ENUM_KEY, l, c);
        for (int j = 0; (c = key_child(m, a, j, &l)); j++) {
            snprintf(b, sizeof b, "%s\\%.*s", a, l, c);
            for (int k = 0; (c = key_child(m, b, k, &l)); k++) {
                snprintf(id, sizeof id, "%s\\%.*s", b + sizeof ENUM_KEY, l, c);
                strv_add(ids, &n, id);
            }
        }
    }
    return n;
}

/* Present as on Windows: the device key has its volatile Control subkey. */
int dev_present(machine *m, const char *id)
{
    char p[KEYMAX];
    snprintf(p, sizeof p, "%s\\%s\\Control", ENUM_KEY, id);
    return key_exists(m, p, NULL);
}

/* ---- registry handles ---- */

typedef struct { HKEY h; char *path; } hent;
static hent *htab;
static int nh;
static HKEY hnext = 0x1000;

static int predefined(HKEY h)
{
    uint64_t x = h;
    return (x >> 32 == 0 || x >> 32 == 0xffffffff) && (uint32_t)x >= 0x80000000 && (uint32_t)x <= 0x80000006;
}

HKEY h_new(const char *path)
{
    stub_lock();
    htab = realloc(htab, (nh + 1) * sizeof *htab);
    htab[nh].h = hnext;
    htab[nh++].path = strdup(path);
    HKEY h = hnext;
    hnext += 4;
    stub_unlock();
    return h;
}

int h_path(HKEY h, char *out)
{
    int ok = 0;
    if (predefined(h)) {
        strcpy(out, roots[(uint32_t)h - 0x80000000]);
        return 1;
    }
    stub_lock();
    for (int i = 0; i < nh && !ok; i++)
        if (htab[i].h == h) {
            strcpy(out, htab[i].path);
            ok = 1;
        }
    stub_unlock();
    return ok;
}

int h_close(HKEY h)
{
    int ok = predefined(h);
    stub_lock();
    for (int i = 0; i < nh && !ok; i++)
        if (htab[i].h == h) {
            free(htab[i].path);
            htab[i] = htab[--nh];
            ok = 1;
        }
    stub_unlock();
    return ok;
}
