/*
 * Drives the main editor window as a user would and checks the outcome. Each test builds a form
 * through TestRun, then acts by calling AcceptFile, clicking menu items looked up by name,
 * invoking protected handlers by reflection or moving the real pointer. It then asserts on the tab
 * pages, editor text, files on disk or the ini. Some state outlives one form: the ini written by
 * one form is read by the next, and process environment variables steer the file chooser. The
 * xUnit collection attribute keeps these tests from running in parallel with the other classes in
 * the same collection.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DelphiClasses;
using EncodingOperation;
using MainForm;
using NotePad;
using Xunit;

namespace Tests
{
	/// <summary>Start, the file items, hand-off, drag and drop and help of the main window.</summary>
	[Collection("Prinelor")]
	public class MainFormTests : FormTest
	{
		internal static TabControl.TabPageCollection Tabs(TPrinelorTabForm form)
		{
			// The tab strip sits inside the private Panel1 field, which is read by name through
			// reflection, so renaming that field breaks every test that uses Tabs.
			return ((TMainPanel)TestRun.Field(form, "Panel1")).PageControl.TabPages;
		}

		[Fact]
		public void StartOpensEachFileInATabWithItsPathAsToolTip()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			string a = TestRun.MakeFile("start-a.txt", "a\r\n"), b = TestRun.MakeFile("start-b.cs", "class B {}\r\n");
			form.AcceptFile(a, TFileCode.fcNONE);
			form.AcceptFile(b, TFileCode.fcNONE);
			TabControl.TabPageCollection pages = Tabs(form);
			// Two files give exactly two pages in the order accepted, so page 0 holds a and page 1
			// holds b.
			Assert.Equal(2, pages.Count);
			Assert.Equal(a, pages[0].ToolTipText);
			Assert.Equal(b, pages[1].ToolTipText);
			// The caption is the bare file name; TrimStart drops any leading asterisks, so the
			// check holds whether or not the caption carries them.
			Assert.Equal("start-b.cs", pages[1].Text.TrimStart('*'));
			form.Dispose();
		}

		[Fact]
		public void WindowComesBackAtItsSavedRectangle()
		{
			// Seeds the program ini with a 30,40 900x700 window before the form exists, so the
			// form starts with these values.
			using (TMemIniFile ini = new TMemIniFile(TestRun.ProgramIni)) {
				ini.WriteInteger("RECT", "X", 30);
				ini.WriteInteger("RECT", "Y", 40);
				ini.WriteInteger("RECT", "W", 900);
				ini.WriteInteger("RECT", "H", 700);
				ini.UpdateFile();
			}
			TPrinelorTabForm form = TestRun.NewMainForm(true, true);
			Assert.Equal(new Rectangle(30, 40, 900, 700), form.Bounds);
			// Started without files, it shows one empty tab.
			Assert.Equal(1, Tabs(form).Count);
			Assert.Equal("", ((TEditorTab)form.GetSelectedTab()).DocPath);
			// Moving and closing the window must write the new rectangle back, and the next form
			// then starts with it.
			form.Bounds = new Rectangle(50, 60, 800, 600);
			form.Close();
			form = TestRun.NewMainForm(true, true);
			Assert.Equal(new Rectangle(50, 60, 800, 600), form.Bounds);
			form.Dispose();
		}

		/// <summary>Clicks item while the file chooser gives path and the encoding list code.</summary>
		internal static void Choose(MenuItem item, string path, string code)
		{
			Environment.SetEnvironmentVariable("PRINELOR_TEST_FILE", path);
			Environment.SetEnvironmentVariable("PRINELOR_TEST_CODE", code);
			// The variables stay set for the rest of the process, so a later chooser sees the same
			// path and code unless Choose is called again.
			item.PerformClick();
		}

		[Fact]
		public void FileItemsOpenReloadSaveAndSaveAsInTheChosenEncoding()
		{
			// Code page 932 is Shift_JIS and 51932 is EUC-JP; the file starts in Shift_JIS, so
			// opening with the named list entry must detect it.
			Encoding sjis = Encoding.GetEncoding(932), euc = Encoding.GetEncoding(51932);
			string path = Path.Combine(TestRun.Dir, "file.txt"), other = Path.Combine(TestRun.Dir, "file-euc.txt");
			File.WriteAllBytes(path, sjis.GetBytes("日本語\r\n"));
			TPrinelorTabForm form = TestRun.NewMainForm(true);
			Choose(TestRun.Item(form, "MenuOpen"), path, "自動選択");
			TNotePad editor = form.GetActiveEditor();
			Assert.Equal(path, form.GetSelectedTab().ToolTipText);
			Assert.Equal("日本語\r\n", editor.Text);
			// Rewrites the file behind the open tab so that Reload has different text to read into
			// the same editor object.
			File.WriteAllBytes(path, sjis.GetBytes("変更\r\n"));
			TestRun.Item(form, "MenuReload").PerformClick();
			Assert.Equal("変更\r\n", editor.Text);
			editor.Select(0, 0);
			editor.SelectedText = "再";
			TestRun.Item(form, "MenuSave").PerformClick();
			// Save keeps the encoding the file was opened in, so the inserted character plus the
			// reloaded text come out as Shift_JIS bytes, and the editor is no longer marked
			// modified.
			Assert.Equal(sjis.GetBytes("再変更\r\n"), File.ReadAllBytes(path));
			Assert.False(editor.Modified);
			// Save As with the EUC entry writes the same text as EUC-JP to the new path and points
			// the tab at it.
			Choose(TestRun.Item(form, "MenuSaveAs"), other, "EUC");
			Assert.Equal(euc.GetBytes("再変更\r\n"), File.ReadAllBytes(other));
			Assert.Equal(other, form.GetSelectedTab().ToolTipText);
			form.Dispose();
		}

		[Fact]
		public void CloseItemsAskBeforeDiscardingAndKeepOneTab()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			TestRun.Item(form, "MenuNew").PerformClick();
			TestRun.Item(form, "MenuNew").PerformClick();
			Assert.Equal(2, Tabs(form).Count);
			// Closing with two pages leaves one. Closing the last page still leaves one, but as a
			// different page object, hence NotSame.
			TestRun.Item(form, "MenuClose").PerformClick();
			Assert.Equal(1, Tabs(form).Count);
			TabPage last = form.GetSelectedTab();
			TestRun.Item(form, "MenuClose").PerformClick();
			Assert.Equal(1, Tabs(form).Count);
			Assert.NotSame(last, form.GetSelectedTab());

			string path = TestRun.MakeFile("close.txt", "a");
			form.AcceptFile(path, TFileCode.fcNONE);
			form.AcceptFile(TestRun.MakeFile("close-other.txt", "b"), TFileCode.fcNONE);
			// The second accepted file is selected, so + lands at its caret, giving +b. Index 1 is
			// close.txt, which then gets x for xa.
			form.GetActiveEditor().SelectedText = "+";
			((TabControl)form.GetSelectedTab().Parent).SelectedIndex = 1;
			form.GetActiveEditor().SelectedText = "x";
			string asked = null;
			// Both files are modified, so Close All asks; answering Yes saves them, and asked
			// keeps the text of the prompt shown.
			TestRun.Answer<Form>(() => TestRun.Item(form, "MenuCloseAll").PerformClick(), delegate(Form box) {
				asked = TestRun.BoxText(box);
				box.DialogResult = DialogResult.Yes;
			});
			Assert.Equal("変更を保存しますか？", asked);
			Assert.Equal("xa", File.ReadAllText(path));
			Assert.Equal("+b", File.ReadAllText(Path.Combine(TestRun.Dir, "close-other.txt")));
			// After closing all, one empty page with no path remains.
			Assert.Equal(1, Tabs(form).Count);
			Assert.Equal("", ((TEditorTab)form.GetSelectedTab()).DocPath);
			form.Dispose();
		}

		[Fact]
		public void SecondStartHandsItsFileToTheRunningCopyAndExits()
		{
			TPrinelorTabForm form = TestRun.NewMainForm(true);
			string path = TestRun.MakeFile("handed.txt", "handed");
			// Starts a second copy of the program under mono with the quoted path; the running
			// form must already exist to receive the file.
			Process second = Process.Start("mono", "\"" + typeof(Prinelor).Assembly.Location + "\" \"" + path + "\"");
			// Waits up to 20000 ms. A copy still running is killed so it cannot outlive the test,
			// and the assertion then fails.
			bool exited = second.WaitForExit(20000);
			if (!exited)
				second.Kill();
			Assert.True(exited);
			Assert.Equal(0, second.ExitCode);
			// The file arrives asynchronously, so the check is polled through Pump; the form then
			// holds its start page plus the handed file, two pages.
			Assert.True(TestRun.Pump(() => form.GetSelectedTab().ToolTipText == path));
			Assert.Equal("handed", form.GetActiveEditor().Text);
			Assert.Equal(2, Tabs(form).Count);
			form.Dispose();
		}

		[Fact]
		public void DroppedFilesAndTextOpenInTabs()
		{
			TPrinelorTabForm form = TestRun.NewMainForm(true);
			string a = TestRun.MakeFile("drop-a.txt", "a"), b = TestRun.MakeFile("drop-b.txt", "b");
			// OnDragDrop is protected on Control, so it is reached by reflection to feed the form
			// a drop without a real drag.
			MethodInfo drop = typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance);
			drop.Invoke(form, new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, new string[] { a, b }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
			// The two dropped files open after the start page as pages 1 and 2, in drop order.
			// This is polled, whereas the text drop below is checked at once.
			Assert.True(TestRun.Pump(() => Tabs(form).Count == 3));
			Assert.Equal(a, Tabs(form)[1].ToolTipText);
			Assert.Equal(b, Tabs(form)[2].ToolTipText);
			drop.Invoke(form, new object[] { new DragEventArgs(new DataObject("dropped text"), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
			Assert.Equal(4, Tabs(form).Count);
			Assert.Equal("dropped text", form.GetActiveEditor().Text);
			form.Dispose();
		}

		[Fact]
		public void TabDraggedOntoAnotherTabMovesThere()
		{
			TPrinelorTabForm form = TestRun.NewMainForm(true);
			form.AcceptFile(TestRun.MakeFile("tab-b.txt", "b"), TFileCode.fcNONE);
			form.AcceptFile(TestRun.MakeFile("tab-c.txt", "c"), TFileCode.fcNONE);
			// DoEvents lets the strip lay out the new tabs so GetTabRect returns their real
			// positions.
			Application.DoEvents();
			TabControl strip = form.GetSelectedTab().Parent as TabControl;
			TabPage first = strip.TabPages[0], dragged = strip.TabPages[2];
			// The drag runs from the centre of the third tab to the centre of the first, both
			// converted to screen coordinates for xdotool.
			Rectangle from = strip.GetTabRect(2), to = strip.GetTabRect(0);
			Point start = strip.PointToScreen(new Point(from.X + from.Width / 2, from.Y + from.Height / 2));
			Point end = strip.PointToScreen(new Point(to.X + to.Width / 2, to.Y + to.Height / 2));
			// A real pointer drags it, as a user does; the drop needs a move over the target first.
			Process.Start("xdotool", string.Format("mousemove {0} {1} sleep 0.3 mousedown 1 sleep 0.3 mousemove {2} {1} sleep 0.3 " +
				"mousemove {3} {4} sleep 0.3 mousemove {5} {4} sleep 0.3 mouseup 1", start.X, start.Y, start.X - 10, end.X + 3, end.Y, end.X));
			// The pointer presses on the third tab, moves 10 pixels left, then to 3 pixels right
			// of the first tab's centre and onto it before releasing. The wait polls until the
			// dragged page is first, the old first page second and the dragged page selected.
			Assert.True(TestRun.Pump(() => strip.TabPages[0] == dragged));
			Assert.Same(first, strip.TabPages[1]);
			Assert.Same(dragged, strip.SelectedTab);
			// After the move a file opened the program's way is the only page shown, and so is the moved tab again.
			form.AcceptFile(TestRun.MakeFile("tab-d.txt", "d"), TFileCode.fcNONE);
			Application.DoEvents();
			// Exactly one page is visible: the selected one holding d.
			Assert.Equal(new TabPage[] { strip.SelectedTab }, strip.TabPages.Cast<TabPage>().Where(p => p.Visible));
			Assert.Equal("d", form.GetActiveEditor().Text);
			strip.SelectedTab = dragged;
			Assert.Equal(new TabPage[] { dragged }, strip.TabPages.Cast<TabPage>().Where(p => p.Visible));
			form.Dispose();
		}

		[Fact]
		public void HelpItemsOpenTheShippedFilesAndAboutShowsTheVersion()
		{
			string shipped = Path.GetDirectoryName(typeof(MainFormTests).Assembly.Location);
			// Readme and History are copied once from beside the test assembly into the program
			// folder and left there for later runs.
			foreach (string name in new string[] { "Readme.txt", "History.txt" })
				if (!File.Exists(Path.Combine(TestRun.ExeDir, name)))
					File.Copy(Path.Combine(shipped, name), Path.Combine(TestRun.ExeDir, name));
			TPrinelorTabForm form = TestRun.NewMainForm();
			TestRun.Item(form, "MenuReadme").PerformClick();
			Assert.Equal(Path.Combine(TestRun.ExeDir, "Readme.txt"), form.GetSelectedTab().ToolTipText);
			TestRun.Item(form, "menuChangeHist").PerformClick();
			Assert.Equal(Path.Combine(TestRun.ExeDir, "History.txt"), form.GetSelectedTab().ToolTipText);
			// Only the first four characters of the shipped History are compared, as a prefix of
			// the editor text.
			Assert.StartsWith(File.ReadAllText(Path.Combine(shipped, "History.txt")).Substring(0, 4), form.GetActiveEditor().Text);
			string about = null;
			TestRun.Answer<Form>(() => TestRun.Item(form, "MenuAbout").PerformClick(), delegate(Form box) {
				about = TestRun.BoxText(box);
				box.Close();
			});
			string version = typeof(Prinelor).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
			// The about box text is the application name, a CRLF, then Version followed by the
			// assembly's informational version.
			Assert.Equal(Prinelor.AppName + "\r\nVersion " + version, about);
			form.Dispose();
		}

		[Fact]
		public void OneCopyAddsOneClipboardHistoryEntry()
		{
			TPrinelorTabForm form = TestRun.NewMainForm(true);
			// The form's private history list is read once, and the same list object is watched as
			// it grows.
			ArrayList history = (ArrayList)TestRun.Field(form, "FClipArray");
			// The viewer is told once at once; that entry is what the clipboard held before.
			TestRun.Pump(() => false, 1000);
			int before = history.Count;
			TNotePad editor = form.GetActiveEditor();
			editor.LoadFromString("one two");
			editor.Select(0, 3);
			TestRun.Item(form, "MenuCopy").PerformClick();
			// Each copy is awaited separately so the two entries arrive in order.
			Assert.True(TestRun.Pump(() => history.Count > before));
			editor.Select(4, 3);
			TestRun.Item(form, "MenuCopy").PerformClick();
			Assert.True(TestRun.Pump(() => history.Count > before + 1));
			// A further second of pumping gives any extra notification time to arrive, so the
			// exact count of before + 2 shows one entry per copy, newest at index 0.
			TestRun.Pump(() => false, 1000);
			Assert.Equal(before + 2, history.Count);
			Assert.Equal("two", history[0]);
			Assert.Equal("one", history[1]);
			form.Dispose();
		}

		[Fact]
		public void ClipboardHistoryKeepsTheNewestSixteen()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			// Seventeen clipboard changes, clip0 to clip16, are reported straight to ClipChange
			// without waiting for the viewer.
			for (int i = 0; i < 17; i++) {
				Clipboard.SetText("clip" + i);
				form.ClipChange();
			}
			Assert.True(form.FCanPaste);
			ArrayList history = (ArrayList)TestRun.Field(form, "FClipArray");
			// The list keeps 16 entries, newest first: clip16 is at index 0, clip1 at index 15,
			// and clip0 has been dropped.
			Assert.Equal(16, history.Count);
			Assert.Equal("clip16", history[0]);
			Assert.Equal("clip1", history[15]);
			form.Dispose();
		}
	}
}
