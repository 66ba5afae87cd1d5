// Does Explorer's part for AdMenuGy: offers the files on the command line as a CF_HDROP
// data object, asks AdMenu for its context-menu item and help text, and with --invoke runs it.
// Run it with "/" as the working directory (AdMenu finds Prinelor.exe from its code base).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using AdMenuGy;

namespace ShellHost
{
	[StructLayout(LayoutKind.Sequential)]
	public struct FORMATETC
	{
		public uint cfFormat;
		public IntPtr ptd;
		public uint dwAspect;
		public int lindex;
		public uint tymed;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct STGMEDIUM
	{
		public uint tymed;
		public IntPtr hGlobal;
		public IntPtr pUnkForRelease;
	}

	/// <summary>
	/// The selection as the shell offers it: one CF_HDROP block in an HGLOBAL, behind a native
	/// IDataObject (IUnknown and GetData; the other methods answer E_NOTIMPL). It is built by hand
	/// because Mono hands a managed object's own COM pointer back as that managed object.
	/// </summary>
	public class TDropDataObject
	{
		private const int CF_HDROP = 15;
		private const uint TYMED_HGLOBAL = 1;
		private const int DV_E_FORMATETC = unchecked((int)0x80040064);
		private const int E_NOTIMPL = unchecked((int)0x80004001);
		private const int E_NOINTERFACE = unchecked((int)0x80004002);
		private static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");
		private static readonly Guid IID_IDataObject = new Guid("0000010e-0000-0000-C000-000000000046");

		private delegate int QueryInterfaceProc(IntPtr self, ref Guid iid, out IntPtr ppv);
		private delegate uint RefCountProc(IntPtr self);
		private delegate int GetDataProc(IntPtr self, ref FORMATETC pFE, ref STGMEDIUM pStgMed);
		private delegate int NotImplProc(IntPtr self);

		[DllImport("kernel32.dll")] private static extern uint GlobalAlloc(uint uFlags, uint dwBytes);
		[DllImport("kernel32.dll")] private static extern IntPtr GlobalLock(uint hMem);
		[DllImport("kernel32.dll")] private static extern bool GlobalUnlock(uint hMem);
		[DllImport("kernel32.dll")] private static extern uint GlobalFree(uint hMem);

		private uint FHDrop;
		private Delegate[] FMethods;
		private IntPtr FVTable;
		public readonly IntPtr Pointer;

		public TDropDataObject(string[] files)
		{
			// DROPFILES: pFiles, pt.x, pt.y, fNC, fWide; then the UTF-16 names, double-NUL ended.
			List<byte> block = new List<byte>();
			foreach (int v in new int[] { 20, 0, 0, 0, 1 })
				block.AddRange(BitConverter.GetBytes(v));
			foreach (string file in files)
				block.AddRange(Encoding.Unicode.GetBytes(file + "\0"));
			block.AddRange(new byte[2]);
			FHDrop = GlobalAlloc(0x42, (uint)block.Count);
			Marshal.Copy(block.ToArray(), 0, GlobalLock(FHDrop), block.Count);
			GlobalUnlock(FHDrop);

			// IUnknown (3) then IDataObject (9): GetData first, the other eight not implemented.
			NotImplProc notImpl = delegate(IntPtr self) { return E_NOTIMPL; };
			FMethods = new Delegate[] {
				new QueryInterfaceProc(QueryInterface), new RefCountProc(delegate(IntPtr self) { return 1; }),
				new RefCountProc(delegate(IntPtr self) { return 1; }), new GetDataProc(GetData),
				notImpl, notImpl, notImpl, notImpl, notImpl, notImpl, notImpl, notImpl };
			FVTable = Marshal.AllocHGlobal(IntPtr.Size * FMethods.Length);
			for (int i = 0; i < FMethods.Length; i++)
				Marshal.WriteIntPtr(FVTable, i * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(FMethods[i]));
			Pointer = Marshal.AllocHGlobal(IntPtr.Size);
			Marshal.WriteIntPtr(Pointer, FVTable);
		}
		public void Free()
		{
			GlobalFree(FHDrop);
		}
		private int QueryInterface(IntPtr self, ref Guid iid, out IntPtr ppv)
		{
			ppv = (iid == IID_IUnknown || iid == IID_IDataObject) ? self : IntPtr.Zero;
			return ppv == IntPtr.Zero ? E_NOINTERFACE : 0;
		}
		private int GetData(IntPtr self, ref FORMATETC pFE, ref STGMEDIUM pStgMed)
		{
			if (pFE.cfFormat != CF_HDROP || (pFE.tymed & TYMED_HGLOBAL) == 0)
				return DV_E_FORMATETC;
			pStgMed.tymed = TYMED_HGLOBAL;
			pStgMed.hGlobal = (IntPtr)FHDrop;
			pStgMed.pUnkForRelease = IntPtr.Zero;
			return 0;
		}
	}

	public class Program
	{
		private const int GCS_HELPTEXTW = 5;
		[DllImport("user32")] private static extern int CreatePopupMenu();
		[DllImport("user32")] private static extern int GetMenuItemCount(int hMenu);
		[DllImport("user32")] private static extern int GetMenuString(int hMenu, uint uIDItem, StringBuilder lpString, int nMaxCount, uint uFlag);

		public static int Main(string[] args)
		{
			bool invoke = Array.IndexOf(args, "--invoke") >= 0;
			List<string> files = new List<string>();
			foreach (string arg in args)
				if (arg != "--invoke")
					files.Add(Path.GetFullPath(arg));

			TDropDataObject data = new TDropDataObject(files.ToArray());
			AdMenu handler = new AdMenu();
			((IShellExtInit)handler).Initialize(IntPtr.Zero, data.Pointer, 0);

			IContextMenu menu = (IContextMenu)handler;
			int hMenu = CreatePopupMenu();
			int count = menu.QueryContextMenu(hMenu, 0, 1, 0x7FFF, 0);
			Console.WriteLine("QueryContextMenu: " + count);
			for (int i = 0; i < GetMenuItemCount(hMenu); i++) {
				StringBuilder caption = new StringBuilder(256);
				GetMenuString(hMenu, (uint)i, caption, caption.Capacity, 0x400);
				Console.WriteLine("item " + i + ": " + caption);
			}
			StringBuilder help = new StringBuilder(256);
			menu.GetCommandString(0, GCS_HELPTEXTW, 0, help, help.Capacity);
			Console.WriteLine("help: " + help);
			if (invoke) {
				INVOKECOMMANDINFO ici = new INVOKECOMMANDINFO();
				ici.cbSize = Marshal.SizeOf(typeof(INVOKECOMMANDINFO));
				ici.verb = IntPtr.Zero;
				Console.WriteLine("InvokeCommand: 0x" + menu.InvokeCommand(ref ici).ToString("X8"));
			}
			data.Free();
			return 0;
		}
	}
}
