/* Stand-in for the maker's native display renderer CVCDisp (not available here). It draws no
 * pixels and has no mouse interaction of its own: it keeps each display's settings and returns
 * them, computes zoom, panorama zoom and client/image coordinates from the image size (read from
 * the core stand-in's image block) and the window size (asked of X11), keeps labels and display
 * objects with their positions, and calls each user object's paint callback on WM_PAINT with the
 * object's own vertices (a centre vertex, when the object has one, is kept last and follows them),
 * asking X11 for that WM_PAINT when the image or the zoom changes.
 * Entry points ending in StandIn exist only here: the core stand-in registers overlays through
 * them, and tests use them where a user would drag with the mouse. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <math.h>
#include <stddef.h>
#include <X11/Xlib.h>

#define WM_PAINT 0x000F
#define WM_MOUSEMOVE 0x0200

typedef struct { double x0, y0, x1, y1, x2, y2; } Area2D;
typedef struct { int width, height, planes, references; uint8_t *pixels; } Image;
typedef void (*PaintCallback)(void *window, int *vertices, int count, int dragging);

typedef struct Object {
  int id, isUser, canDrag, color, filled, center, dragging, count;
  int *xy;
  uint16_t *text;
  char plugin[64];
  PaintCallback paint;
  struct Object *next;
} Object;

typedef struct Label {
  int id, x, y, canDrag, color;
  uint16_t *text;
  struct Label *next;
} Label;

typedef struct CvDisplay {
  void (*release)(void *);
  unsigned long window;
  int updateMessage;
  Image *image;
  int directDraw, bevelInner, bevelOuter, offset, backColor;
  double gain;
  int statusStyle;
  uint16_t userStatus[512];
  uint16_t statusText[1024];
  int scrollBars, coordStyle, showCoords, eraseColor, rectPercentage, highBitMode, lButtonAction;
  Area2D aoi;
  int ruler, zoomEnabled, restrictZoom, manualRefresh, vsync;
  int panorama, zx, zy;
  double zoom;
  int mouseX, mouseY;
  Object *objects;
  Label *labels;
  struct CvDisplay *next;
} CvDisplay;

static CvDisplay *displays;
static Display *x11;

static size_t wlen(const uint16_t *s) { size_t n = 0; if (s) while (s[n]) ++n; return n; }

static uint16_t *wdup(const uint16_t *s)
{
  size_t n = wlen(s);
  uint16_t *d = calloc(n + 1, sizeof(uint16_t));
  if (s) memcpy(d, s, n * sizeof(uint16_t));
  return d;
}

static void freeObject(Object *o) { free(o->xy); free(o->text); free(o); }

static void removeAllObjects(CvDisplay *d)
{
  while (d->objects) { Object *o = d->objects; d->objects = o->next; freeObject(o); }
}

static void removeAllLabels(CvDisplay *d)
{
  while (d->labels) { Label *l = d->labels; d->labels = l->next; free(l->text); free(l); }
}

/* The renderer holds a reference to the image it shows; the last reference frees the image. */
static void releaseImage(Image *image)
{
  if (image && --image->references == 0) { free(image->pixels); free(image); }
}

static void releaseDisplay(void *p)
{
  CvDisplay *d = p, **link;
  for (link = &displays; *link; link = &(*link)->next)
    if (*link == d) { *link = d->next; break; }
  removeAllObjects(d);
  removeAllLabels(d);
  releaseImage(d->image);
  free(d);
}

/* The X connection for the display's window, opened on first use; NULL without a window or an X
 * display. */
static Display *connection(CvDisplay *d)
{
  if (!d->window) return NULL;
  if (!x11) x11 = XOpenDisplay(NULL);
  return x11;
}

/* The window's size as X11 knows it; 0 x 0 without a window or an X display. */
static void clientSize(CvDisplay *d, int *w, int *h)
{
  Window root;
  int x, y;
  unsigned int cw = 0, ch = 0, border, depth;
  *w = *h = 0;
  if (!connection(d)) return;
  if (XGetGeometry(x11, (Window)d->window, &root, &x, &y, &cw, &ch, &border, &depth)) { *w = (int)cw; *h = (int)ch; }
}

/* Asks X11 to expose the window, so its owner gets WM_PAINT and the user objects are painted
 * again at their places on a new image or zoom. */
static void expose(CvDisplay *d)
{
  if (!connection(d)) return;
  XClearArea(x11, (Window)d->window, 0, 0, 0, 0, True);
  XSync(x11, False);
}

/* The factor that fits the image into a client area of w x h, times the percentage in use. */
static double panoramaZoom(CvDisplay *d, int w, int h)
{
  double fx, fy;
  if (!d->image || d->image->width <= 0 || d->image->height <= 0) return 0;
  fx = (double)w / d->image->width;
  fy = (double)h / d->image->height;
  return (fx < fy ? fx : fy) * d->rectPercentage / 100.0;
}

/* The zoom factor and centre in force for a client area of w x h: the panorama view shows the
 * whole image centred. */
static void currentZoom(CvDisplay *d, int w, int h, double *z, int *zx, int *zy)
{
  if (d->panorama || !d->image) {
    *z = panoramaZoom(d, w, h);
    *zx = d->image ? d->image->width / 2 : 0;
    *zy = d->image ? d->image->height / 2 : 0;
  } else { *z = d->zoom; *zx = d->zx; *zy = d->zy; }
}

/* With restricted zoom positions the centre is kept where the view stays inside the image. */
static int clampCentre(int c, int imageExtent, int clientExtent, double z)
{
  double half = clientExtent / (2.0 * z);
  if (imageExtent <= 2 * half) return imageExtent / 2;
  if (c < half) return (int)ceil(half);
  if (c > imageExtent - half) return (int)floor(imageExtent - half);
  return c;
}

static void imageToClient(CvDisplay *d, int xi, int yi, int *xc, int *yc)
{
  int w, h, zx, zy;
  double z;
  clientSize(d, &w, &h);
  currentZoom(d, w, h, &z, &zx, &zy);
  *xc = (int)floor((xi - zx) * z + w / 2.0 + 0.5);
  *yc = (int)floor((yi - zy) * z + h / 2.0 + 0.5);
}

static int clientToImage(CvDisplay *d, int xc, int yc, int *xi, int *yi)
{
  int w, h, zx, zy;
  double z;
  clientSize(d, &w, &h);
  currentZoom(d, w, h, &z, &zx, &zy);
  if (z <= 0) { *xi = xc; *yi = yc; return 0; }
  *xi = (int)floor((xc - w / 2.0) / z + zx);
  *yi = (int)floor((yc - h / 2.0) / z + zy);
  return 1;
}

/* The centre vertex, the last one, lies in the middle of the others. */
static void placeCentre(Object *o)
{
  long sx = 0, sy = 0;
  int i, n = o->count - 1;
  if (n <= 0) return;
  for (i = 0; i < n; ++i) { sx += o->xy[2 * i]; sy += o->xy[2 * i + 1]; }
  o->xy[2 * n] = (int)(sx / n);
  o->xy[2 * n + 1] = (int)(sy / n);
}

static Object *findObject(CvDisplay *d, int id)
{
  Object *o;
  for (o = d->objects; o; o = o->next) if (o->id == id) return o;
  return NULL;
}

static Label *findLabel(CvDisplay *d, int id)
{
  Label *l;
  for (l = d->labels; l; l = l->next) if (l->id == id) return l;
  return NULL;
}

static void appendWide(uint16_t *dst, size_t cap, const char *src)
{
  size_t n = wlen(dst);
  while (*src && n + 1 < cap) dst[n++] = (uint8_t)*src++;
  dst[n] = 0;
}

/* The status line: image size, zoom, cursor position and grey value as the flags ask, then the
 * user text; empty unless the line is shown (flag 1). */
static void composeStatus(CvDisplay *d)
{
  char part[128];
  size_t n, u;
  int xi, yi;
  d->statusText[0] = 0;
  if (!(d->statusStyle & 1)) return;
  if ((d->statusStyle & 2) && d->image) {
    snprintf(part, sizeof part, "%d x %d  ", d->image->width, d->image->height);
    appendWide(d->statusText, 1024, part);
  }
  if (d->statusStyle & 4) {
    double z; int w, h, zx, zy;
    clientSize(d, &w, &h);
    currentZoom(d, w, h, &z, &zx, &zy);
    snprintf(part, sizeof part, "Zoom %.2f  ", z);
    appendWide(d->statusText, 1024, part);
  }
  clientToImage(d, d->mouseX, d->mouseY, &xi, &yi);
  if (d->statusStyle & 8) {
    snprintf(part, sizeof part, "(%d, %d)  ", xi, yi);
    appendWide(d->statusText, 1024, part);
  }
  if ((d->statusStyle & 16) && d->image && xi >= 0 && yi >= 0 && xi < d->image->width && yi < d->image->height) {
    snprintf(part, sizeof part, "Value %d  ", d->image->pixels[(size_t)yi * d->image->width + xi]);
    appendWide(d->statusText, 1024, part);
  }
  n = wlen(d->statusText);
  u = wlen(d->userStatus);
  if (n + u >= 1024) u = 1023 - n;
  memcpy(d->statusText + n, d->userStatus, u * sizeof(uint16_t));
  d->statusText[n + u] = 0;
}

int CreateDisplay(CvDisplay **handle)
{
  CvDisplay *d = calloc(1, sizeof(CvDisplay));
  d->release = releaseDisplay;
  d->gain = 1.0;
  d->rectPercentage = 95;
  d->scrollBars = 1;
  d->restrictZoom = 1;
  d->panorama = 1;
  d->next = displays;
  displays = d;
  *handle = d;
  return 1;
}

int SetDisplayWindow(CvDisplay *d, void *window) { d->window = (unsigned long)window; return 1; }
int SetDisplayUpdateMessage(CvDisplay *d, int message) { d->updateMessage = message; return 1; }

int DisplayMessageHandler(CvDisplay *d, int message, void *wParam, intptr_t lParam)
{
  Object *o;
  if (message == WM_MOUSEMOVE) {
    d->mouseX = (int)(lParam & 0xFFFF);
    d->mouseY = (int)((lParam >> 16) & 0xFFFF);
    composeStatus(d);
  }
  if (message == WM_PAINT)
    for (o = d->objects; o; o = o->next)
      if (o->isUser && o->paint) {
        /* The owner paints the object's own vertices; the centre follows them. */
        o->paint((void *)d->window, o->xy, o->center ? o->count - 1 : o->count, o->dragging);
        if (o->center) placeCentre(o);
      }
  return 1;
}

int SetDisplayDirectDraw(CvDisplay *d, int enabled) { d->directDraw = enabled; return 1; }
int GetDisplayDirectDraw(CvDisplay *d, int *enabled) { *enabled = d->directDraw; return 1; }

int SetDisplayImage(CvDisplay *d, Image *image)
{
  if (image) ++image->references;
  releaseImage(d->image);
  d->image = image;
  d->panorama = 1;
  composeStatus(d);
  expose(d);
  return 1;
}

int SetDisplayBevels(CvDisplay *d, int inner, int outer) { d->bevelInner = inner; d->bevelOuter = outer; return 1; }
int SetDisplayGainOffset(CvDisplay *d, double gain, int offset) { d->gain = gain; d->offset = offset; return 1; }
int SetDisplayBackColor(CvDisplay *d, int color) { d->backColor = color; return 1; }
int SetDisplayStatusBar(CvDisplay *d, int style) { d->statusStyle = style; composeStatus(d); return 1; }

int SetDisplayUserStatusW(CvDisplay *d, const uint16_t *text)
{
  size_t n = wlen(text);
  if (n > 511) n = 511;
  if (text) memcpy(d->userStatus, text, n * sizeof(uint16_t));
  d->userStatus[n] = 0;
  composeStatus(d);
  return 1;
}

int SetDisplayScrollBars(CvDisplay *d, int on) { d->scrollBars = on; return 1; }
int SetCoordDisplayStyle(CvDisplay *d, int style) { d->coordStyle = style; return 1; }
int DisplayImageCoordinates(CvDisplay *d, int show) { d->showCoords = show; return 1; }
int SetDisplayDrawingColor(CvDisplay *d, int erase) { d->eraseColor = erase; return 1; }

int SetDisplayRectPercentage(CvDisplay *d, int percent)
{
  if (percent < 10 || percent > 100) return 0;
  d->rectPercentage = percent;
  return 1;
}

int GetDisplayRectPercentage(CvDisplay *d, int *percent) { *percent = d->rectPercentage; return 1; }
int SetDisplayHighBitMode(CvDisplay *d, int mode) { d->highBitMode = mode; return 1; }
int GetDisplayHighBitMode(CvDisplay *d, int *mode) { *mode = d->highBitMode; return 1; }
int SetDisplayLButtonAction(CvDisplay *d, int mode) { d->lButtonAction = mode; return 1; }
int SetDisplaySelectArea(CvDisplay *d, Area2D aoi) { d->aoi = aoi; return 1; }
int GetDisplaySelectArea(CvDisplay *d, Area2D *aoi) { *aoi = d->aoi; return 1; }
int DisplayImageToClient(CvDisplay *d, int xi, int yi, int *xc, int *yc) { imageToClient(d, xi, yi, xc, yc); return 1; }
int DisplayClientToImage(CvDisplay *d, int xc, int yc, int *xi, int *yi) { return clientToImage(d, xc, yc, xi, yi); }
int SetDisplayRuler(CvDisplay *d, int on) { d->ruler = on; return 1; }
int EnableDisplayZoom(CvDisplay *d, int on) { d->zoomEnabled = on; return 1; }
int GetDisplayPanoramaZoomFactor(CvDisplay *d, double *z)
{
  int w, h;
  clientSize(d, &w, &h);
  *z = panoramaZoom(d, w, h);
  return 1;
}

int GetDisplayZoomFactor(CvDisplay *d, int *zx, int *zy, double *z)
{
  int w, h;
  clientSize(d, &w, &h);
  currentZoom(d, w, h, z, zx, zy);
  return 1;
}

/* A factor at or below 0 (or at or below the panorama factor) shows the panorama view. */
int SetDisplayZoomFactor(CvDisplay *d, int zx, int zy, double z)
{
  int w, h;
  clientSize(d, &w, &h);
  if (!d->image) return 0;
  d->panorama = z <= 0 || z <= panoramaZoom(d, w, h);
  if (!d->panorama) {
    d->zoom = z;
    d->zx = zx;
    d->zy = zy;
    if (d->restrictZoom) {
      d->zx = clampCentre(zx, d->image->width, w, z);
      d->zy = clampCentre(zy, d->image->height, h, z);
    }
  }
  composeStatus(d);
  expose(d);
  return 1;
}

int GetDisplayRestrictZoomPositions(CvDisplay *d, int *on) { *on = d->restrictZoom; return 1; }
int SetDisplayRestrictZoomPositions(CvDisplay *d, int on) { d->restrictZoom = on; return 1; }

int AddDisplayLabelW(CvDisplay *d, const uint16_t *text, int canDrag, int color, int id, int x, int y)
{
  Label *l;
  if (findLabel(d, id)) return 0;
  l = calloc(1, sizeof(Label));
  l->id = id; l->x = x; l->y = y; l->canDrag = canDrag; l->color = color;
  l->text = wdup(text);
  l->next = d->labels;
  d->labels = l;
  return 1;
}

int DisplayLabelPosition(CvDisplay *d, int id, int *x, int *y)
{
  Label *l = findLabel(d, id);
  if (!l) return 0;
  *x = l->x; *y = l->y;
  return 1;
}

int RemoveDisplayLabel(CvDisplay *d, int id)
{
  Label **link;
  for (link = &d->labels; *link; link = &(*link)->next)
    if ((*link)->id == id) {
      Label *l = *link;
      *link = l->next;
      free(l->text);
      free(l);
      return 1;
    }
  return 0;
}

int RemoveDisplayLabels(CvDisplay *d) { removeAllLabels(d); return 1; }
int SetManualDisplayRefresh(CvDisplay *d, int on) { d->manualRefresh = on; return 1; }
int GetManualDisplayRefresh(CvDisplay *d, int *on) { *on = d->manualRefresh; return 1; }

int RemoveDisplayObject(CvDisplay *d, int id)
{
  Object **link;
  for (link = &d->objects; *link; link = &(*link)->next)
    if ((*link)->id == id) {
      Object *o = *link;
      *link = o->next;
      freeObject(o);
      return 1;
    }
  return 0;
}

int DisplayObjectPosition(CvDisplay *d, int id, int index, int *x, int *y)
{
  Object *o = findObject(d, id);
  if (!o || index < 0 || index >= o->count) return 0;
  *x = o->xy[2 * index];
  *y = o->xy[2 * index + 1];
  return 1;
}

int RemoveDisplayObjects(CvDisplay *d) { removeAllObjects(d); return 1; }

int GetDisplayUserObjectNumVertices(CvDisplay *d, int id, int *count)
{
  Object *o = findObject(d, id);
  if (!o) return 0;
  *count = o->count;
  return 1;
}

int SetDisplaySyncRefreshToMonitor(CvDisplay *d, int on) { d->vsync = on; return 1; }
int GetDisplaySyncRefreshToMonitor(CvDisplay *d) { return d->vsync; }

static Object *addObject(CvDisplay *d, int id, const uint16_t *text, int canDrag, int count, const int *xy)
{
  Object *o;
  if (findObject(d, id) || count < 0) return NULL;
  o = calloc(1, sizeof(Object));
  o->id = id;
  o->canDrag = canDrag;
  o->count = count;
  o->xy = calloc(count > 0 ? 2 * count : 1, sizeof(int));
  if (count > 0) memcpy(o->xy, xy, 2 * count * sizeof(int));
  o->text = wdup(text);
  o->next = d->objects;
  d->objects = o;
  return o;
}

int AddDisplayObjectStandIn(CvDisplay *d, int id, const uint16_t *plugin, const uint16_t *text, int canDrag, int color, int filled, int count, const int *xy)
{
  size_t i;
  Object *o = addObject(d, id, text, canDrag, count, xy);
  if (!o) return 0;
  o->color = color;
  o->filled = filled;
  for (i = 0; plugin && plugin[i] && i + 1 < sizeof o->plugin; ++i) o->plugin[i] = (char)plugin[i];
  return 1;
}

int AddUserObjectStandIn(CvDisplay *d, int id, const uint16_t *text, int canDrag, int center, int count, const int *xy, PaintCallback paint)
{
  Object *o = addObject(d, id, text, canDrag, count, xy);
  if (!o) return 0;
  o->isUser = 1;
  o->center = center;
  o->paint = paint;
  if (center) placeCentre(o);
  return 1;
}

/* What a mouse drag does to a display object: moving the centre vertex (the last one of an object
 * with a centre) moves the whole object; any other vertex moves alone. */
int MoveDisplayObjectVertexStandIn(CvDisplay *d, int id, int index, int x, int y, int dragging)
{
  int i;
  Object *o = findObject(d, id);
  if (!o || index < 0 || index >= o->count) return 0;
  if (o->center && index == o->count - 1) {
    int dx = x - o->xy[2 * index], dy = y - o->xy[2 * index + 1];
    for (i = 0; i < o->count; ++i) { o->xy[2 * i] += dx; o->xy[2 * i + 1] += dy; }
  } else {
    o->xy[2 * index] = x;
    o->xy[2 * index + 1] = y;
  }
  o->dragging = dragging;
  return 1;
}

CvDisplay *DisplayFromWindowStandIn(void *window)
{
  CvDisplay *d;
  for (d = displays; d; d = d->next) if (d->window == (unsigned long)window) return d;
  return NULL;
}

const uint16_t *GetDisplayStatusTextStandIn(CvDisplay *d) { return d->statusText; }

/* Each display setting that has no getter of its own, by name; -1 for an unknown name. */
double GetDisplaySettingStandIn(CvDisplay *d, const char *name)
{
  static const struct { const char *name; size_t offset; } ints[] = {
    { "BevelInner", offsetof(CvDisplay, bevelInner) }, { "BevelOuter", offsetof(CvDisplay, bevelOuter) },
    { "Offset", offsetof(CvDisplay, offset) }, { "BackColor", offsetof(CvDisplay, backColor) },
    { "StatusStyle", offsetof(CvDisplay, statusStyle) }, { "ScrollBars", offsetof(CvDisplay, scrollBars) },
    { "CoordStyle", offsetof(CvDisplay, coordStyle) }, { "ShowCoords", offsetof(CvDisplay, showCoords) },
    { "EraseColor", offsetof(CvDisplay, eraseColor) }, { "LButtonAction", offsetof(CvDisplay, lButtonAction) },
    { "Ruler", offsetof(CvDisplay, ruler) }, { "ZoomEnabled", offsetof(CvDisplay, zoomEnabled) },
  };
  size_t i;
  if (!strcmp(name, "Gain")) return d->gain;
  for (i = 0; i < sizeof ints / sizeof ints[0]; ++i)
    if (!strcmp(name, ints[i].name)) return *(int *)((char *)d + ints[i].offset);
  return -1;
}
