/*
 * Runs JScript files through the script menus and TScriptEngine.AcceptCode against the active
 * editor, then checks the editor text, the recent and compiled script menu items, and the messages
 * shown. Modal dialogs are answered by timers that poll Application.OpenForms while the blocking
 * call runs. Most tests end by checking that Prinelor.ScriptCount, the counter that marks a script
 * as running, is back to 0.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EditorDialogs;
using EncodingOperation;
using MainForm;
using NotePad;
using Xunit;

namespace Tests
{
	/// <summary>Scripts run from the script menu and through TScriptEngine.</summary>
	[Collection("Prinelor")]
	public class ScriptTests : FormTest
	{
		[Fact]
		public void OpenedScriptRunsAndBecomesRecentScript0()
		{
			TPrinelorTabForm form = TestRun.NewMainForm(true);
			TNotePad editor = TestRun.EditorWith(form, "abc def");
			// Selects "def" (start 4, length 3), which the script wraps as "[DEF]" before it
			// appends "!" to the whole text.
			editor.Select(4, 3);
			string script = TestRun.MakeFile("sel.js", "Document.SelectedText = '[' + Document.SelectedText.toUpperCase() + ']'; Document.Text = Document.Text + '!';");
			MainFormTests.Choose(TestRun.Item(form, "MenuOpenScript"), script, "自動選択");
			Assert.Equal("abc [DEF]!", editor.Text);
			MenuItem recent = TestRun.Item(form, "MenuMacroParent");
			// The recent list is filled when the parent menu pops up, so OnPopup is raised before
			// its first item is read.
			TestRun.Popup(recent);
			Assert.Equal("&0 " + script, recent.MenuItems[0].Text);
			// Selecting "abc" and rerunning item 0 adds "[ABC]" and a second "!", which shows that
			// the same file ran again.
			editor.Select(0, 3);
			recent.MenuItems[0].PerformClick();
			Assert.Equal("[ABC] [DEF]!!", editor.Text);
			Assert.Equal(0, Prinelor.ScriptCount);
		}

		[Fact]
		public void RunThisScriptRunsTheDocumentItself()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			form.AcceptFile(TestRun.MakeFile("this.js", "Document.Text = 'ran ' + Document.Text.length;"), TFileCode.fcNONE);
			TestRun.Item(form, "MenuScriptRunThis").PerformClick();
			// The script reads its own 46-character source as Document.Text, so that length is
			// what it writes.
			Assert.Equal("ran 46", form.GetActiveEditor().Text);
		}

		[Fact]
		public void CompiledScriptIsWrittenAndRunsFromTheMenuAsD0()
		{
			string dll = Path.Combine(TestRun.ExeDir, "JScript.tocompile.dll");
			// Deleting any earlier build first means the File.Exists check proves that this run
			// wrote the DLL.
			File.Delete(dll);
			TPrinelorTabForm form = TestRun.NewMainForm();
			form.AcceptFile(TestRun.MakeFile("tocompile.js", "Document.Text = Document.Text.length + ':' + Document.Text;"), TFileCode.fcNONE);
			string shown = null;
			TestRun.Answer<Form>(() => TestRun.Item(form, "MenuCompile").PerformClick(), delegate(Form box) {
				shown = TestRun.BoxText(box);
				box.Close();
			});
			Assert.True(File.Exists(dll));
			Assert.StartsWith("コンパイル完了", shown);
			TNotePad editor = TestRun.EditorWith(form, "compiled");
			TestRun.Answer<CompiledForm>(() => TestRun.Item(form, "MenuRegCompiled").PerformClick(), delegate(CompiledForm dialog) {
				// The path slots keep their file chooser button.
				object slots = ((PropertyGrid)TestRun.Field(dialog, "propertyGrid1")).SelectedObject;
				Assert.Contains(System.ComponentModel.TypeDescriptor.GetProperties(slots).Cast<System.ComponentModel.PropertyDescriptor>(), slot => slot.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) != null);
				string[] names = dialog.PathNames;
				names[0] = dll;
				dialog.PathNames = names;
				dialog.DialogResult = DialogResult.OK;
			});
			MenuItem d0 = TestRun.Item(form, "MenuCompiledParent").MenuItems[0];
			Assert.True(d0.Visible);
			Assert.Equal("&0 JScript.tocompile", d0.Text);
			d0.PerformClick();
			// The compiled script puts the text's length before it: "compiled" has 8 characters.
			Assert.Equal("8:compiled", editor.Text);
			Assert.Equal(0, Prinelor.ScriptCount);
		}

		[Fact]
		public void ScriptWithASyntaxErrorRunsNothing()
		{
			TPrinelorTabForm form = TestRun.NewMainForm();
			TNotePad editor = TestRun.EditorWith(form, "keep");
			string shown = null;
			TestRun.Answer<Form>(() => TScriptEngine.AcceptCode(TestRun.MakeFile("bad.js", "Document.Text = 'x';\nvar = ;"), TFileCode.fcNONE), delegate(Form box) {
				shown = TestRun.BoxText(box);
				box.Close();
			});
			Assert.Equal("keep", editor.Text);
			Assert.StartsWith("エラー(2,", shown);
			Assert.Equal(0, Prinelor.ScriptCount);
		}

		[Fact]
		public void ScriptObjectsShowDialogsAndControls()
		{
			TNotePad editor = TestRun.EditorWith(TestRun.NewMainForm(), "");
			bool shown = false;
			using (Timer timer = new Timer()) {
				timer.Interval = 200;
				timer.Tick += delegate {
					foreach (Form open in Application.OpenForms) {
						// Only the input dialog is answered, and the loop stops there; forms
						// before it are checked for the one titled "made" that the script created
						// and showed.
						if (open is InputForm) {
							open.ActiveControl.Text = "answer";
							open.DialogResult = DialogResult.OK;
							break;
						}
						shown |= open.Text == "made";
					}
				};
				timer.Start();
				TScriptEngine.AcceptCode(TestRun.MakeFile("objects.js",
					"var f = Command.NewControlOf(System.Windows.Forms.Form); f.Text = 'made'; f.Show();\n" +
					"Document.Text = Dialog.Input('?');"), TFileCode.fcNONE);
			}
			Assert.Equal("answer", editor.Text);
			Assert.True(shown);
			// The controls a script made are released when it ends.
			foreach (Form open in Application.OpenForms)
				Assert.NotEqual("made", open.Text);
		}

		[Fact]
		public void ARunningScriptBlocksAnother()
		{
			TNotePad editor = TestRun.EditorWith(TestRun.NewMainForm(), "");
			TScriptEngine.AcceptCode(TestRun.MakeFile("outer.js", "Document.Text = 'outer';"), TFileCode.fcNONE);
			// Raising the counter by hand makes the engine see a script as running, so inner.js
			// must leave the text as outer.js set it; the finally block brings the counter back to
			// 0.
			Prinelor.ScriptCount++;
			try {
				TScriptEngine.AcceptCode(TestRun.MakeFile("inner.js", "Document.Text = 'inner';"), TFileCode.fcNONE);
			} finally {
				Prinelor.ScriptCount--;
			}
			Assert.Equal("outer", editor.Text);
			Assert.Equal(0, Prinelor.ScriptCount);
		}
	}
}
