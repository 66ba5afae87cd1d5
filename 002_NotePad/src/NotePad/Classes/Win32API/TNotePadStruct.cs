using System;
using System.Runtime.InteropServices;

namespace NotePad.Classes.Win32API
{
	/// <summary>
	/// TNotePadStruct の概要の説明です。
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct TScrollInfo
	{
		public uint cbSize;
		public uint fMask;
		public int nMin;
		public int nMax;
		public uint nPage;
		public int nPos;
		public int nTrackPos;
	}
	[StructLayout(LayoutKind.Sequential)]
	internal struct TPoint
	{
		public int x;
		public int y;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct TSize
	{
		public int cx;
		public int cy;
	}

	/// <summary>
	/// The four rcArea fields lay out a RECT in place, keeping the struct blittable for the IMM
	/// calls.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
	internal struct TCompositionForm
	{
		public int dwStyle;
		public TPoint ptCurrentPos;
		public int rcArea_left;
		public int rcArea_top;
		public int rcArea_right;
		public int rcArea_bottom;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct TRegisterWord
	{
		public IntPtr lpReading;
		public IntPtr lpWord;
	}
}
