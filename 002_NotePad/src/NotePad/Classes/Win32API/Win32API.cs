/*
 * Collects P/Invoke declarations from user32, gdi32 and imm32 for the caret, scroll bars, device
 * contexts, fonts, keyboard layout, IME and beeps, plus one helper built on them. DC, GDI object,
 * IME context and layout handles are carried as uint or int, so IntPtr handles are converted with
 * ToInt32, as GetFontWidth does. GetFontWidth follows the order the DC calls need: get a DC,
 * select a font, measure, restore the old font, delete the new one, then release the DC.
 */
using System;
using System.Runtime.InteropServices;

namespace NotePad.Classes.Win32API
{
	/// <summary>
	/// Win32API の概要の説明です。
	/// </summary>
	internal class Win32API
	{
		public Win32API()
		{
		}

		const string imm32 = "imm32.dll";
		const string user32 = "user32.dll";
		const string gdi32 = "gdi32.dll";

		#region // ... Caret
		/// <summary>
		/// A zero hBitmap gives a solid caret of nWidth by nHeight pixels.
		/// </summary>
		[DllImport(user32)]
		internal static extern bool CreateCaret(
			[In]IntPtr hWnd,
			uint hBitmap,
			int nWidth,
			int nHeight);

		[DllImport(user32)]
		internal static extern bool DestroyCaret();

		[DllImport(user32)]
		internal static extern bool SetCaretPos(int X,int Y);

		[DllImport(user32)]
		internal static extern bool GetCaretPos(out TPoint lpPoint);

		[DllImport(user32)]
		internal static extern bool ShowCaret([In]IntPtr hWnd);
		
		[DllImport(user32)]
		internal static extern bool HideCaret([In]IntPtr hWnd);
		#endregion

		#region // ... ScrollBar
		[DllImport(user32)]
		internal static extern bool ShowScrollBar(
			[In]IntPtr hWnd,
			int wBar,
			bool bShow);

		[DllImport(user32,EntryPoint="SetScrollInfo")]
		internal static extern int SetScrollInfo(
			[In]IntPtr hWnd, 
			int BarFlag,
			[In] ref TScrollInfo ScrollInfo,
			bool Redraw);

		[DllImport(user32,EntryPoint="GetScrollInfo")]
		internal static extern bool GetScrollInfo(
			[In]IntPtr hWnd, 
			int BarFlag,
			ref TScrollInfo ScrollInfo);
		#endregion

		#region // ... DC
		[DllImport(user32)]
		internal static extern uint GetDC([In]IntPtr hWnd);

		/// <summary>
		/// Filling a System.Drawing.Rectangle works because a client rectangle's left and top are
		/// 0, so its right and bottom land in Width and Height.
		/// </summary>
		[DllImport(user32)]
		internal static extern bool GetClientRect([In]IntPtr hWnd, out System.Drawing.Rectangle lpRect);

		[DllImport(user32)]
		internal static extern int ReleaseDC([In]IntPtr hWnd,uint hDC);

		[DllImport(gdi32)]
		internal static extern uint SelectObject(uint DC,uint p2);

		[DllImport(gdi32)]
		internal static extern bool DeleteObject(uint p1);
		
		[DllImport(gdi32,CharSet=CharSet.Auto)]
		internal static extern bool GetTextMetrics(
			uint DC,
			out TTextMetric TM);

		[DllImport(gdi32,CharSet=CharSet.Auto)]
		internal static extern int GetObject(
			uint Handle, 
			int cbBuffer, 
			out TLogFont lpvObject);

		[DllImport(gdi32,CharSet=CharSet.Auto)]
		internal static extern bool GetTextExtentPoint32( 
			uint DC, 
			string Str, 
			int Count,
			out TSize Size);
		#endregion

		#region // ... KeyBoard LayOut
		[DllImport(user32)]
		internal static extern uint GetKeyboardLayout(
			uint dwLayout);
		#endregion

		#region // ... IME
		[DllImport(imm32)]
		internal static extern bool ImmReleaseContext(
			[In]IntPtr hWnd, 
			int hImc);

		[DllImport(imm32,CharSet=CharSet.Auto)]
		internal static extern bool ImmSetCompositionFont(
			int hImc,
			[In] ref TLogFont lpLogfont);

		/// <summary>
		/// A context got here must be given back with ImmReleaseContext for the same window.
		/// </summary>
		[DllImport(imm32)]
		internal static extern int ImmGetContext(IntPtr hWnd);
	
		[DllImport(imm32)]
		internal static extern bool ImmGetCompositionWindow(
			int hImc,
			out TCompositionForm lpCompForm);
		
		[DllImport(imm32)]
		internal static extern bool ImmSetCompositionWindow(
			int hImc,
			[In] ref TCompositionForm lpCompForm);

		/// <summary>
		/// The buffers are raw pointers, so the caller allocates, fills and frees them, and the
		/// lengths are byte counts.
		/// </summary>
		[DllImport(imm32,CharSet=CharSet.Auto)]
		internal static extern bool ImmSetCompositionString(
			int hImc,
			uint dwIndex,
			[In] IntPtr lpComp,
			uint dwCompLen,
			[In] IntPtr lpRead,
			uint dwReadLen);
		
		[DllImport(imm32,CharSet=CharSet.Auto)]
		internal static extern bool ImmConfigureIME(
			uint hKl,
			[In] IntPtr hWnd,
			uint dwMode,
			[In] ref TRegisterWord lpData);
		#endregion

		#region // ... Beep
		[DllImport(user32)]
		internal static extern bool MessageBeep(
			uint uType);
		#endregion

		#region // ... Font Info
		/// <summary>
		/// A zero handle makes GetDC return the DC for the whole screen.
		/// </summary>
		internal static int GetFontWidth(System.Drawing.Font font)
		{
			return GetFontWidth(IntPtr.Zero,font);
		}

		internal static int GetFontWidth(
			IntPtr handle,
			System.Drawing.Font font)
		{
			int ret;
			uint dc=GetDC(handle);
			try
			{

				TTextMetric tm;
				TSize size;

				// ToHfont makes a new GDI font, which is put out of the DC and deleted once it is
				// measured.
				uint hFont = (uint)(font.ToHfont()).ToInt32();

				uint hOldFont = SelectObject( dc, hFont);
				GetTextMetrics( dc, out tm);
				GetTextExtentPoint32( dc, "0", 1, out size);
				SelectObject( dc, hOldFont);
				DeleteObject( hFont);

				// Takes the larger of the average char width and the width of "0"; e.g. 7 and 8
				// pixels give 8.
				ret = Math.Max(tm.tmAveCharWidth,size.cx);
			}
			finally
			{
				// Runs even when measuring throws, so the DC goes back in every case.
				ReleaseDC(handle,dc);
			}
			return ret;
		}
		#endregion
	}
}
