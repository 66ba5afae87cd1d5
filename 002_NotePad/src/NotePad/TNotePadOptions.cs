/*
 * Holds the editor's display settings as one value: colours for the text, the selection and each
 * optional mark, switches for which marks and bars to draw, and the layout numbers. It is a
 * struct, so assigning it copies the fields, but Font and BackgroundImage are still shared
 * references.
 */
using System.Drawing;

namespace NotePad
{
	/// <summary>
	/// エディタの表示設定 (色、記号の表示、タブ、行間、フォント)。
	/// </summary>
	public struct TNotePadOptions
	{
		public Color ForeColor;
		public Color BackColor;
		public Color SelectForeColor;
		public Color SelectBackColor;
		public Color LeftBarColor;
		public Color RulerColor;
		public Color CaretLineColor;
		public Color SBSpaceColor;
		public Color DBSpaceColor;
		public Color TabColor;
		public Color EOFColor;
		public Color LineEndColor;
		public Color WrapColor;
		public Color WrapLineColor;
		public bool ShowRuler;
		public bool ShowLeftBar;
		public bool ShowSBSpace;
		public bool ShowDBSpace;
		public bool ShowTab;
		public bool ShowEOF;
		public bool ShowLineEnd;
		public bool ShowWrap;
		public bool ShowWrapLine;
		public bool LeftBarCountWrap;
		public Image BackgroundImage;
		public int TabCount;
		/// <summary>
		/// DrawLine adds this to the font height and puts half of it above each glyph.
		/// </summary>
		public int LineMargin;
		public int AutoIndent;
		public Font Font;
	}

	/// <summary>
	/// 折り返し: なし、文字数指定、右端 (INI には数値で保存)。
	/// </summary>
	public enum TWordWrap
	{
		None = 0,
		Count = 1,
		Right = 2
	}
}
