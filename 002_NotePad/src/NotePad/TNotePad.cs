/*
 * Implements a text-editor control that draws its own text, caret, ruler and line-number bar over
 * a background bitmap, and turns keyboard, mouse, drag-and-drop, scroll-bar and IME input into
 * edits and selection changes on a TNotePadString buffer. Input handlers change FStr. FStr then
 * raises OnChanged and OnNeedParse, and the handlers here rescroll to keep the caret visible,
 * recolor text with the current mode's parser and invalidate the affected rows. OnPaint rewraps if
 * the wrap width changed, composes rows into the back buffer FFlip and copies the clip area to the
 * screen. Brushes, pens, options and bitmaps are static, so every instance of the control shares
 * them.
 */
using NotePad.Classes.Parser;
using NotePad.Classes.Strings;
using NotePad.Classes.Win32API;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace NotePad
{
    public partial class TNotePad : Control
    {
        /// <summary>
        /// Mode objects are static single instances, and each supplies the parser used to color
        /// text. CurrentMode compares against the current instance with == and skips all work when
        /// handed the same one.
        /// </summary>
        public static readonly TNotePadMode ModeDefault = new TModeDefault();

        public static readonly TNotePadMode ModeHtml = new TModeHtml();

        public static readonly TNotePadMode ModeCSharp = new TModeCSharp();

        public static readonly TNotePadMode ModeDelphi = new TModeDelphi();

        public static readonly TNotePadMode ModeJScript = new TModeJScript();

        /// <summary>
        /// The text buffer. It holds the rows after wrapping, the selection, undo and the wrap
        /// width, and its OnChanged, OnNeedParse and OnModified events drive repainting and the
        /// Modified flag here.
        /// </summary>
        private TNotePadString FStr = new TNotePadString();

        /// <summary>
        /// Horizontal scroll offset, as the display column shown at the left edge of the text area.
        /// WMHScroll keeps it between 0 and WrapByte - FVisibleByteCount + 3.
        /// </summary>
        private int FFirstVisibleByte = 0;

        /// <summary>
        /// Index of the wrapped row at the top of the text area. WMVScroll keeps it between 0 and
        /// Count - FVisibleLineCount + 3, so the view can scroll a few rows past the last line.
        /// </summary>
        private int FFirstVisibleLine = 0;

        /// <summary>
        /// Pixel width of the line-number bar from CalcLeftBar, or 0 when the bar is hidden. The
        /// text area starts at FLeftBarWidth + 6 in every pixel conversion here, so that offset
        /// must change everywhere at once.
        /// </summary>
        private int FLeftBarWidth = 0;

        /// <summary>
        /// Wrap mode, which NeedWrap turns into FStr.WrapByte.
        /// </summary>
        private TWordWrap FWordWrap = TWordWrap.None;

        /// <summary>
        /// Column count used when FWordWrap is Count. Its setter clamps it to
        /// MIN_WRAPBYTE..MAX_WRAPBYTE.
        /// </summary>
        private int FWordWrapCount = 70;

        /// <summary>
        /// Holds 1 or 0 rather than a bool so layout code can multiply by it. CalcLeftBar uses it
        /// to zero the bar width.
        /// </summary>
        private int FShowLeftBar = 1;

        /// <summary>
        /// Holds 1 or 0 and is added to row indexes wherever a row becomes a y coordinate, so the
        /// ruler takes the top row when it is shown.
        /// </summary>
        private int FShowRuler = 1;

        private bool FModified = false;

        /// <summary>
        /// Display column remembered across vertical moves, or -1 when none. Up, Down, PageUp and
        /// PageDown raise it to the widest caret column seen, so passing through a short line and
        /// back returns the caret to the earlier column. Nearly every other action resets it.
        /// </summary>
        private int FColKeeping = -1;

        /// <summary>
        /// True when HideCaret succeeded, so the caret is hidden only once before painting or
        /// dragging. initCaretPosition sets it back to false when it shows the caret.
        /// </summary>
        private bool FCaretHided = false;

        /// <summary>
        /// Set on the mouse-down of a double-click so the matching mouse-up leaves the word
        /// selection alone.
        /// </summary>
        private bool FDoubleClicked = false;

        /// <summary>
        /// True while text is dragged over the control. initCaretPosition then shows the caret at
        /// FDragCaret instead of at the selection end.
        /// </summary>
        private bool FDraging;

        /// <summary>
        /// Reentrancy guard around Application.DoEvents in OnMouseDown. The mouse handlers return
        /// early while it is set.
        /// </summary>
        private bool FFocusClick = false;

        /// <summary>
        /// Set when the right button is pressed during a drag. OnQueryContinueDrag cancels the drag
        /// once that button is released.
        /// </summary>
        private bool FDragCancel = false;

        /// <summary>
        /// Text of the selection when a press lands inside it. A non-null value arms a drag start
        /// in OnMouseMove and lets the drag handlers recognise the control's own text.
        /// </summary>
        private string FDDString = null;

        /// <summary>
        /// Drop target. OnDragOver briefly stores client pixels here, then a row and character
        /// position in FStr.
        /// </summary>
        private Point FDragCaret;

        /// <summary>
        /// Width of one character cell in pixels. Every column-to-pixel conversion treats each
        /// column as exactly this wide.
        /// </summary>
        private int FFontWidth;

        /// <summary>
        /// Row pitch in pixels: font height + 1 + LineMargin, set by CalcFont. For example, font
        /// height 13 and margin 2 give 16.
        /// </summary>
        private int FLineHeight;

        /// <summary>
        /// Row anchored by a click in the line-number bar, or -1 otherwise. OnMouseMove extends a
        /// whole-row selection from it.
        /// </summary>
        private int FLineSelect;

        /// <summary>
        /// Number of columns that fit in the text area, at least MIN_WRAPBYTE. It is also the page
        /// size of the horizontal scroll bar.
        /// </summary>
        private int FVisibleByteCount;

        /// <summary>
        /// Number of rows that fit below the ruler, at least 5. It is also the vertical page size
        /// and the basis for page moves.
        /// </summary>
        private int FVisibleLineCount;

        /// <summary>
        /// A single static options value for all instances, initialised from CreateOptions before
        /// any constructor runs.
        /// </summary>
        private static TNotePadOptions FOptions = CreateOptions();

        private TNotePadMode FCurrentMode = TNotePad.ModeDefault;

        /// <summary>
        /// Background sized to cover both the screen and the client area: a back-color fill plus an
        /// optional tiled picture. Every paint starts by copying the clip area from it.
        /// </summary>
        private static Bitmap FBitmap;

        /// <summary>
        /// Back buffer. Rows are composed into it through FGraphic before the clip area is copied
        /// to the screen.
        /// </summary>
        private static Bitmap FFlip;

        /// <summary>
        /// Graphics object over FFlip. It is recreated whenever initBitmap replaces the bitmaps.
        /// </summary>
        private static Graphics FGraphic;

        /// <summary>
        /// initColors rebuilds these brushes and pens from FOptions. FBackBrush must exist before
        /// initBitmap fills the background with it.
        /// </summary>
        private static Brush FBackBrush;

        private static Brush FCaretLineBrush;

        private static Brush FEOFBrush;

        private static Brush FForeBrush;

        private static Brush FLeftBarBrush;

        private static Brush FRulerBrush;

        private static Brush FSelectBackBrush;

        private static Brush FSelectForeBrush;

        private static Pen FTabPen;

        private static Pen FWrapLinePen;

        private static Pen FWrapPen;

        private static Pen FCaretLinePen;

        private static Pen FDBSpacePen;

        private static Pen FRulerPen;

        private static Pen FSBSpacePen;

        private static Pen FLeftBarPen;

        private static Pen FLineEndPen;

        /// <summary>
        /// Scroll-bar request codes carried in the low word of wParam. WMHScroll and WMVScroll
        /// switch on the same numbers written as literals.
        /// </summary>
        private const int SB_LINEUP = 0;

        private const int SB_LINELEFT = 0;

        private const int SB_LINEDOWN = 1;

        private const int SB_LINERIGHT = 1;

        private const int SB_PAGEUP = 2;

        private const int SB_PAGELEFT = 2;

        private const int SB_PAGEDOWN = 3;

        private const int SB_PAGERIGHT = 3;

        private const int SB_THUMBPOSITION = 4;

        private const int SB_THUMBTRACK = 5;

        private const int SB_TOP = 6;

        private const int SB_LEFT = 6;

        private const int SB_BOTTOM = 7;

        private const int SB_RIGHT = 7;

        private const int SB_ENDSCROLL = 8;

        /// <summary>
        /// Message numbers that WndProc matches as literals. OnMouseWheel and the page keys use the
        /// same number to build scroll messages.
        /// </summary>
        private const int WM_HSCROLL = 276;

        private const int WM_VSCROLL = 277;

        private const int WM_IME_STARTCOMPOSITION = 269;

        private const int WM_IME_REQUEST = 648;

        /// <summary>
        /// Raised after text, scroll or box-mode changes, from StringOnChanged and BoxSelectMode.
        /// </summary>
        private EventHandler FOnChanged;

        /// <summary>
        /// Raised only when StringOnModified flips the flag from false to true. Setting Modified or
        /// loading text does not raise it.
        /// </summary>
        private EventHandler FOnModifiedChanged;

        /// <summary>
        /// Raised by OnDragDrop with the paths of the dropped files.
        /// </summary>
        private FileDropEventHandler FOnFilesDroped;

        public event EventHandler Changed
        {
            add
            {
                FOnChanged = (EventHandler)Delegate.Combine(FOnChanged, value);
            }
            remove
            {
                FOnChanged = (EventHandler)Delegate.Remove(FOnChanged, value);
            }
        }

        public event EventHandler ModifiedChanged
        {
            add
            {
                FOnModifiedChanged = (EventHandler)Delegate.Combine(FOnModifiedChanged, value);
            }
            remove
            {
                FOnModifiedChanged = (EventHandler)Delegate.Remove(FOnModifiedChanged, value);
            }
        }

        public event FileDropEventHandler FilesDroped
        {
            add
            {
                FOnFilesDroped = (FileDropEventHandler)Delegate.Combine(FOnFilesDroped, value);
            }
            remove
            {
                FOnFilesDroped = (FileDropEventHandler)Delegate.Remove(FOnFilesDroped, value);
            }
        }

        /// <summary>
        /// Builds the default options. TNotePadOptions is a value type, since its fields are
        /// assigned on a default(...) local, so each caller gets an independent copy.
        /// </summary>
        public static TNotePadOptions CreateOptions()
        {
            TNotePadOptions options = default(TNotePadOptions);
            options.ForeColor = Color.White;
            options.BackColor = Color.Black;
            options.SelectForeColor = Color.Navy;
            options.SelectBackColor = Color.Orange;
            options.LeftBarColor = Color.Fuchsia;
            options.RulerColor = Color.Fuchsia;
            options.CaretLineColor = Color.Lime;
            options.SBSpaceColor = Color.Aqua;
            options.DBSpaceColor = Color.Aqua;
            options.TabColor = Color.Aqua;
            options.EOFColor = Color.Aqua;
            options.LineEndColor = Color.Aqua;
            options.WrapColor = Color.Fuchsia;
            options.WrapLineColor = Color.Fuchsia;
            options.ShowRuler = true;
            options.ShowLeftBar = true;
            options.ShowSBSpace = true;
            options.ShowDBSpace = true;
            options.ShowTab = true;
            options.ShowEOF = true;
            options.ShowLineEnd = true;
            options.ShowWrap = true;
            options.ShowWrapLine = true;
            options.BackgroundImage = null;
            options.TabCount = 8;
            options.LeftBarCountWrap = true;
            // Extra pixels per row. Half of this value shifts the text and the caret downward
            // within the row.
            options.LineMargin = 2;
            options.Font = new Font("ＭＳ ゴシック", 10.5f);
            // OnKeyPress indents new lines only when this equals 1.
            options.AutoIndent = 1;
            return options;
        }

        /// <summary>
        /// Order matters here. The Opaque style together with the empty OnPaintBackground leaves
        /// every pixel to OnPaint. initColors creates FBackBrush before initBitmap fills with it.
        /// CalcFont sets the metrics that initScroll and PointToPos divide by, so it runs before
        /// ClearAll touches the buffer. The shared bitmap is rebuilt only when it is missing or
        /// smaller than the client area.
        /// </summary>
        public TNotePad()
        {
            SetStyle(ControlStyles.Opaque, true);
            FStr.OnChanged += StringOnChanged;
            FStr.OnNeedParse += StringOnNeedParse;
            initColors();
            if (FBitmap == null || FBitmap.Width < base.ClientSize.Width || FBitmap.Height < base.ClientSize.Height)
            {
                initBitmap();
            }
            AllowDrop = true;
            CalcFont();
            // Reading Handle forces the window handle to exist so the scroll bars can be shown
            // here. initScroll later only sets their ranges.
            Win32API.ShowScrollBar(base.Handle, 3, true);
            // ClearAll also attaches StringOnModified, which the constructor does not do itself.
            ClearAll();
        }

        /// <summary>
        /// The bar is one character wide per digit of the row count plus one spare, times
        /// FShowLeftBar. For example, 1234 rows with 8-pixel characters give (4 + 1) * 8 = 40, and
        /// a hidden bar gives 0. The control repaints only when the width changes, which happens
        /// when the row count gains or loses a digit.
        /// </summary>
        private void CalcLeftBar()
        {
            int width = (FStr.Count.ToString().Length + 1) * FFontWidth * FShowLeftBar;
            if (width != FLeftBarWidth)
            {
                FLeftBarWidth = width;
                Invalidate();
            }
        }

        /// <summary>
        /// Recomputes the visible counts and pushes range, page and position to both scroll bars.
        /// The vertical nMax is at least Count + 2, so the thumb can reach Count -
        /// FVisibleLineCount + 3, the same limit WMVScroll clamps to. Taking the max with the
        /// current bottom row keeps the position valid if the view already sits lower. For example,
        /// client height 400 and row pitch 16 give 400 / 16 + 1 - 1 = 25 rows with the ruler shown.
        /// </summary>
        private void initScroll()
        {
            FVisibleLineCount = Math.Max(5, base.ClientSize.Height / FLineHeight + 1 - FShowRuler);
            TScrollInfo lpsi = default(TScrollInfo);
            lpsi.cbSize = 28u;
            lpsi.fMask = 31u;
            lpsi.nMin = 0;
            lpsi.nMax = Math.Max(FFirstVisibleLine + FVisibleLineCount - 1, FStr.Count + 2);
            lpsi.nPage = (uint)FVisibleLineCount;
            lpsi.nPos = FFirstVisibleLine;
            lpsi.nTrackPos = 0;
            Win32API.SetScrollInfo(base.Handle, 1, ref lpsi, true);
            // Columns in the text area, counting a partly visible last column. For example, width
            // 600, bar 40 and 8-pixel characters give (600 - 46) / 8 + 1 = 70.
            FVisibleByteCount = Math.Max(TNotePadString.MIN_WRAPBYTE, (base.ClientSize.Width - (FLeftBarWidth + 6)) / FFontWidth + 1);
            lpsi.cbSize = 28u;
            lpsi.fMask = 31u;
            lpsi.nMin = 0;
            // The horizontal range mirrors the vertical one, with WrapByte as the width of the
            // document.
            lpsi.nMax = Math.Max(FFirstVisibleByte + FVisibleByteCount - 1, FStr.WrapByte + 2);
            lpsi.nPage = (uint)FVisibleByteCount;
            lpsi.nPos = FFirstVisibleByte;
            lpsi.nTrackPos = 0;
            Win32API.SetScrollInfo(base.Handle, 0, ref lpsi, true);
        }

        /// <summary>
        /// Rebuilds the shared background and back buffer. Both are sized to the union of the
        /// screen bounds and the client rectangle, so the constructor and OnResize call this again
        /// only when the client area outgrows them. An empty client size does nothing.
        /// </summary>
        private void initBitmap()
        {
            if (base.ClientSize.IsEmpty == true)
            {
                return;
            }
            Rectangle lpRect;
            Win32API.GetClientRect(base.Handle, out lpRect);
            Rectangle screenRect = Screen.GetBounds(this);
            Rectangle bufferRect = Rectangle.Union(screenRect, lpRect);
            // The screen Graphics only supplies the resolution for the new bitmaps. The old
            // bitmaps are static and shared, so they are disposed before being replaced.
            using (Graphics graphics = base.CreateGraphics())
            {
                if (FGraphic!=null)
                {
                    FGraphic.Dispose();
                }
                if (FBitmap != null)
                {
                    FBitmap.Dispose();
                }
                if (FFlip != null)
                {
                    FFlip.Dispose();
                }
                FBitmap = new Bitmap(bufferRect.Width, bufferRect.Height, graphics);
                FFlip = new Bitmap(bufferRect.Width, bufferRect.Height, graphics);
                FGraphic = Graphics.FromImage(FFlip);
            }
            using (Graphics bitmapGraphics = Graphics.FromImage(FBitmap))
            {
                Rectangle tileRect = default(Rectangle);
                // The back color fills everything first, so areas outside the tiles show it, and
                // so does the whole buffer when there is no image.
                bitmapGraphics.FillRectangle(FBackBrush, bufferRect);
                if (FOptions.BackgroundImage != null)
                {
                    // The matrix is the identity except for the alpha scale, so each tile is drawn
                    // at 45% of its own opacity over the fill.
                    ColorMatrix newColorMatrix = new ColorMatrix(new float[5][]
                    {
                        new float[5]
                        {
                            1f,
                            0f,
                            0f,
                            0f,
                            0f
                        },
                        new float[5]
                        {
                            0f,
                            1f,
                            0f,
                            0f,
                            0f
                        },
                        new float[5]
                        {
                            0f,
                            0f,
                            1f,
                            0f,
                            0f
                        },
                        new float[5]
                        {
                            0f,
                            0f,
                            0f,
                            0.45f,
                            0f
                        },
                        new float[5]
                        {
                            0f,
                            0f,
                            0f,
                            0f,
                            1f
                        }
                    });
                    ImageAttributes imageAttr = new ImageAttributes();
                    imageAttr.SetColorMatrix(newColorMatrix);
                    // The tile counts round down and the loops run up to them inclusive, which
                    // adds one partial tile per axis. For example, a buffer 1920 wide with an
                    // image 500 wide gives columns 3 and tiles at 0, 500, 1000 and 1500, covering
                    // up to 2000.
                    int columns = bufferRect.Width / FOptions.BackgroundImage.Width;
                    int rows = bufferRect.Height / FOptions.BackgroundImage.Height;
                    for (int i = 0; i <= columns; i++)
                    {
                        for (int j = 0; j <= rows; j++)
                        {
                            tileRect = new Rectangle(i * FOptions.BackgroundImage.Width, j * FOptions.BackgroundImage.Height, FOptions.BackgroundImage.Width, FOptions.BackgroundImage.Height);
                            bitmapGraphics.DrawImage(FOptions.BackgroundImage, tileRect, 0, 0, FOptions.BackgroundImage.Width, FOptions.BackgroundImage.Height, GraphicsUnit.Pixel, imageAttr);
                        }
                    }
                    imageAttr.Dispose();
                }
            }
        }

        /// <summary>
        /// Disposes each previous brush and pen and recreates it from FOptions. Because these are
        /// static, a call from any instance changes the colors used by all instances.
        /// </summary>
        private void initColors()
        {
            if (FForeBrush != null)
            {
                FForeBrush.Dispose();
            }
            if (FBackBrush != null)
            {
                FBackBrush.Dispose();
            }
            if (FSelectForeBrush != null)
            {
                FSelectForeBrush.Dispose();
            }
            if (FSelectBackBrush != null)
            {
                FSelectBackBrush.Dispose();
            }
            if (FLeftBarPen != null)
            {
                FLeftBarPen.Dispose();
            }
            if (FLeftBarBrush != null)
            {
                FLeftBarBrush.Dispose();
            }
            if (FRulerPen != null)
            {
                FRulerPen.Dispose();
            }
            if (FRulerBrush != null)
            {
                FRulerBrush.Dispose();
            }
            if (FSBSpacePen != null)
            {
                FSBSpacePen.Dispose();
            }
            if (FDBSpacePen != null)
            {
                FDBSpacePen.Dispose();
            }
            if (FTabPen != null)
            {
                FTabPen.Dispose();
            }
            if (FLineEndPen != null)
            {
                FLineEndPen.Dispose();
            }
            if (FWrapPen != null)
            {
                FWrapPen.Dispose();
            }
            if (FEOFBrush != null)
            {
                FEOFBrush.Dispose();
            }
            if (FWrapLinePen != null)
            {
                FWrapLinePen.Dispose();
            }
            if (FCaretLinePen != null)
            {
                FCaretLinePen.Dispose();
            }
            if (FCaretLineBrush != null)
            {
                FCaretLineBrush.Dispose();
            }
            FForeBrush = new SolidBrush(FOptions.ForeColor);
            FBackBrush = new SolidBrush(FOptions.BackColor);
            FSelectForeBrush = new SolidBrush(FOptions.SelectForeColor);
            FSelectBackBrush = new SolidBrush(FOptions.SelectBackColor);
            FLeftBarPen = new Pen(FOptions.LeftBarColor);
            FLeftBarBrush = new SolidBrush(FOptions.LeftBarColor);
            FRulerPen = new Pen(FOptions.RulerColor);
            FRulerBrush = new SolidBrush(FOptions.RulerColor);
            FSBSpacePen = new Pen(FOptions.SBSpaceColor);
            FDBSpacePen = new Pen(FOptions.DBSpaceColor);
            FTabPen = new Pen(FOptions.TabColor);
            FLineEndPen = new Pen(FOptions.LineEndColor);
            FWrapPen = new Pen(FOptions.WrapColor);
            FEOFBrush = new SolidBrush(FOptions.EOFColor);
            FWrapLinePen = new Pen(FOptions.WrapLineColor);
            FCaretLinePen = new Pen(FOptions.CaretLineColor);
            FCaretLineBrush = new SolidBrush(FOptions.CaretLineColor);
        }

        /// <summary>
        /// FFontWidth comes from Win32API.GetFontWidth, and all column arithmetic uses it as the
        /// width of every character cell.
        /// </summary>
        private void CalcFont()
        {
            FFontWidth = Win32API.GetFontWidth(FOptions.Font);
            FLineHeight = FOptions.Font.Height + 1 + FOptions.LineMargin;
        }

        /// <summary>
        /// Recolors text after an edit. Parsing starts at FStr.ChangeStart, clamped to 0, and runs
        /// to the last row of the logical line holding ChangeEnd, found by stepping past rows that
        /// end in leWrap. For example, ChangeEnd 5 with rows 5 and 6 ending in leWrap and row 7
        /// ending normally parses through row 7. When the index ParseRange returns lies past
        /// ChangeEnd + 1, coloring reached rows beyond the edit, so the whole control is
        /// invalidated.
        /// </summary>
        private void StringOnNeedParse(object Sender, EventArgs e)
        {
            TNotePadParser tNotePadParser = FCurrentMode.NewParser(FStr);
            int start = Math.Max(0, FStr.ChangeStart);
            int lineIndex;
            for (lineIndex = Math.Min(FStr.Count - 1, FStr.ChangeEnd); FStr[lineIndex].LineEnd == TLineEnd.leWrap; lineIndex++)
            {
            }
            int parsedTo = tNotePadParser.ParseRange(start, lineIndex);
            if (parsedTo > FStr.ChangeEnd + 1)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Reacts to every buffer change. It refreshes the bar width when the row count changed,
        /// recomputes the scroll ranges, and scrolls just enough to keep the caret two rows from
        /// the top or three from the bottom, with the same rule for columns. If the view moved,
        /// everything is repainted. If it did not move and the row count is unchanged, only the
        /// edited rows and their wrapped continuation are invalidated; otherwise the whole control
        /// is. Changed is raised on each of these paths.
        /// </summary>
        private void StringOnChanged(object Sender, EventArgs e)
        {
            bool countChanged = FStr.Count != FStr.CountBeforeChanged;
            if (countChanged)
            {
                CalcLeftBar();
            }
            initScroll();
            int firstLine = FFirstVisibleLine;
            int firstByte = FFirstVisibleByte;
            int caretLine = FStr.SelEndPos.Y;
            int caretX = FStr.GetCaretX(FStr.SelEndPos.X, caretLine);
            // Example with 20 visible rows and row 10 at the top. A caret on row 11 is under 10 +
            // 3, so the top becomes 9. A caret on row 28 is past 10 + 20 - 4 = 26, so the top
            // becomes 28 + 4 - 20 = 12. The second test stops downward scrolling once the top
            // reaches Count - FVisibleLineCount + 3.
            if (caretLine < FFirstVisibleLine + 3 && FFirstVisibleLine > 0)
            {
                firstLine = Math.Max(0, caretLine - 2);
            }
            else if (caretLine > FFirstVisibleLine + FVisibleLineCount - 4 && FFirstVisibleLine < FStr.Count - FVisibleLineCount + 3)
            {
                firstLine = Math.Max(0, caretLine + 4 - FVisibleLineCount);
            }
            // Keeps the top row on an existing row after deletions shrink the document.
            firstLine = Math.Min(firstLine, FStr.Count - 1);
            // The same margin rule applies horizontally, in the display columns from GetCaretX
            // that the pixel arithmetic also uses.
            if (caretX < FFirstVisibleByte + 3 && FFirstVisibleByte > 0)
            {
                firstByte = Math.Max(0, caretX - 2);
            }
            else if (caretX > FFirstVisibleByte + FVisibleByteCount - 4 && FFirstVisibleByte < FStr.WrapByte - FVisibleByteCount + 3)
            {
                firstByte = Math.Max(0, caretX + 4 - FVisibleByteCount);
            }
            // Keeps the left column inside the wrap width.
            firstByte = Math.Min(firstByte, FStr.WrapByte - 1);
            if (FFirstVisibleLine != firstLine || FFirstVisibleByte != firstByte)
            {
                FFirstVisibleLine = firstLine;
                FFirstVisibleByte = firstByte;
                initScroll();
                Invalidate();
                if (FOnChanged != null)
                {
                    FOnChanged(this, EventArgs.Empty);
                }
            }
            else
            {
                int changeStart = FStr.ChangeStart;
                int changeEnd = Math.Min(FStr.ChangeEnd, FStr.Count - 1);
                if (!countChanged)
                {
                    // rowCount counts the changed last row plus the wrapped rows that follow it,
                    // up to the first row that ends a real line.
                    int rowCount = 0;
                    while (true)
                    {
                        rowCount++;
                        TLineData tLineData = FStr[changeEnd + rowCount - 1];
                        if (tLineData.LineEnd != TLineEnd.leWrap)
                        {
                            break;
                        }
                    }
                    // Example: ChangeStart = ChangeEnd = 5, row 5 continues into row 6 (rowCount
                    // 2), the top row is 0 and the ruler is shown. The rectangle then starts at y
                    // = 6 * FLineHeight and is 5 - 5 + 2 + 1 = 3 rows tall.
                    int y = (changeStart - FFirstVisibleLine + FShowRuler) * FLineHeight;
                    Rectangle rect = new Rectangle(0, y, base.ClientSize.Width, FLineHeight * (changeEnd - changeStart + rowCount + 1));
                    Invalidate(rect);
                    if (FOnChanged != null)
                    {
                        FOnChanged(this, EventArgs.Empty);
                    }
                }
                else
                {
                    // A change in row count shifts every row below the edit, so the whole control
                    // is repainted.
                    initScroll();
                    if (FOnChanged != null)
                    {
                        FOnChanged(this, EventArgs.Empty);
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Turns buffer modifications into a single flip of Modified. Later modifications raise
        /// nothing until Modified is set back to false.
        /// </summary>
        private void StringOnModified(object Sender, EventArgs e)
        {
            if (!FModified)
            {
                FModified = true;
                if (FOnModifiedChanged != null)
                {
                    FOnModifiedChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Places the system caret at either the drag target or the selection end, and keeps the
        /// IME composition window beside it. The pixel x is column * FFontWidth + FLeftBarWidth + 6
        /// - 1, and y is (row + FShowRuler) * FLineHeight + LineMargin / 2, both relative to the
        /// scrolled view. For example, column 3 on the top visible row, 8-pixel characters, bar 40,
        /// pitch 16, margin 2 and ruler shown give x = 24 + 46 - 1 = 69 and y = 16 + 1 = 17. A
        /// caret scrolled off to the left or above is not shown.
        /// </summary>
        private void initCaretPosition()
        {
            Point pos;
            int x;
            int y;
            if (FDraging == true)
            {
                pos = FDragCaret;
                pos.X = FStr.GetCaretX(pos.X, pos.Y) - FFirstVisibleByte;
                pos.Y -= FFirstVisibleLine;
                x = pos.X * FFontWidth + FLeftBarWidth + 6 - 1;
                y = (pos.Y + FShowRuler) * FLineHeight + FOptions.LineMargin / 2;
                if (pos.X >= 0 && pos.Y >= 0)
                {
                    Win32API.SetCaretPos(x, y);
                    // ShowCaret fails when the window owns no caret, for example after OnLostFocus
                    // destroyed it. In that case a caret as tall as the font is created and
                    // placed, and showing is tried again.
                    while (Win32API.ShowCaret(base.Handle) == false)
                    {
                        Win32API.CreateCaret(base.Handle, 0u, 0, FOptions.Font.Height);
                        Win32API.SetCaretPos(x, y);
                    }
                    FCaretHided = false;
                }
            }
            else
            {
                pos = FStr.SelEndPos;
                pos.X = FStr.GetCaretX(pos.X, pos.Y) - FFirstVisibleByte;
                pos.Y -= FFirstVisibleLine;
                x = pos.X * FFontWidth + FLeftBarWidth + 6 - 1;
                y = (pos.Y + FShowRuler) * FLineHeight + FOptions.LineMargin / 2;
                // Outside drags, the caret is shown only while the control is focused. The IME
                // window below is repositioned even when it is not.
                if (pos.X >= 0 && pos.Y >= 0 && Focused)
                {
                    Win32API.SetCaretPos(x, y);
                    while (Win32API.ShowCaret(base.Handle) == false)
                    {
                        Win32API.CreateCaret(base.Handle, 0u, 0, FOptions.Font.Height);
                        Win32API.SetCaretPos(x, y);
                    }
                    FCaretHided = false;
                }
                int hIMC;
                // The composition window is first placed at the caret. It is then read back and
                // given an area covering the client minus one character width on the right.
                if ((hIMC = Win32API.ImmGetContext(base.Handle)) != 0)
                {
                    TCompositionForm lpCompositionForm;
                    lpCompositionForm = default(TCompositionForm);
                    lpCompositionForm.dwStyle = 2u;
                    lpCompositionForm.ptCurrentPos.x = x;
                    lpCompositionForm.ptCurrentPos.y = y;
                    Win32API.ImmSetCompositionWindow(hIMC, ref lpCompositionForm);
                    lpCompositionForm.dwStyle = 1u;
                    Win32API.ImmGetCompositionWindow(hIMC, out lpCompositionForm);
                    lpCompositionForm.dwStyle = 1u;
                    lpCompositionForm.rcArea.left = 0;
                    lpCompositionForm.rcArea.top = 0;
                    lpCompositionForm.rcArea.bottom = base.ClientSize.Height;
                    lpCompositionForm.rcArea.right = Math.Max(0, base.ClientSize.Width - FFontWidth);
                    Win32API.ImmSetCompositionWindow(hIMC, ref lpCompositionForm);
                    TLogFont lf;
                    if (FOptions.Font != null)
                    {
                        // The IME font copies the editor font's LOGFONT, so composing text matches
                        // the text around it. The 32 is passed as the size of that buffer. The GDI
                        // font made for this is deleted afterwards.
                        uint hFont = (uint)FOptions.Font.ToHfont().ToInt32();
                        Win32API.GetObject(hFont, 32, out lf);
                        Win32API.DeleteObject(hFont);
                        lf.lfFaceName = FOptions.Font.Name;
                        Win32API.ImmSetCompositionFont(hIMC, ref lf);
                    }
                    // Each context obtained from ImmGetContext is released before leaving.
                    Win32API.ImmReleaseContext(base.Handle, hIMC);
                }
            }
        }

        /// <summary>
        /// Recomputes the wrap width for the current mode and rewraps FStr when it differs. Right
        /// fits the window minus three columns and pins horizontal scrolling to 0; Count uses
        /// FWordWrapCount; any other mode uses MAX_WRAPBYTE. The result is clamped to
        /// MIN_WRAPBYTE..MAX_WRAPBYTE. For example, client width 600, bar 40 and 8-pixel characters
        /// give (600 - 46) / 8 - 3 = 66. It returns true after rewrapping and invalidating, which
        /// tells OnPaint to skip the stale frame, and returns false for a zero-size control.
        /// </summary>
        private bool NeedWrap()
        {
            if (base.Height == 0 || base.Width == 0)
            {
                return false;
            }
            int wrapByte;
            switch (FWordWrap)
            {
                case TWordWrap.Right:
                    FFirstVisibleByte = 0;
                    wrapByte = (base.ClientSize.Width - (FLeftBarWidth + 6)) / FFontWidth - 3;
                    break;
                case TWordWrap.Count:
                    wrapByte = FWordWrapCount;
                    break;
                default:
                    wrapByte = TNotePadString.MAX_WRAPBYTE;
                    break;
            }
            wrapByte = Math.Max(TNotePadString.MIN_WRAPBYTE, Math.Min(TNotePadString.MAX_WRAPBYTE, wrapByte));
            if (FStr.WrapByte == wrapByte)
            {
                return false;
            }
            // The rewrap, bar width and scroll ranges are updated between BeginUpdate and
            // EndUpdate. CalcLeftBar comes after setting WrapByte because the row count changes
            // with the wrap.
            FStr.BeginUpdate();
            FStr.WrapByte = wrapByte;
            CalcLeftBar();
            // When the wrapped text fits in the window, horizontal scrolling is reset so that no
            // columns stay hidden.
            if (wrapByte < (base.ClientSize.Width - (FLeftBarWidth + 6)) / FFontWidth)
            {
                FFirstVisibleByte = 0;
            }
            initScroll();
            FStr.RedrawCurrent();
            FStr.EndUpdate();
            Invalidate();
            return true;
        }

        /// <summary>
        /// Maps client pixels to a row and display column in the scrolled view, without clamping
        /// either to the document. With Split, a half-character bias rounds to the nearest gap
        /// between characters. For example, with bar 40, 8-pixel characters and X = 60, the result
        /// is (60 - 46 + 4) / 8 = 2 with Split and (60 - 46) / 8 = 1 without. Points above the
        /// text, including on the ruler, map to the top visible row.
        /// </summary>
        private Point PointToPos(int X, int Y, bool Split)
        {
            if (Split)
            {
                return new Point((X - (FLeftBarWidth + 6) + FFontWidth / 2) / FFontWidth + FFirstVisibleByte, FFirstVisibleLine + Math.Max(0, Y / FLineHeight - FShowRuler));
            }
            return new Point((X - (FLeftBarWidth + 6)) / FFontWidth + FFirstVisibleByte, FFirstVisibleLine + Math.Max(0, Y / FLineHeight - FShowRuler));
        }

        /// <summary>
        /// Left empty so the background is never erased separately. Together with
        /// ControlStyles.Opaque, OnPaint supplies every pixel.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        /// <summary>
        /// Scroll messages go only to WMVScroll and WMHScroll and bypass the base handler. When IME
        /// composition starts, the base handling is followed by the same empty
        /// BeginUpdate/EndUpdate pair that ScrollToCaret uses. IME requests are answered after the
        /// base handler, so WMImeRequest sets the final result. Any exception while handling a
        /// message is shown in a message box instead of leaving WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            try
            {
                switch (m.Msg)
                {
                    case 277:
                        WMVScroll(ref m);
                        break;
                    case 276:
                        WMHScroll(ref m);
                        break;
                    case 269:
                        base.WndProc(ref m);
                        FStr.BeginUpdate();
                        FStr.EndUpdate();
                        break;
                    case 648:
                        base.WndProc(ref m);
                        WMImeRequest(ref m);
                        break;
                    default:
                        base.WndProc(ref m);
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.HelpLink);
            }
        }


        /// <summary>
        /// OnModified is detached while clearing so that emptying the text does not raise
        /// ModifiedChanged. Removing the handler before adding it leaves exactly one subscription
        /// however often this runs.
        /// </summary>
        public void ClearAll()
        {
            FColKeeping = -1;
            FStr.OnModified -= StringOnModified;
            FStr.ClearAll();
            FModified = false;
            FStr.OnModified += StringOnModified;
            GC.Collect();
        }


        public void Undo()
        {
            FColKeeping = -1;
            FStr.Undo();
            GC.Collect();
        }

        public void Redo()
        {
            FColKeeping = -1;
            FStr.Redo();
            GC.Collect();
        }

        /// <summary>
        /// Unlike ClearAll, this clears through Text with OnModified still attached, so it can flip
        /// Modified, and it keeps the undo history.
        /// </summary>
        public void Clear()
        {
            FColKeeping = -1;
            FStr.Text = "";
            GC.Collect();
        }

        public void ClearUndo()
        {
            FStr.ClearUndo();
            GC.Collect();
        }

        /// <summary>
        /// Copies the selection, and does nothing when the selection is empty. Afterwards it runs
        /// the same empty BeginUpdate/EndUpdate pair that ScrollToCaret uses.
        /// </summary>
        public void Copy()
        {
            string text = FStr.SelText;
            if (text.Length < 1)
            {
                return;
            }
            try
            {
                SendToClipBrd(text);
                text = null;
                FStr.BeginUpdate();
                FStr.EndUpdate();
                GC.Collect();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.HelpLink);
            }
        }

        /// <summary>
        /// The selection is deleted only after SendToClipBrd reports success, so a failed clipboard
        /// write leaves the text in place.
        /// </summary>
        public void Cut()
        {
            string text = FStr.SelText;
            if (text.Length < 1)
            {
                return;
            }
            FColKeeping = -1;
            try
            {
                if (SendToClipBrd(text) == false)
                {
                    return;
                }
                text = null;
                FStr.SelText = "";
                FStr.BeginUpdate();
                FStr.EndUpdate();
                GC.Collect();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.HelpLink);
            }
        }

        /// <summary>
        /// Reads the clipboard's string format. Null or empty text leaves the buffer unchanged;
        /// otherwise the text replaces the selection through SelText.
        /// </summary>
        public void Paste()
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            string text = dataObject.GetData(typeof(string)) as string;
            dataObject = null;
            if (text != null && text.Length != 0)
            {
                FColKeeping = -1;
                FStr.SelText = text;
                GC.Collect();
            }
        }

        /// <summary>
        /// Works like Paste but inserts through SetSelTextBox.
        /// </summary>
        public void PasteBox()
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            string text = dataObject.GetData(typeof(string)) as string;
            dataObject = null;
            if (text != null && text.Length != 0)
            {
                FColKeeping = -1;
                FStr.SetSelTextBox(text);
                GC.Collect();
            }
        }

        /// <summary>
        /// True when the clipboard offers text in the format that Paste and PasteBox read.
        /// </summary>
        public bool CanPaste()
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            return dataObject.GetDataPresent(typeof(string));
        }

        /// <summary>
        /// Box mode is switched off first, so the selection runs linearly from offset 0 to
        /// TextLength.
        /// </summary>
        public void SelectAll()
        {
            BoxSelectMode = false;
            FColKeeping = -1;
            FStr.BeginUpdate();
            FStr.SelStart = 0;
            FStr.SelEnd = FStr.TextLength;
            FStr.RedrawCurrent();
            FStr.EndUpdate();
        }

        public void ScrollToCaret()
        {
            FStr.BeginUpdate();
            FStr.EndUpdate();
        }

        /// <summary>
        /// Replaces the text as a fresh document. OnModified is detached during the replacement,
        /// and the undo history and modified state are cleared before the handler is reattached.
        /// All of this runs inside one BeginUpdate/EndUpdate pair.
        /// </summary>
        public void LoadFromString(string Value)
        {
            FColKeeping = -1;
            FStr.BeginUpdate();
            FStr.OnModified -= StringOnModified;
            FStr.Text = Value;
            FStr.ClearUndo();
            FStr.ClearModified();
            FModified = false;
            FStr.OnModified += StringOnModified;
            FStr.EndUpdate();
        }

        /// <summary>
        /// Both ends are clamped to TextLength, so a request that runs past the end selects up to
        /// the end of the text.
        /// </summary>
        public void Select(int Start, int Length)
        {
            FColKeeping = -1;
            FStr.BeginUpdate();
            int textLength = FStr.TextLength;
            FStr.SelStart = Math.Min(textLength, Start);
            FStr.SelEnd = Math.Min(textLength, Start + Length);
            FStr.RedrawCurrent();
            FStr.EndUpdate();
        }

        public string GetTextCR()
        {
            return FStr.GetTextCR();
        }

        public string GetTextLF()
        {
            return FStr.GetTextLF();
        }

        public string GetTextCRLF()
        {
            return FStr.GetTextCRLF();
        }

        /// <summary>
        /// Turns a scroll-bar request into a new left column. Line moves change it by one column,
        /// and page moves by FVisibleByteCount - 3 columns but at least one. Thumb moves use the
        /// high word of wParam, and top and bottom jump to the ends. The result is clamped to
        /// 0..WrapByte - FVisibleByteCount + 3; for example, WrapByte 200 with 80 visible columns
        /// allows a left column of up to 123. Other codes, such as SB_ENDSCROLL, return without
        /// setting m.Result.
        /// </summary>
        private void WMHScroll(ref Message m)
        {
            int delta;
            switch (m.WParam.ToInt32() & 0xFFFF)
            {
                case 0:
                    delta = -1;
                    break;
                case 1:
                    delta = 1;
                    break;
                case 2:
                    delta = Math.Min(-1, -(FVisibleByteCount - 3));
                    break;
                case 3:
                    delta = Math.Max(1, FVisibleByteCount - 3);
                    break;
                case 4:
                case 5:
                    delta = (m.WParam.ToInt32() >> 16) - FFirstVisibleByte;
                    break;
                case 6:
                    delta = -FFirstVisibleByte;
                    break;
                case 7:
                    delta = FStr.WrapByte - FVisibleByteCount + 3 - FFirstVisibleByte;
                    break;
                default:
                    return;
            }
            int firstVisible = Math.Max(0, Math.Min(FFirstVisibleByte + delta, FStr.WrapByte - FVisibleByteCount + 3));
            if (firstVisible != FFirstVisibleByte)
            {
                FFirstVisibleByte = firstVisible;
                initScroll();
                Invalidate();
            }
            m.Result = IntPtr.Zero;
        }

        /// <summary>
        /// Row version of WMHScroll, clamped to 0..Count - FVisibleLineCount + 3. For example, 25
        /// visible rows make a page of 22 rows, and 100 rows allow a top row of up to 78.
        /// OnMouseWheel, OnDragOver and the page keys call it with hand-built messages, and it
        /// reads only wParam.
        /// </summary>
        private void WMVScroll(ref Message m)
        {
            int delta;
            switch (m.WParam.ToInt32() & 0xFFFF)
            {
                case 0:
                    delta = -1;
                    break;
                case 1:
                    delta = 1;
                    break;
                case 2:
                    delta = Math.Min(-1, -(FVisibleLineCount - 3));
                    break;
                case 3:
                    delta = Math.Max(1, FVisibleLineCount - 3);
                    break;
                case 4:
                case 5:
                    {
                        // Thumb moves read the 32-bit nTrackPos from GetScrollInfo rather than the
                        // 16-bit position in wParam, so documents with more than 65535 rows still
                        // land where the thumb is.
                        TScrollInfo lpsi = default(TScrollInfo);
                        lpsi.cbSize = 28u;
                        lpsi.fMask = 23u;
                        Win32API.GetScrollInfo(base.Handle, 1, ref lpsi);
                        delta = lpsi.nTrackPos - FFirstVisibleLine;
                        break;
                    }
                case 6:
                    delta = -FFirstVisibleLine;
                    break;
                case 7:
                    delta = FStr.Count - FVisibleLineCount + 3 - FFirstVisibleLine;
                    break;
                default:
                    return;
            }
            int firstVisible = Math.Max(0, Math.Min(FFirstVisibleLine + delta, FStr.Count - FVisibleLineCount + 3));
            if (firstVisible != FFirstVisibleLine)
            {
                FFirstVisibleLine = firstVisible;
                initScroll();
                Invalidate();
            }
            m.Result = IntPtr.Zero;
        }


        /// <summary>
        /// Passes the selection to ImmConfigureIME, for the active keyboard layout, as the word of
        /// a TRegisterWord with no reading. Does nothing when there is no selection.
        /// </summary>
        public void ImeRegWord()
        {
            if (SelectionLength != 0)
            {
                TRegisterWord lpRegisterWord;
                string selectedText = SelectedText;
                lpRegisterWord.lpReading = null;
                lpRegisterWord.lpWord = selectedText;
                Win32API.ImmConfigureIME(Win32API.GetKeyboardLayout(0u), base.Handle, 2u, ref lpRegisterWord);
            }
        }

        /// <summary>
        /// Picks the first mode whose HasExt accepts the extension, testing HTML, C#, Delphi and
        /// JScript in that order, so an extension claimed by two modes goes to the earlier one. A
        /// path without an extension that ends in ']' also gets HTML; for example, "page[2]" has
        /// extension "" and ends in ']'. Anything else falls back to ModeDefault, and CurrentMode
        /// reparses only if the mode actually changes.
        /// </summary>
        public void SetModeFromPath(string pathName)
        {
            string ext = Path.GetExtension(pathName);
            if (ModeHtml.HasExt(ext))
            {
                CurrentMode = ModeHtml;
                return;
            }
            if (ModeCSharp.HasExt(ext))
            {
                CurrentMode = ModeCSharp;
                return;
            }
            if (ModeDelphi.HasExt(ext))
            {
                CurrentMode = ModeDelphi;
                return;
            }
            if (ModeJScript.HasExt(ext))
            {
                CurrentMode = ModeJScript;
                return;
            }
            if (ext == "" && pathName.Length > 0 && pathName[pathName.Length - 1] == ']')
            {
                CurrentMode = ModeHtml;
                return;
            }
            CurrentMode = ModeDefault;
        }


        /// <summary>
        /// Puts the text on the clipboard without keeping it after the process exits (the false
        /// argument), and reports failure by returning false instead of throwing.
        /// </summary>
        private bool SendToClipBrd(string s)
        {
            try
            {
                GC.Collect();
                Clipboard.SetDataObject(s, false);
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// LinesPosToWrapPos maps column 0 of line Value to a wrapped row position, and the
        /// selection is collapsed there.
        /// </summary>
        public void JumpToLine(int Value)
        {
            FColKeeping = -1;
            FStr.BeginUpdate();
            FStr.SelStartPos = FStr.LinesPosToWrapPos(0, Value);
            FStr.SelEndtoSelStart();
            FStr.EndUpdate();
        }

        /// <summary>
        /// Answers wParam 4 by describing the selection in a TReconvertString, in two calls: with
        /// LParam zero it only reports the buffer size, and with a buffer it fills it in. wParam 5
        /// gets Result 0, and other requests keep the base handler's result. Application.DoEvents
        /// runs at the end for every request.
        /// </summary>
        private void WMImeRequest(ref Message m)
        {
            TReconvertString lpBuff = default;
            if (m.WParam == (IntPtr)4)
            {
                if (m.LParam == IntPtr.Zero)
                {
                    // The size query first makes sure there is a selection. The word at the caret
                    // is selected when nothing is; if there is still nothing, the request is left
                    // unanswered.
                    if (SelectionLength == 0)
                    {
                        SelectWordFromCaret();
                    }
                    if (SelectionLength == 0)
                    {
                        return;
                    }
                    // Reverses a forward selection so the caret sits at its start. For example,
                    // with start 10 and length 4, SelectionStart becomes 14 with the selection
                    // collapsed there, then SelectionLength = -4 sets the end back to 10. Update
                    // repaints immediately.
                    if (SelectionLength > 0)
                    {
                        int selectionLength;
                        SelectionStart += (selectionLength = SelectionLength);
                        SelectionLength = -selectionLength;
                        base.Update();
                    }
                }
                string selectedText = SelectedText;
                // The reconvert buffer carries the text as UTF-16 with a terminating null, so the
                // array of chars is one longer than the selection.
                char[] chars = new char[selectedText.Length + 1];
                for (int i = 0; i < selectedText.Length; i++)
                {
                    chars[i] = selectedText[i];
                }
                chars[selectedText.Length] = '\0';
                // The size is the 32-byte header plus two bytes per UTF-16 character. For example,
                // "abc" plus the null is 4 characters, giving 32 + 8 = 40.
                m.Result = (IntPtr)(32 + chars.Length * 2);
                if (m.LParam != IntPtr.Zero)
                {
                    // The header places the string directly after itself at offset 32, and both
                    // the composition and target ranges span the whole selection from character 0.
                    // The characters are then copied to that offset.
                    lpBuff.dwSize = 32u;
                    lpBuff.dwVersion = 0u;
                    lpBuff.dwStrOffset = 32u;
                    lpBuff.dwStrLen = (uint)chars.Length;
                    lpBuff.dwCompStrOffset = 0u;
                    lpBuff.dwCompStrLen = (uint)selectedText.Length;
                    lpBuff.dwTargetStrOffset = lpBuff.dwCompStrOffset;
                    lpBuff.dwTargetStrLen = lpBuff.dwCompStrLen;
                    Marshal.StructureToPtr(lpBuff, m.LParam, fDeleteOld: true);
                    Marshal.Copy(chars, 0, (IntPtr)(m.LParam.ToInt64() + 32), chars.Length);
                }
            }
            else if (m.WParam == (IntPtr)5)
            {
                m.Result = IntPtr.Zero;
            }
            Application.DoEvents();
        }

        public string GetReturnedString()
        {
            return FStr.GetReturnedString();
        }

        /// <summary>
        /// The getter copies the current ruler, bar and tab settings into the static value before
        /// returning it. Because TNotePadOptions is a value type, changes to the returned copy take
        /// effect only when assigned back through the setter.
        /// </summary>
        public TNotePadOptions Options
        {
            get
            {
                FOptions.ShowRuler = FShowRuler == 1;
                FOptions.ShowLeftBar = FShowLeftBar == 1;
                FOptions.TabCount = FStr.TabCount;
                return FOptions;
            }
            set
            {
                FColKeeping = -1;
                // Compared before FOptions is overwritten, so the background bitmap is rebuilt
                // only when the back color or the image object differs. Images are compared with
                // Equals, so a different object with the same pixels still counts as a change.
                bool sameBackground = FOptions.BackColor.Equals(value.BackColor) && ((FOptions.BackgroundImage == null && value.BackgroundImage == null) || (FOptions.BackgroundImage != null && FOptions.BackgroundImage.Equals(value.BackgroundImage)));
                FOptions = value;
                if (FOptions.ShowRuler)
                {
                    FShowRuler = 1;
                }
                else
                {
                    FShowRuler = 0;
                }
                if (FOptions.ShowLeftBar)
                {
                    FShowLeftBar = 1;
                }
                else
                {
                    FShowLeftBar = 0;
                }
                // LineMargin is clamped to 0..16 pixels, and FOptions keeps the clamped value.
                FOptions.LineMargin = Math.Min(16, Math.Max(0, FOptions.LineMargin));
                FStr.TabCount = FOptions.TabCount;
                // Order matters: initColors creates FBackBrush before initBitmap fills with it,
                // CalcFont sets FFontWidth before CalcLeftBar uses it, and initScroll needs both
                // results.
                initColors();
                if (!sameBackground)
                {
                    initBitmap();
                }
                CalcFont();
                CalcLeftBar();
                initScroll();
                Invalidate();
            }
        }

        /// <summary>
        /// The value is clamped like the wrap width itself. It takes effect only in Count mode,
        /// when the next OnPaint calls NeedWrap.
        /// </summary>
        public int WordWrapCount
        {
            get
            {
                return FWordWrapCount;
            }
            set
            {
                value = Math.Max(TNotePadString.MIN_WRAPBYTE, Math.Min(TNotePadString.MAX_WRAPBYTE, value));
                if (value != FWordWrapCount)
                {
                    FColKeeping = -1;
                    FWordWrapCount = value;
                    initScroll();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Changing the mode only invalidates the control; NeedWrap, called from OnPaint, performs
        /// the rewrap.
        /// </summary>
        public TWordWrap WordWrap
        {
            get
            {
                return FWordWrap;
            }
            set
            {
                if (value != FWordWrap)
                {
                    FColKeeping = -1;
                    FWordWrap = value;
                    initScroll();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Setting it clears FStr's modified state and never raises ModifiedChanged, even when the
        /// value changes.
        /// </summary>
        public bool Modified
        {
            get
            {
                return FModified;
            }
            set
            {
                FModified = value;
                FStr.ClearModified();
            }
        }

        /// <summary>
        /// An equal string leaves the buffer untouched. Otherwise the selection is replaced and the
        /// remembered column is dropped.
        /// </summary>
        public string SelectedText
        {
            get
            {
                return FStr.SelText;
            }
            set
            {
                if (!FStr.SelText.Equals(value))
                {
                    FColKeeping = -1;
                    FStr.SelText = value;
                }
            }
        }

        public bool CanUndo
        {
            get
            {
                return FStr.CanUndo();
            }
        }

        public bool CanRedo
        {
            get
            {
                return FStr.CanRedo();
            }
        }

        /// <summary>
        /// The getter returns SelEnd - SelStart, which is negative when the caret sits before the
        /// anchor. The setter moves only the end, clamped to TextLength, so a negative value
        /// selects backwards from SelStart; WMImeRequest relies on this.
        /// </summary>
        public int SelectionLength
        {
            get
            {
                return FStr.SelEnd - FStr.SelStart;
            }
            set
            {
                FColKeeping = -1;
                FStr.BeginUpdate();
                FStr.SelEnd = Math.Min(FStr.TextLength, FStr.SelStart + value);
                FStr.RedrawCurrent();
                FStr.EndUpdate();
            }
        }

        /// <summary>
        /// Setting it collapses the selection at the new start, clamped to TextLength. Assigning
        /// the current value leaves any selection intact.
        /// </summary>
        public int SelectionStart
        {
            get
            {
                return FStr.SelStart;
            }
            set
            {
                FColKeeping = -1;
                if (value != SelectionStart)
                {
                    FStr.BeginUpdate();
                    FStr.SelStart = Math.Min(FStr.TextLength, value);
                    FStr.SelEndtoSelStart();
                    FStr.RedrawCurrent();
                    FStr.EndUpdate();
                }
            }
        }

        public int TextLength
        {
            get
            {
                return FStr.TextLength;
            }
        }

        /// <summary>
        /// Hides Control.Text with new, so code holding the control as a Control reads and writes
        /// the base property, not the editor's buffer.
        /// </summary>
        public new string Text
        {
            get
            {
                return FStr.Text;
            }
            set
            {
                FColKeeping = -1;
                FStr.Text = value;
            }
        }

        /// <summary>
        /// A new mode reparses every row with its own parser and repaints. Assigning the current
        /// instance does nothing.
        /// </summary>
        public TNotePadMode CurrentMode
        {
            get
            {
                return FCurrentMode;
            }
            set
            {
                if (FCurrentMode == value)
                {
                    return;
                }
                FCurrentMode = value;
                TNotePadParser tNotePadParser = FCurrentMode.NewParser(FStr);
                tNotePadParser.ParseRange(0, FStr.Count - 1);
                Invalidate();
            }
        }



        /// <summary>
        /// Replays the wheel as WM_VSCROLL line or page messages. A MouseWheelScrollLines value of
        /// -1 selects page scrolling, one page per 120 units of delta; otherwise the wheel makes
        /// lines * delta / 120 single-row steps. For example, 3 lines per notch and delta -240 give
        /// 3 * 240 / 120 = 6 line-down steps. In page mode, deltas under 120 scroll nothing.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            Message m = default(Message);
            m.Msg = 277;
            int mouseWheelScrollLines = SystemInformation.MouseWheelScrollLines;
            if (e.Delta > 0)
            {
                if (mouseWheelScrollLines == -1)
                {
                    m.WParam = (IntPtr)2;
                    int pages = e.Delta / 120;
                    for (int i = 1; i <= pages; i++)
                    {
                        WMVScroll(ref m);
                    }
                }
                else
                {
                    m.WParam = (IntPtr)0;
                    mouseWheelScrollLines = mouseWheelScrollLines * e.Delta / 120;
                    for (int i = 1; i <= mouseWheelScrollLines; i++)
                    {
                        WMVScroll(ref m);
                    }
                }
            }
            else if (mouseWheelScrollLines == -1)
            {
                m.WParam = (IntPtr)3;
                int pages = -e.Delta / 120;
                for (int i = 1; i <= pages; i++)
                {
                    WMVScroll(ref m);
                }
            }
            else
            {
                m.WParam = (IntPtr)1;
                mouseWheelScrollLines = mouseWheelScrollLines * -e.Delta / 120;
                for (int i = 1; i <= mouseWheelScrollLines; i++)
                {
                    WMVScroll(ref m);
                }
            }
            base.OnMouseWheel(e);
        }

        /// <summary>
        /// Destroys the caret. initCaretPosition recreates it when ShowCaret then fails.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            FColKeeping = -1;
            Win32API.DestroyCaret();
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Places the caret again, since OnLostFocus destroyed it.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            FColKeeping = -1;
            initCaretPosition();
        }

        /// <summary>
        /// Picks an effect from those the source allows, with later checks overriding earlier ones:
        /// Copy beats Move, which beats Link. When the text equals FDDString, meaning the control's
        /// own selection is being dragged, and KeyState lacks the 8 bit (Ctrl in WinForms key
        /// state), the effect becomes Move. Dragging within the control therefore moves text unless
        /// Ctrl is held.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            FColKeeping = -1;
            if ((drgevent.AllowedEffect & DragDropEffects.Link) == DragDropEffects.Link)
            {
                drgevent.Effect = DragDropEffects.Link;
            }
            if ((drgevent.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
            {
                drgevent.Effect = DragDropEffects.Move;
            }
            if ((drgevent.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                drgevent.Effect = DragDropEffects.Copy;
            }
            if (drgevent.Effect != 0 && drgevent.Data.GetDataPresent(typeof(string)))
            {
                IDataObject data = drgevent.Data;
                object data2 = data.GetData(typeof(string));
                if (object.Equals(data2, FDDString) && (drgevent.KeyState & 8) != 8)
                {
                    drgevent.Effect = DragDropEffects.Move;
                }
                data2 = null;
                data = null;
            }
        }

        /// <summary>
        /// Ends drag mode and hides the caret if it is shown. initCaretPosition then returns the
        /// caret to the selection end when the control is focused.
        /// </summary>
        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            FDraging = false;
            if (!FCaretHided)
            {
                FCaretHided = Win32API.HideCaret(base.Handle);
            }
            initCaretPosition();
        }


        /// <summary>
        /// Selects the word around the selection end, which the first click of a double-click
        /// usually placed. When TLineParser flags the word as a possible link and it parses as an
        /// absolute http, https, ftp or mailto URI, the URI is opened with Process.Start and the
        /// selection is left as it was.
        /// </summary>
        private void DoubleClickDown()
        {
            Point pos = FStr.SelEndPos;
            int selStart;
            int selLength;
            SelectWordSub(pos.X, pos.Y, out selStart, out selLength, out bool canJump);
            if (canJump)
            {
                string url = FStr.InternalSB.ToString(selStart, selLength);
                Uri uri;
                if (TryGetLinkUri(url, out uri))
                {
                    System.Diagnostics.Process.Start(uri.AbsoluteUri);
                    return;
                }
            }
            FStr.BeginUpdate();
            FStr.SelStart = selStart;
            FStr.SelEnd = FStr.SelStart + selLength;
            FStr.RedrawCurrent();
            FStr.EndUpdate();
        }

        /// <summary>
        /// Accepts only absolute URIs with one of four schemes. An http address passes, while a
        /// file URI parses but fails the scheme test.
        /// </summary>
        private static bool TryGetLinkUri(string url, out Uri uri)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return false;
            }
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps
                || uri.Scheme == Uri.UriSchemeFtp || uri.Scheme == Uri.UriSchemeMailto;
        }

        /// <summary>
        /// Switching the buffer's box mode repaints everything and raises Changed. Setting the
        /// current value does nothing.
        /// </summary>
        public bool BoxSelectMode
        {
            get
            {
                return FStr.BoxMode;
            }
            set
            {
                if (value != FStr.BoxMode)
                {
                    FStr.BoxMode = value;
                    Invalidate();
                    if (FOnChanged != null)
                    {
                        FOnChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Tracks the drop point for the drag caret. Screen coordinates become client pixels.
        /// Within two rows of the bottom edge the view scrolls down one row per DragOver, and near
        /// the top it scrolls up; for example, with pitch 16 and client height 400, any y past 368
        /// scrolls down. The point then becomes a rounded row and column, the row is clamped to the
        /// document, and FromCaretX turns the display column into a character position.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            Message m = default;
            base.OnDragOver(drgevent);
            if (drgevent.Effect != 0 && drgevent.Data.GetDataPresent(typeof(string)))
            {
                FDragCaret.X = drgevent.X;
                FDragCaret.Y = drgevent.Y;
                FDragCaret = base.PointToClient(FDragCaret);
                if (FDragCaret.Y > base.ClientSize.Height - (FLineHeight << 1))
                {
                    m.WParam = (IntPtr)1;
                    WMVScroll(ref m);
                }
                else if (FDragCaret.Y < (FLineHeight << 1) + FShowRuler)
                {
                    m.WParam = (IntPtr)0;
                    WMVScroll(ref m);
                }
                FDragCaret = PointToPos(FDragCaret.X, FDragCaret.Y, true);
                FDragCaret.Y = Math.Min(FDragCaret.Y, FStr.Count - 1);
                FDragCaret.X = FStr.FromCaretX(FDragCaret.X, FDragCaret.Y, out _);
                FDraging = true;
                initCaretPosition();
            }
        }

        /// <summary>
        /// File drops raise FilesDroped with the paths as a string array, or null if the data is
        /// another type. Text drops are inserted at FDragCaret, except when the text is FDDString
        /// and lands inside the current selection on that row. In box mode, dropping FDDString
        /// changes nothing. base.OnDragDrop runs last, after the edit.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            if (!FCaretHided)
            {
                FCaretHided = Win32API.HideCaret(base.Handle);
            }
            IDataObject data = drgevent.Data;
            if (data.GetDataPresent(DataFormats.FileDrop))
            {
                object data2 = data.GetData(DataFormats.FileDrop, false);
                FileDropEventArgs e = new FileDropEventArgs
                {
                    Files = (data2 as string[])
                };
                if (FOnFilesDroped != null)
                {
                    FOnFilesDroped(this, e);
                }
                data2 = null;
                FDraging = false;
            }
            else if (data.GetDataPresent(typeof(string)))
            {
                object data2 = data.GetData(typeof(string));
                Point selectedArea = FStr.GetSelectedArea(FDragCaret.Y);
                // selectedArea is used as the selection's bounds on the drop row, so a drop
                // strictly between them is a drop onto the dragged text itself.
                if (!object.Equals(data2, FDDString) || (!BoxSelectMode && (FDragCaret.X <= selectedArea.X || FDragCaret.X >= selectedArea.Y)))
                {
                    if (drgevent.Effect == DragDropEffects.Move)
                    {
                        // For a move, the drop offset is found by briefly placing the caret at
                        // FDragCaret, then the original selection is restored and deleted. A drop
                        // after the selection shifts left by the dragged length. For example, a
                        // 5-character selection at 10..15 dropped at 30 lands at 25, while one
                        // dropped at 5 stays at 5.
                        Point selStartPos = FStr.SelStartPos;
                        Point selEndPos = FStr.SelEndPos;
                        FStr.BeginUpdate();
                        FStr.SelStartPos = FDragCaret;
                        FStr.SelEndtoSelStart();
                        FStr.RedrawCurrent();
                        int dropStart = FStr.SelStart;
                        FStr.SelStartPos = selStartPos;
                        FStr.SelEndPos = selEndPos;
                        if (dropStart >= Math.Max(FStr.SelStart, FStr.SelEnd) && FDDString != null)
                        {
                            dropStart -= FDDString.Length;
                        }
                        FStr.SelText = "";
                        FStr.SelStart = dropStart;
                        FStr.SelEndtoSelStart();
                        FStr.RedrawCurrent();
                        // The dragged text is reinserted from FDDString, and SelStart is then set
                        // back to dropStart, leaving the end where the insertion put it.
                        FStr.SelText = FDDString;
                        FStr.SelStart = dropStart;
                        FStr.RedrawCurrent();
                        FStr.EndUpdate();
                    }
                    else
                    {
                        // For a copy, the caret goes to the drop point, the dropped string is
                        // inserted there, and the start is set back to the drop point.
                        FStr.BeginUpdate();
                        FStr.SelStartPos = FDragCaret;
                        FStr.SelEndtoSelStart();
                        FStr.RedrawCurrent();
                        FStr.SelText = (data2 as string);
                        FStr.SelStartPos = FDragCaret;
                        FStr.RedrawCurrent();
                        FStr.EndUpdate();
                    }
                }
                data2 = null;
                FDraging = false;
                initCaretPosition();
            }
            base.OnDragDrop(drgevent);
            data = null;
        }

        /// <summary>
        /// KeyState bit 2 is the right mouse button in WinForms key state. Pressing it during the
        /// drag sets FDragCancel, and the first query after it is released cancels the drag.
        /// </summary>
        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
        {
            base.OnQueryContinueDrag(qcdevent);
            if (FDragCancel && (qcdevent.KeyState & 2) == 0)
            {
                qcdevent.Action = DragAction.Cancel;
                FDragCancel = false;
            }
            else if ((qcdevent.KeyState & 2) == 2)
            {
                FDragCancel = true;
            }
        }

        /// <summary>
        /// Makes every key, including arrows, Tab and Enter, reach OnKeyDown and OnKeyPress instead
        /// of being used for dialog navigation.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            return true;
        }

        /// <summary>
        /// Handles editing and caret keys directly on FStr. Each caret move sets SelEndPos and,
        /// without Shift, SelStartPos as well, so Shift extends the selection and no Shift
        /// collapses it. At a document edge, a key with Shift, or without a selection, does
        /// nothing; without Shift it still collapses an existing selection. base.OnKeyDown runs
        /// after the key is handled, so KeyDown subscribers cannot prevent these actions.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only vertical moves keep FColKeeping. Every other key clears it, so the next
            // vertical move starts from the caret's column.
            switch (e.KeyCode)
            {
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Up:
                case Keys.Down:
                    break;
                default:
                    FColKeeping = -1;
                    break;
            }
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    FStr.InputDelKey();
                    e.Handled = true;
                    break;
                case Keys.Back:
                // F16 is treated as Backspace too.
                case Keys.F16:
                    FStr.InputBackKey();
                    e.Handled = true;
                    break;
                case Keys.Right:
                    {
                        Point selEndPos = FStr.SelEndPos;
                        TLineData tLineData = FStr[selEndPos.Y];
                        // Right steps one character, or from the end of a row to column 0 of the
                        // next row.
                        if (selEndPos.X < tLineData.Length)
                        {
                            selEndPos.X++;
                        }
                        else if (selEndPos.Y < FStr.Count - 1)
                        {
                            selEndPos.Y++;
                            selEndPos.X = 0;
                        }
                        else if (e.Shift || FStr.SelStartPos == selEndPos)
                        {
                            e.Handled = true;
                            return;
                        }
                        FStr.BeginUpdate();
                        FStr.SelEndPos = selEndPos;
                        if (!e.Shift)
                        {
                            FStr.SelStartPos = selEndPos;
                        }
                        FStr.RedrawCurrent();
                        FStr.EndUpdate();
                        e.Handled = true;
                        break;
                    }
                case Keys.Left:
                    {
                        Point selEndPos = FStr.SelEndPos;
                        if (selEndPos.X > 0)
                        {
                            selEndPos.X--;
                        }
                        else if (selEndPos.Y > 0)
                        {
                            selEndPos.Y--;
                            TLineData tLineData = FStr[selEndPos.Y];
                            selEndPos.X = tLineData.Length;
                        }
                        else if (e.Shift || FStr.SelStartPos == selEndPos)
                        {
                            e.Handled = true;
                            return;
                        }
                        FStr.BeginUpdate();
                        FStr.SelEndPos = selEndPos;
                        if (!e.Shift)
                        {
                            FStr.SelStartPos = selEndPos;
                        }
                        FStr.RedrawCurrent();
                        FStr.EndUpdate();
                        e.Handled = true;
                        break;
                    }
                case Keys.Down:
                    {
                        Point selEndPos = FStr.SelEndPos;
                        TLineData tLineData = FStr[selEndPos.Y];
                        // Down keeps the column in FColKeeping and converts it back for the next
                        // row with FromCaretX. For example, a caret at column 20 moving onto a
                        // 5-character row lands wherever FromCaretX places it there, and the next
                        // Down onto a long row returns to column 20. On the last row, Shift+Down
                        // selects to the end of the row.
                        if (selEndPos.Y < FStr.Count - 1)
                        {
                            int caretX = FStr.GetCaretX(selEndPos.X, selEndPos.Y);
                            if (FColKeeping < caretX)
                            {
                                FColKeeping = caretX;
                            }
                            selEndPos.X = FStr.FromCaretX(FColKeeping, selEndPos.Y + 1, out _);
                            selEndPos.Y++;
                        }
                        else if (e.Shift && selEndPos.X < tLineData.Length)
                        {
                            FColKeeping = -1;
                            selEndPos.X = tLineData.Length;
                        }
                        else if (e.Shift || FStr.SelStartPos == selEndPos)
                        {
                            e.Handled = true;
                            return;
                        }
                        FStr.BeginUpdate();
                        FStr.SelEndPos = selEndPos;
                        if (!e.Shift)
                        {
                            FStr.SelStartPos = selEndPos;
                        }
                        FStr.RedrawCurrent();
                        FStr.EndUpdate();
                        e.Handled = true;
                        break;
                    }
                case Keys.Up:
                    {
                        Point selEndPos = FStr.SelEndPos;
                        if (selEndPos.Y > 0)
                        {
                            int caretX = FStr.GetCaretX(selEndPos.X, selEndPos.Y);
                            if (FColKeeping < caretX)
                            {
                                FColKeeping = caretX;
                            }
                            selEndPos.X = FStr.FromCaretX(FColKeeping, selEndPos.Y - 1, out _);
                            selEndPos.Y--;
                        }
                        else if (e.Shift && selEndPos.X > 0)
                        {
                            FColKeeping = -1;
                            selEndPos.X = 0;
                        }
                        else if (e.Shift || FStr.SelStartPos == selEndPos)
                        {
                            e.Handled = true;
                            return;
                        }
                        FStr.BeginUpdate();
                        FStr.SelEndPos = selEndPos;
                        if (!e.Shift)
                        {
                            FStr.SelStartPos = selEndPos;
                        }
                        FStr.RedrawCurrent();
                        FStr.EndUpdate();
                        e.Handled = true;
                        break;
                    }
                case Keys.PageDown:
                    {
                        Point selEndPos = FStr.SelEndPos;
                        TLineData tLineData = FStr[selEndPos.Y];
                        if (selEndPos.Y < FStr.Count - 1)
                        {
                            // The target row is one page of FVisibleLineCount - 3 rows further
                            // down, clamped to the last row. For example, 25 visible rows with the
                            // caret on row 10 give row 32.
                            int line = Math.Min(FStr.Count - 1, selEndPos.Y + FVisibleLineCount - 3);
                            int caretX = FStr.GetCaretX(selEndPos.X, selEndPos.Y);
                            if (FColKeeping < caretX)
                            {
                                FColKeeping = caretX;
                            }
                            selEndPos.X = FStr.FromCaretX(FColKeeping, line, out _);
                            selEndPos.Y = line;
                        }
                        else if (e.Shift && selEndPos.X < tLineData.Length)
                        {
                            FColKeeping = -1;
                            selEndPos.X = tLineData.Length;
                        }
                        else if (e.Shift || FStr.SelStartPos == selEndPos)
                        {
                            e.Handled = true;
                            return;
                        }
                        // The view is paged through WndProc with a hand-built WM_VSCROLL carrying
                        // SB_PAGEDOWN before the caret moves, so the view and the caret move by
                        // the same number of rows unless clamped.
                        Message m = default;
                        m.Msg = 277;
                        m.WParam = (IntPtr)3;
                        WndProc(ref m);
                        FStr.BeginUpdate();
                        FStr.SelEndPos = selEndPos;
                        if (!e.Shift)
                        {
                            FStr.SelStartPos = selEndPos;
                        }
                        FStr.RedrawCurrent();
                        FStr.EndUpdate();
                        e.Handled = true;
                        break;
                    }
                case Keys.PageUp:
                    {
                        Point selEndPos = FStr.SelEndPos;
                        if (selEndPos.Y > 0)
                        {
                            int line = Math.Max(0, selEndPos.Y - FVisibleLineCount + 3);
                            int caretX = FStr.GetCaretX(selEndPos.X, selEndPos.Y);
                            if (FColKeeping < caretX)
                            {
                                FColKeeping = caretX;
                            }
                            selEndPos.X = FStr.FromCaretX(FColKeeping, line, out _);
                            selEndPos.Y = line;
                        }
                        else if (e.Shift && selEndPos.X > 0)
                        {
                            FColKeeping = -1;
                            selEndPos.X = 0;
                        }
                        else if (e.Shift || FStr.SelStartPos == selEndPos)
                        {
                            e.Handled = true;
                            return;
                        }
                        // PageUp pages the view the same way, with SB_PAGEUP.
                        Message m = default;
                        m.Msg = 277;
                        m.WParam = (IntPtr)2;
                        WndProc(ref m);
                        FStr.BeginUpdate();
                        FStr.SelEndPos = selEndPos;
                        if (!e.Shift)
                        {
                            FStr.SelStartPos = selEndPos;
                        }
                        FStr.RedrawCurrent();
                        FStr.EndUpdate();
                        e.Handled = true;
                        break;
                    }
                case Keys.End:
                    {
                        Point selEndPos = FStr.SelEndPos;
                        // Ctrl+End goes to the end of the last row, and plain End to the end of
                        // the caret's row.
                        if (e.Control)
                        {
                            TLineData tLineData = FStr[FStr.Count - 1];
                            if (selEndPos.Y < FStr.Count - 1 || selEndPos.X < tLineData.Length)
                            {
                                selEndPos.Y = FStr.Count - 1;
                                selEndPos.X = tLineData.Length;
                            }
                            else if (e.Shift || FStr.SelStartPos == selEndPos)
                            {
                                e.Handled = true;
                                return;
                            }
                        }
                        else
                        {
                            TLineData tLineData = FStr[selEndPos.Y];
                            if (selEndPos.X < tLineData.Length)
                            {
                                selEndPos.X = tLineData.Length;
                            }
                            else if (e.Shift || FStr.SelStartPos == selEndPos)
                            {
                                e.Handled = true;
                                return;
                            }
                        }
                        FStr.BeginUpdate();
                        FStr.SelEndPos = selEndPos;
                        if (!e.Shift)
                        {
                            FStr.SelStartPos = selEndPos;
                        }
                        FStr.RedrawCurrent();
                        FStr.EndUpdate();
                        e.Handled = true;
                        break;
                    }
                case Keys.Home:
                    {
                        Point selEndPos = FStr.SelEndPos;
                        if (e.Control)
                        {
                            if (selEndPos.Y > 0 || selEndPos.X > 0)
                            {
                                selEndPos.Y = 0;
                                selEndPos.X = 0;
                            }
                            else if (e.Shift || FStr.SelStartPos == selEndPos)
                            {
                                e.Handled = true;
                                return;
                            }
                        }
                        else
                        {
                            TLineData tLineData = FStr[selEndPos.Y];
                            if (selEndPos.X > 0)
                            {
                                selEndPos.X = 0;
                            }
                            else if (e.Shift || FStr.SelStartPos == selEndPos)
                            {
                                e.Handled = true;
                                return;
                            }
                        }
                        FStr.BeginUpdate();
                        FStr.SelEndPos = selEndPos;
                        if (!e.Shift)
                        {
                            FStr.SelStartPos = selEndPos;
                        }
                        FStr.RedrawCurrent();
                        FStr.EndUpdate();
                        e.Handled = true;
                        break;
                    }
                // Ctrl with Clear or NumPad5 selects all.
                case Keys.Clear:
                case Keys.NumPad5:
                    if (e.Control)
                    {
                        SelectAll();
                        e.Handled = true;
                    }
                    break;
                // Shift+Insert pastes and Ctrl+Insert copies.
                case Keys.Insert:
                    if (e.Shift)
                    {
                        Paste();
                        e.Handled = true;
                    }
                    else if (e.Control)
                    {
                        Copy();
                        e.Handled = true;
                    }
                    break;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// base.OnKeyPress runs first and e.Handled is not checked afterwards, so KeyPress
        /// subscribers cannot block insertion. Characters below space other than Enter and Tab are
        /// ignored here; Backspace is handled in OnKeyDown.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.KeyChar == '\r')
            {
                FColKeeping = -1;
                if (FOptions.AutoIndent == 1)
                {
                    // The indent is taken at the earlier end of the selection. For example, with
                    // the anchor at 40 and the caret at 30, it is taken at the caret.
                    Point p = FStr.SelStart >= FStr.SelEnd ? FStr.SelEndPos : FStr.SelStartPos;
                    string str = FStr.GetIndentString(p.X, p.Y);
                    FStr.SelText = "\r\n" + str;
                }
                else
                {
                    FStr.SelText = "\r\n";
                }
                e.Handled = true;
            }
            else if (e.KeyChar == '\t')
            {
                FColKeeping = -1;
                // DoTabIndent receives the Shift state. When it returns false, a plain tab
                // replaces the selection instead.
                if (!FStr.DoTabIndent((Control.ModifierKeys & Keys.Shift) == Keys.Shift))
                {
                    FStr.SelText = "\t";
                }
                e.Handled = true;
            }
            else if (e.KeyChar >= ' ')
            {
                FColKeeping = -1;
                FStr.SelText = Convert.ToString(e.KeyChar);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Finds the word under column X on row Y as a text offset and length, working over the
        /// whole logical line so that words split by wrapping are found whole. For example, if row
        /// 4 (70 characters) wraps into row 5 (30 characters) and X = 10 on row 5, then firstRow is
        /// 4, offset 70 and length 30, so TLineParser gets 100 characters from row 4's Start with
        /// position 80.
        /// </summary>
        private void SelectWordSub(int X, int Y, out int selStart, out int selLength, out bool canJump)
        {
            int offset = 0;
            int firstRow = Y;
            // The start goes back over wrapped rows to the first row of the logical line, and offset
            // collects how far X sits from that row's start.
            while (firstRow > 0)
            {
                TLineData tLineData = FStr[firstRow - 1];
                if (tLineData.LineEnd != TLineEnd.leWrap)
                {
                    break;
                }
                firstRow--;
                offset += tLineData.Length;
            }
            // Adds up the lengths from row Y to the end of the logical line. The rows are then
            // read from InternalSB as one contiguous run starting at the first row's Start.
            int row = Y;
            int length = 0;
            while (true)
            {
                TLineData tLineData = FStr[row];
                length += tLineData.Length;
                if (tLineData.LineEnd != TLineEnd.leWrap)
                {
                    break;
                }
                row++;
            }
            TLineData firstRowData = FStr[firstRow];
            string lineStr = FStr.InternalSB.ToString(firstRowData.Start, length + offset);
            TLineParser tLineParser = new TLineParser(lineStr, offset + X);
            selStart = firstRowData.Start + tLineParser.Start;
            selLength = tLineParser.Length;
            canJump = tLineParser.CanJump;
        }

        /// <summary>
        /// The selection is collapsed first, so the word is taken at the selection end.
        /// </summary>
        public void SelectWordFromCaret()
        {
            FStr.BeginUpdate();
            FStr.SelEndtoSelStart();
            Point selEndPos = FStr.SelEndPos;
            SelectWord(selEndPos.X, selEndPos.Y);
            FStr.RedrawCurrent();
            FStr.EndUpdate();
        }

        /// <summary>
        /// Selects the word at column X of row Y, ignoring whether it could be a link.
        /// </summary>
        public void SelectWord(int X, int Y)
        {
            SelectWordSub(X, Y, out int selStart, out int selLength, out _);
            FStr.BeginUpdate();
            FStr.SelStart = selStart;
            FStr.SelEnd = FStr.SelStart + selLength;
            FStr.RedrawCurrent();
            FStr.EndUpdate();
        }

        /// <summary>
        /// Application.DoEvents lets pending messages run first, and FFocusClick makes any mouse
        /// handlers they trigger return early. The control then takes focus. A left press either
        /// selects rows from the line-number bar, selects a word on a double-click, arms a drag
        /// when it lands inside the selection, extends the selection with Shift, or collapses the
        /// selection at the click.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (FFocusClick)
            {
                return;
            }
            FFocusClick = true;
            Application.DoEvents();
            FFocusClick = false;
            FColKeeping = -1;
            FDDString = null;
            FLineSelect = -1;
            base.Focus();
            Point pos = PointToPos(e.X, e.Y, true);
            FDoubleClicked = false;
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            // In the bar, the whole row is selected with the caret at its start and the anchor at
            // the next row's start; the last row is anchored at its own end instead. FLineSelect
            // then lets OnMouseMove extend the selection row by row.
            if (e.X < FLeftBarWidth + 6)
            {
                if (pos.Y < FStr.Count - 1)
                {
                    FLineSelect = pos.Y;
                    pos.X = 0;
                    FStr.BeginUpdate();
                    FStr.SelEndPos = pos;
                    pos.Y++;
                    FStr.SelStartPos = pos;
                    FStr.RedrawCurrent();
                    FStr.EndUpdate();
                }
                else
                {
                    pos.Y = FStr.Count - 1;
                    FLineSelect = pos.Y;
                    TLineData tLineData = FStr[pos.Y];
                    pos.X = tLineData.Length;
                    FStr.BeginUpdate();
                    FStr.SelStartPos = pos;
                    pos.X = 0;
                    FStr.SelEndPos = pos;
                    FStr.RedrawCurrent();
                    FStr.EndUpdate();
                }
            }
            else if (e.Clicks > 1)
            {
                FDoubleClicked = true;
                DoubleClickDown();
            }
            else
            {
                pos.Y = Math.Min(pos.Y, FStr.Count - 1);
                pos.X = FStr.FromCaretX(pos.X, pos.Y, out bool isRetY);
                Point selectedArea = FStr.GetSelectedArea(pos.Y);
                // A press strictly inside the selection only records its text in FDDString and
                // leaves the selection for a drag; OnMouseUp collapses it if no drag follows.
                // isRetY from FromCaretX also rules the press out.
                if (pos.X > selectedArea.X && pos.X < selectedArea.Y && !isRetY)
                {
                    FDDString = FStr.SelText;
                }
                else if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    FStr.BeginUpdate();
                    FStr.SelEndPos = pos;
                    FStr.RedrawCurrent();
                    FStr.EndUpdate();
                }
                else
                {
                    FStr.BeginUpdate();
                    FStr.SelStartPos = pos;
                    FStr.SelEndtoSelStart();
                    FStr.RedrawCurrent();
                    FStr.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Shows an arrow over the bar and over the selection, and an I-beam elsewhere. With the
        /// left button captured, it extends a row selection from FLineSelect, starts a drag of
        /// FDDString, or moves the selection end to the pointer.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            FDoubleClicked = false;
            if (FFocusClick)
            {
                return;
            }
            Point point = PointToPos(e.X, e.Y, true);
            if (e.X < FLeftBarWidth + 6)
            {
                Cursor = Cursors.Arrow;
            }
            else
            {
                Point pos = new Point(0, Math.Min(point.Y, FStr.Count - 1));
                pos.X = FStr.FromCaretX(point.X, pos.Y, out bool isRetY);
                Point selectedArea = FStr.GetSelectedArea(pos.Y);
                if (pos.X > selectedArea.X && pos.X < selectedArea.Y)
                {
                    Cursor = Cursors.Arrow;
                }
                else
                {
                    Cursor = Cursors.IBeam;
                }
            }
            if (base.Capture && e.Button == MouseButtons.Left)
            {
                if (FLineSelect > -1)
                {
                    FStr.BeginUpdate();
                    // Below the anchor, the end goes to the start of the row after the pointer (or
                    // to the end of the last row) and the start stays at the anchor row's start.
                    // Otherwise the end goes to the pointer row's start and the start to the row
                    // after the anchor (or the end of the last row), so the anchor row stays
                    // selected either way.
                    if (point.Y > FLineSelect)
                    {
                        if (point.Y < FStr.Count - 1)
                        {
                            point.Y++;
                            point.X = 0;
                            FStr.SelEndPos = point;
                            point.Y = FLineSelect;
                        }
                        else
                        {
                            point.Y = FStr.Count - 1;
                            TLineData tLineData = FStr[point.Y];
                            point.X = tLineData.Length;
                            FStr.SelEndPos = point;
                            point.Y = FLineSelect;
                            point.X = 0;
                        }
                    }
                    else
                    {
                        point.X = 0;
                        FStr.SelEndPos = point;
                        if (FLineSelect < FStr.Count - 1)
                        {
                            point.Y = FLineSelect + 1;
                        }
                        else
                        {
                            point.Y = FLineSelect;
                            TLineData tLineData = FStr[FLineSelect];
                            point.X = tLineData.Length;
                        }
                    }
                    FStr.SelStartPos = point;
                    FStr.RedrawCurrent();
                    FStr.EndUpdate();
                }
                else if (FDDString?.Length > 0)
                {
                    FDragCancel = false;
                    // DoDragDrop returns only when the drag ends, so the reset below runs after
                    // OnDragDrop or after a cancel.
                    base.DoDragDrop(FDDString, DragDropEffects.All);
                    FDDString = null;
                    FDraging = false;
                    if (Focused && !FCaretHided)
                    {
                        FCaretHided = Win32API.HideCaret(base.Handle);
                    }
                    initCaretPosition();
                }
                else
                {
                    point.Y = Math.Min(point.Y, FStr.Count - 1);
                    point.X = FStr.FromCaretX(Math.Max(0, point.X), point.Y, out _);
                    FStr.BeginUpdate();
                    FStr.SelEndPos = point;
                    FStr.RedrawCurrent();
                    FStr.EndUpdate();
                }
            }
        }

        /// <summary>
        /// A plain left release inside the selection, not after a double-click or a row selection,
        /// collapses the selection at the release point. This completes a click that OnMouseDown
        /// left pending for a possible drag.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!FFocusClick)
            {
                FColKeeping = -1;
                FDDString = null;
                base.Focus();
                Point pos = PointToPos(e.X, e.Y, true);
                if (FDoubleClicked)
                {
                    FDoubleClicked = false;
                }
                else if (e.Button == MouseButtons.Left && FLineSelect == -1)
                {
                    pos.Y = Math.Min(pos.Y, FStr.Count - 1);
                    pos.X = FStr.FromCaretX(Math.Max(0, pos.X), pos.Y, out _);
                    Point selectedArea = FStr.GetSelectedArea(pos.Y);
                    if (pos.X > selectedArea.X && pos.X < selectedArea.Y)
                    {
                        FStr.BeginUpdate();
                        FStr.SelStartPos = pos;
                        FStr.SelEndtoSelStart();
                        FStr.RedrawCurrent();
                        FStr.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the scroll ranges, grows the shared bitmaps only when the client area outgrows
        /// them, and rewraps when the wrap width depends on the window size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            FColKeeping = -1;
            initScroll();
            if (FBitmap == null || FBitmap.Width < base.ClientSize.Width || FBitmap.Height < base.ClientSize.Height)
            {
                initBitmap();
            }
            NeedWrap();
            base.OnResize(e);
        }

        /// <summary>
        /// When NeedWrap rewraps, this pass draws nothing, because NeedWrap already invalidated the
        /// whole control. Otherwise the caret is hidden and the clip area is composed in FFlip from
        /// the background, ruler, colored rows and line-number bar, then copied to the screen in
        /// one call. The caret is shown again afterwards.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!NeedWrap())
            {
                if (Focused && !FCaretHided)
                {
                    FCaretHided = Win32API.HideCaret(base.Handle);
                }
                Rectangle clipRectangle = e.ClipRectangle;
                if (!clipRectangle.IsEmpty)
                {
                    FGraphic.DrawImage(FBitmap, clipRectangle, clipRectangle, GraphicsUnit.Pixel);
                    // The ruler has a baseline at the bottom of the top row and one tick per
                    // column. Every 10th column gets a full-height tick with its number, every 5th
                    // a half-height tick, and the rest a quarter-height tick, counted from the
                    // scroll offset. For example, with left column 3, the label "10" goes on tick
                    // i = 7.
                    Rectangle rect = new Rectangle(0, 0, base.ClientSize.Width, FLineHeight);
                    Rectangle rectangle = Rectangle.Intersect(rect, clipRectangle);
                    if (!rectangle.IsEmpty && FShowRuler != 0)
                    {
                        FGraphic.DrawImage(FBitmap, rectangle, rectangle, GraphicsUnit.Pixel);
                        FGraphic.DrawLine(FRulerPen, rectangle.X, FLineHeight - 1, rectangle.X + rectangle.Width, FLineHeight - 1);
                        int columns = base.ClientSize.Width / FFontWidth;
                        for (int i = 0; i <= columns; i++)
                        {
                            rect.X = FLeftBarWidth + 6 + i * FFontWidth;
                            int tick = (i + FFirstVisibleByte) % 10;
                            if (tick == 0)
                            {
                                FGraphic.DrawLine(FRulerPen, rect.X, 0, rect.X, FLineHeight - 1);
                                FGraphic.DrawString((i + FFirstVisibleByte).ToString(), FOptions.Font, FRulerBrush, rect);
                            }
                            else if (tick == 5)
                            {
                                FGraphic.DrawLine(FRulerPen, rect.X, FLineHeight / 2, rect.X, FLineHeight - 1);
                            }
                            else
                            {
                                FGraphic.DrawLine(FRulerPen, rect.X, FLineHeight - FLineHeight / 4, rect.X, FLineHeight - 1);
                            }
                        }
                    }
                    // The parser first runs on the row above the view, so the first visible row is
                    // colored after its predecessor, just as every later row is.
                    TNotePadParser tNotePadParser = FCurrentMode.NewParser(FStr);
                    if (FFirstVisibleLine > 0)
                    {
                        tNotePadParser.ParseLineColor(FFirstVisibleLine - 1);
                    }
                    if (TNotePadSearch.HighlightEnabled == true)
                    {
                        // Search highlighting is limited to rows that touch the clip. For example,
                        // with pitch 16, the ruler shown and a clip from y 100 to 140, rows 0 to 4
                        // end above 100 and are skipped, and row 8 starts at 144 and stops the
                        // count, giving rows FFirstVisibleLine + 5 to + 8.
                        int highlightStart = FFirstVisibleLine;
                        int highlightEnd = FFirstVisibleLine;
                        for (int i = 0; i < FVisibleLineCount; i++)
                        {
                            if (FLineHeight * (i + 1 + FShowRuler) < clipRectangle.Top)
                            {
                                highlightStart++;
                            }
                            if (FLineHeight * (i + FShowRuler) > clipRectangle.Bottom)
                            {
                                break;
                            }
                            highlightEnd++;
                        }
                        if (highlightStart < FStr.Count)
                        {
                            highlightStart = Math.Min(highlightStart, FStr.Count - 1);
                            highlightEnd = Math.Min(highlightEnd, FStr.Count - 1);
                            TNotePadSearch.SearchHighlights(FStr, highlightStart, highlightEnd);
                        }
                        else
                        {
                            TNotePadSearch.SearchHighlights();
                        }
                    }
                    else
                    {
                        TNotePadSearch.SearchHighlights();
                    }
                    // The logical line number of the first visible row, counted by scanning every
                    // row above it.
                    int lineNumber = 1;
                    for (int i = 0; i < FFirstVisibleLine; i++)
                    {
                        if (FStr[i].LineEnd != TLineEnd.leWrap)
                        {
                            lineNumber++;
                        }
                    }
                    for (int i = 1; i <= FVisibleLineCount; i++)
                    {
                        // When nothing is selected, the bar number of the caret row is drawn in
                        // the caret-line color.
                        bool needHighlight = FStr.SelLength == 0 && FStr.SelEndPos.Y == FFirstVisibleLine + i - 1;
                        int y = FLineHeight * (i - 1 + FShowRuler);
                        rect = new Rectangle(FLeftBarWidth + 6, y, base.ClientSize.Width, FLineHeight);
                        rectangle = Rectangle.Intersect(rect, clipRectangle);
                        // Rows past the end of the document show only the background.
                        if (!rectangle.IsEmpty && FFirstVisibleLine + i <= FStr.Count)
                        {
                            tNotePadParser.ParseLineColor(FFirstVisibleLine + i - 1);
                            TNotePadSearch.DoHighlightLine(FStr[FFirstVisibleLine + i - 1].Start);
                            DrawLine(i, needHighlight, tNotePadParser);
                        }
                        rect = new Rectangle(0, y, FLeftBarWidth + 3, FLineHeight);
                        rectangle = Rectangle.Intersect(rect, clipRectangle);
                        // When only logical lines are numbered, the bar is redrawn for every row
                        // even outside the clip, because lineNumber must keep counting through all rows.
                        if (!rectangle.IsEmpty || !FOptions.LeftBarCountWrap)
                        {
                            rect.Width = FLeftBarWidth + 3;
                            FGraphic.DrawImage(FBitmap, rect, rect, GraphicsUnit.Pixel);
                            FGraphic.DrawLine(FLeftBarPen, rect.X + rect.Width, rect.Y, rect.X + rect.Width, rect.Y + rect.Height);
                            if (FFirstVisibleLine + i <= FStr.Count && FShowLeftBar > 0)
                            {
                                // With LeftBarCountWrap, every row is numbered from 1 and
                                // zero-padded to the digit count of Count, so row 7 of 1500 reads
                                // "0007". Otherwise only the first row of each logical line shows
                                // lineNumber.
                                if (FOptions.LeftBarCountWrap == true)
                                {
                                    string text = (FFirstVisibleLine + i).ToString();
                                    int digits = FStr.Count.ToString().Length;
                                    for (int j = text.Length; j < digits; j++)
                                    {
                                        text = "0" + text;
                                    }
                                    rect.X = FFontWidth - FFontWidth / 3;
                                    rect.Y += FOptions.LineMargin / 2;
                                    if (needHighlight == true)
                                    {
                                        FGraphic.DrawString(text, FOptions.Font, FCaretLineBrush, rect);
                                    }
                                    else
                                    {
                                        FGraphic.DrawString(text, FOptions.Font, FLeftBarBrush, rect);
                                    }
                                }
                                else if (FFirstVisibleLine + i < 2 || FStr[FFirstVisibleLine + i - 2].LineEnd != TLineEnd.leWrap)
                                {
                                    string text = lineNumber.ToString();
                                    int digits = FStr.Count.ToString().Length;
                                    for (int j = text.Length; j < digits; j++)
                                    {
                                        text = "0" + text;
                                    }
                                    rect.X = FFontWidth - FFontWidth / 3;
                                    rect.Y += FOptions.LineMargin / 2;
                                    if (needHighlight == true)
                                    {
                                        FGraphic.DrawString(text, FOptions.Font, FCaretLineBrush, rect);
                                    }
                                    else
                                    {
                                        FGraphic.DrawString(text, FOptions.Font, FLeftBarBrush, rect);
                                    }
                                }
                                if (FStr[FFirstVisibleLine + i - 1].LineEnd != TLineEnd.leWrap)
                                {
                                    lineNumber++;
                                }
                            }
                        }
                    }
                    Graphics graphics = e.Graphics;
                    // Only the clip area is copied to the screen, taken from the same position in
                    // FFlip.
                    graphics.DrawImage(FFlip, clipRectangle.X, clipRectangle.Y, clipRectangle, GraphicsUnit.Pixel);
                }
            }
            base.OnPaint(e);
            // initCaretPosition shows the caret that was hidden above and repositions it for the
            // new scroll state.
            if (Focused)
            {
                initCaretPosition();
            }
        }
    }
}
