using System;
using NotePad.Classes.Strings;

namespace NotePad.Classes.Parser
{
	/// <summary>
	///言語入力モードの型です。
	/// </summary>
	public abstract class TNotePadMode : ParserConsts {
		/// <summary>
		/// An array-backed word set; Add copies the whole array to grow it by one for each new
		/// word.
		/// </summary>
		public class TReserveList {
			string[] FList;
			bool FCaseSensitive;
			public TReserveList( string[] ss, bool caseSensitive ) {
				FList = ss;
				FCaseSensitive = caseSensitive;
			}
			public bool Find( string word ) {
				// When the flag is clear the comparison is done in lower case, so matching ignores
				// case; when set, the match is exact.
				if( !FCaseSensitive ) {
					string s = word.ToLower();
					for( int i=0; i<FList.Length; i++ ) {
						if( FList[i].ToLower().Equals( s ) ) {
							return true;
						}
					}
				} else {
					for( int i=0; i<FList.Length; i++ ) {
						if( FList[i].Equals( word ) ) {
							return true;
						}
					}
				}
				return false;
			}
			public void Add( string word ) {
				// A word already present, under the list's own case rule, is ignored.
				if( Find(word) ) {
					return;
				} else {
					string[] temp = new string[FList.Length+1];
					Array.Copy( FList, temp, FList.Length );
					temp[FList.Length] = word;
					FList = temp;
				}
			}
			/// <summary>
			/// Hands back the live array rather than a copy; Add replaces the array instead of
			/// changing it.
			/// </summary>
			public string[] GetList() {
				return FList;
			}
		}
		protected TReserveList FFileExtList;
		protected TReserveList FReserveList;
		public TNotePadMode() {
			// Extension matching ignores case, while reserved-word matching is exact unless a
			// subclass supplies another list.
			FFileExtList = new TReserveList( new string[]{}, false );
			FReserveList = new TReserveList( new string[]{}, true );
		}
		public bool HasExt( string FileExt ) {
			return FFileExtList.Find( FileExt );
		}
		public string FileExts {
			get {
				// Joins the extensions with ';' and leaves no trailing separator; {".cs", ".txt"}
				// gives ".cs;.txt".
				string ss = "";
				string[] s = FFileExtList.GetList();
				int l = s.Length;
				for( int i=0; i<l; i++ ) {
					if( ss != "" ) {
						ss += ";";
					}
					ss += s[i];
				}
				return ss;
			}
			set {
				// Setting replaces the whole list: empty entries are skipped, and each entry is
				// lower-cased and given a leading dot. "CS;.Txt;;" therefore yields .cs and .txt,
				// and duplicates collapse through Add.
				FFileExtList = new TReserveList( new string[]{}, false );
				string[] s = value.Split( ';' );
				foreach( string ss in s ) {
					if( ss.Length > 0 ) {
						string sss = ss.ToLower();
						if( sss[0] != '.' ) {
							sss = "."+sss;
						}
						FFileExtList.Add( sss );
					}
				}
			}
		}
		internal TReserveList ReserveList {
			get { return FReserveList; }
		}
		/// <summary>
		/// Each mode supplies the parser for its language, bound to the target text and to the
		/// mode.
		/// </summary>
		internal abstract TNotePadParser NewParser(TNotePadString target);
	}
	internal sealed class TModeCSharp : TNotePadMode {
		public TModeCSharp():base() {
			// Replaces the empty base list; true makes keyword lookup case-sensitive, so "Class"
			// is not reserved.
			FReserveList = new TReserveList( new string[] {
				"abstract",
				"as",
				"base",
				"bool",
				"break",
				"byte",
				"case",
				"catch",
				"char",
				"checked",
				"class",
				"const",
				"continue",
				"decimal",
				"default",
				"delegate",
				"do",
				"double",
				"else",
				"enum",
				"event",
				"explicit",
				"extern",
				"false",
				"finally",
				"fixed",
				"float",
				"for",
				"foreach",
				"get",
				"goto",
				"if",
				"implicit",
				"in",
				"int",
				"interface",
				"internal",
				"is",
				"lock",
				"long",
				"namespace",
				"new",
				"null",
				"object",
				"operator",
				"out",
				"override",
				"params",
				"private",
				"protected",
				"public",
				"readonly",
				"ref",
				"return",
				"sbyte",
				"sealed",
				"set",
				"short",
				"sizeof",
				"stackalloc",
				"static",
				"string",
				"struct",
				"switch",
				"this",
				"throw",
				"true",
				"try",
				"typeof",
				"uint",
				"ulong",
				"unchecked",
				"unsafe",
				"ushort",
				"using",
				"virtual",
				"void",
				"volatile",
				"while"
			}, true );
		}
		internal override TNotePadParser NewParser( TNotePadString target ) {
			return new TParserCSharp( target, this );
		}
		internal sealed class TParserCSharp : TNotePadParser {
			public TParserCSharp( TNotePadString target, TModeCSharp mode ) : base( target, mode ) {}
			protected override void ParseToken() {
				if( FToken == '\u001C' )
					ParseToken('\u001D');
				else if( FToken == '!' )
					ParseToken(' ');
				else if( FToken == ',' )
					ParseToken('\u0017');
				else {
					char c = FSb[FParsePos];
					// When the quote is followed by a line break or ends the buffer, the handler
					// runs with the position still on the quote; otherwise the position first
					// steps past it.
					if( c == '\'' ) {
						if( FParsePos < FSb.Length-1 ) {
							char cc = FSb[FParsePos+1];
							if( cc != '\r' && cc != '\n' ) {
								FParsePos++;
								ParseToken('\u0018');
								return;
							}
						}
						ParseToken('\u0018');
						return;
					} else if( c == '"' ) {
						if( FParsePos < FSb.Length-1 ) {
							char cc = FSb[FParsePos+1];
							if( cc != '\r' && cc != '\n' ) {
								FParsePos++;
								ParseToken('\u0019');
								return;
							}
						}
						ParseToken('\u0019');
						return;
					} else if( c == '/' && (FParsePos < FSb.Length-1) ) {
						char cc = FSb[FParsePos+1];
						if( cc == '/' ) {
							FParsePos++;
							ParseToken('\u0007');
							return;
						} else if( cc == '*' ) {
							FParsePos++;
							ParseToken('!');
							return;
						}
					} else if( c == '@' && (FParsePos < FSb.Length-1) ) {
						char cc = FSb[FParsePos+1];
						if( cc == '"' ) {
							FParsePos++;
							ParseToken('\u001C');
							return;
						}
					} else if( c == '0' && (FParsePos < FSb.Length-1) ) {
						char cc = FSb[FParsePos+1];
						if( cc == 'x' || cc == 'X' ) {
							FParsePos++;
							ParseToken(',');
							return;
						}
					}
					base.ParseToken ();
				}
			}
			protected override void ParseToken( char C ) {
				switch( C ) {
					case '\u0018':
						FToken = C;
						SingleQuotSkipProc(false);
						break;
					case '\u001A':
						FToken = '\u0018';
						SingleQuotSkipProc(true);
						break;
					case '\u0019':
						FToken = C;
						DoubleQuotSkipProc(false);
						break;
					case '\u001B':
						FToken = '\u0019';
						DoubleQuotSkipProc(true);
						break;
					case '\u001C':
						FToken = C;
						AtDoubleQuotStartProc();
						break;
					case '\u001D':
						FToken = C;
						AtDoubleQuotProc();
						break;
					case '\u0007':
						FToken = C;
						CommentProc();
						break;
					case '!':
						FToken = C;
						CommentBrock1StartProc();
						break;
					case ' ':
						FToken = C;
						CommentBrock1Proc(0);
						break;
					case '"':
						FToken = ' ';
						CommentBrock1Proc(1);
						break;
					case ',':
						FToken = C;
						HexStart1Proc();
						break;
					case '\u0017':
						FToken = C;
						HexProc();
						break;
					// Codes not handled here go to the base parser.
					default:
						base.ParseToken (C);
						break;
				}
			}
		}
	}
}
