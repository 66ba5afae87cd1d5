/*
 * A value type holding one Windows Forms Shortcut key for each editor command, with ResetDefault
 * to restore the built-in assignments. Because it is a struct, assigning it copies every field, so
 * changing a copy leaves the original unchanged. ResetDefault gives keys to a few file, edit and
 * search commands and leaves every other command, including all sixteen RunCompiled slots, at
 * Shortcut.None.
 */
using System.Windows.Forms;

namespace EditorDialogs
{
	/// <summary>
	/// ショートカットキー
	/// </summary>
	public struct TShortCuts
	{
		/// <summary>
		/// Each field is the key for the command of the same name. Shortcut.None is zero, so a
		/// default-initialised struct already has no keys assigned until ResetDefault runs.
		/// </summary>
		public Shortcut New;
		public Shortcut Open;
		public Shortcut Reload;
		public Shortcut Parent;
		public Shortcut Folder;
		public Shortcut Save;
		public Shortcut SaveAs;
		public Shortcut Close;
		public Shortcut CloseAll;
		public Shortcut Print;
		public Shortcut PrintPreview;
		public Shortcut PrintPageSetup;
		public Shortcut Undo;
		public Shortcut Redo;
		public Shortcut Cut;
		public Shortcut Copy;
		public Shortcut Paste;
		public Shortcut PasteBox;
		public Shortcut Delete;
		public Shortcut SelAll;
		public Shortcut BoxMode;
		public Shortcut Find;
		public Shortcut FindPrev;
		public Shortcut FindNext;
		public Shortcut Replace;
		public Shortcut ClearHighlight;
		public Shortcut GoLine;
		public Shortcut Grep;
		public Shortcut ShowToolBar;
		public Shortcut ShowStatusBar;
		public Shortcut WrapNone;
		public Shortcut WrapCount;
		public Shortcut WrapRight;
		public Shortcut CRLF;
		public Shortcut LF;
		public Shortcut CR;
		public Shortcut WrapToReturn;
		public Shortcut ToUpper;
		public Shortcut ToLower;
		public Shortcut HanKanaToZenKana;
		public Shortcut ZenKanaToHanKana;
		public Shortcut KataKanaToHiraKana;
		public Shortcut HiraKanaToKataKana;
		public Shortcut RegWord;
		public Shortcut RunThisScript;
		public Shortcut OpenScript;
		public Shortcut Compile;
		public Shortcut RegCompiled;
		/// <summary>
		/// Sixteen numbered slots, 0 through 15, declared as separate fields rather than an array,
		/// so code that walks them must name each one.
		/// </summary>
		public Shortcut RunCompiled0;
		public Shortcut RunCompiled1;
		public Shortcut RunCompiled2;
		public Shortcut RunCompiled3;
		public Shortcut RunCompiled4;
		public Shortcut RunCompiled5;
		public Shortcut RunCompiled6;
		public Shortcut RunCompiled7;
		public Shortcut RunCompiled8;
		public Shortcut RunCompiled9;
		public Shortcut RunCompiled10;
		public Shortcut RunCompiled11;
		public Shortcut RunCompiled12;
		public Shortcut RunCompiled13;
		public Shortcut RunCompiled14;
		public Shortcut RunCompiled15;

		/// <summary>
		/// Overwrites every field, discarding any customised keys. As a struct method it changes
		/// only the instance it is called on; calling it on a copy, such as one returned by a
		/// property, leaves the stored value unchanged.
		/// </summary>
		public void ResetDefault() {
			this.New = Shortcut.CtrlN;
			this.Open = Shortcut.CtrlO;
			this.Reload = Shortcut.F5;
			// None means the command has no keyboard shortcut; only its menu entry or button
			// reaches it.
			this.Parent = Shortcut.None;
			this.Folder = Shortcut.None;
			this.Save = Shortcut.CtrlS;
			this.SaveAs = Shortcut.None;
			this.Close = Shortcut.CtrlW;
			this.CloseAll = Shortcut.CtrlShiftW;
			this.Print = Shortcut.None;
			this.PrintPreview = Shortcut.None;
			this.PrintPageSetup = Shortcut.None;
			this.Undo = Shortcut.CtrlZ;
			this.Redo = Shortcut.CtrlY;
			this.Cut = Shortcut.CtrlX;
			this.Copy = Shortcut.CtrlC;
			this.Paste = Shortcut.CtrlV;
			// PasteBox and BoxMode get Ctrl+B and Ctrl+K, next to the standard Ctrl+X/C/V
			// clipboard keys.
			this.PasteBox = Shortcut.CtrlB;
			this.Delete = Shortcut.None;
			this.SelAll = Shortcut.CtrlA;
			this.BoxMode = Shortcut.CtrlK;
			this.Find = Shortcut.CtrlF;
			// FindPrev is Shift+F3 and FindNext is F3, so the same key steps backward or forward
			// with Shift deciding direction.
			this.FindPrev = Shortcut.ShiftF3;
			this.FindNext = Shortcut.F3;
			this.Replace = Shortcut.CtrlR;
			this.ClearHighlight = Shortcut.None;
			this.GoLine = Shortcut.None;
			this.Grep = Shortcut.None;
			this.ShowToolBar = Shortcut.None;
			this.ShowStatusBar = Shortcut.None;
			this.WrapNone = Shortcut.None;
			this.WrapCount = Shortcut.None;
			this.WrapRight = Shortcut.None;
			this.CRLF = Shortcut.None;
			this.LF = Shortcut.None;
			this.CR = Shortcut.None;
			this.WrapToReturn = Shortcut.None;
			this.ToUpper = Shortcut.None;
			this.ToLower = Shortcut.None;
			this.HanKanaToZenKana = Shortcut.None;
			this.ZenKanaToHanKana = Shortcut.None;
			this.KataKanaToHiraKana = Shortcut.None;
			this.HiraKanaToKataKana = Shortcut.None;
			this.RegWord = Shortcut.None;
			this.RunThisScript = Shortcut.None;
			this.OpenScript = Shortcut.None;
			this.Compile = Shortcut.None;
			this.RegCompiled = Shortcut.None;
			this.RunCompiled0 = Shortcut.None;
			this.RunCompiled1 = Shortcut.None;
			this.RunCompiled2 = Shortcut.None;
			this.RunCompiled3 = Shortcut.None;
			this.RunCompiled4 = Shortcut.None;
			this.RunCompiled5 = Shortcut.None;
			this.RunCompiled6 = Shortcut.None;
			this.RunCompiled7 = Shortcut.None;
			this.RunCompiled8 = Shortcut.None;
			this.RunCompiled9 = Shortcut.None;
			this.RunCompiled10 = Shortcut.None;
			this.RunCompiled11 = Shortcut.None;
			this.RunCompiled12 = Shortcut.None;
			this.RunCompiled13 = Shortcut.None;
			this.RunCompiled14 = Shortcut.None;
			this.RunCompiled15 = Shortcut.None;
		}
	}
}
