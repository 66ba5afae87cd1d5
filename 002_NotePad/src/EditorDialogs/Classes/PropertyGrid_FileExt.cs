/*
 * Shows the file-extension lists for four language modes in a PropertyGrid and exposes them to
 * code as one string array. The grid edits a private FileExtPropGrid directly. FileExts copies
 * values into and out of that same instance by fixed index: 0 HTML, 1 C#, 2 Delphi, 3 JScript.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

namespace EditorDialogs.Classes{
    /// <summary>
    /// プロパティグリッドコントロール
    /// </summary>
    internal class PropertyGrid_FileExt : PropertyGrid{
        //プロパティに表示するオブジェクト定義
        private FileExtPropGrid FFileExts = new FileExtPropGrid();

        //コントロール初期化
        public PropertyGrid_FileExt(){
            this.SelectedObject = FFileExts;
        }

        /// <summary>
        /// 各言語の拡張子リストのプロパティ
        /// </summary>
        [Browsable(false)]
        public string[] FileExts{
            get{
                // The array has 10 slots but only the first four are filled, so slots 4 to 9
                // always come back null.
                string[] sret = new string[10];
                sret[0] = FFileExts.HTML;
                sret[1] = FFileExts.CSharp;
                sret[2] = FFileExts.Delphi;
                sret[3] = FFileExts.JScript;
                return sret;
            }
            set{
                // Detaching and reselecting the object makes the grid rebuild its rows, so the new
                // strings are shown.
                this.SelectedObject = null;
                // value needs at least four elements, and entries past index 3 are ignored.
                FFileExts.HTML = value[0];
                FFileExts.CSharp = value[1];
                FFileExts.Delphi = value[2];
                FFileExts.JScript = value[3];
                this.SelectedObject = FFileExts;
            }
        }

        /// <summary>
        /// プロパティで処理するオブジェクト構造
        /// </summary>
        private class FileExtPropGrid : TCustomTypeDescriptor{
            //拡張子文字列配列
            private string[] ss = new string[10];

            /// <summary>
            /// HTML言語の拡張子
            /// </summary>
            [TPropertyDisplayName("HTMLモード")]
            [DefaultValue(".htm;.html")]
            public string HTML{
                // ss starts as nulls. DefaultValue only lets the grid compare against and reset to
                // that text; it does not fill ss.
                get{ return ss[0]; }
                set{ ss[0] = value; }
            }

            /// <summary>
            /// C#言語の拡張子
            /// </summary>
            [TPropertyDisplayName("C♯モード")]
            [DefaultValue(".cs")]
            public string CSharp{
                get{ return ss[1]; }
                set{ ss[1] = value; }
            }

            /// <summary>
            /// Delphi言語の拡張子
            /// </summary>
            [TPropertyDisplayName("Delphiモード")]
            [DefaultValue(".dpk;.dpr;.pas")]
            public string Delphi{
                get{ return ss[2]; }
                set{ ss[2] = value; }
            }

            /// <summary>
            /// JScript言語の拡張子
            /// </summary>
            [TPropertyDisplayName("JScriptモード")]
            [DefaultValue(".js")]
            public string JScript{
                get{ return ss[3]; }
                set{ ss[3] = value; }
            }
        }
    }
}
