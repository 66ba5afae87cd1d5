/*
 * Saves and restores the editor's options, window bounds, recent-file, folder and macro history,
 * and search strings in the ini file that sits beside the executable. It also routes files,
 * folders, macros and compiled scripts into the application. Each ini method opens its own
 * TMemIniFile, works on it, and disposes it in a finally block. Only the writers call UpdateFile.
 * The history add methods reread the file before changing a list and write it back at once, so
 * each change starts from what is on disk. The search dialogs reload the SEARCH section before
 * showing and save it back only when the user accepts.
 */
using System;
using System.IO;
using System.Diagnostics;
using DelphiClasses;
using NotePad;
using funcs = EditorDialogs.Classes.funcs;
using EncodingOperation;
using System.Windows.Forms;

namespace MainForm
{
	internal partial class TPrinelorTabForm : Form
	{
		// ======================================================================

		// アプリケーション初期設定ファイルを保存
		void AppWriteINI()
		{
			// Writes every persistent option, grouped by section, into one in-memory ini object.
			// Nothing reaches disk until UpdateFile at the end of the try block.
			int i;
			// All settings go to an ini file next to the executable with the same base name; for
			// example, "prinelor.exe" gives "prinelor.ini".
			string inifile = Path.ChangeExtension(Application.ExecutablePath, ".ini");
			// If any write throws, the finally block still disposes the object, but UpdateFile is
			// skipped, so none of this call's values are saved.
			var IniFile = new TMemIniFile(inifile);
			try
			{
				IniFile.WriteBool("SHOWBAR", "TOOLBAR", toolBar1.Visible);
				IniFile.WriteBool("SHOWBAR", "STATUSBAR", statusBar1.Visible);

				// Colors are stored as the signed integer from ToArgb, so opaque colors come out
				// negative; for example, opaque white (FFFFFFFF) is stored as -1.
				IniFile.WriteInteger("COLOR", "FORE", Prinelor.Options.ForeColor.ToArgb());
				IniFile.WriteInteger("COLOR", "BACK", Prinelor.Options.BackColor.ToArgb());
				IniFile.WriteInteger("COLOR", "SELECTFORE", Prinelor.Options.SelectForeColor.ToArgb());
				IniFile.WriteInteger("COLOR", "SELECTBACK", Prinelor.Options.SelectBackColor.ToArgb());
				IniFile.WriteInteger("COLOR", "RULER", Prinelor.Options.RulerColor.ToArgb());
				IniFile.WriteInteger("COLOR", "LEFTBAR", Prinelor.Options.LeftBarColor.ToArgb());
				IniFile.WriteInteger("COLOR", "CARETLINE", Prinelor.Options.CaretLineColor.ToArgb());
				IniFile.WriteInteger("COLOR", "SBSPACE", Prinelor.Options.SBSpaceColor.ToArgb());
				IniFile.WriteInteger("COLOR", "DBSPACE", Prinelor.Options.DBSpaceColor.ToArgb());
				IniFile.WriteInteger("COLOR", "TAB", Prinelor.Options.TabColor.ToArgb());
				IniFile.WriteInteger("COLOR", "EOF", Prinelor.Options.EOFColor.ToArgb());
				IniFile.WriteInteger("COLOR", "LINEEND", Prinelor.Options.LineEndColor.ToArgb());
				IniFile.WriteInteger("COLOR", "WRAP", Prinelor.Options.WrapColor.ToArgb());
				IniFile.WriteInteger("COLOR", "WRAPLINE", Prinelor.Options.WrapLineColor.ToArgb());

				IniFile.WriteBool("SHOW", "RULER", Prinelor.Options.ShowRuler);
				IniFile.WriteBool("SHOW", "LEFTBAR", Prinelor.Options.ShowLeftBar);
				IniFile.WriteBool("SHOW", "SBSPACE", Prinelor.Options.ShowSBSpace);
				IniFile.WriteBool("SHOW", "DBSPACE", Prinelor.Options.ShowDBSpace);
				IniFile.WriteBool("SHOW", "TAB", Prinelor.Options.ShowTab);
				IniFile.WriteBool("SHOW", "EOF", Prinelor.Options.ShowEOF);
				IniFile.WriteBool("SHOW", "LINEEND", Prinelor.Options.ShowLineEnd);
				IniFile.WriteBool("SHOW", "WRAP", Prinelor.Options.ShowWrap);
				IniFile.WriteBool("SHOW", "WRAPLINE", Prinelor.Options.ShowWrapLine);

				// Free-text values such as names and paths use the UTF7 string writers. The
				// history and search readers in this file read their keys back with
				// ReadStringUTF7, so writer and reader must stay paired.
				IniFile.WriteStringUTF7("FONT", "NAME", Prinelor.Options.Font.Name);
				// Font size is a float, so fractional sizes such as 10.5 survive the round trip.
				IniFile.WriteFloat("FONT", "SIZE", Prinelor.Options.Font.Size);
				IniFile.WriteInteger("FONT", "MARGIN", Prinelor.Options.LineMargin);

				IniFile.WriteInteger("CARET", "TABCOUNT", Prinelor.Options.TabCount);
				IniFile.WriteInteger("CARET", "AUTOINDENT", Prinelor.Options.AutoIndent);

				IniFile.WriteBool("LEFTBAR", "COUNTWRAP", Prinelor.Options.LeftBarCountWrap);

				IniFile.WriteStringUTF7("BITMAP", "PATH", FBitmap);

				// The wrap mode is stored as the enum's numeric value. Reordering or renumbering
				// TWordWrap members would change what existing ini files mean.
				IniFile.WriteInteger("WORDWRAP", "BYTE", Prinelor.WordWrapCount);
				IniFile.WriteInteger("WORDWRAP", "WORDWRAP", (byte)Prinelor.WordWrap);

				// Writes exactly sixteen keys, COMPILED0 to COMPILED15, so FCompiledList must hold
				// at least sixteen entries or the index throws.
				for (i = 0; i <= 15; i++)
				{
					IniFile.WriteStringUTF7("SCRIPT", "COMPILED" + i, FCompiledList[i]);
				}

				// Each shortcut is stored as the integer value of its Shortcut enum. The key names
				// identify which menu item a value belongs to when it is read back.
				IniFile.WriteInteger("SHORTCUT", "NEW", (int)MenuNew.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "OPEN", (int)MenuOpen.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RELOAD", (int)MenuReload.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "PARENT", (int)MenuParent.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "FOLDER", (int)MenuFolder.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "SAVE", (int)MenuSave.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "SAVEAS", (int)MenuSaveAs.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "CLOSE", (int)MenuClose.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "CLOSEALL", (int)MenuCloseAll.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "PRINT", (int)menuPrint.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "PRINTPREVIEW", (int)menuPrintPreview.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "PRINTPAGESETUP", (int)menuPrintPageSetup.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "UNDO", (int)MenuUndo.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "REDO", (int)MenuRedo.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "CUT", (int)MenuCut.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "COPY", (int)MenuCopy.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "PASTE", (int)MenuPaste.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "PASTEBOX", (int)MenuPasteBox.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "DELETE", (int)MenuDelete.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "SELALL", (int)MenuSelAll.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "BOXMODE", (int)MenuBoxMode.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "FIND", (int)MenuFind.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "FINDPREV", (int)MenuFindPrev.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "FINDNEXT", (int)MenuFindNext.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "REPLACE", (int)MenuReplace.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "CLEARHIGHLIGHT", (int)menuClearHighlight.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "GOLINE", (int)MenuGoLine.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "GREP", (int)MenuGrep.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "SHOWTOOLBAR", (int)MenuShowToolBar.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "SHOWSTATUSBAR", (int)MenuShowStatusBar.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "WRAPNONE", (int)MenuWrapNone.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "WRAPCOUNT", (int)MenuWrapCount.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "WRAPRIGHT", (int)MenuWrapRight.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "CRLF", (int)MenuCRLF.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "LF", (int)MenuLF.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "CR", (int)MenuCR.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "WRAPTORETURN", (int)MenuWrapToReturn.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "TOUPPER", (int)MenuToUpper.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "TOLOWER", (int)MenuToLower.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "HANKANATOZENKANA", (int)MenuHanKanaToZenKana.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "ZENKANATOHANKANA", (int)MenuZenKanaToHanKana.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "KATAKANATOHIRAKANA", (int)MenuKataKanaToHiraKana.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "HIRAKANATOKATAKANA", (int)MenuHiraKanaToKataKana.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "IMEREGWORD", (int)MenuImeRegWord.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RUNTHISSCRIPT", (int)MenuScriptRunThis.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "OPENSCRIPT", (int)MenuOpenScript.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "COMPILE", (int)MenuCompile.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "REGCOMPILED", (int)MenuRegCompiled.Shortcut);
				// These sixteen keys are numbered 0 to 15, the same range as the COMPILED slots
				// written above.
				IniFile.WriteInteger("SHORTCUT", "RUNCOMPILED0", (int)d0.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RUNCOMPILED1", (int)d1.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RUNCOMPILED2", (int)d2.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RUNCOMPILED3", (int)d3.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RUNCOMPILED4", (int)d4.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RUNCOMPILED5", (int)d5.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RUNCOMPILED6", (int)d6.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RUNCOMPILED7", (int)d7.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RUNCOMPILED8", (int)d8.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RUNCOMPILED9", (int)d9.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RUNCOMPILED10", (int)d10.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RUNCOMPILED11", (int)d11.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RUNCOMPILED12", (int)d12.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RUNCOMPILED13", (int)d13.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RUNCOMPILED14", (int)d14.Shortcut);
				IniFile.WriteInteger("SHORTCUT", "RUNCOMPILED15", (int)d15.Shortcut);

				// Highlight colors and styles come from static TNotepadFonts members. FONTSTYLE
				// reuses the HIGHLIGHT key names, with each style enum stored as an int.
				IniFile.WriteInteger("HIGHLIGHT", "SEARCH", TNotepadFonts.ColorHighlight.ToArgb());
				IniFile.WriteInteger("HIGHLIGHT", "SYMBOL", TNotepadFonts.ColorSymbol.ToArgb());
				IniFile.WriteInteger("HIGHLIGHT", "STRING", TNotepadFonts.ColorString.ToArgb());
				IniFile.WriteInteger("HIGHLIGHT", "INTEGER", TNotepadFonts.ColorInteger.ToArgb());
				IniFile.WriteInteger("HIGHLIGHT", "COMMENT", TNotepadFonts.ColorComment.ToArgb());
				IniFile.WriteInteger("HIGHLIGHT", "RESERVE", TNotepadFonts.ColorReserve.ToArgb());
				IniFile.WriteInteger("HIGHLIGHT", "ANK", TNotepadFonts.ColorAnk.ToArgb());
				IniFile.WriteInteger("HIGHLIGHT", "DBSYMBOL", TNotepadFonts.ColorDBSymbol.ToArgb());
				IniFile.WriteInteger("HIGHLIGHT", "DBINT", TNotepadFonts.ColorDBInt.ToArgb());
				IniFile.WriteInteger("HIGHLIGHT", "DBALPH", TNotepadFonts.ColorDBAlph.ToArgb());
				IniFile.WriteInteger("HIGHLIGHT", "DBHIRA", TNotepadFonts.ColorDBHira.ToArgb());
				IniFile.WriteInteger("HIGHLIGHT", "DBKANA", TNotepadFonts.ColorDBKana.ToArgb());
				IniFile.WriteInteger("HIGHLIGHT", "DBKANJI", TNotepadFonts.ColorDBKanji.ToArgb());
				IniFile.WriteInteger("HIGHLIGHT", "SBKANA", TNotepadFonts.ColorSBKana.ToArgb());
				IniFile.WriteInteger("HIGHLIGHT", "LINK", TNotepadFonts.ColorLink.ToArgb());
				IniFile.WriteInteger("HIGHLIGHT", "HTMLTAG", TNotepadFonts.ColorHtmlTag.ToArgb());

				IniFile.WriteInteger("FONTSTYLE", "SEARCH", (int)TNotepadFonts.StyleHighlight);
				IniFile.WriteInteger("FONTSTYLE", "SYMBOL", (int)TNotepadFonts.StyleSymbol);
				IniFile.WriteInteger("FONTSTYLE", "STRING", (int)TNotepadFonts.StyleString);
				IniFile.WriteInteger("FONTSTYLE", "INTEGER", (int)TNotepadFonts.StyleInteger);
				IniFile.WriteInteger("FONTSTYLE", "COMMENT", (int)TNotepadFonts.StyleComment);
				IniFile.WriteInteger("FONTSTYLE", "RESERVE", (int)TNotepadFonts.StyleReserve);
				IniFile.WriteInteger("FONTSTYLE", "ANK", (int)TNotepadFonts.StyleAnk);
				IniFile.WriteInteger("FONTSTYLE", "DBSYMBOL", (int)TNotepadFonts.StyleDBSymbol);
				IniFile.WriteInteger("FONTSTYLE", "DBINT", (int)TNotepadFonts.StyleDBInt);
				IniFile.WriteInteger("FONTSTYLE", "DBALPH", (int)TNotepadFonts.StyleDBAlph);
				IniFile.WriteInteger("FONTSTYLE", "DBHIRA", (int)TNotepadFonts.StyleDBHira);
				IniFile.WriteInteger("FONTSTYLE", "DBKANA", (int)TNotepadFonts.StyleDBKana);
				IniFile.WriteInteger("FONTSTYLE", "DBKANJI", (int)TNotepadFonts.StyleDBKanji);
				IniFile.WriteInteger("FONTSTYLE", "SBKANA", (int)TNotepadFonts.StyleSBKana);
				IniFile.WriteInteger("FONTSTYLE", "LINK", (int)TNotepadFonts.StyleLink);
				IniFile.WriteInteger("FONTSTYLE", "HTMLTAG", (int)TNotepadFonts.StyleHtmlTag);

				// Per-mode extension lists and the print font, margin and mode are saved alongside
				// the editor settings.
				IniFile.WriteStringUTF7("MODEHTML", "EXT", TNotePad.ModeHtml.FileExts);
				IniFile.WriteStringUTF7("MODECSHARP", "EXT", TNotePad.ModeCSharp.FileExts);
				IniFile.WriteStringUTF7("MODEDELPHI", "EXT", TNotePad.ModeDelphi.FileExts);
				IniFile.WriteStringUTF7("MODEJSCRIPT", "EXT", TNotePad.ModeJScript.FileExts);
				IniFile.WriteStringUTF7("PRINT", "FONTNAME", TNotePadPrint.Font.Name);
				IniFile.WriteFloat("PRINT", "FONTSIZE", TNotePadPrint.Font.Size);
				IniFile.WriteInteger("PRINT", "LINEMARGIN", TNotePadPrint.LineMargin);
				IniFile.WriteInteger("PRINT", "PRINTMODE", TNotePadPrint.PrintMode);

				IniFile.UpdateFile();
			}
			finally
			{
				IniFile.Dispose();
			}
		}

		// ======================================================================

		// アプリケーション初期設定ファイルから表示領域を取得
		void RectReadINI()
		{
			// The handlers are detached while the bounds are set from tempMainRect, so these
			// assignments never reach TPrinelorTabForm_SizeChanged or TPrinelorTabForm_LocationChanged.
			// They must be reattached afterwards, or later user moves and resizes go unhandled.
			base.SizeChanged -= new System.EventHandler(this.TPrinelorTabForm_SizeChanged);
			base.LocationChanged -= new System.EventHandler(this.TPrinelorTabForm_LocationChanged);

			// No ini access happens here. The bounds come entirely from tempMainRect, so it must
			// be filled before this method is called.
			base.Location = new System.Drawing.Point(tempMainRect.X, tempMainRect.Y);
			base.Width = tempMainRect.Width;
			base.Height = tempMainRect.Height;

			base.SizeChanged += new System.EventHandler(this.TPrinelorTabForm_SizeChanged);
			base.LocationChanged += new System.EventHandler(this.TPrinelorTabForm_LocationChanged);
		}

		// アプリケーション初期設定ファイルに表示領域を保存
		void RectWriteINI()
		{
			// Writes only the RECT section from MainRect, separately from AppWriteINI, so the
			// bounds can be saved without rewriting every other option.
			string inifile = Path.ChangeExtension(Application.ExecutablePath, ".ini");
			var IniFile = new TMemIniFile(inifile);
			try
			{
				IniFile.WriteInteger("RECT", "X", MainRect.X);
				IniFile.WriteInteger("RECT", "Y", MainRect.Y);
				IniFile.WriteInteger("RECT", "W", MainRect.Width);
				IniFile.WriteInteger("RECT", "H", MainRect.Height);
				IniFile.UpdateFile();
			}
			finally
			{
				IniFile.Dispose();
			}
		}

		// ======================================================================
		// 履歴情報の読み込み
		void HistReadINI()
		{
			// Rebuilds the three history lists from keys FILE1..FILE16, FOLDER1..FOLDER16 and
			// MACRO1..MACRO16; these are 1-based, unlike the 0-based SCRIPT and SEARCH keys. Empty
			// values and paths that no longer exist are dropped, so the later entries move up. For
			// example, if FILE1 is missing and FILE2 exists, HistFiles[0] becomes FILE2.
			int i;
			string S;

			string inifile = Path.ChangeExtension(Application.ExecutablePath, ".ini");
			var IniFile = new TMemIniFile(inifile);
			try
			{
				// Clearing first makes this a full reload, so nothing held in memory survives that
				// is not also in the file.
				HistFiles.Clear();
				for (i = 1; i <= 16; i++)
				{
					S = IniFile.ReadStringUTF7("HIST", "FILE" + i, "");
					if (S.Length > 0) if (File.Exists(S)) HistFiles.Add(S);
				}

				HistFolders.Clear();
				for (i = 1; i <= 16; i++)
				{
					S = IniFile.ReadStringUTF7("HIST", "FOLDER" + i, "");
					if (S.Length > 0) if (Directory.Exists(S)) HistFolders.Add(S);
				}

				HistMacros.Clear();
				for (i = 1; i <= 16; i++)
				{
					S = IniFile.ReadStringUTF7("HIST", "MACRO" + i, "");
					if (S.Length > 0) if (File.Exists(S)) HistMacros.Add(S);
				}
			}
			finally
			{
				IniFile.Dispose();
			}
		}

		// Historyの書き込み
		void HistWriteINI()
		{
			// Writes exactly sixteen keys per list. Slots beyond Count are written as empty, which
			// overwrites stale entries from an earlier, longer list. Items past the sixteenth are
			// not written at all. For example, with three files, FILE1..FILE3 get items 0..2 and
			// FILE4..FILE16 get "".
			int i;
			string inifile = Path.ChangeExtension(Application.ExecutablePath, ".ini");
			var IniFile = new TMemIniFile(inifile);
			try
			{
				for (i = 1; i <= 16; i++)
				{
					// Key number i maps to list index i-1, so Count >= i means the slot has an
					// entry.
					if (HistFiles.Count >= i)
					{
						IniFile.WriteStringUTF7("HIST", "FILE" + i, HistFiles[i - 1]);
					}
					else
					{
						IniFile.WriteStringUTF7("HIST", "FILE" + i, "");
					}
				}

				for (i = 1; i <= 16; i++)
				{
					if (HistFolders.Count >= i)
					{
						IniFile.WriteStringUTF7("HIST", "FOLDER" + i, HistFolders[i - 1]);
					}
					else
					{
						IniFile.WriteStringUTF7("HIST", "FOLDER" + i, "");
					}
				}

				for (i = 1; i <= 16; i++)
				{
					if (HistMacros.Count >= i)
					{
						IniFile.WriteStringUTF7("HIST", "MACRO" + i, HistMacros[i - 1]);
					}
					else
					{
						IniFile.WriteStringUTF7("HIST", "MACRO" + i, "");
					}
				}
				IniFile.UpdateFile();
			}
			finally
			{
				IniFile.Dispose();
			}
		}

		// 検索情報を保存
		void SearchWriteINI()
		{
			// Builds up to ten find entries with the current find string first, followed by
			// earlier entries in order and without repeats. Trace: with FindStrings ["a","b","a"]
			// and current "b", "a" is added, "b" is skipped, and the second "a" replaces the
			// first, giving ["a"]. Inserting "b" gives ["b","a"], which is written as FIND0="b"
			// and FIND1="a", with the rest empty.
			TStringList FindSL = null, ReplaceSL = null;
			int i, j;
			string S;
			string inifile = Path.ChangeExtension(Application.ExecutablePath, ".ini");
			var IniFile = new TMemIniFile(inifile);
			try
			{
				// 検索文字リスト

				FindSL = new TStringList();

				// Duplicates are removed before each add, so a repeated string keeps only its
				// latest position. Entries equal to the current TNotePadSearch.FindString are
				// skipped, because that string is put at the front below.
				for (i = 0; i < 10; i++)
				{
					// FindStrings must hold ten non-null strings, and TNotePadSearch.FindString
					// must be non-null, because Length and Equals are called on them.
					if (FindStrings[i].Length > 0 && !FindStrings[i].Equals(TNotePadSearch.FindString))
					{
						for (j = 0; j < FindSL.Count; )
						{
							// j is advanced only when nothing is deleted, because Delete shifts
							// the next item into position j.
							if (FindSL[j].Equals(FindStrings[i]) || FindSL[j].Equals(TNotePadSearch.FindString)) FindSL.Delete(j);
							else j++;
						}
						FindSL.Add(FindStrings[i]);
					}
				}

				if (TNotePadSearch.FindString.Length > 0)
				{
					FindSL.Insert(0, TNotePadSearch.FindString);
				}

				// The list can reach eleven items (the current string plus ten old ones); only the
				// first ten are written, so the oldest is dropped.
				for (i = 0; i < 10; i++)
				{
					if (i < FindSL.Count)
					{
						S = FindSL[i];
					}
					else
					{
						S = "";
					}
					IniFile.WriteStringUTF7("SEARCH", "FIND" + i, S);
				}

				// 交換文字リスト

				ReplaceSL = new TStringList();

				// Same merge as the find list: duplicates keep their latest position, and the
				// current replace string is skipped here and inserted first.
				for (i = 0; i < 10; i++)
				{
					// ReplaceStrings and TNotePadSearch.ReplaceString carry the same non-null
					// requirement as the find pair.
					if (ReplaceStrings[i].Length > 0 && !ReplaceStrings[i].Equals(TNotePadSearch.ReplaceString))
					{
						for (j = 0; j < ReplaceSL.Count; )
						{
							if (ReplaceSL[j].Equals(ReplaceStrings[i]) || ReplaceSL[j].Equals(TNotePadSearch.ReplaceString)) ReplaceSL.Delete(j);
							else j++;
						}
						ReplaceSL.Add(ReplaceStrings[i]);
					}
				}

				if (TNotePadSearch.ReplaceString.Length > 0)
				{
					ReplaceSL.Insert(0, TNotePadSearch.ReplaceString);
				}

				for (i = 0; i < 10; i++)
				{
					if (i < ReplaceSL.Count)
					{
						S = ReplaceSL[i];
					}
					else
					{
						S = "";
					}
					IniFile.WriteStringUTF7("SEARCH", "REPLACE" + i, S);
				}

				// Only the case and regex options are written here; soDown and soConfirm are not
				// stored by this method.
				IniFile.WriteBool("SEARCH", "CASE", TNotePadSearch.soIgCase);
				IniFile.WriteBool("SEARCH", "REGEX", TNotePadSearch.soRegEx);

				IniFile.UpdateFile();
			}
			finally
			{
				IniFile.Dispose();
			}
		}

		/// <summary>
		/// Loads FIND0..FIND9 and REPLACE0..REPLACE9 into FindStrings and ReplaceStrings, dropping
		/// empties and keeping a repeated value only at its last position. The arrays are refilled
		/// from the front and padded with "". For example, FIND0="x", FIND1="", FIND2="x" and
		/// FIND3="y" give ["x","y","",...]. TNotePadSearch.FindString and ReplaceString themselves
		/// are not set here.
		/// </summary>
		void SearchReadINI()
		{
			TStringList FindSL = null, ReplaceSL = null;
			int i, j;
			string S;
			string inifile = Path.ChangeExtension(Application.ExecutablePath, ".ini");
			var IniFile = new TMemIniFile(inifile);
			try
			{
				FindSL = new TStringList();
				// Both arrays must have room for ten entries, since every index 0..9 is assigned.
				for (i = 0; i < 10; i++)
				{
					S = IniFile.ReadStringUTF7("SEARCH", "FIND" + i, "");
					if (S.Length > 0)
					{
						for (j = 0; j < FindSL.Count; )
						{
							if (FindSL[j].Equals(S)) FindSL.Delete(j);
							else j++;
						}
						FindSL.Add(S);
					}
				}

				for (i = 0; i < 10; i++)
				{
					if (i < FindSL.Count)
					{
						FindStrings[i] = FindSL[i];
					}
					else
					{
						FindStrings[i] = "";
					}
				}

				ReplaceSL = new TStringList();
				for (i = 0; i < 10; i++)
				{
					S = IniFile.ReadStringUTF7("SEARCH", "REPLACE" + i, "");
					if (S.Length > 0)
					{
						for (j = 0; j < ReplaceSL.Count; )
						{
							if (ReplaceSL[j].Equals(S)) ReplaceSL.Delete(j);
							else j++;
						}
						ReplaceSL.Add(S);
					}
				}

				for (i = 0; i < 10; i++)
				{
					if (i < ReplaceSL.Count)
					{
						ReplaceStrings[i] = ReplaceSL[i];
					}
					else
					{
						ReplaceStrings[i] = "";
					}
				}

				// A missing key falls back to ignore-case on and regex off.
				TNotePadSearch.soIgCase = IniFile.ReadBool("SEARCH", "CASE", true);
				TNotePadSearch.soRegEx = IniFile.ReadBool("SEARCH", "REGEX", false);

			}
			finally
			{
				IniFile.Dispose();
			}
		}

		// すべてのタブページに対して 文法解析器を適用する
		void SetAllEditorMode()
		{
			// Applies the current mode settings to each tab. Tab index i-1 is used for i from 1 to
			// TabCount, and pages that are not TEditorTab are skipped by the null check.
			TEditorTab P;
			int i, J = Panel1.PageControl.TabCount;
			for (i = 1; i <= J; i++)
			{
				P = Panel1.PageControl.TabPages[i - 1] as TEditorTab;
				if (P != null)
				{
					Prinelor.SetTabMode(P.Editor);
				}
			}

			// Only the selected editor gets Update after the loop. The other tabs have their mode
			// set but are not updated here.
			P = Panel1.PageControl.SelectedTab as TEditorTab;
			if (P != null)
			{
				P.Editor.Update();
			}
		}

		// チェックマーク切り替え
		void UpdateWrapChecked()
		{
			// The toolbar buttons and menu items are both set from Prinelor.WordWrap, so exactly one
			// wrap option shows as selected in each place.
			toolBarWrapNone.Pushed = (Prinelor.WordWrap == TWordWrap.None);
			toolBarWrapCount.Pushed = (Prinelor.WordWrap == TWordWrap.Count);
			toolBarWrapRight.Pushed = (Prinelor.WordWrap == TWordWrap.Right);

			MenuWrapNone.Checked = (Prinelor.WordWrap == TWordWrap.None);
			MenuWrapCount.Checked = (Prinelor.WordWrap == TWordWrap.Count);
			MenuWrapRight.Checked = (Prinelor.WordWrap == TWordWrap.Right);
		}

		// 検索ウインドウを表示する
		// 戻り値　ダイアログの結果
		DialogResult FindDlgExecute()
		{
			// Reloads the search section first, so the dialog shows the lists saved by earlier
			// Find or Replace dialogs. On OK, the chosen string and options go into TNotePadSearch
			// and the history is saved. Any other result leaves TNotePadSearch and the file
			// unchanged. The form is disposed in finally, even if ShowDialog throws.
			EditorDialogs.SearchForm FindForm = new EditorDialogs.SearchForm();
			try
			{
				SearchReadINI();

				FindForm.FindString = TNotePadSearch.FindString;
				FindForm.FindStrings = FindStrings;
				FindForm.OptionDown = TNotePadSearch.soDown;
				FindForm.OptionIgCase = TNotePadSearch.soIgCase;
				FindForm.OptionRegEx = TNotePadSearch.soRegEx;
				var res = FindForm.ShowDialog();
				if (res == DialogResult.OK)
				{
					TNotePadSearch.FindString = FindForm.FindString;
					TNotePadSearch.soDown = FindForm.OptionDown;
					TNotePadSearch.soIgCase = FindForm.OptionIgCase;
					TNotePadSearch.soRegEx = FindForm.OptionRegEx;

					SearchWriteINI();
				}
				return res;
			}
			finally
			{
				FindForm.Dispose();
			}
		}

		// 交換ウインドウを表示する
		// 戻り値　ダイアログの結果
		DialogResult ReplaceDlgExecute()
		{
			// Works like FindDlgExecute, except that both OK and Yes count as acceptance and store
			// the values. The caller receives the result and can tell the two cases apart.
			// soConfirm is taken from the dialog, but SearchWriteINI does not save it to the file.
			EditorDialogs.ReplaceForm ReplaceForm = new EditorDialogs.ReplaceForm();
			try
			{
				SearchReadINI();

				ReplaceForm.FindString = TNotePadSearch.FindString;
				ReplaceForm.FindStrings = FindStrings;
				ReplaceForm.ReplaceString = TNotePadSearch.ReplaceString;
				ReplaceForm.ReplaceStrings = ReplaceStrings;
				ReplaceForm.OptionDown = TNotePadSearch.soDown;
				ReplaceForm.OptionIgCase = TNotePadSearch.soIgCase;
				ReplaceForm.OptionRegEx = TNotePadSearch.soRegEx;
				ReplaceForm.OptionConfirm = TNotePadSearch.soConfirm;
				var res = ReplaceForm.ShowDialog();
				if (res == DialogResult.OK || res == DialogResult.Yes)
				{
					TNotePadSearch.FindString = ReplaceForm.FindString;
					TNotePadSearch.ReplaceString = ReplaceForm.ReplaceString;
					TNotePadSearch.soDown = ReplaceForm.OptionDown;
					TNotePadSearch.soIgCase = ReplaceForm.OptionIgCase;
					TNotePadSearch.soRegEx = ReplaceForm.OptionRegEx;
					TNotePadSearch.soConfirm = ReplaceForm.OptionConfirm;

					SearchWriteINI();
				}
				return res;
			}
			finally
			{
				ReplaceForm.Dispose();
			}
		}

		// ======================================================================
		// 引数の処理
		void ProcCommandLine()
		{
			// args[0] is the program path, so scanning starts at 1, and every argument that names
			// an existing file opens in its own tab.
			int i = 1;
			string MyPath = "";
			string[] args = Environment.GetCommandLineArgs();
			bool result = false;
			while (args.Length > i)
			{
				if (i > 1)
				{
					MyPath += " ";
				}
				// MyPath joins all arguments with spaces, so a path with spaces that arrived split
				// into several arguments can still be opened. For example, args "C:\My" and
				// "Notes.txt" give "C:\My Notes.txt".
				MyPath += args[i];

				if (File.Exists(args[i]))
				{
					AcceptFile(Path.GetFullPath(args[i]), TFileCode.fcNONE);
					result = true;
				}

				i++;
			}

			// The joined path is tried only when no single argument was an existing file, so it
			// never opens a second tab next to per-argument opens.
			if (!result && File.Exists(MyPath))
			{
				AcceptFile(Path.GetFullPath(MyPath), TFileCode.fcNONE);
				result = true;
			}

			// When nothing was opened, the New menu item's click handler runs, so startup still
			// produces a document tab.
			if (!result)
			{
				MenuNew.PerformClick();
			}
		}

		// ======================================================================
		string GetOpenDlgFileName()
		{
			// 現在アクティブなタブページ
			if (Panel1.PageControl.SelectedTab is TEditorTab)
			{
				// The active editor's path takes priority; DocPath must be non-null for the Length
				// check.
				var Filename = (Panel1.PageControl.SelectedTab as TEditorTab).DocPath;
				if (Filename.Length > 0)
				{
					return Filename;
				}
			}

			// The fallback is the most recent history file. HistReadINI already filters out
			// missing files, and the check at 646 confirms the file still exists at the moment it
			// is used.
			HistReadINI();
			if (HistFiles.Count > 0)
			{
				var Filename = HistFiles[0];

				// 最近使われたファイル履歴
				if (File.Exists(Filename))
				{
					return Filename;
				}
			}

			return "";
		}

		// ウィンドウが最小化されているなら、元に戻す
		public void Restore()
		{
			if (WindowState == FormWindowState.Minimized)
			{
				WindowState = FormWindowState.Normal;
			}
		}

		// パスをヒストリーに追加する
		// 引数　 PathName ファイル名
		public void AddFileHist(string PathName)
		{
			// refresh
			HistReadINI();

			// 同一の物を削除
			int i = 0;
			// Rereads history first, then removes every entry equal to PathName (an ordinal,
			// case-sensitive comparison) and puts it at the front. For example, [B, A, C] plus A
			// gives [A, B, C]. HistWriteINI keeps only the first sixteen, so the oldest entry
			// falls off.
			while (i < HistFiles.Count)
			{
				if (HistFiles[i].Equals(PathName))
				{
					HistFiles.Delete(i);
				}
				else
				{
					i++;
				}
			}

			// 先頭に追加
			HistFiles.Insert(0, PathName);

			HistWriteINI();

			// The file's folder is then pushed into the folder history, which rereads and rewrites
			// the ini a second time.
			AddDirHist(Path.GetDirectoryName(PathName));
		}

		// パスをヒストリーに追加する
		// 引数　 PathName フォルダ名
		public void AddDirHist(string PathName)
		{
			// refresh
			HistReadINI();

			// 同一の物を削除
			int i = 0;
			// Same reread, remove, insert-first and write sequence as for files, applied to the
			// folder list.
			while (i < HistFolders.Count)
			{
				if (HistFolders[i].Equals(PathName))
				{
					HistFolders.Delete(i);
				}
				else
				{
					i++;
				}
			}

			// 先頭に追加
			HistFolders.Insert(0, PathName);

			HistWriteINI();
		}

		// パスをヒストリーに追加する
		// 引数　 PathName ファイル名
		public void AddMacroHist(string PathName)
		{
			// refresh
			HistReadINI();

			// 同一の物を削除
			int i = 0;
			// Macros follow the same sequence as files and also push their folder into the folder
			// history.
			while (i < HistMacros.Count)
			{
				if (HistMacros[i].Equals(PathName))
				{
					HistMacros.Delete(i);
				}
				else
				{
					i++;
				}
			}

			// 先頭に追加
			HistMacros.Insert(0, PathName);

			HistWriteINI();

			AddDirHist(Path.GetDirectoryName(PathName));
		}

		// StatusBar設定
		public void SetStatusBarCode(string Value)
		{
			StatusBarPanelCode.Text = Value;
		}

		// StatusBarヒント設定
		public void SetStatusBarHint(string Value)
		{
			StatusBarPanelHint.Text = Value;
		}

		// ======================================================================
		// 操作
		// ファイル受け取る(TabFormに対して使用）
		public void AcceptFile(string PathName, TFileCode code)
		{
			// An empty path is ignored. The existence check runs on the long-name form returned by
			// funcs.GetLongName, not on the path as given.
			if (PathName == "") return;

			// ロングファイル名
			string dst = funcs.GetLongName(PathName);
			if (!File.Exists(dst)) return;

			// ヒストリに追加
			AddFileHist(dst);
			// History receives the long name, while this call receives PathName as given.
			Win32API.SHAddToRecentDocs(3, PathName);

			// The tab is created last, after history has been updated, with code passed through to
			// select how the file is read.
			Panel1.PageControl.CreateChild(dst, code);
		}

		public void AcceptFolder(string PathName)
		{
			// A folder that does not exist is ignored without notice. Otherwise it is opened with
			// the shell "open" verb, and history is updated only after Process.Start returns, so
			// if the start throws, the history is unchanged.
			if (Directory.Exists(PathName))
			{
				ProcessStartInfo info = new ProcessStartInfo();
				info.FileName = PathName;
				info.Verb = "open";
				System.Diagnostics.Process.Start(info);

				AddDirHist(PathName);
			}
		}

		// ファイル受け取る(マクロ用にして）
		public void AcceptMacro(string PathName, TFileCode code)
		{
			// Unlike AcceptFile, this method checks existence on the path as given and converts it
			// to the long name afterwards. The macro history update also adds the folder before
			// TScriptEngine runs the code.
			if (!File.Exists(PathName)) return;

			// ロングファイル名
			string dst = funcs.GetLongName(PathName);

			// ヒストリに追加
			AddMacroHist(dst);

			// スクリプトエンジンに実行させる
			TScriptEngine.AcceptCode(dst, code);
		}

		public void AcceptCompiled(string PathName)
		{
			// No history is recorded for compiled scripts. The module name is the file name
			// without its extension; for example, "C:\s\tool.dll" gives "tool".
			if (!File.Exists(PathName)) return;

			string moduleName = Path.GetFileNameWithoutExtension(PathName);

			// スクリプトエンジンに実行させる
			TScriptEngine.AcceptAssembly(PathName, moduleName);
		}

	}
}
