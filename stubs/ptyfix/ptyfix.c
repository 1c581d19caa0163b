/* LD_PRELOAD shim, not a stand-in for a library: lets Mono's SerialPort work on a pty (socat).
 * Linux ptys reject the modem-line ioctls TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC with ENOTTY, which
 * Mono uses for DTR/RTS, so SerialPort.Open() fails. Those four succeed here (no lines set);
 * every other ioctl goes through unchanged.
 * Build: gcc -shared -fPIC -o libptyfix.so ptyfix.c -ldl
 * Use:   LD_PRELOAD=/path/to/libptyfix.so mono ...
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int rc;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	rc = real_ioctl(fd, request, arg);
	if (rc == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
		if (request == TIOCMGET && arg)
			*(int *)arg = 0;
		errno = 0;
		rc = 0;
	}
	return rc;
}
