/*
 * Hosts the tab page control as a panel that fills its parent and paints its own background and
 * etched border. Mouse actions on the bare panel become main-form commands: a double-click asks
 * the page control for a new child with no file name, a middle click calls AllClosed and starts a
 * new document when no tabs remain, a right-button release shows the panel's context menu at the
 * pointer, and any movement clears the status bar hint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

// ==============================================================
// メイン画面のパネルを実装するクラスです。
// ==============================================================
namespace MainForm
{
    class TMainPanel : Control
    {
        public TPageControl PageControl;

        public TMainPanel() : base()
        {
            // Opaque with AllPaintingInWmPaint skips the background erase, so the Paint handler
            // must fill the whole client area; ResizeRedraw repaints everything on resize, so the
            // border follows the new size.
            SetStyle(ControlStyles.AllPaintingInWmPaint |
                 ControlStyles.ResizeRedraw |
                 ControlStyles.Opaque |
                 ControlStyles.UserPaint |
                 ControlStyles.ContainerControl, true);

            MouseMove += new MouseEventHandler(Control_MouseMove);
            Paint += new PaintEventHandler(TMainPanel_Paint);
            DoubleClick += new EventHandler(TMainPanel_DoubleClick);
            MouseDown += new MouseEventHandler(TMainPanel_MouseDown);
            MouseUp += new MouseEventHandler(TMainPanel_MouseUp);

            Width = 100;
            Height = 100;

            PageControl = new TPageControl();
            // The 4-pixel inset is computed from the 100 by 100 size set above, giving a 92 by 92
            // page control; the four anchors then keep that inset as Dock fill resizes the panel.
            PageControl.Bounds = new Rectangle(4, 4, Width - 8, Height - 8);
            PageControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom
                               | AnchorStyles.Left | AnchorStyles.Right;
            PageControl.Parent = this;

            Dock = DockStyle.Fill;
            TabStop = false;
        }

        // ==============================================================
        // Control のメッセージハンドラです
        // ==============================================================
        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            Prinelor.FPrinelorTabForm.SetStatusBarHint("");
        }

        // ==============================================================
        // TMainPanel のメッセージハンドラです
        // ==============================================================
        private void TMainPanel_Paint(object sender, PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            Brush b = new SolidBrush(BackColor);
            e.Graphics.FillRectangle(b, r);
            b.Dispose();
            ControlPaint.DrawBorder3D(e.Graphics, r, Border3DStyle.Etched);
        }

        private void TMainPanel_DoubleClick(object sender, EventArgs e)
        {
            PageControl.CreateChild("", EncodingOperation.TFileCode.fcNONE);
        }

        private void TMainPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle) {
                PageControl.AllClosed();
                if (PageControl.TabCount == 0)
                    Prinelor.FPrinelorTabForm.ActionNew();
            }
        }

        private void TMainPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                Prinelor.FPrinelorTabForm.ContextMenuPanel.Show(this, new Point(e.X, e.Y));
        }
    }
}
