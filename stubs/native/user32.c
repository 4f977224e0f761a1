/* Stand-in for Windows' user32.dll: the window-manager calls of the program (system menu,
   button shield, device notifications), which here just succeed. */
#include "machine.h"

static uintptr_t next_notification = 0xde0000;

EXPORT uintptr_t GetSystemMenu(uintptr_t hwnd, BOOL revert) { return 0x5e0000; }

EXPORT BOOL AppendMenu(uintptr_t menu, int flags, int id, const char *text) { return 1; }

EXPORT BOOL InsertMenu(uintptr_t menu, int position, int flags, int id, const char *text) { return 1; }

EXPORT intptr_t SendMessage(uintptr_t hwnd, uint32_t msg, uint32_t wparam, uint32_t lparam) { return 0; }

EXPORT uintptr_t RegisterDeviceNotification(uintptr_t hwnd, void *filter, int flags)
{
    stub_lock();
    uintptr_t h = next_notification += 4;
    stub_unlock();
    return h;
}

EXPORT BOOL UnregisterDeviceNotification(uintptr_t h) { return 1; }
