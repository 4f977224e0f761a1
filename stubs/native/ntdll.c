/* Stand-in for Windows' ntdll.dll: ZwQueryKey's KeyNameInformation, the kernel's name
   (\REGISTRY\MACHINE\...) of a registry handle from advapi32 or setupapi. */
#include "machine.h"

#include <stdio.h>
#include <string.h>

#define STATUS_INVALID_HANDLE 0xC0000008
#define STATUS_INVALID_PARAMETER 0xC000000D
#define STATUS_BUFFER_TOO_SMALL 0xC0000023
#define STATUS_KEY_DELETED 0xC000017C

static const char *const kernel_names[][2] = {
    { "HKEY_LOCAL_MACHINE", "\\REGISTRY\\MACHINE" },
    { "HKEY_USERS", "\\REGISTRY\\USER" },
    { "HKEY_CURRENT_USER", "\\REGISTRY\\USER\\.DEFAULT" },
    { "HKEY_CLASSES_ROOT", "\\REGISTRY\\MACHINE\\SOFTWARE\\Classes" },
    { "HKEY_CURRENT_CONFIG", "\\REGISTRY\\MACHINE\\SYSTEM\\CurrentControlSet\\Hardware Profiles\\Current" },
};

EXPORT uint32_t ZwQueryKey(HKEY h, int infoClass, uint8_t *buf, uint32_t len, uint32_t *size)
{
    char path[KEYMAX], full[2 * KEYMAX] = "";
    uint16_t name[2 * KEYMAX];
    if (!h_path(h, path)) return STATUS_INVALID_HANDLE;
    if (infoClass != 3) return STATUS_INVALID_PARAMETER; /* only KeyNameInformation */
    machine *m = m_open(0);
    int ok = key_exists(m, path, NULL);
    m_close(m);
    if (!ok) return STATUS_KEY_DELETED;
    for (size_t i = 0; i < sizeof kernel_names / sizeof *kernel_names; i++) {
        size_t n = strlen(kernel_names[i][0]);
        if (!ci_ncmp(path, kernel_names[i][0], n) && (!path[n] || path[n] == '\\'))
            snprintf(full, sizeof full, "%s%s", kernel_names[i][1], path + n);
    }
    uint32_t bytes = 2 * u8to16(full, name, 2 * KEYMAX);
    if (size) *size = 4 + bytes;
    if (len < 4 + bytes) return STATUS_BUFFER_TOO_SMALL;
    memcpy(buf, &bytes, 4);
    memcpy(buf + 4, name, bytes);
    return 0;
}
