/*
 * Paints the text area one row at a time. DrawLine walks a row's characters in screen cells, so a
 * tab reaches the next tab stop and a wide character takes two cells, and it hands the cell after
 * the text to DrawEndMark. Both methods draw on the shared FGraphic with pens and brushes kept on
 * the control. Colour comes from the static TNotePadString.LineTokens, so that buffer must already
 * hold this row's tokens when DrawLine runs. Horizontal scrolling is FFirstVisibleByte, counted in
 * cells rather than characters.
 */
using NotePad.Classes.Parser;
using NotePad.Classes.Strings;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace NotePad
{
    public partial class TNotePad
    {
        /// <summary>
        /// Paints the foreground of visible row i (1-based) on FGraphic, whose background is
        /// already drawn: each character in its own cell coloured by its token in
        /// TNotePadString.LineTokens, the selection, the caret line and the marks the options ask
        /// for.
        /// </summary>
        private void DrawLine(int i, bool needHighlight, TNotePadParser p)
        {
            // i counts visible rows from 1, so i = 1 is the row FFirstVisibleLine.
            int row = FFirstVisibleLine + i - 1;
            TLineData line = FStr[row];
            string text = FStr.InternalSB.ToString(line.Start, line.Length);
            // FShowRuler is added to the row count, which moves every row down by that many row
            // heights to leave room for the ruler.
            int top = FLineHeight * (i - 1 + FShowRuler);
            // Half of LineMargin goes above the glyph, so the text sits in the middle of its
            // taller row.
            int y = top + FOptions.LineMargin / 2;
            int left = FLeftBarWidth + 6;
            int width = base.ClientSize.Width;
            int height = FOptions.Font.Height;
            // selected holds the selected character range of this row, end exclusive; X can be
            // below 0 when the selection begins on an earlier row, hence the Math.Max below.
            Point selected = FStr.GetSelectedArea(row);
            Dictionary<FontStyle, Font> fonts = new Dictionary<FontStyle, Font>();
            int column = 0;
            try
            {
                // The loop runs once past the last character, so the cell after the text can show
                // the line-end mark or [EOF].
                for (int j = 0; j <= text.Length; j++)
                {
                    // x comes from the cell count, not from j; with TabCount 4, "a\tb" puts b at
                    // column 4, not 2.
                    int x = left + (column - FFirstVisibleByte) * FFontWidth;
                    // Every later cell lies further right, so nothing more of this row is visible.
                    if (x > width)
                    {
                        break;
                    }
                    bool isSelected = selected.X != selected.Y && j >= Math.Max(0, selected.X) && j < selected.Y;
                    if (j == text.Length)
                    {
                        // The cell after the text: the line end, the wrap mark or [EOF].
                        if (isSelected && x >= left)
                        {
                            // The end cell is highlighted only when selected.Y reaches past the
                            // text, that is, when the line break itself is selected.
                            FGraphic.FillRectangle(FSelectBackBrush, x, top, FFontWidth, FLineHeight);
                        }
                        if (x >= left)
                        {
                            DrawEndMark(line.LineEnd, x, y, height);
                        }
                        break;
                    }
                    char c = text[j];
                    // A tab fills up to the next stop; with TabCount 4 at column 6 it takes 2
                    // cells. Characters from space to 127 and from 65377 to 65439 take one cell,
                    // and every other character, including control characters below space, takes
                    // two.
                    int cells = c == '\t' ? FStr.TabCount - column % FStr.TabCount : (c >= ' ' && (c <= 127 || c >= 65377 && c <= 65439)) ? 1 : 2;
                    // column advances before the visibility test, so characters scrolled off to
                    // the left still move later cells to their right place.
                    column += cells;
                    if (x + cells * FFontWidth <= left)
                    {
                        continue;
                    }
                    int w = cells * FFontWidth;
                    Brush brush = FForeBrush;
                    if (isSelected)
                    {
                        // The selection background is drawn before the space and tab cases below,
                        // so selected whitespace is highlighted even when its mark is hidden.
                        FGraphic.FillRectangle(FSelectBackBrush, x, top, w, FLineHeight);
                        brush = FSelectForeBrush;
                    }
                    char token = TNotePadString.LineTokens[j];
                    if (c == ' ')
                    {
                        if (FOptions.ShowSBSpace)
                        {
                            FGraphic.DrawLines(FSBSpacePen, new Point[] { new Point(x + 1, y + height - 4), new Point(x + 1, y + height - 2), new Point(x + w - 2, y + height - 2), new Point(x + w - 2, y + height - 4) });
                        }
                        continue;
                    }
                    if (c == '　')
                    {
                        if (FOptions.ShowDBSpace)
                        {
                            FGraphic.DrawRectangle(FDBSpacePen, x + 1, y + 1, w - 3, height - 3);
                        }
                        continue;
                    }
                    if (c == '\t')
                    {
                        if (FOptions.ShowTab)
                        {
                            int m = y + height / 2;
                            // The tab arrow spans only the first cell, whatever the tab's width.
                            FGraphic.DrawLines(FTabPen, new Point[] { new Point(x + 1, m - 3), new Point(x + FFontWidth - 2, m), new Point(x + 1, m + 3) });
                        }
                        continue;
                    }
                    if (!isSelected)
                    {
                        // The selection colour wins over the token colour, and a token with no
                        // brush falls back to the plain foreground.
                        brush = TNotepadFonts.BurshFromToken(token) ?? FForeBrush;
                    }
                    FontStyle style = TNotepadFonts.StyleFromToken(token);
                    Font font = FOptions.Font;
                    // Bold and italic fonts are made once per style for this row; Regular uses the
                    // options font itself, which is therefore never put in the cache and never
                    // disposed here.
                    if (style != FontStyle.Regular && !fonts.TryGetValue(style, out font))
                    {
                        font = new Font(FOptions.Font, style);
                        fonts[style] = font;
                    }
                    FGraphic.DrawString(c.ToString(), font, brush, x, y);
                }
                if (needHighlight)
                {
                    // The caret line is a one-pixel rule on the bottom pixel row of this text row.
                    FGraphic.DrawLine(FCaretLinePen, left, top + FLineHeight - 1, width, top + FLineHeight - 1);
                }
                if (FWordWrap != TWordWrap.None && FOptions.ShowWrapLine)
                {
                    // The wrap guide stands at column WrapByte, shifted by the same horizontal
                    // scroll as the text.
                    int x = left + (FStr.WrapByte - FFirstVisibleByte) * FFontWidth;
                    if (x >= left && x <= width)
                    {
                        FGraphic.DrawLine(FWrapLinePen, x, top, x, top + FLineHeight);
                    }
                }
            }
            finally
            {
                // Only the fonts made above are disposed, even when drawing throws.
                foreach (Font font in fonts.Values)
                {
                    font.Dispose();
                }
            }
        }

        /// <summary>
        /// Draws the mark for the cell that follows a row's last character. The three real line
        /// breaks share one mark, a soft wrap gets a hooked mark, and the last row of the text gets
        /// [EOF]. Each mark is drawn only when its option is on.
        /// </summary>
        private void DrawEndMark(TLineEnd lineEnd, int x, int y, int height)
        {
            int m = y + height / 2;
            switch (lineEnd)
            {
                case TLineEnd.leCR:
                case TLineEnd.leLF:
                case TLineEnd.leCRLF:
                    if (FOptions.ShowLineEnd)
                    {
                        // ↵: down from the top, then left with an arrow head.
                        int r = x + FFontWidth - 2;
                        FGraphic.DrawLines(FLineEndPen, new Point[] { new Point(r, y + 2), new Point(r, m + 2), new Point(x + 1, m + 2) });
                        FGraphic.DrawLines(FLineEndPen, new Point[] { new Point(x + 4, m - 1), new Point(x + 1, m + 2), new Point(x + 4, m + 5) });
                    }
                    break;
                case TLineEnd.leWrap:
                    if (FOptions.ShowWrap)
                    {
                        FGraphic.DrawLines(FWrapPen, new Point[] { new Point(x + 1, m), new Point(x + FFontWidth - 2, m), new Point(x + FFontWidth - 2, y + 2) });
                    }
                    break;
                case TLineEnd.leNone:
                    if (FOptions.ShowEOF)
                    {
                        FGraphic.DrawString("[EOF]", FOptions.Font, FEOFBrush, x, y);
                    }
                    break;
            }
        }
    }
}
