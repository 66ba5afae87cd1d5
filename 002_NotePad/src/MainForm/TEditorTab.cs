/*
 * A tab page that holds one TNotePad editor for one document and keeps that document's path and
 * save encoding. The constructor attaches the tab to its TPageControl, wires the editor's events
 * and loads the document. Loads, edits, focus and saves all end in ChangeTitle, which refreshes
 * the window caption, status bar, tab text and modified icon. Saving writes through
 * TextFileEncoding with FSaveCode, falling back to a save-as dialog when the file does not exist.
 * TabCanClose asks before a modified tab may go.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using NotePad;
using funcs = EditorDialogs.Classes.funcs;
using EncodingOperation;

namespace MainForm
{
    class TEditorTab:System.Windows.Forms.TabPage
    {
       public NotePad.TNotePad Editor;
       /// <summary>
       /// Empty for a text not yet saved; set it through DocPath so the tool tip follows.
       /// </summary>
       public string FDocPath;
       public TPageControl FParent;
       /// <summary>
       /// Encoding used when saving and shown in the title; after each load, an fcAuto result is
       /// stored as fcANSI.
       /// </summary>
       EncodingOperation.TFileCode FSaveCode;
       /// <summary>
       /// One dialog per tab, so its path and filter choice carry over between saves of this tab.
       /// </summary>
       public EncodingOperation.EncodingOpenSave SaveDlg;       

       /// <summary>
       /// PathName may be empty for a new text but not null, since the DocPath setter reads its
       /// Length.
       /// </summary>
       public TEditorTab(TPageControl AParent, string PathName, EncodingOperation.TFileCode code)
       {
	       base.BorderStyle = BorderStyle.Fixed3D;
		   this.Editor = new NotePad.TNotePad();
           this.Editor.Parent = this;
           Editor.Dock = DockStyle.Fill;
           this.Editor.ContextMenu = Prinelor.FPrinelorTabForm.FEditorContext;
		   this.DocPath = PathName;
		   this.Text = funcs.TabShort(PathName);
           this.FSaveCode = code;
           this.SaveDlg = new EncodingOperation.EncodingOpenSave();
           SaveDlg.Filter = "すべてのファイル\0*.*\0\0";
           
           // FParent must be set before DocLoad, which selects this tab through it.
           base.Parent = AParent;
           this.FParent = AParent;
           FParent.SelectedTab = this;
		   Editor.Changed +=new System.EventHandler(Editor_Changed);
           Editor.Enter +=new System.EventHandler(Editor_Enter);
           Editor.MouseMove +=new MouseEventHandler(Editor_MouseMove);
           Editor.FilesDroped +=new FileDropEventHandler(Editor_FilesDroped);
           base.Enter +=new System.EventHandler(TEditorTab_Enter);
           Prinelor.SetTabMode(Editor); 
           DocLoad(FSaveCode);
		   Editor_Enter(this, System.EventArgs.Empty);
		   Editor.Focus();
	   }
       
       protected override void Dispose(bool disposing)
	   {
		   // When this tab is selected and others remain, selection moves to its left neighbour,
		   // or to the second tab when this is the first. Closing selected tab 2 of four selects
		   // tab 1; closing tab 0 selects the old tab 1.
		   if (FParent.TabCount != 1)
		   {
			   int I = FParent.IndexOfTab(this);
			   if (FParent.SelectedIndex == I)
			   {
				   if (I == 0)
				   {
					   FParent.SelectedTab = FParent.TabPages[1];
				   }
				   else
				   {
					   FParent.SelectedTab = FParent.TabPages[I - 1];
				   }
			   }
		   }
		   FParent.TabPages.Remove(this);
		   Editor.Dispose();
           base.Dispose(disposing);
	   }

       private void ChangeTitle(String Value)
       {
           int L;
           String s;
           // scode is appended to both the window caption and the status bar; passing the path
           // here also updates DocPath and its tool tip.
           string scode = EncodingOperation.TextFileEncoding.FileCodeToString(FSaveCode);
           DocPath = Value;
           if (Value.Length > 0)
           {
              s = System.IO.Path.GetFileName(Value);
           }
           else
           {
           s = "新規テキスト";
           }
           if (Editor.Modified == true)
           {
              s = "*" + s;
		   }
           Prinelor.FPrinelorTabForm.Text = s + scode + " - ぎょえ";
           Prinelor.FPrinelorTabForm.SetStatusBarCode(scode);
           if (Value.Length > 0)
           {
              s = funcs.TabShort(Value);
           }
           else
           {
              s = "新規テキスト";
           }
           if (Editor.Modified == true)
           {
              s = "*" + s;
           }
           // Text and ImageIndex are assigned only when they differ; the image index is 1 for a
           // modified text and 0 otherwise.
           if (!this.Text.Equals(s))
           {
               Text = s;
           }
           if (Editor.Modified == true)
           {
               L = 1;
           }
           else
           {
               L = 0;
           }
           if (ImageIndex != L)
           {
               ImageIndex = L;
           }
       }

       public void DocLoad(EncodingOperation.TFileCode code)
       {
		   NotePad.TWordWrap WW;
		   if (FDocPath != "")
		   {
            
			   // A placeholder is shown with word wrap and mode reset, and Update paints it at
			   // once, before the file is read; wrap is restored after loading.
			   Editor.LoadFromString("読み込み中...");
			   WW = Editor.WordWrap;
			   Editor.WordWrap = NotePad.TWordWrap.None;
			   Editor.SetModeFromPath("");
			   FParent.SelectedTab = this;
			   Editor.Update();
			   Editor.SetModeFromPath(FDocPath);
			   // code is passed by reference, so whatever LoadFromFile leaves in it decides the
			   // save code below.
			   Editor.LoadFromString(TextFileEncoding.LoadFromFile(FDocPath, ref code, true));
			   Editor.WordWrap = WW;
		   }
		   if (code == TFileCode.fcAuto)
		   {
			   this.FSaveCode = TFileCode.fcANSI;
		   }
		   else
		   {
			   this.FSaveCode = code;
		   }
		   ChangeTitle(DocPath);
           Prinelor.FPrinelorTabForm.Restore();
       }
       public void DocLoadString(string s)
	   {
		   this.Editor.LoadFromString(s);
		   // Text not read from a file gets the ANSI save code.
		   this.FSaveCode = EncodingOperation.TFileCode.fcANSI;
		   ChangeTitle(this.DocPath);
           Prinelor.FPrinelorTabForm.Restore();
	   }

       public void DocReload(EncodingOperation.TFileCode code)
       {
		   NotePad.TWordWrap WW;
		   FParent.SelectedTab = this;

		   // The end of the current selection, restored as the caret position after the reload.
		   int SelStart = Editor.SelectionStart + Editor.SelectionLength;

		   if (System.IO.File.Exists(this.FDocPath) == false)
		   {
			   MessageBox.Show("ファイルが存在しません！", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
			   return;
		   }
		   if (Editor.Modified == true && MessageBox.Show("変更を無視して開き直しますか？", this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
		   {
			   return;
		   }
		   // fcAuto means the reload reuses the current save encoding.
		   if (code == EncodingOperation.TFileCode.fcAuto)
		   {
			   code = this.FSaveCode;
		   }
		   Editor.LoadFromString("読み込み中...");
		   WW = Editor.WordWrap;
		   Editor.WordWrap = NotePad.TWordWrap.None;
		   Editor.SetModeFromPath("");
		   Editor.Update();
		   Editor.SetModeFromPath(this.FDocPath);
		   Editor.LoadFromString(TextFileEncoding.LoadFromFile(this.FDocPath, ref code, true));
		   Editor.WordWrap = WW;
		   if (code == TFileCode.fcAuto)
		   {
			   FSaveCode = TFileCode.fcANSI;
		   }
		   else
		   {
			   FSaveCode = code;
		   }
           Prinelor.FPrinelorTabForm.AddFileHist(FDocPath);
		   ChangeTitle(FDocPath);
           Prinelor.FPrinelorTabForm.Restore();
		   Editor.SelectionStart = SelStart;
       }

       private void Editor_Changed(object sender, System.EventArgs e)
       {
		   ChangeTitle(DocPath);
		   Prinelor.SetEditButton(Editor);
       }

       private void Editor_Enter(object sender, System.EventArgs e)
	   {
		   Prinelor.FocusedEditor = Editor;
		   ChangeTitle(DocPath);
		   Prinelor.FPrinelorTabForm.ActionWindowIsEditor(true);
		   Prinelor.SetEditButton(Editor);
		   System.GC.Collect();
	   }

       private void Editor_FilesDroped(object sender, FileDropEventArgs e)
       {
           for (int I = 0; I < e.Files.Length; I++)
           {
		       // Dropped paths are only queued on Prinelor.FAcceptedList; nothing here opens them.
		       Prinelor.FAcceptedList.Add(e.Files[I]);
           }
       }

       private void Editor_MouseMove(object sender, MouseEventArgs e)
       {
           // The tab's tool tip is the full path or the unsaved-text message set by DocPath.
           Prinelor.FPrinelorTabForm.SetStatusBarHint(this.ToolTipText);
       }

       public void OpenDocFolder()
       {
		   // An exception from the path handling shows the same message as a missing folder.
		   try
		   {
			   string Directory = System.IO.Path.GetDirectoryName(this.FDocPath);
			   if (System.IO.Directory.Exists(Directory))
			   {
				   Prinelor.FPrinelorTabForm.AcceptFolder(Directory);
			   }
			   else
			   {
				   MessageBox.Show("ファイルが存在しません！", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
			   }
		   }
		   catch
		   {
			   MessageBox.Show("ファイルが存在しません！", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
		   }
	   }

       /// <summary>
       /// True when the text is unmodified, the user declines to save, or the save succeeds. False
       /// on Cancel or when the save itself is cancelled.
       /// </summary>
       public bool TabCanClose()
       {
           if (Editor.Modified == true)
           {
               // Selected first so the prompt refers to a visible tab.
               FParent.SelectedTab = this;
               string s = null;
               if (FDocPath.Length > 0)
               {
                   s = System.IO.Path.GetFileName(FDocPath);
               }
               else
               {
                   s = "新規テキスト";
               }
               switch (MessageBox.Show("変更を保存しますか？", s, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
               {
                   case DialogResult.Yes:
                       return TabSaved();
                   case DialogResult.No:
                       return true;
               }
               return false;
           }
           return true;
       }

       public bool TabSaved()
       {
           // A new text's empty path fails this check, so it goes through the save-as dialog.
           if (System.IO.File.Exists(FDocPath))
           {
               TextFileEncoding.SaveToFile(FDocPath, Editor.Text, FSaveCode);
               Editor.Modified = false;
               Editor.ScrollToCaret();
               Prinelor.SetEditButton(Editor);
               Prinelor.FPrinelorTabForm.AddFileHist(FDocPath);
               Win32API.SHAddToRecentDocs(3u, FDocPath);
               ChangeTitle(FDocPath);
               return true;
           }
           return TabSavedAs();
       }

       public bool TabSavedAs()
	   {
           if (System.IO.File.Exists(FDocPath))
           {
               SaveDlg.PathName = FDocPath;
           }
           else
           {
               SaveDlg.PathName = "";
           }
           if (!SaveDlg.SaveExecute(Prinelor.FPrinelorTabForm.Handle))
           {
               return false;
           }
           // fcAuto from the dialog keeps the current save encoding.
           if (SaveDlg.CodePage != EncodingOperation.TFileCode.fcAuto)
           {
               FSaveCode = SaveDlg.CodePage;
           }
           EncodingOperation.TextFileEncoding.SaveToFile(SaveDlg.PathName, Editor.Text, FSaveCode);
           Editor.Modified = false;
           Editor.ScrollToCaret();
           Prinelor.SetEditButton(Editor);
           Prinelor.FPrinelorTabForm.AddFileHist(SaveDlg.PathName);
           // ChangeTitle stores the chosen path in DocPath, so later saves go to the new file.
           ChangeTitle(SaveDlg.PathName);
           return true;
        }

       private void TEditorTab_Enter(object sender, System.EventArgs e)
       {
           Editor.Focus();
       }

       public string DocPath
       {
           get{return FDocPath;}
           set
           {
               FDocPath = value;
               if (value.Length > 0)
               {
                   ToolTipText = value;
               }
               else
               {
                   ToolTipText = "未保存の新規テキスト"; 
               }
           }
       }

       public EncodingOperation.TFileCode SaveCode
       {
           get{return FSaveCode;}
           set{FSaveCode = value;}
       }
    }
}
