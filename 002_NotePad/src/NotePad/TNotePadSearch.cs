/*
 * Holds one shared search state in static fields: the find and replace strings, option flags, and
 * a compiled regex that Search or Replace rebuilds when the pattern or options change. Search and
 * Replace keep the given editor in FEditor for the call, escape plain text into a pattern, and
 * call ExecuteSearch, which matches from the current selection and selects the hit. Highlighting
 * is separate: SearchHighlights collects matches of a second regex over a range of lines, and
 * DoHighlightLine marks the matched characters in the shared line token buffer. ClearHighlight and
 * HighlightEnabled decide whether highlights show, and HighlightEnableChanged reports changes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using NotePad.Classes.Strings;
using NotePad.Classes.Win32API;

namespace NotePad
{   
   /// <summary>
   /// Search, replace and search highlighting for TNotePad.
   /// </summary>
   public class TNotePadSearch: NotePad.Classes.Parser.ParserConsts
   {
      #region variables
      /// <summary>
      /// Set only while Search or Replace runs. ExecuteSearch reads it without a null check, so it
      /// must only be reached through those two methods; the ClearHighlight setter repaints only
      /// while it is set.
      /// </summary>
      static TNotePad FEditor=null;      
      
      static string FFindString="";
      static string FReplaceString="";

      static bool FsoConfirm=true;
      static bool FsoIgCase=true;
      static bool FsoRegEx=false;
      static bool FsoDown=true;

      /// <summary>
      /// The empty starting pattern has no options, while Search and Replace always add Multiline
      /// and Compiled. So the first call always compiles a new regex, even for an empty find
      /// string.
      /// </summary>
      static Regex FRegEx=new Regex("");
      /// <summary>
      /// Escapes every ASCII punctuation character but the underscore, a word character that the
      /// regex engine refuses to see escaped, with a backslash so plain-text searches match
      /// literally; "a.b" becomes "a\.b".
      /// </summary>
      static Regex FRegFromString=new Regex(@"([\!-\/\:-\@\[-\^\`\{-\~])",RegexOptions.Singleline|RegexOptions.IgnoreCase|RegexOptions.Compiled);
      /// <summary>
      /// Each dollar sign is rewritten as "$$$1", which is a literal dollar followed by the group.
      /// So a plain replacement "$5" becomes "$$5", and Match.Result turns that back into the
      /// literal "$5".
      /// </summary>
      static Regex FRepFromString=new Regex(@"(\$)",RegexOptions.Singleline|RegexOptions.IgnoreCase|RegexOptions.Compiled);

      /// <summary>
      /// Same pattern as FRegEx but without RightToLeft, so highlights are always collected left to
      /// right. Its empty starting pattern keeps HighlightEnabled false until a search builds one.
      /// </summary>
      static Regex FHighlightRegEx=new Regex("");
      /// <summary>
      /// Matches found in the text slice that starts at offset FHighlightStart; null means no
      /// highlighting.
      /// </summary>
      static MatchCollection FHighlights=null;
      static int FHighlightStart=0;
      static bool FClearHighlight=false;       

      public static event EventHandler HighlightEnableChanged
      {
         // Synchronized on a static accessor locks on the type, so concurrent subscribers cannot
         // lose an update to the delegate.
         [MethodImpl(MethodImplOptions.Synchronized)]
         add {FHighlightEnableChanged+=value;}
         [MethodImpl(MethodImplOptions.Synchronized)]
         remove {FHighlightEnableChanged-=value;}
      }

      private static EventHandler FHighlightEnableChanged;
      #endregion variables

      #region properties
      /// <summary>
      /// Scratch values shared by Search and Replace; each call overwrites them before use.
      /// </summary>
      private static string AFindString;
      private static RegexOptions RO;

      public static string FindString
      {
         get {return FFindString;}
         set {FFindString=value;}
      }

      public static string ReplaceString
      {
         get {return FReplaceString;}
         set {FReplaceString=value;}
      }

      public static bool soConfirm
      {
         get {return FsoConfirm;}
         set {FsoConfirm=value;}
      }

      public static bool soDown
      {
         get {return FsoDown;}
         set {FsoDown=value;}
      }

      public static bool soIgCase
      {
         get {return FsoIgCase;}
         set {FsoIgCase=value;}
      }

      public static bool soRegEx
      {
         get {return FsoRegEx;}
         set {FsoRegEx=value;}
      }

      public static string HighlightText
      {
         // Always gives the escaped plain-text form of the find string, whatever soRegEx is set
         // to.
         get {return FRegFromString.Replace(FFindString,@"\$1");}
      }
      #endregion properties

      private static bool ExecuteSearch(
         out Match M
         )
      {
         M=null;
         try
         {
            // Start positions keep the current hit from being found again. For a selection at 10
            // with length 3, a downward search starts at 11. An upward (RightToLeft) search starts
            // at 12, so only matches ending at or before 12 count. A negative length is traced the
            // same way: start 13 with length -3 gives 11 and 12.
            if (FEditor.SelectionLength>0)
            {               
               if (FsoDown)
                  M=FRegEx.Match(FEditor.Text,FEditor.SelectionStart+1);
               else
                  M=FRegEx.Match(FEditor.Text,FEditor.SelectionStart+FEditor.SelectionLength-1);
            }
            else
               if (FEditor.SelectionLength<0)
            {               
               if (FsoDown)
                  M=FRegEx.Match(FEditor.Text,FEditor.SelectionStart+FEditor.SelectionLength+1);
               else
                  M=FRegEx.Match(FEditor.Text,FEditor.SelectionStart-1);
            }
            else
               M=FRegEx.Match(FEditor.Text,FEditor.SelectionStart);
            // Empty matches are skipped, so a pattern like "a*" selects only a non-empty hit. If
            // only empty matches remain, the search fails.
            while (M.Success && (M.Length==0))
            {
               M=M.NextMatch();
            }
            if (M.Success)
            {
               FEditor.SelectionStart=M.Index;
               FEditor.SelectionLength=M.Length;
               return true;
            }
            return false;
         }
         catch(Exception E)
         {
            // Matching errors such as a regex timeout end up here and give false instead of
            // propagating.
            System.Windows.Forms.MessageBox.Show(E.Message,E.HelpLink);
            return false;
         }         
      }

      /// <summary>
      /// Executes the search.
      /// </summary>
      /// <param name="Editor">The TNotePad instance in which to execute the search.</param>
      public static bool Search(
         TNotePad Editor              
         )
      {
         FEditor=Editor;         

         // Plain text is escaped so it matches literally; for example "1+1" becomes "1\+1".
         if (FsoRegEx)
            AFindString=FFindString;
         else
            AFindString=FRegFromString.Replace(FFindString,@"\$1");

         // Multiline lets ^ and $ match at every line break. An upward search is done with
         // RightToLeft rather than by reversing the text.
         RO=RegexOptions.Multiline | RegexOptions.Compiled;
         if (FsoIgCase)
            RO = RO | RegexOptions.IgnoreCase;
         if (!FsoDown)
            RO= RO | RegexOptions.RightToLeft;

         // The regex is rebuilt only when the pattern or options change, and the editor repaints
         // so highlights follow the new pattern. A bad pattern ends in a message box and a false
         // result.
         if ((FRegEx.ToString()!=AFindString)||(FRegEx.Options!=RO))
         {
            try
            {
               FRegEx=new Regex(AFindString,RO);
               FHighlightRegEx=new Regex(AFindString,RO & (RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled));
            }
            catch(Exception E)
            {
               System.Windows.Forms.MessageBox.Show(E.Message,E.HelpLink);
               FEditor=null;
               return false;
            }
            FEditor.Invalidate();
         }

         // Any search turns highlighting back on. The assignment repaints the editor if the value
         // changed and always raises HighlightEnableChanged.
         ClearHighlight=false;

         Match M;
         bool Result=ExecuteSearch(out M);
         // Cleared so later ClearHighlight changes do not repaint an editor outside a search.
         FEditor=null;
         if (!Result)
            Win32API.MessageBeep(0);
         return Result;
      }

      /// <summary>
      /// Replaces the text in the TNotePad instance.
      /// </summary>
      /// <param name="Editor">TNotePad instance to replace the text in.</param>
      /// <param name="RepAll">True if all occurrences of the search text should be replaces.
      /// False if only the first occurrence should be replaced.</param>
      /// <param name="AppName">Caption of the message boxes.</param>
      public static int Replace(
         TNotePad Editor,
         bool RepAll,
         string AppName
         )
      {
         // Only replace-all increments Total, so single replace returns 0, and replace-all returns
         // hits visited rather than hits replaced.
         int Replaced=0;
         int Total=0;

         FEditor=Editor;
         
         if (FsoRegEx)
            AFindString=FFindString;
         else
            AFindString=FRegFromString.Replace(FFindString,@"\$1");

         RO=RegexOptions.Multiline | RegexOptions.Compiled;
         if (FsoIgCase)
            RO = RO | RegexOptions.IgnoreCase;
         if (!FsoDown)
            RO= RO | RegexOptions.RightToLeft;

         if ((FRegEx.ToString()!=AFindString)||(FRegEx.Options!=RO))
         {
            try
            {
               FRegEx=new Regex(AFindString,RO);
               FHighlightRegEx=new Regex(AFindString,RO & (RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled));
            }
            catch(Exception E)
            {
               System.Windows.Forms.MessageBox.Show(E.Message,E.HelpLink);
               FEditor=null;
               return 0;
            }
            FEditor.Invalidate();
         }

         ClearHighlight=false;

         if (!RepAll)
         {
            // Update paints any invalidation queued above before a confirmation dialog can cover
            // the editor.
            FEditor.Update();

            string S;
            // In regex mode the replacement keeps substitutions such as $1; plain mode protects
            // its dollar signs.
            if (FsoRegEx)
               S=FReplaceString;
            else
               S=FRepFromString.Replace(FReplaceString,@"$$$1");

            Match M;
            if (ExecuteSearch(out M))
            {
               // Expands substitutions against this particular match.
               string X=M.Result(S);
               if (!FsoConfirm || (MessageBox.Show(FEditor.SelectedText+"\r\nを\r\n"+X+"\r\nに置き換えますか？",AppName,MessageBoxButtons.YesNo)==DialogResult.Yes))
               {
                  if (FsoDown)
                     FEditor.SelectedText=X;
                  else
                  {
                     // Upward, the selection start is put back at the hit's left end. The next
                     // right-to-left search then begins there and leaves the inserted text behind
                     // it.
                     int Start=FEditor.SelectionStart;
                     FEditor.SelectedText=X;
                     FEditor.SelectionStart=Start;
                  }
               }
            }
            else
               Win32API.MessageBeep(0);
         }
         else
         {
            FEditor.Update();
            string S;
            if (FsoRegEx)
               S=FReplaceString;
            else
               S=FRepFromString.Replace(FReplaceString,@"$$$1");

            Match M;
            // Each pass searches from the current selection. After a replacement or a skipped hit
            // that selection lies at or past the previous hit, so the loop walks the text until no
            // non-empty match remains.
            while (ExecuteSearch(out M))
            {
               Total++;
               string X=M.Result(S);
               if (!FsoConfirm)
               {
                  if (FsoDown)
                     FEditor.SelectedText=X;
                  else
                  {
                     int Start=FEditor.SelectionStart;
                     FEditor.SelectedText=X;
                     FEditor.SelectionStart=Start;
                  }
                  Replaced++;
               }
               else
               {
                  // Yes replaces this hit, No skips it, and Cancel stops the loop.
                  DialogResult Answer=MessageBox.Show(FEditor.SelectedText+"\r\nを\r\n"+X+"\r\nに置き換えますか？",AppName,MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
                  if (Answer==DialogResult.Yes)
                  {
                     if (FsoDown)
                        FEditor.SelectedText=X;
                     else
                     {
                        int Start=FEditor.SelectionStart;
                        FEditor.SelectedText=X;
                        FEditor.SelectionStart=Start;
                     }
                     Replaced++;
                     // Repainting after each confirmed change shows it before the next dialog
                     // appears.
                     FEditor.Update();
                  }
                  else if (Answer==DialogResult.Cancel)
                     break;
               }
            }

            // Beeps when nothing matched; otherwise shows the found and replaced counts.
            if (Total==0)
               Win32API.MessageBeep(0);
            else
               MessageBox.Show(Total.ToString()+"箇所中\r\n"+Replaced.ToString()+"箇所置き換えました。",AppName);
         }
         FEditor=null;
         return Total;
      }

      public static bool ClearHighlight
      {
         get {return FClearHighlight;}
         set
         {
            // Repaints only on a real change and only when an editor is held. The event below
            // fires on every assignment, even when the value is unchanged.
            if (FClearHighlight!=value)
            {
               if (FEditor!=null)
                  FEditor.Invalidate();
            }
            FClearHighlight=value;
            if (FHighlightEnableChanged!=null)
            {
               FHighlightEnableChanged(null,EventArgs.Empty);
            }
         }            
      }

      public static bool HighlightEnabled
      {
         get
         {
            // Highlights show only when a highlight colour or a non-regular style is set, they are
            // not cleared, and a non-empty highlight pattern exists.
            return ((TNotepadFonts.ColorHighlight!=System.Drawing.Color.Empty) || (TNotepadFonts.StyleHighlight!=System.Drawing.FontStyle.Regular))
               && ((!ClearHighlight) && (FHighlightRegEx.ToString()!=""));
         }
      }

      internal static void SearchHighlights()
      {
         // Drops the matches so DoHighlightLine returns without marking anything.
         FHighlights=null;
      }

      internal static void SearchHighlights(
         TNotePadString target,
         int startLine,
         int endLine
         )
      {
         FHighlights=null;
         while ((startLine>0) && (target[startLine-1].LineEnd==TLineEnd.leWrap))
         {
            startLine--;
         }
         int Start=target[startLine].Start;
         while (target[endLine].LineEnd==TLineEnd.leWrap)
         {
            endLine++;
         }
         int End=target[endLine].Start+target[endLine].Length;
         // Only this slice is matched, so match indexes are relative to Start, which is stored in
         // FHighlightStart.
         string T=target.InternalSB.ToString(Start,End-Start);            
         FHighlights=FHighlightRegEx.Matches(T);
         FHighlightStart=Start;
      }

      internal static void DoHighlightLine(
         int start
         )
      {
         if (FHighlights==null)
            return;
         // Converts slice-relative indexes to positions in the line starting at start. A match at
         // 12 with FHighlightStart 100 and start 108 covers H = 4 onward.
         int Offset=start-FHighlightStart;         
         int MC=FHighlights.Count;
         for (int M=0;M<MC;M++)
         {
            for (int H=FHighlights[M].Index-Offset;
               H<FHighlights[M].Index+FHighlights[M].Length-Offset;
               H++)
            {
               // Positions outside the LineTokens buffer are skipped, so matches on other lines
               // leave this line untouched; covered cells get a fixed marker character.
               if ((H>=0) && (H<TNotePadString.LineTokens.Length))
                  TNotePadString.LineTokens[H]='\uEA60';            
            }
         }
      }
   }
}
