/* Stand-in for gdi32.dll: a device context holds one stock fixed-pitch X core font (9x15 from
   xfonts-base), measured with Xlib. The handles the program selects are not GDI objects here, so
   SelectObject, GetObject and DeleteObject fail and the DC keeps its stock font. */
#include <stdint.h>
#include <string.h>
#include <X11/Xlib.h>

typedef struct {
	int32_t tmHeight, tmAscent, tmDescent, tmInternalLeading, tmExternalLeading;
	int32_t tmAveCharWidth, tmMaxCharWidth, tmWeight, tmOverhang;
	int32_t tmDigitizedAspectX, tmDigitizedAspectY;
	uint16_t tmFirstChar, tmLastChar, tmDefaultChar, tmBreakChar;
	uint8_t tmItalic, tmUnderlined, tmStruckOut, tmPitchAndFamily, tmCharSet;
} TEXTMETRICW;

static XFontStruct *stock_font(void)
{
	static Display *dpy;
	static XFontStruct *font;
	if (font == NULL) {
		if (dpy == NULL)
			dpy = XOpenDisplay(NULL);
		if (dpy != NULL) {
			font = XLoadQueryFont(dpy, "9x15");
			if (font == NULL)
				font = XLoadQueryFont(dpy, "fixed");
		}
	}
	return font;
}

uint32_t SelectObject(uint32_t hdc, uint32_t h)
{
	(void)hdc; (void)h;
	return 0;
}

int32_t DeleteObject(uint32_t h)
{
	(void)h;
	return 0;
}

int32_t GetObject(uint32_t h, int32_t c, void *pv)
{
	(void)h; (void)c; (void)pv;
	return 0;
}

int32_t GetTextMetrics(uint32_t hdc, TEXTMETRICW *tm)
{
	XFontStruct *f = stock_font();
	(void)hdc;
	if (f == NULL)
		return 0;
	memset(tm, 0, sizeof *tm);
	tm->tmAscent = f->ascent;
	tm->tmDescent = f->descent;
	tm->tmHeight = f->ascent + f->descent;
	tm->tmAveCharWidth = XTextWidth(f, "x", 1);
	tm->tmMaxCharWidth = f->max_bounds.width;
	tm->tmWeight = 400;
	tm->tmDigitizedAspectX = tm->tmDigitizedAspectY = 96;
	tm->tmFirstChar = f->min_char_or_byte2;
	tm->tmLastChar = f->max_char_or_byte2;
	tm->tmDefaultChar = f->default_char;
	tm->tmBreakChar = ' ';
	tm->tmPitchAndFamily = 0x30; /* FF_MODERN, fixed pitch */
	return 1;
}

/* The string arrives in UTF-8; count is in characters. A character outside ASCII takes two cells. */
int32_t GetTextExtentPoint32(uint32_t hdc, const char *str, int32_t count, int32_t *size)
{
	XFontStruct *f = stock_font();
	const unsigned char *p = (const unsigned char *)str;
	int32_t width = 0;
	(void)hdc;
	if (f == NULL)
		return 0;
	for (int32_t i = 0; i < count && *p; i++) {
		if (*p < 0x80) {
			width += XTextWidth(f, (const char *)p, 1);
			p++;
		} else {
			width += 2 * XTextWidth(f, "x", 1);
			p++;
			while ((*p & 0xC0) == 0x80)
				p++;
		}
	}
	size[0] = width;
	size[1] = f->ascent + f->descent;
	return 1;
}
