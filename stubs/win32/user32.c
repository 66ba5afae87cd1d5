/* Stand-in for user32.dll under Mono/X11: only the functions this project imports.
   Strings from CharSet.Ansi/Auto imports arrive as UTF-8. Handles are 32-bit. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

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
