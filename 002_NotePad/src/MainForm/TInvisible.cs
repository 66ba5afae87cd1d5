using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MainForm
{
	/// <summary>
	/// 隠しウィンドウ。二つ目の起動はこの Caption のウィンドウを探して、WM_SETTEXT でファイル名を
	/// 渡します。クリップボードビューアのチェインにも参加します。
	/// </summary>
	internal class TInvisible : Form
	{
		internal const string InvisibleCaption = "Prinelor Invisible Window";
		private const int WM_DRAWCLIPBOARD = 0x0308;
		private const int WM_CHANGECBCHAIN = 0x030D;
		private IntPtr FNextViewer = IntPtr.Zero;

		public TInvisible()
		{
			ShowInTaskbar = false;
			Text = InvisibleCaption;
			CreateHandle();
		}

		public void RegClipViewer()
		{
			FNextViewer = Win32API.SetClipboardViewer(Handle);
		}

		public void UnRegClipViewer()
		{
			Win32API.ChangeClipboardChain(Handle, FNextViewer);
			FNextViewer = IntPtr.Zero;
		}

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case (int)Win32API.WM_SETTEXT:
					// A path joins the queue that AppIdle opens; an empty text ends the batch. The
					// caption itself stays.
					string path = Marshal.PtrToStringAuto(m.LParam);
					if (!string.IsNullOrEmpty(path))
					{
						Prinelor.FAcceptedList.Add(path);
					}
					m.Result = (IntPtr)1;
					return;
				case WM_DRAWCLIPBOARD:
					if (Prinelor.FPrinelorTabForm != null)
					{
						Prinelor.FPrinelorTabForm.ClipChange();
					}
					if (FNextViewer != IntPtr.Zero)
					{
						Win32API.SendMessageInt32(FNextViewer, (uint)m.Msg, m.WParam.ToInt32(), m.LParam.ToInt32());
					}
					return;
				case WM_CHANGECBCHAIN:
					// The viewer leaving is the next one: its successor becomes the next.
					if (m.WParam == FNextViewer)
					{
						FNextViewer = m.LParam;
					}
					else if (FNextViewer != IntPtr.Zero)
					{
						Win32API.SendMessageInt32(FNextViewer, (uint)m.Msg, m.WParam.ToInt32(), m.LParam.ToInt32());
					}
					return;
			}
			if (m.Msg == Prinelor.MesID && Prinelor.FPrinelorTabForm != null)
			{
				m.Result = Prinelor.FPrinelorTabForm.Handle;
				return;
			}
			base.WndProc(ref m);
		}
	}
}
