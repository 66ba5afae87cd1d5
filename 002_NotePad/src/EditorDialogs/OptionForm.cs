using System;
using System.Drawing;
using System.Windows.Forms;
using EditorDialogs.Classes;

namespace EditorDialogs
{
	/// <summary>
	/// オプション: エディタと文字種別の色・スタイル、各モードの拡張子。
	/// </summary>
	public class OptionForm : Form
	{
		private TabControl tabControl1;
		private TabPage tabPage_Color;
		private TabPage tabPage_FileExt;
		internal PropertyGrid_BaseColor BaseColor;
		internal PropertyGrid_FileExt FileExt;
		private Button button_OK;
		private Button button_Cancel;

		public OptionForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage_Color = new System.Windows.Forms.TabPage();
			this.tabPage_FileExt = new System.Windows.Forms.TabPage();
			this.BaseColor = new EditorDialogs.Classes.PropertyGrid_BaseColor();
			this.FileExt = new EditorDialogs.Classes.PropertyGrid_FileExt();
			this.button_OK = new System.Windows.Forms.Button();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tabPage_Color.SuspendLayout();
			this.tabPage_FileExt.SuspendLayout();
			this.SuspendLayout();
			//
			// tabControl1
			//
			this.tabControl1.Controls.Add(this.tabPage_Color);
			this.tabControl1.Controls.Add(this.tabPage_FileExt);
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(400, 360);
			this.tabControl1.TabIndex = 0;
			//
			// tabPage_Color
			//
			this.tabPage_Color.Controls.Add(this.BaseColor);
			this.tabPage_Color.Name = "tabPage_Color";
			this.tabPage_Color.Text = "色とスタイル";
			//
			// tabPage_FileExt
			//
			this.tabPage_FileExt.Controls.Add(this.FileExt);
			this.tabPage_FileExt.Name = "tabPage_FileExt";
			this.tabPage_FileExt.Text = "拡張子";
			//
			// BaseColor
			//
			this.BaseColor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.BaseColor.HelpVisible = false;
			this.BaseColor.Name = "BaseColor";
			this.BaseColor.PropertySort = System.Windows.Forms.PropertySort.Categorized;
			this.BaseColor.TabIndex = 0;
			this.BaseColor.ToolbarVisible = false;
			//
			// FileExt
			//
			this.FileExt.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FileExt.HelpVisible = false;
			this.FileExt.Name = "FileExt";
			this.FileExt.TabIndex = 0;
			this.FileExt.ToolbarVisible = false;
			//
			// button_OK
			//
			this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_OK.Location = new System.Drawing.Point(416, 8);
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new System.Drawing.Size(96, 23);
			this.button_OK.TabIndex = 1;
			this.button_OK.Text = "&OK";
			//
			// button_Cancel
			//
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_Cancel.Location = new System.Drawing.Point(416, 40);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(96, 23);
			this.button_Cancel.TabIndex = 2;
			this.button_Cancel.Text = "キャンセル(&C)";
			//
			// OptionForm
			//
			this.AcceptButton = this.button_OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.button_Cancel;
			this.ClientSize = new System.Drawing.Size(520, 376);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.button_OK);
			this.Controls.Add(this.button_Cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "オプション";
			this.tabControl1.ResumeLayout(false);
			this.tabPage_Color.ResumeLayout(false);
			this.tabPage_FileExt.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
