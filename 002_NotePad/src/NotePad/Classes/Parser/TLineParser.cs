using System;

namespace NotePad.Classes.Parser
{
    internal class TLineParser : ParserConsts {
        /// <summary>
        /// Token kinds are stored as char codes; ParseToken(char) dispatches on them and Token
        /// exposes them as int, so callers compare Token with these constants.
        /// </summary>
        public const char ltNONE      = '\u0000';
        public const char ltOTHER     = '\u0001';
        public const char ltINTEGER   = '\u0003';
        public const char ltTAB       = '\t';
        public const char ltSPACE     = '\n';
        public const char ltANK       = '\u000B';
        public const char ltSYMBOL    = '\u000C';
        public const char ltDBINTEGER = '\u000E';
        public const char ltDBALPH    = '\u000F';
        public const char ltHIRAGANA  = '\u0010';
        public const char ltKATAKANA  = '\u0011';
        public const char ltKANJI     = '\u0012';
        public const char ltSBSYMBOL  = '\u0013';
        public const char ltSBKATA    = '\u0014';
        public const char ltURL       = '\u0015';
        public const char ltURLHEAD   = '\u0016';
        public const char ltFTPHEAD   = '-';
        public const char ltHTTPSHEAD = '.';
        public const char ltRTSPHEAD  = '/';
        public const char ltPNMHEAD   = '0';
        public const char ltMMSHEAD   = '1';
        public const char ltNEWSHEAD  = '2';
        public const char ltNNTPHEAD  = '3';

        /// <summary>
        /// The whole line; the procs read it by index and check its length before each step
        /// forward.
        /// </summary>
        string FString;
        /// <summary>
        /// Index of the next character to examine; every proc leaves it just past its run.
        /// </summary>
        int     FParsePos;
        /// <summary>
        /// Last index the constructor must cover, inclusive.
        /// </summary>
        int     FParseEnd;
        /// <summary>
        /// FStart and FLength hold the most recent run and are set around each ParseToken call in
        /// the constructor.
        /// </summary>
        int     FStart;
        int     FLength;
        char    FToken;

        public int Start {
            get {return FStart;}
        }

        public int Length {
            get {return FLength;}
        }

        public int Token {
            get {return FToken;}
        }

        /// <summary>
        /// True for the eight scheme-prefixed kinds listed, ltURLHEAD being the plain http one;
        /// every other kind, ltURL included, gives false.
        /// </summary>
        public bool CanJump {
            get {
                switch (FToken) {
                    case ltURLHEAD:
                    case ltFTPHEAD:
                    case ltHTTPSHEAD:
                    case ltRTSPHEAD:
                    case ltPNMHEAD:
                    case ltMMSHEAD:
                    case ltNEWSHEAD:
                    case ltNNTPHEAD:
                        return true;
                    default:
                        return false;
                }
            }
        }

        // ====================================================================
        // パーサ処理
        // 引数に文字列すべてとパーシングを終える文字位置を指定し、
        // ループでパーシング処理を行う
        // Start は文字列先頭が 0 とする
        // Length は最後に得られたトークンの文字列長
        // ====================================================================
        public TLineParser (String lineString, int pos)
        {
            FString = lineString;
            // Clamping to the last index keeps the scan inside the string; an empty string or a
            // negative pos leaves FParseEnd below 0, so the loop never runs, Token stays ltNONE,
            // and Start and Length stay 0.
            FParseEnd = Math.Min(pos, FString.Length - 1);
            FParsePos = 0;
            FToken = ltNONE;
            // Every proc advances at least one character, so the loop ends. Example: "ab 12" with
            // pos 3 yields "ab", then the space at 2, then the digits starting at 3; FParsePos
            // becomes 5, past 3, so Start is 3, Length 2 and Token ltINTEGER.
            while (FParsePos <= FParseEnd) {
                FStart = FParsePos;
                ParseToken();
                FLength = FParsePos - FStart;
            }
        }

        protected virtual void ParseToken () {
            // Above "~", everything below U+2FF0 is ltOTHER; 〃 々 〆 〇 count as kanji ahead of the
            // symbol range up to U+3040. U+3041–3094 and the marks ゝ ゞ are hiragana, U+309F–30FE
            // katakana, and U+4E00–9FA5 and U+F900–FA2D kanji. The FFxx block splits into
            // full-width symbols, digits and letters, half-width punctuation and half-width
            // katakana.
            char c = FString[FParsePos];
            if (c == '\t')
                ParseToken(ltTAB);
            else if (c < ' ')
                ParseToken(ltOTHER);
            else if (c == ' ')
                ParseToken(ltSPACE);
            else if (c <= '/')
                ParseToken(ltOTHER);
            else if (c <= '9')
                ParseToken(ltINTEGER);
            else if (c <= '@')
                ParseToken(ltOTHER);
            else if (c <= 'Z')
                ParseToken(ltANK);
            else if (c <= '^')
                ParseToken(ltOTHER);
            else if (c <= '_')
                ParseToken(ltANK);
            else if (c <= '`')
                ParseToken(ltOTHER);
            else if (c == 'f' &&      // FTP
                FParsePos + 6 < FString.Length &&
                FString[FParsePos + 1] == 't' &&
                FString[FParsePos + 2] == 'p' &&
                FString[FParsePos + 3] == ':' &&
                FString[FParsePos + 4] == '/' &&
                FString[FParsePos + 5] == '/' &&
                IsUrlChar(FString[FParsePos + 6]))
                ParseToken(ltFTPHEAD);
            else if (c == 'h' &&      // HTTP
                FParsePos + 7 < FString.Length &&
                FString[FParsePos + 1] == 't' &&
                FString[FParsePos + 2] == 't' &&
                FString[FParsePos + 3] == 'p' &&
                FString[FParsePos + 4] == ':' &&
                FString[FParsePos + 5] == '/' &&
                FString[FParsePos + 6] == '/' &&
                IsUrlChar(FString[FParsePos + 7]))
                ParseToken(ltURLHEAD);
            else if (c == 'h' &&      // HTTPS
                FParsePos + 8 < FString.Length &&
                FString[FParsePos + 1] == 't' &&
                FString[FParsePos + 2] == 't' &&
                FString[FParsePos + 3] == 'p' &&
                FString[FParsePos + 4] == 's' &&
                FString[FParsePos + 5] == ':' &&
                FString[FParsePos + 6] == '/' &&
                FString[FParsePos + 7] == '/' &&
                IsUrlChar(FString[FParsePos + 8]))
                ParseToken(ltHTTPSHEAD);
            else if (c == 'm' &&      // MMS
                FParsePos + 6 < FString.Length &&
                FString[FParsePos + 1] == 'm' &&
                FString[FParsePos + 2] == 's' &&
                FString[FParsePos + 3] == ':' &&
                FString[FParsePos + 4] == '/' &&
                FString[FParsePos + 5] == '/' &&
                IsUrlChar(FString[FParsePos + 6]))
                ParseToken(ltMMSHEAD);
            else if (c == 'n' &&      // NEWS
                FParsePos + 7 < FString.Length &&
                FString[FParsePos + 1] == 'e' &&
                FString[FParsePos + 2] == 'w' &&
                FString[FParsePos + 3] == 's' &&
                FString[FParsePos + 4] == ':' &&
                FString[FParsePos + 5] == '/' &&
                FString[FParsePos + 6] == '/' &&
                IsUrlChar(FString[FParsePos + 7]))
                ParseToken(ltNEWSHEAD);
            else if (c == 'n' &&      // NNTP
                FParsePos + 7 < FString.Length &&
                FString[FParsePos + 1] == 'n' &&
                FString[FParsePos + 2] == 't' &&
                FString[FParsePos + 3] == 'p' &&
                FString[FParsePos + 4] == ':' &&
                FString[FParsePos + 5] == '/' &&
                FString[FParsePos + 6] == '/' &&
                IsUrlChar(FString[FParsePos + 7]))
                ParseToken(ltNNTPHEAD);
            else if (c == 'p' &&      // PNM
                FParsePos + 6 < FString.Length &&
                FString[FParsePos + 1] == 'n' &&
                FString[FParsePos + 2] == 'm' &&
                FString[FParsePos + 3] == ':' &&
                FString[FParsePos + 4] == '/' &&
                FString[FParsePos + 5] == '/' &&
                IsUrlChar(FString[FParsePos + 6]))
                ParseToken(ltPNMHEAD);
            else if (c == 'r' &&      // RTSP
                FParsePos + 7 < FString.Length &&
                FString[FParsePos + 1] == 't' &&
                FString[FParsePos + 2] == 's' &&
                FString[FParsePos + 3] == 'p' &&
                FString[FParsePos + 4] == ':' &&
                FString[FParsePos + 5] == '/' &&
                FString[FParsePos + 6] == '/' &&
                IsUrlChar(FString[FParsePos + 7]))
                ParseToken(ltRTSPHEAD);
            else if (c <= 'z')
                ParseToken(ltANK);
            else if (c <= '~')
                ParseToken(ltOTHER);
            else if (c < '\u2FF0')
                ParseToken(ltOTHER);
            else if (c == '〃' || c == '々' || c == '〆' || c == '〇')
                ParseToken(ltKANJI);
            else if (c <= '\u3040')
                ParseToken(ltSYMBOL);
            else if (c <= '\u3094')
                ParseToken(ltHIRAGANA);
            else if (c <= '\u309C')
                ParseToken(ltSYMBOL);
            else if (c <= '\u309E')
                ParseToken(ltHIRAGANA);
            else if (c <= '\u30FE')
                ParseToken(ltKATAKANA);
            else if (c < '\u4E00')
                ParseToken(ltOTHER);
            else if (c <= '\u9FA5')
                ParseToken(ltKANJI);
            else if (c < '\uF900')
                ParseToken(ltOTHER);
            else if (c <= '\uFA2D')
                ParseToken(ltKANJI);
            else if (c <= '\uFF00')
                ParseToken(ltOTHER);
            else if (c <= '\uFF0F')
                ParseToken(ltSYMBOL);
            else if (c <= '\uFF19')
                ParseToken(ltDBINTEGER);
            else if (c <= '\uFF20')
                ParseToken(ltSYMBOL);
            else if (c <= '\uFF3A')
                ParseToken(ltDBALPH);
            else if (c <= '\uFF40')
                ParseToken(ltSYMBOL);
            else if (c <= '\uFF5A')
                ParseToken(ltDBALPH);
            else if (c <= '\uFF5E')
                ParseToken(ltSYMBOL);
            else if (c <= '\uFF64')
                ParseToken(ltSBSYMBOL);
            else if (c <= '\uFF9F')
                ParseToken(ltSBKATA);
            else
                ParseToken(ltOTHER);
        }

        protected virtual void ParseToken (char C) {
            // Token is set before the proc runs, so a run keeps the kind of its first character
            // even when a proc below continues into another script.
            FToken = C;
            switch (C) {
                // Other, symbol and half-width symbol advance by exactly one, so consecutive
                // punctuation yields one token per character.
                case ltOTHER : FParsePos++; break;
                case ltINTEGER : IntegerProc(); break;
                case ltANK : AnkProc(); break;
                case ltSYMBOL : FParsePos++; break;
                // Full-width digits form one run like the other double-byte classes.
                case ltDBINTEGER : DBIntegerProc(); break;
                case ltDBALPH : DBAlphProc(); break;
                case ltHIRAGANA : DBHiraProc(); break;
                case ltKATAKANA : DBKanaProc(); break;
                case ltKANJI : DBKanjiProc(); break;
                case ltSBKATA : SBKanaProc(); break;
                case ltSBSYMBOL : FParsePos++; break;
                case ltURLHEAD : UrlStartProc(); break;
                case ltFTPHEAD : FtpStartProc(); break;
                case ltHTTPSHEAD : HttpsStartProc(); break;
                case ltRTSPHEAD : RtspStartProc(); break;
                case ltPNMHEAD : PnmStartProc(); break;
                case ltMMSHEAD : MmsStartProc(); break;
                case ltNEWSHEAD : NewsStartProc(); break;
                case ltNNTPHEAD : NntpStartProc(); break;
                case ltURL : UrlProc(); break;
                // Tabs and spaces share SpaceProc, so a mixed blank run keeps the kind of its
                // first character.
                case ltTAB : case ltSPACE : SpaceProc(); break;
                default : FParsePos++; break;
            }
        }

        // ====================================================================
        // 各トークンの解析処理
        //
        // INTEGER 整数列
        // ANK :      a～z, A～Z, 0～9, _
        // ====================================================================
        protected virtual void IntegerProc () {
            // The first character was already classified, so the loop advances before testing;
            // "123abc" gives an ltINTEGER run "123" and then an ltANK run "abc".
            while (true) {
                FParsePos++;
                if (FParsePos >= FString.Length)
                    break;
                if (!('0' <= FString[FParsePos] && FString[FParsePos] <= '9'))
                    break;
            }
        }

        protected virtual void AnkProc () {
            while (true) {
                FParsePos++;
                if (FParsePos >= FString.Length)
                    break;
                if (!('0' <= FString[FParsePos] && FString[FParsePos] <= '9' ||
                   'A' <= FString[FParsePos] && FString[FParsePos] <= 'Z' ||
                   FString[FParsePos] == '_' ||
                   'a' <= FString[FParsePos] && FString[FParsePos] <= 'z'))
                    break;
            }
        }

        protected virtual void DBIntegerProc () {
            while (true) {
                if (++FParsePos >= FString.Length)
                    break;
                // Only full-width ０ to ９ continue the run; an ASCII digit ends it.
                if (!('０' <= FString[FParsePos] && FString[FParsePos] <= '９'))
                    break;
            }
        }

        protected virtual void DBAlphProc () {
            while (true) {
                if (++FParsePos >= FString.Length)
                    break;
                // Full-width Latin letters of either case continue the run; full-width digits end
                // it.
                if (!('Ａ' <= FString[FParsePos] && FString[FParsePos] <= 'Ｚ' ||
                    'ａ' <= FString[FParsePos] && FString[FParsePos] <= 'ｚ'))
                    break;
            }
        }

        protected virtual void DBHiraProc () {
            while (true) {
                if (++FParsePos >= FString.Length)
                    break;
                // Unlike the kana and kanji procs, this one never continues into another script,
                // so a run ends where its hiragana ends.
                if (!('ぁ' <= FString[FParsePos] && FString[FParsePos] <= 'ゔ' ||
                    'ゝ' <= FString[FParsePos] && FString[FParsePos] <= 'ゞ'))
                    break;
            }
        }

        protected virtual void DBKanaProc () {
            while (true) {
                // Returning at the end of the string instead of breaking skips the follow-on tests
                // below, which would otherwise read past the end.
                if (++FParsePos >= FString.Length)
                    return;
                if (!('ァ' <= FString[FParsePos] && FString[FParsePos] <= 'ヾ'))
                    break;
            }
            // A following hiragana, half-width katakana or kanji continues the same token through
            // that proc: "カナ漢字" is one ltKATAKANA run, while "ひら漢字" splits into a hiragana run and
            // a kanji run because DBHiraProc does not chain.
            if ('ぁ' <= FString[FParsePos] && FString[FParsePos] <= 'ゔ' ||
                'ゝ' <= FString[FParsePos] && FString[FParsePos] <= 'ゞ') {
                DBHiraProc();
            } else if ('ｦ' <= FString[FParsePos] && FString[FParsePos] <= 'ﾟ') {
                SBKanaProc();
            } else if (FString[FParsePos] == '〃' || FString[FParsePos] == '々' ||
                   FString[FParsePos] == '〆' || FString[FParsePos] == '〇' ||
                   '\u4E00' <= FString[FParsePos] && FString[FParsePos] <= '\u9FA5' ||
                   '\uF900' <= FString[FParsePos] && FString[FParsePos] <= '\uFA2D') {
                DBKanjiProc();
            }
        }

        protected virtual void DBKanjiProc () {
            while (true) {
                if (++FParsePos >= FString.Length)
                    return;
                if (!(FString[FParsePos] == '〃' || FString[FParsePos] == '々' ||
                    FString[FParsePos] == '〆' || FString[FParsePos] == '〇' ||
                    '\u4E00' <= FString[FParsePos] && FString[FParsePos] <= '\u9FA5' ||
                    '\uF900' <= FString[FParsePos] && FString[FParsePos] <= '\uFA2D'))
                    break;
            }
            // Chains the same way as DBKanaProc; the procs may call each other repeatedly, each
            // consuming at least one character, so "漢カ漢カ" stays one ltKANJI run.
            if ('ぁ' <= FString[FParsePos] && FString[FParsePos] <= 'ゔ' ||
                'ゝ' <= FString[FParsePos] && FString[FParsePos] <= 'ゞ') {
                DBHiraProc();
            } else if ('ｦ' <= FString[FParsePos] && FString[FParsePos] <= 'ﾟ') {
                SBKanaProc();
            } else if ('ァ' <= FString[FParsePos] && FString[FParsePos] <= 'ヾ') {
                DBKanaProc();
            }
        }

        protected virtual void SBKanaProc () {
            while (true) {
                if (++FParsePos >= FString.Length)
                    return;
                if (!('ｦ' <= FString[FParsePos] && FString[FParsePos] <= 'ﾟ'))
                    break;
            }
            // Chains into hiragana, full-width katakana or kanji, like the kana and kanji procs.
            if ('ぁ' <= FString[FParsePos] && FString[FParsePos] <= 'ゔ' ||
                'ゝ' <= FString[FParsePos] && FString[FParsePos] <= 'ゞ') {
                DBHiraProc();
            } else if ('ァ' <= FString[FParsePos] && FString[FParsePos] <= 'ヾ') {
                DBKanaProc();
            } else if (FString[FParsePos] == '〃' || FString[FParsePos] == '々' ||
                    FString[FParsePos] == '〆' || FString[FParsePos] == '〇' ||
                    '\u4E00' <= FString[FParsePos] && FString[FParsePos] <= '\u9FA5' ||
                    '\uF900' <= FString[FParsePos] && FString[FParsePos] <= '\uFA2D') {
                DBKanjiProc();
            }
        }

        protected virtual void UrlStartProc () {
            while (true) {
                FParsePos++;
                // Return is reached only if the line ends before the prefix has been passed.
                if (FParsePos >= FString.Length)
                    return;
                if (FParsePos >= 7 &&
                    FString[FParsePos - 7] == 'h' &&
                    FString[FParsePos - 6] == 't' &&
                    FString[FParsePos - 5] == 't' &&
                    FString[FParsePos - 4] == 'p' &&
                    FString[FParsePos - 3] == ':' &&
                    FString[FParsePos - 2] == '/' &&
                    FString[FParsePos - 1] == '/')
                    break;
            }
            // Continues the same token through the address part that follows the prefix.
            UrlProc();
        }

        protected virtual void FtpStartProc () {
            while (true) {
                FParsePos++;
                if (FParsePos >= FString.Length)
                    return;
                if (FParsePos >= 6 &&
                    FString[FParsePos - 6] == 'f' &&
                    FString[FParsePos - 5] == 't' &&
                    FString[FParsePos - 4] == 'p' &&
                    FString[FParsePos - 3] == ':' &&
                    FString[FParsePos - 2] == '/' &&
                    FString[FParsePos - 1] == '/')
                    break;
            }
            UrlProc();
        }

        protected virtual void HttpsStartProc () {
            while (true) {
                FParsePos++;
                if (FParsePos >= FString.Length)
                    return;
                if (FParsePos >= 8 &&
                    FString[FParsePos - 8] == 'h' &&
                    FString[FParsePos - 7] == 't' &&
                    FString[FParsePos - 6] == 't' &&
                    FString[FParsePos - 5] == 'p' &&
                    FString[FParsePos - 4] == 's' &&
                    FString[FParsePos - 3] == ':' &&
                    FString[FParsePos - 2] == '/' &&
                    FString[FParsePos - 1] == '/')
                    break;
            }
            UrlProc();
        }

        protected virtual void RtspStartProc () {
            while (true) {
                FParsePos++;
                if (FParsePos >= FString.Length)
                    return;
                if (FParsePos >= 7 &&
                    FString[FParsePos - 7] == 'r' &&
                    FString[FParsePos - 6] == 't' &&
                    FString[FParsePos - 5] == 's' &&
                    FString[FParsePos - 4] == 'p' &&
                    FString[FParsePos - 3] == ':' &&
                    FString[FParsePos - 2] == '/' &&
                    FString[FParsePos - 1] == '/')
                    break;
            }
            UrlProc();
        }

        protected virtual void PnmStartProc () {
            while (true) {
                FParsePos++;
                if (FParsePos >= FString.Length)
                    return;
                if (FParsePos >= 6 &&
                    FString[FParsePos - 6] == 'p' &&
                    FString[FParsePos - 5] == 'n' &&
                    FString[FParsePos - 4] == 'm' &&
                    FString[FParsePos - 3] == ':' &&
                    FString[FParsePos - 2] == '/' &&
                    FString[FParsePos - 1] == '/')
                    break;
            }
            UrlProc();
        }

        protected virtual void MmsStartProc () {
            while (true) {
                FParsePos++;
                if (FParsePos >= FString.Length)
                    return;
                if (FParsePos >= 6 &&
                    FString[FParsePos - 6] == 'm' &&
                    FString[FParsePos - 5] == 'm' &&
                    FString[FParsePos - 4] == 's' &&
                    FString[FParsePos - 3] == ':' &&
                    FString[FParsePos - 2] == '/' &&
                    FString[FParsePos - 1] == '/')
                    break;
            }
            UrlProc();
        }

        protected virtual void NewsStartProc () {
            while (true) {
                FParsePos++;
                if (FParsePos >= FString.Length)
                    return;
                if (FParsePos >= 7 &&
                    FString[FParsePos - 7] == 'n' &&
                    FString[FParsePos - 6] == 'e' &&
                    FString[FParsePos - 5] == 'w' &&
                    FString[FParsePos - 4] == 's' &&
                    FString[FParsePos - 3] == ':' &&
                    FString[FParsePos - 2] == '/' &&
                    FString[FParsePos - 1] == '/')
                    break;
            }
            UrlProc();
        }

        protected virtual void NntpStartProc () {
            while (true) {
                FParsePos++;
                if (FParsePos >= FString.Length)
                    return;
                if (FParsePos >= 7 &&
                    FString[FParsePos - 7] == 'n' &&
                    FString[FParsePos - 6] == 'n' &&
                    FString[FParsePos - 5] == 't' &&
                    FString[FParsePos - 4] == 'p' &&
                    FString[FParsePos - 3] == ':' &&
                    FString[FParsePos - 2] == '/' &&
                    FString[FParsePos - 1] == '/')
                    break;
            }
            UrlProc();
        }

        protected virtual void UrlProc () {
            while (true) {
                // The first character is consumed without a test; after a start proc it is the one
                // ParseToken already checked with IsUrlChar.
                FParsePos++;
                if (FParsePos >= FString.Length)
                    break;
                // The run ends at the first character IsUrlChar rejects, or at the end of the
                // line.
                if (!IsUrlChar(FString[FParsePos]))
                    break;
            }
        }

        protected virtual void SpaceProc ()
        {
             while (true) {
                FParsePos++;
                if (FParsePos >= FString.Length)
                    break;
                // Only tab and space continue the run, so "\t  x" gives one ltTAB run of length 3.
                if (FString[FParsePos] != '\t' && FString[FParsePos] != ' ')
                    break;
            }
       }

    }
}
