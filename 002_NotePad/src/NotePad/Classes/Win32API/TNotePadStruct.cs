/*
 * Declares sequentially laid-out structs whose field order and sizes match the Win32 types they
 * stand in for, so P/Invoke can copy them to and from native code. The imports in Win32API fill or
 * read them for scroll bars, text metrics, fonts and IME composition.
 */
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
		/// <summary>
		/// Win32 requires cbSize to hold the struct size (seven 4-byte fields, 28 bytes) and fMask
		/// to select the fields used before SetScrollInfo or GetScrollInfo.
		/// </summary>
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

	[StructLayout(LayoutKind.Sequential)]
	internal struct TRect
	{
		/// <summary>
		/// Fields follow RECT order, with right and bottom as edges rather than width and height.
		/// </summary>
		public int left;
		public int top;
		public int right;
		public int bottom;
	}

	/// <summary>
	/// rcArea lays out a RECT in place, keeping the struct blittable for the IMM calls.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
	internal struct TCompositionForm
	{
		public uint dwStyle;
		public TPoint ptCurrentPos;
		public TRect rcArea;
	}

	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	internal struct TRegisterWord
	{
		/// <summary>
		/// With CharSet.Auto each string is marshalled as a native pointer to text in the
		/// platform's character set.
		/// </summary>
		public string lpReading;
		public string lpWord;
	}

	/// <summary>
	/// TEXTMETRICW: GetTextMetrics writes all of it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	internal struct TTextMetric
	{
		public int tmHeight;
		public int tmAscent;
		public int tmDescent;
		public int tmInternalLeading;
		public int tmExternalLeading;
		public int tmAveCharWidth;
		public int tmMaxCharWidth;
		public int tmWeight;
		public int tmOverhang;
		public int tmDigitizedAspectX;
		public int tmDigitizedAspectY;
		public char tmFirstChar;
		public char tmLastChar;
		public char tmDefaultChar;
		public char tmBreakChar;
		public byte tmItalic;
		public byte tmUnderlined;
		public byte tmStruckOut;
		public byte tmPitchAndFamily;
		public byte tmCharSet;
	}

	/// <summary>
	/// LOGFONT with its 32-character face name.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	internal struct TLogFont
	{
		public int lfHeight;
		public int lfWidth;
		public int lfEscapement;
		public int lfOrientation;
		public int lfWeight;
		public byte lfItalic;
		public byte lfUnderline;
		public byte lfStrikeOut;
		public byte lfCharSet;
		public byte lfOutPrecision;
		public byte lfClipPrecision;
		public byte lfQuality;
		public byte lfPitchAndFamily;
		/// <summary>
		/// On Unicode platforms CharSet.Auto makes the face name 32 UTF-16 chars, matching the Auto
		/// GetObject and ImmSetCompositionFont imports; longer names are cut to fit with a
		/// terminating null.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
		public string lfFaceName;
	}

	/// <summary>
	/// RECONVERTSTRING: the 32-byte header of the IME reconversion buffer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct TReconvertString
	{
		public uint dwSize;
		public uint dwVersion;
		public uint dwStrLen;
		/// <summary>
		/// dwStrOffset is a byte offset from the start of this header to the string in the same
		/// buffer.
		/// </summary>
		public uint dwStrOffset;
		public uint dwCompStrLen;
		public uint dwCompStrOffset;
		public uint dwTargetStrLen;
		public uint dwTargetStrOffset;
	}
}
