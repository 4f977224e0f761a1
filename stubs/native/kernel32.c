/* Stand-in for Windows' kernel32.dll: CreateFile/CloseHandle on \\.\COMn. A port exists when a
   present device's PortName names it; it opens exclusively, also across processes, through an
   flock on <directory of the machine file>/COMn.lock. */
#define _GNU_SOURCE
#include "machine.h"

#include <errno.h>
#include <fcntl.h>
#include <libgen.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <unistd.h>

#define ERROR_TOO_MANY_OPEN_FILES 4

static int ports[64], nports; /* the fds handed out as port handles */

/* Whether a present device has the port called name; port gets its PortName spelling. */
static int find_port(const char *name, char port[64])
{
    char **ids, key[KEYMAX];
    machine *m = m_open(0);
    int n = m_devices(m, &ids), found = 0;
    for (int i = 0; i < n && !found; i++) {
        snprintf(key, sizeof key, "%s\\%s\\Device Parameters", ENUM_KEY, ids[i]);
        found = dev_present(m, ids[i]) && val_str(m_value(m, key, "PortName"), port, 64) && ci_eq(port, name);
    }
    strv_free(ids, n);
    m_close(m);
    return found;
}

EXPORT int CreateFile(const char *name, uint32_t access, int share, int sa, int disposition, int flags, int tmpl)
{
    char port[64], lockfile[KEYMAX + 80];
    const char *machine_file = getenv("STUB_MACHINE");
    if (!strncmp(name, "\\\\.\\", 4)) name += 4;
    if (!machine_file || !find_port(name, port)) {
        errno = ERROR_FILE_NOT_FOUND;
        return -1;
    }
    char *dir = strdup(machine_file);
    snprintf(lockfile, sizeof lockfile, "%s/%s.lock", dirname(dir), port);
    free(dir);
    int fd = open(lockfile, O_RDWR | O_CREAT | O_CLOEXEC, 0666);
    if (fd >= 0 && flock(fd, LOCK_EX | LOCK_NB)) {
        close(fd);
        fd = -1;
    }
    if (fd < 0) {
        errno = ERROR_ACCESS_DENIED;
        return -1;
    }
    stub_lock();
    int full = nports == sizeof ports / sizeof *ports;
    if (!full) ports[nports++] = fd;
    stub_unlock();
    if (full) {
        close(fd);
        errno = ERROR_TOO_MANY_OPEN_FILES;
        return -1;
    }
    return fd;
}

EXPORT BOOL CloseHandle(int h)
{
    int found = 0;
    stub_lock();
    for (int i = 0; i < nports && !found; i++)
        if (ports[i] == h) {
            ports[i] = ports[--nports];
            found = 1;
        }
    stub_unlock();
    if (!found) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    return close(h) == 0;
}
