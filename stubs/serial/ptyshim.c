/* Stand-in for a serial cable's modem lines. The devices the programs talk to (tag readers, the bolus receiver,
 * barcode printers) are reached here through a socat pseudo-terminal pair; a pty has no modem lines, and Mono's
 * SerialPort fails to open it when the modem-line ioctls say so. Loaded with LD_PRELOAD, this answers those ioctls
 * (TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC) on a terminal that has none, as a cable with every line up would, and
 * passes every other call to the C library.
 *   gcc -shared -fPIC -o stubs/serial/ptyshim.so stubs/serial/ptyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...) = 0;
    va_list ap;
    void *arg;
    int result;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL))
    {
        if (request == TIOCMGET)
        {
            *(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
            return 0;
        }
        if (request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)
            return 0;
    }
    return result;
}
