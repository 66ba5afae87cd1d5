/*
 * Message, confirmation and text-input dialogs for scripts, all using the same caption.
 */
using System.Windows.Forms;

namespace PrinelorScript
{
	/// <summary>
	/// TDialogObject の概要の説明です。
	/// </summary>
	public class TDialogObject
	{
		public void Alert(string Msg)
		{
			MessageBox.Show(Msg, "ぎょえ");
		}

		public bool Confirm(string Msg)
		{
			// True only when OK is pressed.
			return(MessageBox.Show(Msg, "ぎょえ", MessageBoxButtons.OKCancel) == DialogResult.OK);
		}

		/// <summary>
		/// Returns "" when the input dialog is not closed with OK; the form is disposed either way.
		/// </summary>
		public string Input(string Msg)
		{
			EditorDialogs.InputForm InputFrm = new EditorDialogs.InputForm();
			try
			{
				string result = "";
				InputFrm.Text ="ぎょえ";
				InputFrm.Message  = Msg;
				if (InputFrm.ShowDialog() == DialogResult.OK)
				{
					result = InputFrm.InputText;
				}
				return result;
			}
			finally
			{
				InputFrm.Dispose();
			}
		}
	}
}
