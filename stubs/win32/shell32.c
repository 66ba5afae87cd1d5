/* Stand-in for shell32.dll: DragQueryFileW reads a DROPFILES block held by the kernel32 stand-in;
   this host keeps no recent-documents list, so SHAddToRecentDocs does nothing. */
#include <stdint.h>
#include <string.h>

void *GlobalLock(uint32_t hMem);

typedef struct {
	uint32_t pFiles;
	int32_t x, y;
	int32_t fNC;
	int32_t fWide;
} DROPFILES;

/* Names are handed back in UTF-16, as the Unicode import reads them; an ANSI block's bytes are
   widened one by one. */
uint32_t DragQueryFileW(uintptr_t hDrop, uint32_t iFile, uint16_t *lpszFile, int32_t cch)
{
	DROPFILES *df = GlobalLock((uint32_t)hDrop);
	if (df == NULL)
		return 0;
	const char *p = (const char *)df + df->pFiles;
	uint32_t index = 0;
	for (;;) {
		uint16_t name[4096];
		uint32_t len = 0;
		if (df->fWide) {
			const uint16_t *w = (const uint16_t *)p;
			if (*w == 0)
				break;
			while (*w && len + 1 < sizeof name / 2)
				name[len++] = *w++;
			while (*w) w++;
			p = (const char *)(w + 1);
		} else {
			if (*p == 0)
				break;
			while (p[len] && len + 1 < sizeof name / 2) {
				name[len] = (unsigned char)p[len];
				len++;
			}
			p += strlen(p) + 1;
		}
		if (index == iFile) {
			if (lpszFile == NULL || cch <= 0)
				return len;
			if (len >= (uint32_t)cch)
				len = cch - 1;
			memcpy(lpszFile, name, len * 2);
			lpszFile[len] = 0;
			return len;
		}
		index++;
	}
	return iFile == 0xFFFFFFFF ? index : 0;
}

void SHAddToRecentDocs(uint32_t uFlags, const char *pv)
{
	(void)uFlags; (void)pv;
}
