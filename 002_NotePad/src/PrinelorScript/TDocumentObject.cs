/*
 * Passes script calls straight to the editor that GetActiveEditor returns at the moment of each
 * call. It holds no fields, so two calls in one script can reach different editors if the active
 * tab changes between them. No arguments are checked or changed here.
 */
using EncodingOperation;

namespace PrinelorScript
{
	/// <summary>
	/// TDocumentObject の概要の説明です。
	/// </summary>
	public class TDocumentObject
	{
		/// <summary>
		/// Answers for the active editor only; a later Paste may target another editor.
		/// </summary>
		public bool CanPaste()
		{
			return(MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().CanPaste());
		}

		public string GetTextCR()
		{
			return(MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().GetTextCR());
		}

		public string GetTextCRLF()
		{
			return(MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().GetTextCRLF());
		}

		public string GetTextLF()
		{
			return(MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().GetTextLF());
		}

		public void Clear()
		{
			MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().Clear();
		}

		public void ClearUndo()
		{
			MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().ClearUndo();
		}

		public void Copy()
		{
			MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().Copy();
		}

		public void Cut()
		{
			MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().Cut();
		}

		public string GetReturnedString()
		{
			return(MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().GetReturnedString());
		}

		/// <summary>
		/// The line number is passed through unchanged; any range rules belong to the editor.
		/// </summary>
		public void JumpToLine(int Value)
		{
			MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().JumpToLine(Value);
		}

		public void ImeRegWord()
		{
			MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().ImeRegWord();
		}

		public void Paste()
		{
			MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().Paste();
		}

		public void PasteBox()
		{
			MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().PasteBox();
		}

		public void Redo()
		{
			MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().Redo();
		}

		public void ScrollToCaret()
		{
			MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().ScrollToCaret();
		}
	
		/// <summary>
		/// Start and length go to the editor as given, without bounds checks here.
		/// </summary>
		public void Select(int Start, int Length)
		{
			MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().Select(Start, Length);
		}

		public void SelectAll()
		{
			MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().SelectAll();
		}

		public void Undo()
		{
			MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().Undo();
		}


		/// <summary>
		/// Not stored here: the setter writes the mode into the active editor, so switching tabs
		/// shows that editor's own value.
		/// </summary>
		public bool BoxSelectMode
		{
			get
			{
				return(MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().BoxSelectMode);
			}
			set
			{
				MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().BoxSelectMode = value;
			}
		}

		/// <summary>
		/// Read-only: scripts can ask whether redo is possible but cannot change it.
		/// </summary>
		public bool CanRedo
		{
			get
			{
				return(MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().CanRedo);
			}
		}

		/// <summary>
		/// Read-only, like CanRedo, and read from the editor active at that moment.
		/// </summary>
		public bool CanUndo
		{
			get
			{
				return(MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().CanUndo);
			}
		}

		/// <summary>
		/// Setting this replaces the active editor's current selection.
		/// </summary>
		public string SelectedText
		{
			get
			{
				return MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().SelectedText;
			}
			set
			{
				MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().SelectedText = value;
			}
		}

		public int SelectionLength
		{
			get
			{
				return MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().SelectionLength;
			}
			set
			{
				MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().SelectionLength = value;
			}
		}

		public int SelectionStart
		{
			get
			{
				return MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().SelectionStart;
			}
			set
			{
				MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().SelectionStart = value;
			}
		}

		/// <summary>
		/// Reading or assigning this acts on the active editor's whole text.
		/// </summary>
		public string Text
		{
			get
			{
				return MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().Text;
			}
			set
			{
				MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().Text = value;
			}
		}

		/// <summary>
		/// Read-only; it reflects the active editor's current text at the time of the call.
		/// </summary>
		public int TextLength
		{
			get
			{
				return MainForm.Prinelor.FPrinelorTabForm.GetActiveEditor().TextLength;
			}
		}
	}
}
