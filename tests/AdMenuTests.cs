/*
 * Runs the AdMenu shell handler the way the shell does. Test files are written under Dir and
 * offered through a hand-built TDropDataObject. Initialize is called, then QueryContextMenu, and
 * after that GetCommandString or InvokeCommand. InvokeFrom loads a separate copy of the DLL in its
 * own folder, so the handler can find the Prinelor.exe placed beside that copy. The tests check
 * which files get a menu item, the help text, the verbs that are rejected, and that each file is
 * opened.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using AdMenuGy;
using ShellHost;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The shared xUnit collection keeps these tests from running at the same time as the other
	/// Prinelor tests.
	/// </summary>
	[Collection("Prinelor")]
	public class AdMenuTests
	{
		private const int E_FAIL = unchecked((int)0x80004005);
		private const int E_INVALIDARG = unchecked((int)0x80070057);
		private static readonly string Dir = Path.Combine(TestRun.Dir, "admenu");

		private static string MakeFile(string name, byte[] content)
		{
			Directory.CreateDirectory(Dir);
			string path = Path.Combine(Dir, name);
			File.WriteAllBytes(path, content);
			return path;
		}

		/// <summary>Offers the files as Explorer does and returns the handler and its QueryContextMenu count.</summary>
		private static int Query(out AdMenu handler, int flags, params string[] files)
		{
			TDropDataObject data = new TDropDataObject(files);
			handler = new AdMenu();
			Assert.Equal(0, ((IShellExtInit)handler).Initialize(IntPtr.Zero, data.Pointer, 0));
			// The HDROP block is freed right after Initialize, so the later calls depend only on
			// what Initialize read.
			data.Free();
			// The menu handle 1 is passed as a plain number; the count returned is what the tests
			// compare, 1 for one added item and 0 for none.
			return ((IContextMenu)handler).QueryContextMenu(1, 0, 1, 0x7FFF, flags);
		}

		[Fact]
		public void TextFilesGetOneItemWithHelpText()
		{
			AdMenu handler;
			string a = MakeFile("a.txt", Encoding.UTF8.GetBytes("abc\r\n\tdef"));
			string b = MakeFile("b.cs", Encoding.UTF8.GetBytes("class X {}"));
			Assert.Equal(1, Query(out handler, 0, a, b));
			StringBuilder help = new StringBuilder(256);
			Assert.Equal(0, ((IContextMenu)handler).GetCommandString(0, 5, 0, help, help.Capacity));
			Assert.Equal("ぎょえで開く", help.ToString());
			// There is only one item, so command offset 1 is rejected.
			Assert.Equal(E_INVALIDARG, ((IContextMenu)handler).GetCommandString(1, 5, 0, new StringBuilder(256), 256));
		}

		[Theory]
		[InlineData(new byte[] { 0x41, 0x00, 0x42 }, 0)]
		[InlineData(new byte[] { 0x41, 0x08, 0x1B }, 1)]
		[InlineData(new byte[] { 0xFF, 0xFE, 0x41, 0x00 }, 1)]
		[InlineData(new byte[0], 1)]
		public void FileHeaderDecidesTheItem(byte[] content, int expected)
		{
			AdMenu handler;
			string text = MakeFile("t.txt", Encoding.ASCII.GetBytes("text"));
			// The hex of the content goes into the name, so each case gets its own file, for
			// example "probe41-00-42.dat", and an empty content gives "probe.dat".
			string probe = MakeFile("probe" + BitConverter.ToString(content) + ".dat", content);
			// The item appears only if both files pass. Among these cases only the content holding
			// a NUL byte removes it; other control bytes, a leading FF FE and an empty file all
			// keep it.
			Assert.Equal(expected, Query(out handler, 0, text, probe));
		}

		[Fact]
		public void ControlByteAfterTheHeaderIsText()
		{
			AdMenu handler;
			byte[] content = Encoding.ASCII.GetBytes(new string('x', 40));
			// A NUL at index 35 of a 40-byte file does not take the item away.
			content[35] = 0;
			Assert.Equal(1, Query(out handler, 0, MakeFile("late.txt", content)));
		}

		[Fact]
		public void MissingFileAndOtherMenuKindsGetNoItem()
		{
			AdMenu handler;
			string text = MakeFile("k.txt", Encoding.ASCII.GetBytes("text"));
			Assert.Equal(0, Query(out handler, 0, Path.Combine(Dir, "missing.txt")));
			// Flag 0x1 on its own suppresses the item, but 0x4 together with it brings it back.
			Assert.Equal(0, Query(out handler, 0x1, text));
			Assert.Equal(1, Query(out handler, 0x4 | 0x1, text));
		}

		[Fact]
		public void InvokeRejectsOtherVerbs()
		{
			AdMenu handler;
			Query(out handler, 0, MakeFile("v.txt", Encoding.ASCII.GetBytes("text")));
			INVOKECOMMANDINFO ici = new INVOKECOMMANDINFO();
			// A verb above 0xFFFF gives E_FAIL, while command offset 1, which has no item, gives
			// E_INVALIDARG.
			ici.verb = (IntPtr)0x10000;
			Assert.Equal(E_FAIL, ((IContextMenu)handler).InvokeCommand(ref ici));
			ici.verb = (IntPtr)1;
			Assert.Equal(E_INVALIDARG, ((IContextMenu)handler).InvokeCommand(ref ici));
		}

		/// <summary>
		/// Loads a copy of AdMenuGy.dll from dir (so that its code base is there), offers it the
		/// files and calls InvokeCommand with verb 0, with "/" as the working directory.
		/// </summary>
		private static int InvokeFrom(string dir, params string[] files)
		{
			Directory.CreateDirectory(dir);
			string dll = Path.Combine(dir, "AdMenuGy.dll");
			// Copying the DLL makes its location the new folder, which is where the handler looks
			// for the editor.
			File.Copy(typeof(AdMenu).Assembly.Location, dll, true);
			// The shell32 stand-in is linked, not copied, so that the copy shares its kernel32 blocks.
			string shell32 = Path.Combine(Path.GetDirectoryName(typeof(AdMenu).Assembly.Location), "libshell32.so");
			Process.Start("ln", "-sf \"" + shell32 + "\" \"" + dir + "\"").WaitForExit();
			// LoadFile gives types separate from the AdMenuGy the tests were compiled against, so
			// every call below goes through reflection instead of casts.
			Assembly asm = Assembly.LoadFile(dll);
			object handler = asm.CreateInstance("AdMenuGy.AdMenu");
			TDropDataObject data = new TDropDataObject(files);
			asm.GetType("AdMenuGy.IShellExtInit").GetMethod("Initialize").Invoke(handler, new object[] { IntPtr.Zero, data.Pointer, 0 });
			// A default INVOKECOMMANDINFO has verb 0, the handler's only command.
			object[] args = { Activator.CreateInstance(asm.GetType("AdMenuGy.INVOKECOMMANDINFO")) };
			string cwd = Environment.CurrentDirectory;
			// The working directory is set to "/" for the call and restored in finally, along with
			// freeing the drop data, whether the call returns or throws.
			Environment.CurrentDirectory = "/";
			try {
				return (int)asm.GetType("AdMenuGy.IContextMenu").GetMethod("InvokeCommand").Invoke(handler, args);
			} finally {
				Environment.CurrentDirectory = cwd;
				data.Free();
			}
		}

		[Fact]
		public void InvokeOpensEachFileInTheEditorBesideTheDll()
		{
			string a = MakeFile("open a 開く.txt", Encoding.ASCII.GetBytes("a"));
			string b = MakeFile("open b.txt", Encoding.ASCII.GetBytes("b"));
			string dir = Path.Combine(Dir, "with-editor");
			Directory.CreateDirectory(dir);
			string log = Path.Combine(dir, "opened.log");
			File.Delete(log);
			// The editor beside the DLL is replaced by a script that logs the file it is given.
			string editor = Path.Combine(dir, "Prinelor.exe");
			File.WriteAllText(editor, "#!/bin/sh\necho \"$1\" >> \"" + log + "\"\n");
			Process.Start("chmod", "+x \"" + editor + "\"").WaitForExit();
			Assert.Equal(0, InvokeFrom(dir, a, b));
			// The editor runs as separate processes, so the test waits up to 50 × 100 ms for both
			// lines; sorting then removes any dependence on which file was written first.
			for (int i = 0; i < 50 && (!File.Exists(log) || File.ReadAllLines(log).Length < 2); i++)
				System.Threading.Thread.Sleep(100);
			string[] opened = File.ReadAllLines(log);
			Array.Sort(opened);
			Assert.Equal(new string[] { a, b }, opened);

			// A folder with no Prinelor.exe beside the DLL makes InvokeCommand return E_FAIL.
			Assert.Equal(E_FAIL, InvokeFrom(Path.Combine(Dir, "without-editor"), a));
		}
	}
}
