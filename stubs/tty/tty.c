/*
 * tty.c - stands in for the modem-control lines of a real serial port (a null-modem cable
 * between the PC and the panel) on a pseudo-terminal.
 *
 * Mono's System.IO.Ports.SerialPort.Open sets DTR and RTS through the modem-line ioctls
 * TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC. A pty has no modem lines and answers them with ENOTTY
 * ("Inappropriate ioctl for device"), so Open fails on the panel stand-in's pty. Loaded with
 * LD_PRELOAD, this library answers those four requests for ptys only, as a null-modem cable
 * would: the lines the PC drives (DTR, RTS) keep what was last set, and the lines the cable
 * brings back from the panel (CTS from its RTS, DSR and CD from its DTR) read as on, the panel
 * being powered and ready; RI is off. Every other request, and every request on anything that
 * is not a pty, goes to the real ioctl.
 *
 * Build: gcc -shared -fPIC -O2 -o libtty.so tty.c -ldl
 * Use:   LD_PRELOAD=/path/to/libtty.so mono SettingPribors.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>

/* Lines driven by the PC, kept per pty (by device number). A new pty starts with both off. */
#define MAX_LINES 64
static struct { dev_t rdev; int bits; } lines[MAX_LINES];
static int countLines;

/* UNIX98 pty slaves (/dev/pts/N) have majors 136..143, BSD-style slaves (/dev/ttyp*) 3,
   the masters /dev/ptmx 5:2 and BSD-style masters 2. */
static int is_pty(int fd, dev_t *rdev)
{
    struct stat st;
    unsigned int maj;
    if (fstat(fd, &st) != 0 || !S_ISCHR(st.st_mode))
        return 0;
    maj = major(st.st_rdev);
    *rdev = st.st_rdev;
    return (maj >= 136 && maj <= 143) || maj == 3 || maj == 2 || (maj == 5 && minor(st.st_rdev) == 2);
}

static int *line_bits(dev_t rdev)
{
    int i;
    for (i = 0; i < countLines; i++)
        if (lines[i].rdev == rdev)
            return &lines[i].bits;
    if (countLines == MAX_LINES)
        countLines = 0; /* oldest entries are reused */
    lines[countLines].rdev = rdev;
    lines[countLines].bits = 0;
    return &lines[countLines++].bits;
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    dev_t rdev;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    if ((request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)
        && is_pty(fd, &rdev))
    {
        int *bits = line_bits(rdev);
        int *val = (int *)arg;
        switch (request)
        {
        case TIOCMGET:
            *val = (*bits & (TIOCM_DTR | TIOCM_RTS)) | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
            break;
        case TIOCMSET:
            *bits = *val & (TIOCM_DTR | TIOCM_RTS);
            break;
        case TIOCMBIS:
            *bits |= *val & (TIOCM_DTR | TIOCM_RTS);
            break;
        case TIOCMBIC:
            *bits &= ~(*val & (TIOCM_DTR | TIOCM_RTS));
            break;
        }
        return 0;
    }

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    return real_ioctl(fd, request, arg);
}
