/*
 * Maps token codes from the parser to the brush and font style used to draw each character. The
 * per-category brushes and styles are kept in shared static fields. BurshFromToken and
 * StyleFromToken use the same token-to-category table, so a token that picks a category's brush
 * also picks that category's style. The Color properties are how the brushes get set: each one
 * builds a new SolidBrush or clears the brush to null. A null brush lets the caller fall back to
 * its own default color.
 */
using System.Drawing;
using System.Drawing.Printing;
using NotePad.Classes.Parser;

namespace NotePad {
	public class TNotepadFonts : ParserConsts {
		//共通のブラシ、フォント
		public static Brush BrushHighlight;
		public static Brush BrushSymbol;
		public static Brush BrushString;
		public static Brush BrushInteger;
		public static Brush BrushComment;
		public static Brush BrushReserve;
		public static Brush BrushAnk;
		//全角
		public static Brush BrushDBSymbol;
		public static Brush BrushDBInt;
		public static Brush BrushDBAlph;
		public static Brush BrushDBHira;
		public static Brush BrushDBKana;
		public static Brush BrushDBKanji;
		public static Brush BrushSBKana;
		//リンク
		public static Brush BrushLink;
		//HTML
		public static Brush BrushHtmlTag;
		/// <summary>
		/// Style fields that are never assigned keep FontStyle's default value, Regular.
		/// StyleFromToken also returns Regular for unknown tokens, so unset styles print as plain
		/// text.
		/// </summary>
		public static FontStyle StyleHighlight;
		public static FontStyle StyleSymbol;
		public static FontStyle StyleString;
		public static FontStyle StyleInteger;
		public static FontStyle StyleComment;
		public static FontStyle StyleReserve;
		public static FontStyle StyleAnk;
		//全角
		public static FontStyle StyleDBSymbol;
		public static FontStyle StyleDBInt;
		public static FontStyle StyleDBAlph;
		public static FontStyle StyleDBHira;
		public static FontStyle StyleDBKana;
		public static FontStyle StyleDBKanji;
		public static FontStyle StyleSBKana;
		//リンク
		public static FontStyle StyleLink;
		//HTML
		public static FontStyle StyleHtmlTag;

		#region トークンからStyle、Brushを得る
		public static Brush BurshFromToken(char token) {
			switch (token) {
				case '\u0001':
					return BrushSymbol;
				case '\u0002':
					return BrushString;
				case '\u0003':
				case '\u0017':
				// Printable characters such as ',' and '0' are compared here as token codes, like
				// the control characters; the caller passes the token for a character, not the
				// character itself.
				case ',':
					return BrushInteger;
				case '\u0008':
					return BrushReserve;
				case '\u000B':
					return BrushAnk;
				case '\u000C':
					return BrushDBSymbol;
				case '\u000E':
					return BrushDBInt;
				case '\u000F':
					return BrushDBAlph;
				case '\u0010':
					return BrushDBHira;
				case '\u0011':
					return BrushDBKana;
				case '\u0012':
					return BrushDBKanji;
				case '\u0013':
				case '\u0014':
					return BrushSBKana;
				case '\u0015':
				case '\u0016':
				case '-':
				case '.':
				case '/':
				case '0':
				case '1':
				case '2':
				case '3':
					return BrushLink;
				case '\u0007':
				case '\u001F':
				case ' ':
				case '!':
				case '#':
				case '$':
				case '&':
				case '\'':
					return BrushComment;
				case '\u0018':
				case '\u0019':
				case '\u001C':
				case '\u001D':
					return BrushString;
				case ')':
				case '*':
				case '+':
					return BrushHtmlTag;
				case '\uEA60':
					return BrushHighlight;
				default:
					break;
			}
			return null;
		}
		/// <summary>
		/// Lists the same token groups as BurshFromToken, so a character's color and style come
		/// from the same category. An unmatched token yields FontStyle.Regular rather than null,
		/// because FontStyle is a value type.
		/// </summary>
		public static FontStyle StyleFromToken(char token) {
			switch (token) {
				case '\u0001':
					return StyleSymbol;
				case '\u0002':
					return StyleString;
				case '\u0003':
				case '\u0017':
				case ',':
					return StyleInteger;
				case '\u0008':
					return StyleReserve;
				case '\u000B':
					return StyleAnk;
				case '\u000C':
					return StyleDBSymbol;
				case '\u000E':
					return StyleDBInt;
				case '\u000F':
					return StyleDBAlph;
				case '\u0010':
					return StyleDBHira;
				case '\u0011':
					return StyleDBKana;
				case '\u0012':
					return StyleDBKanji;
				case '\u0013':
				case '\u0014':
					return StyleSBKana;
				case '\u0015':
				case '\u0016':
				case '-':
				case '.':
				case '/':
				case '0':
				case '1':
				case '2':
				case '3':
					return StyleLink;
				case '\u0007':
				case '\u001F':
				case ' ':
				case '!':
				case '#':
				case '$':
				case '&':
				case '\'':
					return StyleComment;
				case '\u0018':
				case '\u0019':
				case '\u001C':
				case '\u001D':
					return StyleString;
				case ')':
				case '*':
				case '+':
					return StyleHtmlTag;
				case '\uEA60':
					return StyleHighlight;
				default:
					break;
			}
			return FontStyle.Regular;
		}
		#endregion

		#region Brush操作
		public static Color ColorHighlight {
			get {
				// Returns Color.Empty when no brush is set, so reading a cleared color and
				// assigning it back keeps the brush cleared.
				return BrushHighlight == null ? Color.Empty : ((SolidBrush)BrushHighlight).Color;
			}
			// The old brush is disposed before it is replaced, so anyone still holding the
			// previous Brush reference holds a disposed object. A color whose ARGB value is 0,
			// such as Color.Empty, clears the brush to null instead of creating one. Any other
			// color, including other transparent ones, gets a new SolidBrush.
			set {
				if (BrushHighlight != null) BrushHighlight.Dispose();
				BrushHighlight = value.ToArgb() == 0 ? null : new SolidBrush(value);
			}
		}
		/// <summary>
		/// Follows the same dispose-and-replace rule as ColorHighlight, as does every Color
		/// property below.
		/// </summary>
		public static Color ColorSymbol {
			get {
				return BrushSymbol == null ? Color.Empty : ((SolidBrush)BrushSymbol).Color;
			}
			set {
				if (BrushSymbol != null) BrushSymbol.Dispose();
				BrushSymbol = value.ToArgb() == 0 ? null : new SolidBrush(value);
			}
		}
		public static Color ColorString {
			get {
				return BrushString == null ? Color.Empty : ((SolidBrush)BrushString).Color;
			}
			set {
				if (BrushString != null) BrushString.Dispose();
				BrushString = value.ToArgb() == 0 ? null : new SolidBrush(value);
			}
		}
		public static Color ColorInteger {
			get {
				return BrushInteger == null ? Color.Empty : ((SolidBrush)BrushInteger).Color;
			}
			set {
				if (BrushInteger != null) BrushInteger.Dispose();
				BrushInteger = value.ToArgb() == 0 ? null : new SolidBrush(value);
			}
		}
		public static Color ColorComment {
			get {
				return BrushComment == null ? Color.Empty : ((SolidBrush)BrushComment).Color;
			}
			set {
				if (BrushComment != null) BrushComment.Dispose();
				BrushComment = value.ToArgb() == 0 ? null : new SolidBrush(value);
			}
		}
		public static Color ColorReserve {
			get {
				return BrushReserve == null ? Color.Empty : ((SolidBrush)BrushReserve).Color;
			}
			set {
				if (BrushReserve != null) BrushReserve.Dispose();
				BrushReserve = value.ToArgb() == 0 ? null : new SolidBrush(value);
			}
		}
		public static Color ColorAnk {
			get {
				return BrushAnk == null ? Color.Empty : ((SolidBrush)BrushAnk).Color;
			}
			set {
				if (BrushAnk != null) BrushAnk.Dispose();
				BrushAnk = value.ToArgb() == 0 ? null : new SolidBrush(value);
			}
		}
		//全角
		public static Color ColorDBSymbol {
			get {
				return BrushDBSymbol == null ? Color.Empty : ((SolidBrush)BrushDBSymbol).Color;
			}
			set {
				if (BrushDBSymbol != null) BrushDBSymbol.Dispose();
				BrushDBSymbol = value.ToArgb() == 0 ? null : new SolidBrush(value);
			}
		}
		public static Color ColorDBInt {
			get {
				return BrushDBInt == null ? Color.Empty : ((SolidBrush)BrushDBInt).Color;
			}
			set {
				if (BrushDBInt != null) BrushDBInt.Dispose();
				BrushDBInt = value.ToArgb() == 0 ? null : new SolidBrush(value);
			}
		}
		public static Color ColorDBAlph {
			get {
				return BrushDBAlph == null ? Color.Empty : ((SolidBrush)BrushDBAlph).Color;
			}
			set {
				if (BrushDBAlph != null) BrushDBAlph.Dispose();
				BrushDBAlph = value.ToArgb() == 0 ? null : new SolidBrush(value);
			}
		}
		public static Color ColorDBHira {
			get {
				return BrushDBHira == null ? Color.Empty : ((SolidBrush)BrushDBHira).Color;
			}
			set {
				if (BrushDBHira != null) BrushDBHira.Dispose();
				BrushDBHira = value.ToArgb() == 0 ? null : new SolidBrush(value);
			}
		}
		public static Color ColorDBKana {
			get {
				return BrushDBKana == null ? Color.Empty : ((SolidBrush)BrushDBKana).Color;
			}
			set {
				if (BrushDBKana != null) BrushDBKana.Dispose();
				BrushDBKana = value.ToArgb() == 0 ? null : new SolidBrush(value);
			}
		}
		public static Color ColorDBKanji {
			get {
				return BrushDBKanji == null ? Color.Empty : ((SolidBrush)BrushDBKanji).Color;
			}
			set {
				if (BrushDBKanji != null) BrushDBKanji.Dispose();
				BrushDBKanji = value.ToArgb() == 0 ? null : new SolidBrush(value);
			}
		}
		public static Color ColorSBKana {
			get {
				return BrushSBKana == null ? Color.Empty : ((SolidBrush)BrushSBKana).Color;
			}
			set {
				if (BrushSBKana != null) BrushSBKana.Dispose();
				BrushSBKana = value.ToArgb() == 0 ? null : new SolidBrush(value);
			}
		}

		//リンク
		public static Color ColorLink {
			get {
				return BrushLink == null ? Color.Empty : ((SolidBrush)BrushLink).Color;
			}
			set {
				if (BrushLink != null) BrushLink.Dispose();
				BrushLink = value.ToArgb() == 0 ? null : new SolidBrush(value);
			}
		}
		//HTML
		public static Color ColorHtmlTag {
			// Supplies the brush that BurshFromToken returns for the ')', '*' and '+' tokens.
			get {
				return BrushHtmlTag == null ? Color.Empty : ((SolidBrush)BrushHtmlTag).Color;
			}
			set {
				if (BrushHtmlTag != null) BrushHtmlTag.Dispose();
				BrushHtmlTag = value.ToArgb() == 0 ? null : new SolidBrush(value);
			}
		}
		#endregion

	}
}
