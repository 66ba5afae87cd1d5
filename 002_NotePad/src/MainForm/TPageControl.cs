/*
 * A top-docked, multiline tab strip of flat buttons holding editor tabs and a grep tab. It turns
 * mouse input into tab actions: middle click closes the clicked tab and keeps the previous
 * selection, right click selects the tab and shows the main form's context menu, and drops are
 * forwarded to the main form. It manages tab lifetimes: CreateChild reloads an already open path
 * instead of duplicating it, and Closed asks an editor tab before disposing it. AllClosed closes
 * unmodified tabs first and then asks the rest. When the strip gains focus or the selection
 * changes, focus moves to the selected editor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using NotePad;
using CustomControls;

namespace MainForm {
	internal class TPageControl : TCustomTabControl {

        /// <summary>
        /// The native rectangle read from and written to LParam in WndProc. The field order must
        /// stay Left, Top, Right, Bottom to match the marshalled layout.
        /// </summary>
        internal struct TRect {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

		public TPageControl() : base(){
			Appearance = TabAppearance.FlatButtons;
			Dock = DockStyle.Top;
			Multiline = true;
			ShowToolTips = true;
			TabStop = false;
			
			this.LongHintChanged += new EventHandler(TPageControl_LongHintChanged);
			this.MouseDown += new MouseEventHandler(TPageControl_MouseDown);
			this.MouseUp += new MouseEventHandler(TPageControl_MouseUp);
			this.DragDrop += new DragEventHandler(TPageControl_DragDrop);
		}

		private void TPageControl_LongHintChanged(object sender, EventArgs e) {
			Prinelor.FPrinelorTabForm.SetStatusBarHint(LongHint);
		}

		/// <summary>
		/// A middle click on a non-current tab closes it and restores the previous selection, which
		/// the removal may have changed. If that leaves no tabs, the main form opens a new
		/// document.
		/// </summary>
		private void TPageControl_MouseDown(Object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Middle) {
				TabPage page = TabFromPoint(new Point(e.X, e.Y));
                TabPage current = SelectedTab;
                if (page == current) {
                    if (page != null) Closed(page);
				} else {
					if (page != null) Closed(page);
					SelectedTab = current;
				}
                if (TabCount == 0) Prinelor.FPrinelorTabForm.ActionNew();
			} else if (e.Button == MouseButtons.Right) {
				TabPage page = TabFromPoint(new Point(e.X, e.Y));
				if (page != null) {
					SelectedTab = page;
				}
			}
		}

		private void TPageControl_MouseUp(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Right) {
                // Shown wherever the right button is released, whether or not the pointer is over
                // a tab.
                Prinelor.FPrinelorTabForm.ContextMenuTab.Show(this, new Point(e.X, e.Y));
			}
		}

		private void TPageControl_DragDrop(object sender, DragEventArgs e) {
            if (e.Effect != DragDropEffects.None) {
                Prinelor.FPrinelorTabForm.TPrinelorTabForm_DragDrop(sender, e);
			}
		}

        protected override void WndProc(ref System.Windows.Forms.Message m) {
            base.WndProc(ref m);
            // After the base handler runs, the rectangle is widened by 4 on each side, raised 2 at
            // the top and extended 4 at the bottom. For example, {10,20,100,200} becomes
            // {6,18,104,204}.
            if (m.Msg == 0x1328) {
                // Tabの座標を修正する
                TRect tdrect = (TRect)Marshal.PtrToStructure(m.LParam, typeof(TRect));
                tdrect.Left -= 4;
                tdrect.Top -= 2;
                tdrect.Right += 4;
                tdrect.Bottom += 4;
                Marshal.StructureToPtr(tdrect, m.LParam, true);
            } else if (m.Msg == 0x0203) {
                TEditorTab Tab = SelectedTab as TEditorTab;
                if (Tab != null) Tab.DocReload(EncodingOperation.TFileCode.fcNONE);
            }
        }

        protected override void OnGotFocus(EventArgs e) {
            base.OnGotFocus(e);
            this.FocusToControl();
        }

		protected override void OnSelectedIndexChanged(EventArgs e) {
			base.OnSelectedIndexChanged(e);
			this.FocusToControl();
		}

		/// <summary>
		/// Errors while focusing are swallowed, and non-editor tabs such as grep are left alone.
		/// </summary>
		public void FocusToControl() {
			try {
				if (Handle == IntPtr.Zero) return;
				TabPage page = SelectedTab;
				if (page == null) return;
				if (page is TEditorTab) {(page as TEditorTab).Editor.Focus();}
			} catch {}
		}

		/// <summary>
		/// Returns null when an editor tab already has this exact, case-sensitive path; that tab is
		/// reloaded with the given code instead. An empty path always creates a new tab, so callers
		/// must handle both outcomes.
		/// </summary>
		public TEditorTab CreateChild(String PathName, EncodingOperation.TFileCode code) {
            if (PathName != "") {
                int count = this.TabCount;
                for (int i = 1; i <= count; i++) {
                    if (TabPages[i - 1] is TEditorTab) {
                        String path = (TabPages[i - 1] as TEditorTab).DocPath;
                        if (path.Length > 0 && path.Equals(PathName)) {
                            (this.TabPages[i - 1] as TEditorTab).DocReload(code);
                            return null;
                        }
                    }
                }
            }
            // 新しく開く
            TEditorTab tab = new TEditorTab(this, PathName, code);
            return tab;
        }

		/// <summary>
		/// Editor tabs are disposed only if TabCanClose agrees, and the result is returned. Any
		/// other page is treated as the grep tab and disposed without asking.
		/// </summary>
		public Boolean Closed(TabPage page) {
            if (page is TEditorTab) {
                Boolean ret = (page as TEditorTab).TabCanClose();
                if (ret) (page as TEditorTab).Dispose();
                System.GC.Collect();
                return ret;
            } else {
                (page as TGrepTab).Dispose();
                System.GC.Collect();
                return true;
            }
		}
		
		public Boolean AllClosed() {
            // Modifiedが false なものが残っていたら移動しておかないと、
            // AccessViolationになる。
            int i = 0;
            // The index advances only past modified tabs, because closing a tab shifts the next
            // one into position i.
            while (i < TabCount) {
                TabPage page = TabPages[i];
                Boolean ok;
                if (page is TEditorTab)
                    ok = !(page as TEditorTab).Editor.Modified;
                else
                    ok = true;
                if (ok) Closed(page); else i++;
            }
            // Stops at the first editor that refuses to close and returns false, leaving that tab
            // and those after it open.
            while (TabCount > 0) {
                TabPage page = TabPages[0];
                if (page is TEditorTab) {
                    if (!Closed(page)) return false;
                } else {
                    Closed(page);
                }
            }
            return true;
		}
		
		/// <summary>
		/// Counts editor tabs and outputs the editor of the last one. For tabs [editor A, grep,
		/// editor B], it returns 2 with B's editor; with none, it returns 0 and null.
		/// </summary>
		public int EditorCount(out NotePad.TNotePad LastEditor) {
            int ret = 0;
            LastEditor = null;
            int count = TabCount;
            for (int i = 1; i <= count; i++) {
                if (TabPages[i-1] is TEditorTab)
                {
                    ret += 1;
                    LastEditor = (TabPages[i - 1] as TEditorTab).Editor;
                }
            }
            return ret;
		}

		public TGrepTab GetGrepTab() {
            int count = TabCount;
            for (int i = 0; i < count; i++) {
                if (TabPages[i] is TGrepTab) return (TabPages[i] as TGrepTab);
            }
            return null;
		}

		/// <summary>
		/// Reuses an existing grep tab instead of creating a second one, and selects it either way.
		/// </summary>
		public TGrepTab CreateGrep() {
            TGrepTab Grep = GetGrepTab();
            if (Grep == null) {
                Grep = new TGrepTab(this);
            }
            SelectedTab = Grep;
            return Grep;
		}

		/// <summary>
		/// Returns the first editor tab whose DocPath exactly equals pathName. Unlike CreateChild,
		/// it does not skip empty paths.
		/// </summary>
		public TEditorTab TabFromPath(String pathName) {
            int count = TabCount;
            for (int i = 0; i < count; i++) {
                TEditorTab ret = TabPages[i] as TEditorTab;
                if (ret != null) {
                    if (ret.DocPath.Equals(pathName)) return ret;
                }
            }
            return null;
		}
	}
}
