/*
 * Gives the editor its HTML mode; NewParser binds a TParserHtml to it, and no reserved-word list
 * is set. ParseToken() picks a token code from FToken, FElement and the current character.
 * ParseToken(char) stores that code in FToken and runs the scan for tags, quoted values or '<!--'
 * comments. When FElement is not 1 only '<' is special; when it is 1, '>', '/>' and quotes are.
 */
using NotePad.Classes.Strings;

namespace NotePad.Classes.Parser
{
	/// <summary>
	/// TModeHtml の概要の説明です。
	/// </summary>
	internal sealed class TModeHtml : TNotePadMode
	{
		public TModeHtml()
		{
		}

		internal override TNotePadParser NewParser(TNotePadString target)
		{
			return new TParserHtml(target,this);
		}

		internal sealed class TParserHtml : TNotePadParser
		{
			public TParserHtml(TNotePadString target,TModeHtml mode) : base(target,mode)
			{
			}

			protected override void ParseToken()
			{
				char current = FSb[FParsePos];
				// Inside a tag that was just opened, a following '/', '!' or '?' is taken into the
				// tag as well.
				if(FToken==')' && (current=='/' || current=='!' || current=='?'))
				{
					ParseToken(')');
				}
				else if(FToken=='\'')
				{
					// (char)0x27 is the same char as '\'', so FToken holds '\'' after a '<!--'
					// comment starts, and the comment scan then continues before any character is
					// read.
					ParseToken('&');
				}
				else if(FElement==1)
				{
					// Both '>' and '/>' end the tag through '*'; for '/>' the position first moves
					// onto the '>'.
					if(current=='>')
					{
						ParseToken('*');
					}
					else if(current=='/' && FParsePos<(FSb.Length-1) && FSb[FParsePos+1]=='>')
					{
						FParsePos += 1;
						ParseToken('*');
					}
					else if(current=='\'')
					{
						if(FParsePos<(FSb.Length-1))
						{
							FParsePos += 1;
							ParseToken((char)0x18);
						}
						else
						{
							ParseToken((char)0x18);
						}
					}
					else if(current=='"')
					{
						if(FParsePos<(FSb.Length-1))
						{
							FParsePos += 1;
							ParseToken((char)0x19);
						}
						else
						{
							ParseToken((char)0x19);
						}
					}
					else
					{
						// '+' has no case in this switch, so the base ParseToken(char) handles it.
						ParseToken('+');
					}
				}
				else if(current=='<')
				{
					if(FParsePos<(FSb.Length-1))
					{
						char next = FSb[FParsePos+1];
						if(next=='/')
						{
							FParsePos += 1;
							ParseToken(')');
						}
						else if(next=='?')
						{
							FParsePos += 1;
							ParseToken(')');
						}
						else if(next=='!')
						{
							// The FSb.Length-3 test guarantees the two '-' exist; e.g. "<!--" at
							// index 0 of a 4-char buffer passes 0 < 1, and the position lands on
							// the last '-'.
							if(FParsePos<(FSb.Length-3) && FSb[FParsePos+2]=='-' && FSb[FParsePos+3]=='-')
							{
								FParsePos += 3;
								ParseToken((char)0x27);
							}
							else
							{
								FParsePos += 1;
								ParseToken(')');
							}
						}
						else
						{
							ParseToken(')');
						}
					}
					else
					{
						ParseToken(')');
					}
				}
				else
				{
					base.ParseToken();
				}
			}

			protected override void ParseToken(char C)
			{
				switch (C)
				{
					#region // ... '<'多重言語埋め込みタグ開始
					case ')':
						FToken = C;
						TagStartProc();
						break;
					#endregion
					#region // ... '>'多重言語埋め込みタグ終了
					case '*':
						FToken = C;
						TagEndProc();
						break;
					#endregion
					#region // ... シングルクォーテーション開始
					case (char)0x18:
						FToken = C;
						SingleQuotationProc();
						break;
					#endregion
					#region // ... ダブルクォーテーション開始
					case (char)0x19:
						FToken = C;
						DoubleQuotationProc();
						break;
					#endregion
					case (char)0x27:
						FToken = C;
						CommentBrock3StartProc();
						break;
					case '&':
						FToken = C;
						CommentBrock3Proc(-1);
						break;
					case '(':
						FToken = '&';
						CommentBrock3Proc(1);
						break;
					default:
						base.ParseToken(C);
						break;
				}
			}

			#region // ... シングルクォーテーション
			/// <summary>
			/// Reads up to and including the next '\''; e.g. from index 1 of 'ab'x it consumes a, b
			/// and the quote and stops at index 4. Reaching FParseEnd first records FToken as the
			/// line's EndToken so the string carries into the next line.
			/// </summary>
			protected override void SingleQuotationProc()
			{
				char current;
				do
				{
					if(FParsePos>=FParseEnd)
					{
						FLine.EndToken = FToken;
						return;
					}
					current = FSb[FParsePos];
					FParsePos += 1;
					if(FParsePos>=FSb.Length) return;
				} while(current!='\'');
			}
			#endregion

			#region // ... ダブルクォーテーション
			/// <summary>
			/// Same scan as SingleQuotationProc, ending on '"'.
			/// </summary>
			protected override void DoubleQuotationProc()
			{
				char current;
				do
				{
					if(FParsePos>=FParseEnd)
					{
						FLine.EndToken = FToken;
						return;
					}
					current = FSb[FParsePos];
					FParsePos += 1;
					if(FParsePos>=FSb.Length) return;
				} while(current!='"');
			}
			#endregion
		}
	}
}
