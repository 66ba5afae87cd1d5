/* Stand-in for user32.dll under Mono/X11: only the functions this project imports.
   Strings from CharSet.Ansi/Auto imports arrive as UTF-8. Handles are 32-bit. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>
#include <unistd.h>
#include <sys/mman.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/Xatom.h>
#include <X11/extensions/Xfixes.h>

#define MF_BYPOSITION 0x400

/* ---- menus (AdMenuGy and its host example) ---- */
#define MAX_MENUS 64
#define MAX_ITEMS 64

typedef struct {
	int used;
	int count;
	int32_t ids[MAX_ITEMS];
	char *texts[MAX_ITEMS];
} MENU;

static MENU menus[MAX_MENUS];

int32_t CreatePopupMenu(void)
{
	for (int i = 1; i < MAX_MENUS; i++) {
		if (!menus[i].used) {
			memset(&menus[i], 0, sizeof(MENU));
			menus[i].used = 1;
			return i;
		}
	}
	return 0;
}

static MENU *find_menu(int32_t hMenu)
{
	return (hMenu > 0 && hMenu < MAX_MENUS && menus[hMenu].used) ? &menus[hMenu] : NULL;
}

static int find_item(MENU *m, uint32_t item, uint32_t flags)
{
	if (flags & MF_BYPOSITION)
		return item < (uint32_t)m->count ? (int)item : -1;
	for (int i = 0; i < m->count; i++)
		if ((uint32_t)m->ids[i] == item)
			return i;
	return -1;
}

int32_t InsertMenu(int32_t hMenu, int32_t uPosition, uint32_t uFlags, int32_t uIDNewItem, const char *lpNewItem)
{
	MENU *m = find_menu(hMenu);
	if (m == NULL || m->count >= MAX_ITEMS)
		return 0;
	int pos = (uFlags & MF_BYPOSITION) ? uPosition : find_item(m, (uint32_t)uPosition, 0);
	if (pos < 0 || pos > m->count)
		pos = m->count;
	memmove(&m->ids[pos + 1], &m->ids[pos], (m->count - pos) * sizeof(int32_t));
	memmove(&m->texts[pos + 1], &m->texts[pos], (m->count - pos) * sizeof(char *));
	m->ids[pos] = uIDNewItem;
	m->texts[pos] = strdup(lpNewItem ? lpNewItem : "");
	m->count++;
	return 1;
}

int32_t GetMenuItemCount(int32_t hMenu)
{
	MENU *m = find_menu(hMenu);
	return m ? m->count : -1;
}

int32_t GetMenuString(int32_t hMenu, uint32_t uIDItem, char *lpString, int32_t nMaxCount, uint32_t uFlag)
{
	MENU *m = find_menu(hMenu);
	int i = m ? find_item(m, uIDItem, uFlag) : -1;
	if (i < 0)
		return 0;
	int32_t len = (int32_t)strlen(m->texts[i]);
	if (lpString == NULL || nMaxCount <= 0)
		return len;
	if (len >= nMaxCount)
		len = nMaxCount - 1;
	memcpy(lpString, m->texts[i], len);
	lpString[len] = 0;
	return len;
}

/* ---- X display of this process (the windows of Windows Forms under Mono are X windows) ---- */

static Display *display(void)
{
	static Display *dpy;
	if (dpy == NULL)
		dpy = XOpenDisplay(NULL);
	return dpy;
}

/* Posts msg to a Windows Forms window the way Mono's X11 driver reads posted messages. */
static void post_message(Display *dpy, uint64_t hwnd, uint32_t msg, int64_t wParam, int64_t lParam)
{
	XEvent ev;
	memset(&ev, 0, sizeof ev);
	ev.xclient.type = ClientMessage;
	ev.xclient.display = dpy;
	ev.xclient.window = (Window)hwnd;
	ev.xclient.message_type = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
	ev.xclient.format = 32;
	ev.xclient.data.l[0] = (long)hwnd;
	ev.xclient.data.l[1] = msg;
	ev.xclient.data.l[2] = (long)wParam;
	ev.xclient.data.l[3] = (long)lParam;
	XSendEvent(dpy, (Window)hwnd, False, NoEventMask, &ev);
	XFlush(dpy);
}

uint32_t RegisterWindowMessage(const char *lpString)
{
	static char *names[1024];
	static uint32_t count;
	for (uint32_t i = 0; i < count; i++)
		if (strcmp(names[i], lpString) == 0)
			return 0xC000 + i;
	if (count >= 1024)
		return 0;
	names[count] = strdup(lpString);
	return 0xC000 + count++;
}

/* Windows of other processes may go at any time: an error on one is no fault here. */
static int ignore_errors(Display *dpy, XErrorEvent *error)
{
	(void)dpy; (void)error;
	return 0;
}

/* A top-level window of any process on this display with that name (WM_NAME): its client
   window, the named window's child, which Mono uses as the control's handle. */
uint64_t FindWindow(uint64_t lpClassName, const char *lpWindowName)
{
	(void)lpClassName;
	Display *dpy = display();
	Window root, parent, *tops = NULL, *children = NULL;
	unsigned int count = 0, child_count = 0;
	uint64_t found = 0;
	if (dpy == NULL)
		return 0;
	XErrorHandler other = XSetErrorHandler(ignore_errors);
	if (XQueryTree(dpy, DefaultRootWindow(dpy), &root, &parent, &tops, &count)) {
		for (unsigned int i = 0; i < count && found == 0; i++) {
			char *name = NULL;
			if (XFetchName(dpy, tops[i], &name) && strcmp(name, lpWindowName) == 0
				&& XQueryTree(dpy, tops[i], &root, &parent, &children, &child_count) && child_count > 0)
				found = children[0];
			if (name)
				XFree(name);
			if (children)
				XFree(children);
			children = NULL;
		}
		if (tops)
			XFree(tops);
	}
	XSync(dpy, False);
	XSetErrorHandler(other);
	return found;
}

/* WM_SETTEXT to a window of any process: the text and its NUL are appended to this property of
   the window, in order; the clipboard viewer's thread of the window's process takes them. */
#define WM_SETTEXT 0x000C
#define TEXTS_PROPERTY "_USER32_WM_SETTEXT"

static int32_t send_text(uint64_t hWnd, const char *text)
{
	Display *dpy = display();
	if (dpy == NULL || text == NULL)
		return 0;
	XErrorHandler other = XSetErrorHandler(ignore_errors);
	XChangeProperty(dpy, (Window)hWnd, XInternAtom(dpy, TEXTS_PROPERTY, False), XA_STRING, 8,
		PropModeAppend, (const unsigned char *)text, (int)strlen(text) + 1);
	XSync(dpy, False);
	XSetErrorHandler(other);
	return 1;
}

/* The running copy's main window cannot be asked for (SendMessage answers 0): nothing is raised. */
int32_t SetForegroundWindow(uint64_t hWnd)
{
	if (hWnd == 0)
		return 0;
	Display *dpy = display();
	if (dpy) {
		XRaiseWindow(dpy, (Window)hWnd);
		XFlush(dpy);
	}
	return 1;
}

int32_t GetClientRect(uint64_t hWnd, int32_t *lpRect)
{
	Display *dpy = display();
	Window root;
	int x, y;
	unsigned int w, h, border, depth;
	if (dpy == NULL || !XGetGeometry(dpy, (Window)hWnd, &root, &x, &y, &w, &h, &border, &depth))
		return 0;
	lpRect[0] = 0; lpRect[1] = 0; lpRect[2] = (int32_t)w; lpRect[3] = (int32_t)h;
	return 1;
}

int32_t MessageBeep(uint32_t uType)
{
	(void)uType;
	Display *dpy = display();
	if (dpy) {
		XBell(dpy, 0);
		XFlush(dpy);
	}
	return 1;
}

/* There is no input method here. */
uint32_t GetKeyboardLayout(uint32_t idThread)
{
	(void)idThread;
	return 0;
}

/* Device contexts: the handle names the window; gdi32 gives it its stock font. */
uint32_t GetDC(uint64_t hWnd)
{
	return (uint32_t)hWnd | 0x80000000u;
}

int32_t ReleaseDC(uint64_t hWnd, uint32_t hDC)
{
	(void)hWnd; (void)hDC;
	return 1;
}

/* ---- clipboard viewer: WM_DRAWCLIPBOARD at once and whenever CLIPBOARD gets an owner ---- */
#define WM_DRAWCLIPBOARD 0x308

static volatile uint64_t viewer;

/* A copy of text below 2 GB, since a posted message carries 32 bits a field. */
static char *low_copy(const char *text)
{
	static uintptr_t hint = 0x10000000;
	size_t size = strlen(text) + 1;
	char *copy = mmap((void *)hint, size, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS, -1, 0);
	if (copy == MAP_FAILED)
		return NULL;
	if ((uintptr_t)copy + size > 0x80000000u) {
		munmap(copy, size);
		return NULL;
	}
	uintptr_t page = (uintptr_t)sysconf(_SC_PAGESIZE);
	hint = ((uintptr_t)copy + size + page - 1) & ~(page - 1);
	return memcpy(copy, text, size);
}

/* Takes the texts sent to the viewer, reading and deleting them in one request, and posts
   WM_SETTEXT for each. */
static void take_texts(Display *dpy, uint64_t hwnd, Atom property)
{
	Atom type;
	int format;
	unsigned long count, after;
	unsigned char *data = NULL;
	if (XGetWindowProperty(dpy, (Window)hwnd, property, 0, 0x1000000, True, AnyPropertyType,
		&type, &format, &count, &after, &data) != Success || data == NULL)
		return;
	for (unsigned long i = 0; i < count; i += strlen((char *)data + i) + 1) {
		char *copy = low_copy((char *)data + i);
		if (copy)
			post_message(dpy, hwnd, WM_SETTEXT, 0, (int64_t)(uintptr_t)copy);
	}
	XFree(data);
}

static void *watch_clipboard(void *arg)
{
	uint64_t hwnd = (uint64_t)(uintptr_t)arg;
	Display *dpy = XOpenDisplay(NULL);
	int event_base, error_base;
	if (dpy == NULL)
		return NULL;
	if (!XFixesQueryExtension(dpy, &event_base, &error_base)) {
		XCloseDisplay(dpy);
		return NULL;
	}
	XFixesSelectSelectionInput(dpy, DefaultRootWindow(dpy), XInternAtom(dpy, "CLIPBOARD", False),
		XFixesSetSelectionOwnerNotifyMask);
	Atom texts = XInternAtom(dpy, TEXTS_PROPERTY, False);
	XSelectInput(dpy, (Window)hwnd, PropertyChangeMask);
	take_texts(dpy, hwnd, texts);
	while (viewer == hwnd) {
		XEvent ev;
		XNextEvent(dpy, &ev);
		if (ev.type == PropertyNotify && ev.xproperty.atom == texts && ev.xproperty.state == PropertyNewValue
			&& viewer == hwnd)
			take_texts(dpy, hwnd, texts);
		/* One copy first clears the owner, then sets it: only an owner brings new content. */
		if (ev.type == event_base + XFixesSelectionNotify && viewer == hwnd
			&& ((XFixesSelectionNotifyEvent *)&ev)->owner != None)
			post_message(dpy, hwnd, WM_DRAWCLIPBOARD, 0, 0);
	}
	XCloseDisplay(dpy);
	return NULL;
}

uint64_t SetClipboardViewer(uint64_t hWndNewViewer)
{
	Display *dpy = display();
	pthread_t thread;
	viewer = hWndNewViewer;
	if (dpy)
		post_message(dpy, hWndNewViewer, WM_DRAWCLIPBOARD, 0, 0);
	if (pthread_create(&thread, NULL, watch_clipboard, (void *)(uintptr_t)hWndNewViewer) == 0)
		pthread_detach(thread);
	return 0;
}

int32_t ChangeClipboardChain(uint64_t hWndRemove, uint64_t hWndNewNext)
{
	(void)hWndNewNext;
	if (viewer == hWndRemove)
		viewer = 0;
	return 1;
}

/* ---- caret: drawn by a thread of its own, blinking, in the window that created it ---- */
static struct { uint64_t hwnd; int created, x, y, width, height, hidden; } caret;
/* The rectangle last drawn (width 0: none), which X is asked to repaint once it goes. */
static struct { uint64_t hwnd; int x, y, width, height; } drawn;
static int blink_ticks;
static pthread_mutex_t caret_lock = PTHREAD_MUTEX_INITIALIZER;
static Display *caret_dpy;
static XErrorHandler other_errors;

/* A window closed while its caret was shown is no error for the program. */
static int caret_error(Display *dpy, XErrorEvent *error)
{
	return dpy == caret_dpy ? 0 : other_errors(dpy, error);
}

/* The caret's colour inverts the window's pixel where it starts, as the Windows caret inverts. */
static void set_caret_colour(GC gc)
{
	XImage *image = XGetImage(caret_dpy, (Window)caret.hwnd, caret.x, caret.y, 1, 1, AllPlanes, ZPixmap);
	unsigned long pixel = 0;
	if (image != NULL) {
		pixel = XGetPixel(image, 0, 0);
		XDestroyImage(image);
	}
	XSetForeground(caret_dpy, gc, ~pixel & 0xFFFFFF);
}

/* Every 50 ms: takes away the caret where it is no longer, and draws it while shown and in the
   visible half of its blink (550 ms each), again each time, as the window's own paint covers it. */
static void *blink_caret(void *arg)
{
	(void)arg;
	GC gc = XCreateGC(caret_dpy, DefaultRootWindow(caret_dpy), 0, NULL);
	for (;;) {
		pthread_mutex_lock(&caret_lock);
		int visible = caret.created && !caret.hidden && blink_ticks++ % 22 < 11;
		int width = caret.width > 0 ? caret.width : 2;
		if (drawn.width > 0 && (!visible || drawn.hwnd != caret.hwnd || drawn.x != caret.x || drawn.y != caret.y)) {
			XClearArea(caret_dpy, (Window)drawn.hwnd, drawn.x, drawn.y, drawn.width, drawn.height, True);
			drawn.width = 0;
		}
		if (visible) {
			if (drawn.width == 0)
				set_caret_colour(gc);
			XFillRectangle(caret_dpy, (Window)caret.hwnd, gc, caret.x, caret.y, width, caret.height);
			drawn.hwnd = caret.hwnd; drawn.x = caret.x; drawn.y = caret.y;
			drawn.width = width; drawn.height = caret.height;
		}
		pthread_mutex_unlock(&caret_lock);
		XFlush(caret_dpy);
		usleep(50000);
	}
	return NULL;
}

int32_t CreateCaret(uint64_t hWnd, uint32_t hBitmap, int32_t nWidth, int32_t nHeight)
{
	(void)hBitmap;
	pthread_mutex_lock(&caret_lock);
	if (caret_dpy == NULL && (caret_dpy = XOpenDisplay(NULL)) != NULL) {
		pthread_t thread;
		other_errors = XSetErrorHandler(caret_error);
		if (pthread_create(&thread, NULL, blink_caret, NULL) == 0)
			pthread_detach(thread);
	}
	caret.hwnd = hWnd; caret.created = 1; caret.width = nWidth; caret.height = nHeight; caret.hidden = 1;
	pthread_mutex_unlock(&caret_lock);
	return 1;
}

int32_t DestroyCaret(void)
{
	pthread_mutex_lock(&caret_lock);
	int was = caret.created;
	caret.created = 0;
	pthread_mutex_unlock(&caret_lock);
	return was;
}

/* A move starts the blink with the caret shown. */
int32_t SetCaretPos(int32_t X, int32_t Y)
{
	pthread_mutex_lock(&caret_lock);
	if (caret.x != X || caret.y != Y)
		blink_ticks = 0;
	caret.x = X; caret.y = Y;
	pthread_mutex_unlock(&caret_lock);
	return caret.created;
}

static int32_t set_hidden(uint64_t hWnd, int hidden)
{
	pthread_mutex_lock(&caret_lock);
	int done = caret.created && (hWnd == 0 || hWnd == caret.hwnd);
	if (done)
		caret.hidden = hidden;
	pthread_mutex_unlock(&caret_lock);
	return done;
}

int32_t ShowCaret(uint64_t hWnd)
{
	return set_hidden(hWnd, 0);
}

int32_t HideCaret(uint64_t hWnd)
{
	return set_hidden(hWnd, 1);
}

/* ---- scroll bars: SetScrollInfo keeps each window's SCROLLINFO per bar, nothing is drawn ---- */
typedef struct {
	uint32_t cbSize, fMask;
	int32_t nMin, nMax;
	uint32_t nPage;
	int32_t nPos, nTrackPos;
} SCROLLINFO;

#define SIF_RANGE 0x1
#define SIF_PAGE 0x2
#define SIF_POS 0x4
#define SIF_TRACKPOS 0x10
#define MAX_BARS 256

static struct { uint64_t hwnd; int32_t bar; SCROLLINFO info; } bars[MAX_BARS];
static int bar_count;

static SCROLLINFO *find_bar(uint64_t hwnd, int32_t bar)
{
	for (int i = 0; i < bar_count; i++)
		if (bars[i].hwnd == hwnd && bars[i].bar == bar)
			return &bars[i].info;
	if (bar_count >= MAX_BARS)
		return NULL;
	bars[bar_count].hwnd = hwnd;
	bars[bar_count].bar = bar;
	memset(&bars[bar_count].info, 0, sizeof(SCROLLINFO));
	return &bars[bar_count++].info;
}

/* No bar is drawn, so there is nothing to show or hide. */
int32_t ShowScrollBar(uint64_t hWnd, int32_t wBar, int32_t bShow)
{
	(void)hWnd; (void)wBar; (void)bShow;
	return 1;
}

int32_t SetScrollInfo(uint64_t hWnd, int32_t BarFlag, const SCROLLINFO *si, int32_t Redraw)
{
	(void)Redraw;
	SCROLLINFO *s = find_bar(hWnd, BarFlag);
	if (s == NULL)
		return 0;
	if (si->fMask & SIF_RANGE) { s->nMin = si->nMin; s->nMax = si->nMax; }
	if (si->fMask & SIF_PAGE) s->nPage = si->nPage;
	if (si->fMask & SIF_POS) s->nPos = si->nPos;
	s->nTrackPos = s->nPos;
	return s->nPos;
}

int32_t GetScrollInfo(uint64_t hWnd, int32_t BarFlag, SCROLLINFO *si)
{
	SCROLLINFO *s = find_bar(hWnd, BarFlag);
	if (s == NULL)
		return 0;
	if (si->fMask & SIF_RANGE) { si->nMin = s->nMin; si->nMax = s->nMax; }
	if (si->fMask & SIF_PAGE) si->nPage = s->nPage;
	if (si->fMask & SIF_POS) si->nPos = s->nPos;
	if (si->fMask & SIF_TRACKPOS) si->nTrackPos = s->nTrackPos;
	return 1;
}

/* ---- the encoding combo of the comdlg32 stand-in's dialog ---- */
#define CB_INSERTSTRING 0x14A
#define CB_SETCURSEL 0x14E
#define CB_GETCURSEL 0x147
#define COMBO_MAX 64
#define DLG_ITEM 0x7F000000u

static char *combo_items[COMBO_MAX];
static int combo_count, combo_selection = -1;
static uint32_t combo_dialog;

/* Called by the comdlg32 stand-in: a new dialog with an empty combo. */
void StubComboReset(uint32_t hDlg)
{
	for (int i = 0; i < combo_count; i++)
		free(combo_items[i]);
	combo_count = 0;
	combo_selection = -1;
	combo_dialog = hDlg;
}

int StubComboCount(void) { return combo_count; }
const char *StubComboItem(int i) { return i >= 0 && i < combo_count ? combo_items[i] : NULL; }
int StubComboGetSel(void) { return combo_selection; }
void StubComboSetSel(int i) { combo_selection = i; }

uint32_t GetDlgItem(uint32_t hDlg, int32_t nIDDlgItem)
{
	return (hDlg == combo_dialog && hDlg != 0) ? DLG_ITEM | (uint32_t)nIDDlgItem : 0;
}

/* Imported with several signatures: each message reads only the widths its import passes. */
int64_t SendMessage(uint64_t hWnd, uint32_t Msg, uint64_t wParam, uint64_t lParam)
{
	if (Msg == WM_SETTEXT)
		return send_text(hWnd, (const char *)(uintptr_t)lParam);
	if (combo_dialog == 0 || ((uint32_t)hWnd & 0xFF000000u) != DLG_ITEM)
		return 0;
	switch (Msg) {
	case CB_INSERTSTRING: {
		int32_t index = (int32_t)(uint32_t)wParam;
		if (combo_count >= COMBO_MAX)
			return -1;
		if (index < 0 || index > combo_count)
			index = combo_count;
		memmove(&combo_items[index + 1], &combo_items[index], (combo_count - index) * sizeof(char *));
		combo_items[index] = strdup((const char *)(uintptr_t)lParam);
		combo_count++;
		return index;
	}
	case CB_SETCURSEL: {
		int32_t index = (int32_t)(uint32_t)wParam;
		combo_selection = (index >= 0 && index < combo_count) ? index : -1;
		return combo_selection;
	}
	case CB_GETCURSEL:
		return combo_selection;
	}
	return 0;
}
