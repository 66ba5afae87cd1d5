using System.IO;
using System.Windows.Forms;
using CustomControls;
using Extenders;
using Xunit;
using funcs = EditorDialogs.Classes.funcs;

namespace Tests
{
	public class MainFormTests
	{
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
			Assert.Equal("Ctrl+S", TMenuIcon.GetMenuShortCut(item));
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
