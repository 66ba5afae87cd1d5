using System.Text;
using NotePad.Classes.Strings;

namespace NotePad.Classes.Parser
{
	/// <summary>
	/// The parser of a mode over a TNotePadString. Each row is split into tokens whose codes
	/// (TNotepadFonts.BurshFromToken) colour it. A construct still open at the end of a row leaves
	/// its start code in the row's EndToken, and the next row begins from it.
	/// </summary>
	internal class TNotePadParser : ParserConsts
	{
		protected TNotePadString FStr;
		protected TNotePadMode FMode;
		protected StringBuilder FSb;
		protected int FParsePos;
		protected int FParseEnd;
		protected char FToken;
		protected TLineData FLine;
		protected char FElement;

		public TNotePadParser(TNotePadString target, TNotePadMode mode)
		{
			FStr = target;
			FMode = mode;
			FSb = target.InternalSB;
		}

		/// <summary>
		/// Parses the row and stores its end state; with color, LineTokens gets one code per
		/// character of the row.
		/// </summary>
		private void ParseLine(int row, bool color)
		{
			FLine = FStr[row];
			FToken = row > 0 ? FStr[row - 1].EndToken : TLineParser.ltNONE;
			FElement = row > 0 ? FStr[row - 1].EndElement : '\0';
			FLine.EndToken = TLineParser.ltNONE;
			FParsePos = FLine.Start;
			FParseEnd = FLine.Start + FLine.Length;
			while (FParsePos < FParseEnd) {
				int start = FParsePos;
				ParseToken();
				if (color) {
					for (int i = start; i < FParsePos && i < FParseEnd; i++)
						TNotePadString.LineTokens[i - FLine.Start] = FToken;
				}
			}
			FLine.EndElement = FElement;
		}

		public void ParseLineColor(int row)
		{
			ParseLine(row, true);
		}

		/// <summary>
		/// Parses rows first to last, then goes on while a row's end state changed; returns the
		/// last row reached.
		/// </summary>
		public int ParseRange(int first, int last)
		{
			int row = first;
			for (; row < FStr.Count; row++) {
				char endToken = FStr[row].EndToken;
				char endElement = FStr[row].EndElement;
				ParseLine(row, false);
				if (row >= last && endToken == FStr[row].EndToken && endElement == FStr[row].EndElement)
					break;
			}
			return System.Math.Min(row, FStr.Count - 1);
		}

		private bool StartsWith(string s)
		{
			if (FParsePos + s.Length >= FParseEnd)
				return false;
			for (int i = 0; i < s.Length; i++)
				if (FSb[FParsePos + i] != s[i])
					return false;
			return IsUrlChar(FSb[FParsePos + s.Length]);
		}

		private static bool IsHira(char c)
		{
			return ('ぁ' <= c && c <= 'ゔ') || c == 'ゝ' || c == 'ゞ';
		}

		private static bool IsKanji(char c)
		{
			return c == '〃' || c == '々' || c == '〆' || c == '〇' || ('\u4E00' <= c && c <= '\u9FA5') || ('\uF900' <= c && c <= '\uFA2D');
		}

		private static bool IsKataKanjiSbKana(char c)
		{
			return ('ァ' <= c && c <= 'ヾ') || ('ｦ' <= c && c <= 'ﾟ') || IsKanji(c);
		}

		/// <summary>
		/// Classifies the character at FParsePos as TLineParser does. A literal or comment left open
		/// by the row before resumes first.
		/// </summary>
		protected virtual void ParseToken()
		{
			if (FParsePos == FLine.Start) {
				if (FToken == '\u0018') { ParseToken('\u001A'); return; }
				if (FToken == '\u0019') { ParseToken('\u001B'); return; }
				if (FToken == '\u0007') { ParseToken('\u0007'); return; }
			}
			char c = FSb[FParsePos];
			if (c == '\t') ParseToken(TLineParser.ltTAB);
			else if (c == ' ') ParseToken(TLineParser.ltSPACE);
			else if (c >= '0' && c <= '9') ParseToken(TLineParser.ltINTEGER);
			else if (StartsWith("ftp://")) ParseToken(TLineParser.ltFTPHEAD);
			else if (StartsWith("http://")) ParseToken(TLineParser.ltURLHEAD);
			else if (StartsWith("https://")) ParseToken(TLineParser.ltHTTPSHEAD);
			else if (StartsWith("mms://")) ParseToken(TLineParser.ltMMSHEAD);
			else if (StartsWith("news://")) ParseToken(TLineParser.ltNEWSHEAD);
			else if (StartsWith("nntp://")) ParseToken(TLineParser.ltNNTPHEAD);
			else if (StartsWith("pnm://")) ParseToken(TLineParser.ltPNMHEAD);
			else if (StartsWith("rtsp://")) ParseToken(TLineParser.ltRTSPHEAD);
			else if (('A' <= c && c <= 'Z') || ('a' <= c && c <= 'z') || c == '_') ParseToken(TLineParser.ltANK);
			else if (c < '\u2FF0') ParseToken(TLineParser.ltOTHER);
			else if (IsKanji(c)) ParseToken(TLineParser.ltKANJI);
			else if (c <= '\u3040') ParseToken(TLineParser.ltSYMBOL);
			else if (IsHira(c)) ParseToken(TLineParser.ltHIRAGANA);
			else if (c <= '\u309C') ParseToken(TLineParser.ltSYMBOL);
			else if (c <= '\u30FE') ParseToken(TLineParser.ltKATAKANA);
			else if (c <= '\uFF00') ParseToken(TLineParser.ltOTHER);
			else if (c <= '\uFF0F') ParseToken(TLineParser.ltSYMBOL);
			else if (c <= '\uFF19') ParseToken(TLineParser.ltDBINTEGER);
			else if (c <= '\uFF20') ParseToken(TLineParser.ltSYMBOL);
			else if (c <= '\uFF3A') ParseToken(TLineParser.ltDBALPH);
			else if (c <= '\uFF40') ParseToken(TLineParser.ltSYMBOL);
			else if (c <= '\uFF5A') ParseToken(TLineParser.ltDBALPH);
			else if (c <= '\uFF5E') ParseToken(TLineParser.ltSYMBOL);
			else if (c <= '\uFF64') ParseToken(TLineParser.ltSBSYMBOL);
			else if (c <= '\uFF9F') ParseToken(TLineParser.ltSBKATA);
			else ParseToken(TLineParser.ltOTHER);
		}

		/// <summary>
		/// Sets the token code and moves FParsePos past its run (at least one character).
		/// </summary>
		protected virtual void ParseToken(char C)
		{
			FToken = C;
			switch (C) {
				case TLineParser.ltTAB:
				case TLineParser.ltSPACE:
					RunWhile(" \t");
					break;
				case TLineParser.ltINTEGER:
					RunWhile("0123456789");
					break;
				case TLineParser.ltDBINTEGER:
					RunWhile("０１２３４５６７８９");
					break;
				case TLineParser.ltANK:
					int start = FParsePos;
					RunWhile("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_0123456789");
					if (FMode.ReserveList.Find(FSb.ToString(start, FParsePos - start)))
						FToken = '\u0008';
					break;
				case TLineParser.ltDBALPH:
					do FParsePos++;
					while (FParsePos < FParseEnd && (('Ａ' <= FSb[FParsePos] && FSb[FParsePos] <= 'Ｚ') || ('ａ' <= FSb[FParsePos] && FSb[FParsePos] <= 'ｚ')));
					break;
				case TLineParser.ltHIRAGANA:
					do FParsePos++;
					while (FParsePos < FParseEnd && IsHira(FSb[FParsePos]));
					break;
				case TLineParser.ltKATAKANA:
				case TLineParser.ltKANJI:
				case TLineParser.ltSBKATA:
					// Katakana, kanji and half-width kana run into each other and may end in hiragana.
					do FParsePos++;
					while (FParsePos < FParseEnd && IsKataKanjiSbKana(FSb[FParsePos]));
					while (FParsePos < FParseEnd && IsHira(FSb[FParsePos]))
						FParsePos++;
					break;
				case TLineParser.ltURLHEAD:
				case TLineParser.ltFTPHEAD:
				case TLineParser.ltHTTPSHEAD:
				case TLineParser.ltRTSPHEAD:
				case TLineParser.ltPNMHEAD:
				case TLineParser.ltMMSHEAD:
				case TLineParser.ltNEWSHEAD:
				case TLineParser.ltNNTPHEAD:
					while (FSb[FParsePos] != ':')
						FParsePos++;
					do FParsePos++;
					while (FParsePos < FParseEnd && IsUrlChar(FSb[FParsePos]));
					break;
				case '\u001A':
					FToken = '\u0018';
					SingleQuotationProc();
					break;
				case '\u001B':
					FToken = '\u0019';
					DoubleQuotationProc();
					break;
				case '\u0018':
					SingleQuotationProc();
					break;
				case '\u0019':
					DoubleQuotationProc();
					break;
				case '\u0007':
					CommentProc();
					break;
				default:
					FParsePos++;
					break;
			}
		}

		private void RunWhile(string chars)
		{
			do FParsePos++;
			while (FParsePos < FParseEnd && chars.IndexOf(FSb[FParsePos]) >= 0);
		}

		/// <summary>
		/// Leaves code as the row's EndToken when the row is only wrapped, so that a literal that
		/// cannot cross a line end goes on into the next row of the same line.
		/// </summary>
		private void OpenAtWrap(char code)
		{
			if (FLine.LineEnd == TLineEnd.leWrap)
				FLine.EndToken = code;
		}

		/// <summary>
		/// A quoted string up to its closing quote within the line (no escapes).
		/// </summary>
		protected virtual void SingleQuotationProc()
		{
			QuotProc('\'', false, '\u0018');
		}

		protected virtual void DoubleQuotationProc()
		{
			QuotProc('"', false, '\u0019');
		}

		/// <summary>
		/// A backslash-escaped string (C#, JScript); resume is true when it goes on from the row
		/// before. The quote is consumed as the closing one when it was not stepped over.
		/// </summary>
		protected void SingleQuotSkipProc(bool resume)
		{
			QuotProc('\'', true, '\u0018');
		}

		protected void DoubleQuotSkipProc(bool resume)
		{
			QuotProc('"', true, '\u0019');
		}

		private void QuotProc(char quote, bool escape, char code)
		{
			while (FParsePos < FParseEnd) {
				char c = FSb[FParsePos++];
				if (c == quote)
					return;
				if (escape && c == '\\' && FParsePos < FParseEnd)
					FParsePos++;
			}
			OpenAtWrap(code);
		}

		/// <summary>
		/// C# @"...": "" is an escaped quote; the string may span lines.
		/// </summary>
		protected void AtDoubleQuotStartProc()
		{
			FParsePos++;
			FToken = '\u001D';
			AtDoubleQuotProc();
		}

		protected void AtDoubleQuotProc()
		{
			while (FParsePos < FParseEnd) {
				if (FSb[FParsePos++] == '"') {
					if (FParsePos < FParseEnd && FSb[FParsePos] == '"')
						FParsePos++;
					else
						return;
				}
			}
			FLine.EndToken = '\u001C';
		}

		/// <summary>
		/// A comment to the end of the row (and on into the next row of a wrapped line).
		/// </summary>
		protected void CommentProc()
		{
			FParsePos = System.Math.Max(FParsePos + 1, FParseEnd);
			OpenAtWrap('\u0007');
		}

		/// <summary>
		/// Delphi { } comment, closed within the row.
		/// </summary>
		protected void CommentBrock0Proc()
		{
			while (FParsePos < FParseEnd && FSb[FParsePos++] != '}') {
			}
		}

		/// <summary>
		/// Scans a block comment for its closing pair (close1 then close2); matched tells how many
		/// of them already stand just before FParsePos. Open at the row end, openCode is left as
		/// the row's EndToken.
		/// </summary>
		private void BlockCommentProc(char close1, char close2, int need1, int matched, char openCode)
		{
			int count = System.Math.Max(matched, 0);
			while (FParsePos < FParseEnd) {
				char c = FSb[FParsePos++];
				if (c == close2 && count >= need1)
					return;
				count = c == close1 ? count + 1 : 0;
			}
			FLine.EndToken = openCode;
		}

		/// <summary>/* */: FParsePos stands on the '*' of the opener.</summary>
		protected void CommentBrock1StartProc()
		{
			FParsePos++;
			FToken = ' ';
			CommentBrock1Proc(0);
		}

		protected void CommentBrock1Proc(int matched)
		{
			BlockCommentProc('*', '/', 1, matched, '!');
		}

		/// <summary>(* *): FParsePos stands on the '*' of the opener.</summary>
		protected void CommentBrock2StartProc()
		{
			FParsePos++;
			FToken = '#';
			CommentBrock2Proc(0);
		}

		protected void CommentBrock2Proc(int matched)
		{
			BlockCommentProc('*', ')', 1, matched, '$');
		}

		/// <summary>&lt;!-- --&gt;: FParsePos stands on the last '-' of the opener.</summary>
		protected void CommentBrock3StartProc()
		{
			FParsePos++;
			FToken = '&';
			CommentBrock3Proc(0);
		}

		protected void CommentBrock3Proc(int matched)
		{
			BlockCommentProc('-', '>', 2, matched, '\'');
		}

		/// <summary>C# 0x: FParsePos stands on the 'x'.</summary>
		protected void HexStart1Proc()
		{
			FToken = '\u0017';
			HexProc();
		}

		/// <summary>Steps over the current character, then over hexadecimal digits.</summary>
		protected void HexProc()
		{
			do FParsePos++;
			while (FParsePos < FParseEnd && "0123456789ABCDEFabcdef".IndexOf(FSb[FParsePos]) >= 0);
			if (FParsePos >= FParseEnd)
				OpenAtWrap(',');
		}

		/// <summary>HTML: the tag opener and its name; inside a tag until TagEndProc.</summary>
		protected void TagStartProc()
		{
			do FParsePos++;
			while (FParsePos < FParseEnd && (char.IsLetterOrDigit(FSb[FParsePos]) || FSb[FParsePos] == ':' || FSb[FParsePos] == '-' || FSb[FParsePos] == '_'));
			FElement = (char)1;
			if (FParsePos >= FParseEnd)
				FLine.EndToken = ')';
		}

		protected void TagEndProc()
		{
			FParsePos++;
			FElement = '\0';
		}
	}

	/// <summary>
	/// 標準モード: 拡張子も予約語もなく、基本のパーサで色分けします。
	/// </summary>
	internal sealed class TModeDefault : TNotePadMode
	{
		internal override TNotePadParser NewParser(TNotePadString target)
		{
			return new TNotePadParser(target, this);
		}
	}
}
