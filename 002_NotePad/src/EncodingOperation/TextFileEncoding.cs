/*
 * Reads a text file into a string by decoding its bytes from a chosen or detected character
 * encoding, and writes a string back in a chosen encoding. LoadFromFile gets raw bytes from
 * BytesFromFile, then either decodes with the encoding named by fileCode or, for any value not
 * handled by a case, detects one and writes it back into fileCode. Detection checks for a BOM
 * first, then uses InCodeCheck, CheckUTF7 and CheckUTF8 on the raw bytes. Every path converts to
 * UTF-16LE (code page 1200) and decodes with Encoding.Unicode. SaveToFile reverses this and hands
 * the bytes to BytesToFile.
 */
using System;
using System.IO;
using System.Text;

namespace EncodingOperation
{
	/// <summary>
	/// テキストファイル入出力関数
	/// </summary>
	public class TextFileEncoding
	{
		// InCodeCheck の戻り値
		private const int ASCII		  = 0;	// ASCII か SJIS かはCP932->UTF16変換でチェック。
		private const int BINARY	  = 1;	// どうやってもファイルが読めない
		private const int JIS83_IN	  = 2;
		private const int JIS78_IN	  = 3;
		private const int EUC_IN	  = 4;
		private const int SJIS_IN	  = 5;
		/// <summary>
		/// Means the bytes seen so far fit both EUC and Shift-JIS; InCodeCheck keeps scanning while
		/// the flag has this value.
		/// </summary>
		private const int EUCorSJIS_IN = 6;

		// 文字種エスケープシーケンス
		private const int ESC	= 0x1b;
		/// <summary>
		/// Single-shift-2 byte; as a lead byte it is followed by a half-width kana byte in EUC.
		/// </summary>
		private const int SS2	= 0x8e;

		/// <summary>
		/// ファイルを文字型に文字コードを変換して読み込む
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		/// <param name="fileCode">ファイルの文字コード</param>
		/// <param name="binFix">存在しない文字を変換（BOM検出を兼ねている）</param>
		/// <returns>変換後の文字</returns>
		public static string LoadFromFile(string fileName, ref TFileCode fileCode, bool binFix)
		{
			string strTmp = "";
			byte[]	srcBytes;
			byte[]	workBytes;

			// Each branch first converts to code page 1200 bytes, so this one UTF-16LE decoder
			// turns every result into a string.
			Encoding unisys = Encoding.Unicode;

			// BytesFromFile gives an empty array when the file cannot be opened or read, so every
			// branch below can run on zero bytes and return "".
			srcBytes = BytesFromFile(fileName);

			// A known fileCode forces that decoding with no checking; the default branch performs
			// detection.
			switch (fileCode)
			{
				case TFileCode.fcUNICODE:
					// ファイルからUnicodeとして取り出して文字列に変換
					strTmp = unisys.GetString (srcBytes, 0, srcBytes.Length);
					// 入力文字列の先頭が BOM のときは、BOMを削除する。
					if (srcBytes.Length > 1  &&  srcBytes[0] > 0xfd  &&  srcBytes[1] > 0xfd) {
						// The check accepts a first and second byte that are each 0xFE or 0xFF;
						// the BOM decodes to one U+FEFF character, which Remove drops.
						strTmp = strTmp.Remove (0, 1);
					}
					// \x0000 -> \x0014
					return (BinCheck (strTmp, binFix));

				// Converting from code page 1201 to 1200 swaps each byte pair, so the
				// little-endian decoder can read big-endian input.
				case TFileCode.fcBIGEND:
					// バイトデータをビッグエンディアン->リトルエンディアンに変換する
					workBytes = Encoding.Convert (Encoding.GetEncoding(1201), Encoding.GetEncoding(1200), srcBytes);
					// ファイルからUnicodeとして取り出して文字列に変換
					strTmp = unisys.GetString (workBytes, 0, workBytes.Length);
					// 入力文字列の先頭が BOM のときは、BOMを削除する。
					if (workBytes.Length > 1  &&  workBytes[0] > 0xfd  &&  workBytes[1] > 0xfd) {
						strTmp = strTmp.Remove (0, 1);
					}
					// \x0000 -> \x0014
					return (BinCheck (strTmp, binFix));

				// Both UTF-8 codes decode the same way; the BOM character is removed only when the
				// bytes actually start with EF BB BF.
				case TFileCode.fcUTF8W:
				case TFileCode.fcUTF8U:
					// The byte form of BinCheck runs before decoding, so NUL bytes either become
					// 0x14 or empty the whole input.
					srcBytes = BinCheck (srcBytes, binFix);
					// バイトデータをUTF-8->Unicodeに変換する
					workBytes = Encoding.Convert (Encoding.GetEncoding(65001), Encoding.GetEncoding(1200), srcBytes);
					// ファイルからUnicodeとして取り出して文字列に変換
					strTmp = unisys.GetString (workBytes, 0, workBytes.Length);
					// 入力データの先頭が BOM のときは、BOMを削除する。
					if (srcBytes.Length > 2  &&  srcBytes[0] == 0xef  &&  srcBytes[1] == 0xbb
						&&  srcBytes[2] == 0xbf) {
						strTmp = strTmp.Remove (0, 1);
					}
					break;

				case TFileCode.fcUTF7:
					srcBytes = BinCheck (srcBytes, binFix);
					// バイトデータをUTF-7->Unicodeに変換する
					workBytes = Encoding.Convert (Encoding.GetEncoding(65000), Encoding.GetEncoding(1200), srcBytes);
					// ファイルからUnicodeとして取り出して文字列に変換
					strTmp = unisys.GetString (workBytes, 0, workBytes.Length);
					break;

				case TFileCode.fcEUC:
					srcBytes = BinCheck (srcBytes, binFix);
					// バイトデータをEUCからUnicodeに変換する
					workBytes = Encoding.Convert (Encoding.GetEncoding(51932), Encoding.GetEncoding(1200), srcBytes);
					// byteデータをUnicodeとして文字列に変換
					strTmp = unisys.GetString (workBytes, 0, workBytes.Length);
					break;

				case TFileCode.fcJIS:
					srcBytes = BinCheck (srcBytes, binFix);
					// バイトデータをJISからUnicodeに変換する
					workBytes = Encoding.Convert (Encoding.GetEncoding(50220), Encoding.GetEncoding(1200), srcBytes);
					// byteデータをUnicodeとして文字列に変換
					strTmp = unisys.GetString (workBytes, 0, workBytes.Length);
					break;

				case TFileCode.fcASCII:
					srcBytes = BinCheck (srcBytes, binFix);
					// バイトデータをCP1252（ANSI)からUnicodeに変換する
					workBytes = Encoding.Convert (Encoding.GetEncoding(1252), Encoding.GetEncoding(1200), srcBytes);
					// byteデータをUnicodeとして文字列に変換
					strTmp = unisys.GetString (workBytes, 0, workBytes.Length);
					break;

				case TFileCode.fc1251:
					srcBytes = BinCheck (srcBytes, binFix);
					// バイトデータをCP1251からUnicodeに変換する
					workBytes = Encoding.Convert (Encoding.GetEncoding(1251), Encoding.GetEncoding(1200), srcBytes);
					// byteデータをUnicodeとして文字列に変換
					strTmp = unisys.GetString (workBytes, 0, workBytes.Length);
					break;

				case TFileCode.fcANSI:
					srcBytes = BinCheck (srcBytes, binFix);
					// バイトデータを932からUnicodeに変換する
					workBytes = Encoding.Convert (Encoding.GetEncoding(932), Encoding.GetEncoding(1200), srcBytes);
					// byteデータをUnicodeとして文字列に変換
					strTmp = unisys.GetString (workBytes, 0, workBytes.Length);
					break;

				// Detection order matters: UTF-16 BOM, then UTF-8 BOM, then a byte scan. fcANSI is
				// the fallback whenever nothing sets another code.
				default:
					// ここで文字列をUnicodeに変換する。それ以降入出力以外は文字はUnicode文字列で保持される。
					fileCode = TFileCode.fcANSI;
					// バイトデータの最初がFFFE/FEFFやEFBBBFならUnicodeかUTF-8 BOM付き
					if (srcBytes.Length > 1) {
						// Example: FF FE 41 00 gives fcUNICODE and "A" once the BOM character is
						// removed.
						if (srcBytes[0] > 0xfd  &&  srcBytes[1] > 0xfd) {
							fileCode = TFileCode.fcUNICODE;
							// FE FF marks big-endian order, so the bytes are swapped before
							// decoding.
							if (srcBytes[0] == 0xfe  &&  srcBytes[1] == 0xff) {
								workBytes = Encoding.Convert (Encoding.GetEncoding(1201), Encoding.GetEncoding(1200), srcBytes);
								strTmp = unisys.GetString (workBytes, 0, workBytes.Length);
								fileCode = TFileCode.fcBIGEND;
							}
							else
							{
							strTmp = unisys.GetString (srcBytes, 0, srcBytes.Length);
							}
							// The string form of BinCheck is used here because NUL characters only
							// show up after UTF-16 decoding.
							return (BinCheck (strTmp.Remove (0, 1), binFix));
						}
						// この辺は微妙だが、BOM付き && UTF-8 なら UTF-8 BOM付き
						if (srcBytes [0] == 0xef  &&  srcBytes [1] == 0xbb  &&  srcBytes.Length > 2
							&&  srcBytes [2] == 0xbf  &&  CheckUTF8 (srcBytes, srcBytes.Length)) {
							// A UTF-8 BOM is accepted only if the whole buffer is valid UTF-8 with
							// at least one multibyte sequence, because the BOM itself counts as
							// one. A BOM followed by invalid bytes goes on to the byte scan.
							workBytes = Encoding.Convert (Encoding.GetEncoding(65001), Encoding.GetEncoding(1200), srcBytes);
							strTmp = unisys.GetString (workBytes, 0, workBytes.Length);
							fileCode = TFileCode.fcUTF8W;
							return (BinCheck (strTmp.Remove (0, 1), binFix));
						}
					}
					// \x0000 -> \x0014
					srcBytes = BinCheck (srcBytes, binFix);
					// With binFix false, a NUL empties srcBytes. InCodeCheck then returns ASCII,
					// CheckUTF7 fails, and the 932 decode below returns "".
					int jiscode = InCodeCheck (srcBytes);
					// The ASCII result is decoded as code page 932 and fileCode stays fcANSI;
					// fcASCII is never chosen by detection.
					if (jiscode == ASCII)
					{
						// UTF-7っぽい？
						if (CheckUTF7 (srcBytes, srcBytes.Length)) {
							// CheckUTF7 only passes text with at least one closed "+...-" run. If
							// conversion still yields no bytes, the bytes are decoded as 932
							// instead.
							workBytes = Encoding.Convert (Encoding.GetEncoding(65000), Encoding.GetEncoding(1200), srcBytes);
							if (workBytes.Length > 0) {
								fileCode = TFileCode.fcUTF7;
								return (unisys.GetString(workBytes, 0, workBytes.Length));
							}
							// UTF-7じゃなくてAscii + Plus
							workBytes = Encoding.Convert (Encoding.GetEncoding(932), Encoding.GetEncoding(1200), srcBytes);
							return (unisys.GetString(workBytes, 0, workBytes.Length));
						}
						// Asciiだ！
						workBytes = Encoding.Convert (Encoding.GetEncoding(932), Encoding.GetEncoding(1200), srcBytes);
						return (unisys.GetString(workBytes, 0, workBytes.Length));
					}
					else {
						// UTF-8 is tried before the JIS/EUC result because UTF-8 multibyte bytes
						// also fall in the Shift-JIS and EUC ranges. For example, E3 81 82 makes
						// InCodeCheck return EUCorSJIS_IN, yet it is valid UTF-8 and is read as
						// fcUTF8U.
						if (CheckUTF8 (srcBytes, srcBytes.Length))
						{
							workBytes = Encoding.Convert (Encoding.GetEncoding(65001), Encoding.GetEncoding(1200), srcBytes);
							if (workBytes.Length > 0) {
								fileCode = TFileCode.fcUTF8U;
								return (unisys.GetString(workBytes, 0, workBytes.Length));
							}
						}
						// SJIS_IN and EUCorSJIS_IN both reach the default case, so unresolved
						// input is read as code page 932 with fileCode left at fcANSI.
						switch(jiscode)
						{
							case EUC_IN:
								workBytes = Encoding.Convert (Encoding.GetEncoding(51932), Encoding.GetEncoding(1200), srcBytes);
								fileCode = TFileCode.fcEUC;
								break;
							case JIS78_IN:
							case JIS83_IN:
								workBytes = Encoding.Convert (Encoding.GetEncoding(50220), Encoding.GetEncoding(1200), srcBytes);
								fileCode = TFileCode.fcJIS;
								break;
							default: // SJIS_IN
								workBytes = Encoding.Convert (Encoding.GetEncoding(932), Encoding.GetEncoding(1200), srcBytes);
								break;
						}
						strTmp = unisys.GetString (workBytes, 0, workBytes.Length);
						// 文字コード変換の結果0文字になった場合はS-JISとして扱う
						if (strTmp.Length == 0)
						{
							// An empty result, for instance from an empty file, is reported as
							// fcANSI.
							fileCode = TFileCode.fcANSI;
						}
						break;
					}
			}
			return strTmp;
		}

		/// <summary>
		/// 文字列をファイルに保存する（指定文字コードに変換して書き込む）
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		/// <param name="text">保存する文字</param>
		/// <param name="fileCode">保存時の文字コード</param>
		/// <returns></returns>
		public static bool SaveToFile(string fileName, string text, TFileCode fileCode)
		{
			byte[]	srcBytes;
			byte[]	destBytes;
			bool result;

			Encoding unisys = Encoding.Unicode;

			try
			{
				// 指定文字コードで保存
				switch (fileCode)
				{
					// UTF-16LE encoding of U+FEFF puts FF FE at the start of the file.
					case TFileCode.fcUNICODE:
						// BOM付き（[FEFF]txt）を書き込む
						srcBytes = unisys.GetBytes("\xfeff" + text);
						return (BytesToFile (fileName, srcBytes));

					case TFileCode.fcBIGEND:
						// BOM付き（[FEFF]txt）を書き込む
						srcBytes = unisys.GetBytes("\xfeff" + text);
						// バイトデータをリトルエンディアン->ビッグエンディアンに変換する
						destBytes = Encoding.Convert (Encoding.GetEncoding(1200), Encoding.GetEncoding(1201), srcBytes);
						return (BytesToFile (fileName, destBytes));

					case TFileCode.fcUTF8W:
						// BOM付き（[EFBBBF]txt）を書き込む
						srcBytes = unisys.GetBytes("\xfeff" + text);
						// バイトデータをUnicode->UTF-8に変換する
						destBytes = Encoding.Convert (Encoding.GetEncoding(1200), Encoding.GetEncoding(65001), srcBytes);
						// U+FEFF converted to UTF-8 becomes EF BB BF, the sequence LoadFromFile
						// checks for. Characters the target code page lacks are replaced by the
						// encoding's default fallback in this and later branches.
						return (BytesToFile (fileName, destBytes));

					case TFileCode.fcUTF7:
						// BOM無し（txt）を書き込む
						srcBytes = unisys.GetBytes(text);
						// バイトデータをUnicode->UTF-7に変換する
						destBytes = Encoding.Convert (Encoding.GetEncoding(1200), Encoding.GetEncoding(65000), srcBytes);
						return (BytesToFile (fileName, destBytes));

					case TFileCode.fcUTF8U:
						// BOM無し（txt）を書き込む
						srcBytes = unisys.GetBytes(text);
						// バイトデータをUnicode->UTF-8に変換する
						destBytes = Encoding.Convert (Encoding.GetEncoding(1200), Encoding.GetEncoding(65001), srcBytes);
						return (BytesToFile (fileName, destBytes));

					case TFileCode.fcEUC:
						// BOM無し（txt）を書き込む
						srcBytes = unisys.GetBytes(text);
						// バイトデータをUnicode->EUC-JISに変換する
						destBytes = Encoding.Convert (Encoding.GetEncoding(1200), Encoding.GetEncoding(51932), srcBytes);
						return (BytesToFile (fileName, destBytes));

					case TFileCode.fcJIS:
						// BOM無し（txt）を書き込む
						srcBytes = unisys.GetBytes(text);
						// バイトデータをUnicode->JISに変換する
						destBytes = Encoding.Convert (Encoding.GetEncoding(1200), Encoding.GetEncoding(50220), srcBytes);
						return (BytesToFile (fileName, destBytes));

					case TFileCode.fcASCII:
						// BOM無し（txt）を書き込む
						srcBytes = unisys.GetBytes(text);
						// バイトデータをUnicode->CP1252(ANSI)に変換する
						destBytes = Encoding.Convert (Encoding.GetEncoding(1200), Encoding.GetEncoding(1252), srcBytes);
						return (BytesToFile (fileName, destBytes));

					case TFileCode.fc1251:
						// BOM無し（txt）を書き込む
						srcBytes = unisys.GetBytes(text);
						// バイトデータをUnicode->CP1251に変換する
						destBytes = Encoding.Convert (Encoding.GetEncoding(1200), Encoding.GetEncoding(1251), srcBytes);
						return (BytesToFile (fileName, destBytes));

					// Any other code, fcANSI included, is written as code page 932.
					default:
						// BOM無し（txt）を書き込む
						srcBytes = unisys.GetBytes(text);
						// バイトデータをUnicode->SJISに変換する
						destBytes = Encoding.Convert (Encoding.GetEncoding(1200), Encoding.GetEncoding(932), srcBytes);
						return (BytesToFile (fileName, destBytes));
				}
			}
			catch
			{
				// Only exceptions thrown by GetEncoding or Convert reach this point; write
				// failures come back as false from BytesToFile.
				result = false;
			}
			return result;
		}

		/// <summary>
		/// 文字コードを日本語で表す文字列を変換
		/// </summary>
		/// <param name="fileCode">文字コード</param>
		/// <returns>文字コード名</returns>
		public static string FileCodeToString(TFileCode fileCode)
		{
			switch (fileCode)
			{
				// fcANSI is labelled S-JIS because it is always read and written as code page 932.
				case TFileCode.fcANSI:		return "[S-JIS]";
				case TFileCode.fcUNICODE:	return "[Unicode]";
				case TFileCode.fcBIGEND:	return "[Big Endian]";
				case TFileCode.fcUTF8W:		return "[UTF8(BOM)]";
				case TFileCode.fcUTF7:		return "[UTF7]";
				case TFileCode.fcUTF8U:		return "[UTF8]";
				case TFileCode.fcEUC:		return "[EUC]";
				case TFileCode.fcJIS:		return "[JIS]";
				case TFileCode.fcASCII:		return "[ASCII]";
				case TFileCode.fc1251:		return "[キリル(1251)]";
				default:					return "";
			}
		}

		/// <summary>
		/// 文字種による文字コードチェック
		/// </summary>
		/// <param name="bs">チェックするデータ</param>
		/// <returns> 漢字コード番号</returns>
		static int InCodeCheck(byte []	bs)
		{
			byte c;

			int p = 0;
			// 0 means undecided; any value other than 0 or EUCorSJIS_IN ends the scan.
			int flag = 0;

			// p stays below Length-1, so each single lookahead p++ stays in range. The last byte
			// is never tested as a lead byte, and input of zero or one byte returns 0.
			while ((flag == 0 || flag == EUCorSJIS_IN) && p < bs.Length-1)   // 0 は未判定、6はEUCかSJISか判定不能.
			{
				c = bs[p];
				// ESC $ B gives JIS83_IN and ESC $ @ gives JIS78_IN; ESC followed by other bytes
				// leaves the flag unchanged.
				if (c == ESC)
				{
					p++;
					c = bs[p];
					if (c == '$' && p < bs.Length-1)
					{
						p++;
						c = bs[p];
						if (c == 'B')
						{
							flag = JIS83_IN;
						}
						else if (c == '@')
						{
							flag = JIS78_IN;
						}
					}
				}
				else if (c >= 0x81)
				{
					if (c <= 0x8D)
					{
						flag = SJIS_IN;
					}
					else if (c == SS2)
					{
						// After SS2, a trail byte of A1-DF fits both encodings; the other listed
						// trail ranges settle on SJIS_IN.
						p++;
						c = bs[p];
						if (c >= 0x40 && (c <= 0x7e || (c >= 0x80 && c <= 0xA0)))
						{
							flag = SJIS_IN;
						}
						else if (c >= 0xa1 && c <= 0xdf)
						{
							flag = EUCorSJIS_IN;
						}
						else if (c >= 0xe0 && c <= 0xfc)
						{
							flag = SJIS_IN;
						}
					}
					else if (c <= 0x9f)
					{
						flag = SJIS_IN;
					}
					else if (c >= 0xa1)
					{
						// For a lead byte of A1-DF, B0 F1 gives EUC_IN and B0 A1 gives
						// EUCorSJIS_IN.
						if (c <= 0xdf)
						{ // 0xA1-0xdf
							p++;
							c = bs[p];
							if (c >= 0xf0 && c <= 0xfe)
							{
								flag = EUC_IN;
							}
							else if (c >= 0xa1 && c <= 0xdf)
							{
								flag = EUCorSJIS_IN;
							}
							else if (c >= 0xe0 && c <= 0xef)
							{
								flag = EUCorSJIS_IN;
								// 続くバイトで判定する
								while (c >= 0x40 && p < bs.Length-1 && flag == EUCorSJIS_IN)
								{
									if (c >= 0x81)
									{
										if (c <= 0x8D || (c >= 0x8f && c <= 0x9C))
										{
											flag = SJIS_IN;
										}
										else if (c == 0xFD || c == 0xFE)
										{
											flag = EUC_IN;
										}
									}
									p++;
									c = bs[p];
								}
							}
							else if (c <= 0x9f)
							{
								flag = SJIS_IN;
							}
						}
						else if (c <= 0xef)
						{
							// For a lead byte of E0-EF, trail 40-7E or 80-A0 means SJIS_IN, A1-F0
							// stays ambiguous, and FD-FE means EUC_IN.
							p++;
							c = bs[p];
							if (c >= 0x40)
							{
								if (c <= 0x7E)
								{
									flag = SJIS_IN;
								}
								else if (c >= 0x80)
								{
									if (c <= 0xA0)
									{
										flag = SJIS_IN;
									}
									else if (c <= 0xf0)
									{
										flag = EUCorSJIS_IN;
									}
									else if (c >= 0xFD && c <= 0xFE)
									{
										flag = EUC_IN;
									}
								}
							}
						}
						else if (c <= 0xfe)
						{
							// Lead bytes F0-FE are counted as EUC without reading a trail byte.
							flag = EUC_IN;
						}
					}
				}
				// Two-byte branches have already moved p onto the trail byte, so this step resumes
				// after the pair.
				p++;
			}
			return flag;
		}

		/// <summary>
		/// バイト列がUTF7かどうか
		/// </summary>
		/// <param name="Value"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		private static bool CheckUTF7(byte[] Value, int count)
		{
			byte value;
			// Counts the base64 characters in the current '+' run; each one carries 6 bits.
			int bitCount = 0;
			int index = 0;
			bool isUtf7 = false;
			bool plusFlg = false;
			for (int i=0; i<=count-1; i++)
			{
				if (isUtf7)
				{
					if (0x30 <= Value[index] && Value[index] <= 0x39	// '0'-'9'
						|| 0x61 <= Value[index] && Value[index] <= 0x7a	// 'a'-'z'
						|| 0x41 <= Value[index] && Value[index] <= 0x5a	// 'A'-'Z'
						||(Value[index] == 0x2b || Value[index] == 0x2f))	// '+', '/'
					{
						bitCount++;
					}
					else if (Value[index] == 0x2d)
					{
						isUtf7 = false;
						// Leftover bits after whole 16-bit units. "+AGE-" has 3 characters, 18
						// bits, remainder 2, accepted. "+A-" has 6 bits, remainder 6, rejected.
						value = (byte)(bitCount*6 % 16);
						// Base64部分の余りビット数が多すぎる場合はUTF-7ではない
						if (value > 5)
						{
							return (false);	// UTF-7じゃない
						}
					}
					else
					{
						// Any other byte inside a run rejects the input; for example, a space
						// before the closing '-'.
						return (false);		// UTF-7じゃない
					}
				}
				else
				{
					// Outside a run only '+' matters; every other byte is skipped.
					if (Value[index] == 0x2b)
					{
						isUtf7 = true;
						plusFlg = true;
						bitCount = 0;
					}
				}
				index++;
			}
			// Needs at least one run and no run left open, so "a+b" returns false.
			if (plusFlg && !isUtf7)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// バイト列がUTF-8かどうか
		/// </summary>
		/// <param name="Value"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		private static bool CheckUTF8(byte[] Value, int count)
		{
			int i = 0;
			bool multiByte = false;
			while (i < count)
			{
				byte value = Value[i];
				// Bytes 80-C1 cannot start a sequence, being continuation bytes or overlong
				// two-byte leads.
				if (value <= 0xc1)
				{ // 0x80 - 0xC1 はUTF-8じゃない
					if (value > 0x7F)
					{
						return (false);
					}
					// 0x00-0x7F (U+0000 - U+007F)
				}
				else if (value <= 0xdf)
				{ // 0xC2 - 0xDF
					// For example, C3 A9 passes and i ends on the trail byte.
					if (i + 1 < count
						&&  Value[i+1] >= 0x80 && Value[i+1] <= 0xBF)
					{
						// 0xC2 - 0xDF 0x80-0xBF (U+0080 - U+07FF)
						i++;
						multiByte = true;
					}
					else
					{
						return (false);
					}
				}
				else if (value == 0xe0)
				{ // 0xE0
					// A second byte of A0-BF excludes overlong three-byte forms.
					if (i + 2 < count
						&&  Value[i+1] >= 0xA0 && Value[i+1] <= 0xBF
						&&  Value[i+2] >= 0x80 && Value[i+2] <= 0xBF)
					{
						// 0xE0 0xA0-0xBF 0x80-0xBF (U+0800 - U+0FFF)
						i += 2;
						multiByte = true;
					}
					else
					{
						return (false);
					}
				}
				else if (value <= 0xef)
				{ // 0xE1 - 0xEF
					if (i + 2 < count
						&&  Value[i+1] >= 0x80 && Value[i+1] <= 0xBF
						&&  Value[i+2] >= 0x80 && Value[i+2] <= 0xBF)
					{
						// 0xE1 - 0xEF 0x80-0xBF 0x80-0xBF (U+1000 - U+FFFF)
						i += 2;
						multiByte = true;
					}
					else
					{
						return (false);
					}
				}
				else if (value == 0xf0)
				{ // 0xF0
					// A second byte of 90-BF excludes overlong four-byte forms.
					if (i + 3 < count
						&&  Value[i+1] >= 0x90 && Value[i+1] <= 0xBF
						&&  Value[i+2] >= 0x80 && Value[i+2] <= 0xBF
						&&  Value[i+3] >= 0x80 && Value[i+3] <= 0xBF)
					{
						// 0xF0 0x90-0xBF 0x80-0xBF 0x80-0xBF ( U+10000 - U+3FFFF)
						i += 3;
						multiByte = true;
					}
					else
					{
						return (false);
					}
				}
				else if (value <= 0xf3)
				{ // 0xF1 - 0xF3
					if (i + 3 < count
						&&  Value[i+1] >= 0x80 && Value[i+1] <= 0xBF
						&&  Value[i+2] >= 0x80 && Value[i+2] <= 0xBF
						&&  Value[i+3] >= 0x80 && Value[i+3] <= 0xBF)
					{
						// 0xF1 - 0xF3 0x80-0xBF 0x80-0xBF 0x80-0xBF ( U+40000 - U+FFFFF)
						i += 3;
						multiByte = true;
					}
					else
					{
						return (false);
					}
				}
				else if (value == 0xf4)
				{
					// A second byte of 80-8F keeps values at or below U+10FFFF.
					if (i + 3 < count
						&&  Value[i+1] >= 0x80 && Value[i+1] <= 0x8F
						&&  Value[i+2] >= 0x80 && Value[i+2] <= 0xBF
						&&  Value[i+3] >= 0x80 && Value[i+3] <= 0xBF)
					{
						// 0xF4 0x80-0x8F 0x80-0xBF 0x80-0xBF (U+100000 - U+10FFFF)
						i += 3;
						multiByte = true;
					}
					else
					{
						return (false);
					}
				}
				else
				{ // 0xf5 以上はUTF-8じゃない
					return (false);
				}
				// Moves past the last byte of the sequence just accepted.
				i++;
			}
			// Pure ASCII returns false, so LoadFromFile sends it down its ASCII path instead.
			if (!multiByte)
			{
				// MBのないバイト列はASCII判定
				return false;
			}
			return true;
		}

		/// <summary>
		/// 読み込み用にファイルを開く
		/// </summary>
		public static FileStream GetOpenStream(string fileName)
		{
			FileMode fmode = FileMode.Open;
			FileAccess faccess = FileAccess.Read;

			// 読み取りの場合はFileShare.Read
			FileShare fshare = FileShare.Read;

			try
			{
				// FileShare.Read fails when another handle already has the file open for writing.
				return new FileStream(fileName, fmode, faccess, fshare);
			}
			catch
			{
				// 書き込みなどで開かれている場合は、Notepadと同様に読み取り可能にしとく。
				fshare = FileShare.ReadWrite;
				try
				{
					// Also fails for a missing file or a denied path, so callers receive null.
					return new FileStream(fileName, fmode, faccess, fshare);
				}
				catch
				{
					return null;
				}
			}
		}


		public static FileStream GetSaveStream(string fileName)
		{
			// FileMode.Create replaces an existing file's contents or creates a new file.
			FileMode fmode = FileMode.Create;
			FileAccess faccess = FileAccess.Write;
			FileShare fshare = FileShare.Write;

			try
			{
				return new FileStream(fileName, fmode, faccess, fshare);
			}
			catch
			{
				// 読み取りなどで開かれている場合は、読み取りも可能にしとく。
				fshare = FileShare.ReadWrite;
				try
				{
					return new FileStream(fileName, fmode, faccess, fshare);
				}
				catch
				{
					return null;
				}
			}
		}


		/// <summary>
		/// ファイルからバイトデータ読み込み
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public static byte[]	BytesFromFile(string fileName)
		{
			// A null stream throws at oStream.Length inside the try, so the catch returns an empty
			// array and Close is skipped.
			FileStream oStream = GetOpenStream(fileName);

			try
			{
				// Reads the whole file into one array sized to the stream length.
				byte[] Value = new byte[ oStream.Length ] ;

				// System.IO.Stream.Read (Byte[],Int32,Int32)
				oStream.Read( Value, 0, (int)oStream.Length ) ;

				return Value ;
			}
			catch
			{
				return new byte[0];
			}
			finally
			{
				if (oStream!=null)
				{
					oStream.Close() ;
				}
			}
		}


		/// <summary>
		/// バイトデータをファイルに保存
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		/// <param name="Value">保存するバイトデータ</param>
		/// <returns></returns>
		public static bool BytesToFile(string fileName, byte[] Value)
		{
			// A null stream makes Write throw, so the method returns false.
			FileStream oStream = GetSaveStream(fileName);
			try
			{
				// byte配列からファイルに書き出す
				oStream.Write(Value, 0, Value.Length);

				// 書き出した場合はtrueを返す
				return (true);
			}
			catch
			{
				// 書き出しできなかった場合はfalseを返す
				return (false);
			}
			finally
			{
				if (oStream!=null)
				{
					oStream.Close() ;
				}
			}
		}


		/// <summary>
		/// Unicode用:バイナリチェック  \0を\x14に変換する
		/// </summary>
		/// <param name="Value">入力文字列</param>
		/// <param name="binFix">あり：\0を\14に変換。なし：\0を含んでいたら空文字を返す。</param>
		/// <returns>チェック後の文字列</returns>
		private static string BinCheck(string Value, bool binFix)
		{
			if (binFix)
			{
				// Every NUL becomes U+0014.
				return Value.Replace('\0', '\u0014');
			}
			// Without binFix, one NUL anywhere empties the whole result.
			for (int i = 0; i < Value.Length; i++)
			{
				if ('\0' == Value[i])
				{
					return ("");
				}
			}
			return Value;
		}


		/// <summary>
		/// Ascii用:バイナリチェック  \0を\x14に変換する
		/// </summary>
		/// <param name="Value">入力バイト列</param>
		/// <param name="binFix">あり：\0を\14に変換。なし：\0を含んでいたらサイズ０の配列を返す。</param>
		/// <returns>チェック後のバイト列</returns>
		private static byte[] BinCheck(byte[] Value, bool binFix)
		{
			// NULL文字を\x14に置き換え
			if (binFix)
			{
				// Changes the caller's array in place and returns that same array.
				for (int i = 0; i < Value.Length; i++)
				{
					if ('\0' == Value[i])
					{
						Value[i] = 0x14;
					}
				}
			}
			else
			{
				for (int i = 0; i < Value.Length; i++)
				{
					if ('\0' == Value[i])
					{
						// Without binFix, one NUL byte turns the whole input into an empty array.
						return new byte [0];	// サイズ０のバイト配列
					}
				}
			}
			return Value;
		}
	}
}
