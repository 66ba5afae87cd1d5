using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DelphiClasses;
using EncodingOperation;
using MainForm;
using NotePad;
using Xunit;

namespace Tests
{
	/// <summary>The main window's menu items, clicked as the user clicks them.</summary>
	public class MenuTests
	{
		private static object Field(TPrinelorTabForm form, string name)
		{
			return typeof(TPrinelorTabForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
		}

		private static MenuItem Item(TPrinelorTabForm form, string name)
		{
			return (MenuItem)Field(form, name);
		}

		private static TNotePad EditorWith(TPrinelorTabForm form, string text)
		{
			TNotePad editor = form.GetActiveEditor();
			editor.LoadFromString(text);
			return editor;
		}

		[Fact]
		public void LineEndItemsConvertTheTextUndoably()
		{
			TPrinelorTabForm form = MainFormTests.NewMainForm();
			TNotePad editor = EditorWith(form, "a\r\nb\rc\nd");
			Item(form, "MenuLF").PerformClick();
			Assert.Equal("a\nb\nc\nd", editor.Text);
			Item(form, "MenuCR").PerformClick();
			Assert.Equal("a\rb\rc\rd", editor.Text);
			Item(form, "MenuCRLF").PerformClick();
			Assert.Equal("a\r\nb\r\nc\r\nd", editor.Text);
			Item(form, "MenuUndo").PerformClick();
			Assert.Equal("a\rb\rc\rd", editor.Text);
			form.Dispose();
		}

		/// <summary>Clicks item while a timer answers the dialog it shows with text and OK.</summary>
		private static void AnswerInput(MenuItem item, string text)
		{
			using (Timer timer = new Timer()) {
				timer.Interval = 200;
				timer.Tick += delegate {
					foreach (Form open in Application.OpenForms) {
						if (open is EditorDialogs.InputForm) {
							open.ActiveControl.Text = text;
							open.DialogResult = DialogResult.OK;
							break;
						}
					}
				};
				timer.Start();
				item.PerformClick();
			}
		}

		[Fact]
		public void GoToLineTakesOneBasedNumbersAndIgnoresOtherText()
		{
			TPrinelorTabForm form = MainFormTests.NewMainForm();
			TNotePad editor = EditorWith(form, "one\r\ntwo\r\nthree");
			AnswerInput(Item(form, "MenuGoLine"), "3");
			Assert.Equal(10, editor.SelectionStart);
			AnswerInput(Item(form, "MenuGoLine"), "x");
			Assert.Equal(10, editor.SelectionStart);
			form.Dispose();
		}

		[Fact]
		public void ClipboardHistoryItemsShowOneLineAndInsertTheText()
		{
			TPrinelorTabForm form = MainFormTests.NewMainForm();
			TNotePad editor = EditorWith(form, "[]");
			ArrayList history = (ArrayList)Field(form, "FClipArray");
			history.Add("first\r\nsecond");
			history.Add("plain");
			MenuItem parent = Item(form, "MenuClipHist");
			Popup(parent);
			Assert.Equal("&0 first...", parent.MenuItems[0].Text);
			Assert.Equal("&1 plain", parent.MenuItems[1].Text);
			Assert.False(parent.MenuItems[2].Visible);
			editor.Select(1, 0);
			parent.MenuItems[0].PerformClick();
			Assert.Equal("[first\r\nsecond]", editor.Text);
			form.Dispose();
		}

		[Theory]
		[InlineData("MenuToUpper", "abcｱｲ", "ABCｱｲ")]
		[InlineData("MenuToLower", "ABCあ", "abcあ")]
		[InlineData("MenuHanKanaToZenKana", "ab ｶﾞｷﾞ ｱ", "ab ガギ ア")]
		[InlineData("MenuZenKanaToHanKana", "abガア あ", "abｶﾞｱ あ")]
		[InlineData("MenuKataKanaToHiraKana", "aカタカナｱ", "aかたかなｱ")]
		[InlineData("MenuHiraKanaToKataKana", "aひらがなｱ", "aヒラガナｱ")]
		public void CaseAndKanaItemsChangeOnlyTheirCharacters(string item, string text, string expected)
		{
			TPrinelorTabForm form = MainFormTests.NewMainForm();
			TNotePad editor = EditorWith(form, "<" + text + ">");
			editor.Select(1, text.Length);
			Item(form, item).PerformClick();
			Assert.Equal("<" + expected + ">", editor.Text);
			form.Dispose();
		}

		private static void Popup(MenuItem parent)
		{
			typeof(MenuItem).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(parent, new object[] { EventArgs.Empty });
		}

		/// <summary>The settings file the program keeps beside its executable.</summary>
		private static TMemIniFile ProgramIni()
		{
			return new TMemIniFile(Path.ChangeExtension(Application.ExecutablePath, ".ini"));
		}

		[Fact]
		public void RecentFileItemsComeFromTheIni()
		{
			string a = MainFormTests.MakeFile("recent-a.txt", "a"), b = MainFormTests.MakeFile("recent-b.txt", "b");
			using (TMemIniFile ini = ProgramIni()) {
				for (int i = 1; i <= 16; i++)
					ini.WriteStringUTF7("HIST", "FILE" + i, "");
				ini.WriteStringUTF7("HIST", "FILE1", a);
				ini.WriteStringUTF7("HIST", "FILE2", Path.Combine(Path.GetTempPath(), "recent-missing.txt"));
				ini.WriteStringUTF7("HIST", "FILE3", b);
				ini.UpdateFile();
			}
			TPrinelorTabForm form = MainFormTests.NewMainForm();
			MenuItem parent = Item(form, "MenuOpenParent");
			Popup(parent);
			Assert.Equal("&0 " + a, parent.MenuItems[0].Text);
			Assert.Equal("&1 " + b, parent.MenuItems[1].Text);
			Assert.False(parent.MenuItems[2].Visible);
			parent.MenuItems[1].PerformClick();
			Assert.Equal(b, form.GetSelectedTab().ToolTipText);
			form.Dispose();
		}

		[Fact]
		public void FindHistoryKeepsTheNewestSearchFirst()
		{
			using (TMemIniFile ini = ProgramIni()) {
				ini.WriteStringUTF7("SEARCH", "FIND0", "x");
				ini.WriteStringUTF7("SEARCH", "FIND1", "y");
				ini.UpdateFile();
			}
			TPrinelorTabForm form = MainFormTests.NewMainForm();
			EditorWith(form, "text");
			TNotePadSearch.FindString = "y";
			using (Timer timer = new Timer()) {
				timer.Interval = 200;
				timer.Tick += delegate {
					foreach (Form open in Application.OpenForms) {
						if (open is EditorDialogs.SearchForm) {
							open.DialogResult = DialogResult.OK;
							break;
						}
					}
				};
				timer.Start();
				Item(form, "MenuFind").PerformClick();
			}
			using (TMemIniFile ini = ProgramIni()) {
				Assert.Equal("y", ini.ReadStringUTF7("SEARCH", "FIND0", ""));
				Assert.Equal("x", ini.ReadStringUTF7("SEARCH", "FIND1", ""));
				Assert.Equal("", ini.ReadStringUTF7("SEARCH", "FIND2", ""));
			}
			form.Dispose();
		}

		[Fact]
		public void WordWrapAndModeItemsReachTheEditors()
		{
			TPrinelorTabForm form = MainFormTests.NewMainForm();
			TNotePad first = form.GetActiveEditor();
			string path = MainFormTests.MakeFile("wrap-second.txt", new string('*', 120));
			form.AcceptFile(path, TFileCode.fcNONE);
			TNotePad second = form.GetActiveEditor();
			Assert.NotSame(first, second);
			Item(form, "MenuWrapCount").PerformClick();
			Assert.Equal(TWordWrap.Count, first.WordWrap);
			Assert.Equal(TWordWrap.Count, second.WordWrap);
			Assert.True(Item(form, "MenuWrapCount").Checked);
			Item(form, "MenuWrapNone").PerformClick();
			Assert.Equal(TWordWrap.None, first.WordWrap);
			Item(form, "menuModeHtml").PerformClick();
			Assert.Same(TNotePad.ModeHtml, second.CurrentMode);
			form.Dispose();
		}
	}
}
