/*
 * Adds one item to the Windows Explorer context menu for files, and only when every selected file
 * looks like text judging by its first bytes. The shell calls IShellExtInit.Initialize first,
 * which fills FList with the selected paths; QueryContextMenu then reads each file's header, and
 * InvokeCommand starts one editor process per path in FList. The editor executable is found in the
 * folder holding this assembly. The static register methods write the shell registry keys that
 * make Explorer load the class.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using Microsoft.Win32;

namespace AdMenuGy
{
    /// <summary>
    /// Shell interface given the selection before the menu is built; the GUID and method order must
    /// match the native definition.
    /// </summary>
    [ComImport, Guid("000214e8-0000-0000-c000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellExtInit
    {
        [PreserveSig]
        int Initialize (IntPtr pidlFolder, IntPtr lpdobj, int hKeyProgID);
    }
    /// <summary>
    /// Native context-menu interface; PreserveSig keeps each int return as the raw HRESULT handed
    /// back to the shell.
    /// </summary>
    [ComImport, Guid("000214e4-0000-0000-c000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IContextMenu
    {
        [PreserveSig]
        int QueryContextMenu (int hmenu, int iMenu, int idCmdFirst, int idCmdLast, int uFlags);
        [PreserveSig]
        int InvokeCommand (ref INVOKECOMMANDINFO pici);
        [PreserveSig]
        int GetCommandString (int idcmd, int uflags, int reserved, StringBuilder commandstring, int cch);
    }
    /// <summary>
    /// The shell creates this class by its CLSID; FList is the only state shared between Initialize
    /// and the later menu calls on the same instance.
    /// </summary>
    [ComVisible(true), Guid("03F446B8-E9A3-40a4-8420-42EC62FA22C1")]
    public class AdMenu : IContextMenu, IShellExtInit
    {
        private const int CMF_EXPLORE = 0x4;
        private const uint MF_BYPOSITION = 0x400;
        private const int E_FAIL = unchecked((int)0x80004005);
        private const int E_INVALIDARG = unchecked((int)0x80070057);
        private const int GCS_HELPTEXTW = 5;
        private const int CF_HDROP = 15;

        [DllImport("shell32", CharSet = CharSet.Unicode)]
        private static extern uint DragQueryFile (IntPtr hDrop, uint iFile, [Out] StringBuilder lpszFile, int cch);
        [DllImport("user32")]
        private static extern bool InsertMenu (int hMenu, int uPosition, uint uFlags, int uIDNewItem, string lpNewItem);
        /// <summary>
        /// Starts empty so the menu calls still work if Initialize never filled it.
        /// </summary>
        private string[] FList = new string[0];
        private static string GuidString
        {
            get {
                return "{03F446B8-E9A3-40a4-8420-42EC62FA22C1}";
            }
        }
        /// <summary>
        /// The return value is the count of command ids used: 1 after inserting the item at
        /// idCmdFirst, so InvokeCommand later sees offset 0.
        /// </summary>
        int IContextMenu.QueryContextMenu (int hmenu, int iMenu, int idCmdFirst, int idCmdLast, int uFlags)
        {
            // Masking with 0x0F leaves the low option bits; the item is added for a plain menu
            // (all four bits clear) or when the explore bit is set, and skipped for cases such as
            // default-only queries.
            if ((uFlags & 0x0F) == 0 || ((uFlags & CMF_EXPLORE) != 0)) {
                if (GetAllHeaderIsText()) {
                    InsertMenu(hmenu, iMenu, MF_BYPOSITION, idCmdFirst, "ぎょえで開く(&G)...");
                    return 1;
                }
            }
            return 0;
        }
        int IContextMenu.InvokeCommand (ref INVOKECOMMANDINFO pici)
        {
            try
            {
                // A nonzero high word means verb points to a string verb, which this handler does
                // not support.
                if ((pici.verb.ToInt64() >> 16) != 0)
                    return E_FAIL;
                // Otherwise the low word is the command offset, and only offset 0 was inserted.
                if ((pici.verb.ToInt64() & 0xFFFF) != 0)
                    return E_INVALIDARG;
                ProcessStartInfo psi = new ProcessStartInfo();
                // If the editor is not found this is an empty string, Process.Start throws, and
                // the catch returns E_FAIL.
                psi.FileName = GetTextEditorPath();
                for (int i = 0; i < FList.Length; i++)
                {
                    psi.Arguments = "\"" + FList[i] + "\"";
                    using (Process ps = Process.Start(psi))
                    {
                        // Waiting for input idle before the next launch keeps the windows opening
                        // one at a time, in selection order.
                        ps.WaitForInputIdle();
                    }
                }
                return 0;
            }
            catch { }
            return E_FAIL;
        }
        int IContextMenu.GetCommandString (int idcmd, int uflags, int reserved, StringBuilder commandstring, int cch)
        {
            // Only command offset 0 exists; for it, help text is filled only for the Unicode help
            // request and other flags still return S_OK.
            if (idcmd == 0) {
                switch (uflags) {
                    case GCS_HELPTEXTW:
                        commandstring.Clear().Append("ぎょえで開く");
                        break;
                }
                return 0;
            }
            return E_INVALIDARG;
        }

        int IShellExtInit.Initialize (IntPtr pidlFolder, IntPtr lpdobj, int hKeyProgID)
        {
            try {
                // The selection arrives as a data object; CF_HDROP in an HGLOBAL is the standard
                // dropped-file list.
                if (lpdobj != IntPtr.Zero) {
                    IDataObject ido = (IDataObject)Marshal.GetObjectForIUnknown(lpdobj);
                    FORMATETC fe = new FORMATETC();
                    fe.cfFormat = CF_HDROP;
                    fe.ptd = IntPtr.Zero;
                    fe.dwAspect = (uint)DVASPECT.DVASPECT_CONTENT;
                    fe.lindex = -1;
                    fe.tymed = (uint)TYMED.TYMED_HGLOBAL;
                    STGMEDIUM stm = new STGMEDIUM();
                    ido.GetData(ref fe, ref stm);
                    IntPtr hg = stm.hGlobal;
                    // Passing 0xFFFFFFFF as the index asks DragQueryFile for the file count
                    // instead of a name.
                    uint nFiles = DragQueryFile(hg, 0xFFFFFFFF, null, 0);
                    FList = new string[nFiles];
                    for (uint i = 0; i < nFiles; i++)
                    {
                        StringBuilder sb = new StringBuilder(1024);
                        DragQueryFile(hg, i, sb, sb.Capacity + 1);
                        FList[i] = sb.ToString();
                    }
                }
            }
            catch (Exception) {
                FList = new string[0];
            }
            return 0;
        }

        /// <summary>
        /// Run by RegistrationServices during registration; the asterisk key attaches the handler
        /// to every file type.
        /// </summary>
        [ComRegisterFunctionAttribute()]
        static void RegisterServer (String o)
        {
            try
            {
                RegistryKey rkCLASS = Registry.ClassesRoot;
                RegistryKey rkREG = rkCLASS.CreateSubKey(@"*\shellex\ContextMenuHandlers\" + GuidString);
                rkREG.SetValue("", GuidString);
                rkREG.Close();

                rkCLASS = Registry.LocalMachine;
                // Also lists the CLSID under the machine's approved shell extensions; this needs
                // write access to HKLM and any failure is swallowed.
                rkREG = rkCLASS.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Shell Extensions\Approved", true);
                rkREG.SetValue(GuidString, "Context Menu Shell Extension For Prinelor");
                rkREG.Close();
            }
            catch { }
        }
        /// <summary>
        /// Removes only the per-file-type handler key; the approved-list value is left in place.
        /// </summary>
        [ComUnregisterFunctionAttribute()]
        static void UnregisterServer (String o)
        {
            try
            {
                RegistryKey rkCLASS = Registry.ClassesRoot;
                RegistryKey rkREG = rkCLASS.OpenSubKey(@"*\shellex\ContextMenuHandlers\" + GuidString);
                if (rkREG != null) {
                    rkCLASS.DeleteSubKey(@"*\shellex\ContextMenuHandlers\" + GuidString);
                    rkREG.Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// Registers or unregisters this assembly for COM, which also runs the two functions above;
        /// SetCodeBase records the file location that GetTextEditorPath later reads back.
        /// </summary>
        public static bool UpdateRegister (bool unregister)
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                RegistrationServices rs = new RegistrationServices();
                if (unregister) {
                    return rs.UnregisterAssembly(assembly);
                } else {
                    return rs.RegisterAssembly(assembly, AssemblyRegistrationFlags.SetCodeBase);
                }
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// Returns null when the file cannot be opened. The second attempt also allows others to be
        /// writing, so files held open by another writer can still be read.
        /// </summary>
        private FileStream GetOpenStream (string fileName)
        {
            FileMode fMode = FileMode.Open;
            FileAccess fAcc = FileAccess.Read;
            FileShare fShare = FileShare.Read;
            try {
                return new FileStream(fileName, fMode, fAcc, fShare);
            } catch {
                fShare = FileShare.Read | FileShare.Write;
                try {
                    return new FileStream(fileName, fMode, fAcc, fShare);
                } catch {
                    return null;
                }
            }
        }
        /// <summary>
        /// Judges a file as text from up to its first 32 bytes. A null stream throws at fs.Length,
        /// which the catch turns into false.
        /// </summary>
        private bool GetHeaderIsText (string pathName)
        {
            FileStream fs = GetOpenStream(pathName);
            try {
                long length = Math.Min(fs.Length, 32);
                byte[] bytHeader = new byte[length];
                fs.Read(bytHeader, 0, (int)length);
                // Two bytes can only sum to 509 or more as FF FE, FE FF or FF FF, so a UTF-16
                // byte-order mark passes at once, before the control-byte test below would reject
                // its zero bytes.
                if (length >= 2 && bytHeader[0] + bytHeader[1] >= 0xFE + 0xFF) {
                    return true;
                }
                for (int i = 0; i < length; i++) {
                    // Any byte from 0x00 to 0x07 marks the file as binary; an empty file reads no
                    // bytes and counts as text.
                    if (bytHeader[i] <= 0x07) {
                        return false;
                    }
                }
                return true;
            } catch {
                return false;
            } finally {
                if (fs != null) {
                    fs.Close();
                }
            }
        }
        /// <summary>
        /// Returns true for an empty FList as well, since there is nothing to reject.
        /// </summary>
        private bool GetAllHeaderIsText ()
        {
            for (int i = 0; i < FList.Length; i++) {
                if (!GetHeaderIsText(FList[i])) {
                    return false;
                }
            }
            return true;
        }

        private string GetTextEditorPath ()
        {
            try
            {
                string appPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase.Replace("file:///", ""));
                // Index 0 throws when no match exists, which the catch turns into an empty string.
                return Directory.GetFiles(appPath, "Prinelor.exe")[0];
            }
            catch
            {
                return "";
            }
        }


        /// <summary>
        /// Declared in the native vtable order so that GetData, the only method called here, lands
        /// in its correct slot.
        /// </summary>
        [ComImport, GuidAttribute("0000010e-0000-0000-C000-000000000046")]
        [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IDataObject
        {
            [PreserveSig]
            int GetData (ref FORMATETC pFE, ref STGMEDIUM pStgMed);
            [PreserveSig]
            void GetDataHere (int pFE, ref STGMEDIUM pStgMed);
            [PreserveSig]
            int QueryGetData (int pFE);
            [PreserveSig]
            int GetCanonicalFormatEtc (int pFEIn, ref int pFEOut);
            [PreserveSig]
            int SetData (int pFE, int pStgMed, int fRelease);
            [PreserveSig]
            int EnumFormatEtc (uint dwDir, ref object iEnum);
            [PreserveSig]
            int DAdvise (int pFE, uint ASPECTS, object pAdvSnk, ref uint pdwConn);
            [PreserveSig]
            int DUnadvise (uint pdwConn);
            [PreserveSig]
            int EnumDAdvise (ref object ppEnum);
        }
        [StructLayout(LayoutKind.Sequential)]
        private struct FORMATETC
        {
            public uint cfFormat;
            public IntPtr ptd;
            public uint dwAspect;
            /// <summary>
            /// -1 requests the whole data rather than one piece of it.
            /// </summary>
            public int lindex;
            public uint tymed;
        }
        [StructLayout(LayoutKind.Sequential)]
        private struct STGMEDIUM
        {
            public uint tymed;
            /// <summary>
            /// Valid here only because GetData was asked for TYMED_HGLOBAL.
            /// </summary>
            public IntPtr hGlobal;
            public IntPtr pUnkForRelease;
        }
    }
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct INVOKECOMMANDINFO
    {
        public int cbSize;
        public int fMask;
        public IntPtr wnd;
        /// <summary>
        /// Holds either a pointer to a verb string or, when the high word is zero, a command offset
        /// in the low word.
        /// </summary>
        public IntPtr verb;
        [MarshalAs(UnmanagedType.LPStr)] public string parameters;
        [MarshalAs(UnmanagedType.LPStr)] public string directory;
        public int Show;
        public int HotKey;
        public IntPtr hIcon;
    }
}
