/*
 * Checks the editor core end to end: the TNotePad control's editing and undo, the TNotePadString
 * buffer, selection and box editing, search and replace through TNotePadSearch, colouring by each
 * mode's parser, wrapping, and the helper classes for string lists, file encodings and INI files.
 * Tokens drives a parser directly and reads the shared LineTokens buffer. CloseMessageBoxes lets
 * the code under test show modal boxes without blocking. xUnit makes a new instance for each test
 * and disposes it afterwards, so Dispose frees the controls made by that test.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DelphiClasses;
using EncodingOperation;
using NotePad;
using NotePad.Classes.Parser;
using NotePad.Classes.Strings;
using Xunit;

namespace Tests
{
	[Collection("Prinelor")]
	public class EngineTests : IDisposable
	{
		private readonly System.Collections.Generic.List<Control> FControls = new System.Collections.Generic.List<Control>();

		public void Dispose()
		{
			foreach (Control control in FControls)
				control.Dispose();
		}

		/// <summary>
		/// A fixed size and CreateControl give the editor a handle and a layout before any text is
		/// loaded, which the IME and wrapping tests rely on.
		/// </summary>
		private TNotePad NewEditor(string text)
		{
			TNotePad editor = new TNotePad();
			FControls.Add(editor);
			editor.Size = new System.Drawing.Size(400, 300);
			editor.CreateControl();
			editor.LoadFromString(text);
			return editor;
		}

		/// <summary>The token codes of one row after the mode's parser has parsed the text.</summary>
		private static string Tokens(TNotePadMode mode, string text, int row)
		{
			TNotePadString str = new TNotePadString();
			str.Text = text;
			TNotePadParser parser = mode.NewParser(str);
			// The whole text is parsed first, so state carried from earlier rows, such as an open
			// comment, is known before the row is coloured.
			parser.ParseRange(0, str.Count - 1);
			parser.ParseLineColor(row);
			// LineTokens is a shared static buffer longer than the row, so only the row's own
			// length is read.
			return new string(TNotePadString.LineTokens, 0, str[row].Length);
		}

		[Fact]
		public void EditingWithUndoAndRedo()
		{
			TNotePad editor = NewEditor("abc");
			editor.Select(3, 0);
			editor.SelectedText = "def";
			Assert.Equal("abcdef", editor.Text);
			Assert.True(editor.Modified);
			editor.Undo();
			Assert.Equal("abc", editor.Text);
			editor.Redo();
			Assert.Equal("abcdef", editor.Text);
		}

		[Fact]
		public void DeleteKeyRedoLeavesCaretAtTheDeletion()
		{
			TNotePadString str = new TNotePadString();
			str.Text = "abcdef";
			str.SelStart = 2;
			str.SelEnd = 2;
			// With an empty selection at 2, Delete removes the 'c'. After undo and redo, the caret
			// should be back at the deletion point, 2.
			str.InputDelKey();
			Assert.Equal("abdef", str.Text);
			str.Undo();
			str.Redo();
			Assert.Equal("abdef", str.Text);
			Assert.Equal(2, str.SelEnd);
		}

		[Fact]
		public void ImeReconversionFillsTheBufferItIsGiven()
		{
			TNotePad editor = NewEditor("abc def");
			editor.Select(0, 3);
			System.Reflection.MethodInfo request = typeof(TNotePad).GetMethod("WMImeRequest", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			// The first call passes no buffer and gets the size it needs in Result.
			object[] args = { Message.Create(editor.Handle, 0x288, (IntPtr)4, IntPtr.Zero) };
			request.Invoke(editor, args);
			int size = ((Message)args[0]).Result.ToInt32();
			// 40 bytes: a 32-byte header, then four two-byte characters, which hold the selected
			// "abc" and the NUL that PtrToStringUni stops at.
			Assert.Equal(32 + 4 * 2, size);
			IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
			try {
				args[0] = Message.Create(editor.Handle, 0x288, (IntPtr)4, buffer);
				request.Invoke(editor, args);
				Assert.Equal("abc", System.Runtime.InteropServices.Marshal.PtrToStringUni(buffer + 32));
			} finally {
				System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
			}
		}

		[Fact]
		public void StringListKeepsItsOrderAndReadsValues()
		{
			TStringList list = new TStringList();
			list.Add("b");
			list.Add("a");
			list.Add("C");
			// Sorting is switched on after the adds and reorders the items already there. With
			// case-sensitive comparison, "C" comes before "a".
			list.Sorted = true;
			list.CaseSensitive = true;
			Assert.Equal(new string[] { "C", "a", "b" }, new string[] { list[0], list[1], list[2] });
			Assert.Equal(0, list.IndexOf("C"));
			TStringList values = new TStringList();
			values.Add("");
			values.Add("novalue");
			values.Add("k=v=w");
			// An empty line and a line without '=' both give "". "k=v=w" is split at its first '='
			// only.
			Assert.Equal(new string[] { "", "", "v=w" }, new string[] { values.get_ValueFromIndex(0), values.get_ValueFromIndex(1), values.get_ValueFromIndex(2) });
		}

		[Fact]
		public void BoxSelectionAndBoxPaste()
		{
			TNotePadString str = new TNotePadString();
			str.Text = "abcd\r\nefgh\r\nijkl";
			str.BoxMode = true;
			str.SelStart = 1;
			// In "abcd\r\nefgh\r\nijkl", offset 1 is row 0 column 1 and offset 15 is row 2 column
			// 3, so the box covers columns 1 to 3 of all three rows.
			str.SelEnd = 15;
			Assert.Equal("bc\r\nfg\r\njk", str.SelText.TrimEnd('\r', '\n'));
			str.SelStart = 0;
			str.SelEnd = 0;
			// A box paste puts one pasted line on each row, starting at the caret column, so "1"
			// and "2" go in front of the first two rows.
			str.SetSelTextBox("1\r\n2");
			Assert.Equal("1abcd\r\n2efgh\r\nijkl", str.Text);
		}

		[Fact]
		public void SearchAndReplace()
		{
			TNotePad editor = NewEditor("One two one TWO");
			TNotePadSearch.soDown = true;
			TNotePadSearch.soConfirm = false;
			TNotePadSearch.soRegEx = false;
			TNotePadSearch.soIgCase = false;
			TNotePadSearch.FindString = "one";
			editor.Select(0, 0);
			Assert.True(TNotePadSearch.Search(editor));
			// With case-sensitive search, "One" at 0 is skipped and the match is "one" at 8.
			Assert.Equal(8, editor.SelectionStart);
			TNotePadSearch.soIgCase = true;
			TNotePadSearch.FindString = "t.o";
			TNotePadSearch.soRegEx = true;
			editor.Select(0, 0);
			Assert.True(TNotePadSearch.Search(editor));
			Assert.Equal("two", editor.SelectedText);
			TNotePadSearch.ReplaceString = "2";
			editor.Select(0, 0);
			// Both "two" and "TWO" match the case-insensitive pattern, so two replacements are
			// made.
			Assert.Equal(2, CloseMessageBoxes(() => TNotePadSearch.Replace(editor, true, "test")));
			Assert.Equal("One 2 one 2", editor.Text);
			// A bad pattern is told in a message box and found nothing.
			TNotePadSearch.FindString = "(";
			// "(" is an invalid pattern; the message box it causes is answered with Cancel.
			Assert.False(CloseMessageBoxes(() => TNotePadSearch.Search(editor)));
			Assert.Equal(0, CloseMessageBoxes(() => TNotePadSearch.Replace(editor, true, "test")));
			// In plain text an underscore is found as it is.
			TNotePadSearch.soRegEx = false;
			TNotePadSearch.FindString = "a_b";
			editor.LoadFromString("x a_b a_b a_b");
			Assert.True(TNotePadSearch.Search(editor));
			Assert.Equal(2, editor.SelectionStart);
			// With confirmation, No skips one hit and the loop goes on to the next.
			TNotePadSearch.soConfirm = true;
			TNotePadSearch.ReplaceString = "c";
			editor.Select(0, 0);
			// Answering No to every confirmation leaves the text unchanged, though Replace still
			// returns 3 for the three hits.
			Assert.Equal(3, CloseMessageBoxes(() => TNotePadSearch.Replace(editor, true, "test"), DialogResult.No));
			Assert.Equal("x a_b a_b a_b", editor.Text);
			// The search options are static and shared, so they are reset for the other tests.
			TNotePadSearch.soConfirm = false;
			TNotePadSearch.soIgCase = false;
		}

		/// <summary>Runs action while a timer answers each message box it shows.</summary>
		internal static T CloseMessageBoxes<T>(Func<T> action, DialogResult answer = DialogResult.Cancel)
		{
			// A Forms timer ticks on this thread's message loop, which keeps running inside a
			// modal box's own loop, so it can close the box that action is waiting on.
			using (Timer timer = new Timer()) {
				timer.Interval = 300;
				timer.Tick += delegate {
					// Each tick answers the first modal form it finds and closes it; a second box
					// is answered on a later tick.
					foreach (Form form in Application.OpenForms) {
						if (form.Modal) {
							form.DialogResult = answer;
							break;
						}
					}
				};
				timer.Start();
				return action();
			}
		}

		[Theory]
		[InlineData("cs", "class", "\"str\"", "/* a\r\nb */", "0x1F")]
		[InlineData("js", "function", "'str'", "/* a\r\nb */", "0x1F")]
		[InlineData("pas", "BEGIN", "'str'", "(* a\r\nb *)", "$1F")]
		public void ModeColouring(string ext, string reserved, string literal, string comment, string number)
		{
			TNotePadMode mode = ext == "cs" ? TNotePad.ModeCSharp : ext == "js" ? TNotePad.ModeJScript : TNotePad.ModeDelphi;
			// The comment runs onto a second row, so row 1 starts inside it. The URL is 13
			// characters long, which is the span checked below.
			string text = reserved + " " + literal + " " + number + " http://x.jp/a " + comment + " x";
			string row0 = Tokens(mode, text, 0);
			Assert.Equal(new string('\u0008', reserved.Length), row0.Substring(0, reserved.Length));
			int at = reserved.Length + 1;
			// Counting how often the first code appears shows that every character of the literal
			// shares one code.
			Assert.Equal(literal.Length, row0.Substring(at, literal.Length).Split(row0[at]).Length - 1);
			Assert.Contains(row0[at], "\u0018\u0019");
			at += literal.Length + 1;
			// Every character of the number must carry one of these three codes, with nothing else
			// left over.
			Assert.True(row0.Substring(at, number.Length).Trim('\u0017', ',', '\u0003').Length == 0, row0.Substring(at, number.Length));
			at += number.Length + 1;
			Assert.Equal(new string(row0[at], 13), row0.Substring(at, 13));
			Assert.Equal('\u0016', row0[at]);
			string row1 = Tokens(mode, text, 1);
			Assert.Contains(row1[0], " #");
			Assert.Equal(row1[0], row1[3]);
			Assert.Equal('\u000B', row1[row1.Length - 1]);
		}

		[Fact]
		public void HtmlColouring()
		{
			// Index 8 is the quote after "<a href=", 11 the closing '>', 12 the first character of
			// "text", and the last character is inside the open comment.
			string row0 = Tokens(TNotePad.ModeHtml, "<a href='x'>text<!-- c\r\nd --> t", 0);
			Assert.Equal(')', row0[0]);
			Assert.Equal('\u0018', row0[8]);
			Assert.Equal('*', row0[11]);
			Assert.Equal('\u000B', row0[12]);
			Assert.Equal('&', row0[row0.Length - 1]);
			string row1 = Tokens(TNotePad.ModeHtml, "<a href='x'>text<!-- c\r\nd --> t", 1);
			// Row 1 is "d --> t": the end of the comment takes five characters, the space has its
			// own code and 't' has another.
			Assert.Equal("&&&&&\n\u000B", row1);
		}

		[Fact]
		public void HtmlTagSplitOverAWrapColoursOnlyTheTag()
		{
			TNotePadString str = new TNotePadString();
			str.Text = "<p>abcdefghijklmnop</p>";
			// At 20 cells the row breaks after "<p>abcdefghijklmnop<", so row 1 is "/p>", the rest
			// of a tag that began on row 0.
			str.WrapByte = 20;
			TNotePadParser parser = TNotePad.ModeHtml.NewParser(str);
			parser.ParseRange(0, str.Count - 1);
			parser.ParseLineColor(1);
			string row1 = new string(TNotePadString.LineTokens, 0, str[1].Length);
			Assert.Equal("))*", row1);
		}

		[Fact]
		public void ReserveListsAndExtensions()
		{
			Assert.Equal('\u0008', Tokens(TNotePad.ModeCSharp, "override", 0)[0]);
			Assert.Equal('\u0008', Tokens(TNotePad.ModeCSharp, "interface", 0)[0]);
			Assert.Equal('\u0008', Tokens(TNotePad.ModeCSharp, "volatile", 0)[0]);
			// C# and JScript reserved words match only in their exact case, while Delphi's match
			// in any case.
			Assert.Equal('\u000B', Tokens(TNotePad.ModeCSharp, "Class", 0)[0]);
			Assert.Equal('\u000B', Tokens(TNotePad.ModeJScript, "Var", 0)[0]);
			Assert.Equal('\u0008', Tokens(TNotePad.ModeDelphi, "Begin", 0)[0]);
			TNotePad.ModeCSharp.FileExts = "cs";
			TNotePad.ModeHtml.FileExts = "htm;html";
			TNotePad.ModeDelphi.FileExts = "pas";
			TNotePad editor = NewEditor("");
			// The ".CS" extension matches "cs", so the extension test ignores case; a path with no
			// listed extension gets ModeDefault.
			editor.SetModeFromPath("X.CS");
			Assert.Same(TNotePad.ModeCSharp, editor.CurrentMode);
			editor.SetModeFromPath("a.htm");
			Assert.Same(TNotePad.ModeHtml, editor.CurrentMode);
			editor.SetModeFromPath("a.pas");
			Assert.Same(TNotePad.ModeDelphi, editor.CurrentMode);
			editor.SetModeFromPath("a.txt");
			Assert.Same(TNotePad.ModeDefault, editor.CurrentMode);
		}

		[Fact]
		public void FullWidthDigitsFormOneWord()
		{
			// From index 3, inside the full-width digits, the word found is the three digits at 2
			// to 4, not the Latin letters around them.
			TLineParser parser = new TLineParser("ab１２３cd", 3);
			Assert.Equal(2, parser.Start);
			Assert.Equal(3, parser.Length);
			Assert.Equal("\u000E\u000E\u000E", Tokens(TNotePad.ModeDefault, "１２３", 0));
		}

		[Fact]
		public void WordWrapByCount()
		{
			TNotePad editor = NewEditor(new string('*', 50) + "\r\nb");
			// The count is set before wrapping is switched on.
			editor.WordWrapCount = 20;
			editor.WordWrap = TWordWrap.Count;
			editor.Refresh();
			Assert.Equal(new string('*', 50) + "\r\nb", editor.Text);
			// Wrapping changes only the displayed rows: Text keeps the 50 stars, while
			// GetReturnedString splits them 20 + 20 + 10 with CRLF.
			Assert.Equal(new string('*', 20) + "\r\n" + new string('*', 20) + "\r\n" + new string('*', 10) + "\r\nb", editor.GetReturnedString());
		}

		[Fact]
		public void EncodingsRoundTripAndDetection()
		{
			string text = "あいう漢字 abc\r\nテスト";
			string path = Path.Combine(TestRun.Dir, "enc.txt");
			foreach (TFileCode code in Enum.GetValues(typeof(TFileCode))) {
				if (code == TFileCode.fcNONE || code == TFileCode.fcAuto)
					continue;
				// ASCII gets an ASCII-only sample and fc1251 a Cyrillic one, so that each sample
				// can be written in its encoding.
				string sample = code == TFileCode.fcASCII ? "abc\r\ndef" : code == TFileCode.fc1251 ? "Привет\r\nabc" : text;
				Assert.True(TextFileEncoding.SaveToFile(path, sample, code), code.ToString());
				TFileCode given = code;
				Assert.Equal(sample, TextFileEncoding.LoadFromFile(path, ref given, false));
				// Detection is not checked for 1251 and UTF-7. For ASCII only the text is
				// compared, since the detected code may differ.
				if (code != TFileCode.fc1251 && code != TFileCode.fcUTF7) {
					TFileCode detected = TFileCode.fcNONE;
					Assert.Equal(sample, TextFileEncoding.LoadFromFile(path, ref detected, false));
					if (code != TFileCode.fcASCII)
						Assert.Equal(code, detected);
				}
			}
		}

		[Fact]
		public void IniFileWriteUpdateRead()
		{
			string path = Path.Combine(TestRun.Dir, "test.ini");
			File.Delete(path);
			using (TMemIniFile ini = new TMemIniFile(path)) {
				ini.WriteStringUTF7("S", "name", "日本語 = x");
				ini.WriteBool("S", "flag", true);
				ini.WriteInteger("S", "n", -42);
				ini.WriteFloat("S", "f", 1.5);
				Assert.True(ini.UpdateFile());
			}
			using (TMemIniFile ini = new TMemIniFile(path)) {
				Assert.Equal("日本語 = x", ini.ReadStringUTF7("S", "name", ""));
				Assert.True(ini.ReadBool("S", "flag", false));
				Assert.Equal(-42, ini.ReadInteger("S", "n", 0));
				Assert.Equal(1.5, ini.ReadFloat("S", "f", 0));
				// A key that is not in the file gives back the default, 7.
				Assert.Equal(7, ini.ReadInteger("S", "missing", 7));
			}
		}
	}
}
