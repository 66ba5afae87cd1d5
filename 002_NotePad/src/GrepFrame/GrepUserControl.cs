/*
 * Provides a grep search panel: the user enters search text, a folder and a file filter, and
 * starting a search builds a regular expression and runs a GrepThread's Execute on a background
 * thread. OnMatch buffers each match as a ListViewItem, and RangeEnd moves the buffered items into
 * the list view. Both, like CheckAborted, return the shared FAborted flag through a ref parameter,
 * so a stop request set by KillThread can be seen. Each combo box keeps a most-recent-first
 * history exposed through ten-slot array properties, and opening a result raises ItemSelected with
 * its path and line.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace GrepFrame
{
	public class GrepUserControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Filter used when the filter box is blank; the filter history always keeps it as its
		/// first entry.
		/// </summary>
		const string	DefFilter	= "*.*";

		public event EventHandler		GrepStarted;
		public event ItemSelectedHandler		ItemSelected;

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private CustomLV listView1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;

		public GrepUserControl(string[] findTexts,
			string[] dirs,
			string[] filters,
			bool optionMatchCase,
			bool optionRegEx,
			bool optionSubDir)
		{
			// この呼び出しはデザイナ initialize のために必要です。
			InitializeComponent();

			// InitializeComponent を呼び出した後に存在の初期化処理を追加してください。
			FindTexts = findTexts;
			// These setters fill the combo boxes, so they must run after InitializeComponent has
			// created them.
			Directorys = dirs;
			Filters = filters;
			OptionMatchCase = optionMatchCase;
			OptionRegEx = optionRegEx;
			OptionSubDir = optionSubDir;
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Stops any running search before the controls are disposed, since the search reports
			// into listView1.
			KillThread();
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new Panel();
			this.button_Dir = new Button();
			this.button_Start = new Button();
			this.checkBox_MatchCase = new CheckBox();
			this.comboBox_Text = new ComboBox();
			this.label1 = new Label();
			this.label2 = new Label();
			this.label3 = new Label();
			this.comboBox_Dir = new ComboBox();
			this.comboBox_Filter = new ComboBox();
			this.checkBox_RegEx = new CheckBox();
			this.checkBox_SubDir = new CheckBox();
			this.contextMenu1 = new ContextMenu();
			this.menuItem1 = new MenuItem();
			this.listView1 = new CustomLV();
			this.columnHeader1 = new ColumnHeader();
			this.columnHeader2 = new ColumnHeader();
			this.columnHeader3 = new ColumnHeader();
			this.columnHeader4 = new ColumnHeader();
			this.folderBrowserDialog1 = new FolderBrowserDialog();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			//
			// panel1
			//
			this.panel1.AutoScroll = true;
			this.panel1.Controls.Add(this.button_Dir);
			this.panel1.Controls.Add(this.button_Start);
			this.panel1.Controls.Add(this.checkBox_MatchCase);
			this.panel1.Controls.Add(this.comboBox_Text);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.comboBox_Dir);
			this.panel1.Controls.Add(this.comboBox_Filter);
			this.panel1.Controls.Add(this.checkBox_RegEx);
			this.panel1.Controls.Add(this.checkBox_SubDir);
			this.panel1.Dock = DockStyle.Top;
			this.panel1.Location = new Point(4, 4);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(448, 120);
			this.panel1.TabIndex = 0;
			//
			// button_Dir
			//
			this.button_Dir.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.button_Dir.FlatStyle = FlatStyle.System;
			this.button_Dir.Location = new Point(360, 48);
			this.button_Dir.Name = "button_Dir";
			this.button_Dir.Size = new Size(80, 23);
			this.button_Dir.TabIndex = 8;
			this.button_Dir.Text = "場所選択(&L)...";
			this.button_Dir.Click += new EventHandler(this.button_Dir_Click);
			//
			// button_Start
			//
			this.button_Start.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.button_Start.FlatStyle = FlatStyle.System;
			this.button_Start.Location = new Point(360, 8);
			this.button_Start.Name = "button_Start";
			this.button_Start.Size = new Size(80, 23);
			this.button_Start.TabIndex = 7;
			this.button_Start.Text = "開始(&S)";
			this.button_Start.Click += new EventHandler(this.button_Start_Click);
			//
			// checkBox_MatchCase
			//
			this.checkBox_MatchCase.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.checkBox_MatchCase.FlatStyle = FlatStyle.System;
			this.checkBox_MatchCase.Location = new Point(240, 48);
			this.checkBox_MatchCase.Name = "checkBox_MatchCase";
			this.checkBox_MatchCase.Size = new Size(112, 16);
			this.checkBox_MatchCase.TabIndex = 4;
			this.checkBox_MatchCase.Text = "大/小文字を区別";
			//
			// comboBox_Text
			//
			this.comboBox_Text.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.comboBox_Text.DropDownStyle = ComboBoxStyle.Simple;
			this.comboBox_Text.Font = new Font("ＭＳ ゴシック", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(128)));
			this.comboBox_Text.Location = new Point(56, 8);
			this.comboBox_Text.MaxDropDownItems = 10;
			this.comboBox_Text.Name = "comboBox_Text";
			this.comboBox_Text.Size = new Size(296, 20);
			this.comboBox_Text.TabIndex = 1;
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.FlatStyle = FlatStyle.System;
			this.label1.Location = new Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new Size(32, 15);
			this.label1.TabIndex = 0;
			this.label1.Text = "語句:";
			this.label1.UseMnemonic = false;
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.FlatStyle = FlatStyle.System;
			this.label2.Location = new Point(8, 48);
			this.label2.Name = "label2";
			this.label2.Size = new Size(32, 15);
			this.label2.TabIndex = 0;
			this.label2.Text = "場所:";
			this.label2.UseMnemonic = false;
			//
			// label3
			//
			this.label3.AutoSize = true;
			this.label3.FlatStyle = FlatStyle.System;
			this.label3.Location = new Point(8, 88);
			this.label3.Name = "label3";
			this.label3.Size = new Size(41, 15);
			this.label3.TabIndex = 0;
			this.label3.Text = "フィルタ:";
			this.label3.UseMnemonic = false;
			//
			// comboBox_Dir
			//
			this.comboBox_Dir.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.comboBox_Dir.DropDownStyle = ComboBoxStyle.Simple;
			this.comboBox_Dir.Font = new Font("ＭＳ ゴシック", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(128)));
			this.comboBox_Dir.Location = new Point(56, 48);
			this.comboBox_Dir.MaxDropDownItems = 10;
			this.comboBox_Dir.Name = "comboBox_Dir";
			this.comboBox_Dir.Size = new Size(168, 20);
			this.comboBox_Dir.TabIndex = 2;
			//
			// comboBox_Filter
			//
			this.comboBox_Filter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.comboBox_Filter.DropDownStyle = ComboBoxStyle.Simple;
			this.comboBox_Filter.Font = new Font("ＭＳ ゴシック", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(128)));
			this.comboBox_Filter.Location = new Point(56, 88);
			this.comboBox_Filter.MaxDropDownItems = 10;
			this.comboBox_Filter.Name = "comboBox_Filter";
			this.comboBox_Filter.Size = new Size(168, 20);
			this.comboBox_Filter.TabIndex = 3;
			//
			// checkBox_RegEx
			//
			this.checkBox_RegEx.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.checkBox_RegEx.FlatStyle = FlatStyle.System;
			this.checkBox_RegEx.Location = new Point(240, 72);
			this.checkBox_RegEx.Name = "checkBox_RegEx";
			this.checkBox_RegEx.Size = new Size(112, 16);
			this.checkBox_RegEx.TabIndex = 5;
			this.checkBox_RegEx.Text = "正規表現";
			//
			// checkBox_SubDir
			//
			this.checkBox_SubDir.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.checkBox_SubDir.FlatStyle = FlatStyle.System;
			this.checkBox_SubDir.Location = new Point(240, 96);
			this.checkBox_SubDir.Name = "checkBox_SubDir";
			this.checkBox_SubDir.Size = new Size(112, 16);
			this.checkBox_SubDir.TabIndex = 6;
			this.checkBox_SubDir.Text = "サブフォルダも探す";
			//
			// contextMenu1
			//
			this.contextMenu1.MenuItems.AddRange(new MenuItem[] {
																	this.menuItem1});
			this.contextMenu1.Popup += new EventHandler(this.contextMenu1_Popup);
			//
			// menuItem1
			//
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "開く(&O)";
			this.menuItem1.Click += new EventHandler(this.menuItem1_Click);
			//
			// listView1
			//
			this.listView1.Columns.AddRange(new ColumnHeader[] {
																   this.columnHeader1,
																   this.columnHeader2,
																   this.columnHeader3,
																   this.columnHeader4});
			this.listView1.ContextMenu = this.contextMenu1;
			this.listView1.Dock = DockStyle.Fill;
			this.listView1.FullRowSelect = true;
			this.listView1.GridLines = true;
			this.listView1.Location = new Point(4, 124);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new Size(448, 128);
			this.listView1.TabIndex = 2;
			this.listView1.View = View.Details;
			this.listView1.KeyPress += new KeyPressEventHandler(this.listView1_KeyPress);
			this.listView1.DoubleClick += new EventHandler(this.listView1_DoubleClick);
			//
			// columnHeader1
			//
			this.columnHeader1.Text = "ファイル";
			this.columnHeader1.Width = 104;
			//
			// columnHeader2
			//
			this.columnHeader2.Text = "行";
			//
			// columnHeader3
			//
			this.columnHeader3.Text = "内容";
			this.columnHeader3.Width = 331;
			//
			// columnHeader4
			//
			this.columnHeader4.Text = "フルパス";
			this.columnHeader4.Width = 396;
			//
			// folderBrowserDialog1
			//
			this.folderBrowserDialog1.ShowNewFolderButton = false;
			//
			// GrepUserControl
			//
			this.AutoScroll = true;
			this.Controls.Add(this.listView1);
			this.Controls.Add(this.panel1);
			this.DockPadding.All = 4;
			this.Name = "GrepUserControl";
			this.Size = new Size(456, 256);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Restores the start caption after a search ends; KillThread calls this once the thread
		/// has stopped.
		/// </summary>
		internal void OnThreadEnd()
		{
			button_Start.Text	= "開始(&S)";
			GC.Collect();
		}
		/// <summary>
		/// Does not touch the list view; the item is only buffered in FAddedItems until RangeEnd
		/// flushes it. The ref flag reports whether a stop was requested.
		/// </summary>
		internal void OnMatch(string name, int lineNum, string lineString, string fullPath, ref bool aborted)
		{
			aborted	= this.FAborted;
			ListViewItem	lsXetmXi	= new ListViewItem(name);
			lsXetmXi.SubItems.Add(lineNum.ToString());
			lsXetmXi.SubItems.Add(lineString);
			lsXetmXi.SubItems.Add(fullPath);
			FAddedItems.Add(lsXetmXi);
		}
		/// <summary>
		/// Copies the buffered items into an array so they are added in one AddRange call, then
		/// empties the buffer so no item is added twice.
		/// </summary>
		internal void RangeEnd(ref bool aborted)
		{
			aborted	= this.FAborted;
			if(FAddedItems.Count>0)
			{
				int	ln_Num	= FAddedItems.Count;
				ListViewItem[]	items	= new ListViewItem[ln_Num];
				for(int lnCurs=0; lnCurs<ln_Num; lnCurs++)
				{
					items[lnCurs]	= (ListViewItem)FAddedItems[lnCurs];
				}
				this.listView1.Items.AddRange(items);
				FAddedItems.Clear();
			}
		}

		/// <summary>
		/// Sets FAborted and pumps window messages until the thread exits, so the UI stays
		/// responsive while the search notices the flag. A finished thread is just dropped without
		/// calling OnThreadEnd.
		/// </summary>
		public void KillThread()
		{
			if(WorkingThread!=null)
			{
				if(WorkingThread.IsAlive)
				{
					FAborted	= true;
					while(WorkingThread.IsAlive)
					{
						Application.DoEvents();
					}
					this.OnThreadEnd();
				}
				WorkingThread	= null;
			}
		}
		/// <summary>
		/// Acts as a toggle: starts a search when none exists or the last one has finished, and
		/// stops the running one otherwise.
		/// </summary>
		private void button_Start_Click(object sender, System.EventArgs e)
		{
			if(WorkingThread==null)
			{
				DoGrep();
			}
			else
			{
				if(WorkingThread.IsAlive)
				{
					KillThread();
				}
				else
				{
					DoGrep();
				}
			}
		}
		/// <summary>
		/// Does nothing unless the folder exists and the search text is non-empty.
		/// </summary>
		private void DoGrep()
		{
			if(Directory.Exists(comboBox_Dir.Text) && comboBox_Text.Text.Length>0)
			{
				string	str	= this.comboBox_Text.Text;
				int	lnI	= 0;
				// Removes every copy of the current text from the history so that the insert below
				// leaves exactly one entry, at the top.
				while(lnI<this.comboBox_Text.Items.Count)
				{
					if(this.comboBox_Text.Items[lnI].ToString()==str)
					{
						this.comboBox_Text.Items.RemoveAt(lnI);
					}
					else
					{
						lnI	++;
					}
				}
				this.comboBox_Text.Items.Insert(0, str);
				if(this.comboBox_Text.Items.Count==0)
				{
					this.comboBox_Text.DropDownStyle	= System.Windows.Forms.ComboBoxStyle.Simple;
				}
				else
				{
					this.comboBox_Text.DropDownStyle	= System.Windows.Forms.ComboBoxStyle.DropDown;
				}
				this.comboBox_Text.Text	= str;
				str	= this.comboBox_Dir.Text;
				lnI	= 0;
				while(lnI<this.comboBox_Dir.Items.Count)
				{
					if(this.comboBox_Dir.Items[lnI].ToString()==str)
					{
						this.comboBox_Dir.Items.RemoveAt(lnI);
					}
					else
					{
						lnI	++;
					}
				}
				this.comboBox_Dir.Items.Insert(0, str);
				if(this.comboBox_Dir.Items.Count==0)
				{
					this.comboBox_Dir.DropDownStyle	= System.Windows.Forms.ComboBoxStyle.Simple;
				}
				else
				{
					this.comboBox_Dir.DropDownStyle	= System.Windows.Forms.ComboBoxStyle.DropDown;
				}
				this.comboBox_Dir.Text	= str;
				str	= this.comboBox_Filter.Text;
				if(str=="")
				{
					str	= DefFilter;
				}
				lnI	= 0;
				while(lnI<this.comboBox_Filter.Items.Count)
				{
					// Removes the current filter and every "*.*" entry. Example: history
					// ["*.*","*.txt","*.cs"] with filter "*.cs" becomes ["*.txt"], then
					// ["*.cs","*.txt"], then ["*.*","*.cs","*.txt"].
					if(this.comboBox_Filter.Items[lnI].ToString()==str || this.comboBox_Filter.Items[lnI].ToString()==DefFilter)
					{
						this.comboBox_Filter.Items.RemoveAt(lnI);
					}
					else
					{
						lnI	++;
					}
				}
				this.comboBox_Filter.Items.Insert(0, str);
				if(!str.Equals(DefFilter))
				{
					this.comboBox_Filter.Items.Insert(0, DefFilter);
				}
				// Writes the normalized filter back so a blank box becomes "*.*" before it is
				// passed to Init below.
				this.comboBox_Filter.Text	= str;
				OnGrepStarted();
				this.listView1.Items.Clear();
				this.button_Start.Text	= "中断(&S)";
				hThread	= new GrepThread(this);
				string	strRegEx;
				if(checkBox_RegEx.Checked)
				{
					strRegEx	= comboBox_Text.Text;
				}
				else
				{
					// Escapes punctuation so plain text is matched literally, e.g. "a.b" becomes
					// "a\.b".
					strRegEx	= RegFromString.Replace(comboBox_Text.Text, @"\$1");
				}
				// Cleared before the thread starts so a stop request from a previous search does
				// not end this one.
				this.FAborted	= false;
				// The last argument is the inverse of the match-case box, so unchecked means
				// case-insensitive matching.
				hThread.Init(comboBox_Dir.Text, comboBox_Filter.Text, strRegEx, checkBox_SubDir.Checked, !checkBox_MatchCase.Checked);
				WorkingThread	= new Thread(new ThreadStart(hThread.Execute) );
				// A background thread does not keep the process alive if the window closes during
				// a search.
				WorkingThread.IsBackground	= true;
				WorkingThread.Name	= "GrepWorking";
				WorkingThread.Priority	= ThreadPriority.BelowNormal;
				WorkingThread.Start();
			}
		}

		/// <summary>
		/// Captures any single ASCII punctuation character in the ranges ! to /, : to @, [ to ` and
		/// { to ~, so the replacement prefixes each with a backslash.
		/// </summary>
		private static readonly Regex	RegFromString	= new Regex("([\\!-\\/\\:-\\@\\[-\\`\\{-\\~])", RegexOptions.IgnoreCase|RegexOptions.Compiled|RegexOptions.Singleline);

		/// <summary>
		/// Matches waiting to be added to the list view; filled by OnMatch and emptied by RangeEnd.
		/// </summary>
		private System.Collections.ArrayList	FAddedItems		= new ArrayList();
		private System.Windows.Forms.Button button_Start;
		/// <summary>
		/// Stop request shared with the search through OnMatch, RangeEnd and CheckAborted.
		/// </summary>
		private bool	FAborted		= false;
		private AbstractExecutor				hThread;
		private Thread			WorkingThread	= null;
		private System.Windows.Forms.ComboBox comboBox_Dir;
		private System.Windows.Forms.ComboBox comboBox_Text;
		private System.Windows.Forms.ComboBox comboBox_Filter;
		private System.Windows.Forms.Button button_Dir;
		private System.Windows.Forms.CheckBox checkBox_MatchCase;
		private System.Windows.Forms.CheckBox checkBox_RegEx;
		private System.Windows.Forms.CheckBox checkBox_SubDir;

		private void button_Dir_Click(object sender, System.EventArgs e)
		{
			// Opens the dialog at the typed folder only when it exists; otherwise it starts with
			// no selection.
			if(Directory.Exists(comboBox_Dir.Text))
			{
				folderBrowserDialog1.SelectedPath	= comboBox_Dir.Text;
			}
			else
			{
				folderBrowserDialog1.SelectedPath	= "";
			}
			if(folderBrowserDialog1.ShowDialog()==DialogResult.OK)
			{
				string	dir	= folderBrowserDialog1.SelectedPath;
				if(dir!=null)
				{
					int	lnI	= 0;
					// Like DoGrep, moves the chosen folder to the top of the history without
					// duplicates and selects it.
					while(lnI<this.comboBox_Dir.Items.Count)
					{
						if(this.comboBox_Dir.Items[lnI].ToString()==dir)
						{
							this.comboBox_Dir.Items.RemoveAt(lnI);
						}
						else
						{
							lnI	++;
						}
					}
					this.comboBox_Dir.Items.Insert(0, dir);
					this.comboBox_Dir.SelectedIndex	= 0;
				}
			}
		}

		protected virtual void OnGrepStarted()
		{
			if(GrepStarted!=null)
			{
				GrepStarted(this, EventArgs.Empty);
			}
		}
		protected virtual void OnItemSelected(ItemSelectedArgs e)
		{
			if(ItemSelected!=null)
			{
				ItemSelected(this, e);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			Rectangle	r	= ClientRectangle;
			// Repaints the whole client area, then draws an etched frame along its edge.
			using(SolidBrush brush = new SolidBrush(base.BackColor)) e.Graphics.FillRectangle(brush, r);
			r	= ClientRectangle;
			ControlPaint.DrawBorder3D(e.Graphics, r, Border3DStyle.Etched);
		}
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			Rectangle	r	= ClientRectangle;
			// Only the 4-pixel ring inside the edge is invalidated, matching DockPadding, so a
			// resize redraws the frame without repainting the interior.
			Region	rgnNew	= new Region(r);
			r.Inflate(-4, -4);
			rgnNew.Exclude(r);
			Invalidate(rgnNew);
			rgnNew.Dispose();
		}
		private void contextMenu1_Popup(object sender, EventArgs e)
		{
			// The open command is enabled only when a result row is selected.
			if(listView1.SelectedIndices.Count>0)
			{
				menuItem1.Enabled	= true;
			}
			else
			{
				menuItem1.Enabled	= false;
			}
		}

		public string[] FindTexts
		{
			get
			{
				// Always returns exactly ten entries, padding unused slots with empty strings.
				string[]	ret	= new string[10];
				for(int lnI=0; lnI<=9; lnI++)
				{
					if(lnI<comboBox_Text.Items.Count)
					{
						ret[lnI]	= comboBox_Text.Items[lnI].ToString();
					}
					else
					{
						ret[lnI]	= "";
					}
				}
				return ret;
			}
			set
			{
				comboBox_Text.Items.Clear();
				if(value!=null)
				{
					// Reads at most the first ten entries and skips null or empty ones; the box
					// becomes a plain text box when nothing remains.
					for(int lnI=0; lnI<=9; lnI++)
					{
						if(lnI<value.Length && value[lnI]!=null && value[lnI].Length>0)
						{
							comboBox_Text.Items.Add(value[lnI]);
						}
					}
				}
				if(comboBox_Text.Items.Count==0)
				{
					comboBox_Text.DropDownStyle	= ComboBoxStyle.Simple;
				}
				else
				{
					comboBox_Text.DropDownStyle	= ComboBoxStyle.DropDown;
				}
			}
		}
		public string[] Directorys
		{
			get
			{
				string[]	ret	= new string[10];
				for(int lnI=0; lnI<=9; lnI++)
				{
					if(lnI<comboBox_Dir.Items.Count)
					{
						ret[lnI]	= comboBox_Dir.Items[lnI].ToString();
					}
					else
					{
						ret[lnI]	= "";
					}
				}
				return ret;
			}
			set
			{
				comboBox_Dir.Items.Clear();
				if(value!=null)
				{
					for(int lnI=0; lnI<=9; lnI++)
					{
						if(lnI<value.Length && value[lnI]!=null && value[lnI].Length>0)
						{
							comboBox_Dir.Items.Add(value[lnI]);
						}
					}
				}
				if(comboBox_Dir.Items.Count==0)
				{
					comboBox_Dir.DropDownStyle	= ComboBoxStyle.Simple;
				}
				else
				{
					comboBox_Dir.DropDownStyle	= ComboBoxStyle.DropDown;
				}
			}
		}
		public string[] Filters
		{
			get
			{
				string[]	ret	= new string[10];
				for(int lnI=0; lnI<=9; lnI++)
				{
					if(lnI<comboBox_Filter.Items.Count)
					{
						ret[lnI]	= comboBox_Filter.Items[lnI].ToString();
					}
					else
					{
						ret[lnI]	= "";
					}
				}
				return ret;
			}
			set
			{
				comboBox_Filter.Items.Clear();
				// "*.*" is always added first, and copies of it in the value are skipped, so it
				// appears once.
				comboBox_Filter.Items.Add(DefFilter);
				if(value!=null)
				{
					for(int lnI=0; lnI<=9; lnI++)
					{
						if(lnI<value.Length && value[lnI]!=null && value[lnI].Length>0 && value[lnI].Equals(DefFilter)==false)
						{
							comboBox_Filter.Items.Add(value[lnI]);
						}
					}
				}
			}
		}
		public bool OptionMatchCase
		{
			get
			{
				return checkBox_MatchCase.Checked;
			}
			set
			{
				checkBox_MatchCase.Checked	= value;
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
				checkBox_RegEx.Checked	= value;
			}
		}
		public bool OptionSubDir
		{
			get
			{
				return checkBox_SubDir.Checked;
			}
			set
			{
				checkBox_SubDir.Checked	= value;
			}
		}

		private void DoEditor()
		{
			if(listView1.SelectedIndices.Count>0)
			{
				// Column 3 holds the full path and column 1 the line number; ItemSelected is
				// raised only if that file still exists.
				ListViewItem	item	= listView1.Items[listView1.SelectedIndices[0]];
				string			fn		= item.SubItems[3].Text;
				if(System.IO.File.Exists(fn))
				{
					ItemSelectedArgs	e	= new ItemSelectedArgs();
					e.PathName	= fn;
					e.Line		= Convert.ToInt32(item.SubItems[1].Text);
					OnItemSelected(e);
				}
			}
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			DoEditor();
		}

		private void listView1_DoubleClick(object sender, System.EventArgs e)
		{
			DoEditor();
		}

		private void listView1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter in the list opens the selected result, like a double-click or the menu.
			if(e.KeyChar=='\r')
			{
				DoEditor();
			}
		}
		internal void CheckAborted(ref bool aborted)
		{
			// Lets the search poll for a stop request without going through OnMatch or RangeEnd.
			aborted	= FAborted;
		}
	}
}
