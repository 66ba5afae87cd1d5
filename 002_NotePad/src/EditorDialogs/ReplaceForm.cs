/*
 * A modal find-and-replace dialog that keeps no state of its own, since every public property
 * reads or writes a control directly. The caller fills the properties, calls ShowDialog, and reads
 * the DialogResult, which is OK from button_OK, Yes from button_All, or Cancel. It then reads the
 * properties back. Both action buttons stay disabled until the find and replace fields both hold
 * text. The two history lists feed the combo box drop-downs and are always returned as ten slots.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace EditorDialogs
{
	/// <summary>
	/// ReplaceForm の概要の説明です。
	/// </summary>
	public class ReplaceForm : Form
	{
		private Label label1;
		private GroupBox groupBox1;
		private ComboBox textBox_Find;
		private CheckBox checkBox_McCase, checkBox_RegEx;
		private Button button_OK, button_Cancel;
		private RadioButton radioButton_Up, radioButton_Down;
		private CheckBox checkBox_Confirm;
		private Label label2;
		private ComboBox textBox_Replace;
		private Button button_All;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ReplaceForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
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
			this.checkBox_Confirm = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBox_Replace = new System.Windows.Forms.ComboBox();
			this.button_All = new System.Windows.Forms.Button();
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
			this.checkBox_McCase.Location = new System.Drawing.Point(16, 72);
			this.checkBox_McCase.Name = "checkBox_McCase";
			this.checkBox_McCase.Size = new System.Drawing.Size(176, 17);
			this.checkBox_McCase.TabIndex = 3;
			this.checkBox_McCase.Text = "大文字と小文字を区別する(&M)";
			// 
			// checkBox_RegEx
			// 
			this.checkBox_RegEx.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox_RegEx.Location = new System.Drawing.Point(16, 96);
			this.checkBox_RegEx.Name = "checkBox_RegEx";
			this.checkBox_RegEx.Size = new System.Drawing.Size(104, 16);
			this.checkBox_RegEx.TabIndex = 4;
			this.checkBox_RegEx.Text = "正規表現(&R)";
			// 
			// button_OK
			// 
			this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_OK.Location = new System.Drawing.Point(384, 8);
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new System.Drawing.Size(80, 23);
			this.button_OK.TabIndex = 8;
			this.button_OK.Text = "&Ok";
			// 
			// button_Cancel
			// 
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_Cancel.Location = new System.Drawing.Point(384, 72);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(80, 23);
			this.button_Cancel.TabIndex = 10;
			this.button_Cancel.Text = "キャンセル(&C)";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radioButton_Up);
			this.groupBox1.Controls.Add(this.radioButton_Down);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(216, 64);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(152, 40);
			this.groupBox1.TabIndex = 6;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "検索する方向";
			// 
			// radioButton_Up
			// 
			this.radioButton_Up.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButton_Up.Location = new System.Drawing.Point(8, 16);
			this.radioButton_Up.Name = "radioButton_Up";
			this.radioButton_Up.Size = new System.Drawing.Size(64, 16);
			this.radioButton_Up.TabIndex = 7;
			this.radioButton_Up.Text = "上へ(&U)";
			// 
			// radioButton_Down
			// 
			this.radioButton_Down.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButton_Down.Location = new System.Drawing.Point(80, 16);
			this.radioButton_Down.Name = "radioButton_Down";
			this.radioButton_Down.Size = new System.Drawing.Size(64, 16);
			this.radioButton_Down.TabIndex = 7;
			this.radioButton_Down.Text = "下へ(&D)";
			// 
			// checkBox_Confirm
			// 
			this.checkBox_Confirm.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox_Confirm.Location = new System.Drawing.Point(16, 120);
			this.checkBox_Confirm.Name = "checkBox_Confirm";
			this.checkBox_Confirm.Size = new System.Drawing.Size(136, 16);
			this.checkBox_Confirm.TabIndex = 5;
			this.checkBox_Confirm.Text = "置き換え動作の確認(&P)";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Location = new System.Drawing.Point(16, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 15);
			this.label2.TabIndex = 250;
			this.label2.Text = "置換する文字列(&S):";
			this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// textBox_Replace
			// 
			this.textBox_Replace.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.textBox_Replace.Location = new System.Drawing.Point(120, 40);
			this.textBox_Replace.MaxDropDownItems = 10;
			this.textBox_Replace.Name = "textBox_Replace";
			this.textBox_Replace.Size = new System.Drawing.Size(240, 20);
			this.textBox_Replace.TabIndex = 2;
			this.textBox_Replace.TextChanged += new System.EventHandler(this.textBox_Replace_TextChanged);
			// 
			// button_All
			// 
			this.button_All.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.button_All.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_All.Location = new System.Drawing.Point(384, 40);
			this.button_All.Name = "button_All";
			this.button_All.Size = new System.Drawing.Size(80, 23);
			this.button_All.TabIndex = 9;
			this.button_All.Text = "すべて置換(&A)";
			// 
			// ReplaceForm
			// 
			this.AcceptButton = this.button_OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.button_Cancel;
			this.ClientSize = new System.Drawing.Size(472, 139);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.button_Cancel);
			this.Controls.Add(this.button_OK);
			this.Controls.Add(this.checkBox_McCase);
			this.Controls.Add(this.textBox_Find);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.checkBox_RegEx);
			this.Controls.Add(this.checkBox_Confirm);
			this.Controls.Add(this.textBox_Replace);
			this.Controls.Add(this.button_All);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ReplaceForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "置換";
			this.VisibleChanged += new System.EventHandler(this.FindForm_VisibleChanged);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void FindForm_VisibleChanged(object sender, EventArgs e)
		{
			// Runs when the dialog is shown or hidden, so the buttons start in the right state
			// even if the text was set earlier. The non-short-circuit & evaluates both lengths,
			// but the result equals &&.
			button_OK.Enabled = (textBox_Find.Text.Length > 0) & (textBox_Replace.Text.Length > 0);
			button_All.Enabled = (textBox_Find.Text.Length > 0) & (textBox_Replace.Text.Length > 0);
		}

		private void textBox_Find_TextChanged(object sender, EventArgs e)
		{
			// The same rule is rechecked on each edit of the find text, including edits made
			// through FindString.
			button_OK.Enabled = (textBox_Find.Text.Length > 0) & (textBox_Replace.Text.Length > 0);
			button_All.Enabled = (textBox_Find.Text.Length > 0) & (textBox_Replace.Text.Length > 0);
		}

		private void textBox_Replace_TextChanged(object sender, EventArgs e)
		{
			// The same rule is rechecked when the replace text changes, so clearing either field
			// disables both buttons.
			button_OK.Enabled = (textBox_Find.Text.Length > 0) & (textBox_Replace.Text.Length > 0);
			button_All.Enabled = (textBox_Find.Text.Length > 0) & (textBox_Replace.Text.Length > 0);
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

		public string ReplaceString
		{
			get 
			{
				return textBox_Replace.Text;
			}
			set 
			{
				textBox_Replace.Text = value;
			}
		}

		/// <summary>
		/// Getter and setter both work on the two radio buttons that share groupBox1.
		/// </summary>
		public bool OptionDown
		{
			get 
			{
				return radioButton_Down.Checked;
			}
			set 
			{
				// False checks the Up button; with the default automatic checking, that clears
				// Down, so OptionDown then reads false.
				if (value)
				{
					radioButton_Down.Checked = true;
				}
				else
				{
					radioButton_Up.Checked = true;
				}
			}
		}

		/// <summary>
		/// Inverted: true means the case-matching box is unchecked, and setting true unchecks it.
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

		public bool OptionConfirm
		{
			get 
			{
				return checkBox_Confirm.Checked;
			}
			set 
			{
				checkBox_Confirm.Checked = value;
			}
		}

		/// <summary>
		/// History of find strings, one per drop-down item, capped at ten.
		/// </summary>
		public string[] FindStrings
		{
			get
			{
				// The getter always returns exactly ten entries, padding with "" past Items.Count.
				// For example, items "a","b" give {"a","b","",...,""}.
				string[] list = new string[10];
				for (int i = 0; i <= 9; i++)
				{
					if (i < textBox_Find.Items.Count)
					{
						list[i] = textBox_Find.Items[i].ToString();
					}
					else
					{
						list[i] = "";
					}
				}
				return list;
			}
			set
			{
				textBox_Find.Items.Clear();
				// A null array simply leaves the list empty.
				if (value != null)
				{
					// Only indexes 0-9 are read, and null or empty entries are skipped. So
					// {"a",null,"","b"} adds "a","b", and padding from the getter is dropped when
					// fed back.
					for (int i = 0; i <= 9; i++)
					{
						if ((i < value.Length) && (value[i] != null) && (value[i].Length > 0))
						{
							textBox_Find.Items.Add(value[i]);
						}
					}
				}
				// With no items, the Simple style is used, showing no drop-down arrow; otherwise
				// the normal drop-down is used.
				if (textBox_Find.Items.Count == 0)
				{
					textBox_Find.DropDownStyle = ComboBoxStyle.Simple;
				}
				else
				{
					textBox_Find.DropDownStyle = ComboBoxStyle.DropDown;
				}
			}
		}

		/// <summary>
		/// Same ten-slot history handling as FindStrings, applied to the replace combo box.
		/// </summary>
		public string[] ReplaceStrings
		{
			get
			{
				string[] list = new string[10];
				for (int i = 0; i <= 9; i++)
				{
					if (i < textBox_Replace.Items.Count)
					{
						list[i] = textBox_Replace.Items[i].ToString();
					}
					else
					{
						list[i] = "";
					}
				}
				return list;
			}
			set
			{
				textBox_Replace.Items.Clear();
				if (value != null)
				{
					for (int i = 0; i <= 9; i++)
					{
						if ((i < value.Length) && (value[i] != null) && (value[i].Length > 0))
						{
							textBox_Replace.Items.Add(value[i]);
						}
					}
				}
				if (textBox_Replace.Items.Count == 0)
				{
					textBox_Replace.DropDownStyle = ComboBoxStyle.Simple;
				}
				else
				{
					textBox_Replace.DropDownStyle = ComboBoxStyle.DropDown;
				}
			}
		}


	}
}
