/* Stand-in for Windows' user32.dll, for the two calls AudioCreateAndMakeMovie.CaptureDesktop makes before
 * System.Drawing's CopyFromScreen: the desktop window is the X screen ($DISPLAY) that CopyFromScreen
 * reads, and its rectangle is that screen's size. Mono loads it through Assembly-CSharp.dll.config
 * (dllmap user32.dll -> libuser32.so). Xlib is made thread-safe on load, since the game captures from
 * worker threads and System.Drawing shares one X connection among them. */
#include <stdint.h>

void *XOpenDisplay(const char *name);
int XDefaultScreen(void *display);
int XDisplayWidth(void *display, int screen);
int XDisplayHeight(void *display, int screen);
int XCloseDisplay(void *display);
int XInitThreads(void);

typedef struct { int32_t left, top, right, bottom; } RECT;

static int width, height;

__attribute__((constructor)) static void screen_size(void)
{
    XInitThreads();
    void *d = XOpenDisplay(0);
    if (!d) return;
    width = XDisplayWidth(d, XDefaultScreen(d));
    height = XDisplayHeight(d, XDefaultScreen(d));
    XCloseDisplay(d);
}

intptr_t GetDesktopWindow(void) { return 1; }

intptr_t GetWindowRect(intptr_t hwnd, RECT *r)
{
    r->left = r->top = 0;
    r->right = hwnd == 1 ? width : 0;
    r->bottom = hwnd == 1 ? height : 0;
    return hwnd == 1 && width > 0;
}
