/*
 * Checks that the option, shortcut and Explorer registration dialogs change the running form,
 * answering each modal dialog through TestRun.Answer with the item's PerformClick passed as the
 * action. Option changes are read straight back from the program ini. Shortcut changes are checked
 * again on a second form started from that ini. Static font and mode settings changed by the
 * options test are restored in a finally block.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DelphiClasses;
using EditorDialogs;
using MainForm;
using NotePad;
using Xunit;

namespace Tests
{
	/// <summary>Options, shortcut keys and the Explorer menu items of the main window.</summary>
	[Collection("Prinelor")]
	public class OptionTests : FormTest
	{
		[Fact]
		public void OptionsGoBackToTheEditorsAndTheIni()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			// The C# extension list is static, so the original is kept for the finally block.
			string csharp = TNotePad.ModeCSharp.FileExts;
			TestRun.Answer<OptionForm>(TestRun.Item(form, "MenuOption").PerformClick, delegate(OptionForm dialog) {
				dialog.BaseColor.ColorFore = Color.FromArgb(255, 1, 2, 3);
				dialog.BaseColor.ColorReserve = Color.FromArgb(255, 255, 128, 0);
				dialog.BaseColor.StyleReserve = FontStyle.Bold;
				string[] exts = dialog.FileExt.FileExts;
				// Entry 1 of the extension array is set to cs;csx, and the assertions expect each
				// extension to be stored with a leading dot, as .cs;.csx.
				exts[1] = "cs;csx";
				dialog.FileExt.FileExts = exts;
				dialog.DialogResult = DialogResult.OK;
			});
			try {
				Assert.Equal(Color.FromArgb(255, 1, 2, 3).ToArgb(), Prinelor.Options.ForeColor.ToArgb());
				Assert.Equal(Color.FromArgb(255, 1, 2, 3).ToArgb(), form.GetActiveEditor().Options.ForeColor.ToArgb());
				Assert.Equal(Color.FromArgb(255, 255, 128, 0).ToArgb(), TNotepadFonts.ColorReserve.ToArgb());
				Assert.Equal(FontStyle.Bold, TNotepadFonts.StyleReserve);
				Assert.Equal(".cs;.csx", TNotePad.ModeCSharp.FileExts);
				using (TMemIniFile ini = new TMemIniFile(TestRun.ProgramIni)) {
					// Colours are stored in the ini as ARGB integers and the font style as its
					// enum value.
					Assert.Equal(Color.FromArgb(255, 1, 2, 3).ToArgb(), ini.ReadInteger("COLOR", "FORE", 0));
					Assert.Equal(Color.FromArgb(255, 255, 128, 0).ToArgb(), ini.ReadInteger("HIGHLIGHT", "RESERVE", 0));
					Assert.Equal((int)FontStyle.Bold, ini.ReadInteger("FONTSTYLE", "RESERVE", 0));
					Assert.Equal(".cs;.csx", ini.ReadStringUTF7("MODECSHARP", "EXT", ""));
				}
			} finally {
				TNotepadFonts.ColorReserve = Color.Empty;
				TNotepadFonts.StyleReserve = FontStyle.Regular;
				TNotePad.ModeCSharp.FileExts = csharp;
				form.Dispose();
			}
		}

		[Fact]
		public void ChangedShortcutSurvivesARestartAndDefaultRestoresIt()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			TestRun.Answer<ShortCutForm>(TestRun.Item(form, "MenuShortCutDialog").PerformClick, delegate(ShortCutForm dialog) {
				TShortCuts keys = dialog.ShortCuts;
				keys.GoLine = Shortcut.F9;
				dialog.ShortCuts = keys;
				dialog.DialogResult = DialogResult.OK;
			});
			Assert.Equal(Shortcut.F9, TestRun.Item(form, "MenuGoLine").Shortcut);
			form.Dispose();

			form = TestRun.NewMainForm(false, true);
			Assert.Equal(Shortcut.F9, TestRun.Item(form, "MenuGoLine").Shortcut);
			TestRun.Answer<ShortCutForm>(TestRun.Item(form, "MenuShortCutDialog").PerformClick, delegate(ShortCutForm dialog) {
				// The default button is found among the dialog's direct controls by its caption
				// prefix and clicked before confirming.
				foreach (Control control in dialog.Controls)
					if (control is Button && control.Text.StartsWith("デフォルト"))
						((Button)control).PerformClick();
				dialog.DialogResult = DialogResult.OK;
			});
			// A fresh TShortCuts reset to its defaults supplies the expected keys.
			TShortCuts defaults = new TShortCuts();
			defaults.ResetDefault();
			Assert.Equal(defaults.GoLine, TestRun.Item(form, "MenuGoLine").Shortcut);
			Assert.Equal(defaults.Save, TestRun.Item(form, "MenuSave").Shortcut);
			form.Dispose();
		}

		[Fact]
		public void ExplorerMenuItemReportsTheRegistration()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			string shown = null;
			// The item shows a message box, whose text is captured before the box is closed.
			TestRun.Answer<Form>(TestRun.Item(form, "menuAdMenuReg").PerformClick, delegate(Form box) {
				shown = TestRun.BoxText(box);
				box.Close();
			});
			// Mono does not implement RegistrationServices, so registering fails here.
			Assert.False(AdMenuGy.AdMenu.UpdateRegister(false));
			Assert.Equal("エクスプローラのメニューに登録できませんでした。", shown);
			form.Dispose();
		}
	}
}
