using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DelphiClasses;
using MainForm;
using NotePad;
using Xunit;

namespace Tests
{
	[CollectionDefinition("Prinelor")]
	public class PrinelorCollection : ICollectionFixture<TestRun>
	{
	}

	/// <summary>A test that leaves no main window behind, whatever it asserted.</summary>
	public abstract class FormTest : IDisposable
	{
		public void Dispose()
		{
			if (Prinelor.FPrinelorTabForm != null && !Prinelor.FPrinelorTabForm.IsDisposed)
				Prinelor.FPrinelorTabForm.Dispose();
		}
	}

	/// <summary>
	/// One test run: it starts with no program INI, keeps its files in one folder, answers the file
	/// chooser of the comdlg32 stand-in through a zenity of its own, and removes what it wrote.
	/// </summary>
	public class TestRun : IDisposable
	{
		internal static readonly string Dir = Path.Combine(Path.GetTempPath(), "prinelor-tests-" + Process.GetCurrentProcess().Id);
		/// <summary>The program's folder: the test host's, where the program keeps its INI.</summary>
		internal static readonly string ExeDir = Path.GetDirectoryName(Application.ExecutablePath);
		internal static readonly string ProgramIni = Path.ChangeExtension(Application.ExecutablePath, ".ini");
		private readonly string[] FExeFiles;

		public TestRun()
		{
			File.Delete(ProgramIni);
			FExeFiles = Directory.GetFiles(ExeDir);
			string bin = Path.Combine(Dir, "bin");
			Directory.CreateDirectory(bin);
			// The chooser gives PRINELOR_TEST_FILE, the encoding list PRINELOR_TEST_CODE.
			File.WriteAllText(Path.Combine(bin, "zenity"), "#!/bin/sh\ncase \"$*\" in *--list*) echo \"$PRINELOR_TEST_CODE\";; *) echo \"$PRINELOR_TEST_FILE\";; esac\n");
			Process.Start("chmod", "+x \"" + Path.Combine(bin, "zenity") + "\"").WaitForExit();
			Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
		}

		public void Dispose()
		{
			foreach (string file in Directory.GetFiles(ExeDir))
				if (Array.IndexOf(FExeFiles, file) < 0)
					File.Delete(file);
			Directory.Delete(Dir, true);
		}

		internal static string MakeFile(string name, string text)
		{
			string path = Path.Combine(Dir, name);
			File.WriteAllText(path, text);
			return path;
		}

		/// <summary>
		/// The main window as Main builds it: the hidden window, then the form reading the program
		/// INI, which is removed first unless keepIni. Shown, its Load has run.
		/// </summary>
		internal static TPrinelorTabForm NewMainForm(bool show = false, bool keepIni = false)
		{
			if (!keepIni)
				File.Delete(ProgramIni);
			if (Prinelor.FInvisible == null)
				Prinelor.FInvisible = new TInvisible();
			Prinelor.INI = new TMemIniFile(ProgramIni);
			Prinelor.FPrinelorTabForm = new TPrinelorTabForm();
			if (show) {
				Prinelor.FPrinelorTabForm.Show();
				Application.DoEvents();
			}
			return Prinelor.FPrinelorTabForm;
		}

		/// <summary>The active editor of form, holding text.</summary>
		internal static TNotePad EditorWith(TPrinelorTabForm form, string text)
		{
			TNotePad editor = form.GetActiveEditor();
			editor.LoadFromString(text);
			return editor;
		}

		internal static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
		}

		internal static MenuItem Item(TPrinelorTabForm form, string name)
		{
			return (MenuItem)Field(form, name);
		}

		internal static void Popup(MenuItem parent)
		{
			typeof(MenuItem).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(parent, new object[] { EventArgs.Empty });
		}

		/// <summary>Runs action while a timer hands each modal dialog of type T to answer.</summary>
		internal static void Answer<T>(Action action, Action<T> answer) where T : Form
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
				action();
			}
		}

		/// <summary>The text a message box shows.</summary>
		internal static string BoxText(Form box)
		{
			return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
		}

		/// <summary>
		/// Handles window messages, each time going idle as the message loop does, until done says
		/// so, for at most timeout milliseconds.
		/// </summary>
		internal static bool Pump(Func<bool> done, int timeout = 10000)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done() && watch.ElapsedMilliseconds < timeout) {
				Application.DoEvents();
				Application.RaiseIdle(EventArgs.Empty);
				System.Threading.Thread.Sleep(20);
			}
			return done();
		}
	}
}
