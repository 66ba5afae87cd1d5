/*
 * Keeps an INI-style file in memory as a list of section names, each paired with its own list of
 * "name=value" lines, and writes it back only when UpdateFile is called. The constructor loads the
 * file through LoadValues and SetStringList, which parse the lines into that structure. Every read
 * and write method then works on the in-memory lists, finding the section with IndexOf and the key
 * with IndexOfName. UpdateFile reverses the parse with GetStringList and saves the result. The
 * typed accessors for integers, booleans, floats and UTF-7 text all reduce to ReadString and
 * WriteString.
 */
using System;
using System.IO;
using System.Text;

// =====================================================================
namespace DelphiClasses
{

// =====================================================================
// TMemInifile は初期化ファイルの操作処理を行います。
// メモリ上で処理後、UpdateFile でファイルに書き出します。
// =====================================================================
    public class TMemIniFile : IDisposable
    {
        /// <summary>
        /// Shared by all instances; the UTF-7 helpers use it to turn strings into UTF-16 bytes and
        /// back.
        /// </summary>
        private static Encoding FEncoding = Encoding.Unicode;
        private string FFileName;
        /// <summary>
        /// Section names in order, each carrying its key list as the attached object; GetStringList
        /// writes sections in this order, and AddSection appends new ones at the end.
        /// </summary>
        private TStringList FSections;

        // ==================================================================
        // エンコード、変換系
        // ==================================================================
        private static String StringToUTF7(String Value)
        {
            // Encodes the text as UTF-7, whose output is plain ASCII, then widens those ASCII
            // bytes back to UTF-16 so the result can be stored like any other value.
            byte[] UTF7s = Encoding.Convert(Encoding.Unicode, Encoding.UTF7, FEncoding.GetBytes(Value));
            UTF7s = Encoding.Convert(Encoding.ASCII, Encoding.Unicode, UTF7s);
            return FEncoding.GetString(UTF7s);
        }

        private static String UTF7ToString(String Value)
        {
            // Reverses StringToUTF7: the stored text is ASCII, so its UTF-8 bytes equal its ASCII
            // bytes, and these are decoded as UTF-7 to restore the original characters.
            byte[] UTF7s = Encoding.Convert(Encoding.Unicode, Encoding.UTF8, FEncoding.GetBytes(Value));
            UTF7s = Encoding.Convert(Encoding.UTF7, Encoding.Unicode, UTF7s);
            return FEncoding.GetString(UTF7s);
        }

        private static int StrToIntDef(String S, int Default)
        {
            try {
                // Tries decimal first, then hexadecimal, then gives up: "42" gives 42, "1F" fails
                // as decimal and gives 31, and "" or "x" gives Default.
                int i = Convert.ToInt32(S);
                return i;
            } catch {
                try {
                    int i = Convert.ToInt32(S, 16);
                    return i;
                } catch {
                    return Default;
                }
            }
        }

        private static String Trim(String S)
        {
            int I = S.Length, L = I, Start = 1;

            while (Start <= I && S[Start - 1] <= ' ')
                Start++;
            // An empty or all-blank string returns "" here, which also guarantees that the
            // backward scan below stops on a non-blank character.
            if (Start > I)
                return "";
            while (S[I - 1] <= ' ')
                I--;
            // Example: "  ab " gives Start 3 and I 4, so Substring(2, 2) returns "ab"; when
            // nothing is trimmed the same instance is returned.
            if (Start != 1 || I != L)
                return S.Substring(Start - 1, I - Start + 1);

            return S;
        }

        // ==================================================================
        // 構築/消滅化
        // ==================================================================
        public TMemIniFile(String FileName)
        {
            FFileName = FileName;
            FSections = new TStringList();
            // Loading happens at construction, so a missing file yields an empty object rather
            // than an exception.
            LoadValues();
        }

        public void Dispose()
        {
            if (FSections != null) // It's Assigned
                Clear();
            FSections = null;
        }

        private TStringList AddSection(String Section)
        {
            TStringList Result = new TStringList();
            try {
                // New key lists inherit the current case setting, so lookups inside a section
                // follow the same rule as section lookups.
                Result.CaseSensitive = CaseSensitive;
                FSections.AddObject(Section, Result);
            } catch {
                Result = null;
                throw;
            }
            return Result;
        }

        private void LoadValues()
        {
            // An empty name or a missing file just empties the section list.
            if (FileName != "" && File.Exists(FileName)) {
                TStringList List = new TStringList();
                List.LoadFromFile(FileName);
                SetStringList(List);
            } else
                Clear();
        }

        private String ReadString(String Section, String Ident, String Default)
        {
            int Index = FSections.IndexOf(Section);
            if (Index >= 0) {
                TStringList Sections = (TStringList)FSections.get_Objects(Index);
                Index = Sections.IndexOfName(Ident);
                // Substring skips the identifier plus the "=" after it; this depends on keys being
                // stored with no spaces around "=", as SetStringList and WriteString store them.
                if (Index >= 0)
                    return Sections[Index].Substring(Ident.Length + 1);
            }

            return Default;
        }

        private void WriteString(String Section, String Ident, String Value)
        {
            int Index = FSections.IndexOf(Section);
            TStringList Data;
            // Writing to a missing section creates it, so a write never fails for lack of a
            // section.
            if (Index >= 0)
                Data = (TStringList)FSections.get_Objects(Index);
            else
                Data = AddSection(Section);
            String Text = Ident + "=" + Value;
            Index = Data.IndexOfName(Ident);
            // An existing key is replaced in place and keeps its position; a new key is appended
            // to the end of the section.
            if (Index >= 0)
                Data[Index] = Text;
            else
                Data.Add(Text);
        }

        public bool SectionExists(String Section)
        {
            TStringList Strings = new TStringList();
            ReadSection(Section, Strings);
            // Only the line count is checked, so a section that exists but holds no lines reports
            // false.
            return Strings.Count > 0;
        }

        public String ReadStringUTF7(String Section, String Ident, String Default)
        {
            // The default is encoded first, so decoding it again returns the caller's text
            // unchanged when the key is missing.
            return UTF7ToString(ReadString(Section, Ident, StringToUTF7(Default)));
        }

        public void WriteStringUTF7(string Section, String Ident, String Value)
        {
            WriteString(Section, Ident, StringToUTF7(Value));
        }

        public int ReadInteger(String Section, String Ident, int Default)
        {
            // Passing "" as the fallback makes a missing key fail both parses in StrToIntDef,
            // which then returns Default.
            return StrToIntDef(ReadString(Section, Ident, ""), Default);
        }

        public void WriteInteger(String Section, String Ident, int Value)
        {
            WriteString(Section, Ident, Convert.ToString(Value));
        }

        public bool ReadBool(String Section, String Ident, bool Default)
        {
            // Any non-zero number reads as true, so "2" or "FF" give true; a value that is not a
            // number falls back to Default.
            return ReadInteger(Section, Ident, Default ? 1 : 0) != 0;
        }

        public void WriteBool(String Section, String Ident, bool Value)
        {
            WriteString(Section, Ident, Value ? "1" : "0");
        }

        public double ReadFloat(String Section, String Name, double Default)
        {
            try {
                // Parses with the current culture, the same culture WriteFloat formats with; a
                // missing key passes "" and lands in the catch.
                double tmp = double.Parse(ReadString(Section, Name, ""));
                return tmp;
            } catch {
                return Default;
            }
        }

        public void WriteFloat(String Section, String Name, double Value)
        {
            WriteString(Section, Name, Value.ToString());
        }

        public void ReadSection(String Section, TStringList Strings)
        {
            // EndUpdate sits in finally so the update bracket is closed even if a step throws.
            Strings.BeginUpdate();
            try {
                Strings.Clear();
                int Index = FSections.IndexOf(Section);
                if (Index >= 0) {
                    TStringList Data = (TStringList)FSections.get_Objects(Index);
                    // Only key names are copied, taken from each line by Names; a missing section
                    // leaves Strings empty.
                    int I, Count = Data.Count;
                    for (I = 0; I < Count; I++)
                        Strings.Add(Data.Names(I));
                }
            } finally {
                Strings.EndUpdate();
            }
        }

        public void ReadSections(TStringList Strings)
        {
            Strings.Assign(FSections);
        }

        public void ReadSections(String Section, TStringList Strings)
        {
            int I;

            ReadSections(Strings);
            // Walks backwards so Delete does not shift entries not yet checked; keeps names that
            // begin with Section as judged by CompareText, so with "Win", "Window" stays while
            // "Wi" and "Tab" go.
            for (I = Strings.Count - 1; I >= 0; I--)
                if (Strings[I].Length < Section.Length ||
                    TStringList.CompareText(Section,
                                Strings[I].Substring(0, Section.Length)) != 0)
                    Strings.Delete(I);
        }

        public void ReadSectionValues(String Section, TStringList Strings)
        {
            Strings.BeginUpdate();
            try {
                Strings.Clear();
                int Index = FSections.IndexOf(Section);
                // Unlike ReadSection, this copies whole "name=value" lines.
                if (Index >= 0)
                    Strings.Assign((TStringList)FSections.get_Objects(Index));
            } finally {
                Strings.EndUpdate();
            }
        }

        public void EraseSection(String Section)
        {
            int Index = FSections.IndexOf(Section);
            if (Index >= 0) {
                FSections.set_Objects(Index, null);
                FSections.Delete(Index);
            }
        }

        public void DeleteKey(String Section, String Ident)
        {
            int Index = FSections.IndexOf(Section);
            if (Index >= 0) {
                TStringList Strings = (TStringList)FSections.get_Objects(Index);
                Index = Strings.IndexOfName(Ident);
                if (Index >= 0)
                    Strings.Delete(Index);
            }
        }

        public bool UpdateFile()
        {
            // Every save first stores this marker key, so the written file contains a UNICODE
            // section with key "+" and a notice asking that the line not be deleted.
            WriteString("UNICODE", "+", "--- この行は削除シナイでください ---");
            TStringList List = new TStringList();
            GetStringList(List);
            // Returns what SaveToFile reports for the file named at construction.
            return List.SaveToFile(FFileName);
        }

        public bool ValueExists(String Section, String Ident)
        {
            TStringList Strings = new TStringList();
            ReadSection(Section, Strings);

            // The match uses the new list's own comparison setting, not this object's
            // CaseSensitive.
            return Strings.IndexOf(Ident) > -1;
        }

        public void SetStringList(TStringList List)
        {
            // Replaces all current content rather than merging with it.
            Clear();
            int I;
            TStringList Strings = null;
            for (I = 0; I < List.Count; I++) {
                // Section 作成
                String S = Trim(List[I]);
                // After trimming, blank lines and lines starting with ";" are skipped as comments.
                if (S != "" && S[0] != ';') {
                    // A bracketed line opens a section whose inner text is trimmed again, so "[
                    // Main ]" names it "Main"; key lines before the first header are dropped
                    // because Strings is still null.
                    if (S[0] == '[' && S[S.Length - 1] == ']') {
                        S = S.Substring(1, S.Length - 2);
                        Strings = AddSection(Trim(S));
                    } else if (Strings != null) {
                        // Key作成
                        int Index = S.IndexOf('=') + 1;
                        // Spaces around the first "=" are trimmed, so "  key = a=b " is stored as
                        // "key=a=b"; a line without "=" is kept as it is.
                        if (Index > 0)
                            Strings.Add(Trim(S.Substring(0, Index - 1)) + "="
                                + Trim(S.Substring(Index)));
                        else
                            Strings.Add(S);
                    }
                }
            }
        }

        public void Clear()
        {
            int I, I1 = FSections.Count;

            // Detaches each section's key list before the names are cleared.
            for (I = 0; I < I1; I++)
                FSections.set_Objects(I, null);
            FSections.Clear();
        }

        public void GetStringList(TStringList List)
        {
            List.BeginUpdate();
            try {
                int I, I1 = FSections.Count;
                for (I = 0; I < I1; I++) {
                    // Each section is written as its bracketed name, its lines, then an empty
                    // line; List is appended to, not cleared first.
                    List.Add("[" + FSections[I] + "]");
                    TStringList Strings = (TStringList)FSections.get_Objects(I);
                    int J, J1 = Strings.Count;
                    for (J = 0; J < J1; J++)
                        List.Add(Strings[J]);
                    List.Add("");
                }
            } finally {
                List.EndUpdate();
            }
        }

        public String FileName
        {
            get { return FFileName; }
        }

        public bool CaseSensitive
        {
            get { return FSections.CaseSensitive; }
            set {
                // Only a real change is pushed down, and it goes to every existing section's key
                // list so all lookups share one rule; lists created later pick it up in
                // AddSection.
                if (value != FSections.CaseSensitive) {
                    FSections.CaseSensitive = value;
                    int I, I1 = FSections.Count;
                    for (I = 0; I < I1; I++)
                        ((TStringList)FSections.get_Objects(I)).CaseSensitive = value;
                }
            }
        }
    }
}
