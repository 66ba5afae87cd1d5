using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DelphiClasses;
using EditorDialogs;
using MainForm;
using NotePad;
using Xunit;

namespace Tests
{
	/// <summary>Options, shortcut keys and the Explorer menu items of the main window.</summary>
	public class OptionTests
	{
		private static MenuItem Item(TPrinelorTabForm form, string name)
		{
			return (MenuItem)typeof(TPrinelorTabForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		/// <summary>Clicks item while a timer hands the dialog of type T to answer.</summary>
		private static void AnswerDialog<T>(MenuItem item, Action<T> answer) where T : Form
		{
			using (Timer timer = new Timer()) {
				timer.Interval = 200;
				timer.Tick += delegate {
					foreach (Form open in Application.OpenForms) {
						if (open is T && open.Modal) {
							answer((T)open);
							break;
						}
					}
				};
				timer.Start();
				item.PerformClick();
			}
		}

		private static TMemIniFile ProgramIni()
		{
			return new TMemIniFile(Path.ChangeExtension(Application.ExecutablePath, ".ini"));
		}

		[Fact]
		public void OptionsGoBackToTheEditorsAndTheIni()
		{
			TPrinelorTabForm form = MainFormTests.NewMainForm();
			string csharp = TNotePad.ModeCSharp.FileExts;
			AnswerDialog<OptionForm>(Item(form, "MenuOption"), delegate(OptionForm dialog) {
				dialog.BaseColor.ColorFore = Color.FromArgb(255, 1, 2, 3);
				dialog.BaseColor.ColorReserve = Color.FromArgb(255, 255, 128, 0);
				dialog.BaseColor.StyleReserve = FontStyle.Bold;
				string[] exts = dialog.FileExt.FileExts;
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
				using (TMemIniFile ini = ProgramIni()) {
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
			TPrinelorTabForm form = MainFormTests.NewMainForm();
			AnswerDialog<ShortCutForm>(Item(form, "MenuShortCutDialog"), delegate(ShortCutForm dialog) {
				TShortCuts keys = dialog.ShortCuts;
				keys.GoLine = Shortcut.F9;
				dialog.ShortCuts = keys;
				dialog.DialogResult = DialogResult.OK;
			});
			Assert.Equal(Shortcut.F9, Item(form, "MenuGoLine").Shortcut);
			form.Dispose();

			Prinelor.INI = ProgramIni();
			form = new TPrinelorTabForm();
			Assert.Equal(Shortcut.F9, Item(form, "MenuGoLine").Shortcut);
			AnswerDialog<ShortCutForm>(Item(form, "MenuShortCutDialog"), delegate(ShortCutForm dialog) {
				foreach (Control control in dialog.Controls)
					if (control is Button && control.Text.StartsWith("デフォルト"))
						((Button)control).PerformClick();
				dialog.DialogResult = DialogResult.OK;
			});
			TShortCuts defaults = new TShortCuts();
			defaults.ResetDefault();
			Assert.Equal(defaults.GoLine, Item(form, "MenuGoLine").Shortcut);
			Assert.Equal(defaults.Save, Item(form, "MenuSave").Shortcut);
			form.Dispose();
		}

		[Fact]
		public void ExplorerMenuItemReportsTheRegistration()
		{
			TPrinelorTabForm form = MainFormTests.NewMainForm();
			string shown = null;
			AnswerDialog<Form>(Item(form, "menuAdMenuReg"), delegate(Form box) {
				FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				shown = (string)text.GetValue(box);
				box.Close();
			});
			// Mono does not implement RegistrationServices, so registering fails here.
			Assert.False(AdMenuGy.AdMenu.UpdateRegister(false));
			Assert.Equal("エクスプローラのメニューに登録できませんでした。", shown);
			form.Dispose();
		}
	}
}
