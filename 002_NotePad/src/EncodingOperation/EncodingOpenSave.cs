/*
 * Shows the Win32 open and save file dialogs with an extra combo box listing text encodings, and
 * reports the chosen path, filter and combo index. Callers set Filter, FilterIndex, Caption, Ext,
 * UseCode and PathName, call OpenExecute or SaveExecute, then read PathName, FilterIndex and
 * CodePage. InitStruct fills an OPENFILENAME from those fields. With UseCode, a dialog template is
 * enabled together with the hook DialogFunc, which fills the combo on WM_INITDIALOG and stores its
 * selection in a static field on each WM_COMMAND. The execute methods copy that field into the
 * instance once the dialog closes with OK.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Reflection;

namespace EncodingOperation
{
    public class EncodingOpenSave
    {
        /// <summary>
        /// The insertion order of these names is the combo order, so the index stored for a name is
        /// its position here, 0 for the first and 10 for the last; CodePage passes that index on as
        /// a TFileCode.
        /// </summary>
        private const string OFN_CODE0="自動選択";
        private const string OFN_CODE1="シフトJIS";
        private const string OFN_CODE2="Unicode";
        private const string OFN_CODE3="Unicode(Big Endian)";
        private const string OFN_CODE4="UTF8(BOM)";
        private const string OFN_CODE5="UTF7";
        private const string OFN_CODE6="UTF8";
        private const string OFN_CODE7="EUC";
        private const string OFN_CODE8="JIS";
        private const string OFN_CODE9="ASCII";
        private const string OFN_CODE10="キリル(1251)";

        /// <summary>
        /// Flag bits of the Win32 OPENFILENAME structure. The execute methods use overwrite prompt,
        /// hide read-only, no directory change, file must exist, explorer, template and hook.
        /// </summary>
        private const uint OFN_READONLY = 0x00000001;
        private const uint OFN_OVERWRITEPROMPT = 0x00000002;
        private const uint OFN_HIDEREADONLY = 0x00000004;
        private const uint OFN_NOCHANGEDIR = 0x00000008;
        private const uint OFN_SHOWHELP = 0x00000010;
        private const uint OFN_ENABLEHOOK = 0x00000020;
        private const uint OFN_ENABLETEMPLATE = 0x00000040;
        private const uint OFN_ENABLETEMPLATEHANDLE = 0x00000080;
        private const uint OFN_NOVALIDATE = 0x00000100;
        private const uint OFN_ALLOWMULTISELECT = 0x00000200;
        private const uint OFN_EXTENSIONDIFFERENT = 0x00000400;
        private const uint OFN_PATHMUSTEXIST = 0x00000800;
        private const uint OFN_FILEMUSTEXIST = 0x00001000;
        private const uint OFN_CREATEPROMPT = 0x00002000;
        private const uint OFN_SHAREAWARE = 0x00004000;
        private const uint OFN_NOREADONLYRETURN = 0x00008000;
        private const uint OFN_NOTESTFILECREATE = 0x00010000;
        private const uint OFN_NONETWORKBUTTON = 0x00020000;
        private const uint OFN_NOLONGNAMES = 0x00040000;     // force no long names for 4.x modules
        private const uint OFN_EXPLORER = 0x00080000;     // new look commdlg
        private const uint OFN_NODEREFERENCELINKS = 0x00100000;
        private const uint OFN_LONGNAMES = 0x00200000;     // force long names for 3.x modules
        private const uint OFN_ENABLEINCLUDENOTIFY = 0x00400000;
        private const uint OFN_ENABLESIZING = 0x00800000;
        private const uint OFN_DONTADDTORECENT = 0x02000000;
        private const uint OFN_FORCESHOWHIDDEN = 0x10000000;

        private const uint OFN_EX_NOPLACESBAR = 0x00000001;

        /// <summary>
        /// Dialog and combo box message numbers that DialogFunc handles or sends.
        /// </summary>
        private const uint WM_INITDIALOG = 0x110;
        private const uint CB_INSERTSTRING = 0x14A;
        private const uint CB_SETCURSEL = 0x14E;
        private const uint CB_GETCURSEL = 0x147;
        private const uint WM_COMMAND = 0x111;

        //ファイル名の最大文字数
        private const uint MAX_PATH = 260;

        private const string comdlg32 = "comdlg32.dll";
        /// <summary>
        /// Signature of the hook the dialog calls: window handle and message as uint, parameters as
        /// int.
        /// </summary>
        private delegate uint TFNCommDlgHook(uint Wnd, uint Message, int wParam, int lParam);
        private const string user32 = "user32.dll";

        [DllImportAttribute(user32, EntryPoint="GetDlgItem", ExactSpelling=false, CharSet=System.Runtime.InteropServices.CharSet.Ansi, SetLastError=true)]
        private static extern System.UInt32 GetDlgItem(uint hDlg, int nIDDlgItem);

        [DllImportAttribute(user32, EntryPoint="SendMessage", ExactSpelling=false, CharSet=System.Runtime.InteropServices.CharSet.Auto, SetLastError=true)]
        private static extern System.Int32 SendMessage(uint hWnd, uint Msg, int wParam, int lParam);

        [DllImportAttribute(comdlg32, CharSet = CharSet.Auto,SetLastError=true)]
        private static extern int GetOpenFileName(ref OPENFILENAME OpenFile);

        [DllImportAttribute(comdlg32, CharSet = CharSet.Auto,SetLastError=true)]
        private static extern int GetSaveFileName(ref OPENFILENAME OpenFile);

        /// <summary>
        /// A second SendMessage import whose lParam is marshalled as a string pointer, used to add
        /// combo entries.
        /// </summary>
        [DllImportAttribute(user32, EntryPoint="SendMessage", CharSet=System.Runtime.InteropServices.CharSet.Auto,SetLastError=true)]
        private static extern System.Int32 SendMessage2(uint hWnd, uint Msg, int wParam, string lParam);

        private int FCodepage;
        /// <summary>
        /// Static because the hook is static. DialogFunc writes it and the execute methods read it
        /// after the dialog returns, so it holds the selection of the most recently shown hooked
        /// dialog.
        /// </summary>
        private static int ofnComboResult;

        /// <summary>
        /// On WM_INITDIALOG, appends the eleven names to the combo with ID 9703, selects the first
        /// and resets the stored index to 0. On each WM_COMMAND it rereads the current selection.
        /// Other messages return 0 for default handling.
        /// </summary>
        private static uint DialogFunc(uint Wnd, uint Message, int wParam, int lParam)
        {
            uint hWndCombo;
            switch (Message)
            {
                case WM_INITDIALOG:
                    hWndCombo = GetDlgItem(Wnd, 9703);
                    // An index of -1 appends, so the entries keep the order of the constants.
                    SendMessage2(hWndCombo, CB_INSERTSTRING, -1, OFN_CODE0);
                    SendMessage2(hWndCombo, CB_INSERTSTRING, -1, OFN_CODE1);
                    SendMessage2(hWndCombo, CB_INSERTSTRING, -1, OFN_CODE2);
                    SendMessage2(hWndCombo, CB_INSERTSTRING, -1, OFN_CODE3);
                    SendMessage2(hWndCombo, CB_INSERTSTRING, -1, OFN_CODE4);
                    SendMessage2(hWndCombo, CB_INSERTSTRING, -1, OFN_CODE5);
                    SendMessage2(hWndCombo, CB_INSERTSTRING, -1, OFN_CODE6);
                    SendMessage2(hWndCombo, CB_INSERTSTRING, -1, OFN_CODE7);
                    SendMessage2(hWndCombo, CB_INSERTSTRING, -1, OFN_CODE8);
                    SendMessage2(hWndCombo, CB_INSERTSTRING, -1, OFN_CODE9);
                    SendMessage2(hWndCombo, CB_INSERTSTRING, -1, OFN_CODE10);
                    SendMessage(hWndCombo,CB_SETCURSEL,0,0);
                    ofnComboResult = 0;
                    return 1;
                case WM_COMMAND:
                    hWndCombo = GetDlgItem(Wnd,9703);
                    // Combo notifications arrive as WM_COMMAND, so the value follows each
                    // selection change; any other command just rereads the same selection.
                    ofnComboResult =SendMessage(hWndCombo, CB_GETCURSEL, 0, 0);
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns the combo index after OK, or -1 when the dialog is cancelled or fails.
        /// </summary>
        private static int SaveDialogExecute(ref OPENFILENAME OpenSave)
        {
            OpenSave.lpfnHook = DialogFunc;
            // Flags are overwritten, not merged; the save dialog asks before replacing an existing
            // file.
            OpenSave.Flags = OFN_OVERWRITEPROMPT | OFN_HIDEREADONLY | OFN_NOCHANGEDIR | OFN_EXPLORER;
            // The hook is assigned regardless, but the flags that enable it and the template are
            // set only when a template is given, so without UseCode DialogFunc is not called.
            if (OpenSave.lpTemplateName != 0)
            {
                OpenSave.Flags |= OFN_ENABLETEMPLATE | OFN_ENABLEHOOK;
            }
            bool Value = !(GetSaveFileName(ref OpenSave) == 0);
            if (Value)
            {
                return ofnComboResult;
            }
            else{return -1;}
        }

        private static int OpenDialogExecute(ref OPENFILENAME OpenSave)
        {
            OpenSave.lpfnHook = DialogFunc;
            // Same as the save path, except the chosen file must already exist and there is no
            // overwrite prompt.
            OpenSave.Flags = OFN_HIDEREADONLY | OFN_NOCHANGEDIR | OFN_FILEMUSTEXIST | OFN_EXPLORER;
            if (OpenSave.lpTemplateName != 0)
            {
                OpenSave.Flags |= OFN_ENABLETEMPLATE | OFN_ENABLEHOOK;
            }
            bool Value = !(GetOpenFileName(ref OpenSave) == 0);
            if (Value)
            {
                return ofnComboResult;
            }
            else{return -1;}
        }

        /// <summary>
        /// Managed mirror of the Win32 OPENFILENAME. Fields must stay in this order, since
        /// sequential layout places them as declared and the API reads them by offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct OPENFILENAME
        {
            public uint lStructSize;
            public uint LongWordOwner;    //ハンドルだけど、そのままで。
            public int hInstance;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpstrFilter;
            public System.IntPtr lpstrCustomFilter; //Not Implemented, ==0
            public uint nMaxCustFilter;
            public uint nFilterIndex;
            /// <summary>
            /// Caller-owned buffer from which the dialog reads the initial name and into which it
            /// writes the chosen path; nMaxFile gives its size in characters.
            /// </summary>
            public System.IntPtr lpstrFile;
            public uint nMaxFile;
            public System.IntPtr lpstrFileTitle;
            public uint nMaxFileTitle;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpstrInitialDir;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpstrTitle;
            public uint Flags;
            public ushort nFileOffset;         //Not Implemented, == 0
            public ushort nFileExtension;      //Not Implemented, == 0
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpstrDefExt;
            public Int32 lCustData;            //Not Implemented, ==0
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public TFNCommDlgHook lpfnHook;
            /// <summary>
            /// Integer resource ID of the dialog template, or 0 for none; the execute methods test
            /// it to decide the template and hook flags.
            /// </summary>
            public uint lpTemplateName;
            public System.IntPtr pvReserved;         //Not Implemented, ==0
            public uint dwReserved;            //Not Implemented, ==0
            public uint FlagsEx;
        }

        /// <summary>
        /// Starts with a path buffer of MAX_PATH null characters, an empty filter, the first filter
        /// entry, no caption or default extension, and the encoding combo enabled.
        /// </summary>
        public EncodingOpenSave()
        {
            System.Text.StringBuilder path = new System.Text.StringBuilder();
            for (int I = 0; I < MAX_PATH; I++)
            {
                path.Append('\0');
            }
			FPathName = path.ToString();
            FFilter = "" + '\0';
            FFilterIndex = 1;
            FCaption = "";
            FUseCode = true;
            FExt = "";
        }

		public string PathName
		{
			// The padding is the dialog buffer's, not part of the path.
			get{return FPathName.TrimEnd('\0');}
			set
			{
				System.Text.StringBuilder path = new System.Text.StringBuilder(value);
				// Pads to MAX_PATH so the unmanaged copy has room for the dialog's answer; a value
				// of 260 or more characters is kept unpadded.
				for (int I = value.Length; I < MAX_PATH; I++)
				{
					path.Append('\0');
				}
				FPathName = path.ToString();
			}
		}
		
		private string FPathName;

        private OPENFILENAME InitStruct()
        {
            OPENFILENAME OpenSave = new OPENFILENAME();
            // The API requires the structure size here, so it is taken from the marshalled layout,
            // which includes the trailing fields.
            OpenSave.lStructSize = (uint)Marshal.SizeOf(typeof(OPENFILENAME));
            // The template is looked up in the module given by hInstance, here the first module of
            // the calling assembly.
            OpenSave.hInstance = Marshal.GetHINSTANCE(Assembly.GetCallingAssembly().GetModules()[0]).ToInt32();
            OpenSave.lpstrFilter = FFilter;
            OpenSave.nFilterIndex = (uint)FFilterIndex;
            if (FCaption.Length > 0)
            {
                OpenSave.lpstrTitle = FCaption;
            }
            else
            {
                // null lets the dialog use its default title; likewise an empty Ext gives no
                // default extension.
                OpenSave.lpstrTitle = null;
            }
            OpenSave.nMaxFile = MAX_PATH;
            if (FExt.Length > 0)
            {
                OpenSave.lpstrDefExt = FExt;
            }
            else
            {
                OpenSave.lpstrDefExt = null;
            }
            if (FUseCode)
            {
                // 9701 names the template resource; clearing UseCode turns off both the template
                // and the encoding combo.
                OpenSave.lpTemplateName = 9701;
            }
            else
            {
                OpenSave.lpTemplateName = 0;
            }
            return OpenSave;
        }

		private string FFilter;

        public bool OpenExecute(System.IntPtr hWindow)
        {
            // Reset first so CodePage reads -1 after a cancel or failure.
            FCodepage = -1;
            OPENFILENAME OpenSave = InitStruct();
            OpenSave.LongWordOwner = (uint)hWindow.ToInt32();
            // The padded path becomes a buffer of MAX_PATH characters plus a terminator, matching
            // nMaxFile; the finally block frees it on every way out.
            OpenSave.lpstrFile = Marshal.StringToHGlobalUni(FPathName);
            try
            {
                bool Value;
                Value = OpenDialogExecute(ref OpenSave) > -1;
                if (Value)
                {
                    FFilterIndex = (int)OpenSave.nFilterIndex;
                    // Reads up to the first null; the setter pads it again for the next dialog.
                    PathName = Marshal.PtrToStringUni(OpenSave.lpstrFile);
                    FCodepage = ofnComboResult;
                }
                return Value;
            }
            catch
            {
                // Any exception inside the try is reported as false.
                return false;
            }
            finally{Marshal.FreeHGlobal(OpenSave.lpstrFile);}
        }

        public bool SaveExecute(System.IntPtr hWindow)
        {
            FCodepage = -1;
            OPENFILENAME OpenSave;
            OpenSave = InitStruct();
            OpenSave.LongWordOwner = (uint)hWindow.ToInt32();
            OpenSave.lpstrFile = Marshal.StringToHGlobalUni(FPathName);
            try
            {
                bool Value;
                // Same contract as OpenExecute: true only when the dialog closes with OK.
                Value = !(SaveDialogExecute(ref OpenSave) == -1);
                if (Value)
                {
                    FFilterIndex = (int)OpenSave.nFilterIndex;
                    PathName = Marshal.PtrToStringUni(OpenSave.lpstrFile);
                    FCodepage = ofnComboResult;
                }
                return Value;
            }
            catch
            {
                return false;
            }
            finally{Marshal.FreeHGlobal(OpenSave.lpstrFile);}
        }

        public EncodingOperation.TFileCode CodePage
        {
            // -1 after a cancel, otherwise the stored combo index cast to TFileCode.
            get{return (EncodingOperation.TFileCode)FCodepage;}
        }

        public string Filter
        {
            // Uses the OPENFILENAME format: name and pattern pairs, each null-terminated, ending
            // with an extra null.
            get{return FFilter;}
            set{FFilter = value;}      
        }

		private int FFilterIndex;

		/// <summary>
		/// One-based index into the filter pairs, updated from the dialog after OK.
		/// </summary>
		public int FilterIndex
		{
			get{return FFilterIndex;}
			set{FFilterIndex = value;}
		}

        private string FCaption;

		public string Caption
		{
			get{return FCaption;}
			set{FCaption = value;}
		}

        private bool FUseCode;

        /// <summary>
        /// When true, the template and hook are enabled so the encoding combo appears.
        /// </summary>
        public bool UseCode
        {
            get{return FUseCode;}
            set{FUseCode = value;}
        }

        private string FExt;

		public string Ext
		{
			get{return FExt;}
			set{FExt = value;}
		}
    }
}
