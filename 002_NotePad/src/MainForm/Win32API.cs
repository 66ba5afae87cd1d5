/*
 * 作成日時: 2004/03/08(月曜日)
 *
 */
using System;
using System.Runtime.InteropServices;

/*
 *
 * ユーザー定義 Win32 API 宣言
 *
 */
namespace MainForm {
	/// <summary>
	/// Holds the native user32 and shell32 imports used by the main form. Every member is a static
	/// extern, so calls go straight to the Windows API with no checking on the managed side.
	/// </summary>
	internal class Win32API {
		/*
		 * places a file in the list of most recently used documents.
		 */
        [DllImport("shell32.dll", CharSet=CharSet.Auto)]
			internal static extern void SHAddToRecentDocs(uint uFlags, string pv);

		/*
		 * Send message to window.
		 *
		 * Sends the specified message to a window or windows.
		 * Signature:
		 *  LRESULT SendMessage(
		 *  	HWND hWnd, // handle of destination window
		 *  UINT Msg, // message to send
		 *  WPARAM wParam, // first message parameter
		 * 	LPARAM lParam // second message parameter
		 * );
		 */
        private const string user32 = "user32.dll";
        internal const uint WM_SETTEXT = 0x000C;
        /// <summary>
        /// Both SendMessage imports share one entry point and differ only in their managed
        /// signatures, so the right one is picked by the kind of lParam being passed: a number
        /// here, or a string marshalled as a pointer below.
        /// </summary>
        [DllImport(user32, EntryPoint="SendMessage", CharSet=CharSet.Auto)]
			internal static extern IntPtr SendMessageInt32(IntPtr hWnd,
													 uint Msg,int wParam,int lParam);

        /// <summary>
        /// With CharSet.Auto the string in lParam is marshalled as Unicode on Windows NT systems,
        /// which matches the wide SendMessage entry point chosen there.
        /// </summary>
        [DllImport(user32, EntryPoint="SendMessage", CharSet=CharSet.Auto)]
			internal static extern int SendMessageSetText(IntPtr hWnd,uint Msg,
                                        IntPtr wParam, string lParam);

		/*
		 * Find target window
		 */
		[DllImport(user32, CharSet=CharSet.Auto)]
			internal static extern IntPtr FindWindow(IntPtr lpClassName,
                                                    string lpWindowName);

		/*
		 * Move target window to front position
		 */
		[DllImport(user32, CharSet=CharSet.Ansi)]
			internal static extern bool SetForegroundWindow(IntPtr hWnd);

		/*
		 * Register message
		 */
		[DllImport(user32, CharSet=CharSet.Auto)]
			internal static extern uint RegisterWindowMessage(string lpString);

		/*
		 * クリップボードチェイン
		 */
		[DllImport(user32, CharSet=CharSet.Ansi)]
			internal static extern IntPtr SetClipboardViewer(IntPtr hWndNewViewer);

		/// <summary>
		/// Must be called with the handle that SetClipboardViewer returned, so that the viewer
		/// chain stays linked after this window leaves it.
		/// </summary>
		[DllImport(user32, CharSet=CharSet.Ansi)]
			internal static extern bool ChangeClipboardChain(IntPtr hWndRemove,
															 IntPtr hWndNewNext);
	}
}
