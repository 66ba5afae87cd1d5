/*
 * Reads saved settings from the shared in-memory INI object and applies them to this form, to the
 * editor options in Prinelor.Options, to the static highlight colours and font styles in
 * TNotepadFonts, to the per-mode file-extension lists and to the print settings. Every read passes
 * a fallback value. Where the fallback is the control's current value, as for the window rectangle
 * and the menu shortcuts, a missing key keeps whatever the form already had. The read values are
 * applied in a fixed order: the wrap mode is stored before UpdateWrapChecked runs, and the
 * shortcuts are assigned while the main menu is detached and then reattached. The INI object is
 * released in a finally block, so it is released even if a read throws.
 */
using System.Drawing;
using System.Windows.Forms;

using DelphiClasses;
using funcs = EditorDialogs.Classes.funcs;

namespace MainForm
{
internal partial class TPrinelorTabForm : System.Windows.Forms.Form
{
	///------------------------------------------------------------------
	/// <summary>
	/// INIから設定を読む
	/// </summary>
	private void AppReadINI()
	{
		// The settings object is taken from the shared Prinelor.INI, and the finally block disposes it
		// and sets Prinelor.INI to null. So this method can read it only once per load, and any later
		// code that reads Prinelor.INI finds null.
		TMemIniFile MyINI = Prinelor.INI;
		try
		{
			// 位置とサイズ
			MainRect.X = MyINI.ReadInteger( "RECT", "X", MainRect.X );
			// The window rectangle keys, X above and Y, W and H here, each fall back to the
			// matching field of MainRect. A settings file with only some of the four keys changes
			// only those parts and keeps the rest of the current rectangle.
			MainRect.Y = MyINI.ReadInteger( "RECT", "Y", MainRect.Y );
			MainRect.Width = MyINI.ReadInteger( "RECT", "W", MainRect.Width );
			MainRect.Height = MyINI.ReadInteger( "RECT", "H", MainRect.Height );

			// The form is moved and sized only after all four values are in MainRect. Location,
			// Width and Height are set one by one from those fields, and the same rectangle is
			// then stored in tempMainRect.
			Location = new Point( MainRect.X, MainRect.Y );
			Width = MainRect.Width;
			Height = MainRect.Height;
			this.tempMainRect = MainRect;

			// バーの表示
			this.toolBar1.Visible = MyINI.ReadBool( "SHOWBAR", "TOOLBAR", true );
			// Both bars default to visible (true) when the SHOWBAR section or key is missing.
			this.statusBar1.Visible = MyINI.ReadBool( "SHOWBAR", "STATUSBAR", true );

			// 色
			Prinelor.Options.ForeColor = Color.FromArgb( MyINI.ReadInteger( "COLOR", "FORE", Color.White.ToArgb() ) );
			// Colours are stored as a signed ARGB integer, built with ToArgb and rebuilt here with
			// Color.FromArgb. For example, white is stored as -1 (all four bytes 0xFF), and
			// FromArgb(-1) gives opaque white. The result is an unnamed colour, so Color.Equals
			// reports it as different from Color.White even though the channels match; compare
			// with ToArgb if that matters.
			Prinelor.Options.BackColor = Color.FromArgb( MyINI.ReadInteger( "COLOR", "BACK", Color.Black.ToArgb() ) );
			Prinelor.Options.SelectForeColor = Color.FromArgb( MyINI.ReadInteger( "COLOR", "SELECTFORE", Color.Navy.ToArgb() ) );
			Prinelor.Options.SelectBackColor = Color.FromArgb( MyINI.ReadInteger( "COLOR", "SELECTBACK", Color.Orange.ToArgb() ) );
			Prinelor.Options.RulerColor = Color.FromArgb( MyINI.ReadInteger( "COLOR", "RULER", Color.Fuchsia.ToArgb() ) );
			Prinelor.Options.LeftBarColor = Color.FromArgb( MyINI.ReadInteger( "COLOR", "LEFTBAR", Color.Fuchsia.ToArgb() ) );
			Prinelor.Options.CaretLineColor = Color.FromArgb( MyINI.ReadInteger( "COLOR", "CARETLINE", Color.Lime.ToArgb() ) );
			Prinelor.Options.SBSpaceColor = Color.FromArgb( MyINI.ReadInteger( "COLOR", "SBSPACE", Color.Aqua.ToArgb() ) );
			Prinelor.Options.DBSpaceColor = Color.FromArgb( MyINI.ReadInteger( "COLOR", "DBSPACE", Color.Aqua.ToArgb() ) );
			Prinelor.Options.TabColor = Color.FromArgb( MyINI.ReadInteger( "COLOR", "TAB", Color.Aqua.ToArgb() ) );
			Prinelor.Options.EOFColor = Color.FromArgb( MyINI.ReadInteger( "COLOR", "EOF", Color.Aqua.ToArgb() ) );
			Prinelor.Options.LineEndColor = Color.FromArgb( MyINI.ReadInteger( "COLOR", "LINEEND", Color.Aqua.ToArgb() ) );
			Prinelor.Options.WrapColor = Color.FromArgb( MyINI.ReadInteger( "COLOR", "WRAP", Color.Fuchsia.ToArgb() ) );
			Prinelor.Options.WrapLineColor = Color.FromArgb( MyINI.ReadInteger( "COLOR", "WRAPLINE", Color.Fuchsia.ToArgb() ) );

			// 表示
			Prinelor.Options.ShowRuler = MyINI.ReadBool( "SHOW", "RULER", true );
			// Every SHOW flag defaults to true, so a missing section turns all of these display
			// aids on.
			Prinelor.Options.ShowLeftBar = MyINI.ReadBool( "SHOW", "LEFTBAR", true );
			Prinelor.Options.ShowSBSpace = MyINI.ReadBool( "SHOW", "SBSPACE", true );
			Prinelor.Options.ShowDBSpace = MyINI.ReadBool( "SHOW", "DBSPACE", true );
			Prinelor.Options.ShowTab = MyINI.ReadBool( "SHOW", "TAB", true );
			Prinelor.Options.ShowEOF = MyINI.ReadBool( "SHOW", "EOF", true );
			Prinelor.Options.ShowLineEnd = MyINI.ReadBool( "SHOW", "LINEEND", true );
			Prinelor.Options.ShowWrap = MyINI.ReadBool( "SHOW", "WRAP", true );
			Prinelor.Options.ShowWrapLine = MyINI.ReadBool( "SHOW", "WRAPLINE", true );

			// テキスト描画情報
			Prinelor.Options.Font = funcs.TryToGetFont( MyINI.ReadStringUTF7( "FONT", "NAME", "ＭＳ ゴシック" ), (float)MyINI.ReadFloat( "FONT", "SIZE", 10.5 ) );
			// The font above combines a name read with ReadStringUTF7 and a size read as a double
			// and narrowed to float; TryToGetFont builds the font from them. LineMargin, TabCount
			// and AutoIndent are plain integers stored without range checks. AutoIndent is read as
			// an integer (default 1), not as a bool.
			Prinelor.Options.LineMargin = MyINI.ReadInteger( "FONT", "MARGIN", 2 );
			Prinelor.Options.TabCount = MyINI.ReadInteger( "CARET", "TABCOUNT", 8 );
			Prinelor.Options.AutoIndent = MyINI.ReadInteger( "CARET", "AUTOINDENT", 1 );

			// ビットマップ
			FBitmap = MyINI.ReadStringUTF7( "BITMAP", "PATH", "" );
			// A missing key gives an empty path, and File.Exists returns false for an empty
			// string, so both the missing-key case and a file that no longer exists take the else
			// branch. That branch clears FBitmap to an empty string and does not assign
			// BackgroundImage. When the file does exist, a new Bitmap is loaded from it.
			if ( System.IO.File.Exists( FBitmap ) )
				Prinelor.Options.BackgroundImage = new Bitmap( FBitmap );
			else FBitmap = "";

			// 左ナビ
			Prinelor.Options.LeftBarCountWrap = MyINI.ReadBool( "LEFTBAR", "COUNTWRAP", true );

			// ワードラップ
			Prinelor.WordWrapCount = MyINI.ReadInteger( "WORDWRAP", "BYTE", 70 );
			// WordWrapCount is read first with a default of 70. The mode is then stored as an
			// integer: 1 maps to Count and 2 maps to Right. Any other value maps to None,
			// including 0, a missing key and out-of-range numbers such as 3 or -1. For example,
			// WORDWRAP=2 selects Right, and WORDWRAP=5 silently becomes None.
			switch ( MyINI.ReadInteger( "WORDWRAP", "WORDWRAP", 0 ) )
			{
				case 1 : Prinelor.WordWrap = NotePad.TWordWrap.Count; break;
				case 2 : Prinelor.WordWrap = NotePad.TWordWrap.Right; break;
				default : Prinelor.WordWrap = NotePad.TWordWrap.None; break;
			}
			// UpdateWrapChecked is called only after Prinelor.WordWrap has been assigned, so it
			// works from the mode just read rather than the previous one.
			this.UpdateWrapChecked();

			// スクリプトのご登録
			for ( int I = 0; I <= 15; I++ )
				FCompiledList[ I ] = MyINI.ReadStringUTF7( "SCRIPT", "COMPILED" + I.ToString(), "" );

			// ショートカットを設定する間、メニューを一時的に外す
			this.Menu = null;

			// ショートカットキー
			this.MenuNew.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "NEW", (int)this.MenuNew.Shortcut );
			// Each shortcut is stored as the integer value of the Shortcut enum and cast back
			// here. Its fallback is the item's current shortcut, so a missing key keeps the
			// shortcut the menu item already has. A C# cast from int to an enum does not check the
			// value, so any integer in the file is assigned as-is.
			this.MenuOpen.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "OPEN", (int)this.MenuOpen.Shortcut );
			this.MenuReload.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RELOAD", (int)this.MenuReload.Shortcut );
			this.MenuParent.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "PARENT", (int)this.MenuParent.Shortcut );
			this.MenuFolder.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "FOLDER", (int)this.MenuFolder.Shortcut );
			this.MenuSave.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "SAVE", (int)this.MenuSave.Shortcut );
			this.MenuSaveAs.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "SAVEAS", (int)this.MenuSaveAs.Shortcut );
			this.MenuClose.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "CLOSE", (int)this.MenuClose.Shortcut );
			this.MenuCloseAll.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "CLOSEALL", (int)this.MenuCloseAll.Shortcut );
			this.menuPrint.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "PRINT", (int)this.menuPrint.Shortcut );
			this.menuPrintPreview.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "PRINTPREVIEW", (int)this.menuPrintPreview.Shortcut );
			this.menuPrintPageSetup.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "PRINTPAGESETUP", (int)this.menuPrintPageSetup.Shortcut );

			// The edit, search, view, conversion and script items follow the same pattern as the
			// file items above. The link between an INI key and a menu item exists only in these
			// string literals.
			this.MenuUndo.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "UNDO", (int)this.MenuUndo.Shortcut );
			this.MenuRedo.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "REDO", (int)this.MenuRedo.Shortcut );
			this.MenuCut.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "CUT", (int)this.MenuCut.Shortcut );
			this.MenuCopy.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "COPY", (int)this.MenuCopy.Shortcut );
			this.MenuPaste.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "PASTE", (int)this.MenuPaste.Shortcut );
			this.MenuPasteBox.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "PASTEBOX", (int)this.MenuPasteBox.Shortcut );
			this.MenuDelete.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "DELETE", (int)this.MenuDelete.Shortcut );
			this.MenuSelAll.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "SELALL", (int)this.MenuSelAll.Shortcut );
			this.MenuBoxMode.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "BOXMODE", (int)this.MenuBoxMode.Shortcut );
			this.MenuFind.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "FIND", (int)this.MenuFind.Shortcut );
			this.MenuFindPrev.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "FINDPREV", (int)this.MenuFindPrev.Shortcut );
			this.MenuFindNext.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "FINDNEXT", (int)this.MenuFindNext.Shortcut );
			this.MenuReplace.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "REPLACE", (int)this.MenuReplace.Shortcut );
			this.menuClearHighlight.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "CLEARHIGHLIGHT", (int)this.menuClearHighlight.Shortcut );
			this.MenuGoLine.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "GOLINE", (int)this.MenuGoLine.Shortcut );
			this.MenuGrep.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "GREP", (int)this.MenuGrep.Shortcut );
			this.MenuShowToolBar.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "SHOWTOOLBAR", (int)this.MenuShowToolBar.Shortcut );
			this.MenuShowStatusBar.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "SHOWSTATUSBAR", (int)this.MenuShowStatusBar.Shortcut );
			this.MenuWrapNone.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "WRAPNONE", (int)this.MenuWrapNone.Shortcut );
			this.MenuWrapCount.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "WRAPCOUNT", (int)this.MenuWrapCount.Shortcut );
			this.MenuWrapRight.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "WRAPRIGHT", (int)this.MenuWrapRight.Shortcut );
			this.MenuCRLF.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "CRLF", (int)this.MenuCRLF.Shortcut );
			this.MenuLF.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "LF", (int)this.MenuLF.Shortcut );
			this.MenuCR.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "CR", (int)this.MenuCR.Shortcut );
			this.MenuWrapToReturn.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "WRAPTORETURN", (int)this.MenuWrapToReturn.Shortcut );
			this.MenuToUpper.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "TOUPPER", (int)this.MenuToUpper.Shortcut );
			this.MenuToLower.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "TOLOWER", (int)this.MenuToLower.Shortcut );
			this.MenuHanKanaToZenKana.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "HANKANATOZENKANA", (int)this.MenuHanKanaToZenKana.Shortcut );
			this.MenuZenKanaToHanKana.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "ZENKANATOHANKANA", (int)this.MenuZenKanaToHanKana.Shortcut );
			this.MenuKataKanaToHiraKana.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "KATAKANATOHIRAKANA", (int)this.MenuKataKanaToHiraKana.Shortcut );
			this.MenuHiraKanaToKataKana.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "HIRAKANATOKATAKANA", (int)this.MenuHiraKanaToKataKana.Shortcut );
			this.MenuImeRegWord.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "IMEREGWORD", (int)this.MenuImeRegWord.Shortcut );
			// Key names do not always mirror member names. RUNTHISSCRIPT belongs to
			// MenuScriptRunThis, and REGCOMPILED belongs to MenuRegCompiled.
			this.MenuScriptRunThis.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNTHISSCRIPT", (int)this.MenuScriptRunThis.Shortcut );
			this.MenuOpenScript.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "OPENSCRIPT", (int)this.MenuOpenScript.Shortcut );
			this.MenuCompile.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "COMPILE", (int)this.MenuCompile.Shortcut );
			this.MenuRegCompiled.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "REGCOMPILED", (int)this.MenuRegCompiled.Shortcut );
			// The sixteen items d0 to d15 take their shortcuts from RUNCOMPILED0 to RUNCOMPILED15.
			// These numbers line up with the sixteen FCompiledList slots (indexes 0 to 15) filled
			// by the loop earlier in this method.
			this.d0.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNCOMPILED0", (int)this.d0.Shortcut );
			this.d1.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNCOMPILED1", (int)this.d1.Shortcut );
			this.d2.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNCOMPILED2", (int)this.d2.Shortcut );
			this.d3.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNCOMPILED3", (int)this.d3.Shortcut );
			this.d4.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNCOMPILED4", (int)this.d4.Shortcut );
			this.d5.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNCOMPILED5", (int)this.d5.Shortcut );
			this.d6.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNCOMPILED6", (int)this.d6.Shortcut );
			this.d7.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNCOMPILED7", (int)this.d7.Shortcut );
			this.d8.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNCOMPILED8", (int)this.d8.Shortcut );
			this.d9.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNCOMPILED9", (int)this.d9.Shortcut );
			this.d10.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNCOMPILED10", (int)this.d10.Shortcut );
			this.d11.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNCOMPILED11", (int)this.d11.Shortcut );
			this.d12.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNCOMPILED12", (int)this.d12.Shortcut );
			this.d13.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNCOMPILED13", (int)this.d13.Shortcut );
			this.d14.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNCOMPILED14", (int)this.d14.Shortcut );
			this.d15.Shortcut = (Shortcut)MyINI.ReadInteger( "SHORTCUT", "RUNCOMPILED15", (int)this.d15.Shortcut );

			// メニューを戻す
			this.Menu = this.mainMenu1;

			// ハイライトの色
			NotePad.TNotepadFonts.ColorHighlight = Color.FromArgb( MyINI.ReadInteger( "HIGHLIGHT", "SEARCH", System.Drawing.Color.Empty.ToArgb() ) );
			// The highlight colours above and here fall back to Color.Empty.ToArgb(), which is 0.
			// FromArgb(0) gives fully transparent black, not Color.Empty itself, so IsEmpty is
			// false for a colour read from a missing key. Only ToArgb() == 0 shows that no colour
			// was stored.
			NotePad.TNotepadFonts.ColorSymbol = Color.FromArgb( MyINI.ReadInteger( "HIGHLIGHT", "SYMBOL", System.Drawing.Color.Empty.ToArgb() ) );
			NotePad.TNotepadFonts.ColorString = Color.FromArgb( MyINI.ReadInteger( "HIGHLIGHT", "STRING", System.Drawing.Color.Empty.ToArgb() ) );
			NotePad.TNotepadFonts.ColorInteger = Color.FromArgb( MyINI.ReadInteger( "HIGHLIGHT", "INTEGER", System.Drawing.Color.Empty.ToArgb() ) );
			NotePad.TNotepadFonts.ColorComment = Color.FromArgb( MyINI.ReadInteger( "HIGHLIGHT", "COMMENT", System.Drawing.Color.Empty.ToArgb() ) );
			NotePad.TNotepadFonts.ColorReserve = Color.FromArgb( MyINI.ReadInteger( "HIGHLIGHT", "RESERVE", System.Drawing.Color.Empty.ToArgb() ) );
			NotePad.TNotepadFonts.ColorAnk = Color.FromArgb( MyINI.ReadInteger( "HIGHLIGHT", "ANK", System.Drawing.Color.Empty.ToArgb() ) );
			NotePad.TNotepadFonts.ColorDBSymbol = Color.FromArgb( MyINI.ReadInteger( "HIGHLIGHT", "DBSYMBOL", System.Drawing.Color.Empty.ToArgb() ) );
			NotePad.TNotepadFonts.ColorDBInt = Color.FromArgb( MyINI.ReadInteger( "HIGHLIGHT", "DBINT", System.Drawing.Color.Empty.ToArgb() ) );
			NotePad.TNotepadFonts.ColorDBAlph = Color.FromArgb( MyINI.ReadInteger( "HIGHLIGHT", "DBALPH", System.Drawing.Color.Empty.ToArgb() ) );
			NotePad.TNotepadFonts.ColorDBHira = Color.FromArgb( MyINI.ReadInteger( "HIGHLIGHT", "DBHIRA", System.Drawing.Color.Empty.ToArgb() ) );
			NotePad.TNotepadFonts.ColorDBKana = Color.FromArgb( MyINI.ReadInteger( "HIGHLIGHT", "DBKANA", System.Drawing.Color.Empty.ToArgb() ) );
			NotePad.TNotepadFonts.ColorDBKanji = Color.FromArgb( MyINI.ReadInteger( "HIGHLIGHT", "DBKANJI", System.Drawing.Color.Empty.ToArgb() ) );
			NotePad.TNotepadFonts.ColorSBKana = Color.FromArgb( MyINI.ReadInteger( "HIGHLIGHT", "SBKANA", System.Drawing.Color.Empty.ToArgb() ) );
			NotePad.TNotepadFonts.ColorLink = Color.FromArgb( MyINI.ReadInteger( "HIGHLIGHT", "LINK", System.Drawing.Color.Empty.ToArgb() ) );
			NotePad.TNotepadFonts.ColorHtmlTag = Color.FromArgb( MyINI.ReadInteger( "HIGHLIGHT", "HTMLTAG", System.Drawing.Color.Empty.ToArgb() ) );

			// Font styles are stored as the integer of the FontStyle flags: Bold 1, Italic 2,
			// Underline 4, Strikeout 8. For example, 3 reads back as Bold | Italic, and the
			// default 0 is Regular. The cast does not check the value.
			NotePad.TNotepadFonts.StyleHighlight = (FontStyle)MyINI.ReadInteger( "FONTSTYLE", "SEARCH", 0 );
			NotePad.TNotepadFonts.StyleSymbol = (FontStyle)MyINI.ReadInteger( "FONTSTYLE", "SYMBOL", 0 );
			NotePad.TNotepadFonts.StyleString = (FontStyle)MyINI.ReadInteger( "FONTSTYLE", "STRING", 0 );
			NotePad.TNotepadFonts.StyleInteger = (FontStyle)MyINI.ReadInteger( "FONTSTYLE", "INTEGER", 0 );
			NotePad.TNotepadFonts.StyleComment = (FontStyle)MyINI.ReadInteger( "FONTSTYLE", "COMMENT", 0 );
			NotePad.TNotepadFonts.StyleReserve = (FontStyle)MyINI.ReadInteger( "FONTSTYLE", "RESERVE", 0 );
			NotePad.TNotepadFonts.StyleAnk = (FontStyle)MyINI.ReadInteger( "FONTSTYLE", "ANK", 0 );
			NotePad.TNotepadFonts.StyleDBSymbol = (FontStyle)MyINI.ReadInteger( "FONTSTYLE", "DBSYMBOL", 0 );
			NotePad.TNotepadFonts.StyleDBInt = (FontStyle)MyINI.ReadInteger( "FONTSTYLE", "DBINT", 0 );
			NotePad.TNotepadFonts.StyleDBAlph = (FontStyle)MyINI.ReadInteger( "FONTSTYLE", "DBALPH", 0 );
			NotePad.TNotepadFonts.StyleDBHira = (FontStyle)MyINI.ReadInteger( "FONTSTYLE", "DBHIRA", 0 );
			NotePad.TNotepadFonts.StyleDBKana = (FontStyle)MyINI.ReadInteger( "FONTSTYLE", "DBKANA", 0 );
			NotePad.TNotepadFonts.StyleDBKanji = (FontStyle)MyINI.ReadInteger( "FONTSTYLE", "DBKANJI", 0 );
			NotePad.TNotepadFonts.StyleSBKana = (FontStyle)MyINI.ReadInteger( "FONTSTYLE", "SBKANA", 0 );
			NotePad.TNotepadFonts.StyleLink = (FontStyle)MyINI.ReadInteger( "FONTSTYLE", "LINK", 0 );
			NotePad.TNotepadFonts.StyleHtmlTag = (FontStyle)MyINI.ReadInteger( "FONTSTYLE", "HTMLTAG", 0 );

			// ハイライトの拡張子
			NotePad.TNotePad.ModeHtml.FileExts = MyINI.ReadStringUTF7( "MODEHTML", "EXT", ".html;.htm" );
			// Each mode's extensions are kept as one raw string, with entries separated by
			// semicolons and each starting with a dot, as the defaults show. The string is
			// assigned exactly as read, with no splitting or checking here.
			NotePad.TNotePad.ModeCSharp.FileExts = MyINI.ReadStringUTF7( "MODECSHARP", "EXT", ".cs" );
			NotePad.TNotePad.ModeDelphi.FileExts = MyINI.ReadStringUTF7( "MODEDELPHI", "EXT", ".dpr;.dpk;.pas" );
			NotePad.TNotePad.ModeJScript.FileExts = MyINI.ReadStringUTF7( "MODEJSCRIPT", "EXT", ".js" );

			// 印刷
			NotePad.TNotePadPrint.Font = funcs.TryToGetFont( MyINI.ReadStringUTF7( "PRINT", "FONTNAME", "ＭＳ ゴシック" ), (float)MyINI.ReadFloat( "PRINT", "FONTSIZE", 10.5 ) );
			// Printing has its own font, built the same way as the screen font above, and its own
			// line margin. So editor and printout can use different fonts and spacing.
			NotePad.TNotePadPrint.LineMargin = MyINI.ReadInteger( "PRINT", "LINEMARGIN", 2 );
			// PrintMode is a plain integer (default 0) stored without any mapping or range check,
			// unlike the word-wrap mode above.
			NotePad.TNotePadPrint.PrintMode = MyINI.ReadInteger( "PRINT", "PRINTMODE", 0 );
		}
		finally
		{
			// This runs whether or not a read in the try block threw. After an exception part-way
			// through, settings read before the failure stay applied and later ones keep their
			// previous values.
			MyINI.Dispose();
			// The reference is cleared after Dispose so that no other code reaches the disposed
			// object through Prinelor.INI.
			Prinelor.INI = null;
		}
	}
}
}
