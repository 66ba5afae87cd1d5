/*
 * Checks the edit, search, view and conversion menu items through real clicks on a fresh main
 * form. Results are read back from the active editor, the clipboard, static search and font
 * settings, the grep control's private fields or the program ini. Modal dialogs are answered
 * through TestRun.Answer with a delegate that gets the shown dialog, sets its fields and sets
 * DialogResult. TNotePadSearch and TNotepadFonts are static and outlive the form, so a highlight
 * colour set by a test is put back before the form is disposed.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DelphiClasses;
using EditorDialogs;
using EncodingOperation;
using GrepFrame;
using MainForm;
using NotePad;
using Xunit;

namespace Tests
{
	/// <summary>The edit, search, view and conversion items of the main window, clicked as the user clicks them.</summary>
	[Collection("Prinelor")]
	public class MenuTests : FormTest
	{
		[Fact]
		public void EditItemsSelectCopyCutPasteDeleteAndToggleBoxMode()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			TNotePad editor = TestRun.EditorWith(form, "abc def");
			// Select all covers all 7 characters of abc def.
			TestRun.Item(form, "MenuSelAll").PerformClick();
			Assert.Equal(7, editor.SelectionLength);
			TestRun.Item(form, "MenuCopy").PerformClick();
			Assert.Equal("abc def", Clipboard.GetText());
			// Cutting def (start 4, length 3) leaves abc with its trailing space and puts def on
			// the clipboard; pasting at 0 then gives defabc.
			editor.Select(4, 3);
			TestRun.Item(form, "MenuCut").PerformClick();
			Assert.Equal("abc ", editor.Text);
			Assert.Equal("def", Clipboard.GetText());
			editor.Select(0, 0);
			TestRun.Item(form, "MenuPaste").PerformClick();
			Assert.Equal("defabc ", editor.Text);
			// Deleting the three characters abc from index 3 leaves def with its space; Undo and
			// Redo then step back and forth over that one deletion.
			editor.Select(3, 3);
			TestRun.Item(form, "MenuDelete").PerformClick();
			Assert.Equal("def ", editor.Text);
			TestRun.Item(form, "MenuUndo").PerformClick();
			Assert.Equal("defabc ", editor.Text);
			TestRun.Item(form, "MenuRedo").PerformClick();
			Assert.Equal("def ", editor.Text);
			// Box mode toggles: the first click sets the editor mode and checks the item, and the
			// second click clears the mode.
			TestRun.Item(form, "MenuBoxMode").PerformClick();
			Assert.True(editor.BoxSelectMode);
			Assert.True(TestRun.Item(form, "MenuBoxMode").Checked);
			TestRun.Item(form, "MenuBoxMode").PerformClick();
			Assert.False(editor.BoxSelectMode);
			form.Dispose();
		}

		[Fact]
		public void GoToLineTakesOneBasedNumbersAndIgnoresOtherText()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			TNotePad editor = TestRun.EditorWith(form, "one\r\ntwo\r\nthree");
			// The third line of one\r\ntwo\r\nthree starts after 3+2+3+2 characters, so the caret
			// lands at 10.
			TestRun.Answer<InputForm>(() => TestRun.Item(form, "MenuGoLine").PerformClick(), delegate(InputForm dialog) {
				dialog.ActiveControl.Text = "3";
				dialog.DialogResult = DialogResult.OK;
			});
			Assert.Equal(10, editor.SelectionStart);
			// Text that is not a number leaves the caret where it was, still at 10.
			TestRun.Answer<InputForm>(() => TestRun.Item(form, "MenuGoLine").PerformClick(), delegate(InputForm dialog) {
				dialog.ActiveControl.Text = "x";
				dialog.DialogResult = DialogResult.OK;
			});
			Assert.Equal(10, editor.SelectionStart);
			form.Dispose();
		}

		[Fact]
		public void ClipboardHistoryItemsShowOneLineAndInsertTheText()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			TNotePad editor = TestRun.EditorWith(form, "[]");
			ArrayList history = (ArrayList)TestRun.Field(form, "FClipArray");
			// Entries go straight into the private history list, so the menu shows them without
			// any clipboard traffic.
			history.Add("first\r\nsecond");
			history.Add("plain");
			MenuItem parent = TestRun.Item(form, "MenuClipHist");
			// Popup rebuilds the items. Each shows an &-prefixed index and the entry's first line,
			// followed by ... when more lines follow; unused slots are hidden.
			TestRun.Popup(parent);
			Assert.Equal("&0 first...", parent.MenuItems[0].Text);
			Assert.Equal("&1 plain", parent.MenuItems[1].Text);
			Assert.False(parent.MenuItems[2].Visible);
			// Clicking entry 0 inserts the whole multi-line text at offset 1, between the
			// brackets.
			editor.Select(1, 0);
			parent.MenuItems[0].PerformClick();
			Assert.Equal("[first\r\nsecond]", editor.Text);
			form.Dispose();
		}

		[Fact]
		public void FindNextAndPreviousMoveTheirWayAndHighlightClears()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			TNotePad editor = TestRun.EditorWith(form, "x1 x2 x3");
			// The search settings are static and set directly to a plain, case-sensitive search
			// for x.
			TNotePadSearch.FindString = "x";
			TNotePadSearch.soRegEx = false;
			TNotePadSearch.soIgCase = false;
			// Hits are highlighted once a highlight colour is set.
			TNotepadFonts.ColorHighlight = System.Drawing.Color.Yellow;
			// In x1 x2 x3 the hits are at 0, 3 and 6. From caret 4, Find Next reaches 6, and Find
			// Previous then goes to 3 and then 0.
			editor.Select(4, 0);
			TestRun.Item(form, "MenuFindNext").PerformClick();
			Assert.Equal(6, editor.SelectionStart);
			TestRun.Item(form, "MenuFindPrev").PerformClick();
			Assert.Equal(3, editor.SelectionStart);
			TestRun.Item(form, "MenuFindPrev").PerformClick();
			Assert.Equal(0, editor.SelectionStart);
			// Highlighted hits enable Clear Highlight; clicking it sets the static flag and
			// disables the item again.
			Assert.True(TestRun.Item(form, "menuClearHighlight").Enabled);
			TestRun.Item(form, "menuClearHighlight").PerformClick();
			Assert.True(TNotePadSearch.ClearHighlight);
			Assert.False(TestRun.Item(form, "menuClearHighlight").Enabled);
			TNotepadFonts.ColorHighlight = System.Drawing.Color.Empty;
			form.Dispose();
		}

		/// <summary>Clicks the replace item and answers its dialog with result; a report is closed.</summary>
		private static void Replace(TPrinelorTabForm form, DialogResult result)
		{
			TestRun.Answer<Form>(() => TestRun.Item(form, "MenuReplace").PerformClick(), delegate(Form open) {
				ReplaceForm dialog = open as ReplaceForm;
				if (dialog == null) {
					open.Close();
					return;
				}
				dialog.FindString = "a";
				dialog.ReplaceString = "b";
				dialog.OptionDown = true;
				dialog.OptionRegEx = false;
				dialog.OptionConfirm = false;
				dialog.DialogResult = result;
			});
		}

		[Fact]
		public void ReplaceChangesOneHitAndReplaceAllTheRest()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			TNotePad editor = TestRun.EditorWith(form, "a-a-a");
			editor.Select(0, 0);
			// From caret 0, OK replaces only the first a, giving b-a-a; Yes then replaces every
			// remaining hit, giving b-b-b.
			Replace(form, DialogResult.OK);
			Assert.Equal("b-a-a", editor.Text);
			Replace(form, DialogResult.Yes);
			Assert.Equal("b-b-b", editor.Text);
			form.Dispose();
		}

		[Fact]
		public void FindHistoryKeepsTheNewestSearchFirst()
		{
			// The ini starts with x as the newest search and y second.
			using (TMemIniFile ini = new TMemIniFile(TestRun.ProgramIni)) {
				ini.WriteStringUTF7("SEARCH", "FIND0", "x");
				ini.WriteStringUTF7("SEARCH", "FIND1", "y");
				ini.UpdateFile();
			}
			TPrinelorTabForm form = TestRun.NewMainForm(false, true);
			TestRun.EditorWith(form, "text");
			TNotePadSearch.FindString = "y";
			// Searching for y, already in the history, moves it to the front instead of adding a
			// copy, so the slots become y, x and an empty third.
			TestRun.Answer<SearchForm>(() => TestRun.Item(form, "MenuFind").PerformClick(), delegate(SearchForm dialog) {
				dialog.DialogResult = DialogResult.OK;
			});
			using (TMemIniFile ini = new TMemIniFile(TestRun.ProgramIni)) {
				Assert.Equal("y", ini.ReadStringUTF7("SEARCH", "FIND0", ""));
				Assert.Equal("x", ini.ReadStringUTF7("SEARCH", "FIND1", ""));
				Assert.Equal("", ini.ReadStringUTF7("SEARCH", "FIND2", ""));
			}
			form.Dispose();
		}

		[Fact]
		public void GrepListsTheHitsAndOpensTheChosenOneAtItsLine()
		{
			string dir = Path.Combine(TestRun.Dir, "grep");
			Directory.CreateDirectory(dir);
			string a = Path.Combine(dir, "a.txt"), b = Path.Combine(dir, "b.txt");
			// a.txt holds one hit on its second line and b.txt one on its third; the test follows
			// the b.txt hit.
			File.WriteAllText(a, "none\r\nfind me\r\n");
			File.WriteAllText(b, "x\r\ny\r\nfind too\r\n");
			TPrinelorTabForm form = TestRun.NewMainForm(true);
			TestRun.Item(form, "MenuGrep").PerformClick();
			// The grep page's private combo boxes, start button and list are reached by field name
			// through reflection.
			GrepUserControl grep = ((TGrepTab)form.GetSelectedTab()).Grep;
			((ComboBox)TestRun.Field(grep, "comboBox_Dir")).Text = dir;
			((ComboBox)TestRun.Field(grep, "comboBox_Text")).Text = "find";
			Button start = (Button)TestRun.Field(grep, "button_Start");
			start.PerformClick();
			ListView list = (ListView)TestRun.Field(grep, "listView1");
			// Polls until both hits are listed and the start button shows the label named here
			// again.
			Assert.True(TestRun.Pump(() => list.Items.Count == 2 && start.Text == "開始(&S)"));
			// Sub-item 3 holds the full path; the other columns are the file name, the 1-based
			// line number and the line text.
			ListViewItem hit = list.Items.Cast<ListViewItem>().Single(item => item.SubItems[3].Text == b);
			Assert.Equal(new string[] { "b.txt", "3", "find too" }, new string[] { hit.Text, hit.SubItems[1].Text, hit.SubItems[2].Text });
			hit.Selected = true;
			// OnDoubleClick is protected, so it is invoked by reflection with the hit selected.
			// The file opens with the caret at its third line, offset 1+2+1+2 = 6.
			typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
			Assert.Equal(b, form.GetSelectedTab().ToolTipText);
			Assert.Equal(6, form.GetActiveEditor().SelectionStart);
			form.Dispose();
		}

		[Fact]
		public void ToolBarAndStatusBarItemsToggleAndTheIniKeepsThem()
		{
			TPrinelorTabForm form = TestRun.NewMainForm(true);
			// Both bars start shown and one click each hides them; the next form, started from the
			// ini, must also start with them hidden.
			Assert.True(((Control)TestRun.Field(form, "toolBar1")).Visible);
			TestRun.Item(form, "MenuShowToolBar").PerformClick();
			TestRun.Item(form, "MenuShowStatusBar").PerformClick();
			Assert.False(((Control)TestRun.Field(form, "toolBar1")).Visible);
			Assert.False(((Control)TestRun.Field(form, "statusBar1")).Visible);
			form.Dispose();
			form = TestRun.NewMainForm(true, true);
			Assert.False(((Control)TestRun.Field(form, "toolBar1")).Visible);
			Assert.False(((Control)TestRun.Field(form, "statusBar1")).Visible);
			// Opening the parent menu refreshes the checks, so the tool bar item reads unchecked
			// before it is clicked back on.
			TestRun.Popup(TestRun.Item(form, "MenuShowControl"));
			Assert.False(TestRun.Item(form, "MenuShowToolBar").Checked);
			TestRun.Item(form, "MenuShowToolBar").PerformClick();
			Assert.True(((Control)TestRun.Field(form, "toolBar1")).Visible);
			form.Dispose();
		}

		[Fact]
		public void WordWrapAndModeItemsReachTheEditorsAndWrapsBecomeReturns()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			TNotePad first = form.GetActiveEditor();
			// A 120-character line in a second tab gives the wrap something to break.
			string path = TestRun.MakeFile("wrap-second.txt", new string('*', 120));
			form.AcceptFile(path, TFileCode.fcNONE);
			TNotePad second = form.GetActiveEditor();
			Assert.NotSame(first, second);
			// The wrap items act on every open editor, not just the active one.
			TestRun.Item(form, "MenuWrapCount").PerformClick();
			Assert.Equal(TWordWrap.Count, first.WordWrap);
			Assert.Equal(TWordWrap.Count, second.WordWrap);
			Assert.True(TestRun.Item(form, "MenuWrapCount").Checked);
			int count = second.WordWrapCount;
			// Wrap to return turns the soft wrap into a real CRLF: with a count of 80 the text
			// becomes 80 stars, a CRLF, then 40 stars.
			TestRun.Item(form, "MenuWrapToReturn").PerformClick();
			Assert.Equal(new string('*', count) + "\r\n" + new string('*', 120 - count), second.Text);
			TestRun.Item(form, "MenuWrapNone").PerformClick();
			Assert.Equal(TWordWrap.None, first.WordWrap);
			TestRun.Item(form, "menuModeHtml").PerformClick();
			Assert.Same(TNotePad.ModeHtml, second.CurrentMode);
			form.Dispose();
		}

		[Fact]
		public void LineEndItemsConvertTheTextUndoably()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			// Mixed CRLF, CR and LF endings all become the chosen kind, and Undo reverts only the
			// last conversion.
			TNotePad editor = TestRun.EditorWith(form, "a\r\nb\rc\nd");
			TestRun.Item(form, "MenuLF").PerformClick();
			Assert.Equal("a\nb\nc\nd", editor.Text);
			TestRun.Item(form, "MenuCR").PerformClick();
			Assert.Equal("a\rb\rc\rd", editor.Text);
			TestRun.Item(form, "MenuCRLF").PerformClick();
			Assert.Equal("a\r\nb\r\nc\r\nd", editor.Text);
			TestRun.Item(form, "MenuUndo").PerformClick();
			Assert.Equal("a\rb\rc\rd", editor.Text);
			form.Dispose();
		}

		[Theory]
		[InlineData("MenuToUpper", "abcｱｲ", "ABCｱｲ")]
		[InlineData("MenuHanKanaToZenKana", "ab ｶﾞｷﾞ ｱ", "ab ガギ ア")]
		[InlineData("MenuZenKanaToHanKana", "abガア あ", "abｶﾞｱ あ")]
		[InlineData("MenuKataKanaToHiraKana", "aカタカナｱ", "aかたかなｱ")]
		[InlineData("MenuHiraKanaToKataKana", "aひらがなｱ", "aヒラガナｱ")]
		public void CaseAndKanaItemsChangeOnlyTheirCharacters(string item, string text, string expected)
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			TNotePad editor = TestRun.EditorWith(form, "<" + text + ">");
			// Only the text between the angle brackets is selected, so the brackets must come
			// through unchanged. Each data row also holds characters the item must leave alone,
			// such as half-width kana for MenuToUpper.
			editor.Select(1, text.Length);
			TestRun.Item(form, item).PerformClick();
			Assert.Equal("<" + expected + ">", editor.Text);
			form.Dispose();
		}

		[Fact]
		public void RecentFileItemsComeFromTheIni()
		{
			string a = TestRun.MakeFile("recent-a.txt", "a"), b = TestRun.MakeFile("recent-b.txt", "b");
			using (TMemIniFile ini = new TMemIniFile(TestRun.ProgramIni)) {
				ini.WriteStringUTF7("HIST", "FILE1", a);
				// FILE2 names a file that does not exist and is left out of the menu, so b moves
				// up to slot 1 and slot 2 is hidden.
				ini.WriteStringUTF7("HIST", "FILE2", Path.Combine(TestRun.Dir, "recent-missing.txt"));
				ini.WriteStringUTF7("HIST", "FILE3", b);
				ini.UpdateFile();
			}
			TPrinelorTabForm form = TestRun.NewMainForm(false, true);
			MenuItem parent = TestRun.Item(form, "MenuOpenParent");
			TestRun.Popup(parent);
			Assert.Equal("&0 " + a, parent.MenuItems[0].Text);
			Assert.Equal("&1 " + b, parent.MenuItems[1].Text);
			Assert.False(parent.MenuItems[2].Visible);
			parent.MenuItems[1].PerformClick();
			Assert.Equal(b, form.GetSelectedTab().ToolTipText);
			form.Dispose();
		}
	}
}
