/*
 * Holds the find dialog, a background file search (grep), the tab page that hosts the search
 * control, and the static class that starts the program. TGrepTab builds a GrepUserControl from
 * history kept on the main form and writes that history back when a search starts. A GrepThread is
 * given its folder, filter and pattern through Init, then Execute walks the folders and loads each
 * file. GrepClass finds matching lines, using StringArray to turn match offsets into line numbers.
 * Each result is handed to the control on its UI thread, and the worker waits there; the handler's
 * aborted flag can stop the search.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime;
using System.Runtime.Versioning;
using System.Text;
using System.Windows.Forms;
using DelphiClasses;
using EncodingOperation;
using GrepFrame;
using MainForm;
using NotePad;


#pragma warning disable 1591

namespace EditorDialogs
{
	#region 検索ダイアログ
	/// <summary>
	/// 検索ダイアログ。
	/// </summary>
	public class SearchForm : Form
	{
		private Label label1;
		private GroupBox groupBox1;
		private ComboBox textBox_Find;
		private CheckBox checkBox_McCase;
		private CheckBox checkBox_RegEx;
		private Button button_OK;
		private Button button_Cancel;
		private RadioButton radioButton_Up;
		private RadioButton radioButton_Down;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// SearchForm を初期化します。
		/// </summary>
		public SearchForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textBox_Find = new System.Windows.Forms.ComboBox();
			this.checkBox_McCase = new System.Windows.Forms.CheckBox();
			this.checkBox_RegEx = new System.Windows.Forms.CheckBox();
			this.button_OK = new System.Windows.Forms.Button();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioButton_Up = new System.Windows.Forms.RadioButton();
			this.radioButton_Down = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(16, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 15);
			this.label1.TabIndex = 250;
			this.label1.Text = "検索する文字列(&N):";
			this.label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// textBox_Find
			// 
			this.textBox_Find.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.textBox_Find.Location = new System.Drawing.Point(120, 8);
			this.textBox_Find.MaxDropDownItems = 10;
			this.textBox_Find.Name = "textBox_Find";
			this.textBox_Find.Size = new System.Drawing.Size(240, 20);
			this.textBox_Find.TabIndex = 1;
			this.textBox_Find.TextChanged += new System.EventHandler(this.textBox_Find_TextChanged);
			// 
			// checkBox_McCase
			// 
			this.checkBox_McCase.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox_McCase.Location = new System.Drawing.Point(16, 40);
			this.checkBox_McCase.Name = "checkBox_McCase";
			this.checkBox_McCase.Size = new System.Drawing.Size(176, 17);
			this.checkBox_McCase.TabIndex = 2;
			this.checkBox_McCase.Text = "大文字と小文字を区別する(&M)";
			// 
			// checkBox_RegEx
			// 
			this.checkBox_RegEx.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox_RegEx.Location = new System.Drawing.Point(16, 64);
			this.checkBox_RegEx.Name = "checkBox_RegEx";
			this.checkBox_RegEx.Size = new System.Drawing.Size(104, 16);
			this.checkBox_RegEx.TabIndex = 3;
			this.checkBox_RegEx.Text = "正規表現(&R)";
			// 
			// button_OK
			// 
			this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_OK.Location = new System.Drawing.Point(384, 8);
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new System.Drawing.Size(80, 23);
			this.button_OK.TabIndex = 6;
			this.button_OK.Text = "&Ok";
			// 
			// button_Cancel
			// 
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_Cancel.Location = new System.Drawing.Point(384, 40);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(80, 23);
			this.button_Cancel.TabIndex = 7;
			this.button_Cancel.Text = "キャンセル(&C)";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radioButton_Up);
			this.groupBox1.Controls.Add(this.radioButton_Down);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(216, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(152, 40);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "検索する方向";
			// 
			// radioButton_Up
			// 
			this.radioButton_Up.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButton_Up.Location = new System.Drawing.Point(8, 16);
			this.radioButton_Up.Name = "radioButton_Up";
			this.radioButton_Up.Size = new System.Drawing.Size(64, 16);
			this.radioButton_Up.TabIndex = 5;
			this.radioButton_Up.Text = "上へ(&U)";
			// 
			// radioButton_Down
			// 
			this.radioButton_Down.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButton_Down.Location = new System.Drawing.Point(80, 16);
			this.radioButton_Down.Name = "radioButton_Down";
			this.radioButton_Down.Size = new System.Drawing.Size(64, 16);
			this.radioButton_Down.TabIndex = 5;
			this.radioButton_Down.Text = "下へ(&D)";
			// 
			// FindForm
			// 
			this.AcceptButton = this.button_OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.button_Cancel;
			this.ClientSize = new System.Drawing.Size(472, 83);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.button_Cancel);
			this.Controls.Add(this.button_OK);
			this.Controls.Add(this.checkBox_McCase);
			this.Controls.Add(this.textBox_Find);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.checkBox_RegEx);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FindForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "検索";
			this.VisibleChanged += new System.EventHandler(this.FindForm_VisibleChanged);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void FindForm_VisibleChanged(object sender, EventArgs e)
		{
			// The OK button is enabled only while the search text is non-empty, and this is
			// checked again each time the dialog is shown or hidden.
			button_OK.Enabled = (0 < textBox_Find.Text.Length);
		}

		private void textBox_Find_TextChanged(object sender, EventArgs e)
		{
			button_OK.Enabled = (0 < textBox_Find.Text.Length);
		}

		public string FindString
		{
			get
			{
				return textBox_Find.Text;
			}
			set
			{
				textBox_Find.Text = value;
			}
		}
		/// <summary>
		/// Setting false checks the Up button, so after any set one of the two direction buttons is
		/// checked.
		/// </summary>
		public bool OptionDown
		{
			get
			{
				return radioButton_Down.Checked;
			}
			set
			{
				if (value)
					radioButton_Down.Checked = true;
				else
					radioButton_Up.Checked = true;
			}
		}
		/// <summary>
		/// Inverted: true means the match-case box is unchecked.
		/// </summary>
		public bool OptionIgCase
		{
			get
			{
				return !checkBox_McCase.Checked;
			}
			set
			{
				checkBox_McCase.Checked = !value;
			}
		}
		public bool OptionRegEx
		{
			get
			{
				return checkBox_RegEx.Checked;
			}
			set
			{
				checkBox_RegEx.Checked = value;
			}
		}

		#region 履歴設定
		/// <summary>
		/// The getter returns exactly 10 strings, padding with "" past the item count. The setter
		/// reads only value[0..9] and skips null or empty entries, so {"a","","b"} gives the items
		/// a and b. An empty list switches the box to Simple style, which has no drop-down part.
		/// </summary>
		public string[] FindStrings
		{
			get
			{
				string[] result = new string[10];
				for (int C = 0; C <= 9; C++)
				{
					if (C < textBox_Find.Items.Count)
						result[C] = textBox_Find.Items[C].ToString();
					else
						result[C] = "";
				}
				return result;
			}
			set
			{
				textBox_Find.Items.Clear();
				if (value != null)
				{
					for (int I = 0; I <= 9; I++)
						if (I < value.Length && value[I] != null && value[I].Length > 0)
							textBox_Find.Items.Add(value[I]);
				}
				if (textBox_Find.Items.Count == 0)
					textBox_Find.DropDownStyle = ComboBoxStyle.Simple;
				else
					textBox_Find.DropDownStyle = ComboBoxStyle.DropDown;
			}
		}
		#endregion
	}
	#endregion
}


namespace GrepFrame
{
	/// <summary>
	/// ItemSelected イベントHandler 用のイベント引数
	/// </summary>
	public class ItemSelectedArgs : EventArgs
	{
		/// <summary>
		/// Grep_ItemSelected treats Line as 1-based and subtracts one before jumping.
		/// </summary>
		public string PathName;
		public int Line;
	}

	public delegate void ItemSelectedHandler(object sender, ItemSelectedArgs e);


	/// <summary>
	/// 文字列を行単位で扱う。
	/// </summary>
	class StringArray
	{
		/// <summary>
		/// Each element is one line with its own terminator kept, so joining them in order gives
		/// back the text and offsets map one-to-one.
		/// </summary>
		private ArrayList FList;
		/// <summary>
		/// コンストラクタ。
		/// 改行を含めて改行毎に扱う。
		/// </summary>
		/// <param name="text">文字列</param>
		public StringArray(string text)
		{
			// done marks that the next character starts a line at i. LF ends a line, CR ends one
			// only when no LF follows, and the last character closes the final line. Example:
			// "a\r\nb\rc" gives "a\r\n", "b\r", "c". Empty text gives no lines.
			FList = new ArrayList();
			bool done = true;
			int i = 0;
			for (int Index = 0; Index < text.Length; Index++)
			{
				if (done)
				{
					i = Index;
					done = false;
				}
				char Check = text[Index];
				if (Check == 10)
				{
					done = true;
					FList.Add(text.Substring(i, Index - i + 1));
				}
				else if (Check == 13)
				{
					if (Index < text.Length - 1)
					{
						Check = text[Index + 1];
						if (!Check.Equals((char)10))
						{
							done = true;
							FList.Add(text.Substring(i, Index - i + 1));
						}
					}
					else
					{
						FList.Add(text.Substring(i, Index - i + 1));
					}
				}
				else if (Index == text.Length - 1)
				{
					FList.Add(text.Substring(i, Index - i + 1));
				}
			}
		}

		/// <summary>
		/// 位置から行を取得
		/// </summary>
		/// <param name="Value">位置</param>
		/// <returns>行</returns>
		public int LineFromCount(int Value)
		{
			int TotalLength = 0;
			for (int Count = 0; Count < FList.Count; Count++)
			{
				TotalLength += ((string)FList[Count]).Length;
				if (Value < TotalLength)
					return Count;
			}
			return -1;
		}

		/// <summary>
		/// 行から文字列を取得。
		/// CLR の文字列は改行を含まないので、改行はカットする。
		/// </summary>
		/// <param name="Value">行</param>
		/// <returns>文字列</returns>
		public string StringFromLine(int Value)
		{
			// Trailing CR and LF are removed one at a time, so a line made only of terminators
			// comes back as "". An index outside the list makes the ArrayList indexer throw.
			StringBuilder Result = new StringBuilder((string)FList[Value]);
			while (0 < Result.Length)
			{
				char Check = Result[Result.Length - 1];
				if (Check == 10 || Check == 13)
					Result = Result.Remove(Result.Length - 1, 1);
				else
					return Result.ToString();
			}
			return "";
		}
	}


	/// <summary>
	/// 「またはGrep」Class
	/// </summary>
	class GrepClass
	{
		/// <summary>
		/// Built once per GrepClass with Multiline, so ^ and $ also match at line breaks. An
		/// invalid pattern makes the constructor throw.
		/// </summary>
		private System.Text.RegularExpressions.Regex regexp;
		private System.Text.RegularExpressions.Match match;

		private string fText;
		public bool HasResult;
		public string ResultLineString;
		public int ResultLineNum;
		private StringArray FList;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="pattern"></param>
		/// <param name="IgnoreCase"></param>
		public GrepClass(string pattern, bool IgnoreCase)
		{
			if (IgnoreCase)
				regexp = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Compiled);
			else
				regexp = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Compiled);
			HasResult = false;
		}

		/// <summary>
		/// テキスト全体からGrepを開始。
		/// </summary>
		/// <param name="text"></param>
		public void FindStart(string text)
		{
			// The line list is built only when there is a match. The Index < Length test rejects a
			// zero-length match at the very end of the text.
			fText = text;
			match = regexp.Match(fText);
			if (match.Success && match.Index < fText.Length)
			{
				HasResult = true;
				FList = new StringArray(fText);
				ResultLineNum = FList.LineFromCount(match.Index);
				ResultLineString = FList.StringFromLine(ResultLineNum);
			}
			else
			{
				HasResult = false;
				ResultLineNum = -1;
				ResultLineString = "";
			}
		}

		/// <summary>
		/// 次を検索。
		/// </summary>
		public void FindNext()
		{
			match = match.NextMatch();
			while (match.Success && match.Index < fText.Length && FList.LineFromCount(match.Index) == ResultLineNum)
				match = match.NextMatch();
			if (match.Success && match.Index < fText.Length)
			{
				HasResult = true;
				ResultLineNum = FList.LineFromCount(match.Index);
				ResultLineString = FList.StringFromLine(ResultLineNum);
			}
			else
			{
				HasResult = false;
				ResultLineNum = -1;
				ResultLineString = "";
			}
		}
	}


	/// <summary>
	/// 実行クラスのベースクラス
	/// </summary>
	abstract class AbstractExecutor
	{
		/// <summary>
		/// Filter is the search pattern given to Directory.GetFiles, and Dist is the folder the
		/// search starts from.
		/// </summary>
		protected string Filter;
		protected string Dist;
		internal GrepClass Grep;
		protected bool SubDir;
		protected Control control;

		/// <summary>
		/// 抽象メソッド。
		/// </summary>
		public abstract void Execute();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="control">親コントロール</param>
		public AbstractExecutor(Control control)
		{
			this.control = control;
		}

		/// <summary>
		/// 実行前にパラメータを与える
		/// </summary>
		public void Init(string GrepDir, string GrepFilter, string GrepExp, bool GrepSubDir, bool IgnoreCase)
		{
			Dist = GrepDir;
			Filter = GrepFilter;
			Grep = new GrepClass(GrepExp, IgnoreCase);
			SubDir = GrepSubDir;
		}
	}


	/// <summary>
	/// Grep更新用のスレッドクラス
	/// </summary>
	class GrepThread : AbstractExecutor
	{
		/// <summary>
		/// Shared by every recursive DoGrep call. It is tested before each file, match and
		/// subfolder.
		/// </summary>
		private bool stopped = false;

		public GrepThread(Control form1) : base(form1) { }

		#region デリゲート
		/// <summary>
		/// The ref bool lets the UI-thread handler report an abort. Invoking through the object
		/// array writes the ref value back into that same array, which is why rets[0] or rets[4] is
		/// read after EndInvoke.
		/// </summary>
		public delegate void DelegateAborted(ref bool aborted);
		public delegate void DelegateThreadEnd();
		public delegate void DelegateRangeEnd(ref bool aborted);
		public delegate void DelegateOnMatch(string name, int lineNum, string lineString, string fullPath, ref bool aborted);
		#endregion

		/// <summary>
		/// Waiting on AsyncWaitHandle blocks the worker until the UI thread has run the handler.
		/// OnThreadEnd is called only if the search was not stopped.
		/// </summary>
		public override void Execute()
		{
			// Any other exception than a folder that cannot be listed, which is skipped, ends the
			// search silently, and OnThreadEnd is then not called.
			try
			{
				DoGrep(Dist);
				if (!stopped)
				{
					DelegateThreadEnd deleg = new DelegateThreadEnd(((GrepUserControl)control).OnThreadEnd);
					object[] rets;
					object[] dele = new object[]{};
					rets = dele;
					IAsyncResult asyncResult = control.BeginInvoke(deleg, rets);
					asyncResult.AsyncWaitHandle.WaitOne();   
					if (asyncResult.IsCompleted) control.EndInvoke(asyncResult);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// 指定フォルダにフィルタに当てはまるファイルが存在したらGrepを実行する。
		/// SubDir 属性によっては子フォルダも実行。
		/// </summary>
		/// <param name="dirPathStr">フォルダ名</param>
		public void DoGrep(string dirPathStr)
		{
			// Searches this folder's files first, then goes depth-first through subfolders when
			// SubDir is set. A Directory.GetDirectories failure is not caught here and ends up in
			// Execute's catch.
			string[] Files;
			try
			{
				Files = System.IO.Directory.GetFiles(dirPathStr, Filter);
			}
			catch
			{
				// A folder that cannot be listed is skipped with its subfolders.
				return;
			}
			foreach (string Path in Files)
			{
				if (!stopped)
				{
					// CheckAborted is asked before each file, and its answer replaces stopped.
					DelegateAborted deleg = new DelegateAborted(((GrepUserControl)control).CheckAborted);
					object[] rets;
					object[] dele = new object[] { stopped };
					rets = dele;
					IAsyncResult asyncResult = control.BeginInvoke(deleg, rets);
					asyncResult.AsyncWaitHandle.WaitOne();   
					if (asyncResult.IsCompleted) control.EndInvoke(asyncResult);
					stopped = (bool)rets[0];
				}
				if (stopped) break;

				// The encoding code goes in as fcNONE and comes back by ref; nothing reads it
				// afterwards. An empty buffer skips both the search and RangeEnd for that file.
				TFileCode Code = TFileCode.fcNONE;
				string buffer = TextFileEncoding.LoadFromFile(Path, ref Code, false);
				if (buffer.Length > 0)
				{
					Grep.FindStart(buffer);
					while (Grep.HasResult && !stopped)
					{
						try
						{
							DelegateOnMatch deleg = new DelegateOnMatch(((GrepUserControl)control).OnMatch);
							object[] rets;
							// Arguments are the file name only, the 1-based line, the line text,
							// the full path, and stopped in slot 4 to match the ref aborted
							// parameter.
							object[] dele = new object[] { (new FileInfo(Path)).Name, Grep.ResultLineNum + 1, Grep.ResultLineString, Path, stopped };
							rets = dele;
							IAsyncResult asyncResult = control.BeginInvoke(deleg, rets);
							asyncResult.AsyncWaitHandle.WaitOne();   
							if (asyncResult.IsCompleted) control.EndInvoke(asyncResult);
							stopped = (bool)rets[4];
						}
						catch { stopped = true; }
						Grep.FindNext();
					}
					try
					{
						// RangeEnd runs once after each non-empty file, and its aborted value
						// carries over to the next file.
						DelegateRangeEnd deleg = new DelegateRangeEnd(((GrepUserControl)control).RangeEnd);
						object[] rets;
						object[] dele = new object[] { stopped };
						rets = dele;
						IAsyncResult asyncResult = control.BeginInvoke(deleg, rets);
						asyncResult.AsyncWaitHandle.WaitOne();   
						if (asyncResult.IsCompleted) control.EndInvoke(asyncResult);
						stopped = (bool)rets[0];
					}
					catch { stopped = true; }
				}
				// The file text reference is dropped and a collection forced before the next file
				// is loaded.
				buffer = "";
				GC.Collect();
				if (stopped)
					break;
			}
			if (SubDir)
			{
				Files = System.IO.Directory.GetDirectories(dirPathStr);
				foreach (string Path in Files)
				{
					if (stopped)
						break;
					DoGrep(Path);
				}
			}
		}
	}
}


namespace MainForm
{
	/// <summary>
	/// ファイル検索用のタブシート
	/// </summary>
	class TGrepTab : TabPage
	{
		public GrepUserControl Grep;
		public TPageControl FParent;
		public TGrepTab(TPageControl AParent)
		{
			// Loads the saved history into FPrinelorTabForm fields, so the main form must already
			// exist; those fields seed the new control.
			Prinelor.FPrinelorTabForm.GrepReadINI();
			Grep = new GrepUserControl(Prinelor.FPrinelorTabForm.FGrepStrings, Prinelor.FPrinelorTabForm.FGrepDirs, Prinelor.FPrinelorTabForm.FGrepFilters, Prinelor.FPrinelorTabForm.FGrepMatchCase, Prinelor.FPrinelorTabForm.FGrepRegEx, Prinelor.FPrinelorTabForm.FGrepSubDir);
			Grep.Parent = this;
			Grep.Dock = DockStyle.Fill;
			this.Text = "ファイル検索";
			this.ToolTipText = "テキスト" + this.Text;
			this.Parent = AParent;
			FParent = AParent;
			FParent.SelectedTab = this;
			Grep.GrepStarted += new EventHandler(this.Grep_GrepStarted);
			Grep.Enter += new EventHandler(this.Grep_Enter);
			Grep.MouseMove += new MouseEventHandler(this.Grep_MouseMove);
			this.Enter += new EventHandler(this.TGrepTab_Enter);
			Grep.ItemSelected += new ItemSelectedHandler(this.Grep_ItemSelected);
			ImageIndex = 19;
			// Called directly so the title and edit actions update as soon as the tab opens.
			Grep_Enter(this, EventArgs.Empty);
			Grep.Focus();
		}

		/// <summary>
		/// アンロード
		/// </summary>
		/// <param name="disposing">Dispose フラグ</param>
		protected override void Dispose(bool disposing)
		{
			// If this tab is selected and others remain, its left neighbour is selected, or the
			// second tab when this one is first. Then the search thread is stopped, the page
			// removed and the control disposed.
			if (FParent.TabCount != 1)
			{
				int Value = FParent.IndexOfTab(this);
				if (FParent.SelectedIndex == Value)
				{
					if (Value == 0)
						FParent.SelectedTab = FParent.TabPages[1];
					else
						FParent.SelectedTab = FParent.TabPages[Value - 1];
				}
			}
			Grep.KillThread();
			FParent.TabPages.Remove(this);
			Grep.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Copies the control's current history and options back to the main form and writes the
		/// INI, so the next search tab starts from them.
		/// </summary>
		private void Grep_GrepStarted(object sender, EventArgs e)
		{
			Prinelor.FPrinelorTabForm.FGrepStrings = Grep.FindTexts;
			Prinelor.FPrinelorTabForm.FGrepDirs = Grep.Directorys;
			Prinelor.FPrinelorTabForm.FGrepFilters = Grep.Filters;
			Prinelor.FPrinelorTabForm.FGrepMatchCase = Grep.OptionMatchCase;
			Prinelor.FPrinelorTabForm.FGrepRegEx = Grep.OptionRegEx;
			Prinelor.FPrinelorTabForm.FGrepSubDir = Grep.OptionSubDir;
			Prinelor.FPrinelorTabForm.GrepWriteINI();
		}

		private void TGrepTab_Enter(object sender, EventArgs e)
		{
			Grep.Focus();
		}

		private void Grep_Enter(object sender, EventArgs e)
		{
			// No editor has focus while the search tab is active, so SetEditButton(null) disables
			// every edit action.
			Prinelor.FocusedEditor = null;
			ChangeTitle();
			Prinelor.FPrinelorTabForm.ActionWindowIsEditor(false);
			Prinelor.SetEditButton(null);
			GC.Collect();
		}

		private void Grep_MouseMove(object sender, MouseEventArgs e)
		{
			Prinelor.FPrinelorTabForm.SetStatusBarHint(ToolTipText);
		}

		/// <summary>
		/// A missing file is ignored. Otherwise the file is opened and its tab found by path, then
		/// the caret jumps to the 0-based line.
		/// </summary>
		private void Grep_ItemSelected(object sender, ItemSelectedArgs e)
		{
			if (File.Exists(e.PathName))
			{
				Prinelor.FPrinelorTabForm.AcceptFile(e.PathName, TFileCode.fcNONE);
				FParent.TabFromPath(e.PathName).Editor.JumpToLine(e.Line - 1);
			}
		}
		private void ChangeTitle()
		{
			Prinelor.FPrinelorTabForm.Text = this.Text + " - " + Prinelor.AppName;
			Prinelor.FPrinelorTabForm.SetStatusBarCode("");
		}
	}


	/// <summary>
	/// 「ぎょえ」Static Class
	/// </summary>
	class Prinelor
	{
		#region 内部変数
		internal const string AppName = "ぎょえ";
		internal const string NotitleCaption = "新規テキスト";
		internal const string NotitleHint = "未保存の新規テキスト";
		internal static TInvisible FInvisible;
		/// <summary>
		/// Registered message sent to a running instance; its return value is used as that
		/// instance's main window handle.
		/// </summary>
		internal static uint MesID;
		internal static TNotePadOptions Options;
		internal static int WordWrapCount;
		internal static TWordWrap WordWrap;
		internal static TPrinelorTabForm FPrinelorTabForm = null;
		internal static int ScriptCount = 0;
		/// <summary>
		/// In the restart branch of Main, each entry is passed as the argument of its own new
		/// process.
		/// </summary>
		internal static readonly StringCollection FAcceptedList = new StringCollection();
		/// <summary>
		/// PreJit is true when the stored version matches, when the INI could not be updated, or
		/// when reading failed; any of these suppresses the native-code prompt.
		/// </summary>
		private static bool PreJit, debugging;
		internal static DelphiClasses.TMemIniFile INI;
		internal static TNotePad FocusedEditor;
		#endregion

		/// <summary>
		/// Copies the shared editor settings into one editor.
		/// </summary>
		internal static void SetTabMode(TNotePad Editor)
		{
			Editor.Options = Options;
			Editor.WordWrap = WordWrap;
			Editor.WordWrapCount = WordWrapCount;
		}

		internal static void SetEditButton(TNotePad Editor)
		{
			if (Editor == null)
			{
				FPrinelorTabForm.ActionUndoEnabled(false);
				FPrinelorTabForm.ActionRedoEnabled(false);
				FPrinelorTabForm.ActionCutEnabled(false);
				FPrinelorTabForm.ActionCopyEnabled(false);
				FPrinelorTabForm.ActionPasteEnabled(false);
				FPrinelorTabForm.ActionDeleteEnabled(false);
				FPrinelorTabForm.ActionSelAllEnabled(false);
				FPrinelorTabForm.ActionImeRegWordEnable(false);
				FPrinelorTabForm.ActionBoxModeChecked(false);
				return;
			}
			// Cut, Copy, Delete and word registration follow whether there is a selection, and
			// Paste follows FCanPaste.
			bool Selected = !(Editor.SelectionLength == 0);
			bool BoardEmpty = FPrinelorTabForm.FCanPaste;
			FPrinelorTabForm.ActionUndoEnabled(Editor.CanUndo);
			FPrinelorTabForm.ActionRedoEnabled(Editor.CanRedo);
			FPrinelorTabForm.ActionCutEnabled(Selected);
			FPrinelorTabForm.ActionCopyEnabled(Selected);
			FPrinelorTabForm.ActionPasteEnabled(BoardEmpty);
			FPrinelorTabForm.ActionDeleteEnabled(Selected);
			FPrinelorTabForm.ActionSelAllEnabled((0 < Editor.TextLength));
			FPrinelorTabForm.ActionImeRegWordEnable(Selected);
			FPrinelorTabForm.ActionBoxModeChecked(Editor.BoxSelectMode);
		}

		internal static void InvalidateEditor()
		{
			// Does nothing unless the selected tab is a TEditorTab.
			TEditorTab Tab = FPrinelorTabForm.GetSelectedTab() as TEditorTab;
			if (Tab != null)
			{
				Tab.Editor.Invalidate();
			}
		}

		/// <summary>
		/// アプリケーションのメインエントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			#region インスタンスチェック
			// With a debugger attached, the instance check is skipped and a second copy runs
			// normally.
			debugging = Debugger.IsAttached;
			MesID = Win32API.RegisterWindowMessage("Prinelor Get Main Window");
			IntPtr hWnd = Win32API.FindWindow(IntPtr.Zero, TInvisible.InvisibleCaption);
			if (hWnd != IntPtr.Zero && !debugging)
			{
				string[] args = Environment.GetCommandLineArgs();
				bool WithSpace = false;
				int I = 1;
				string temp = "";
				// Each argument that names an existing file is sent as WM_SETTEXT. All arguments
				// are also joined with spaces, and if none existed on its own the joined text is
				// tried, so "C:\My" and "File.txt" become "C:\My File.txt".
				for (; args.Length > I; I++)
				{
					if (I > 1)
						temp += " ";
					temp += args[I];
					if (File.Exists(args[I]))
					{
						Win32API.SendMessageSetText(hWnd, Win32API.WM_SETTEXT, IntPtr.Zero, args[I]);
						WithSpace = true;
					}
				}
				if (!WithSpace && File.Exists(temp))
					Win32API.SendMessageSetText(hWnd, Win32API.WM_SETTEXT, IntPtr.Zero, temp);
				// An empty WM_SETTEXT follows the file names; then the registered message returns
				// a window handle, which is brought to the front before this process exits.
				Win32API.SendMessageSetText(hWnd, Win32API.WM_SETTEXT, IntPtr.Zero, "");
				hWnd = Win32API.SendMessageInt32(hWnd, MesID, 0, 0);
				Win32API.SetForegroundWindow(hWnd);
				return;
			}
			#endregion
			// Created only when no earlier instance was found or a debugger is attached.
			FInvisible = new TInvisible();
			#region 起動
			#region バージョン照合
			VersionReadINI();
			// Asks only after a version change whose INI write reported success, and never under a
			// debugger.
			if (!PreJit && !debugging && MessageBox.Show("新しいバージョンです。\r\nこのソフトは中間コードで配布され、それぞれのパソコンにあわせて、もっとも高速なコードを生成します。\r\n(変換には管理者権限が必要です。変換を行わなくても動作します。)\r\n\r\n高速なネイティブコードへの変換を行いますか？", Prinelor.AppName + Application.ProductVersion, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// The hidden window and the INI are released before ngen runs and the program
				// restarts itself.
				FInvisible.Dispose();
				FInvisible = null;
				ExecuteNgen();
				INI.Dispose();
				INI = null;
				
				#region 実行に再起動
				string[] args = Environment.GetCommandLineArgs();
				string temp = "";
				int I = 1;
				// Rebuilds the arguments, quoting those that name existing files so paths with
				// spaces survive.
				for (; I < args.Length; I++)
				{
					if (I != 1)
						temp += " ";
					if (File.Exists(args[I]))
						temp += "\"" + args[I] + "\"";
					else
						temp += args[I];
				}
				
				Application.DoEvents();
				ProcessStartInfo PSInfo = new ProcessStartInfo();
				PSInfo.FileName = Application.ExecutablePath;
				PSInfo.Arguments = temp;
				// The new process is started and waited on until idle; then each FAcceptedList
				// entry is launched in its own process, and this one returns.
				Process.Start(PSInfo).WaitForInputIdle();
				for (I = 0; I < FAcceptedList.Count; I++)
				{
					PSInfo.Arguments = FAcceptedList[I];
					Process.Start(PSInfo);
				}
				#endregion
				return;
			}
			#endregion
			FPrinelorTabForm = new TPrinelorTabForm();
			// The using block disposes the main form once Application.Run returns.
			using (FPrinelorTabForm)
			{
				Application.Run(FPrinelorTabForm);
			}
			#endregion
		}

		/// <summary>
		/// The INI sits beside the executable with its extension changed to .ini. On a version
		/// mismatch the new version is written; PreJit becomes the inverse of UpdateFile's result,
		/// and any exception sets it true. INI stays open afterwards.
		/// </summary>
		private static void VersionReadINI()
		{
			//INIファイルのバージョンを確認
			string Temp = Path.ChangeExtension(Application.ExecutablePath, ".ini");
			INI = new TMemIniFile(Temp);
			try
			{
				PreJit = INI.ReadStringUTF7("PRINELOR", "VERSION", "").Equals(Application.ProductVersion);
				if (!PreJit)
				{
					INI.WriteStringUTF7("PRINELOR", "VERSION", Application.ProductVersion);
					PreJit = !INI.UpdateFile();
				}
			}
			catch
			{
				PreJit = true;
			}
		}

		private static void ExecuteNgen()
		{
			//ngenでネイティブコードを実行
			try
			{
				ProcessStartInfo Process = new ProcessStartInfo();
				// ngen is taken from the running runtime's folder and run hidden, and each call is
				// waited on before the next.
				Process.FileName = RuntimeEnvironment.GetRuntimeDirectory() + @"\ngen";
				Process.WindowStyle = ProcessWindowStyle.Hidden;
				// The old native image is removed first, then Prinelor.exe is compiled. Failures are
				// ignored, and the program runs without native code.
				Process.Arguments = @"/delete Prinelor, PublicKeyToken=13f6b05caa9cd5a1";
				System.Diagnostics.Process.Start(Process).WaitForExit();
				Process.Arguments = "\"" + Application.ExecutablePath + "\"";
				System.Diagnostics.Process.Start(Process).WaitForExit();
			}
			catch
			{
			}
		}
	}
}
