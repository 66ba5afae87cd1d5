/*
 * Declares the fields of the main editor window and removes its outside hooks when it is disposed.
 * The fields hold find and replace string arrays and grep settings that other code can set
 * directly. They also hold file, folder and macro histories, a clipboard history list and window
 * rectangles. The rest are the designer-built menus, toolbar and status bar, including five blocks
 * of sixteen numbered menu items. Dispose first releases the designer component container. While
 * the shared Prinelor.FInvisible is still set, it then unregisters the clipboard viewer, disposes
 * and clears that object, and detaches the two event handlers, and it finally hands off to the
 * base Form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DelphiClasses;
using EncodingOperation;
using Extenders;
using NotePad;
namespace MainForm {
    #region TPrinelorTabForm

    internal partial class TPrinelorTabForm : Form {

        // FindStrings を検索しReplaceStringsに置換する検索オブジェクト
        private string[] FindStrings;
        /// <summary>
        /// ReplaceStrings is a plain array like FindStrings, so its length is fixed once assigned,
        /// and nothing in the types ties the two arrays to the same length.
        /// </summary>
        private string[] ReplaceStrings;
        // CompileList
        private string[] FCompiledList;
        // Grepするパス
        public string[] FGrepStrings;
        /// <summary>
        /// FGrepDirs, FGrepFilters and the flags below are public fields, not properties, so any
        /// code holding the form can overwrite them directly, with no validation or change
        /// notification.
        /// </summary>
        public string[] FGrepDirs;
        public string[] FGrepFilters;
        /// <summary>
        /// Like the other bool fields, this stays false until something assigns it, so a newly
        /// built form starts with all three grep flags off.
        /// </summary>
        public bool FGrepMatchCase;
        public bool FGrepRegEx;
        public bool FGrepSubDir;
        // global
        private string FBitmap;
        // Common Dialog
        private EncodingOpenSave OpenDlg;
        // Script Dialog
        private EncodingOpenSave OpenMacroDlg;
        // Histories 履歴一覧
        private TStringList HistFiles;
        /// <summary>
        /// HistFolders and HistMacros sit beside HistFiles as separate lists, so adding to one
        /// history never touches the others.
        /// </summary>
        private TStringList HistFolders;
        private TStringList HistMacros;

        // メインフレームのサイズ
        private Rectangle MainRect;
        /// <summary>
        /// Rectangle is a struct, so copying MainRect into tempMainRect or back copies the four
        /// values. Changing either one later leaves the other unchanged.
        /// </summary>
        private Rectangle tempMainRect;
        // クリップボード履歴
        private ArrayList FClipArray;
        /// <summary>
        /// Public and not set in this declaration, so it holds null until some other code assigns a
        /// context. Code reading it must not assume a value before then.
        /// </summary>
        public TNotePadContext FEditorContext;
        // Variables 変数定義
        public bool FCanPaste;

        /// Designer 自動生成
        private System.ComponentModel.IContainer components;
        private TMenuIcon MenuDraw;
        private TToolBarLinkMenu ToolBarLink;
        private TStatusBarHint StatusBarLink;
        private ToolBar toolBar1;
        private StatusBar statusBar1;
        private StatusBarPanel StatusBarPanelHint;
        private StatusBarPanel StatusBarPanelCode;
        private StatusBarPanel StatusBarLast;
        private FolderBrowserDialog folderBrowserDialog1;
        /// <summary>
        /// Declared protected internal, so derived forms and any type in the same assembly can
        /// reach the image list, not just this class.
        /// </summary>
        protected internal ImageList imageList1;
        private TMainPanel Panel1;
        private MainMenu mainMenu1;
        /// <summary>
        /// The two context menus are internal, so other types in the assembly can reach them
        /// directly.
        /// </summary>
        internal ContextMenu ContextMenuTab;
        internal ContextMenu ContextMenuPanel;
        private MenuItem MenuFile;
        private MenuItem MenuNew;
        private MenuItem MenuOpen;
        private MenuItem MenuClose;
        private MenuItem MenuOpenParent;
        private MenuItem MenuItem7;
        private MenuItem MenuReload;
        private MenuItem MenuParent;
        private MenuItem MenuFolderParent;
        private MenuItem MenuFolder;
        private MenuItem MenuItem6;
        private MenuItem MenuItem8;
        private MenuItem MenuSave;
        private MenuItem MenuSaveAs;
        private MenuItem MenuCloseAll;
        private MenuItem MenuItem9;
        private MenuItem MenuExit;

        private MenuItem MenuEdit;
        private MenuItem MenuSearch;
        private MenuItem MenuView;
        private MenuItem MenuCommand;

        private MenuItem MenuHelp;
        private MenuItem MenuUndo;
        private MenuItem MenuRedo;
        private MenuItem MenuItem11;
        private MenuItem MenuCut;
        private MenuItem MenuCopy;
        private MenuItem MenuPaste;
        private MenuItem MenuDelete;
        private MenuItem MenuItem16;
        private MenuItem MenuSelAll;
        private MenuItem MenuFind;
        private MenuItem MenuFindPrev;
        private MenuItem MenuFindNext;
        private MenuItem MenuItem21;
        private MenuItem MenuReplace;
        private MenuItem MenuItem23;
        private MenuItem MenuGrep;
        private MenuItem MenuShowControl;
        private MenuItem MenuShowToolBar;
        private MenuItem MenuShowStatusBar;

        private MenuItem MenuItem28;
        private MenuItem MenuWrap;
        private MenuItem MenuWrapNone;
        private MenuItem MenuWrapCount;
        private MenuItem MenuWrapRight;
        private MenuItem MenuOption;
        private MenuItem MenuLineEnd;
        private MenuItem MenuCRLF;
        private MenuItem MenuLF;
        private MenuItem MenuCR;
        private MenuItem MenuItem38;
        private MenuItem MenuMacroParent;
        private MenuItem MenuOpenScript;
        private MenuItem MenuItem41;
        private MenuItem MenuReadme;

        private MenuItem MenuItem10;
        private MenuItem MenuAbout;

        /// <summary>
        /// h0 to h15 are sixteen separate fields rather than an array, so any code that walks them
        /// has to name each field. The f, m, c and d blocks below repeat the same sixteen-field
        /// pattern.
        /// </summary>
        private MenuItem h0;
        private MenuItem h1;
        private MenuItem h2;
        private MenuItem h3;
        private MenuItem h4;
        private MenuItem h5;
        private MenuItem h6;
        private MenuItem h7;
        private MenuItem h8;
        private MenuItem h9;
        private MenuItem h10;
        private MenuItem h11;
        private MenuItem h12;
        private MenuItem h13;
        private MenuItem h14;
        private MenuItem h15;

        private MenuItem f0;
        private MenuItem f1;
        private MenuItem f2;
        private MenuItem f3;
        private MenuItem f4;
        private MenuItem f5;
        private MenuItem f6;
        private MenuItem f7;
        private MenuItem f8;
        private MenuItem f9;
        private MenuItem f10;
        private MenuItem f11;
        private MenuItem f12;
        private MenuItem f13;
        private MenuItem f14;
        private MenuItem f15;
        private MenuItem m0;
        private MenuItem m1;
        private MenuItem m2;
        private MenuItem m3;
        private MenuItem m4;
        private MenuItem m5;
        private MenuItem m6;
        private MenuItem m7;
        private MenuItem m8;
        private MenuItem m9;
        private MenuItem m10;
        private MenuItem m11;
        private MenuItem m12;
        private MenuItem m13;
        private MenuItem m14;
        private MenuItem m15;

        private MenuItem MenuGoLine;
        private MenuItem MenuImeRegWord;
        private MenuItem MenuItem13;
        /// <summary>
        /// MenuClipHist is declared just ahead of c0 to c15. FClipArray above is a non-generic
        /// ArrayList, so every entry read from it comes back as object and must be cast.
        /// </summary>
        private MenuItem MenuClipHist;
        private MenuItem c0;
        private MenuItem c1;
        private MenuItem c2;
        private MenuItem c3;
        private MenuItem c4;
        private MenuItem c5;
        private MenuItem c6;
        private MenuItem c7;
        private MenuItem c8;
        private MenuItem c9;
        private MenuItem c10;
        private MenuItem c11;
        private MenuItem c12;
        private MenuItem c13;
        private MenuItem c14;
        private MenuItem c15;

        private MenuItem MenuItem14;
        private MenuItem MenuShortCutDialog;
        private MenuItem MenuItem15;
        private MenuItem MenuWrapToReturn;
        private MenuItem MenuAlphabet;
        private MenuItem MenuToUpper;
        private MenuItem MenuToLower;
        private MenuItem MenuKana;
        private MenuItem MenuHanKanaToZenKana;
        private MenuItem MenuZenKanaToHanKana;
        private MenuItem MenuKataKanaToHiraKana;
        private MenuItem MenuHiraKanaToKataKana;
        private MenuItem MenuItem18;
        private MenuItem MenuCompile;
        private MenuItem MenuScriptRunThis;
        private MenuItem MenuCompiledParent;
        private MenuItem MenuRegCompiled;
        private MenuItem MenuItem22;
        private MenuItem d0;
        private MenuItem d1;
        private MenuItem d2;
        private MenuItem d3;
        private MenuItem d4;
        private MenuItem d5;
        private MenuItem d6;
        private MenuItem d7;
        private MenuItem d8;
        private MenuItem d9;
        private MenuItem d10;
        private MenuItem d11;
        private MenuItem d12;
        private MenuItem d13;
        private MenuItem d14;
        private MenuItem d15;
        private MenuItem MenuBoxMode;
        private MenuItem MenuPasteBox;
        private ToolBarButton toolBarNew;
        private ToolBarButton toolBarOpen;
        private ToolBarButton toolBarReload;
        private ToolBarButton toolBarParent;
        private ToolBarButton toolBarButton1;
        private ToolBarButton toolBarSave;
        private ToolBarButton toolBarClose;
        private ToolBarButton toolBarCloseAll;
        private ToolBarButton toolBarButton2;
        private ToolBarButton toolBarUndo;
        private ToolBarButton toolBarRedo;
        private ToolBarButton toolBarButton3;
        private ToolBarButton toolBarCut;
        private ToolBarButton toolBarCopy;
        private ToolBarButton toolBarPaste;
        private ToolBarButton toolBarButton4;
        private ToolBarButton toolBarFind;
        private ToolBarButton toolBarFindPrev;
        private ToolBarButton toolBarFindNext;
        private ToolBarButton toolBarReplace;
        private ToolBarButton toolBarGrep;
        private ToolBarButton toolBarButton5;
        private ToolBarButton toolBarWrapNone;
        private ToolBarButton toolBarWrapCount;
        private ToolBarButton toolBarWrapRight;
        private MenuItem MenuClose2;
        private MenuItem MenuReload2;
        private MenuItem MenuSave2;
        private MenuItem MenuParent2;
        private MenuItem MenuCloseAll2;
        private MenuItem MenuNew2;
        private MenuItem menuItem2;
        private MenuItem menuPrintPreview;
        private MenuItem menuPrint;
        private MenuItem menuPrintPageSetup;
        private MenuItem menuModeParent;
        private MenuItem menuModeDefault;
        private MenuItem menuModeHtml;
        private MenuItem menuModeCSharp;
        private MenuItem menuModeDelphi;
        private MenuItem menuModeJScript;
        private MenuItem menuChangeHist;
        private MenuItem menuItem1;
        private MenuItem menuClearHighlight;
        private MenuItem menuItem3;
        private MenuItem menuItem4;
        private MenuItem menuItem5;
        private MenuItem menuAdMenuReg;
        private MenuItem menuAdMenuUnReg;
        private MenuItem menuItem12;
        private MenuItem MenuItem20;
        /*
            * ユーザが格納したコンポーネントに対するすべてのRecources等を
            * クリーンアップします。
            *
            * param name="disposing">マネージ リソースが破棄される場合は true、破棄されない場合は false。</param>
            */
        protected override void Dispose(bool disposing) {
            // When disposing is false, Dispose is running from the finalizer, and other managed
            // objects may already be finalized. In that case the components, Prinelor.FInvisible
            // and the event handlers are left alone, and only base.Dispose runs.
            if (disposing) {
                // The container can be null, and calling Dispose on a null reference would throw
                // NullReferenceException. The check lets Dispose succeed either way.
                if (components != null) {
                    // Disposing the container disposes every component that was added to it, so
                    // those components need no separate Dispose calls.
                    components.Dispose();
                }
                // The clipboard viewer registration, the Prinelor.FInvisible disposal and both event
                // unsubscriptions only run while Prinelor.FInvisible is still set; once it is nulled
                // below, a second Dispose(true) skips all of them, so nothing is unregistered or
                // unsubscribed twice.
                if (Prinelor.FInvisible != null) {
                    // registerしたものを登録解除する
                    Prinelor.FInvisible.UnRegClipViewer();
                    // Dispose comes after UnRegClipViewer because the viewer is unregistered
                    // through Prinelor.FInvisible, which must still be usable at that point.
                    Prinelor.FInvisible.Dispose();
                    // Nulling the shared static field is what makes this block run at most once;
                    // any other code reading Prinelor.FInvisible after close sees null rather than a
                    // disposed object.
                    Prinelor.FInvisible = null;
                    // イベント解除
                    TNotePadSearch.HighlightEnableChanged -= new EventHandler(this.HighlightEnabledChanged);
                    // Removing a newly created delegate works because delegates compare equal by
                    // target and method, not by instance. Application.Idle is a static event, so
                    // without this removal it would keep a reference to the form and keep calling
                    // AppIdle after the form is gone.
                    Application.Idle -= new EventHandler(this.AppIdle);
                }
            }
            // base.Dispose runs whatever disposing is, and it runs last. That keeps the form and
            // its handle usable while the clipboard viewer is unregistered and the handlers are
            // detached above, before Form releases its own resources.
            base.Dispose(disposing);
        }
    }

    #endregion
}
