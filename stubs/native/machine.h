/* Shared core of the Windows stand-ins: the machine file (Windows .reg text named by
   STUB_MACHINE), its registry tree and the registry handle table. */
#ifndef MACHINE_H
#define MACHINE_H

#include <stddef.h>
#include <stdint.h>

#define EXPORT __attribute__((visibility("default")))
#define KEYMAX 1024 /* longest key path, in bytes */

typedef uintptr_t HKEY;
typedef int BOOL;

enum { REG_NONE, REG_SZ, REG_EXPAND_SZ, REG_BINARY, REG_DWORD, REG_MULTI_SZ = 7 };

enum {
    ERROR_FILE_NOT_FOUND = 2,
    ERROR_ACCESS_DENIED = 5,
    ERROR_INVALID_HANDLE = 6,
    ERROR_INVALID_DATA = 13,
    ERROR_SHARING_VIOLATION = 32,
    ERROR_INVALID_PARAMETER = 87,
    ERROR_INSUFFICIENT_BUFFER = 122,
    ERROR_MORE_DATA = 234,
    ERROR_NO_MORE_ITEMS = 259,
    ERROR_KEY_DELETED = 1018,
};

#define HKLM "HKEY_LOCAL_MACHINE"
#define ENUM_KEY HKLM "\\SYSTEM\\CurrentControlSet\\Enum"
#define CLASS_KEY HKLM "\\SYSTEM\\CurrentControlSet\\Control\\Class"
#define DEVCLASSES_KEY HKLM "\\SYSTEM\\CurrentControlSet\\Control\\DeviceClasses"
#define COMDB_KEY HKLM "\\SYSTEM\\CurrentControlSet\\Control\\COM Name Arbiter"
#define FTD2XX_KEY HKLM "\\HARDWARE\\FTD2XX"

/* A value: Windows type and raw bytes (strings UTF-16LE with their NUL). */
typedef struct { char *name; uint32_t type; uint8_t *data; uint32_t len; } rval;
/* A key listed in the file; keys above listed ones exist implicitly. */
typedef struct { char *path; rval *vals; int nvals; } rkey;
typedef struct { rkey *keys; int nkeys; int fd, write, dirty; } machine;

/* One recursive lock around all state of the library. */
void stub_lock(void);
void stub_unlock(void);

/* Opens, locks and parses the machine file (empty if it cannot be opened); m_close writes it
   back when changed and releases everything. The lock is held in between. */
machine *m_open(int write);
void m_close(machine *m);

int key_exists(machine *m, const char *path, char *canon);
rkey *key_find(machine *m, const char *path);
rkey *key_create(machine *m, const char *path); /* moves keys: drop older rkey pointers */
void key_delete(machine *m, const char *path);  /* with its subtree */
const char *key_child(machine *m, const char *path, int idx, int *len);

rval *val_find(rkey *k, const char *name);
void val_set(machine *m, rkey *k, const char *name, uint32_t type, const void *data, uint32_t len);
int val_delete(machine *m, rkey *k, const char *name);
rval *m_value(machine *m, const char *path, const char *name);
int val_str(const rval *v, char *out, size_t n);
uint32_t val_dword(const rval *v, uint32_t def);

/* Instance ids ("A\B\C") of all device keys under Enum; free with strv_free. */
int m_devices(machine *m, char ***ids);
void strv_free(char **v, int n);
int dev_present(machine *m, const char *id);

int ci_ncmp(const char *a, const char *b, size_t n);
int ci_eq(const char *a, const char *b);
size_t u16len(const uint16_t *s);
size_t u16to8(const uint16_t *s, size_t n, char *out, size_t outsz);
size_t u8to16(const char *s, uint16_t *out, size_t max);

/* Registry handles: never reused; predefined HKEY_* values map to root names. */
HKEY h_new(const char *path);
int h_path(HKEY h, char *out);
int h_close(HKEY h);

#endif
