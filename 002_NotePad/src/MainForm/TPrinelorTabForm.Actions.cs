/*
 * Handles the main window's menu, toolbar, drag-and-drop and lifecycle events, and sends most
 * editing commands to the editor of the selected tab through GetActiveEditor, which opens an empty
 * tab when the selected one is not an editor. The Action methods set a menu item and, where there
 * is one, its toolbar button together, so the two never disagree. Dropped files are only queued in
 * Prinelor.FAcceptedList; the Application.Idle handler wired up in Load opens them later. Dialog
 * results are copied into shared static state such as TNotePadPrint, Prinelor.Options and
 * TNotepadFonts, then saved through AppWriteINI, while grep history goes to an INI file named
 * after the executable. Clipboard text is kept in FClipArray, newest first, for the clipboard
 * history menu.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Security;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using DelphiClasses;

namespace MainForm
{
	internal partial class TPrinelorTabForm : Form
	{
		/// <summary>
		/// Turns every command that needs a text editor on or off in one call, across the file,
		/// search, edit, tool, print and mode menus and their toolbar buttons, so a new editor-only
		/// command must be added here to follow the tab type.
		/// </summary>
		public void ActionWindowIsEditor(bool Value)
		{
			//ファイルメニュー
			MenuSave.Enabled = Value;
			toolBarSave.Enabled = Value;
			MenuSaveAs.Enabled = Value;
			MenuReload.Enabled = Value;
			toolBarReload.Enabled = Value;
			MenuParent.Enabled = Value;
			toolBarParent.Enabled = Value;
			MenuLineEnd.Enabled = Value;

			//検索メニュー
			MenuFind.Enabled = Value;
			toolBarFind.Enabled = Value;
			MenuFindPrev.Enabled = Value;
			toolBarFindPrev.Enabled = Value;
			MenuFindNext.Enabled = Value;
			toolBarFindNext.Enabled = Value;
			MenuReplace.Enabled = Value;
			toolBarReplace.Enabled = Value;

			//編集メニュー
			MenuGoLine.Enabled = Value;

			//ツールメニュー
			MenuClipHist.Enabled = Value;
			MenuWrapToReturn.Enabled = Value;
			MenuAlphabet.Enabled = Value;
			MenuKana.Enabled = Value;
			MenuCompile.Enabled = Value;
			MenuScriptRunThis.Enabled = Value;
			MenuBoxMode.Enabled = Value;

			//印刷系メニュー
			menuPrint.Enabled = Value;
			menuPrintPreview.Enabled = Value;

			//モードメニュー
			menuModeParent.Enabled = Value;
		}

		/// <summary>
		/// Undo, redo, cut and copy each keep a menu item and a toolbar button in the same enabled
		/// state.
		/// </summary>
		public void ActionUndoEnabled(bool Value)
		{
			MenuUndo.Enabled = Value;
			toolBarUndo.Enabled = Value;
		}

		public void ActionRedoEnabled(bool Value)
		{
			MenuRedo.Enabled = Value;
			toolBarRedo.Enabled = Value;

		}
		public void ActionCutEnabled(bool Value)
		{
			MenuCut.Enabled = Value;
			toolBarCut.Enabled = Value;
		}

		public void ActionCopyEnabled(bool Value)
		{
			MenuCopy.Enabled = Value;
			toolBarCopy.Enabled = Value;
		}

		/// <summary>
		/// Box paste shares the plain paste state, so both are only available when clipboard text
		/// can be pasted.
		/// </summary>
		public void ActionPasteEnabled(bool Value)
		{
			MenuPaste.Enabled = Value;
			toolBarPaste.Enabled = Value;
			MenuPasteBox.Enabled = Value;
		}

		public void ActionDeleteEnabled(bool Value)
		{
			MenuDelete.Enabled = Value;
		}

		public void ActionSelAllEnabled(bool Value)
		{
			MenuSelAll.Enabled = Value;
		}

		public void ActionImeRegWordEnable(bool Value)
		{
			MenuImeRegWord.Enabled = Value;
		}

		public void ActionBoxModeChecked(bool Value)
		{
			MenuBoxMode.Checked = Value;
		}

		public void ActionClearHighlightEnable(bool Value)
		{
			menuClearHighlight.Enabled = Value;
		}

		/// <summary>
		/// The search runs only when the find dialog closes with OK; Update then redraws the editor
		/// so the match shows at once.
		/// </summary>
		public void ActionFind(NotePad.TNotePad Editor)
		{
			if (FindDlgExecute() == DialogResult.OK)
			{
				NotePad.TNotePadSearch.Search(Editor);
				Editor.Update();
			}
		}

		public void ActionFindPrev(NotePad.TNotePad Editor)
		{
			// The direction flag is static in TNotePadSearch, so it stays in effect for later
			// searches until find next sets it back.
			NotePad.TNotePadSearch.soDown = false;
			// With no search text yet, the find dialog opens instead, so the first find previous
			// acts like find.
			if (NotePad.TNotePadSearch.FindString.Length > 0)
			{
				NotePad.TNotePadSearch.Search(Editor);
				Editor.Update();
			}
			else
			{
				ActionFind(Editor);
			}
		}

		public void ActionFindNext(NotePad.TNotePad Editor)
		{
			// Same as ActionFindPrev but searching downward.
			NotePad.TNotePadSearch.soDown = true;
			if (NotePad.TNotePadSearch.FindString.Length > 0)
			{
				NotePad.TNotePadSearch.Search(Editor);
				Editor.Update();
			}
			else
			{
				ActionFind(Editor);
			}
		}

		public void ActionReplace(NotePad.TNotePad Editor)
		{
			// OK and Yes differ only in the second argument passed to Replace (false and true);
			// any other dialog result leaves the text unchanged.
			switch (ReplaceDlgExecute())
			{
				case DialogResult.OK:
					NotePad.TNotePadSearch.Replace(Editor, false, "ぎょえ");
					break;
				case DialogResult.Yes:
					NotePad.TNotePadSearch.Replace(Editor, true, "ぎょえ");
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Returns the editor of the selected tab; when the selected tab is not a TEditorTab (for
		/// example a grep tab, or no tab at all) a new empty tab is created, so callers always get
		/// an editor and never need a null check.
		/// </summary>
		public NotePad.TNotePad GetActiveEditor()
		{
			TEditorTab tab;
			tab = Panel1.PageControl.SelectedTab as TEditorTab;
			if (tab == null)
			{
				tab = Panel1.PageControl.CreateChild("", EncodingOperation.TFileCode.fcNONE);
			}
			return tab.Editor;
		}

		public TabPage GetSelectedTab()
		{
			return Panel1.PageControl.SelectedTab;
		}

		public void GrepWriteINI()
		{
			int Count;
			// The INI file has the executable's path with the extension changed, e.g. a program at
			// C:\App\Prinelor.exe uses C:\App\Prinelor.ini.
			string ININame = Path.ChangeExtension(Application.ExecutablePath, ".ini");

			TMemIniFile INI = new TMemIniFile(ININame);
			try
			{
				// Ten history slots, keys FIND0 to FIND9, then DIR0 to DIR9 and FILTER0 to
				// FILTER9, all in the GREP section; the arrays must have at least ten entries.
				for (Count = 0; Count <= 9; Count++)
				{
					INI.WriteStringUTF7("GREP", "FIND" + Count.ToString(), FGrepStrings[Count]);
				}

				for (Count = 0; Count <= 9; Count++)
				{
					INI.WriteStringUTF7("GREP", "DIR" + Count.ToString(), FGrepDirs[Count]);
				}


				for (Count = 0; Count <= 9; Count++)
				{
					INI.WriteStringUTF7("GREP", "FILTER" + Count.ToString(), FGrepFilters[Count]);
				}

				INI.WriteBool("GREP", "CASE", FGrepMatchCase);
				INI.WriteBool("GREP", "REGEX", FGrepRegEx);
				INI.WriteBool("GREP", "SUBDIR", FGrepSubDir);

				// UpdateFile comes after all writes and before Dispose, which runs even when a
				// write throws.
				INI.UpdateFile();
			}
			finally
			{
				INI.Dispose();
			}
		}

		public void GrepReadINI()
		{
			int Count;
			string ININame = Path.ChangeExtension(Application.ExecutablePath, ".ini");
			TMemIniFile INI = new TMemIniFile(ININame);

			try
			{
				// Reads the same thirty keys written by GrepWriteINI; a missing key gives an empty
				// string and a missing flag gives false.
				for (Count = 0; Count <= 9; Count++)
				{
					FGrepStrings[Count] = INI.ReadStringUTF7("GREP", "FIND" + Count.ToString(), "");
					FGrepDirs[Count] = INI.ReadStringUTF7("GREP", "DIR" + Count.ToString(), "");
					FGrepFilters[Count] = INI.ReadStringUTF7("GREP", "FILTER" + Count.ToString(), "");
				}

				FGrepMatchCase = INI.ReadBool("GREP", "CASE", false);
				FGrepRegEx = INI.ReadBool("GREP", "REGEX", false);
				FGrepSubDir = INI.ReadBool("GREP", "SUBDIR", false);

			}
			finally
			{
				INI.Dispose();
			}
		}

		/// <summary>
		/// Runs on each clipboard change: it sets FCanPaste, updates the paste commands and records
		/// new text at the front of FClipArray.
		/// </summary>
		public void ClipChange()
		{
			IDataObject DataO;
			try
			{
				DataO = Clipboard.GetDataObject();

				FCanPaste = DataO.GetDataPresent(typeof(string));
				// Paste stays off while a non-editor tab is selected, even when the clipboard
				// holds text.
				ActionPasteEnabled((Panel1.PageControl.SelectedTab is TEditorTab) && FCanPaste);

				if (!FCanPaste)
				{
					// Non-text clipboard contents are not added to the history.
					return;
				}

				FClipArray.Insert(0, DataO.GetData(typeof(string)));
				// Keeps at most 16 entries, matching the sixteen clipboard menu slots: with 16
				// stored, inserting a 17th at index 0 pushes the oldest to index 16, which is then
				// removed.
				while (FClipArray.Count > 16)
				{
					FClipArray.RemoveAt(16);
				}
			}
			catch
			{
			}
		}

		public void ActionNew()
		{
			Panel1.PageControl.CreateChild("", EncodingOperation.TFileCode.fcNONE);
		}

		private void HighlightEnabledChanged(Object sender, EventArgs e)
		{
			ActionClearHighlightEnable(NotePad.TNotePadSearch.HighlightEnabled);
		}

		private void AppIdle(Object sender, EventArgs e)
		{
			// Opens queued files one by one, oldest first, and brings the window to the front
			// after each one.
			while (Prinelor.FAcceptedList.Count > 0)
			{
				try
				{
					AcceptFile(Prinelor.FAcceptedList[0], EncodingOperation.TFileCode.fcNONE);
					Win32API.SetForegroundWindow(Handle);
				}
				finally
				{
					// The entry is removed in finally, so a file that throws while opening is
					// dropped instead of being tried again on every idle pass.
					Prinelor.FAcceptedList.RemoveAt(0);
				}
			}
		}

		#region TPrinelorTabForm メッセージ ハンドラ
		public void TPrinelorTabForm_DragDrop(Object sender, DragEventArgs e)
		{
			// Dropped files are only added to the queue for AppIdle; dropped text instead goes
			// straight into a new empty tab.
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
			{
				string[] S = e.Data.GetData(DataFormats.FileDrop, false) as string[];
				int Count;
				for (Count = 0; Count < S.Length; Count++)
				{
					Prinelor.FAcceptedList.Add(S[Count]);
				}
			}
			else if (e.Data.GetDataPresent(typeof(string)))
			{
				Panel1.PageControl.CreateChild("", EncodingOperation.TFileCode.fcNONE).DocLoadString(e.Data.GetData(typeof(string)) as string);
			}
		}

		private void TPrinelorTabForm_SizeChanged(Object sender, EventArgs e)
		{
			SetMainRect();
		}

		private void TPrinelorTabForm_LocationChanged(Object sender, EventArgs e)
		{
			SetMainRect();
		}

		private void TPrinelorTabForm_DragEnter(Object sender, DragEventArgs e)
		{
			// The checks run Link, Move, Copy, each overriding the last, so Copy wins whenever the
			// source allows it, then Move, then Link; if none is allowed the effect is left
			// unchanged.
			if ((e.AllowedEffect & DragDropEffects.Link) == DragDropEffects.Link)
			{
				e.Effect = DragDropEffects.Link;
			}
			if (((e.AllowedEffect & DragDropEffects.Move)) == DragDropEffects.Move)
			{
				e.Effect = DragDropEffects.Move;
			}
			if (((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy))
			{
				e.Effect = DragDropEffects.Copy;
			}
		}

		private void TPrinelorTabForm_Closing(Object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The window closes only when every tab could be closed, and only then is the window
			// rectangle saved.
			e.Cancel = !Panel1.PageControl.AllClosed();
			if (!e.Cancel)
			{
				RectWriteINI();
			}
		}

		private void SystemEventsSessionEnding(Object sender, Microsoft.Win32.SessionEndingEventArgs e)
		{
			// Logoff or shutdown is held back the same way while any tab stays open.
			e.Cancel = !Panel1.PageControl.AllClosed();
		}

		private void TPrinelorTabForm_Load(Object sender, EventArgs e)
		{
			// The saved rectangle is restored before the command line is processed, and the idle
			// handler is attached last, so queued files open only once the form has finished
			// loading.
			RectReadINI();

			OpenDlg = new EncodingOperation.EncodingOpenSave();
			OpenMacroDlg = new EncodingOperation.EncodingOpenSave();
			// Pairs of label and pattern, separated by NUL characters and ended by two.
			OpenMacroDlg.Filter = "スクリプトファイル\0*.js\0すべてのファイル\0*.*\0\0";

			ProcCommandLine();

			GC.Collect();
			Prinelor.FInvisible.RegClipViewer();

			Microsoft.Win32.SystemEvents.SessionEnding += new Microsoft.Win32.SessionEndingEventHandler(SystemEventsSessionEnding);
			Application.Idle += new EventHandler(AppIdle);
		}

		void MenuNew_Click(Object sender, EventArgs e)
		{
			ActionNew();
		}

		void MenuOpen_Click(Object sender, EventArgs e)
		{
			string PathName = GetOpenDlgFileName();
			// An empty name from GetOpenDlgFileName leaves the dialog's previous path in place.
			if (PathName.Length > 0)
			{
				OpenDlg.PathName = PathName;
			}

			// The encoding chosen in the dialog is passed on with the path.
			if (OpenDlg.OpenExecute(Handle))
			{
				AcceptFile(OpenDlg.PathName, OpenDlg.CodePage);
			}
		}

		void MenuClose_Click(Object sender, EventArgs e)
		{
			if (Panel1.PageControl.TabCount > 0)
			{
				Panel1.PageControl.Closed(Panel1.PageControl.SelectedTab);
				// When the last tab has been closed, a new empty one is opened so the window
				// always has a tab.
				if (Panel1.PageControl.TabCount == 0)
				{
					ActionNew();
				}
			}
		}

		void MenuCloseAll_Click(Object sender, EventArgs e)
		{
			if (Panel1.PageControl.TabCount > 0)
			{
				// If tabs remain after AllClosed, no new tab is created.
				Panel1.PageControl.AllClosed();
				if (Panel1.PageControl.TabCount == 0)
				{
					ActionNew();
				}
			}
		}

		void MenuExit_Click(Object sender, EventArgs e)
		{
			Close();
		}

		void MenuReload_Click(Object sender, EventArgs e)
		{
			TEditorTab tab = Panel1.PageControl.SelectedTab as TEditorTab;
			if (tab != null)
			{
				tab.DocReload(EncodingOperation.TFileCode.fcNONE);
			}
		}

		void MenuParent_Click(Object sender, EventArgs e)
		{
			TEditorTab tab = Panel1.PageControl.SelectedTab as TEditorTab;
			if (tab != null)
			{
				tab.OpenDocFolder();
			}
		}

		void MenuSave_Click(Object sender, EventArgs e)
		{
			TEditorTab tab = Panel1.PageControl.SelectedTab as TEditorTab;
			if (tab != null)
			{
				tab.TabSaved();
			}
			// A full garbage collection follows whether or not a tab was saved.
			GC.Collect();
		}

		void MenuSaveAs_Click(Object sender, EventArgs e)
		{
			TEditorTab tab = Panel1.PageControl.SelectedTab as TEditorTab;
			if (tab != null)
			{
				tab.TabSavedAs();
			}
			GC.Collect();
		}

		void MenuFolder_Click(Object sender, EventArgs e)
		{
			if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
			{
				AcceptFolder(folderBrowserDialog1.SelectedPath);
			}
		}

		/// <summary>
		/// Shows one of the sixteen history items that lead parent per entry of list, with the
		/// entry as its caption; the rest are hidden.
		/// </summary>
		void ShowHistItems(MenuItem parent, TStringList list)
		{
			// The parent must hold at least 16 items. Each caption gets a hexadecimal access key,
			// so item 10 reads "&A name" and item 15 reads "&F name".
			for (int i = 0; i < 16; i++)
			{
				parent.MenuItems[i].Visible = i < list.Count;
				if (i < list.Count)
				{
					parent.MenuItems[i].Text = "&" + i.ToString("X") + " " + list[i];
				}
			}
		}

		void MenuOpenParent_Popup(Object sender, EventArgs e)
		{
			// The history is read from the INI again on each popup, so the menu reflects changes
			// made since it was last shown.
			HistReadINI();
			ShowHistItems(MenuOpenParent, HistFiles);
		}

		void MenuFolderParent_Popup(Object sender, EventArgs e)
		{
			HistReadINI();
			ShowHistItems(MenuFolderParent, HistFolders);
		}

		void MenuHistFile_Click(Object sender, EventArgs e)
		{
			// The clicked item's position selects the list entry, which works because
			// ShowHistItems fills items in list order starting at index 0.
			AcceptFile(HistFiles[((MenuItem)sender).Index], EncodingOperation.TFileCode.fcNONE);
		}

		void MenuHistFolder_Click(Object sender, EventArgs e)
		{
			AcceptFolder(HistFolders[((MenuItem)sender).Index]);
		}

		/// <summary>
		/// The whole text of the active editor becomes text, as one undoable edit.
		/// </summary>
		void ReplaceAllText(string text)
		{
			NotePad.TNotePad editor = GetActiveEditor();
			editor.SelectAll();
			editor.SelectedText = text;
		}

		void MenuCRLF_Click(Object sender, EventArgs e)
		{
			// Rebuilds the whole text with the chosen line ending and puts it back through
			// ReplaceAllText; CR and LF below work the same way.
			ReplaceAllText(GetActiveEditor().GetTextCRLF());
		}

		void MenuLF_Click(Object sender, EventArgs e)
		{
			ReplaceAllText(GetActiveEditor().GetTextLF());
		}

		void MenuCR_Click(Object sender, EventArgs e)
		{
			ReplaceAllText(GetActiveEditor().GetTextCR());
		}

		void menuPrint_Click(Object sender, EventArgs e)
		{
			NotePad.TNotePadPrint.Print(GetActiveEditor());
		}

		void menuPrintPreview_Click(Object sender, EventArgs e)
		{
			NotePad.TNotePadPrint.PrintPreview(GetActiveEditor());
		}

		void menuPrintPageSetup_Click(Object sender, EventArgs e)
		{
			EditorDialogs.PrintSettingForm form = new EditorDialogs.PrintSettingForm();
			try
			{
				form.PrinterSettings = NotePad.TNotePadPrint.PrinterSettings;
				form.PageSettings = NotePad.TNotePadPrint.PageSettings;
				form.FontName = NotePad.TNotePadPrint.Font.Name;
				form.FontSize = NotePad.TNotePadPrint.Font.Size;
				form.LineMargin = NotePad.TNotePadPrint.LineMargin;
				form.PrintMode = NotePad.TNotePadPrint.PrintMode;
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					NotePad.TNotePadPrint.PrinterSettings = form.PrinterSettings;
					NotePad.TNotePadPrint.PageSettings = form.PageSettings;
					NotePad.TNotePadPrint.Font = EditorDialogs.Classes.funcs.TryToGetFont(form.FontName, form.FontSize);
					NotePad.TNotePadPrint.LineMargin = form.LineMargin;
					NotePad.TNotePadPrint.PrintMode = form.PrintMode;
					AppWriteINI();
				}
			}
			finally
			{
				form.Dispose();
			}
		}

		void MenuUndo_Click(Object sender, EventArgs e)
		{
			GetActiveEditor().Undo();
		}

		void MenuRedo_Click(Object sender, EventArgs e)
		{
			GetActiveEditor().Redo();
		}

		void MenuCut_Click(Object sender, EventArgs e)
		{
			GetActiveEditor().Cut();
		}

		void MenuCopy_Click(Object sender, EventArgs e)
		{
			GetActiveEditor().Copy();
		}

		void MenuPaste_Click(Object sender, EventArgs e)
		{
			GetActiveEditor().Paste();
		}

		void MenuPasteBox_Click(Object sender, EventArgs e)
		{
			GetActiveEditor().PasteBox();
		}

		void MenuDelete_Click(Object sender, EventArgs e)
		{
			// Replacing the selection with an empty string deletes it.
			GetActiveEditor().SelectedText = "";
		}

		void MenuSelAll_Click(Object sender, EventArgs e)
		{
			GetActiveEditor().SelectAll();
		}

		void MenuBoxMode_Click(Object sender, EventArgs e)
		{
			NotePad.TNotePad editor = GetActiveEditor();
			// Flips box selection for the active editor only, then matches the menu check mark to
			// the new state.
			editor.BoxSelectMode = !editor.BoxSelectMode;
			ActionBoxModeChecked(editor.BoxSelectMode);
		}

		void MenuGoLine_Click(Object sender, EventArgs e)
		{
			EditorDialogs.InputForm form = new EditorDialogs.InputForm();
			try
			{
				form.Text = Prinelor.AppName;
				form.Message = "移動する行番号を入力してください。";
				int line;
				// The dialog takes a 1-based line number, and surrounding spaces are trimmed; text
				// that is not an integer does nothing.
				if (form.ShowDialog(this) == DialogResult.OK && int.TryParse(form.InputText.Trim(), out line))
				{
					// JumpToLine counts from 0, so an entry of 12 jumps to index 11.
					GetActiveEditor().JumpToLine(line - 1);
				}
			}
			finally
			{
				form.Dispose();
			}
		}

		void MenuImeRegWord_Click(Object sender, EventArgs e)
		{
			GetActiveEditor().ImeRegWord();
		}

		void MenuClipHist_Popup(Object sender, EventArgs e)
		{
			// Every clipboard menu item beyond the number of stored entries is hidden.
			for (int i = 0; i < MenuClipHist.MenuItems.Count; i++)
			{
				MenuClipHist.MenuItems[i].Visible = i < FClipArray.Count;
				if (i < FClipArray.Count)
				{
					// One line of the text stands for it.
					string text = ((string)FClipArray[i]).Replace("\r\n", "\n").Replace('\r', '\n');
					int lf = text.IndexOf('\n');
					MenuClipHist.MenuItems[i].Text = "&" + i.ToString("X") + " " + (lf < 0 ? text : text.Substring(0, lf) + "...");
				}
			}
		}

		void MenuClipItem_Click(Object sender, EventArgs e)
		{
			// The item's index matches its position in FClipArray, as set when the menu popped up.
			GetActiveEditor().SelectedText = (string)FClipArray[((MenuItem)sender).Index];
		}

		void MenuFind_Click(Object sender, EventArgs e)
		{
			ActionFind(GetActiveEditor());
		}

		void MenuFindPrev_Click(Object sender, EventArgs e)
		{
			ActionFindPrev(GetActiveEditor());
		}

		void MenuFindNext_Click(Object sender, EventArgs e)
		{
			ActionFindNext(GetActiveEditor());
		}

		void MenuReplace_Click(Object sender, EventArgs e)
		{
			ActionReplace(GetActiveEditor());
		}

		void menuClearHighlight_Click(Object sender, EventArgs e)
		{
			// The flag alone changes nothing visible; InvalidateEditor makes the editors repaint
			// without highlights.
			NotePad.TNotePadSearch.ClearHighlight = true;
			Prinelor.InvalidateEditor();
		}

		void MenuGrep_Click(Object sender, EventArgs e)
		{
			Panel1.PageControl.CreateGrep();
		}

		void MenuShowControl_Popup(Object sender, EventArgs e)
		{
			MenuShowToolBar.Checked = toolBar1.Visible;
			MenuShowStatusBar.Checked = statusBar1.Visible;
		}

		void MenuShowToolBar_Click(Object sender, EventArgs e)
		{
			toolBar1.Visible = !toolBar1.Visible;
			MenuShowToolBar.Checked = toolBar1.Visible;
			AppWriteINI();
		}

		void MenuShowStatusBar_Click(Object sender, EventArgs e)
		{
			statusBar1.Visible = !statusBar1.Visible;
			MenuShowStatusBar.Checked = statusBar1.Visible;
			AppWriteINI();
		}

		void SetWordWrap(NotePad.TWordWrap wrap)
		{
			// The wrap mode is global: it is stored, the menu checks are updated, every open
			// editor gets the new mode, and the setting is saved.
			Prinelor.WordWrap = wrap;
			UpdateWrapChecked();
			SetAllEditorMode();
			AppWriteINI();
		}

		void MenuWrapNone_Click(Object sender, EventArgs e)
		{
			SetWordWrap(NotePad.TWordWrap.None);
		}

		void MenuWrapCount_Click(Object sender, EventArgs e)
		{
			SetWordWrap(NotePad.TWordWrap.Count);
		}

		void MenuWrapRight_Click(Object sender, EventArgs e)
		{
			SetWordWrap(NotePad.TWordWrap.Right);
		}

		void menuModeParent_Popup(Object sender, EventArgs e)
		{
			// Modes are compared by reference with the shared static mode objects, so at most one
			// item is checked.
			NotePad.Classes.Parser.TNotePadMode mode = GetActiveEditor().CurrentMode;
			menuModeDefault.Checked = mode == NotePad.TNotePad.ModeDefault;
			menuModeHtml.Checked = mode == NotePad.TNotePad.ModeHtml;
			menuModeCSharp.Checked = mode == NotePad.TNotePad.ModeCSharp;
			menuModeDelphi.Checked = mode == NotePad.TNotePad.ModeDelphi;
			menuModeJScript.Checked = mode == NotePad.TNotePad.ModeJScript;
		}

		void menuModeDefault_Click(Object sender, EventArgs e)
		{
			GetActiveEditor().CurrentMode = NotePad.TNotePad.ModeDefault;
		}

		void menuModeHtml_Click(Object sender, EventArgs e)
		{
			GetActiveEditor().CurrentMode = NotePad.TNotePad.ModeHtml;
		}

		void menuModeCSharp_Click(Object sender, EventArgs e)
		{
			GetActiveEditor().CurrentMode = NotePad.TNotePad.ModeCSharp;
		}

		void menuModeDelphi_Click(Object sender, EventArgs e)
		{
			GetActiveEditor().CurrentMode = NotePad.TNotePad.ModeDelphi;
		}

		void menuModeJScript_Click(Object sender, EventArgs e)
		{
			GetActiveEditor().CurrentMode = NotePad.TNotePad.ModeJScript;
		}

		void MenuWrapToReturn_Click(Object sender, EventArgs e)
		{
			// Replaces the whole text with the result of GetReturnedString.
			ReplaceAllText(GetActiveEditor().GetReturnedString());
		}

		/// <summary>
		/// Replaces the selection with itself where each run of the characters that inRun accepts
		/// is converted by StrConv; the other characters stay as they are.
		/// </summary>
		void ConvertSelection(Predicate<char> inRun, Microsoft.VisualBasic.VbStrConv conversion)
		{
			NotePad.TNotePad editor = GetActiveEditor();
			string text = editor.SelectedText;
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			int i = 0;
			// Splits the selection into maximal runs where inRun gives the same answer and
			// converts only runs where it is true. With a predicate that accepts letters, "ab12cd"
			// becomes the runs "ab", "12" and "cd", and only the first and last are converted.
			while (i < text.Length)
			{
				int start = i;
				bool run = inRun(text[i]);
				while (i < text.Length && inRun(text[i]) == run)
				{
					i++;
				}
				string part = text.Substring(start, i - start);
				// 0x411 is passed as the StrConv locale argument.
				result.Append(run ? Microsoft.VisualBasic.Strings.StrConv(part, conversion, 0x411) : part);
			}
			editor.SelectedText = result.ToString();
		}

		void MenuToUpper_Click(Object sender, EventArgs e)
		{
			// A predicate that accepts every character makes the whole selection one run,
			// converted in a single call.
			ConvertSelection(delegate(char c) { return true; }, Microsoft.VisualBasic.VbStrConv.Uppercase);
		}

		void MenuToLower_Click(Object sender, EventArgs e)
		{
			ConvertSelection(delegate(char c) { return true; }, Microsoft.VisualBasic.VbStrConv.Lowercase);
		}

		void MenuHanKanaToZenKana_Click(Object sender, EventArgs e)
		{
			// Only characters inside the range given in each predicate are converted; all others
			// are copied unchanged.
			ConvertSelection(delegate(char c) { return c >= '\uFF66' && c <= '\uFF9F'; }, Microsoft.VisualBasic.VbStrConv.Wide);
		}

		void MenuZenKanaToHanKana_Click(Object sender, EventArgs e)
		{
			ConvertSelection(delegate(char c) { return c >= '\u30A1' && c <= '\u30FC'; }, Microsoft.VisualBasic.VbStrConv.Narrow);
		}

		void MenuKataKanaToHiraKana_Click(Object sender, EventArgs e)
		{
			ConvertSelection(delegate(char c) { return c >= '\u30A1' && c <= '\u30F6'; }, Microsoft.VisualBasic.VbStrConv.Hiragana);
		}

		void MenuHiraKanaToKataKana_Click(Object sender, EventArgs e)
		{
			ConvertSelection(delegate(char c) { return c >= '\u3041' && c <= '\u3096'; }, Microsoft.VisualBasic.VbStrConv.Katakana);
		}

		void MenuOpenScript_Click(Object sender, EventArgs e)
		{
			if (OpenMacroDlg.OpenExecute(Handle))
			{
				AcceptMacro(OpenMacroDlg.PathName, OpenMacroDlg.CodePage);
			}
		}

		void MenuMacroParent_Popup(Object sender, EventArgs e)
		{
			HistReadINI();
			ShowHistItems(MenuMacroParent, HistMacros);
		}

		void MenuHistMacro_Click(Object sender, EventArgs e)
		{
			AcceptMacro(HistMacros[((MenuItem)sender).Index], EncodingOperation.TFileCode.fcNONE);
		}

		void MenuScriptRunThis_Click(Object sender, EventArgs e)
		{
			TEditorTab tab = Panel1.PageControl.SelectedTab as TEditorTab;
			if (tab != null)
			{
				// Passes the tab's document path and its SaveCode to the script engine;
				// BuildAssembly below takes the same two values.
				TScriptEngine.AcceptCode(tab.DocPath, tab.SaveCode);
			}
		}

		void MenuCompile_Click(Object sender, EventArgs e)
		{
			TEditorTab tab = Panel1.PageControl.SelectedTab as TEditorTab;
			if (tab != null)
			{
				TScriptEngine.BuildAssembly(tab.DocPath, tab.SaveCode);
			}
		}

		/// <summary>
		/// d0 to d15 show the registered compiled scripts by file name; unused items are hidden.
		/// </summary>
		void UpdateCompiledItems()
		{
			// FCompiledList has 16 slots matching the menu items; an empty or null slot hides its
			// item, and a filled one shows its file name without extension after a hexadecimal
			// access key.
			for (int i = 0; i < 16; i++)
			{
				MenuItem item = MenuCompiledParent.MenuItems[i];
				item.Visible = !string.IsNullOrEmpty(FCompiledList[i]);
				if (item.Visible)
				{
					item.Text = "&" + i.ToString("X") + " " + Path.GetFileNameWithoutExtension(FCompiledList[i]);
				}
			}
		}

		void MenuRegCompiled_Click(Object sender, EventArgs e)
		{
			EditorDialogs.CompiledForm form = new EditorDialogs.CompiledForm();
			try
			{
				form.PathNames = FCompiledList;
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					string[] names = form.PathNames;
					for (int i = 0; i < 16; i++)
					{
						// Null paths from the dialog are stored as empty strings, so empty marks
						// an unused slot.
						FCompiledList[i] = names[i] ?? "";
					}
					UpdateCompiledItems();
					AppWriteINI();
				}
			}
			finally
			{
				form.Dispose();
			}
		}

		void MenuCompiledItem_Click(Object sender, EventArgs e)
		{
			// The item's index selects the slot in FCompiledList.
			AcceptCompiled(FCompiledList[((MenuItem)sender).Index]);
		}

		void MenuOption_Click(Object sender, EventArgs e)
		{
			EditorDialogs.OptionForm form = new EditorDialogs.OptionForm();
			try
			{
				// The fourteen base colours are copied into the grid and, only on OK, copied back
				// in the same pairs; a colour added to both sides needs a line in each block.
				EditorDialogs.Classes.PropertyGrid_BaseColor grid = form.BaseColor;
				grid.ColorFore = Prinelor.Options.ForeColor;
				grid.ColorBack = Prinelor.Options.BackColor;
				grid.ColorSelFore = Prinelor.Options.SelectForeColor;
				grid.ColorSelBack = Prinelor.Options.SelectBackColor;
				grid.ColorRuler = Prinelor.Options.RulerColor;
				grid.ColorLeftBar = Prinelor.Options.LeftBarColor;
				grid.ColorCaretLine = Prinelor.Options.CaretLineColor;
				grid.ColorSBSpace = Prinelor.Options.SBSpaceColor;
				grid.ColorDBSpace = Prinelor.Options.DBSpaceColor;
				grid.ColorTab = Prinelor.Options.TabColor;
				grid.ColorEOF = Prinelor.Options.EOFColor;
				grid.ColorLineEnd = Prinelor.Options.LineEndColor;
				grid.ColorWrap = Prinelor.Options.WrapColor;
				grid.ColorWrapLine = Prinelor.Options.WrapLineColor;
				// The highlight colours and styles go through CopyHighlight by reflection instead
				// of explicit lines.
				CopyHighlight(grid, true);
				// The extension lists are passed in the fixed order HTML, C#, Delphi, JScript, and
				// are read back by the same indexes on OK.
				form.FileExt.FileExts = new string[] { NotePad.TNotePad.ModeHtml.FileExts, NotePad.TNotePad.ModeCSharp.FileExts,
					NotePad.TNotePad.ModeDelphi.FileExts, NotePad.TNotePad.ModeJScript.FileExts };
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					Prinelor.Options.ForeColor = grid.ColorFore;
					Prinelor.Options.BackColor = grid.ColorBack;
					Prinelor.Options.SelectForeColor = grid.ColorSelFore;
					Prinelor.Options.SelectBackColor = grid.ColorSelBack;
					Prinelor.Options.RulerColor = grid.ColorRuler;
					Prinelor.Options.LeftBarColor = grid.ColorLeftBar;
					Prinelor.Options.CaretLineColor = grid.ColorCaretLine;
					Prinelor.Options.SBSpaceColor = grid.ColorSBSpace;
					Prinelor.Options.DBSpaceColor = grid.ColorDBSpace;
					Prinelor.Options.TabColor = grid.ColorTab;
					Prinelor.Options.EOFColor = grid.ColorEOF;
					Prinelor.Options.LineEndColor = grid.ColorLineEnd;
					Prinelor.Options.WrapColor = grid.ColorWrap;
					Prinelor.Options.WrapLineColor = grid.ColorWrapLine;
					CopyHighlight(grid, false);
					string[] exts = form.FileExt.FileExts;
					NotePad.TNotePad.ModeHtml.FileExts = exts[0];
					NotePad.TNotePad.ModeCSharp.FileExts = exts[1];
					NotePad.TNotePad.ModeDelphi.FileExts = exts[2];
					NotePad.TNotePad.ModeJScript.FileExts = exts[3];
					// The changed extensions are applied to every open editor, all editors are
					// repainted, and the options are saved.
					SetAllEditorMode();
					Prinelor.InvalidateEditor();
					AppWriteINI();
				}
			}
			finally
			{
				form.Dispose();
			}
		}

		/// <summary>
		/// Copies each highlight colour (ColorX) and style (StyleX) of TNotepadFonts to the grid's
		/// property of the same name, or back from it.
		/// </summary>
		void CopyHighlight(EditorDialogs.Classes.PropertyGrid_BaseColor grid, bool toGrid)
		{
			// Only public instance properties declared directly on the grid's type are visited,
			// not inherited ones. For each, a static property of TNotepadFonts with the same name
			// is tried first, then a static field; a grid property with neither counterpart is
			// skipped. GetValue(null) and SetValue(null, ...) work because those members are
			// static.
			foreach (System.Reflection.PropertyInfo gridProperty in grid.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
			{
				System.Reflection.PropertyInfo color = typeof(NotePad.TNotepadFonts).GetProperty(gridProperty.Name);
				System.Reflection.FieldInfo style = typeof(NotePad.TNotepadFonts).GetField(gridProperty.Name);
				if (color != null)
				{
					if (toGrid) gridProperty.SetValue(grid, color.GetValue(null)); else color.SetValue(null, gridProperty.GetValue(grid));
				}
				else if (style != null)
				{
					if (toGrid) gridProperty.SetValue(grid, style.GetValue(null)); else style.SetValue(null, gridProperty.GetValue(grid));
				}
			}
		}

		void MenuShortCutDialog_Click(Object sender, EventArgs e)
		{
			EditorDialogs.ShortCutForm form = new EditorDialogs.ShortCutForm();
			try
			{
				// The current shortcuts are applied and saved only when the dialog returns OK.
				form.ShortCuts = GetShortCuts();
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					SetShortCuts(form.ShortCuts);
					AppWriteINI();
				}
			}
			finally
			{
				form.Dispose();
			}
		}

		/// <summary>
		/// Opens a text file shipped beside the executable in a tab.
		/// </summary>
		void OpenShippedText(string fileName)
		{
			// The file is looked up in the executable's folder, not the current directory.
			AcceptFile(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), fileName), EncodingOperation.TFileCode.fcNONE);
		}

		void MenuReadme_Click(Object sender, EventArgs e)
		{
			OpenShippedText("Readme.txt");
		}

		void menuChangeHist_Click(Object sender, EventArgs e)
		{
			OpenShippedText("History.txt");
		}

		void MenuAbout_Click(Object sender, EventArgs e)
		{
			MessageBox.Show(Prinelor.AppName + "\r\nVersion " + Application.ProductVersion, Prinelor.AppName);
		}

		void menuAdMenuReg_Click(Object sender, EventArgs e)
		{
			// Called with false by the register item and true by the unregister item; the returned
			// result picks the success or failure message.
			MessageBox.Show(AdMenuGy.AdMenu.UpdateRegister(false) ? "エクスプローラのメニューに登録しました。" : "エクスプローラのメニューに登録できませんでした。", Prinelor.AppName);
		}

		void menuAdMenuUnReg_Click(Object sender, EventArgs e)
		{
			MessageBox.Show(AdMenuGy.AdMenu.UpdateRegister(true) ? "エクスプローラのメニューから解除しました。" : "エクスプローラのメニューから解除できませんでした。", Prinelor.AppName);
		}
		#endregion
	}
}
