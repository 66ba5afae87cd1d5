/*
 * Prints the parent editor's text through one shared PrintDocument, whose handlers are wired once
 * in the static constructor. Print and PrintPreview store the parent before starting a job.
 * BeginPrint copies the text, tab count, parser mode, font width and colors into static fields.
 * PrintPage then lays out one page per call from FPageStart onward, and EndPrint releases the
 * job's brushes and bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Printing;
using NotePad.Classes.Strings;
using NotePad.Classes.Parser;
using NotePad.Classes.Win32API;

namespace NotePad {
	public class TNotePadPrint {
		//プリンタ
		private static PrintDocument FPrintDocument;

		private static TNotePad FParent;

		private static Font FFont = new Font(FontFamily.GenericMonospace, 10);

		private static TNotePadMode FNotePadMode;
		private static int FPageStart;

		private static bool FFirstPageSetting;

		private static TNotePadString FNotePadString;
		private static int FFontWidth;

		private static Rectangle FDocArea;

		private static int FLineMargin = 0;
		private static int FPrintMode = 0;

		private static Brush FBrush = new SolidBrush(Color.Black);

		private static Brush FForeBrush;
		private static Brush FBackBrush;

		//作業用
		private static Bitmap FBitmap;

		static TNotePadPrint() {
			//プリンタ
			FPrintDocument = new PrintDocument();
			FPrintDocument.DefaultPageSettings.Margins = new Margins(40, 40, 40, 40);
			FPrintDocument.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);
			FPrintDocument.BeginPrint += new PrintEventHandler(PrintDocument_BeginPrint);
			FPrintDocument.EndPrint += new PrintEventHandler(PrintDocument_EndPrint);
		}

		public static PrinterSettings PrinterSettings {
			// Both directions clone, so callers never share the document's settings object; the
			// same holds for PageSettings and Font.
			get { return FPrintDocument.PrinterSettings.Clone() as PrinterSettings; }
			set { FPrintDocument.PrinterSettings = value.Clone() as PrinterSettings; }
		}

		public static PageSettings PageSettings {
			get { return FPrintDocument.DefaultPageSettings.Clone() as PageSettings; }
			set { FPrintDocument.DefaultPageSettings = value.Clone() as PageSettings; }
		}

		public static Font Font {
			get { return FFont.Clone() as Font; }
			set { FFont = value.Clone() as Font; }
		}

		public static int LineMargin {
			get { return FLineMargin; }
			set { FLineMargin = value; }
		}

		/// <summary>
		/// Mode 0 prints black regular text and 1 adds token font styles. Mode 2 also uses token
		/// brushes, falling back to black. Mode 3 falls back to the editor's foreground color and
		/// paints its background color and image. Any value outside 0 to 3 becomes 0.
		/// </summary>
		public static int PrintMode {
			get { return FPrintMode; }
			set {
				if (value >= 0 && value <= 3)
					FPrintMode = value;
				else
					FPrintMode = 0;
			}
		}

		public static void Print(TNotePad parent) {
			FParent = parent;

			FPrintDocument.Print();
		}

		public static void PrintPreview(TNotePad parent) {
			FParent = parent;
			// Mono's preview leaves its own controller on the document, so printing afterwards
			// would only preview again: the document gets back the one it had.
			PrintController controller = FPrintDocument.PrintController;

			PrintPreviewDialog cPrev = new PrintPreviewDialog();
			using (cPrev) {
				cPrev.StartPosition = FormStartPosition.CenterParent;
				cPrev.ShowInTaskbar = false;
				cPrev.Document = FPrintDocument;
				cPrev.ShowDialog();
			}
			FPrintDocument.PrintController = controller;
		}

		private static void PrintDocument_EndPrint(object sender, PrintEventArgs e) {
			//印刷が終了したときに発生する
			FNotePadString = null;

			FForeBrush.Dispose();
			FBackBrush.Dispose();
			if (FBitmap != null) FBitmap.Dispose();
			FBitmap = null;

			GC.Collect();
		}

		private static void PrintDocument_BeginPrint(object sender, PrintEventArgs e) {
			//印刷開始時に発生する。または[印刷]ボタンを押したときに発生する
			FPageStart = 0;
			FFirstPageSetting = true;

			FNotePadString = new TNotePadString();
			FNotePadString.Text = FParent.Text;
			FNotePadString.TabCount = FParent.Options.TabCount;

			FNotePadMode = FParent.CurrentMode;

			FFontWidth = Win32API.GetFontWidth(FParent.Handle, FFont);

			FForeBrush = new SolidBrush(FParent.Options.ForeColor);
			FBackBrush = new SolidBrush(FParent.Options.BackColor);
		}

		private static void PrintDocument_PrintPage(object sender, PrintPageEventArgs e) {
			if (FFirstPageSetting) {
				FDocArea = e.MarginBounds;
				// Sets the wrap width in half-width cells, two less than what fits: a 700-wide
				// area with a 7-wide font gives 100 - 2 = 98.
				FNotePadString.WrapByte = FDocArea.Width / FFontWidth - 2;
				FFirstPageSetting = false;

				//2以下なら印刷専用で描く。
				if (FPrintMode <= 2) {
					FBitmap = null;
				}
				else {
					using (Graphics cGraphics = FParent.CreateGraphics()) FBitmap = new Bitmap(FDocArea.Width, FDocArea.Height, cGraphics);
					using (Graphics cGraphics = Graphics.FromImage(FBitmap)) {
						cGraphics.FillRectangle(FBackBrush, new Rectangle(Point.Empty, FDocArea.Size));

						//背景画像を描く
						Image cImage = FParent.Options.BackgroundImage;
						if (cImage != null) {
							ColorMatrix cColorMatrix = new ColorMatrix();
							cColorMatrix.Matrix00 = 1F;
							cColorMatrix.Matrix11 = 1F;
							cColorMatrix.Matrix22 = 1F;
							// Scales alpha to 0.45 so the tiled image shows faintly behind the
							// text.
							cColorMatrix.Matrix33 = 0.45F;
							cColorMatrix.Matrix44 = 1F;
							ImageAttributes cImageAttributes = new ImageAttributes();
							cImageAttributes.SetColorMatrix(cColorMatrix);

							int nX = FDocArea.Width / cImage.Width;
							int nY = FDocArea.Height / cImage.Height;
							// Using <= adds one more column and row of tiles to cover the
							// remainder: a 700-wide area with a 300-wide image gives nX = 2, with
							// tiles at 0, 300 and 600.
							for (int i = 0; i <= nX; i++) {
								for (int j = 0; j <= nY; j++) {
									Rectangle cRect = new Rectangle(i * cImage.Width, j * cImage.Height, cImage.Width, cImage.Height);

									cGraphics.DrawImage(cImage, cRect, 0, 0, cImage.Width, cImage.Height, GraphicsUnit.Pixel, cImageAttributes);
								}
							}
							cImageAttributes.Dispose();
						}
					}
				}
			}

			if (FBitmap != null)
				e.Graphics.DrawImage(FBitmap, FDocArea.X, FDocArea.Y, new Rectangle(Point.Empty, FDocArea.Size), GraphicsUnit.Pixel);

			TNotePadParser cParser = FNotePadMode.NewParser(FNotePadString);

			int nLineCount = FNotePadString.Count;
			int nCellCount = 0;

			int nMaxIndex = FNotePadString.TabCount;

			for (int i = FPageStart; i < nLineCount; i++) {
				cParser.ParseLineColor(i);
				TLineData cLineData = FNotePadString[i];
				string sLine = FNotePadString.InternalSB.ToString(cLineData.Start, cLineData.Length);

				int nTop = nCellCount * (FFont.Height + FLineMargin) + FDocArea.Top;
				// A line that would cross the bottom margin is left for the next call, which
				// resumes at FPageStart = i. For example, with font height 16, margin 2 and top
				// 40, the fourth line (nCellCount 3) is placed at 94.
				if (nTop + FFont.Height > FDocArea.Bottom) {
					e.HasMorePages = true;
					FPageStart = i;
					return;
				}

				int nAnkCount = 0;
				int nLength = cLineData.Length;
				//文字列描画
				for (int j = 0; j < nLength; j++) {
					char chr = sLine[j];
					if (chr == '\t') {
						// Advances to the next multiple of the tab count: at cell 5 with tab count
						// 4 this gives 5 + 3 = 8, and from cell 8 it steps a full tab to 12.
						nAnkCount = nAnkCount + (nMaxIndex - nAnkCount % nMaxIndex);
						continue;
					}
					// Half-width and full-width spaces are not drawn, only skipped: one and two
					// cells respectively.
					if (chr == ' ') {
						nAnkCount++;
						continue;
					}
					if (chr == '　') {
						nAnkCount += 2;
						continue;
					}

					Brush cBrush = FBrush;
					if (FPrintMode >= 2) {
						// LineTokens holds one token per character of the line just parsed by
						// ParseLineColor(i), read at the same index j.
						cBrush = TNotepadFonts.BurshFromToken(TNotePadString.LineTokens[j]);
						if (cBrush == null) {
							if (FPrintMode >= 3)
								cBrush = FForeBrush;
							else
								cBrush = FBrush;
						}
					}

					Font cFont = FFont;
					if (FPrintMode >= 1) {
						FontStyle cStyle = TNotepadFonts.StyleFromToken(TNotePadString.LineTokens[j]);
						if (cStyle != FontStyle.Regular)
							cFont = new Font(FFont.Name, FFont.Size, cStyle);
					}

					int nLeft = nAnkCount * FFontWidth + FDocArea.Left;
					e.Graphics.DrawString(Convert.ToString(chr), cFont, cBrush, new PointF(nLeft, nTop));
					if (cFont != FFont)
						cFont.Dispose();

					// Characters from '!' to 0x7F and half-width katakana (U+FF61 to U+FF9F) take
					// one cell; all others, such as kanji, take two.
					if (chr >= '!' && (chr <= '\x7f' || (chr >= '\xff61' && chr <= '\xff9f')))
						nAnkCount++;
					else
						nAnkCount += 2;
				}
				// nCellCount counts only lines printed on this page, so every page starts at its
				// top margin.
				nCellCount++;
			}

			e.HasMorePages = false;
		}
	}
}
