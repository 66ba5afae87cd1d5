/* Stand-in for shell32.dll: DragQueryFile reads a DROPFILES block held by the kernel32 stand-in;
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

/* Writes code point c as UTF-8 into out (room for 4 bytes), returns the byte count. */
static int put_utf8(uint32_t c, char *out)
{
	if (c < 0x80) { out[0] = (char)c; return 1; }
	if (c < 0x800) { out[0] = (char)(0xC0 | (c >> 6)); out[1] = (char)(0x80 | (c & 0x3F)); return 2; }
	if (c < 0x10000) {
		out[0] = (char)(0xE0 | (c >> 12)); out[1] = (char)(0x80 | ((c >> 6) & 0x3F));
		out[2] = (char)(0x80 | (c & 0x3F)); return 3;
	}
	out[0] = (char)(0xF0 | (c >> 18)); out[1] = (char)(0x80 | ((c >> 12) & 0x3F));
	out[2] = (char)(0x80 | ((c >> 6) & 0x3F)); out[3] = (char)(0x80 | (c & 0x3F)); return 4;
}

/* Names are handed back in UTF-8, which is what an ANSI import reads under Mono. */
uint32_t DragQueryFile(uint32_t hDrop, uint32_t iFile, char *lpszFile, int32_t cch)
{
	DROPFILES *df = GlobalLock(hDrop);
	if (df == NULL)
		return 0;
	const char *p = (const char *)df + df->pFiles;
	uint32_t index = 0;
	for (;;) {
		char name[4096];
		uint32_t len = 0;
		if (df->fWide) {
			const uint16_t *w = (const uint16_t *)p;
			if (*w == 0)
				break;
			while (*w && len + 4 < sizeof name) {
				uint32_t c = *w++;
				if (c >= 0xD800 && c < 0xDC00 && *w >= 0xDC00 && *w < 0xE000)
					c = 0x10000 + ((c - 0xD800) << 10) + (*w++ - 0xDC00);
				len += put_utf8(c, name + len);
			}
			while (*w) w++;
			p = (const char *)(w + 1);
		} else {
			if (*p == 0)
				break;
			len = strlen(p);
			if (len >= sizeof name) len = sizeof name - 1;
			memcpy(name, p, len);
			p += strlen(p) + 1;
		}
		if (index == iFile) {
			if (lpszFile == NULL || cch <= 0)
				return len;
			if (len >= (uint32_t)cch)
				len = cch - 1;
			memcpy(lpszFile, name, len);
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
