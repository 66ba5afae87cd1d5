/*
 * Builds the editor's context menu and routes each item to the TNotePad it was opened on. The
 * constructor creates twelve items and adds them in display order, with three '-' items as
 * separators. It then wires the Click handlers and Popup. Popup runs just before the menu shows
 * and enables or checks items from the editor's current undo, selection, paste and box-mode state,
 * and each Click handler calls one TNotePad member.
 */
using System;
using System.Windows.Forms;

namespace NotePad
{
	/// <summary>
	/// TNotePadContext の概要の説明です。
	/// </summary>
	public class TNotePadContext : System.Windows.Forms.ContextMenu
	{
		public MenuItem MenuUndo;
		public MenuItem MenuRedo;
		public MenuItem Menu_1;
		public MenuItem MenuCut;
		public MenuItem MenuCopy;
		public MenuItem MenuPaste;
		public MenuItem MenuPasteBox;
		public MenuItem MenuDelete;
		public MenuItem Menu_2;
		public MenuItem MenuSelAll;
		public MenuItem Menu_3;
		public MenuItem MenuBoxMode;

		public TNotePadContext()
		{
			#region // ... ContextMenu Init
			MenuUndo = new MenuItem();
			MenuRedo = new MenuItem();
			Menu_1 = new MenuItem();
			MenuCut = new MenuItem();
			MenuCopy = new MenuItem();
			MenuPaste = new MenuItem();
			MenuPasteBox = new MenuItem();
			MenuDelete = new MenuItem();
			Menu_2 = new MenuItem();
			MenuSelAll = new MenuItem();
			Menu_3 = new MenuItem();
			MenuBoxMode = new MenuItem();

			// The array order is the order shown, so each separator sits between the groups around
			// it.
			MenuItems.AddRange(new MenuItem[]{
												 MenuUndo,
												 MenuRedo,
												 Menu_1,
												 MenuCut,
												 MenuCopy,
												 MenuPaste,
												 MenuPasteBox,
												 MenuDelete,
												 Menu_2,
												 MenuSelAll,
												 Menu_3,
												 MenuBoxMode});
			// '&' marks the following letter as the item's access key, and a Text of "-" makes
			// WinForms draw a separator line.
			MenuUndo.Text = "元に戻す(&U)";
			MenuRedo.Text = "やり直す(&R)";
			Menu_1.Text = "-";
			MenuCut.Text = "切り取り(&T)";
			MenuCopy.Text = "コピー(&C)";
			MenuPaste.Text = "貼り付け(&P)";
			MenuPasteBox.Text = "BOX貼り付け(&B)";
			MenuDelete.Text = "削除(&L)";
			Menu_2.Text = "-";
			MenuSelAll.Text = "すべて選択(&A)";
			Menu_3.Text = "-";
			MenuBoxMode.Text = "BOX選択モード(&K)";
			#endregion
			#region // ... Attach Event
			MenuUndo.Click += new EventHandler(MenuUndo_Click);
			MenuRedo.Click += new EventHandler(MenuRedo_Click);
			MenuCut.Click += new EventHandler(MenuCut_Click);
			MenuCopy.Click += new EventHandler(MenuCopy_Click);
			MenuPaste.Click += new EventHandler(MenuPaste_Click);
			MenuPasteBox.Click += new EventHandler(MenuPasteBox_Click);
			MenuDelete.Click += new EventHandler(MenuDelete_Click);
			MenuSelAll.Click += new EventHandler(MenuSelAll_Click);
			MenuBoxMode.Click += new EventHandler(MenuBoxMode_Click);
			base.Popup +=new EventHandler(TNotePadContext_Popup);
			#endregion
		}

		#region // ... Event
		private void TNotePadContext_Popup(object sender, System.EventArgs e)
		{
			// SourceControl is the control the menu was opened on; every handler assumes it is a
			// TNotePad, since 'as' gives null for any other control.
			TNotePad notepad = SourceControl as TNotePad;
			// Cut, Copy and Delete need a non-empty selection, and both paste items share one
			// CanPaste result; Select all is off for empty text.
			bool selected = notepad.SelectionLength!=0;
			bool canPaste = notepad.CanPaste();
			MenuUndo.Enabled = notepad.CanUndo;
			MenuRedo.Enabled = notepad.CanRedo;
			MenuCut.Enabled = selected;
			MenuCopy.Enabled = selected;
			MenuPaste.Enabled = canPaste;
			MenuPasteBox.Enabled = canPaste;
			MenuDelete.Enabled = selected;
			MenuSelAll.Enabled = notepad.TextLength>0;
			MenuBoxMode.Checked = notepad.BoxSelectMode;
		}
		#endregion
		#region // ... UNDO
		private void MenuUndo_Click(object sender, System.EventArgs e)
		{
			TNotePad notepad = SourceControl as TNotePad;
			notepad.Undo();
		}

		private void MenuRedo_Click(object sender, System.EventArgs e)
		{
			TNotePad notepad = SourceControl as TNotePad;
			notepad.Redo();
		}
		#endregion
		#region // ... EDIT
		private void MenuCut_Click(object sender, System.EventArgs e)
		{
			TNotePad notepad = SourceControl as TNotePad;
			notepad.Cut();
		}

		private void MenuCopy_Click(object sender, System.EventArgs e)
		{
			TNotePad notepad = SourceControl as TNotePad;
			notepad.Copy();
		}
		#endregion
		#region // ... PASTE
		private void MenuPaste_Click(object sender, System.EventArgs e)
		{
			TNotePad notepad = SourceControl as TNotePad;
			notepad.Paste();
		}

		private void MenuPasteBox_Click(object sender, System.EventArgs e)
		{
			TNotePad notepad = SourceControl as TNotePad;
			notepad.PasteBox();
		}

		private void MenuDelete_Click(object sender, System.EventArgs e)
		{
			TNotePad notepad = SourceControl as TNotePad;
			// Assigning an empty string replaces the selection with nothing, which is how Delete
			// removes it.
			notepad.SelectedText = "";
		}

		private void MenuSelAll_Click(object sender, System.EventArgs e)
		{
			TNotePad notepad = SourceControl as TNotePad;
			notepad.SelectAll();
		}

		private void MenuBoxMode_Click(object sender, System.EventArgs e)
		{
			TNotePad notepad = SourceControl as TNotePad;
			// Toggles the mode; the check mark is refreshed by Popup the next time the menu opens.
			notepad.BoxSelectMode = !notepad.BoxSelectMode;
		}
		#endregion
	}

}
