/*
 * Stand-in for the window handling of Windows CE (GWES) on the X display the programs run on (Xvfb has no window
 * manager): started by stubs/start.sh before the program, it runs until that start.sh or the display ends.
 * - A tap activates the top-level window it lands on; a window that is shown, or that a program activates
 *   (Form.Activate, ShowDialog), becomes the active one; when the active window is hidden, the top-most shown
 *   window becomes active. Mono's X11 driver learns of activation only from the root window's _NET_ACTIVE_WINDOW
 *   property: on each change it sends WM_ACTIVATE to the window that lost it and to the one that got it
 *   (Deactivate, Activated), and Form.ActiveForm reads it. So this sets that property before the tap goes on to
 *   the window, and when the driver asks for it with a _NET_ACTIVE_WINDOW message. The driver's own popups
 *   (override-redirect: drop-down lists, tool tips) take no activation. A window just shown stays active when the
 *   driver at once asks for the window it took that from: once a modal form has closed over another, the driver
 *   takes the outer modal form's forms for strangers and hands activation back to it whenever one is shown (the
 *   task editor's HART menu, shown again, lost it at once and hid itself).
 * - A top-level window that sets no position opens at the screen's top-left corner. Mono's driver gives such a
 *   form the next of its stacked default places (22,22, 44,44 ... 154,154) and names it in the size hints as if
 *   the program had; a window first shown at that place is moved to 0,0. Windows placed elsewhere, and all other
 *   requests to move, size, stack or show a window, are carried out as asked.
 * - A tap is user activity for the power manager: it signals the named event "PowerManager/UserActivity_Active"
 *   (ScreenSaver.exe ends on it), kept as SelreFen.OS.NativeEvent keeps a named event: the 8-byte block
 *   (signalled, manual reset) in $TMPDIR/SelreFen.IPC/event.PowerManager_UserActivity_Active, which this
 *   creates at its start when missing, as the power manager does at boot: manual reset, not signalled.
 * Once it handles the display it goes on in the background and prints its process id; when another window
 * manager already runs on the display, it says so and ends.
 *
 * Built by stubs/build.sh: gcc -O2 -o build/gwes gwes.c -lX11
 */
#include <X11/Xatom.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <unistd.h>

static Display *display;
static Window root, active, shown_over; /* shown_over: what the window shown last took activation from */
static Atom net_active_window;
static int *user_active; /* the event's block: [0] signalled, [1] manual reset */

static int other_manager(Display *d, XErrorEvent *e)
{
    fprintf(stderr, "[WindowsCE stand-in] gwes: another window manager runs on this display\n");
    _exit(0);
}

static int ignore(Display *d, XErrorEvent *e) /* a window may be gone by the time it is asked about */
{
    return 0;
}

static void open_user_active(void)
{
    const char *tmp = getenv("TMPDIR");
    char path[4096];
    struct stat st;
    snprintf(path, sizeof path, "%s/SelreFen.IPC", tmp && *tmp ? tmp : "/tmp");
    mkdir(path, 0777);
    snprintf(path + strlen(path), sizeof path - strlen(path), "/event.PowerManager_UserActivity_Active");
    int fd = open(path, O_RDWR | O_CREAT, 0666);
    if (fd < 0 || fstat(fd, &st) < 0) return;
    int created = st.st_size < 8;
    if (created && ftruncate(fd, 8) < 0) return;
    void *p = mmap(NULL, 8, PROT_READ | PROT_WRITE, MAP_SHARED, fd, 0);
    close(fd);
    if (p == MAP_FAILED) return;
    user_active = p;
    if (created) user_active[1] = 1;
}

static void activate(Window w)
{
    active = w;
    shown_over = None;
    XChangeProperty(display, root, net_active_window, XA_WINDOW, 32, PropModeReplace, (unsigned char *)&w, 1);
}

/* A shown top-level window that can be active (not one of the driver's own popups). */
static int activatable(Window w)
{
    XWindowAttributes a;
    return w != None && XGetWindowAttributes(display, w, &a) && a.map_state == IsViewable && !a.override_redirect;
}

/* Where Mono's driver put a form that sets no position, and it has not moved since. */
static int default_place(Window w)
{
    XWindowAttributes a;
    XSizeHints hints;
    long supplied;
    if (!XGetWindowAttributes(display, w, &a) || !XGetWMNormalHints(display, w, &hints, &supplied)) return 0;
    return (hints.flags & PPosition) && hints.x == a.x && hints.y == a.y
           && a.x == a.y && a.x % 22 == 0 && a.x >= 22 && a.x <= 154;
}

static void activate_top_most(void)
{
    Window r, p, *children;
    unsigned int n;
    Window top = None;
    if (XQueryTree(display, root, &r, &p, &children, &n)) {
        while (n-- > 0 && top == None)
            if (activatable(children[n])) top = children[n];
        if (children) XFree(children);
    }
    activate(top);
}

int main(void)
{
    XEvent e;
    if (!(display = XOpenDisplay(NULL))) {
        fprintf(stderr, "[WindowsCE stand-in] gwes: no display\n");
        return 1;
    }
    root = DefaultRootWindow(display);
    net_active_window = XInternAtom(display, "_NET_ACTIVE_WINDOW", False);
    XSetErrorHandler(other_manager);
    XSelectInput(display, root, SubstructureRedirectMask | SubstructureNotifyMask);
    XSync(display, False);
    XSetErrorHandler(ignore);
    /* Every press passes here first (the pointer waits), then goes on to the window it landed on. */
    XGrabButton(display, AnyButton, AnyModifier, root, False, ButtonPressMask, GrabModeSync, GrabModeAsync, None, None);
    XSync(display, False);
    open_user_active();
    pid_t child = fork();
    if (child != 0) {
        printf("%d\n", (int)child);
        fflush(stdout);
        _exit(child < 0);
    }
    freopen("/dev/null", "w", stdout);
    for (;;) {
        XNextEvent(display, &e);
        switch (e.type) {
        case ButtonPress:
            if (user_active) __atomic_exchange_n(&user_active[0], 1, __ATOMIC_SEQ_CST);
            if (e.xbutton.subwindow != active && activatable(e.xbutton.subwindow)) activate(e.xbutton.subwindow);
            XAllowEvents(display, ReplayPointer, e.xbutton.time);
            break;
        case ClientMessage:
            if (e.xclient.message_type == net_active_window && e.xclient.window != shown_over)
                activate(e.xclient.window);
            break;
        case MapRequest: {
            Window over = active;
            if (default_place(e.xmaprequest.window)) XMoveWindow(display, e.xmaprequest.window, 0, 0);
            XMapWindow(display, e.xmaprequest.window);
            activate(e.xmaprequest.window);
            shown_over = over;
            break;
        }
        case ConfigureRequest: {
            XWindowChanges c = { e.xconfigurerequest.x, e.xconfigurerequest.y, e.xconfigurerequest.width,
                                 e.xconfigurerequest.height, e.xconfigurerequest.border_width,
                                 e.xconfigurerequest.above, e.xconfigurerequest.detail };
            XConfigureWindow(display, e.xconfigurerequest.window, e.xconfigurerequest.value_mask, &c);
            break;
        }
        case CirculateRequest:
            if (e.xcirculaterequest.place == PlaceOnTop) XRaiseWindow(display, e.xcirculaterequest.window);
            else XLowerWindow(display, e.xcirculaterequest.window);
            break;
        case UnmapNotify:
            if (e.xunmap.window == active) activate_top_most();
            break;
        case DestroyNotify:
            if (e.xdestroywindow.window == active) activate_top_most();
            break;
        }
    }
}
