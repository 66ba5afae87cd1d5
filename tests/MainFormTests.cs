using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CustomControls;
using DelphiClasses;
using EncodingOperation;
using Extenders;
using MainForm;
using Xunit;
using funcs = EditorDialogs.Classes.funcs;

namespace Tests
{
	public class MainFormTests
	{
		/// <summary>The main window as Main builds it, with its settings in a fresh INI.</summary>
		internal static TPrinelorTabForm NewMainForm()
		{
			string ini = Path.Combine(Path.GetTempPath(), "prinelor-form-" + Guid.NewGuid().ToString("N") + ".ini");
			Prinelor.INI = new TMemIniFile(ini);
			Prinelor.FPrinelorTabForm = new TPrinelorTabForm();
			return Prinelor.FPrinelorTabForm;
		}

		internal static string MakeFile(string name, string text)
		{
			string path = Path.Combine(Path.GetTempPath(), name);
			File.WriteAllText(path, text);
			return path;
		}

		[Fact]
		public void StartOpensEachFileInATabWithItsPathAsToolTip()
		{
			TPrinelorTabForm form = NewMainForm();
			string a = MakeFile("start-a.txt", "a\r\n"), b = MakeFile("start-b.cs", "class B {}\r\n");
			form.AcceptFile(a, TFileCode.fcNONE);
			form.AcceptFile(b, TFileCode.fcNONE);
			TabControl.TabPageCollection pages = ((TabControl)form.GetSelectedTab().Parent).TabPages;
			Assert.Equal(2, pages.Count);
			Assert.Equal(a, pages[0].ToolTipText);
			Assert.Equal(b, pages[1].ToolTipText);
			Assert.Equal("start-b.cs", pages[1].Text.TrimStart('*'));
			form.Dispose();
		}

		private class TInvisibleProbe : TInvisible
		{
			public void Receive(ref Message m)
			{
				WndProc(ref m);
			}
		}

		[Fact]
		public void SetTextQueuesThePathForTheRunningCopy()
		{
			TInvisibleProbe invisible = new TInvisibleProbe();
			Prinelor.FAcceptedList.Clear();
			IntPtr text = Marshal.StringToHGlobalAuto("/tmp/queued.txt");
			IntPtr empty = Marshal.StringToHGlobalAuto("");
			try {
				Message m = Message.Create(invisible.Handle, 0x000C, IntPtr.Zero, text);
				invisible.Receive(ref m);
				m = Message.Create(invisible.Handle, 0x000C, IntPtr.Zero, empty);
				invisible.Receive(ref m);
				Assert.Equal(new string[] { "/tmp/queued.txt" }, new ArrayList(Prinelor.FAcceptedList).ToArray(typeof(string)));
			} finally {
				Marshal.FreeHGlobal(text);
				Marshal.FreeHGlobal(empty);
				Prinelor.FAcceptedList.Clear();
				invisible.Dispose();
			}
		}

		[Fact]
		public void ClipboardHistoryKeepsTheNewestSixteen()
		{
			TPrinelorTabForm form = NewMainForm();
			for (int i = 0; i < 17; i++) {
				Clipboard.SetText("clip" + i);
				form.ClipChange();
			}
			Assert.True(form.FCanPaste);
			ArrayList history = (ArrayList)typeof(TPrinelorTabForm).GetField("FClipArray", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
			Assert.Equal(16, history.Count);
			Assert.Equal("clip16", history[0]);
			Assert.Equal("clip1", history[15]);
			form.Dispose();
		}
		[Fact]
		public void DroppedTabMovesToTheTabUnderIt()
		{
			TCustomTabControl tabs = new TCustomTabControl();
			TabPage a = new TabPage("a"), b = new TabPage("b"), c = new TabPage("c");
			tabs.TabPages.AddRange(new TabPage[] { a, b, c });
			tabs.MoveTab(c, a);
			Assert.Equal(new TabPage[] { c, a, b }, new TabPage[] { tabs.TabPages[0], tabs.TabPages[1], tabs.TabPages[2] });
			Assert.Same(c, tabs.SelectedTab);
			tabs.MoveTab(a, null);
			Assert.Equal(1, tabs.IndexOfTab(a));
		}

		[Fact]
		public void MenuShortCutText()
		{
			MenuItem item = new MenuItem("保存(&S)");
			Assert.Equal("", TMenuIcon.GetMenuShortCut(item));
			item.Shortcut = Shortcut.CtrlS;
			Assert.Equal("\tCtrl+S", TMenuIcon.GetMenuShortCut(item));
		}

		[Fact]
		public void TabCaptionAndLongName()
		{
			Assert.Equal("", funcs.TabShort(""));
			Assert.Equal("b.txt", funcs.TabShort(Path.Combine("/tmp", "a", "b.txt")));
			Assert.Equal(Path.Combine(Directory.GetCurrentDirectory(), "x.txt"), funcs.GetLongName("x.txt"));
		}
	}
}
