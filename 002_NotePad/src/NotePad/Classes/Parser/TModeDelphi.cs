/*
 * Gives the editor its Delphi mode: the constructor loads the reserved words, and NewParser binds
 * a TParserDelphi to this mode. ParseToken() picks a token code from the current character, or
 * from FToken when a '(*' comment is still open. ParseToken(char) then stores that code in FToken
 * and runs the matching scan, passing unknown codes to the base parser.
 */
namespace NotePad.Classes.Parser
{
	/// <summary>
	/// TModeDelphi の概要の説明です。
	/// </summary>
	internal sealed class TModeDelphi : TNotePadMode
	{
		public TModeDelphi()
		{
			#region // ... ReserveList
			// Passes false where the JScript list passes true.
			FReserveList = new TReserveList(new string[]
				{
					"absolute" , "abstract" , "and" , "array" , "as" , 
					"asm" , "assembler" , "automated" , "begin" , "case" , 
					"cdecl" , "class" , "const" , "constructor" , "contains" , 
					"default" , "destructor" , "dispid" , "dispinterface" , "div" , 
					"do" , "downto" , "dynamic" , "else" , "end" , 
					"except" , "export" , "exports" , "external" , "far" , 
					"file" , "finalization" , "finally" , "for" , "forward" , 
					"function" , "goto" , "if" , "implementation" , "in" , 
					"inherited" , "initialization" , "inline" , "interface" , "is" , 
					"label" , "library" , "message" , "mod" , "near" , 
					"nil" , "nodefault" , "not" , "object" , "of" , 
					"or" , "out" , "overload" , "override" , "packed" , 
					"pascal" , "private" , "procedure" , "program" , "property" , 
					"protected" , "public" , "published" , "raise" , "readonly" , 
					"record" , "register" , "repeat" , "requires" , "resident" , 
					"resourcestring" , "safecall" , "set" , "shl" , "shr" , 
					"stdcall" , "stored" , "string" , "then" , "threadvar" , 
					"to" , "try" , "type" , "unit" , "until" , 
					"uses" , "var" , "virtual" , "while" , "with" , 
					"writeonly" , "xor" },
				false);
			#endregion
		}

		internal override TNotePadParser NewParser(NotePad.Classes.Strings.TNotePadString target)
		{
			return new TParserDelphi(target,this);
		}

		internal sealed class TParserDelphi : TNotePadParser
		{
			public TParserDelphi(NotePad.Classes.Strings.TNotePadString target,TModeDelphi mode) : base(target,mode)
			{
			}

			protected override void ParseToken()
			{
				// FToken is set to '$' by the '(*' branch below, so while it holds '$' no
				// character is examined and the '*)' search resumes through '#'.
				if(FToken=='$')
				{
					ParseToken('#');
				}
				else
				{
					char current=FSb[FParsePos];
					if(current=='\'')
					{
						// The opening quote is stepped over only when another character follows on
						// the same line; a quote at the end of the buffer or before CR or LF is
						// handed over in place.
						if(FParsePos<(FSb.Length-1) && FSb[FParsePos+1]!=0x0D && FSb[FParsePos+1]!=0x0A)
						{
							FParsePos += 1;
							ParseToken((char)0x18);
						}
						else
						{
							ParseToken((char)0x18);
						}
					}
					else if(current=='{')
					{
						ParseToken((char)0x1F);
					}
					else if(current=='/' && FParsePos<(FSb.Length-1) && FSb[FParsePos+1]=='/')
					{
						FParsePos += 1;
						ParseToken((char)0x07);
					}
					else if(current=='(' && FParsePos<(FSb.Length-1) && FSb[FParsePos+1]=='*')
					{
						FParsePos += 1;
						ParseToken('$');
					}
					else if(current=='$')
					{
						// This is a '$' character in the text, which starts a hexadecimal number;
						// it is not the '$' token state tested at the top, which marks an open
						// '(*' comment.
						ParseToken((char)0x17);
					}
					else
					{
						base.ParseToken();
					}
				}
			}

			protected override void ParseToken(char C)
			{
				switch (C)
				{
					#region // ... シングルクォーテーション開始
					case (char)0x18:
						FToken = C;
						SingleQuotationProc();
						break;
					#endregion
					#region // ... '{'コメント
					case (char)0x1F:
						FToken = C;
						CommentBrock0Proc();
						break;
					#endregion
					#region // ... 行コメント
					case (char)0x07:
						FToken = C;
						CommentProc();
						break;
					#endregion
					#region // ... '(*'コメント開始(複数行継続可)
					case '$':
						FToken = C;
						CommentBrock2StartProc();
						break;
					#endregion
					#region // ... '*)'コメント終了(複数行継続可)
					case '#':
						FToken = C;
						CommentBrock2Proc(0);
						break;
					// '%' resumes the same '*)' search as '#', but passes 1 instead of 0, and
					// FToken is kept as '#'. A comment still open at the line end leaves '$'
					// as the line's end state, which the resume test above looks for.
					case '%':
						FToken = '#';
						CommentBrock2Proc(1);
						break;
					#endregion
					#region // ... '$'で始まる16進数
					case (char)0x17:
						FToken = C;
						HexProc();
						break;
					#endregion
					default:
						base.ParseToken(C);
						break;
				}
			}
		}
	}
}
