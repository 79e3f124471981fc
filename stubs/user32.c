/*
 * user32 stand-in for Linux: a plain replacement for Windows desktops, written in C, so that
 * Solnetro.WPF.Desktop runs here. There are no desktops on Linux: OpenDesktop knows the two
 * an interactive Windows session has, "Default" and "Winlogon", and hands out a distinct
 * handle for each open; CloseDesktop forgets it. Errors are set in errno, which
 * Marshal.GetLastWin32Error reads. The build compiles it into user32.dll.so; on Windows the
 * real DLL is used.
 */
#include <errno.h>
#include <stdint.h>
#include <stdlib.h>
#include <strings.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_ENOUGH_MEMORY 8
#define MAX_OPEN 256

static intptr_t _open[MAX_OPEN];
static intptr_t _next = 0x40;

void *OpenDesktop(const char *name, int flags, int inherit, int access)
{
    int i;
    (void)flags, (void)inherit, (void)access;
    if (name == NULL || (strcasecmp(name, "Default") != 0 && strcasecmp(name, "Winlogon") != 0))
    {
        errno = ERROR_FILE_NOT_FOUND;
        return NULL;
    }
    for (i = 0; i < MAX_OPEN; i++)
        if (_open[i] == 0)
        {
            _open[i] = _next;
            _next += 4;
            return (void *)_open[i];
        }
    errno = ERROR_NOT_ENOUGH_MEMORY;
    return NULL;
}

int CloseDesktop(void *desktop)
{
    int i;
    for (i = 0; i < MAX_OPEN; i++)
        if (desktop != NULL && _open[i] == (intptr_t)desktop)
        {
            _open[i] = 0;
            return 1;
        }
    errno = ERROR_INVALID_HANDLE;
    return 0;
}
