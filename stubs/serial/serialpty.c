/* Stand-in for a serial port's modem lines on a pseudo-terminal, the socat pty pairs that stand in
 * for the dome's serial line and the GSM modem. Mono's SerialPort sets DTR and RTS when it opens a
 * port (TIOCMGET, then TIOCMSET); Linux answers ENOTTY for a pty, which fails the open. Loaded with
 * LD_PRELOAD by run.sh and test.sh, this lets those calls on a pty succeed with no line raised. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real)(int, unsigned long, ...);
	va_list args;
	va_start(args, request);
	void *argument = va_arg(args, void *);
	va_end(args);
	if (!real)
		real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	int result = real(fd, request, argument);
	if (result == -1 && errno == ENOTTY &&
	    (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
		if (request == TIOCMGET)
			*(int *)argument = 0;
		return 0;
	}
	return result;
}
