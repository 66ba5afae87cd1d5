namespace NotePad.Classes.Parser
{
	/// <summary>
	/// TModeJScript の概要の説明です。
	/// </summary>
	internal sealed class TModeJScript : TNotePadMode
	{
		public TModeJScript()
		{
			#region // ... ReserveList
			FReserveList = new TReserveList(new string[]
				{
					"abstract" , "boolean" , "break" , "byte" , "case" , 
					"catch" , "char" , "class" , "const" , "continue" , 
					"debugger" , "default" , "delete" , "do" , "double" , 
					"else" , "enum" , "export" , "extends" , "false" , 
					"final" , "finally" , "float" , "for" , "function" , 
					"goto" , "if" , "implements" , "import" , "in" , 
					"instanceof" , "int" , "interface" , "long" , "native" , 
					"new" , "null" , "package" , "private" , "protected" , 
					"public" , "return" , "short" , "static" , "super" , 
					"switch" , "synchronized" , "this" , "throw" , "throws" , 
					"transient" , "true" , "try" , "typeof" , "var" , 
					"void" , "volatile" , "while" , "with" },
				true);
			#endregion
		}

		internal override TNotePadParser NewParser(NotePad.Classes.Strings.TNotePadString target)
		{
			return new TParserJScript(target,this);
		}

		internal sealed class TParserJScript : TNotePadParser
		{
			public TParserJScript(NotePad.Classes.Strings.TNotePadString target,TModeJScript mode) : base(target,mode)
			{
			}

			protected override void ParseToken()
			{
				if(FToken=='!')
				{
					ParseToken(' ');
				}
				else if(FToken==',')
				{
					ParseToken((char)0x17);
				}
				else
				{
					char current=FSb[FParsePos];
					if(current=='\'')
					{
						// A quote followed by more text on the same line is stepped over before
						// the string scan; at the buffer end or before CR or LF the position stays
						// on it.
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
					else if(current=='"')
					{
						if(FParsePos<(FSb.Length-1) && FSb[FParsePos+1]!=0x0D && FSb[FParsePos+1]!=0x0A)
						{
							FParsePos += 1;
							ParseToken((char)0x19);
						}
						else
						{
							ParseToken((char)0x19);
						}
					}
					else if(current=='/')
					{
						if(FParsePos<(FSb.Length-1) && FSb[FParsePos+1]=='/')
						{
							FParsePos += 1;
							ParseToken((char)0x07);
						}
						else if(FParsePos<(FSb.Length-1) && FSb[FParsePos+1]=='*')
						{
							FParsePos += 1;
							ParseToken('!');
						}
						else
						{
							base.ParseToken();
						}
					}
					else if(current=='0')
					{
						// '0x' or '0X' moves onto the 'x' and sets FToken to ','; e.g. for 0x1F,
						// if HexStart1Proc leaves ',' in place, the next call scans 1F through
						// HexProc.
						if(FParsePos<(FSb.Length-1) && (FSb[FParsePos+1]=='x' || FSb[FParsePos+1]=='X'))
						{
							FParsePos += 1;
							ParseToken(',');
						}
						else
						{
							base.ParseToken();
						}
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
						SingleQuotSkipProc(false);
						break;
					#endregion
					#region // ... シングルクォーテーション終了
					// 0x1A and 0x1B are never chosen by ParseToken() above; they set FToken to the
					// opening-quote codes and call the skip routines with true instead of false.
					case (char)0x1A:
						FToken = (char)0x18;
						SingleQuotSkipProc(true);
						break;
					#endregion
					#region // ... ダブルクォーテーション開始
					case (char)0x19:
						FToken = C;
						DoubleQuotSkipProc(false);
						break;
					#endregion
					#region // ... ダブルクォーテーション終了
					case (char)0x1B:
						FToken = (char)0x19;
						DoubleQuotSkipProc(true);
						break;
					#endregion
					#region // ... 行コメント
					case (char)0x07:
						FToken = C;
						CommentProc();
						break;
					#endregion
					#region // ... '/*'コメント開始(複数行継続可)
					case '!':
						FToken = C;
						CommentBrock1StartProc();
						break;
					#endregion
					#region // ... '/*'コメント終了(複数行継続可)
					case ' ':
						FToken = C;
						CommentBrock1Proc(0);
						break;
					case '"':
						FToken = ' ';
						CommentBrock1Proc(1);
						break;
					#endregion
					#region // ... 'X''x''"0X"''"0x"'で始まる16進数開始
					case ',':
						FToken = C;
						HexStart1Proc();
						break;
					#endregion
					#region // ... 16進数終了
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
