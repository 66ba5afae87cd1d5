/*
 * Holds an editor's whole text in one StringBuilder and describes it as a list of display lines.
 * Each line is a TLineData with a start offset, a length, a line-end kind and a NeedWrap flag. Two
 * caret records, FStart and FEnd, each hold a flat offset and a line/column pair. Text edits go
 * through DeleteString and InsertString (ClearString for a full reset), which change the buffer,
 * patch the line table and flag touched lines NeedWrap. WrapFast then re-splits only those lines
 * at the wrap width, while WrapAll rebuilds the whole table. Edits such as Text, SelText,
 * InputDelKey and InputBackKey run inside BeginUpdate/EndUpdate, push a TUndoData record for Undo
 * and Redo, and raise OnChanging, OnChanged, OnModified and OnNeedParse.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

namespace NotePad.Classes.Strings
{
    /// <summary>
    /// Keeps FStrings contiguous: each line's Start equals the previous line's Start plus
    /// GetLineLength of that line. Soft wraps exist only as leWrap entries and add no characters to
    /// the buffer. ClearString leaves one empty entry, and many members index FStrings[0] or
    /// FStrings[Count - 1] without checking, assuming at least one line is present.
    /// </summary>
    internal class TNotePadString
    {
        /// <summary>
        /// Bounds for the WrapByte setter, which clamps any value into 20..4000.
        /// </summary>
        public static readonly int MAX_WRAPBYTE = 4000;
        public static readonly int MIN_WRAPBYTE = 20;
        /// <summary>
        /// Initial capacity of the line list; WrapAll also uses it for the list it builds.
        /// </summary>
        public static readonly int ListCapacity = 4096;
        /// <summary>
        /// Opening brackets in several widths. When the wrapper's cut point lands on one of these,
        /// it steps back over the run so the brackets start the next line together with the text
        /// they open.
        /// </summary>
        public static readonly string LeadChars = "（［｛「『([{｢";
        /// <summary>
        /// Closing brackets, punctuation and marks that the wrapper keeps off the start of a line.
        /// When the overflowing character is one of these, the cut moves back so the run travels to
        /// the next line with the character or word before it.
        /// </summary>
        public static readonly string FollowChars = "、。，．・？！゛゜ヽヾゝゞ々ー）］｝」』!),.:;?]}｡｣､･ｰﾞﾟ";
        /// <summary>
        /// Commas and stops in several widths. An overflowing character from this set stays on its
        /// line past the wrap width. Because this set is tested before FollowChars, its members
        /// skip the FollowChars pull-back.
        /// </summary>
        public static readonly string PuncChars = "、。，．,.｡､";
        public static char[] LineTokens = new char[MAX_WRAPBYTE + 50];
        /// <summary>
        /// Backing delegates for the four events; each is null while no handler is attached, which
        /// every raise site checks.
        /// </summary>
        private EventHandler FOnChanged;
        private EventHandler FOnChanging;
        private EventHandler FOnModified;
        private EventHandler FOnNeedParse;
        /// <summary>
        /// Selection ends. Each keeps Position (offset into FStringBuilder) in step with Y (index
        /// into FStrings) and X (character offset inside that line). Edits collapse FEnd onto
        /// FStart, so FStart ends up as the caret.
        /// </summary>
        private TCaretPosition FStart;
        private TCaretPosition FEnd;

        /// <summary>
        /// Copies the four TLineData fields from S into D. WrapFast uses it to read a continuation
        /// line into its scratch TLineData and to overwrite a reused entry, so the scratch object
        /// itself is not placed into FStrings.
        /// </summary>
        private static void CopyLineData(TLineData S, TLineData D)
        {
            D.NeedWrap = S.NeedWrap;
            D.LineEnd = S.LineEnd;
            D.Start = S.Start;
            D.Length = S.Length;
        }

        /// <summary>
        /// Returns a new TLineData with S's field values. WrapFast inserts this copy rather than
        /// its scratch object, which it keeps reusing for later splits.
        /// </summary>
        private static TLineData NewLineDataFrom(TLineData S)
        {
            TLineData retValue = new TLineData();
            retValue.NeedWrap = S.NeedWrap;
            retValue.LineEnd = S.LineEnd;
            retValue.Start = S.Start;
            retValue.Length = S.Length;

            return retValue;
        }

        /// <summary>
        /// Raised by Changed only when EndUpdate has brought the update depth back to zero.
        /// </summary>
        public event EventHandler OnChanged
        {
            // Synchronized on an instance accessor locks the instance while the delegate list is
            // combined or reduced.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.FOnChanged = (EventHandler)System.Delegate.Combine(this.FOnChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.FOnChanged = (EventHandler)System.Delegate.Remove(this.FOnChanged, value);
            }
        }
        /// <summary>
        /// Raised by BeginUpdate when the outermost update starts, before the change range is reset
        /// to the selection lines.
        /// </summary>
        public event EventHandler OnChanging
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.FOnChanging = (EventHandler)System.Delegate.Combine(this.FOnChanging, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.FOnChanging = (EventHandler)System.Delegate.Remove(this.FOnChanging, value);
            }
        }
        /// <summary>
        /// Raised by the first edit after FModified was false; ClearModified makes it fire again on
        /// the next edit.
        /// </summary>
        public event EventHandler OnModified
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.FOnModified = (EventHandler)System.Delegate.Combine(this.FOnModified, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.FOnModified = (EventHandler)System.Delegate.Remove(this.FOnModified, value);
            }
        }
        /// <summary>
        /// Raised at the end of every WrapFast and WrapAll run, after line Starts and caret
        /// coordinates are settled.
        /// </summary>
        public event EventHandler OnNeedParse
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.FOnNeedParse = (EventHandler)System.Delegate.Combine(this.FOnNeedParse, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.FOnNeedParse = (EventHandler)System.Delegate.Remove(this.FOnNeedParse, value);
            }
        }


        /// <summary>
        /// The whole text, including its CR and LF characters.
        /// </summary>
        private StringBuilder FStringBuilder = new StringBuilder();
        /// <summary>
        /// Inclusive range of display line indexes touched since the outermost BeginUpdate.
        /// Changing seeds it from the selection, and each edit or wrap widens it. Listeners read it
        /// through ChangeStart and ChangeEnd.
        /// </summary>
        private int FChangedStart = 0;
        private int FChangedEnd = 0;
        /// <summary>
        /// Line count captured by Changing at the start of an update, so listeners can compare it
        /// with Count afterwards.
        /// </summary>
        private int FCountBeforeChanged = 0;
        /// <summary>
        /// Display lines as TLineData entries in text order; their Starts are absolute offsets into
        /// FStringBuilder.
        /// </summary>
        private ArrayList FStrings = new ArrayList(TNotePadString.ListCapacity);
        /// <summary>
        /// History of TUndoData records. Each record names a Position, the text removed there
        /// (Deleted) and the text put in (Added), plus the selection before and the caret after.
        /// </summary>
        private NotePad.Classes.Undo.TNotePadUndo FNotePadUndo = new NotePad.Classes.Undo.TNotePadUndo();
        /// <summary>
        /// Starts at the maximum, so a new instance wraps only lines wider than 4000 columns.
        /// </summary>
        private int FWrapByte = TNotePadString.MAX_WRAPBYTE;
        /// <summary>
        /// Tab stop width in columns; the TabCount setter allows only 2, 4, 6 or 8.
        /// </summary>
        private int FTabCount = 8;
        /// <summary>
        /// When true, a selection is a rectangle measured in display columns rather than a run of
        /// text between two offsets.
        /// </summary>
        private bool FBoxMode = false;
        private bool FModified = false;
        /// <summary>
        /// Nesting depth of BeginUpdate. OnChanging fires when the depth goes from 0 to 1, and
        /// OnChanged fires only when EndUpdate brings it back to 0.
        /// </summary>
        private int FUpdateCount = 0;

        /// <summary>
        /// ClearAll creates the single empty line that members indexing FStrings without a check
        /// depend on, and it leaves the document unmodified with empty undo history.
        /// </summary>
        public TNotePadString()
        {
            this.ClearAll();
        }

        private int CharWidth(char C)
        {
            if (C == '\t')
            {
                return this.FTabCount;
            }
            else if (C >= ' ' && (C <= 127 || C >= 65377 && C <= 65439))
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }

        public int Count
        {
            get
            {
                return this.FStrings.Count;
            }
        }

        public bool BoxMode
        {
            get
            {
                return this.FBoxMode;
            }
            set
            {
                this.FBoxMode = value;
            }
        }

        /// <summary>
        /// Returns true for uppercase letters, lowercase letters and decimal digits. The wrapper
        /// treats runs of these as words and moves the cut back to the start of the run. Other
        /// letters, such as ideographs (category OtherLetter), return false, so text made of them
        /// can be cut between any two characters.
        /// </summary>
        private bool IsBreakChar(char C)
        {
            UnicodeCategory category = char.GetUnicodeCategory(C);
            return category == UnicodeCategory.UppercaseLetter
                || category == UnicodeCategory.LowercaseLetter
                || category == UnicodeCategory.DecimalDigitNumber;
        }

        /// <summary>
        /// Exposes the buffer itself. Assigning it does not rebuild FStrings, so the caller must
        /// make sure the line Starts and lengths already fit the new buffer.
        /// </summary>
        public StringBuilder InternalSB
        {
            get
            {
                return this.FStringBuilder;
            }
            set
            {
                this.FStringBuilder = value;
            }
        }
        public int CountBeforeChanged
        {
            get
            {
                return this.FCountBeforeChanged;
            }
        }
        public int ChangeStart
        {
            get
            {
                return this.FChangedStart;
            }
        }
        public int ChangeEnd
        {
            get
            {
                return this.FChangedEnd;
            }
        }
        public int TextLength
        {
            get
            {
                return this.FStringBuilder.Length;
            }
        }
        /// <summary>
        /// Counts the characters between the two offsets, line-end characters included. For a box
        /// selection this is not the length of the selected text.
        /// </summary>
        public int SelLength
        {
            get
            {
                return Math.Abs(this.FStart.Position - this.FEnd.Position);
            }
        }
        public Point SelStartPos
        {
            get
            {
                return new Point(FStart.X, FStart.Y);
            }
            // Clamps Y to the last line and X to that line's length, then derives Position from
            // the line Start. For example, (99, 0) on a 3-character first line gives X 3 and
            // Position 3. Line-end characters cannot be selected this way.
            set
            {
                int tempY = Math.Min(value.Y, this.Count - 1);
                TLineData tempLine = (TLineData)(this.FStrings[tempY]);
                int tempX = Math.Min(tempLine.Length, value.X);

                this.FStart.X = tempX;
                this.FStart.Y = tempY;
                this.FStart.Position = tempLine.Start + tempX;
            }
        }
        public Point SelEndPos
        {
            get
            {
                return new Point(FEnd.X, FEnd.Y);
            }
            // Uses the same clamping as SelStartPos, applied to FEnd.
            set
            {
                int tempY = Math.Min(value.Y, this.Count - 1);
                TLineData tempLine = (TLineData)(this.FStrings[tempY]);
                int tempX = Math.Min(tempLine.Length, value.X);

                this.FEnd.X = tempX;
                this.FEnd.Y = tempY;
                this.FEnd.Position = tempLine.Start + tempX;
            }
        }
        public int WrapByte
        {
            get
            {
                return this.FWrapByte;
            }
            // Clamps to 20..4000, so 10 becomes 20 and 5000 becomes 4000. It then marks every line
            // as changed and rebuilds the table with WrapAll. The update bracket makes OnChanged
            // fire once.
            set
            {
                value = Math.Max(TNotePadString.MIN_WRAPBYTE, Math.Min(TNotePadString.MAX_WRAPBYTE, value));
                this.BeginUpdate();
                this.FChangedStart = 0;
                this.FChangedEnd = this.Count - 1;
                this.FWrapByte = value;
                this.WrapAll();
                this.EndUpdate();
            }
        }
        public int TabCount
        {
            get
            {
                return this.FTabCount;
            }
            // Any value other than 2, 4 or 6 becomes 8. A new width changes every line's column
            // count, so all lines are flagged NeedWrap and WrapFast re-splits them, with the
            // change range set to the whole table.
            set
            {
                switch (value)
                {
                    case 2:
                        break;
                    case 4:
                        break;
                    case 6:
                        break;
                    default:
                        value = 8;
                        break;
                }

                // Returns before BeginUpdate, so setting the current width raises no events.
                if (value == this.FTabCount)
                {
                    return;
                }

                this.BeginUpdate();
                this.FChangedStart = 0;
                this.FChangedEnd = this.Count - 1;
                this.FTabCount = value;

                for (int Counter = 0; Counter <= this.FChangedEnd; Counter++)
                {
                    ((TLineData)(this.FStrings[Counter])).NeedWrap = true;
                }

                this.WrapFast();
                this.EndUpdate();
            }
        }
        public int SelStart
        {
            get
            {
                return FStart.Position;
            }
            // Moves FStart to a new offset. It finds the new line and column by walking from
            // FStart's old place rather than from the top of the text.
            set
            {
                int tempPos;
                // Offsets past the end clamp to TextLength. An offset that points at the LF of a
                // CRLF pair moves one forward, so the caret never sits between CR and LF.
                if (value < this.FStringBuilder.Length)
                {
                    tempPos = value;
                    if (this.FStringBuilder[tempPos] == '\n' && tempPos > 0 && this.FStringBuilder[tempPos - 1] == '\r')
                    {
                        tempPos++;
                    }
                }
                else
                {
                    tempPos = this.FStringBuilder.Length;
                }

                if (tempPos == this.FStart.Position)
                {
                    return;
                }

                // When the new offset equals FEnd's, FStart takes FEnd's coordinates and the walk
                // is skipped.
                if (tempPos == this.FEnd.Position)
                {
                    this.FStart = this.FEnd;
                    return;
                }

                int tempX = this.FStart.X + (tempPos - this.FStart.Position);
                int tempY = this.FStart.Y;
                TLineData tempLine = (TLineData)(this.FStrings[tempY]);

                // Forward walk: each line passed gives up its characters and its line-end
                // characters. leWrap and leNone lines give up none beyond their length.
                while (tempLine.Length < tempX)
                {
                    tempY++;
                    tempX -= tempLine.Length;

                    switch (tempLine.LineEnd)
                    {
                        case TLineEnd.leCR:
                        case TLineEnd.leLF:
                            tempX--;
                            break;
                        case TLineEnd.leCRLF:
                            tempX -= 2;
                            break;
                    }

                    tempLine = (TLineData)(this.FStrings[tempY]);
                }

                // Backward walk for a smaller offset: stepping up a line adds back that line's
                // length and line-end characters.
                while (tempX < 0)
                {
                    tempY--;
                    tempLine = (TLineData)(this.FStrings[tempY]);
                    tempX += tempLine.Length;

                    switch (tempLine.LineEnd)
                    {
                        case TLineEnd.leCR:
                        case TLineEnd.leLF:
                            tempX++;
                            break;
                        case TLineEnd.leCRLF:
                            tempX += 2;
                            break;
                    }
                }

                this.FStart.Position = tempPos;
                this.FStart.X = tempX;
                this.FStart.Y = tempY;
            }
        }
        public int SelEnd
        {
            get
            {
                return FEnd.Position;
            }
            // Works like SelStart but for FEnd: clamp, skip the LF of a CRLF pair, reuse FStart's
            // coordinates when the offsets match, then walk lines from FEnd's old place.
            set
            {
                int tempPos;
                if (value < this.FStringBuilder.Length)
                {
                    tempPos = value;
                    if (this.FStringBuilder[tempPos] == '\n' && tempPos > 0 && this.FStringBuilder[tempPos - 1] == '\r')
                    {
                        tempPos++;
                    }
                }
                else
                {
                    tempPos = this.FStringBuilder.Length;
                }

                if (tempPos == this.FEnd.Position)
                {
                    return;
                }

                if (tempPos == this.FStart.Position)
                {
                    this.FEnd = this.FStart;
                    return;
                }

                int tempX = this.FEnd.X + (tempPos - this.FEnd.Position);
                int tempY = this.FEnd.Y;
                TLineData tempLine = (TLineData)(this.FStrings[tempY]);

                while (tempLine.Length < tempX)
                {
                    tempY++;
                    tempX -= tempLine.Length;

                    switch (tempLine.LineEnd)
                    {
                        case TLineEnd.leCR:
                        case TLineEnd.leLF:
                            tempX--;
                            break;
                        case TLineEnd.leCRLF:
                            tempX -= 2;
                            break;
                    }

                    tempLine = (TLineData)(this.FStrings[tempY]);
                }

                while (tempX < 0)
                {
                    tempY--;
                    tempLine = (TLineData)(this.FStrings[tempY]);
                    tempX += tempLine.Length;

                    switch (tempLine.LineEnd)
                    {
                        case TLineEnd.leCR:
                        case TLineEnd.leLF:
                            tempX++;
                            break;
                        case TLineEnd.leCRLF:
                            tempX += 2;
                            break;
                    }
                }

                this.FEnd.Position = tempPos;
                this.FEnd.X = tempX;
                this.FEnd.Y = tempY;
            }
        }
        public string Text
        {
            get
            {
                return this.FStringBuilder.ToString();
            }
            // Replaces all text as one undoable step. The record holds the old text as Deleted and
            // the new text as Added at Position 0. ClearString empties the buffer and the lines
            // first, so InsertString builds the line table from the new text alone. WrapAll then
            // wraps every line.
            set
            {
                this.BeginUpdate();
                NotePad.Classes.Undo.TUndoData tempData = new NotePad.Classes.Undo.TUndoData();
                tempData.Position = 0;
                tempData.SelStartBefore = this.FStart.Position;
                tempData.SelEndBefore = this.FEnd.Position;
                tempData.CaretAfter = 0;
                tempData.Deleted = this.Text;
                tempData.Added = value;

                this.ClearString();
                this.InsertString(value, false);
                this.FNotePadUndo.Add(tempData);

                // InsertString left FStart at the end of the new text. Setting SelStart to 0 and
                // collapsing FEnd onto it leaves the caret at the top with no selection.
                this.SelStart = 0;
                this.FEnd = this.FStart;

                this.WrapAll();

                this.EndUpdate();
            }
        }
        /// <summary>
        /// In box mode, each line from the top to the bottom selected line adds the slice
        /// GetSelectedArea gives, followed by CRLF; the last line is included. Otherwise the result
        /// is the run between the two offsets, whichever end is lower.
        /// </summary>
        public string SelText
        {
            get
            {
                if (this.FStart.Position == this.FEnd.Position)
                {
                    return "";
                }

                TCaretPosition tempStart;
                TCaretPosition tempEnd;
                if (this.FStart.Position < this.FEnd.Position)
                {
                    tempStart = this.FStart;
                    tempEnd = this.FEnd;
                }
                else
                {
                    tempStart = this.FEnd;
                    tempEnd = this.FStart;
                }

                if (this.FBoxMode)
                {
                    StringBuilder tempStringBuilder = new StringBuilder();

                    for (int sIndex = tempStart.Y; sIndex <= tempEnd.Y; sIndex++)
                    {
                        TLineData tempLine = (TLineData)(this.FStrings[sIndex]);
                        Point area = this.GetSelectedArea(sIndex);
                        string oneLine = this.FStringBuilder.ToString(tempLine.Start, tempLine.Length).Substring(area.X, area.Y - area.X);

                        tempStringBuilder.Append(oneLine);
                        tempStringBuilder.Append("\r\n");
                    }

                    return tempStringBuilder.ToString();
                }
                else
                {
                    return this.FStringBuilder.ToString(tempStart.Position, tempEnd.Position - tempStart.Position);
                }
            }
            // Replaces the selection, records one undo step, then rewraps the touched lines.
            set
            {
                this.BeginUpdate();
                NotePad.Classes.Undo.TUndoData tempData = new NotePad.Classes.Undo.TUndoData();

                // A box edit changes several lines. The undo record therefore saves everything
                // from the start of the top selected line to the end of the text, both before and
                // after the edit. Undo can then restore the tail with a single delete and insert.
                if (this.FBoxMode)
                {
                    TCaretPosition tempStart;
                    // Picks the upper caret, or the left one when both are on the same line.
                    if (this.FStart.Y < this.FEnd.Y)
                    {
                        tempStart = this.FStart;
                    }
                    else if (this.FEnd.Y < this.FStart.Y)
                    {
                        tempStart = this.FEnd;
                    }
                    else if (this.FStart.X < this.FEnd.X)
                    {
                        tempStart = this.FStart;
                    }
                    else if (this.FEnd.X < this.FStart.X)
                    {
                        tempStart = this.FEnd;
                    }
                    else
                    {
                        tempStart = this.FStart;
                    }

                    int tempInsertPos = ((TLineData)(this.FStrings[tempStart.Y])).Start;
                    tempData.Position = tempInsertPos;
                    tempData.Deleted = this.FStringBuilder.ToString(tempInsertPos, this.FStringBuilder.Length - tempInsertPos);
                    tempData.SelStartBefore = this.FStart.Position;
                    tempData.SelEndBefore = this.FEnd.Position;

                    // The rectangle is deleted line by line. The value is then inserted as
                    // ordinary text at the caret the deletion left.
                    this.DeleteString(true);
                    this.InsertString(value, false);

                    tempData.Added = this.FStringBuilder.ToString(tempInsertPos, this.FStringBuilder.Length - tempInsertPos);
                    tempData.CaretAfter = this.FStart.Position;
                }
                else
                {
                    // Plain mode: Position is the lower offset, and CaretAfter is that offset plus
                    // the inserted length. For example, replacing offsets 4..9 with two characters
                    // gives Position 4 and CaretAfter 6. Deleted is read before DeleteString
                    // removes the text.
                    tempData.Position = Math.Min(this.FStart.Position, this.FEnd.Position);
                    tempData.CaretAfter = tempData.Position + value.Length;
                    tempData.Deleted = this.SelText;
                    tempData.Added = value;
                    tempData.SelStartBefore = this.FStart.Position;
                    tempData.SelEndBefore = this.FEnd.Position;

                    this.DeleteString(false);
                    this.InsertString(value, false);
                }

                this.FNotePadUndo.Add(tempData);
                this.WrapFast();
                this.EndUpdate();
            }
        }

        /// <summary>
        /// IndexerName makes the indexer's compiled property name Items instead of the default
        /// Item.
        /// </summary>
        [IndexerName("Items")]
        public TLineData this[int index]
        {
            get
            {
                return (TLineData)(this.FStrings[index]);
            }
            // Stores the entry as given; nothing here rechecks Starts or rewraps.
            set
            {
                this.FStrings[index] = value;
            }
        }

        /// <summary>
        /// Returns a display line's length plus its line-end characters: 1 more for CR or LF, 2
        /// more for CRLF, none for leWrap or leNone. A line's Start plus this value is the next
        /// line's Start.
        /// </summary>
        public int GetLineLength(int Value)
        {
            TLineData tempLine = (TLineData)(this.FStrings[Value]);
            switch(tempLine.LineEnd)
            {
                case TLineEnd.leCR:
                case TLineEnd.leLF:
                    return tempLine.Length + 1;
                case TLineEnd.leCRLF:
                    return tempLine.Length + 2;
                default:
                    return tempLine.Length;
            }
        }

        public bool CanUndo()
        {
            return this.FNotePadUndo.CanUndo;
        }

        public bool CanRedo()
        {
            return this.FNotePadUndo.CanRedo;
        }

        /// <summary>
        /// Only the outermost call raises OnChanging and resets the change range to the selection
        /// lines; nested calls just increase the depth.
        /// </summary>
        public void BeginUpdate()
        {
            this.FUpdateCount++;
            if (this.FUpdateCount == 1)
            {
                this.Changing();
            }
        }

        /// <summary>
        /// Changed checks the depth, so OnChanged fires only at the outermost EndUpdate. Each call
        /// must be paired with a BeginUpdate.
        /// </summary>
        public void EndUpdate()
        {
            this.FUpdateCount--;
            this.Changed();
        }

        /// <summary>
        /// Re-splits only the lines flagged NeedWrap inside FChangedStart..FChangedEnd. Each
        /// flagged line is joined with its leWrap continuations, measured again, and cut at the
        /// first point past FWrapByte. The remainder becomes a flagged entry that the same loop
        /// visits next. Afterwards the method recomputes Starts through the region, maps both caret
        /// offsets back to line and column, widens the change range and raises OnNeedParse.
        /// </summary>
        private void WrapFast()
        {
            int tempWidth;
            int tempEnd;
            // Set once any line has been rewrapped; only then are caret coordinates recomputed.
            bool needWrapTask = false;
            // First line to rewrap; stays -1 until a flagged line is found.
            int maxLine = -1;
            // Last flagged line. The main loop stops one line past it, and it moves down when
            // splits insert new entries.
            int tempLineEndIndex = 1;

            tempEnd = Math.Min(this.Count - 1, this.FChangedEnd);
            for (int Counter = Math.Max(1, this.FChangedStart); Counter <= tempEnd; Counter++)
            {
                if (((TLineData)(this.FStrings[Counter])).NeedWrap)
                {
                    if (maxLine == -1)
                    {
                        maxLine = Counter;
                    }

                    tempLineEndIndex = Counter;
                    int tempIndex = Counter - 1;
                    TLineData tempLine = (TLineData)(this.FStrings[tempIndex]);

                    // If the line above is a soft-wrapped piece, the edit may have freed room for
                    // text to move back up onto it. That line is flagged too, and the ranges start
                    // there.
                    if (tempLine.LineEnd == TLineEnd.leWrap && !tempLine.NeedWrap)
                    {
                        tempLine.NeedWrap = true;
                        if (this.FChangedStart >= tempIndex)
                        {
                            this.FChangedStart = tempIndex;
                        }

                        if (maxLine >= tempIndex)
                        {
                            maxLine = tempIndex;
                        }
                    }
                }
            }

            if (maxLine < 2)
            {
                maxLine = this.FChangedStart;
            }

            int tempIndex2 = maxLine;
            TLineData tempLine2;
            TLineData tempLine3 = new TLineData();

            while (true)
            {
                tempLine2 = (TLineData)(this.FStrings[tempIndex2]);
                if (tempIndex2 > 0)
                {
                    // Starts are rebuilt from the line above, because splits and merges earlier in
                    // the loop move where this line begins.
                    tempLine2.Start = ((TLineData)(this.FStrings[tempIndex2 - 1])).Start + this.GetLineLength(tempIndex2 - 1);
                }
                if (tempLine2.NeedWrap)
                {
                    tempLine2.NeedWrap = false;
                    int tempLineCount = 0;

                    // Joins the following leWrap pieces into this line by adding their lengths and
                    // taking the last piece's line end. The pieces stay in FStrings for now.
                    // tempLineCount counts them so they can be reused or removed after the cut.
                    while (tempLine2.LineEnd == TLineEnd.leWrap)
                    {
                        TNotePadString.CopyLineData((TLineData)(this.FStrings[tempIndex2 + 1 + tempLineCount]), tempLine3);
                        tempLine2.Length += tempLine3.Length;
                        tempLine2.LineEnd = tempLine3.LineEnd;
                        tempLineCount++;
                    }

                    int oldTempLineCount = tempLineCount;
                    int Counter = 0;
                    tempWidth = 0;
                    // Walks the joined line, adding column widths until the total passes
                    // FWrapByte.
                    while (Counter < tempLine2.Length)
                    {
                        char tempChar = this.FStringBuilder[Counter + tempLine2.Start];
                        int tempTabWidth;
                        // A tab advances to the next multiple of FTabCount; with 8, a tab at
                        // column 5 adds 3. Characters from space to 127, and code points 65377 to
                        // 65439, take one column. Every other character, including control
                        // characters below space, takes two.
                        if (tempChar == '\t')
                        {
                            tempTabWidth = this.FTabCount - tempWidth % this.FTabCount;
                        }
                        else if (tempChar >= ' ' && (tempChar <= 127 || tempChar >= 65377 && tempChar <= 65439))
                        {
                            tempTabWidth = 1;
                        }
                        else
                        {
                            tempTabWidth = 2;
                        }

                        tempWidth += tempTabWidth;
                        // Counter is the character that pushed the width over. Without adjustment,
                        // the cut falls just before it. The checks below move the cut according to
                        // PuncChars, FollowChars, LeadChars and words, never stepping back while
                        // the width is at or below half the wrap width.
                        if (tempWidth > this.FWrapByte)
                        {
                            bool suitableIndex = false;

                            // A character from PuncChars skips every adjustment, so it stays on
                            // this line even past the width.
                            if (TNotePadString.PuncChars.IndexOf(this.FStringBuilder[Counter + tempLine2.Start]) == -1)
                            {
                                bool AdjustedWrapByteFLAG = false;

                                // If the overflowing character must not start a line, step back
                                // over it and over any FollowChars run before it.
                                // AdjustedWrapByteFLAG records that the run still needs a
                                // character before it to travel with.
                                if (TNotePadString.FollowChars.IndexOf(this.FStringBuilder[Counter + tempLine2.Start]) > -1)
                                {
                                    suitableIndex = true;
                                    AdjustedWrapByteFLAG = true;
                                    tempWidth -= tempTabWidth;
                                    Counter--;
                                    while ((TNotePadString.FollowChars.IndexOf(this.FStringBuilder[Counter + tempLine2.Start]) > -1) && (tempWidth > this.FWrapByte / 2))
                                    {
                                        tempChar = this.FStringBuilder[Counter + tempLine2.Start];

                                        if (tempChar == '\t')
                                        {
                                            tempTabWidth = this.FTabCount - tempWidth % this.FTabCount;
                                        }
                                        else if (tempChar >= ' ' && (tempChar <= 127 || tempChar >= 65377 && tempChar <= 65439))
                                        {
                                            tempTabWidth = 1;
                                        }
                                        else
                                        {
                                            tempTabWidth = 2;
                                        }

                                        tempWidth -= tempTabWidth;
                                        Counter--;
                                    }
                                }

                                // If the cut now sits on an opening bracket, step back over it and
                                // over any bracket run, so the brackets start the next line. A cut
                                // in front of a bracket needs no partner, so the flag is cleared.
                                if (TNotePadString.LeadChars.IndexOf(this.FStringBuilder[Counter + tempLine2.Start]) > -1)
                                {
                                    AdjustedWrapByteFLAG = false;
                                    suitableIndex = true;
                                    tempChar = this.FStringBuilder[Counter + tempLine2.Start];

                                    if (tempChar == '\t')
                                    {
                                        tempTabWidth = this.FTabCount - tempWidth % this.FTabCount;
                                    }
                                    else if (tempChar >= ' ' && (tempChar <= 127 || tempChar >= 65377 && tempChar <= 65439))
                                    {
                                        tempTabWidth = 1;
                                    }
                                    else
                                    {
                                        tempTabWidth = 2;
                                    }

                                    tempWidth -= tempTabWidth;
                                    Counter--;
                                    while ((TNotePadString.LeadChars.IndexOf(this.FStringBuilder[Counter + tempLine2.Start]) > -1) && (tempWidth > this.FWrapByte / 2))
                                    {
                                        tempChar = this.FStringBuilder[Counter + tempLine2.Start];

                                        if (tempChar == '\t')
                                        {
                                            tempTabWidth = this.FTabCount - tempWidth % this.FTabCount;
                                        }
                                        else if (tempChar >= ' ' && (tempChar <= 127 || tempChar >= 65377 && tempChar <= 65439))
                                        {
                                            tempTabWidth = 1;
                                        }
                                        else
                                        {
                                            tempTabWidth = 2;
                                        }

                                        tempWidth -= tempTabWidth;
                                        Counter--;
                                    }
                                }

                                // When no rule has settled the cut, or a FollowChars run still
                                // needs a partner, a letter or digit at the cut marks a word. The
                                // cut steps back to the word's start so the whole word moves down.
                                // Example with wrap 20: in The quick brown fox jumps, the j at
                                // index 20 brings the width to 21. The cut steps back to the space
                                // at 19, and the line is cut after it, leaving jumps for the next
                                // line.
                                if (!suitableIndex || AdjustedWrapByteFLAG)
                                {
                                    if (this.IsBreakChar(this.FStringBuilder[Counter + tempLine2.Start]))
                                    {
                                        AdjustedWrapByteFLAG = false;
                                        suitableIndex = true;
                                        tempChar = this.FStringBuilder[Counter + tempLine2.Start];

                                        if (tempChar == '\t')
                                        {
                                            tempTabWidth = this.FTabCount - tempWidth % this.FTabCount;
                                        }
                                        else if (tempChar >= ' ' && (tempChar <= 127 || tempChar >= 65377 && tempChar <= 65439))
                                        {
                                            tempTabWidth = 1;
                                        }
                                        else
                                        {
                                            tempTabWidth = 2;
                                        }

                                        tempWidth -= tempTabWidth;
                                        Counter--;
                                        while (this.IsBreakChar(this.FStringBuilder[Counter + tempLine2.Start]) && (tempWidth > this.FWrapByte / 2))
                                        {
                                            tempChar = this.FStringBuilder[Counter + tempLine2.Start];

                                            if (tempChar == '\t')
                                            {
                                                tempTabWidth = this.FTabCount - tempWidth % this.FTabCount;
                                            }
                                            else if (tempChar >= ' ' && (tempChar <= 127 || tempChar >= 65377 && tempChar <= 65439))
                                            {
                                                tempTabWidth = 1;
                                            }
                                            else
                                            {
                                                tempTabWidth = 2;
                                            }

                                            tempWidth -= tempTabWidth;
                                            Counter--;
                                        }
                                    }
                                }

                                // A FollowChars run with no bracket or word before it takes one
                                // more character with it, so the next line does not begin with
                                // that run alone.
                                if (AdjustedWrapByteFLAG)
                                {
                                    tempChar = this.FStringBuilder[Counter + tempLine2.Start];

                                    if (tempChar == '\t')
                                    {
                                        tempTabWidth = this.FTabCount - tempWidth % this.FTabCount;
                                    }
                                    else if (tempChar >= ' ' && (tempChar <= 127 || tempChar >= 65377 && tempChar <= 65439))
                                    {
                                        tempTabWidth = 1;
                                    }
                                    else
                                    {
                                        tempTabWidth = 2;
                                    }

                                    tempWidth -= tempTabWidth;
                                    Counter--;
                                }

                                // No rule applied: step back once so the overflowing character
                                // itself starts the next line.
                                if (!suitableIndex)
                                {
                                    Counter--;
                                }
                            }

                            // A cut at the last character would leave nothing over, so the line
                            // stays whole.
                            if (Counter >= tempLine2.Length - 1)
                            {
                                break;
                            }
                            else
                            {
                                // The remainder keeps the original line end and is flagged
                                // NeedWrap. The main loop visits tempIndex2 + 1 next and measures
                                // it in turn.
                                tempLine3.NeedWrap = true;
                                tempLine3.LineEnd = tempLine2.LineEnd;
                                tempLine3.Length = tempLine2.Length - (Counter + 1);
                                tempLine3.Start = tempLine2.Start + Counter + 1;
                                // An old continuation entry is reused by overwriting its fields.
                                // Only when none is left is a new entry inserted, and
                                // tempLineEndIndex moves down to keep the new line inside the
                                // loop's range.
                                if (tempLineCount > 0)
                                {
                                    TNotePadString.CopyLineData(tempLine3, (TLineData)(this.FStrings[tempIndex2 + 1]));
                                    tempLineCount--;
                                }
                                else
                                {
                                    this.FStrings.Insert(tempIndex2 + 1, TNotePadString.NewLineDataFrom(tempLine3));
                                    tempLineEndIndex++;
                                }
                                tempLine2.Length = Counter + 1;
                                tempLine2.LineEnd = TLineEnd.leWrap;
                                break;
                            }
                        }

                        Counter++;
                    }

                    // Continuation entries that were not reused are removed; they sit after the
                    // one reused slot, if any. For example, with three old pieces and one split,
                    // tempLineCount is 2 and removal starts at tempIndex2 + 2.
                    if (tempLineCount > 0)
                    {
                        this.FStrings.RemoveRange(tempIndex2 + 1 + oldTempLineCount - tempLineCount, tempLineCount);
                    }

                    needWrapTask = true;
                }

                tempIndex2++;
                // The loop ends past the last line, or one line after the last flagged one so that
                // line's Start is also recomputed. Lines further down keep the Starts that
                // DeleteString and InsertString already shifted.
                if (tempIndex2 >= this.Count || tempIndex2 > tempLineEndIndex + 1)
                {
                    break;
                }
            }

            // Caret coordinates are recomputed from offsets because splits and merges move text
            // between lines. Each line before the offset takes off its length and line-end
            // characters. An offset equal to a line's length stays at that line's end, so an
            // offset at a soft wrap shows at the end of the upper piece. Example: lines of 20
            // (leWrap) and 5 characters with offset 22 give Y 1, X 2.
            if (needWrapTask)
            {
                tempWidth = this.FStart.Position;
                tempEnd = this.Count;
                for (int Counter = 0; Counter < tempEnd; Counter++)
                {
                    tempLine2 = (TLineData)(this.FStrings[Counter]);
                    if (tempWidth <= tempLine2.Length)
                    {
                        this.FStart.Y = Counter;
                        this.FStart.X = tempWidth;
                        break;
                    }

                    switch (tempLine2.LineEnd)
                    {
                        case TLineEnd.leCR:
                        case TLineEnd.leLF:
                            tempWidth -= tempLine2.Length + 1;
                            break;
                        case TLineEnd.leCRLF:
                            tempWidth -= tempLine2.Length + 2;
                            break;
                        default:
                            tempWidth -= tempLine2.Length;
                            break;
                    }
                }

                // With no selection, FEnd follows FStart; otherwise FEnd's offset is mapped the
                // same way.
                if (this.FStart.Position == this.FEnd.Position)
                {
                    this.FEnd = this.FStart;
                }
                else
                {
                    tempWidth = this.FEnd.Position;
                    for (int Counter = 0; Counter < tempEnd; Counter++)
                    {
                        tempLine2 = (TLineData)(this.FStrings[Counter]);
                        if (tempWidth <= tempLine2.Length)
                        {
                            this.FEnd.Y = Counter;
                            this.FEnd.X = tempWidth;
                            break;
                        }

                        switch (tempLine2.LineEnd)
                        {
                            case TLineEnd.leCR:
                            case TLineEnd.leLF:
                                tempWidth -= tempLine2.Length + 1;
                                break;
                            case TLineEnd.leCRLF:
                                tempWidth -= tempLine2.Length + 2;
                                break;
                            default:
                                tempWidth -= tempLine2.Length;
                                break;
                        }
                    }
                }
            }

            // The change range grows to include both caret lines before listeners are asked to
            // reparse.
            this.FChangedStart = Math.Min(this.FChangedStart, Math.Min(this.FStart.Y, this.FEnd.Y));
            this.FChangedEnd = Math.Max(this.FChangedEnd, Math.Max(this.FStart.Y, this.FEnd.Y));

            if (this.FOnNeedParse != null)
            {
                this.FOnNeedParse(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Rebuilds the line table from scratch. Every logical line, joined from its leWrap pieces,
        /// is cut repeatedly by the same rules as WrapFast, and the pieces go into a new list that
        /// replaces FStrings. Caret coordinates are then mapped again from their offsets, the
        /// change range covers every line, and OnNeedParse is raised.
        /// </summary>
        private void WrapAll()
        {
            ArrayList tempStrings = new ArrayList(TNotePadString.ListCapacity);
            int tempLength;

            for (int Counter = 0; Counter < this.FStrings.Count; Counter++)
            {
                TLineData tempLine = (TLineData)(this.FStrings[Counter]);

                // Joins this line's leWrap continuations into the first entry by growing its
                // Length. Counter moves past them, so the outer loop resumes at the next logical
                // line.
                while (tempLine.LineEnd == TLineEnd.leWrap)
                {
                    Counter++;
                    TLineData tempLine2 = (TLineData)(this.FStrings[Counter]);
                    tempLine.Length += tempLine2.Length;
                    tempLine.LineEnd = tempLine2.LineEnd;
                }

                bool NeedLoop;
                // Each pass cuts one piece off tempLine. The remainder becomes tempLine and the
                // loop runs again until a pass finds no overflow.
                do
                {
                    NeedLoop = false;
                    int Counter2 = 0;
                    tempLength = 0;
                    while (Counter2 < tempLine.Length)
                    {
                        char tempChar = this.FStringBuilder[Counter2 + tempLine.Start];
                        int tempTabWidth;
                        if (tempChar == '\t')
                        {
                            tempTabWidth = this.FTabCount - tempLength % this.FTabCount;
                        }
                        else if (tempChar >= ' ' && (tempChar <= 127 || tempChar >= 65377 && tempChar <= 65439))
                        {
                            tempTabWidth = 1;
                        }
                        else
                        {
                            tempTabWidth = 2;
                        }

                        tempLength += tempTabWidth;
                        // Uses the same break-point rules as WrapFast. PuncChars stay on the line.
                        // FollowChars pull back with the character or word before them. LeadChars
                        // move down. Words stay whole unless that would step back to half the
                        // width or less. Otherwise the overflowing character starts the next
                        // piece.
                        if (tempLength > this.FWrapByte)
                        {
                            bool suitableIndex = false;
                            if (TNotePadString.PuncChars.IndexOf(this.FStringBuilder[Counter2 + tempLine.Start]) == -1)
                            {
                                bool AdjustedWrapByteFLAG = false;
                                if (TNotePadString.FollowChars.IndexOf(this.FStringBuilder[Counter2 + tempLine.Start]) > -1)
                                {
                                    suitableIndex = true;
                                    AdjustedWrapByteFLAG = true;
                                    tempLength -= tempTabWidth;
                                    Counter2--;
                                    while (TNotePadString.FollowChars.IndexOf(this.FStringBuilder[Counter2 + tempLine.Start]) > -1 && tempLength > this.FWrapByte / 2)
                                    {
                                        tempChar = this.FStringBuilder[Counter2 + tempLine.Start];

                                        if (tempChar == '\t')
                                        {
                                            tempTabWidth = this.FTabCount - tempLength % this.FTabCount;
                                        }
                                        else if (tempChar >= ' ' && (tempChar <= 127 || tempChar >= 65377 && tempChar <= 65439))
                                        {
                                            tempTabWidth = 1;
                                        }
                                        else
                                        {
                                            tempTabWidth = 2;
                                        }

                                        tempLength -= tempTabWidth;
                                        Counter2--;
                                    }
                                }

                                if (TNotePadString.LeadChars.IndexOf(this.FStringBuilder[Counter2 + tempLine.Start]) > -1)
                                {
                                    AdjustedWrapByteFLAG = false;
                                    suitableIndex = true;
                                    tempChar = this.FStringBuilder[Counter2 + tempLine.Start];

                                    if (tempChar == '\t')
                                    {
                                        tempTabWidth = this.FTabCount - tempLength % this.FTabCount;
                                    }
                                    else if (tempChar >= ' ' && (tempChar <= 127 || tempChar >= 65377 && tempChar <= 65439))
                                    {
                                        tempTabWidth = 1;
                                    }
                                    else
                                    {
                                        tempTabWidth = 2;
                                    }

                                    tempLength -= tempTabWidth;
                                    Counter2--;
                                    while (TNotePadString.LeadChars.IndexOf(this.FStringBuilder[Counter2 + tempLine.Start]) > -1 && tempLength > this.FWrapByte / 2)
                                    {
                                        tempChar = this.FStringBuilder[Counter2 + tempLine.Start];

                                        if (tempChar == '\t')
                                        {
                                            tempTabWidth = this.FTabCount - tempLength % this.FTabCount;
                                        }
                                        else if (tempChar >= ' ' && (tempChar <= 127 || tempChar >= 65377 && tempChar <= 65439))
                                        {
                                            tempTabWidth = 1;
                                        }
                                        else
                                        {
                                            tempTabWidth = 2;
                                        }

                                        tempLength -= tempTabWidth;
                                        Counter2--;
                                    }
                                }

                                if (!suitableIndex || AdjustedWrapByteFLAG)
                                {
                                    if (this.IsBreakChar(this.FStringBuilder[Counter2 + tempLine.Start]))
                                    {
                                        AdjustedWrapByteFLAG = false;
                                        suitableIndex = true;
                                        tempChar = this.FStringBuilder[Counter2 + tempLine.Start];

                                        if (tempChar == '\t')
                                        {
                                            tempTabWidth = this.FTabCount - tempLength % this.FTabCount;
                                        }
                                        else if (tempChar >= ' ' && (tempChar <= 127 || tempChar >= 65377 && tempChar <= 65439))
                                        {
                                            tempTabWidth = 1;
                                        }
                                        else
                                        {
                                            tempTabWidth = 2;
                                        }

                                        tempLength -= tempTabWidth;
                                        Counter2--;
                                        while (this.IsBreakChar(this.FStringBuilder[Counter2 + tempLine.Start]) && tempLength > this.FWrapByte / 2)
                                        {
                                            tempChar = this.FStringBuilder[Counter2 + tempLine.Start];

                                            if (tempChar == '\t')
                                            {
                                                tempTabWidth = this.FTabCount - tempLength % this.FTabCount;
                                            }
                                            else if (tempChar >= ' ' && (tempChar <= 127 || tempChar >= 65377 && tempChar <= 65439))
                                            {
                                                tempTabWidth = 1;
                                            }
                                            else
                                            {
                                                tempTabWidth = 2;
                                            }

                                            tempLength -= tempTabWidth;
                                            Counter2--;
                                        }
                                    }
                                }

                                if (AdjustedWrapByteFLAG)
                                {
                                    tempChar = this.FStringBuilder[Counter2 + tempLine.Start];

                                    if (tempChar == '\t')
                                    {
                                        tempTabWidth = this.FTabCount - tempLength % this.FTabCount;
                                    }
                                    else if (tempChar >= ' ' && (tempChar <= 127 || tempChar >= 65377 && tempChar <= 65439))
                                    {
                                        tempTabWidth = 1;
                                    }
                                    else
                                    {
                                        tempTabWidth = 2;
                                    }

                                    tempLength -= tempTabWidth;
                                    Counter2--;
                                }

                                if (!suitableIndex)
                                {
                                    Counter2--;
                                }
                            }
                            if (Counter2 >= tempLine.Length - 1)
                            {
                                break;
                            }
                            else
                            {
                                // The remainder keeps the original line end; the finished piece
                                // becomes a soft-wrapped line with NeedWrap cleared.
                                TLineData tempLine2 = new TLineData();
                                tempLine2.LineEnd = tempLine.LineEnd;
                                tempLine2.Length = tempLine.Length - (Counter2 + 1);
                                tempLine2.Start = tempLine.Start + Counter2 + 1;

                                tempLine.Length = Counter2 + 1;
                                tempLine.LineEnd = TLineEnd.leWrap;
                                tempLine.NeedWrap = false;
                                tempStrings.Add(tempLine);
                                tempLine = tempLine2;
                                NeedLoop = true;
                                break;
                            }
                        }

                        Counter2++;
                    }

                    // The final piece fits the width and is added with its original line end.
                    if (!NeedLoop)
                    {
                        tempLine.NeedWrap = false;
                        tempStrings.Add(tempLine);
                    }

                } while (NeedLoop);
            }

            // Starts need no fixing here, because each piece keeps the absolute Start it was cut
            // at.
            this.FStrings = tempStrings;

            // Recalc lines pos
            tempLength = this.FStart.Position;
            int tempCount = this.Count;


            for (int Counter = 0; Counter < tempCount; Counter++)
            {
                TLineData tempLine = (TLineData)(this.FStrings[Counter]);
                if (tempLength <= tempLine.Length)
                {
                    this.FStart.Y = Counter;
                    this.FStart.X = tempLength;
                    break;
                }

                switch (tempLine.LineEnd)
                {
                    case TLineEnd.leCR:
                    case TLineEnd.leLF:
                        tempLength -= tempLine.Length + 1;
                        break;
                    case TLineEnd.leCRLF:
                        tempLength -= tempLine.Length + 2;
                        break;
                    default:
                        tempLength -= tempLine.Length;
                        break;
                }
            }

            if (this.FStart.Position == this.FEnd.Position)
            {
                this.FEnd = this.FStart;
            }
            else
            {
                tempLength = this.FEnd.Position;
                for (int Counter = 0; Counter < tempCount; Counter++)
                {
                    TLineData tempLine = (TLineData)(this.FStrings[Counter]);
                    if (tempLength <= tempLine.Length)
                    {
                        this.FEnd.Y = Counter;
                        this.FEnd.X = tempLength;
                        break;
                    }

                    switch (tempLine.LineEnd)
                    {
                        case TLineEnd.leCR:
                        case TLineEnd.leLF:
                            tempLength -= tempLine.Length + 1;
                            break;
                        case TLineEnd.leCRLF:
                            tempLength -= tempLine.Length + 2;
                            break;
                        default:
                            tempLength -= tempLine.Length;
                            break;
                    }
                }
            }

            // Every line may have moved, so the range starts at 0 and ends at the last line, or at
            // an earlier larger end.
            this.FChangedStart = 0;
            this.FChangedEnd = Math.Max(this.FChangedEnd, this.FStrings.Count - 1);

            if (this.FOnNeedParse != null)
            {
                this.FOnNeedParse(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs at the start of the outermost update. It raises OnChanging, then seeds the change
        /// range with the selection lines and records the current line count.
        /// </summary>
        private void Changing()
        {
            if (this.FOnChanging != null)
            {
                this.FOnChanging(this, System.EventArgs.Empty);
            }

            this.FChangedStart = Math.Min(this.FStart.Y, this.FEnd.Y);
            this.FChangedEnd = Math.Max(this.FStart.Y, this.FEnd.Y);
            this.FCountBeforeChanged = this.Count;
        }

        /// <summary>
        /// Fires OnChanged only when no update is still open.
        /// </summary>
        private void Changed()
        {
            if (this.FUpdateCount == 0)
            {
                if (this.FOnChanged != null)
                {
                    this.FOnChanged(this, System.EventArgs.Empty);
                }
            }
        }

        public void ClearUndo()
        {
            this.FNotePadUndo.Clear();
        }

        /// <summary>
        /// Empties the text and the undo history. ClearString sets FModified and may raise
        /// OnModified; the flag is then cleared, so a new or cleared document counts as unmodified.
        /// </summary>
        public void ClearAll()
        {
            this.BeginUpdate();
            this.ClearString();
            this.ClearUndo();
            this.FModified = false;
            this.EndUpdate();
        }

        /// <summary>
        /// Resets the buffer, both carets and the line table to a single empty leNone line, leaving
        /// undo alone. The change range first spreads over every line that existed before.
        /// </summary>
        private void ClearString()
        {
            this.FChangedStart = 0;
            this.FChangedEnd = Math.Max(this.FChangedEnd, this.Count - 1);
            this.FCountBeforeChanged++;
            this.FStart.Position = 0;
            this.FStart.X = 0;
            this.FStart.Y = 0;
            this.FEnd = this.FStart;

            this.FStrings.Clear();
            this.FStringBuilder.Remove(0, this.FStringBuilder.Length);

            TLineData tempLine = new TLineData();
            tempLine.NeedWrap = false;
            tempLine.LineEnd = TLineEnd.leNone;
            tempLine.Length = 0;
            tempLine.Start = 0;
            this.FStrings.Add(tempLine);

            if (this.FModified == false)
            {
                this.FModified = true;
                if (this.FOnModified != null)
                {
                    this.FOnModified(this, System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Clears the flag without raising events; the next edit raises OnModified again.
        /// </summary>
        public void ClearModified()
        {
            this.FModified = false;
        }

        /// <summary>
        /// Removes the selected run, or in box mode the rectangle, from the buffer and patches
        /// FStrings to match. Both carets end at the lower end. Touched lines are flagged NeedWrap,
        /// but wrapping is left to the caller's WrapFast.
        /// </summary>
        private void DeleteString(bool ABox)
        {
            if (this.FStart.Position == this.FEnd.Position)
            {
                return;
            }

            int Counter;
            int tempCount;

            // Orders the ends so FStart holds the lower offset; the rest of the method depends on
            // that.
            if (this.FStart.Position > this.FEnd.Position)
            {
                TCaretPosition tempRange = this.FStart;
                this.FStart = this.FEnd;
                this.FEnd = tempRange;
            }

            // Box mode: every line's column range is computed before anything is deleted, because
            // GetSelectedArea reads the carets and each per-line delete moves them. Each range is
            // then removed as a one-line deletion. SelStartPos and SelEndPos clamp to the line's
            // characters, so line ends stay and line numbers remain valid.
            if (ABox)
            {
                TCaretPosition oldStart = this.FStart;
                Point[] Area = new Point[this.FEnd.Y - this.FStart.Y + 1];

                tempCount = this.FEnd.Y;
                Counter = this.FStart.Y;

                while (Counter <= tempCount)
                {
                    Area[Counter - oldStart.Y] = this.GetSelectedArea(Counter);

                    Counter++;
                }

                Counter = this.FStart.Y;

                while (Counter <= tempCount)
                {
                    this.SelStartPos = new Point(Area[Counter - oldStart.Y].X, Counter);
                    this.SelEndPos = new Point(Area[Counter - oldStart.Y].Y, Counter);
                    this.DeleteString(false);

                    Counter++;
                }

                // The caret returns to the top-left corner. If the top line's range began left of
                // the old caret, the caret's column and offset move left by the same amount.
                this.FStart = oldStart;
                if (Area[0].X < oldStart.X)
                {
                    this.FStart.X = Area[0].X;
                    this.FStart.Position -= oldStart.X - Area[0].X;
                }
            }
            else
            {
                // Plain mode: remove the run, then fix line lengths and shift the Starts of later
                // lines back by the removed count.
                int tempLength = this.FEnd.Position - this.FStart.Position;
                this.FStringBuilder.Remove(this.FStart.Position, tempLength);
                this.FChangedStart = Math.Min(this.FChangedStart, this.FStart.Y);
                this.FChangedEnd = Math.Max(this.FChangedEnd, this.FEnd.Y);

                TLineData StartLine;
                if (this.FStart.Y == this.FEnd.Y)
                {
                    StartLine = (TLineData)(this.FStrings[this.FStart.Y]);
                    StartLine.NeedWrap = true;
                    StartLine.Length -= tempLength;
                    tempCount = this.FStrings.Count;
                    Counter = this.FStart.Y + 1;

                    while (Counter < tempCount)
                    {
                        ((TLineData)(this.FStrings[Counter])).Start -= tempLength;

                        Counter++;
                    }
                }
                else
                {
                    // Joins the head of the first line with the tail of the last into one new
                    // entry that keeps the last line's end, and drops the lines in between.
                    // Example: lines abc CRLF (Start 0), defg CRLF (Start 5), hi (Start 11).
                    // Deleting offsets 1..7 removes 6 characters and leaves a line of 1 + 4 - 2 =
                    // 3 characters, afg, with hi moved to Start 5.
                    StartLine = (TLineData)(this.FStrings[this.FEnd.Y]);

                    TLineData tempLine = new TLineData();
                    tempLine.NeedWrap = true;
                    tempLine.LineEnd = StartLine.LineEnd;
                    tempLine.Start = ((TLineData)(this.FStrings[this.FStart.Y])).Start;
                    tempLine.Length = this.FStart.X + StartLine.Length - this.FEnd.X;

                    this.FStrings.RemoveRange(this.FStart.Y + 1, this.FEnd.Y - this.FStart.Y);
                    this.FStrings[this.FStart.Y] = tempLine;

                    tempCount = this.FStrings.Count;
                    Counter = this.FStart.Y + 1;

                    while (Counter < tempCount)
                    {
                        ((TLineData)(this.FStrings[Counter])).Start -= tempLength;

                        Counter++;
                    }
                }
            }

            // Collapses the selection at the deletion point and reports the first modification.
            this.FEnd = this.FStart;
            if (this.FModified == false)
            {
                this.FModified = true;
                if (this.FOnModified != null)
                {
                    this.FOnModified(this, System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Inserts Value at FStart, patches FStrings for each line break in it, and leaves the
        /// caret after the text. In box mode it instead pastes each line of Value at the same
        /// display column on successive lines.
        /// </summary>
        private void InsertString(string Value, bool ABox)
        {
            int Counter;
            int tempIndex;
            int tempCount;

            char tempChar;

            if (ABox)
            {
                TCaretPosition oldStart = this.FStart;
                // WidthX is the caret's display column, so tabs and wide characters line the
                // pasted pieces up by column rather than by character index.
                int WidthX = this.GetCaretX(this.FStart.X, this.FStart.Y);
                tempIndex = 0;
                tempCount = 0;
                int WidthY = 0;
                bool VarEOLFINISHED;
                int tempLength = Value.Length;

                Counter = 0;

                // Runs to Value.Length inclusive, so the piece after the last line break is
                // handled when Counter reaches the end.
                while (Counter <= tempLength)
                {
                    if (tempCount > 0)
                    {
                        tempCount--;
                    }
                    else
                    {
                        VarEOLFINISHED = Counter == Value.Length;
                        if (!(VarEOLFINISHED))
                        {
                            tempChar = Value[Counter];
                            switch (tempChar)
                            {
                                case '\n':
                                    VarEOLFINISHED = true;
                                    break;
                                // For CRLF, tempCount skips the LF on the next pass, and tempIndex
                                // then jumps past both characters.
                                case '\r':
                                    VarEOLFINISHED = true;
                                    if (Counter + 1 < tempLength)
                                    {
                                        if (Value[Counter + 1] == '\n')
                                        {
                                            tempCount++;
                                        }
                                    }
                                    break;
                            }
                        }

                        if (VarEOLFINISHED)
                        {
                            // Empty pieces insert nothing but still advance to the next target
                            // line.
                            if (Counter > tempIndex)
                            {
                                string TempValue = Value.Substring(tempIndex, Counter - tempIndex);
                                // If the paste runs past the last line, CRLF is appended at the
                                // end of the text until the target line exists.
                                while (oldStart.Y + WidthY >= this.FStrings.Count)
                                {
                                    this.SelStart = this.TextLength;
                                    this.InsertString("\r\n", false);
                                }

                                bool Dummy;
                                // FromCaretX maps the column to a character index on the target
                                // line; on a line shorter than the column, the piece goes at its
                                // end.
                                this.SelStartPos = new Point(this.FromCaretX(WidthX, oldStart.Y + WidthY, out Dummy), oldStart.Y + WidthY);
                                this.InsertString(TempValue, false);
                            }
                            tempIndex = Counter + 1 + tempCount;
                            WidthY++;
                        }
                    }

                    Counter++;
                }
            }
            else
            {
                int tempLength = Value.Length;

                // Empty text changes nothing and returns before the modified flag is touched.
                if (tempLength == 0)
                {
                    return;
                }

                this.FStringBuilder.Insert(this.FStart.Position, Value);
                this.FChangedStart = Math.Min(this.FChangedStart, this.FStart.Y);

                int tempEnd = this.FStart.Position + tempLength;
                // The caret's line first takes the whole inserted length. Each line break found
                // then splits off the part before it into a new entry inserted above, and the
                // caret's entry moves its Start past the break.
                TLineData tempLine = (TLineData)(this.FStrings[this.FStart.Y]);
                tempLine.NeedWrap = true;
                tempLine.Length += tempLength;
                tempCount = 0;
                tempIndex = tempLine.Start;

                Counter = this.FStart.Position;

                while (Counter < tempEnd)
                {
                    if (tempCount > 0)
                    {
                        tempCount--;
                    }
                    else
                    {
                        tempChar = this.FStringBuilder[Counter];

                        // Example: line ab (Start 0, leNone), caret at 1, inserting X, LF, Y gives
                        // the buffer aX, LF, Yb. The LF at offset 2 creates an entry with Start 0,
                        // length 2 and leLF at index 0. The caret's entry becomes Start 3, length
                        // 2 on Y 1, and the caret ends at offset 4, X 1.
                        if (tempChar == '\n')
                        {
                            TLineData tempLine2 = new TLineData();
                            tempLine2.NeedWrap = true;
                            tempLine2.Start = tempLine.Start;
                            tempLine2.Length = Counter - tempIndex;
                            tempLine2.LineEnd = TLineEnd.leLF;
                            this.FStrings.Insert(this.FStart.Y, tempLine2);

                            tempLine.Start += Counter - tempIndex + 1;
                            tempLine.Length -= Counter - tempIndex + 1;
                            this.FStart.Y++;
                            tempIndex = Counter + 1;
                        }
                        else if (tempChar == '\r')
                        {
                            TLineData tempLine2 = new TLineData();
                            tempLine2.NeedWrap = true;
                            tempLine2.Start = tempLine.Start;
                            tempLine2.Length = Counter - tempIndex;

                            // CR followed by LF counts as CRLF only when both characters lie
                            // inside the inserted text.
                            if (Counter < tempEnd - 1 && this.FStringBuilder[Counter + 1] == '\n')
                            {
                                tempLine2.LineEnd = TLineEnd.leCRLF;
                                this.FStrings.Insert(this.FStart.Y, tempLine2);

                                tempLine.Start += Counter - tempIndex + 2;
                                tempLine.Length -= Counter - tempIndex + 2;
                                this.FStart.Y++;
                                tempIndex = Counter + 2;
                                tempCount = 1;
                            }
                            else
                            {
                                tempLine2.LineEnd = TLineEnd.leCR;
                                this.FStrings.Insert(this.FStart.Y, tempLine2);

                                tempLine.Start += Counter - tempIndex + 1;
                                tempLine.Length -= Counter - tempIndex + 1;
                                this.FStart.Y++;
                                tempIndex = Counter + 1;
                            }
                        }
                    }

                    Counter++;
                }

                // Lines below the caret's entry only move; their Starts grow by the inserted
                // length.
                tempCount = this.FStrings.Count;
                Counter = this.FStart.Y + 1;

                while (Counter < tempCount)
                {
                    ((TLineData)(this.FStrings[Counter])).Start += tempLength;

                    Counter++;
                }

                this.FStart.Position = tempEnd;
                this.FStart.X = this.FStart.Position - ((TLineData)(this.FStrings[this.FStart.Y])).Start;
                this.FEnd = this.FStart;
                this.FChangedEnd = Math.Max(this.FChangedEnd, this.FStart.Y);
            }

            if (this.FModified == false)
            {
                this.FModified = true;
                if (this.FOnModified != null)
                {
                    this.FOnModified(this, System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Returns the selected character range on display line Y as a Point: X is the first index
        /// and Y the end index, exclusive. Empty selections and lines outside the selection give
        /// (0, 0).
        /// </summary>
        public Point GetSelectedArea(int Y)
        {
            int tempStart, tempEnd;
            Point retValue;
            TCaretPosition TempRangeA;
            TCaretPosition TempRangeB;

            // Orders the carets top to bottom, then left to right when both are on one line.
            if (this.FStart.Y < this.FEnd.Y)
            {
                TempRangeA = this.FStart;
                TempRangeB = this.FEnd;
            }
            else if (this.FEnd.Y < this.FStart.Y)
            {
                TempRangeA = this.FEnd;
                TempRangeB = this.FStart;
            }
            else if (this.FStart.X < this.FEnd.X)
            {
                TempRangeA = this.FStart;
                TempRangeB = this.FEnd;
            }
            else if (this.FEnd.X < this.FStart.X)
            {
                TempRangeA = this.FEnd;
                TempRangeB = this.FStart;
            }
            else
            {
                return new Point(0, 0);
            }

            if (TempRangeB.Y < Y || TempRangeA.Y > Y)
            {
                return new Point(0, 0);
            }

            // Box mode measures both carets in display columns and maps those columns onto line Y.
            // This keeps the rectangle aligned on lines whose tabs or wide characters differ.
            if (this.FBoxMode)
            {
                tempStart = this.GetCaretX(TempRangeA.X, TempRangeA.Y);
                tempEnd = this.GetCaretX(TempRangeB.X, TempRangeB.Y);

                if(tempStart == tempEnd)
                {
                    return new Point(0, 0);
                }

                bool Dummy;
                if (tempStart < tempEnd)
                {
                    retValue = new Point(this.FromCaretX(tempStart, Y, out Dummy), this.FromCaretX(tempEnd, Y, out Dummy));
                }
                else
                {
                    retValue = new Point(this.FromCaretX(tempEnd, Y, out Dummy), this.FromCaretX(tempStart, Y, out Dummy));
                }

                // If both columns land on the same character, such as a tab or wide character
                // spanning them, and the line did not run out, that character is included. Dummy
                // holds the over flag from the second FromCaretX call, the one for the larger
                // column.
                if (retValue.X != retValue.Y || Dummy)
                {
                    return retValue;
                }

                retValue.Y += 1;
                return retValue;
            }
            else
            {
                // Plain mode: lines after the first selected line get X -1; the first line starts
                // at the upper caret's column.
                if (TempRangeA.Y < Y)
                {
                    retValue = new Point(-1, 0);
                }
                else
                {
                    retValue = new Point(TempRangeA.X, 0);
                }

                TLineData tempLine = (TLineData)(this.FStrings[Y]);
                // Lines above the last selected one run to their end, plus one for a hard line
                // end; the last line ends at the lower caret's column.
                if (TempRangeB.Y > Y)
                {
                    retValue.Y = tempLine.Length;
                    switch (tempLine.LineEnd)
                    {
                        case TLineEnd.leCR:
                        case TLineEnd.leLF:
                        case TLineEnd.leCRLF:
                            retValue.Y += 1;
                            break;
                    }

                    return retValue;
                }
                else
                {
                    retValue.Y = TempRangeB.X;
                    return retValue;
                }
            }
        }

        /// <summary>
        /// Converts character index X on line Y into a display column by summing widths with tab
        /// stops. Example with tab width 4 and the line tab, a, b: X 2 gives 4 + 1 = 5. X is
        /// limited to the line length, but X equal to length plus one adds one column past the end.
        /// </summary>
        public int GetCaretX(int X, int Y)
        {
            TLineData tempLine = (TLineData)(this.FStrings[Math.Min(this.Count, Y)]);
            string tempString = this.FStringBuilder.ToString(tempLine.Start, tempLine.Length);
            int tempLength = Math.Min(X, tempString.Length);
            int result = 0;

            for (int Counter = 0; Counter < tempLength; Counter++)
            {
                char tempChar = tempString[Counter];

                if (tempChar == '\t')
                {
                    result += this.FTabCount - result % this.FTabCount;
                }
                else if (tempChar >= ' ' && (tempChar <= 127 || tempChar >= 65377 && tempChar <= 65439))
                {
                    result++;
                }
                else
                {
                    result += 2;
                }
            }

            if (X == tempString.Length + 1)
            {
                result++;
            }

            return result;
        }

        /// <summary>
        /// Inverse of GetCaretX: returns the index of the character at display column X on line Y.
        /// A column inside a tab or wide character gives that character's index. Example with tab
        /// width 4 and the line tab, a, b: X 2 gives 0 and X 5 gives 2. X 6, the exact end, gives 3
        /// with over false; X 9 gives 3 with over true.
        /// </summary>
        public int FromCaretX(int X, int Y, out bool over)
        {
            int Counter;
            int TempResult = 0;
            over = false;

            TLineData tempLine = (TLineData)(this.FStrings[Math.Min(this.Count, Y)]);
            string temp = this.FStringBuilder.ToString(tempLine.Start, tempLine.Length);
            int tempLength = temp.Length;

            for (Counter = 0; Counter <= tempLength; Counter++)
            {
                if (TempResult == X)
                {
                    return Counter;
                }

                if (TempResult > X)
                {
                    return Counter - 1;
                }

                if (Counter == temp.Length)
                {
                    over = true;
                    return Counter;
                }

                char tempChar = temp[Counter];
                if (tempChar == '\t')
                {
                    TempResult += this.FTabCount - TempResult % this.FTabCount;
                }
                else if (tempChar >= ' ' && (tempChar <= 127 || tempChar >= 65377 && tempChar <= 65439))
                {
                    TempResult++;
                }
                else
                {
                    TempResult += 2;
                }
            }

            return Counter;
        }

        /// <summary>
        /// Widens the change range to cover both caret lines without opening an update.
        /// </summary>
        public void RedrawCurrent()
        {
            this.FChangedStart = Math.Min(this.FChangedStart, Math.Min(this.FStart.Y, this.FEnd.Y));
            this.FChangedEnd = Math.Max(this.FChangedEnd, Math.Max(this.FStart.Y, this.FEnd.Y));
        }

        public void SelEndtoSelStart()
        {
            this.FEnd = this.FStart;
        }

        /// <summary>
        /// Replays the latest record backwards. It selects the Added text at Position, replaces it
        /// with Deleted, steps the history back, restores the selection the record saved and
        /// rewraps. SelEnd is computed from FStart after SelStart has settled, so the range is
        /// Added.Length characters from the settled caret.
        /// </summary>
        public void Undo()
        {
            if (!this.CanUndo())
            {
                return;
            }

            this.BeginUpdate();
            NotePad.Classes.Undo.TUndoData tempData;
            tempData = this.FNotePadUndo.GetLastUndo();

            this.SelStart = tempData.Position;
            this.SelEnd = this.FStart.Position + tempData.Added.Length;
            this.DeleteString(false);
            this.InsertString(tempData.Deleted, false);
            this.FNotePadUndo.Undo();

            this.SelStart = tempData.SelStartBefore;
            this.SelEnd = tempData.SelEndBefore;

            this.WrapFast();
            this.EndUpdate();
        }

        /// <summary>
        /// Mirrors Undo: replaces the Deleted text at Position with Added, steps the history
        /// forward and leaves the caret at CaretAfter with no selection.
        /// </summary>
        public void Redo()
        {
            if (!this.CanRedo())
            {
                return;
            }

            this.BeginUpdate();
            NotePad.Classes.Undo.TUndoData tempData;
            tempData = this.FNotePadUndo.GetLastRedo();

            this.SelStart = tempData.Position;
            this.SelEnd = this.FStart.Position + tempData.Deleted.Length;
            this.DeleteString(false);
            this.InsertString(tempData.Added, false);
            this.FNotePadUndo.Redo();

            this.SelStart = tempData.CaretAfter;
            this.FEnd = this.FStart;

            this.WrapFast();
            this.EndUpdate();
        }

        /// <summary>
        /// Rebuilds the text with every hard line end written as CR. Soft wraps add nothing, so
        /// wrapped pieces join back into one line.
        /// </summary>
        public string GetTextCR()
        {
            StringBuilder myBuilder = new StringBuilder();
            int tempCount = this.Count;

            for (int Counter = 0; Counter < tempCount; Counter++)
            {
                TLineData tempLine = (TLineData)(this.FStrings[Counter]);

                switch (tempLine.LineEnd)
                {
                    case TLineEnd.leCR:
                    case TLineEnd.leLF:
                    case TLineEnd.leCRLF:
                        myBuilder.Append(this.FStringBuilder.ToString(tempLine.Start, tempLine.Length) + "\r");
                        break;
                    default:
                        myBuilder.Append(this.FStringBuilder.ToString(tempLine.Start, tempLine.Length));
                        break;
                }
            }

            return myBuilder.ToString();
        }

        /// <summary>
        /// Works like GetTextCR but writes every hard line end as CRLF.
        /// </summary>
        public string GetTextCRLF()
        {
            StringBuilder myBuilder = new StringBuilder();
            int tempCount = this.Count;

            for (int Counter = 0; Counter < tempCount; Counter++)
            {
                TLineData tempLine = (TLineData)(this.FStrings[Counter]);

                switch (tempLine.LineEnd)
                {
                    case TLineEnd.leCR:
                    case TLineEnd.leLF:
                    case TLineEnd.leCRLF:
                        myBuilder.Append(this.FStringBuilder.ToString(tempLine.Start, tempLine.Length) + "\r\n");
                        break;
                    default:
                        myBuilder.Append(this.FStringBuilder.ToString(tempLine.Start, tempLine.Length));
                        break;
                }
            }

            return myBuilder.ToString();
        }

        /// <summary>
        /// Works like GetTextCR but writes every hard line end as LF.
        /// </summary>
        public string GetTextLF()
        {
            StringBuilder myBuilder = new StringBuilder();
            int tempCount = this.Count;

            for (int Counter = 0; Counter < tempCount; Counter++)
            {
                TLineData tempLine = (TLineData)(this.FStrings[Counter]);

                switch (tempLine.LineEnd)
                {
                    case TLineEnd.leCR:
                    case TLineEnd.leLF:
                    case TLineEnd.leCRLF:
                        myBuilder.Append(this.FStringBuilder.ToString(tempLine.Start, tempLine.Length) + "\n");
                        break;
                    default:
                        myBuilder.Append(this.FStringBuilder.ToString(tempLine.Start, tempLine.Length));
                        break;
                }
            }

            return myBuilder.ToString();
        }

        /// <summary>
        /// Pastes Value as a column block at the top-left selection corner after deleting the
        /// current selection, in box form when FBoxMode is on. As in the box branch of SelText, the
        /// undo record saves the text from the top line's start to the end of the buffer, before
        /// and after.
        /// </summary>
        public void SetSelTextBox(string Value)
        {
            this.BeginUpdate();
            TCaretPosition startRange;

            if (this.FStart.Y < this.FEnd.Y)
            {
                startRange = this.FStart;
            }
            else if (this.FEnd.Y < this.FStart.Y)
            {
                startRange = this.FEnd;
            }
            else if (this.FStart.X < this.FEnd.X)
            {
                startRange = this.FStart;
            }
            else if (this.FEnd.X < this.FStart.X)
            {
                startRange = this.FEnd;
            }
            else
            {
                startRange = this.FStart;
            }

            int tempStartPos = ((TLineData)(this.FStrings[startRange.Y])).Start;
            NotePad.Classes.Undo.TUndoData tempUndo = new NotePad.Classes.Undo.TUndoData();
            tempUndo.Position = tempStartPos;
            tempUndo.Deleted = this.FStringBuilder.ToString(tempStartPos, this.FStringBuilder.Length - tempStartPos);
            tempUndo.SelStartBefore = this.FStart.Position;
            tempUndo.SelEndBefore = this.FEnd.Position;
            this.DeleteString(this.FBoxMode);
            this.InsertString(Value, true);
            tempUndo.Added = this.FStringBuilder.ToString(tempStartPos, this.FStringBuilder.Length - tempStartPos);
            tempUndo.CaretAfter = this.FStart.Position;
            this.FNotePadUndo.Add(tempUndo);
            this.WrapFast();
            this.EndUpdate();
        }

        /// <summary>
        /// Returns the text with soft wraps turned into real line breaks. The break type is the
        /// first hard line end in the table, or CRLF when there is none; existing hard line ends
        /// keep their own type.
        /// </summary>
        public string GetReturnedString()
        {
            int Counter, tempCount;
            TLineEnd ReturnCodeType = TLineEnd.leCRLF;
            tempCount = this.Count;

            // Determine return code
            for (Counter = 0; Counter < tempCount; Counter++)
            {
                TLineData tempLine = (TLineData)(this.FStrings[Counter]);
                if (tempLine.LineEnd == TLineEnd.leCR ||
                    tempLine.LineEnd == TLineEnd.leLF ||
                    tempLine.LineEnd == TLineEnd.leCRLF)
                {
                    ReturnCodeType = tempLine.LineEnd;
                    break;
                }
            }

            StringBuilder myBuilder = new StringBuilder();

            for (Counter = 0; Counter < tempCount; Counter++)
            {
                TLineData tempLine = (TLineData)(this.FStrings[Counter]);
                TLineEnd Code = tempLine.LineEnd;

                if (Code == TLineEnd.leWrap)
                {
                    Code = ReturnCodeType;
                }

                switch (Code)
                {
                    case TLineEnd.leCR:
                        myBuilder.Append(this.FStringBuilder.ToString(tempLine.Start, tempLine.Length));
                        myBuilder.Append("\r");
                        break;
                    case TLineEnd.leLF:
                        myBuilder.Append(this.FStringBuilder.ToString(tempLine.Start, tempLine.Length));
                        myBuilder.Append("\n");
                        break;
                    case TLineEnd.leCRLF:
                        myBuilder.Append(this.FStringBuilder.ToString(tempLine.Start, tempLine.Length));
                        myBuilder.Append("\r\n");
                        break;
                    default:
                        myBuilder.Append(this.FStringBuilder.ToString(tempLine.Start, tempLine.Length));
                        break;
                }
            }

            return myBuilder.ToString();
        }

        /// <summary>
        /// Returns the leading run of tabs, spaces and full-width spaces in the logical line
        /// containing (X, Y), limited to the first X characters. Y first walks up through leWrap
        /// lines to the first piece of the logical line, adding each piece's length to X. Example:
        /// for the line tab, tab, f, o, o, X 1 gives one tab and X 5 gives two.
        /// </summary>
        public string GetIndentString(int X, int Y)
        {
            TLineData tempLine;
            while (Y > 0)
            {
                tempLine = (TLineData)(this.FStrings[Y - 1]);
                if (tempLine.LineEnd != TLineEnd.leWrap)
                {
                    break;
                }

                Y--;
                X += this.GetLineLength(Y);
            }

            tempLine = (TLineData)(this.FStrings[Y]);
            string tempString = this.FStringBuilder.ToString(tempLine.Start, tempLine.Length);
            int tempLength = -1;
            int tempCount = tempString.Length;

            for (int Counter = 0; Counter < tempCount; Counter++)
            {
                if (Counter >= X)
                {
                    break;
                }

                char tempChar = tempString[Counter];
                if (tempChar != '\t' && tempChar != ' ' && tempChar != '　')
                {
                    break;
                }

                tempLength = Counter;
            }

            // tempLength held the last whitespace index (-1 for none); adding one turns it into a
            // count. A soft-wrapped first piece made entirely of whitespace yields an empty
            // indent.
            tempLength++;
            if (tempLength == tempString.Length && tempLine.LineEnd == TLineEnd.leWrap)
            {
                tempLength = 0;
            }

            return tempString.Substring(0, tempLength);
        }

        /// <summary>
        /// Converts logical line Y, counted by hard line ends, and character X within it into a
        /// display line and column. If the table has too few logical lines, the end of the last
        /// line is returned. Otherwise X is carried through the soft-wrapped pieces, and an X equal
        /// to a piece's length stays at its end. Example: a logical line split into 20 and 5
        /// characters with X 22 gives the second piece, column 2.
        /// </summary>
        public Point LinesPosToWrapPos(int X, int Y)
        {
            TLineData tempLine;
            Point retValue = new Point(0, -1);
            int tempLineCount = 0;
            int tempCount = this.FStrings.Count;

            for (int Counter = 0; Counter < tempCount; Counter++)
            {
                if (tempLineCount == Y)
                {
                    retValue.Y = Counter;
                    break;
                }

                tempLine = (TLineData)(this.FStrings[Counter]);
                switch (tempLine.LineEnd)
                {
                    case TLineEnd.leCR:
                    case TLineEnd.leLF:
                    case TLineEnd.leCRLF:
                        tempLineCount++;
                        break;
                }
            }

            if (retValue.Y == -1)
            {
                retValue.Y = this.FStrings.Count - 1;
                retValue.X = ((TLineData)(this.FStrings[retValue.Y])).Length;

                return retValue;
            }

            while (true)
            {
                tempLine = (TLineData)(this.FStrings[retValue.Y]);
                if (tempLine.Length >= X)
                {
                    break;
                }
                else
                {
                    X -= tempLine.Length;
                    retValue.Y++;
                }
            }

            retValue.X = X;
            return retValue;
        }

        /// <summary>
        /// Delete-key handling. With a selection, it clears the selection through SelText.
        /// Otherwise FEnd moves forward until it covers one character, or a whole CR, LF or CRLF at
        /// a line end. At a soft wrap it first moves to the next piece's column 0, since no
        /// character sits at the wrap. At the end of the text (leNone) nothing happens.
        /// </summary>
        public void InputDelKey()
        {
            if (this.FStart.Position != this.FEnd.Position)
            {
                this.SelText = "";
                return;
            }

            TLineData tempLine = (TLineData)(this.FStrings[this.FEnd.Y]);

            while (this.FStart.Position == this.FEnd.Position)
            {
                if (this.FEnd.X == tempLine.Length)
                {
                    switch (tempLine.LineEnd)
                    {
                        case TLineEnd.leCR:
                        case TLineEnd.leLF:
                            this.SelEnd += 1;
                            break;
                        case TLineEnd.leCRLF:
                            this.SelEnd += 2;
                            break;
                        case TLineEnd.leNone:
                            this.FEnd = this.FStart;
                            return;
                        default:
                            this.FEnd.Y++;
                            this.FEnd.X = 0;
                            tempLine = (TLineData)(this.FStrings[this.FEnd.Y]);
                            break;
                    }
                }
                else
                {
                    this.SelEnd += 1;
                }
            }

            this.BeginUpdate();
            NotePad.Classes.Undo.TUndoData tempData = new NotePad.Classes.Undo.TUndoData();
            tempData.Position = this.FStart.Position;
            tempData.SelStartBefore = this.FStart.Position;
            tempData.SelEndBefore = this.FStart.Position;
            tempData.CaretAfter = this.FStart.Position;

            // Box mode is switched off while reading SelText, so Deleted is the plain run between
            // the offsets rather than per-line slices with added CRLF.
            bool saveBoxMode = this.FBoxMode;
            this.FBoxMode = false;
            tempData.Deleted = this.SelText;
            this.FBoxMode = saveBoxMode;

            tempData.Added = "";
            this.DeleteString(false);
            this.InsertString("", false);
            this.FNotePadUndo.Add(tempData);

            this.WrapFast();
            this.EndUpdate();
        }

        /// <summary>
        /// Backspace handling. FEnd moves back over one character, or over a whole line end when
        /// the caret is at column 0 and the line above has one. At a soft wrap it first moves to
        /// the end of the piece above. At the very start of the text nothing happens. FEnd ends
        /// below FStart, so Position and CaretAfter use FEnd's offset, where the caret lands.
        /// </summary>
        public void InputBackKey()
        {
            if (this.FStart.Position != this.FEnd.Position)
            {
                this.SelText = "";
                return;
            }

            this.FEnd = this.FStart;

            TLineData tempLine;

            while (this.FStart.Position == this.FEnd.Position)
            {
                if (this.FEnd.X == 0)
                {
                    if (this.FEnd.Y == 0)
                    {
                        this.FEnd = this.FStart;
                        return;
                    }

                    tempLine = (TLineData)(this.FStrings[this.FEnd.Y - 1]);
                    switch (tempLine.LineEnd)
                    {
                        case TLineEnd.leCR:
                        case TLineEnd.leLF:
                            this.SelEnd -= 1;
                            break;
                        case TLineEnd.leCRLF:
                            this.SelEnd -= 2;
                            break;
                        default:
                            this.FEnd.Y--;
                            this.FEnd.X = tempLine.Length;
                            break;
                    }
                }
                else
                {
                    this.SelEnd -= 1;
                }
            }

            this.BeginUpdate();
            NotePad.Classes.Undo.TUndoData tempData = new NotePad.Classes.Undo.TUndoData();
            tempData.Position = this.FEnd.Position;
            tempData.SelStartBefore = this.FStart.Position;
            tempData.SelEndBefore = this.FStart.Position;
            tempData.CaretAfter = this.FEnd.Position;

            bool saveBoxMode = this.FBoxMode;
            this.FBoxMode = false;
            tempData.Deleted = this.SelText;
            this.FBoxMode = saveBoxMode;

            tempData.Added = "";
            this.DeleteString(false);
            this.InsertString("", false);
            this.FNotePadUndo.Add(tempData);

            this.WrapFast();
            this.EndUpdate();
        }

        /// <summary>
        /// Indents by adding a tab to each line, or unindents by removing one leading tab, across
        /// the logical lines a selection touches, as one undoable replacement. Returns false
        /// without changes in box mode, with no selection, or when a one-line selection does not
        /// span exactly a whole line. Otherwise it returns true, even if no line had a tab to
        /// remove.
        /// </summary>
        public bool DoTabIndent(bool unindent)
        {
            if (this.FBoxMode)
            {
                return false;
            }

            if (this.FEnd.Position == this.FStart.Position)
            {
                return false;
            }

            if (this.FStart.Y == this.FEnd.Y)
            {
                if (this.FStart.X == 0)
                {
                    if (((TLineData)(this.FStrings[this.FEnd.Y])).Length != this.FEnd.X)
                    {
                        return false;
                    }
                }
                else if (this.FEnd.X == 0)
                {
                    if (((TLineData)(this.FStrings[this.FStart.Y])).Length != this.FStart.X)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            this.BeginUpdate();
            TCaretPosition TempRangeA;
            TCaretPosition TempRangeB;

            if (this.FEnd.Position > this.FStart.Position)
            {
                TempRangeA = this.FStart;
                TempRangeB = this.FEnd;
            }
            else
            {
                TempRangeA = this.FEnd;
                TempRangeB = this.FStart;
            }

            // Moves the lower end to the start of its logical line: back to column 0, then up
            // through leWrap pieces.
            int oldEnd = TempRangeA.Position;
            TempRangeA.Position -= TempRangeA.X;
            int Counter;
            Counter = TempRangeA.Y;

            while ((Counter > 0) && (((TLineData)(this.FStrings[Counter - 1])).LineEnd == TLineEnd.leWrap))
            {
                Counter--;
                TempRangeA.Position -= ((TLineData)(this.FStrings[Counter])).Length;
            }

            int oldStart = TempRangeB.Position;
            // An upper end at column 0 leaves its own line out unless the line above is a
            // soft-wrapped piece. Otherwise the range runs to the end of the line. In both cases
            // it then extends through leWrap pieces to the end of the logical line.
            if (TempRangeB.X == 0)
            {
                Counter = TempRangeB.Y - 1;
            }
            else
            {
                TempRangeB.Position += ((TLineData)(this.FStrings[TempRangeB.Y])).Length - TempRangeB.X;
                Counter = TempRangeB.Y;
            }

            while (Counter < this.FStrings.Count && ((TLineData)(this.FStrings[Counter])).LineEnd == TLineEnd.leWrap)
            {
                Counter++;
                TempRangeB.Position += ((TLineData)(this.FStrings[Counter])).Length;
            }

            // The selection is reset only when it actually grew.
            if (TempRangeA.Position < oldEnd || TempRangeB.Position > oldStart)
            {
                this.SelStart = TempRangeA.Position;
                this.SelEnd = TempRangeB.Position;
            }

            this.RedrawCurrent();

            string tempString = this.SelText;
            bool LinedUp = false;

            StringCollection tempStrings = new StringCollection();
            int tempLength = 0;

            Counter = 0;
            // Splits the selection into lines that keep their terminators, with CRLF kept as one,
            // plus a last piece without a terminator.
            while (Counter < tempString.Length)
            {
                char tempChar = tempString[Counter];

                if (tempChar == '\n' || tempChar == '\r')
                {
                    if (tempChar == '\r' && Counter + 1 < tempString.Length)
                    {
                        if (tempString[Counter + 1] == '\n')
                        {
                            Counter++;
                        }
                    }

                    tempStrings.Add(tempString.Substring(tempLength, Counter - tempLength + 1));
                    tempLength = Counter + 1;
                }
                else if (Counter == tempString.Length - 1)
                {
                    tempStrings.Add(tempString.Substring(tempLength, Counter - tempLength + 1));
                }

                Counter++;
            }

            if (unindent)
            {
                // Removes only one leading tab per line; lines that start with spaces are left
                // unchanged.
                for (Counter = 0; Counter < tempStrings.Count; Counter++)
                {
                    string tempStr = tempStrings[Counter];
                    if (tempStr.Length > 0)
                    {
                        if (tempStr[0] == '\t')
                        {
                            LinedUp = true;
                            tempStrings[Counter] = tempStr.Substring(1, tempStr.Length - 1);
                        }
                    }
                }
            }
            else
            {
                // Adds a tab to each line except lines made only of a line end.
                for (Counter = 0; Counter < tempStrings.Count; Counter++)
                {
                    string tempStr = tempStrings[Counter];
                    if (tempStr.Length > 0)
                    {
                        if (tempStr[0] != '\r' && tempStr[0] != '\n')
                        {
                            LinedUp = true;
                            tempStrings[Counter] = "\t" + tempStr;
                        }
                    }
                }
            }

            if (LinedUp)
            {
                StringBuilder tempRtn = new StringBuilder(tempString.Length);

                for (Counter = 0; Counter < tempStrings.Count; Counter++)
                {
                    tempRtn.Append(tempStrings[Counter]);
                }

                // SelText leaves the caret after the new text. Moving SelStart back to the old
                // lower offset makes the reindented block the selection again.
                Counter = Math.Min(this.SelStart, this.SelEnd);
                this.SelText = tempRtn.ToString();
                this.SelStart = Counter;
                this.RedrawCurrent();
            }

            this.EndUpdate();
            return true;
        }
    }
}
