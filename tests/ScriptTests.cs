using System.IO;
using System.Windows.Forms;
using EncodingOperation;
using MainForm;
using NotePad;
using Xunit;

namespace Tests
{
	/// <summary>Scripts run through TScriptEngine as the script menu runs them.</summary>
	public class ScriptTests : System.IDisposable
	{
		private static TNotePad Document(string text)
		{
			TNotePad editor = MainFormTests.NewMainForm().GetActiveEditor();
			editor.LoadFromString(text);
			return editor;
		}

		public ScriptTests()
		{
			Prinelor.FPrinelorTabForm = null;
		}

		public void Dispose()
		{
			if (Prinelor.FPrinelorTabForm != null)
				Prinelor.FPrinelorTabForm.Dispose();
		}

		private static string Script(string name, string code)
		{
			return MainFormTests.MakeFile(name, code);
		}

		[Fact]
		public void ScriptsChangeTheDocument()
		{
			TNotePad editor = Document("abc def");
			TScriptEngine.AcceptCode(Script("set.js", "Document.Text = Document.Text + '!';"), TFileCode.fcNONE);
			Assert.Equal("abc def!", editor.Text);
			editor.Select(4, 3);
			TScriptEngine.AcceptCode(Script("sel.js", "document.SelectedText = '[' + Document.SelectedText.toUpperCase() + ']';"), TFileCode.fcNONE);
			Assert.Equal("abc [DEF]!", editor.Text);
			Assert.Equal(0, Prinelor.ScriptCount);
		}

		[Fact]
		public void ScriptWithASyntaxErrorRunsNothing()
		{
			TNotePad editor = Document("keep");
			EngineTests.CloseMessageBoxes(delegate {
				TScriptEngine.AcceptCode(Script("bad.js", "Document.Text = 'x';\nvar = ;"), TFileCode.fcNONE);
				return 0;
			});
			Assert.Equal("keep", editor.Text);
			Assert.Equal(0, Prinelor.ScriptCount);
		}

		[Fact]
		public void CompiledScriptRunsFromItsDll()
		{
			TNotePad editor = Document("compiled");
			string script = Script("tocompile.js", "Document.Text = Document.Text.length + ':' + Document.Text;");
			EngineTests.CloseMessageBoxes(delegate {
				TScriptEngine.BuildAssembly(script, TFileCode.fcNONE);
				return 0;
			});
			string dll = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "JScript.tocompile.dll");
			Assert.True(File.Exists(dll));
			Assert.Equal("compiled", editor.Text);
			TScriptEngine.AcceptAssembly(dll, "JScript.tocompile");
			Assert.Equal("8:compiled", editor.Text);
			Assert.Equal(0, Prinelor.ScriptCount);
		}

		[Fact]
		public void ScriptObjectsShowDialogsAndControls()
		{
			TNotePad editor = Document("");
			bool shown = false;
			using (Timer timer = new Timer()) {
				timer.Interval = 200;
				timer.Tick += delegate {
					foreach (Form open in Application.OpenForms) {
						if (open is EditorDialogs.InputForm) {
							open.ActiveControl.Text = "answer";
							open.DialogResult = DialogResult.OK;
							break;
						}
						shown |= open.Text == "made";
					}
				};
				timer.Start();
				TScriptEngine.AcceptCode(Script("objects.js",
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
			TNotePad editor = Document("");
			TScriptEngine.AcceptCode(Script("outer.js", "Document.Text = 'outer';"), TFileCode.fcNONE);
			Prinelor.ScriptCount++;
			try {
				TScriptEngine.AcceptCode(Script("inner.js", "Document.Text = 'inner';"), TFileCode.fcNONE);
			} finally {
				Prinelor.ScriptCount--;
			}
			Assert.Equal("outer", editor.Text);
			Assert.Equal(0, Prinelor.ScriptCount);
		}
	}
}
