/* Stand-in for the Windows library User32 (not available here): the three calls that
 * Evtetix.Cvb.Forms makes, answered from X11, where a Windows Forms handle under Mono is an X11
 * window id. */
#include <stdint.h>
#include <X11/Xlib.h>

#define WM_SETREDRAW 0x000B

typedef struct { int x, y; } POINT;

static Display *x11;

static Display *connection(void)
{
  if (!x11) x11 = XOpenDisplay(NULL);
  return x11;
}

/* Only WM_SETREDRAW is understood: it is accepted and answered with 0, as Windows does. */
int SendMessage(void *window, unsigned int message, uintptr_t wParam, intptr_t lParam)
{
  (void)window; (void)wParam; (void)lParam;
  return message == WM_SETREDRAW ? 0 : -1;
}

/* The window under a screen point. Mono puts each control's client window into an outer window
 * that is the control's handle; a client window that fills its parent exactly stands for it. */
void *WindowFromPoint(POINT point)
{
  Display *dpy = connection();
  Window root, from, child, parent, *children;
  int x, y, px = point.x, py = point.y;
  unsigned int n, w, h, pw, ph, border, depth;
  if (!dpy) return 0;
  root = from = DefaultRootWindow(dpy);
  for (;;) {
    if (!XTranslateCoordinates(dpy, root, from, point.x, point.y, &px, &py, &child) || !child) break;
    from = child;
  }
  if (from == root) return 0;
  if (XQueryTree(dpy, from, &root, &parent, &children, &n)) {
    if (children) XFree(children);
    if (parent != root && XGetGeometry(dpy, from, &root, &x, &y, &w, &h, &border, &depth) &&
        XGetGeometry(dpy, parent, &root, &px, &py, &pw, &ph, &border, &depth) &&
        x == 0 && y == 0 && w == pw && h == ph)
      from = parent;
  }
  return (void *)from;
}

/* Moves and sizes an X11 window; the flags keep position (2) and stacking order (4). */
unsigned char SetWindowPos(void *window, void *after, int x, int y, int width, int height, unsigned int flags)
{
  Display *dpy = connection();
  (void)after;
  if (!dpy || !window || width <= 0 || height <= 0) return 0;
  if (flags & 2) XResizeWindow(dpy, (Window)window, (unsigned)width, (unsigned)height);
  else XMoveResizeWindow(dpy, (Window)window, x, y, (unsigned)width, (unsigned)height);
  XSync(dpy, False);
  return 1;
}
