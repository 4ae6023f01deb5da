/*
 * Stand-in for the Windows CE file system and serial driver, for the programs run under Mono (LD_PRELOAD).
 *
 * - File calls get their path translated the way Windows CE would read it:
 *     `\` becomes `/`;
 *     a rooted CE folder (\FlashDisk, \Hard Disk, \Storage_Card, \Temp, \Windows; any case, also as Mono
 *     gives it with MONO_IOMAP=all: /FlashDisk/...) lands in the data folder ($CEPATHS_ROOT, else the
 *     working folder at start);
 *     below those folders names match without regard to case, as on CE;
 *     "file:" of an assembly CodeBase is dropped (CE gives CodeBase as a plain path).
 * - mkdir of a translated path creates its parents.
 * - The modem-line ioctls (TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC) on a pseudo-terminal, which the kernel
 *   refuses, are answered here: the lines keep the state the calls set.
 * - The system clock: the time of day (time, gettimeofday, clock_gettime CLOCK_REALTIME) is this machine's
 *   clock plus the offset in <data folder>/.clock (8 bytes, nanoseconds; written by the SetSystemTime of the
 *   WindowsCE stand-in). The machine's own clock is never changed.
 * - uname tells the release of Windows CE 7 (Environment.OSVersion), not the Linux kernel's.
 * - A program that a program starts (execve of mono with "<CE path>.exe") gets its path as CE reads it, so it
 *   finds the libraries beside it and runs as when started by stubs/start.sh.
 *
 * Built by stubs/build.sh: gcc -shared -fPIC -O2 -o build/libcepaths.so cepaths.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <limits.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/ioctl.h>
#include <sys/mman.h>
#include <sys/utsname.h>
#include <stdint.h>
#include <time.h>
#include <sys/stat.h>
#include <sys/statfs.h>
#include <sys/statvfs.h>
#include <sys/time.h>
#include <termios.h>
#include <unistd.h>
#include <utime.h>

#define REAL(name) static __typeof__(name) *real_##name; \
    if (!real_##name) real_##name = (__typeof__(name) *)dlsym(RTLD_NEXT, #name)

static char root[PATH_MAX];
static const char *ce_dirs[] = { "FlashDisk", "Hard Disk", "Storage_Card", "Temp", "Windows", NULL };

__attribute__((constructor)) static void cepaths_init(void)
{
    const char *r = getenv("CEPATHS_ROOT");
    if (r && *r) snprintf(root, sizeof root, "%s", r);
    else if (!getcwd(root, sizeof root)) root[0] = 0;
}

/* The offset of the system clock, mapped from <root>/.clock so that a change shows in every program at once. */
static volatile int64_t *clock_offset;

static int64_t offset_ns(void)
{
    static int tried;
    if (!tried && root[0])
    {
        tried = 1;
        char path[PATH_MAX];
        snprintf(path, sizeof path, "%s/.clock", root);
        REAL(open);
        int fd = real_open(path, O_RDWR | O_CREAT, 0666);
        struct stat st;
        if (fd >= 0 && fstat(fd, &st) == 0 && (st.st_size >= 8 || ftruncate(fd, 8) == 0))
        {
            void *m = mmap(NULL, 8, PROT_READ, MAP_SHARED, fd, 0);
            if (m != MAP_FAILED) clock_offset = m;
        }
        if (fd >= 0) close(fd);
    }
    return clock_offset ? *clock_offset : 0;
}

int clock_gettime(clockid_t id, struct timespec *ts)
{
    REAL(clock_gettime);
    int r = real_clock_gettime(id, ts);
    if (r == 0 && (id == CLOCK_REALTIME || id == CLOCK_REALTIME_COARSE))
    {
        int64_t ns = (int64_t)ts->tv_sec * 1000000000 + ts->tv_nsec + offset_ns();
        ts->tv_sec = ns / 1000000000;
        ts->tv_nsec = ns % 1000000000;
    }
    return r;
}

int gettimeofday(struct timeval *tv, void *tz)
{
    struct timespec ts;
    if (!tv) return 0;
    if (clock_gettime(CLOCK_REALTIME, &ts) != 0) return -1;
    tv->tv_sec = ts.tv_sec;
    tv->tv_usec = ts.tv_nsec / 1000;
    return 0;
}

time_t time(time_t *t)
{
    struct timespec ts;
    clock_gettime(CLOCK_REALTIME, &ts);
    if (t) *t = ts.tv_sec;
    return ts.tv_sec;
}

int uname(struct utsname *u)
{
    REAL(uname);
    int r = real_uname(u);
    if (r == 0) snprintf(u->release, sizeof u->release, "7.0.0");
    return r;
}

/* Replaces each component after `from` (an offset into p) by an existing entry whose name differs only in case. */
static void match_case(char *p, size_t from)
{
    struct stat st;
    static int (*real_lstat)(const char *, struct stat *);
    static DIR *(*real_opendir)(const char *);
    if (!real_lstat) real_lstat = dlsym(RTLD_NEXT, "lstat");
    if (!real_opendir) real_opendir = dlsym(RTLD_NEXT, "opendir");
    char *s = p + from;
    while (*s == '/') s++;
    while (*s)
    {
        char *e = strchr(s, '/');
        if (e) *e = 0;
        if (real_lstat(p, &st) != 0)
        {
            char *parent = s - 1;
            *parent = 0;
            DIR *d = real_opendir(parent == p ? "/" : p);
            *parent = '/';
            if (d)
            {
                struct dirent *de;
                while ((de = readdir(d)))
                {
                    if (strlen(de->d_name) == strlen(s) && strcasecmp(de->d_name, s) == 0)
                    {
                        memcpy(s, de->d_name, strlen(s));
                        break;
                    }
                }
                closedir(d);
            }
        }
        if (!e) break;
        *e = '/';
        s = e + 1;
    }
}

/* The path as CE reads it; returns p itself when nothing changes. */
static const char *ce(const char *p, char *buf)
{
    if (!p || !*p) return p;
    const char *f = strstr(p, "file:");
    if (f && (f == p || f[-1] == '/') && f[5] == '/') p = f + 5;
    char tmp[PATH_MAX];
    snprintf(tmp, sizeof tmp, "%s", p);
    for (char *c = tmp; *c; c++) if (*c == '\\') *c = '/';
    /* A rooted CE folder: at the start, or after the working folder that Mono put in front of "\FlashDisk". */
    const char *rest = tmp;
    char *dbl = strstr(tmp, "//");
    if (dbl && p[dbl - tmp + 1] == '\\') rest = dbl + 1;
    if (*rest == '/' && root[0])
    {
        const char *name = rest;
        while (*name == '/') name++;
        for (int i = 0; ce_dirs[i]; i++)
        {
            size_t n = strlen(ce_dirs[i]);
            if (strncasecmp(name, ce_dirs[i], n) == 0 && (name[n] == 0 || name[n] == '/'))
            {
                size_t r = strlen(root);
                snprintf(buf, PATH_MAX, "%s/%s%s", root, ce_dirs[i], name + n);
                match_case(buf, r + 1 + n);
                return buf;
            }
        }
    }
    if (strcmp(tmp, p) == 0) return p;
    strcpy(buf, tmp);
    return buf;
}

static void make_parents(const char *path)
{
    REAL(mkdir);
    char tmp[PATH_MAX];
    snprintf(tmp, sizeof tmp, "%s", path);
    for (char *c = tmp + 1; *c; c++)
    {
        if (*c != '/') continue;
        *c = 0;
        real_mkdir(tmp, 0777);
        *c = '/';
    }
}

#define PATH1(ret, name, params, args) \
    ret name params { char b[PATH_MAX]; REAL(name); path = ce(path, b); return real_##name args; }

static int open_mode(int flags, va_list ap) { return (flags & (O_CREAT | O_TMPFILE)) ? va_arg(ap, int) : 0; }

int open(const char *path, int flags, ...)
{
    va_list ap; va_start(ap, flags); int mode = open_mode(flags, ap); va_end(ap);
    char b[PATH_MAX]; REAL(open); return real_open(ce(path, b), flags, mode);
}
int open64(const char *path, int flags, ...)
{
    va_list ap; va_start(ap, flags); int mode = open_mode(flags, ap); va_end(ap);
    char b[PATH_MAX]; REAL(open64); return real_open64(ce(path, b), flags, mode);
}
int openat(int dirfd, const char *path, int flags, ...)
{
    va_list ap; va_start(ap, flags); int mode = open_mode(flags, ap); va_end(ap);
    char b[PATH_MAX]; REAL(openat); return real_openat(dirfd, ce(path, b), flags, mode);
}
int openat64(int dirfd, const char *path, int flags, ...)
{
    va_list ap; va_start(ap, flags); int mode = open_mode(flags, ap); va_end(ap);
    char b[PATH_MAX]; REAL(openat64); return real_openat64(dirfd, ce(path, b), flags, mode);
}
int __open_2(const char *path, int flags) { return open(path, flags); }
int __open64_2(const char *path, int flags) { return open64(path, flags); }

PATH1(int, creat, (const char *path, mode_t mode), (path, mode))
PATH1(int, creat64, (const char *path, mode_t mode), (path, mode))
PATH1(FILE *, fopen, (const char *path, const char *mode), (path, mode))
PATH1(FILE *, fopen64, (const char *path, const char *mode), (path, mode))
PATH1(int, stat, (const char *path, struct stat *st), (path, st))
PATH1(int, lstat, (const char *path, struct stat *st), (path, st))
PATH1(int, stat64, (const char *path, struct stat64 *st), (path, st))
PATH1(int, lstat64, (const char *path, struct stat64 *st), (path, st))
PATH1(int, fstatat, (int dirfd, const char *path, struct stat *st, int flags), (dirfd, path, st, flags))
PATH1(int, fstatat64, (int dirfd, const char *path, struct stat64 *st, int flags), (dirfd, path, st, flags))
PATH1(int, statfs, (const char *path, struct statfs *st), (path, st))
PATH1(int, statvfs, (const char *path, struct statvfs *st), (path, st))
PATH1(int, access, (const char *path, int mode), (path, mode))
PATH1(int, faccessat, (int dirfd, const char *path, int mode, int flags), (dirfd, path, mode, flags))
PATH1(DIR *, opendir, (const char *path), (path))
PATH1(int, unlink, (const char *path), (path))
PATH1(int, unlinkat, (int dirfd, const char *path, int flags), (dirfd, path, flags))
PATH1(int, remove, (const char *path), (path))
PATH1(int, rmdir, (const char *path), (path))
PATH1(int, chdir, (const char *path), (path))
PATH1(int, chmod, (const char *path, mode_t mode), (path, mode))
PATH1(int, truncate, (const char *path, off_t len), (path, len))
PATH1(int, utime, (const char *path, const struct utimbuf *t), (path, t))
PATH1(int, utimes, (const char *path, const struct timeval t[2]), (path, t))
PATH1(int, utimensat, (int dirfd, const char *path, const struct timespec t[2], int flags), (dirfd, path, t, flags))
PATH1(ssize_t, readlink, (const char *path, char *out, size_t len), (path, out, len))
PATH1(char *, realpath, (const char *path, char *out), (path, out))

/* The stat entry points that binaries built before glibc 2.33 call (x86_64: ver is 1, struct stat as the kernel's). */
int __xstat(int ver, const char *path, struct stat *st) { return stat(path, st); }
int __lxstat(int ver, const char *path, struct stat *st) { return lstat(path, st); }
int __xstat64(int ver, const char *path, struct stat64 *st) { return stat64(path, st); }
int __lxstat64(int ver, const char *path, struct stat64 *st) { return lstat64(path, st); }
int __fxstatat(int ver, int dirfd, const char *path, struct stat *st, int flags) { return fstatat(dirfd, path, st, flags); }
int __fxstatat64(int ver, int dirfd, const char *path, struct stat64 *st, int flags) { return fstatat64(dirfd, path, st, flags); }

int mkdir(const char *path, mode_t mode)
{
    char b[PATH_MAX]; REAL(mkdir);
    const char *p = ce(path, b);
    if (p != path) make_parents(p);
    return real_mkdir(p, mode);
}
int mkdirat(int dirfd, const char *path, mode_t mode)
{
    char b[PATH_MAX]; REAL(mkdirat);
    const char *p = ce(path, b);
    if (p != path && p[0] == '/') make_parents(p);
    return real_mkdirat(dirfd, p, mode);
}
int rename(const char *from, const char *to)
{
    char b1[PATH_MAX], b2[PATH_MAX]; REAL(rename);
    return real_rename(ce(from, b1), ce(to, b2));
}
int renameat(int fd1, const char *from, int fd2, const char *to)
{
    char b1[PATH_MAX], b2[PATH_MAX]; REAL(renameat);
    return real_renameat(fd1, ce(from, b1), fd2, ce(to, b2));
}
int link(const char *from, const char *to)
{
    char b1[PATH_MAX], b2[PATH_MAX]; REAL(link);
    return real_link(ce(from, b1), ce(to, b2));
}
int symlink(const char *target, const char *path)
{
    char b[PATH_MAX]; REAL(symlink);
    return real_symlink(target, ce(path, b));
}

int execve(const char *file, char *const argv[], char *const envp[])
{
    REAL(execve);
    char *args[256], bufs[4][PATH_MAX];
    int n = 0, translated = 0;
    for (; argv[n] && n < 255; n++)
    {
        const char *a = argv[n];
        size_t len = strlen(a);
        args[n] = (char *)a;
        if (n > 0 && translated < 4 && len > 4 && strcasecmp(a + len - 4, ".exe") == 0 && (strchr(a, '\\') || strstr(a, "file:")))
            args[n] = (char *)ce(a, bufs[translated++]);
    }
    args[n] = NULL;
    return real_execve(file, argv[n] ? argv : args, envp);
}

/* Modem lines of pseudo-terminals (by descriptor): the peer's lines (CTS, DSR, CD) read as present. */
static int modem[4096];

int ioctl(int fd, unsigned long req, ...)
{
    va_list ap; va_start(ap, req); void *arg = va_arg(ap, void *); va_end(ap);
    REAL(ioctl);
    int r = real_ioctl(fd, req, arg);
    if (r == 0 || (errno != ENOTTY && errno != EINVAL) || fd < 0 || fd >= 4096) return r;
    if (req != TIOCMGET && req != TIOCMSET && req != TIOCMBIS && req != TIOCMBIC) return r;
    struct termios t;
    if (tcgetattr(fd, &t) != 0) return r;
    int *lines = &modem[fd];
    if (!(*lines & 0x10000)) *lines = 0x10000 | TIOCM_CTS | TIOCM_DSR | TIOCM_CAR;
    int bits = (req == TIOCMGET) ? 0 : *(int *)arg & ~0x10000;
    if (req == TIOCMGET) *(int *)arg = *lines & ~0x10000;
    else if (req == TIOCMSET) *lines = 0x10000 | bits;
    else if (req == TIOCMBIS) *lines |= bits;
    else *lines &= ~bits;
    errno = 0;
    return 0;
}

int close(int fd)
{
    REAL(close);
    if (fd >= 0 && fd < 4096) modem[fd] = 0;
    return real_close(fd);
}
