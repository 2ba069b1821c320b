/* Stand-in for the maker's native feature grid window CVGenApiGrid (not available here). It shows
 * an empty child window in its parent and keeps the grid's state: the nodes of the node map (read
 * from the core stand-in's node-map block) that are visible at the maximum visibility, in map
 * order and without categories and ports, the selection, polling and splitter settings. Every call
 * returns 0 on success and a negative status on failure. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <X11/Xlib.h>

typedef struct { char *name; int visibility; int kind; } NodeEntry;
typedef struct { int count; int reserved; NodeEntry *entries; } NodeMapBlock;
typedef void (*SelectionChanged)(int index, void *priv);

typedef struct {
  void (*release)(void *);
  unsigned long window;
  int nodeCount, maxVisibility, selected, polling, splitter, hasMap;
  char **names;
  int *visibility, *kind;
  int *visible, visibleCount;
  SelectionChanged callback;
  void *callbackPrivate;
} Grid;

static Display *x11;

static void clearMap(Grid *g)
{
  int i;
  for (i = 0; i < g->nodeCount; ++i) free(g->names[i]);
  free(g->names); free(g->visibility); free(g->kind); free(g->visible);
  g->names = NULL; g->visibility = g->kind = g->visible = NULL;
  g->nodeCount = g->visibleCount = 0;
}

static void releaseGrid(void *p) { clearMap(p); free(p); }

static void setSelection(Grid *g, int index)
{
  if (index == g->selected) return;
  g->selected = index;
  if (g->callback) g->callback(index, g->callbackPrivate);
}

/* Rebuilds the visible list; a selected node that stays visible stays selected. */
static void updateVisible(Grid *g)
{
  const char *selectedName = g->selected >= 0 ? g->names[g->visible[g->selected]] : NULL;
  int i, newSelection = -1;
  free(g->visible);
  g->visible = calloc(g->nodeCount + 1, sizeof(int));
  g->visibleCount = 0;
  for (i = 0; i < g->nodeCount; ++i)
    if (g->kind[i] == 0 && g->visibility[i] <= g->maxVisibility) {
      if (selectedName && !strcmp(selectedName, g->names[i])) newSelection = g->visibleCount;
      g->visible[g->visibleCount++] = i;
    }
  setSelection(g, newSelection);
}

void *CreateCVGenApiGridFromParent(void *parent, int x, int y, int width, int height)
{
  Grid *g = calloc(1, sizeof(Grid));
  g->release = releaseGrid;
  g->selected = -1;
  g->polling = 1;
  if (!x11) x11 = XOpenDisplay(NULL);
  if (x11 && parent && width > 0 && height > 0) {
    g->window = XCreateSimpleWindow(x11, (Window)parent, x, y, (unsigned)width, (unsigned)height, 0,
                                    BlackPixel(x11, DefaultScreen(x11)), WhitePixel(x11, DefaultScreen(x11)));
    XMapWindow(x11, (Window)g->window);
    XSync(x11, False);
  }
  if (!g->window) g->window = (unsigned long)g;
  return g;
}

int CVGGGetWindowHandle(Grid *g, void **window) { *window = (void *)g->window; return 0; }

int CVGGSetNodeMap(Grid *g, const NodeMapBlock *map)
{
  int i;
  setSelection(g, -1);
  clearMap(g);
  g->hasMap = map != NULL;
  if (map) {
    g->nodeCount = map->count;
    g->names = calloc(map->count + 1, sizeof(char *));
    g->visibility = calloc(map->count + 1, sizeof(int));
    g->kind = calloc(map->count + 1, sizeof(int));
    for (i = 0; i < map->count; ++i) {
      g->names[i] = strdup(map->entries[i].name);
      g->visibility[i] = map->entries[i].visibility;
      g->kind[i] = map->entries[i].kind;
    }
  }
  updateVisible(g);
  return 0;
}

int CVGGGetNumNodes(Grid *g, int *count) { *count = g->visibleCount; return 0; }

/* Without a buffer the length (with the terminating zero) is returned in length. */
int CVGGGetNodeNameForIndex(Grid *g, int index, char *buffer, intptr_t *length)
{
  const char *name;
  size_t n;
  if (index < 0 || index >= g->visibleCount) return -1;
  name = g->names[g->visible[index]];
  n = strlen(name) + 1;
  if (!buffer) { *length = (intptr_t)n; return 0; }
  if (*length < (intptr_t)n) return -2;
  memcpy(buffer, name, n);
  *length = (intptr_t)n;
  return 0;
}

int CVGGGetSelectedNode(Grid *g, int *index) { *index = g->selected; return 0; }

int CVGGSetSelectedNode(Grid *g, int index)
{
  if (index < -1 || index >= g->visibleCount) return -1;
  setSelection(g, index);
  return 0;
}

int CVGGSetMaxVisibility(Grid *g, int visibility)
{
  if (visibility < 0) return -1;
  g->maxVisibility = visibility;
  updateVisible(g);
  return 0;
}

int CVGGSetPollingEnabled(Grid *g, int enabled) { g->polling = enabled; return 0; }

int CVGGSetSplitterPos(Grid *g, int splitter, int pos)
{
  if (splitter != 1) return -1;
  g->splitter = pos;
  return 0;
}

int CVGGRegisterSelectionChanged(Grid *g, SelectionChanged callback, void *priv, uintptr_t *id)
{
  g->callback = callback;
  g->callbackPrivate = priv;
  *id = 1;
  return 0;
}

/* Stand-in only: the grid's settings and window size, for tests. */
int CVGGGetStateStandIn(Grid *g, int *polling, int *splitter, int *width, int *height)
{
  Window root;
  int x, y;
  unsigned int w = 0, h = 0, border, depth;
  *polling = g->polling;
  *splitter = g->splitter;
  if (x11 && g->window != (unsigned long)g)
    XGetGeometry(x11, (Window)g->window, &root, &x, &y, &w, &h, &border, &depth);
  *width = (int)w;
  *height = (int)h;
  return 0;
}
