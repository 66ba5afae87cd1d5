/*
 * Makes a tab strip whose tabs can be reordered by dragging, and which publishes the tool tip of
 * the tab under the mouse as LongHint. A left press records the tab under the cursor, and the next
 * move with the button held starts a drag carrying that page. A drop on another tab moves the page
 * there through MoveTab. Other data dragged over the strip restarts a one-shot timer whenever the
 * point changes, so resting for half a second selects the tab underneath. Pressing and then
 * releasing the right button during a drag cancels it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CustomControls
{
    class TCustomTabControl:System.Windows.Forms.TabControl
    {
        /// <summary>
        /// Backing delegate for LongHintChanged; OnMouseMove invokes it only when the hint text
        /// actually changes.
        /// </summary>
        private event System.EventHandler h;
        public event System.EventHandler LongHintChanged
        {
            add { h = (System.EventHandler)System.Delegate.Combine(h, value);}
            remove
            {
                h = (System.EventHandler)System.Delegate.Remove(h, value);
            }
        }
        
        //ドラッグ＆ドロップによるタブの移動に対応するために
        private object FDDTab;
        /// <summary>
        /// One-shot timer: OnDragOver starts it, and its own tick, a drag leave or a drop stops it.
        /// </summary>
        private System.Windows.Forms.Timer Timer1;
        private System.Drawing.Point FOldPoint;

        private void Timer1_Tick(object sender, System.EventArgs e)
        {
            TabPage Page = this.TabFromPoint(this.FOldPoint);
            if (Page != null)
            {
                this.SelectedTab = Page;
            }
            Timer1.Stop();
        }

        protected override void OnDragLeave(System.EventArgs e)
        {
            base.OnDragLeave(e);
            Timer1.Stop();
        }

        public TCustomTabControl()
        {
            Timer1 = new System.Windows.Forms.Timer();
            Timer1.Interval = 500;
            Timer1.Tick += new System.EventHandler(Timer1_Tick);
            // The control gets no drag events without this, neither for moving tabs nor for hover
            // selection.
            AllowDrop = true;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            Timer1.Stop();
            // A dragged tab dropped on another tab moves there.
            TabPage page = drgevent.Data.GetData(typeof(TabPage)) as TabPage;
            if (page != null)
            {
                // Drop coordinates are in screen space, so they are converted before hit testing;
                // a drop off every tab yields null, which MoveTab ignores.
                MoveTab(page, TabFromPoint(PointToClient(new Point(drgevent.X, drgevent.Y))));
            }
        }

        /// <summary>
        /// Moves page to the place of target (a tab of this control).
        /// </summary>
        public void MoveTab(TabPage page, TabPage target)
        {
            // The index is taken before removal. With tabs A B C, moving A onto C gives index 2,
            // removal leaves B C, and insertion yields B C A; moving C onto A gives C A B.
            int index = IndexOfTab(target);
            if (target == null || page == target || IndexOfTab(page) < 0)
            {
                return;
            }
            // Mono shows the page it selects on Remove and never hides it again, so nothing is
            // selected while the page moves.
            SelectedIndex = -1;
            TabPages.Remove(page);
            TabPages.Insert(index, page);
            SelectedTab = page;
        }

        /// <summary>
        /// A tab dragged here can be dropped; anything else dragged over the strip selects the tab
        /// under it after a moment.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            if (drgevent.Data.GetDataPresent(typeof(TabPage)))
            {
                drgevent.Effect = DragDropEffects.Move;
                return;
            }
            Point p = PointToClient(new Point(drgevent.X, drgevent.Y));
            // DragOver repeats while the pointer rests, but the timer restarts only on movement,
            // so it fires once the pointer has stayed put for the interval.
            if (p != FOldPoint)
            {
                FOldPoint = p;
                Timer1.Stop();
                Timer1.Start();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only a left press arms a drag; any other button clears it.
            FDDTab = e.Button == MouseButtons.Left ? TabFromPoint(new Point(e.X, e.Y)) : null;
        }

        /// <summary>
        /// Moving with a tab pressed drags it; hovering shows the tab's tool tip as the long hint.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (FDDTab != null && e.Button == MouseButtons.Left)
            {
                // Offered as a TabPage whatever page class it is, so the drop side finds it.
                DataObject tab = new DataObject(typeof(TabPage).FullName, FDDTab);
                // Cleared before DoDragDrop, which does not return until the drag ends, so one
                // press starts at most one drag.
                FDDTab = null;
                DoDragDrop(tab, DragDropEffects.Move);
                return;
            }
            TabPage page = TabFromPoint(new Point(e.X, e.Y));
            // Off every tab the hint is empty; over a tab it is that page's tool tip text.
            string hint = page == null ? "" : page.ToolTipText;
            if (hint != FLongHint)
            {
                FLongHint = hint;
                if (h != null)
                {
                    h(this, System.EventArgs.Empty);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            FDDTab = null;
        }

        public int IndexOfTab(TabPage page)
        {
            for (int I = 0; I < this.TabCount; I++)
            {
                if (TabPages[I] == page)
                {
                    return I;
                }
            }
            return -1;
        }

        /// <summary>
        /// Expects client coordinates; returns the first tab whose header rectangle holds the
        /// point, or null over the page body or empty strip.
        /// </summary>
        public TabPage TabFromPoint(System.Drawing.Point p)
        {
            for (int I = 0; I < this.TabCount; I++)
            {
                if (this.GetTabRect(I).Contains(p))
                {
                    return TabPages[I];
                }
            }
            return null;
        }

        //ツールヒントを長くするために
        private string FLongHint;
        public string LongHint
        {
            get{return FLongHint;}
        }  
        
        //ドラッグ＆ロップを途中でキャンセルしたときに移動が起こらないように
        private bool FDragCancel;

        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
        {
            base.OnQueryContinueDrag(qcdevent);
            // Bit value 2 of KeyState is the right mouse button. Pressing it mid-drag sets the
            // flag, and the first query after it is released cancels the drag so no move happens.
            if (FDragCancel && (qcdevent.KeyState & 2) == 0)
            {
                qcdevent.Action = DragAction.Cancel;
                FDragCancel = false;
            }
            else
            {
                if ((qcdevent.KeyState & 2) == 2)
                {
                    FDragCancel = true;
                }
            }
        }  
    }
}
