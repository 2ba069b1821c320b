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

/* The deepest window under a screen point. X11 coordinates are 16 bits wide, so a point beyond
 * them lies on no window. */
void *WindowFromPoint(POINT point)
{
  Display *dpy = connection();
  Window root, from, child;
  int px, py;
  if (!dpy || point.x != (short)point.x || point.y != (short)point.y) return 0;
  root = from = DefaultRootWindow(dpy);
  while (XTranslateCoordinates(dpy, root, from, point.x, point.y, &px, &py, &child) && child)
    from = child;
  return from == root ? 0 : (void *)from;
}

/* Moves and sizes an X11 window; the flags keep position (2) and stacking order (4). */
int SetWindowPos(void *window, void *after, int x, int y, int width, int height, unsigned int flags)
{
  Display *dpy = connection();
  (void)after;
  if (!dpy || !window || width <= 0 || height <= 0) return 0;
  if (flags & 2) XResizeWindow(dpy, (Window)window, (unsigned)width, (unsigned)height);
  else XMoveResizeWindow(dpy, (Window)window, x, y, (unsigned)width, (unsigned)height);
  XSync(dpy, False);
  return 1;
}
