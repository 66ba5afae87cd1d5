/*
 * Edits an editor color scheme in a PropertyGrid. The control selects a private BaseColorPropGrid,
 * which holds 14 base colors and 16 character-kind entries. Each entry is a FontInfo with a color
 * and bold, italic and underline flags. Code outside uses the hidden ColorXxx and StyleXxx
 * properties, which read and write that same instance, so the grid and code share one state.
 * FontInfoConverter turns an entry's style into text and parses typed text back. FontInfoEditor
 * paints the color swatch, and the BaseColorPropGrid entry setters carry the old color over into a
 * parsed entry.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;

namespace EditorDialogs.Classes{
    /// <summary>
    /// プロパティグリッドコントロール
    /// </summary>
    internal class PropertyGrid_BaseColor : PropertyGrid{
        //プロパティに表示するオブジェクト定義
        private BaseColorPropGrid baseColor = new BaseColorPropGrid();

        /// <summary>
        /// コントロールの初期化
        /// </summary>
        public PropertyGrid_BaseColor(){
            // The grid builds its rows from this one instance, and every outer property below
            // forwards to it, so values the user edits in the grid are what the outer getters
            // return.
            this.SelectedObject = baseColor;
        }

        /// <summary>
        /// 文字色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorFore{
            get{
                // Goes through BaseColorPropGrid.ColorFore, which rebuilds the color from its ARGB
                // value, so a named color such as Color.Red comes back as an unnamed color with
                // the same components.
                return baseColor.ColorFore;
            }
            set{
                // The inner setter ignores any value whose ARGB is zero, e.g. Color.Empty, so
                // assigning it leaves the previous foreground color in place.
                baseColor.ColorFore = value;
            }
        }

        /// <summary>
        /// 背景色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorBack{
            get{
                // Reads slot 1 of the inner base-color array, rebuilt from ARGB like ColorFore.
                return baseColor.ColorBack;
            }
            set{
                // Same zero-ARGB rule as ColorFore: a zero value is dropped and the old background
                // stays.
                baseColor.ColorBack = value;
            }
        }

        /// <summary>
        /// 選択文字色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorSelFore{
            get{
                return baseColor.ColorSelFore;
            }
            set{
                // Forwards to slot 2; a zero-ARGB value is ignored here as well.
                baseColor.ColorSelFore = value;
            }
        }

        /// <summary>
        /// 選択背景色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorSelBack{
            get{
                return baseColor.ColorSelBack;
            }
            set{
                baseColor.ColorSelBack = value;
            }
        }

        /// <summary>
        /// ルーラーのプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorRuler{
            get{
                return baseColor.ColorRuler;
            }
            set{
                // Forwards to slot 4 of the base-color array under the same ignore-zero rule.
                baseColor.ColorRuler = value;
            }
        }

        /// <summary>
        /// 行番号のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorLeftBar{
            get{
                return baseColor.ColorLeftBar;
            }
            set{
                baseColor.ColorLeftBar = value;
            }
        }

        /// <summary>
        /// キャレット行のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorCaretLine{
            get{
                return baseColor.ColorCaretLine;
            }
            set{
                baseColor.ColorCaretLine = value;
            }
        }


        /// <summary>
        /// 半角空白のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorSBSpace{
            get{
                // Slot 7 of the base colors; like every base color, it reads back as an unnamed
                // ARGB color.
                return baseColor.ColorSBSpace;
            }
            set{
                baseColor.ColorSBSpace = value;
            }
        }

        /// <summary>
        /// 全角空白のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorDBSpace{
            get{
                return baseColor.ColorDBSpace;
            }
            set{
                baseColor.ColorDBSpace = value;
            }
        }

        /// <summary>
        /// タブ文字のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorTab{
            get{
                return baseColor.ColorTab;
            }
            set{
                baseColor.ColorTab = value;
            }
        }

        /// <summary>
        /// [EOF]のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorEOF{
            get{
                // Slot 10 of the base colors, read through the same ARGB rebuild.
                return baseColor.ColorEOF;
            }
            set{
                baseColor.ColorEOF = value;
            }
        }

        /// <summary>
        /// 一行の終わりのプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorLineEnd{
            get{
                return baseColor.ColorLineEnd;
            }
            set{
                baseColor.ColorLineEnd = value;
            }
        }

        /// <summary>
        /// 折り返し時のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorWrap{
            get{
                return baseColor.ColorWrap;
            }
            set{
                baseColor.ColorWrap = value;
            }
        }

        /// <summary>
        /// 右端線色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorWrapLine{
            get{
                // Slot 13, the last of the 14 base colors.
                return baseColor.ColorWrapLine;
            }
            set{
                baseColor.ColorWrapLine = value;
            }
        }

        /// <summary>
        /// 検索色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorHighlight{
            get{
                // Unlike the base colors, this reads the Color of a FontInfo entry, which can be
                // Color.Empty when the entry has been cleared.
                return baseColor.Highlight.Color;
            }
            set{
                // Writes through the FontInfo Color setter, where a zero ARGB clears the entry to
                // Color.Empty instead of being ignored, e.g. Color.FromArgb(0) stores Color.Empty.
                baseColor.Highlight.Color = value;
            }
        }

        /// <summary>
        /// 記号色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorSymbol{
            get{
                return baseColor.Symbol.Color;
            }
            set{
                // Changes the color on the existing Symbol entry object; its style flags are left
                // untouched.
                baseColor.Symbol.Color = value;
            }
        }

        /// <summary>
        /// 文字列色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorString{
            get{
                return baseColor.String.Color;
            }
            set{
                baseColor.String.Color = value;
            }
        }

        /// <summary>
        /// 数値色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorInteger{
            get{
                return baseColor.Integer.Color;
            }
            set{
                baseColor.Integer.Color = value;
            }
        }

        /// <summary>
        /// コメント色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorComment{
            get{
                // Same entry-color forwarding as ColorHighlight, so a zero ARGB clears the comment
                // color.
                return baseColor.Comment.Color;
            }
            set{
                baseColor.Comment.Color = value;
            }
        }

        /// <summary>
        /// 予約語色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorReserve{
            get{
                return baseColor.Reserve.Color;
            }
            set{
                baseColor.Reserve.Color = value;
            }
        }

        /// <summary>
        /// 半角英字色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorAnk{
            get{
                return baseColor.Ank.Color;
            }
            set{
                baseColor.Ank.Color = value;
            }
        }

        /// <summary>
        /// 全角記号色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorDBSymbol{
            get{
                return baseColor.DBSymbol.Color;
            }
            set{
                baseColor.DBSymbol.Color = value;
            }
        }

        /// <summary>
        /// 全角数字色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorDBInt{
            get{
                return baseColor.DBInt.Color;
            }
            set{
                baseColor.DBInt.Color = value;
            }
        }

        /// <summary>
        /// 全角英字色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorDBAlph{
            get{
                return baseColor.DBAlph.Color;
            }
            set{
                baseColor.DBAlph.Color = value;
            }
        }

        /// <summary>
        /// 全角ひらがな色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorDBHira{
            get{
                return baseColor.DBHira.Color;
            }
            set{
                baseColor.DBHira.Color = value;
            }
        }

        /// <summary>
        /// 全角カタカナ色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorDBKana{
            get{
                return baseColor.DBKana.Color;
            }
            set{
                baseColor.DBKana.Color = value;
            }
        }

        /// <summary>
        /// 全角漢字色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorDBKanji{
            get{
                return baseColor.DBKanji.Color;
            }
            set{
                baseColor.DBKanji.Color = value;
            }
        }

        /// <summary>
        /// 半角カタカナ色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorSBKana{
            get{
                return baseColor.SBKana.Color;
            }
            set{
                baseColor.SBKana.Color = value;
            }
        }

        /// <summary>
        /// リンク色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorLink{
            get{
                // Reads the color of entry 14; Color.Empty here means no color has been set.
                return baseColor.Link.Color;
            }
            set{
                baseColor.Link.Color = value;
            }
        }

        /// <summary>
        /// HTMLタグ色のプロパティ
        /// </summary>
        [Browsable(false)]
        public Color ColorHtmlTag{
            get{
                return baseColor.HtmlTag.Color;
            }
            set{
                // Writes the color of the last of the 16 entries, with zero ARGB clearing it.
                baseColor.HtmlTag.Color = value;
            }
        }

        /// <summary>
        /// 検索色のスタイルプロパティ
        /// </summary>
        [Browsable(false)]
        public FontStyle StyleHighlight{
            get{
                // Returns the raw FontStyle field, so any flag combination stored there, Strikeout
                // included, comes back unchanged.
                return baseColor.Highlight.FontStyle;
            }
            set{
                // Assigns the field directly and bypasses the Bold, Italic and Underline setters.
                // The grid text for the entry still lists only those three flags.
                baseColor.Highlight.FontStyle = value;
            }
        }

        /// <summary>
        /// 記号色のスタイルプロパティ
        /// </summary>
        [Browsable(false)]
        public FontStyle StyleSymbol{
            get{
                // Style of the Symbol entry; it is independent of ColorSymbol even though both
                // live on the same object.
                return baseColor.Symbol.FontStyle;
            }
            set{
                baseColor.Symbol.FontStyle = value;
            }
        }

        /// <summary>
        /// 文字列色のスタイルプロパティ
        /// </summary>
        [Browsable(false)]
        public FontStyle StyleString{
            get{
                return baseColor.String.FontStyle;
            }
            set{
                baseColor.String.FontStyle = value;
            }
        }

        /// <summary>
        /// 数値色のスタイルプロパティ
        /// </summary>
        [Browsable(false)]
        public FontStyle StyleInteger{
            get{
                return baseColor.Integer.FontStyle;
            }
            set{
                baseColor.Integer.FontStyle = value;
            }
        }

        /// <summary>
        /// コメント色のスタイルプロパティ
        /// </summary>
        [Browsable(false)]
        public FontStyle StyleComment{
            get{
                // Raw style of the Comment entry, passed through without masking.
                return baseColor.Comment.FontStyle;
            }
            set{
                baseColor.Comment.FontStyle = value;
            }
        }

        /// <summary>
        /// 予約語色のスタイルプロパティ
        /// </summary>
        [Browsable(false)]
        public FontStyle StyleReserve{
            get{
                return baseColor.Reserve.FontStyle;
            }
            set{
                baseColor.Reserve.FontStyle = value;
            }
        }

        /// <summary>
        /// 半角英字色のスタイルプロパティ
        /// </summary>
        [Browsable(false)]
        public FontStyle StyleAnk{
            get{
                return baseColor.Ank.FontStyle;
            }
            set{
                baseColor.Ank.FontStyle = value;
            }
        }

        /// <summary>
        /// 全角記号色のスタイルプロパティ
        /// </summary>
        [Browsable(false)]
        public FontStyle StyleDBSymbol{
            get{
                return baseColor.DBSymbol.FontStyle;
            }
            set{
                baseColor.DBSymbol.FontStyle = value;
            }
        }

        /// <summary>
        /// 全角数字色のスタイルプロパティ
        /// </summary>
        [Browsable(false)]
        public FontStyle StyleDBInt{
            get{
                return baseColor.DBInt.FontStyle;
            }
            set{
                baseColor.DBInt.FontStyle = value;
            }
        }

        /// <summary>
        /// 全角英字色のスタイルプロパティ
        /// </summary>
        [Browsable(false)]
        public FontStyle StyleDBAlph{
            get{
                return baseColor.DBAlph.FontStyle;
            }
            set{
                baseColor.DBAlph.FontStyle = value;
            }
        }

        /// <summary>
        /// 全角ひらがな色のスタイルプロパティ
        /// </summary>
        [Browsable(false)]
        public FontStyle StyleDBHira{
            get{
                return baseColor.DBHira.FontStyle;
            }
            set{
                baseColor.DBHira.FontStyle = value;
            }
        }

        /// <summary>
        /// 全角カタカナ色のスタイルプロパティ
        /// </summary>
        [Browsable(false)]
        public FontStyle StyleDBKana{
            get{
                return baseColor.DBKana.FontStyle;
            }
            set{
                baseColor.DBKana.FontStyle = value;
            }
        }

        /// <summary>
        /// 全角漢字色のスタイルプロパティ
        /// </summary>
        [Browsable(false)]
        public FontStyle StyleDBKanji{
            get{
                return baseColor.DBKanji.FontStyle;
            }
            set{
                baseColor.DBKanji.FontStyle = value;
            }
        }

        /// <summary>
        /// 半角カタカナ色のスタイルプロパティ
        /// </summary>
        [Browsable(false)]
        public FontStyle StyleSBKana{
            get{
                return baseColor.SBKana.FontStyle;
            }
            set{
                baseColor.SBKana.FontStyle = value;
            }
        }

        /// <summary>
        /// リンク色のスタイルプロパティ
        /// </summary>
        [Browsable(false)]
        public FontStyle StyleLink{
            get{
                // Style of entry 14, read straight from the FontInfo field.
                return baseColor.Link.FontStyle;
            }
            set{
                baseColor.Link.FontStyle = value;
            }
        }

        /// <summary>
        /// HTMLタグ色のスタイルプロパティ
        /// </summary>
        [Browsable(false)]
        public FontStyle StyleHtmlTag{
            get{
                return baseColor.HtmlTag.FontStyle;
            }
            set{
                // Sets the style of the last entry directly, so the value is kept as given.
                baseColor.HtmlTag.FontStyle = value;
            }
        }


        /// <summary>
        /// フォントスタイルのクラス
        /// </summary>
        [TypeConverter(typeof(FontInfoConverter)), Editor(typeof(FontInfoEditor), typeof(UITypeEditor))]
        private class FontInfo : TCustomTypeDescriptor{
            //テキスト色変数
            private Color FColor;
            /// <summary>
            /// フォントスタイル変数
            /// </summary>
            public FontStyle FontStyle;
            /// <summary>
            /// コントロールの初期化
            /// </summary>
            public FontInfo(Color c, FontStyle f){
                // Goes through the Color setter, so an ARGB-zero argument becomes Color.Empty.
                // ConvertFrom and the BaseColorPropGrid constructor both create entries this way
                // with Color.Empty and a style of 0.
                this.Color = c;
                // Stored as given with no checks, so any FontStyle combination is kept.
                this.FontStyle = f;
            }

            /// <summary>
            /// カラーのプロパティ
            /// </summary>
            [TPropertyDisplayName("0 カラー(0で削除)"), DefaultValue((string)null)]
            public Color Color{
                // May be Color.Empty, which FontInfoEditor draws as a red diagonal instead of a
                // filled swatch.
                get{ return FColor; }
                set{
                    // The zero test means Color.Empty, and any fully transparent black, clears the
                    // entry, matching the label's "0 to delete". Every other value is rebuilt with
                    // FromArgb and loses its name, e.g. Color.Red is stored as an unnamed color
                    // with the same components.
                    int c = value.ToArgb();
                    if (c == 0) FColor = Color.Empty;
                    else FColor = Color.FromArgb(c);
                }
            }

            /// <summary>
            /// 太字のプロパティ
            /// </summary>
            [TPropertyDisplayName("1 太字"), DefaultValue(false)]
            public bool Bold{
                // True only when the Bold bit is set, whatever other flags accompany it.
                get{ return (FontStyle & FontStyle.Bold) == FontStyle.Bold; }
                set{
                    // Setting true ORs in Bold. Setting false rebuilds the style from only Italic
                    // and Underline, so Bold is removed together with any Strikeout bit, e.g.
                    // Bold|Underline|Strikeout becomes Underline.
                    if (value) FontStyle |= FontStyle.Bold;
                    else FontStyle = (FontStyle & FontStyle.Italic) |
                                     (FontStyle & FontStyle.Underline);
                }
            }

            /// <summary>
            /// 斜体のプロパティ
            /// </summary>
            [TPropertyDisplayName("2 斜体"), DefaultValue(false)]
            public bool Italic{
                get{ return (FontStyle & FontStyle.Italic) == FontStyle.Italic; }
                set{
                    // Clearing keeps only Bold and Underline, e.g. Italic|Strikeout becomes
                    // Regular.
                    if (value) FontStyle |= FontStyle.Italic;
                    else FontStyle = (FontStyle & FontStyle.Bold) |
                                     (FontStyle & FontStyle.Underline);
                }
            }

            /// <summary>
            /// 下線のプロパティ
            /// </summary>
            [TPropertyDisplayName("3 下線"), DefaultValue(false)]
            public bool Underline{
                get{ return (FontStyle & FontStyle.Underline) == FontStyle.Underline; }
                set{
                    // Clearing keeps only Bold and Italic, so Strikeout is dropped here too.
                    if (value) FontStyle |= FontStyle.Underline;
                    else FontStyle = (FontStyle & FontStyle.Bold) |
                                     (FontStyle & FontStyle.Italic);
                }
            }
        }

        /// <summary>
        /// フォントスタイルクラスのコンバーター
        /// </summary>
        private class FontInfoConverter : ExpandableObjectConverter{
            /// <summary>
            /// Declares conversion to FontInfo itself. Conversion to string, which the grid uses
            /// for the row text, is already allowed by the base converter.
            /// </summary>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType){
                if (destinationType == typeof(FontInfo)) return true;
                return base.CanConvertTo(context, destinationType);
            }
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType){
                // Any FontInfo is turned into style text whatever destinationType is requested.
                if (value is FontInfo) {
                    FontInfo fi = value as FontInfo;
                    //太字,下線,斜体のみ文字列に変換して表示
                    string s = "";
                    // Labels are appended with no separator in the fixed order bold, italic,
                    // underline. For example, Bold|Underline gives 太字下線, and an entry with no
                    // flags gives an empty string; the color never appears in the text.
                    if (fi.Bold)      s += "太字";
                    if (fi.Italic)    s += "斜体";
                    if (fi.Underline) s += "下線";
                    return s;
                }
                // Values other than FontInfo go to ExpandableObjectConverter, which also supplies
                // the expandable sub-rows for Color, Bold, Italic and Underline.
                return base.ConvertTo(context, culture, value, destinationType);
            }
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value){
                try{
                    // A fresh entry with no color and no style is built. The BaseColorPropGrid
                    // entry setters copy the previous color into it, so typed text only changes
                    // the style.
                    FontInfo fi = new FontInfo(Color.Empty, 0);
                    // A non-string value skips parsing and still returns the empty entry.
                    if (value is string) {
                        //入力された文字列から太字,下線,斜体の登録
                        string s = (string) value;
                        // An empty string leaves all three flags off, so clearing the row text
                        // removes the style.
                        if (s != "") {
                            // Each label is matched as a substring anywhere in the text, in any
                            // order and among any other characters. For example, "下線 太字" sets Bold
                            // and Underline, and text with none of the labels yields Regular.
                            if (s.IndexOf("太字") >= 0)  fi.Bold = true;
                            if (s.IndexOf("斜体") >= 0)  fi.Italic = true;
                            if (s.IndexOf("下線") >= 0)  fi.Underline = true;
                        }
                    }
                    return fi;
                }
                catch {}
                // Reached only if the code in the try block throws.
                return base.ConvertFrom(context, culture, value);
            }
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType){
                // String input is what the grid passes when the user types into an entry row.
                if (sourceType == typeof(string)) return true;
                return base.CanConvertFrom(context, sourceType);
            }
        }

        /// <summary>
        /// フォントスタイルクラスのエディター
        /// </summary>
        public class FontInfoEditor : UITypeEditor{
            public override bool GetPaintValueSupported(ITypeDescriptorContext context){
                // Tells the grid to reserve a swatch box beside the row text and call PaintValue
                // for it.
                return true;
            }

            public override void PaintValue(PaintValueEventArgs e){
                // Only the color is painted; the style flags are shown by the converter's text.
                Color c = (e.Value as FontInfo).Color;
                if (c.IsEmpty) {//登録してない時は斜線で表示
                    // An entry with no color gets a red line from the top-right to the bottom-left
                    // corner of the swatch.
                    e.Graphics.DrawLine(Pens.Red, e.Bounds.Right - 1, e.Bounds.Top + 1,
                                                            e.Bounds.Left + 1, e.Bounds.Bottom - 1);
                }
                else using (SolidBrush brush = new SolidBrush(c)) e.Graphics.FillRectangle(brush, e.Bounds);
            }
        }

        /// <summary>
        /// プロパティで処理するオブジェクト構造
        /// </summary>
        private class BaseColorPropGrid : TCustomTypeDescriptor{
            //基本色配列
            private System.Drawing.Color[] fcs = new System.Drawing.Color[14];
            //フォントスタイル配列
            private FontInfo[] fis = new FontInfo[16];

            /// <summary>
            /// コントロールの初期化
            /// </summary>
            public BaseColorPropGrid(){
                // Each of the 16 slots gets its own entry with no color and no style, so every
                // entry getter returns an object from the start and the outer properties can read
                // through it.
                for (int i = 0; i < fis.Length; i++) fis[i] = new FontInfo(Color.Empty, 0);
            }

            /// <summary>
            /// 文字色のプロパティ
            /// </summary>
            [TPropertyDisplayName("01 基本文字色"), System.ComponentModel.CategoryAttribute("基本色")]
            public System.Drawing.Color ColorFore{
                // fcs starts with default Color values, whose ARGB is zero, so before any set this
                // returns FromArgb(0), a transparent black rather than Color.Empty. Rebuilding
                // from ARGB also drops color names.
                get{ return System.Drawing.Color.FromArgb(fcs[0].ToArgb()); }
                // A zero ARGB is ignored, so once set, a base color cannot be cleared through this
                // property, e.g. assigning Color.Empty keeps the old value.
                set{ if (value.ToArgb() != 0) fcs[0] = value;}
            }

            /// <summary>
            /// 背景色のプロパティ
            /// </summary>
            [TPropertyDisplayName("02 基本背景色"), System.ComponentModel.CategoryAttribute("基本色")]
            public System.Drawing.Color ColorBack{
                get{ return System.Drawing.Color.FromArgb(fcs[1].ToArgb()); }
                // Slot 1, with the same rebuild-on-read and ignore-zero-on-write rules as
                // ColorFore.
                set{ if (value.ToArgb() != 0) fcs[1] = value;}
            }

            /// <summary>
            /// 選択文字色のプロパティ
            /// </summary>
            [TPropertyDisplayName("03 選択文字色"), System.ComponentModel.CategoryAttribute("基本色")]
            public System.Drawing.Color ColorSelFore{
                get{ return System.Drawing.Color.FromArgb(fcs[2].ToArgb()); }
                set{ if (value.ToArgb() != 0) fcs[2] = value;}
            }

            /// <summary>
            /// 選択背景色のプロパティ
            /// </summary>
            [TPropertyDisplayName("04 選択背景色"), System.ComponentModel.CategoryAttribute("基本色")]
            public System.Drawing.Color ColorSelBack{
                get{ return System.Drawing.Color.FromArgb(fcs[3].ToArgb()); }
                set{ if (value.ToArgb() != 0) fcs[3] = value;}
            }

            /// <summary>
            /// ルーラーのプロパティ
            /// </summary>
            [TPropertyDisplayName("05 ルーラー"), System.ComponentModel.CategoryAttribute("基本色")]
            public System.Drawing.Color ColorRuler{
                get{ return System.Drawing.Color.FromArgb(fcs[4].ToArgb()); }
                set{ if (value.ToArgb() != 0) fcs[4] = value;}
            }

            /// <summary>
            /// 行番号色のプロパティ
            /// </summary>
            [TPropertyDisplayName("06 行番号"), System.ComponentModel.CategoryAttribute("基本色")]
            public System.Drawing.Color ColorLeftBar{
                get{ return System.Drawing.Color.FromArgb(fcs[5].ToArgb()); }
                // Slot 5; the same rules as the other base colors apply.
                set{ if (value.ToArgb() != 0) fcs[5] = value;}
            }

            /// <summary>
            /// キャレット行のプロパティ
            /// </summary>
            [TPropertyDisplayName("07 キャレット行"), System.ComponentModel.CategoryAttribute("基本色")]
            public System.Drawing.Color ColorCaretLine{
                get{ return System.Drawing.Color.FromArgb(fcs[6].ToArgb()); }
                set{ if (value.ToArgb() != 0) fcs[6] = value;}
            }

            /// <summary>
            /// 半角空白のプロパティ
            /// </summary>
            [TPropertyDisplayName("08 半角空白"), System.ComponentModel.CategoryAttribute("基本色")]
            public System.Drawing.Color ColorSBSpace{
                get{ return Color.FromArgb(fcs[7].ToArgb()); }
                // Slot 7, written under the same ignore-zero rule.
                set{ if (value.ToArgb() != 0) fcs[7] = value;}
            }

            /// <summary>
            /// 全角空白のプロパティ
            /// </summary>
            [TPropertyDisplayName("09 全角空白"), System.ComponentModel.CategoryAttribute("基本色")]
            public System.Drawing.Color ColorDBSpace{
                get{ return System.Drawing.Color.FromArgb(fcs[8].ToArgb()); }
                set{ if (value.ToArgb() != 0) fcs[8] = value;}
            }

            /// <summary>
            /// タブ文字のプロパティ
            /// </summary>
            [TPropertyDisplayName("10 タブ文字"), System.ComponentModel.CategoryAttribute("基本色")]
            public System.Drawing.Color ColorTab{
                get{ return System.Drawing.Color.FromArgb(fcs[9].ToArgb()); }
                set{ if (value.ToArgb() != 0) fcs[9] = value;}
            }

            /// <summary>
            /// [EOF]のプロパティ
            /// </summary>
            [TPropertyDisplayName("11 [EOF]"), System.ComponentModel.CategoryAttribute("基本色")]
            public System.Drawing.Color ColorEOF{
                get{ return System.Drawing.Color.FromArgb(fcs[10].ToArgb()); }
                set{ if (value.ToArgb() != 0) fcs[10] = value;}
            }

            /// <summary>
            /// 一行の終わりのプロパティ
            /// </summary>
            [TPropertyDisplayName("12 改行"), System.ComponentModel.CategoryAttribute("基本色")]
            public System.Drawing.Color ColorLineEnd{
                get{ return System.Drawing.Color.FromArgb(fcs[11].ToArgb()); }
                set{ if (value.ToArgb() != 0) fcs[11] = value;}
            }

            /// <summary>
            /// 折り返し時のプロパティ
            /// </summary>
            [TPropertyDisplayName("13 折り返し"), System.ComponentModel.CategoryAttribute("基本色")]
            public System.Drawing.Color ColorWrap{
                get{ return System.Drawing.Color.FromArgb(fcs[12].ToArgb()); }
                // Slot 12, one before the last base color.
                set{ if (value.ToArgb() != 0) fcs[12] = value;}
            }

            /// <summary>
            /// 右端線色のプロパティ
            /// </summary>
            [TPropertyDisplayName("14 右端線"), System.ComponentModel.CategoryAttribute("基本色")]
            public System.Drawing.Color ColorWrapLine{
                get{ return System.Drawing.Color.FromArgb(fcs[13].ToArgb()); }
                // Slot 13 is the highest index in the 14-element fcs array.
                set{ if (value.ToArgb() != 0) fcs[13] = value;}
            }

            /// <summary>
            /// 検索色のプロパティ
            /// </summary>
            [TPropertyDisplayName("検索結果"), System.ComponentModel.CategoryAttribute("文字種別")]
            public FontInfo Highlight{
                // Returns the stored entry itself, so grid sub-row edits and the outer
                // ColorHighlight and StyleHighlight change this same object.
                get{ return fis[0]; }
                // This setter runs when the grid applies an entry parsed from typed text, which
                // has no color. The current color is copied into it before it replaces the slot,
                // so the color is kept and only the style is taken, e.g. typing 太字 over a red
                // entry leaves it red and bold.
                set{ value.Color = fis[0].Color; fis[0] = value; }
            }

            /// <summary>
            /// 記号色のプロパティ
            /// </summary>
            [TPropertyDisplayName("半角記号"), System.ComponentModel.CategoryAttribute("文字種別")]
            public FontInfo Symbol{
                get{ return fis[1]; }
                // Same copy-color-then-replace rule as Highlight, for slot 1.
                set{ value.Color = fis[1].Color; fis[1] = value; }
            }

            /// <summary>
            /// 文字列色のプロパティ
            /// </summary>
            [TPropertyDisplayName("文字列"), System.ComponentModel.CategoryAttribute("文字種別")]
            public FontInfo String{
                get{ return fis[2]; }
                set{ value.Color = fis[2].Color; fis[2] = value; }
            }

            /// <summary>
            /// 数値色のプロパティ
            /// </summary>
            [TPropertyDisplayName("数値"), System.ComponentModel.CategoryAttribute("文字種別")]
            public FontInfo Integer{
                get{ return fis[3]; }
                set{ value.Color = fis[3].Color; fis[3] = value; }
            }

            /// <summary>
            /// コメント色のプロパティ
            /// </summary>
            [TPropertyDisplayName("コメント"), System.ComponentModel.CategoryAttribute("文字種別")]
            public FontInfo Comment{
                get{ return fis[4]; }
                // Slot 4; the previous comment color survives a typed style change.
                set{ value.Color = fis[4].Color; fis[4] = value; }
            }

            /// <summary>
            /// 予約語色のプロパティ
            /// </summary>
            [TPropertyDisplayName("予約語"), System.ComponentModel.CategoryAttribute("文字種別")]
            public FontInfo Reserve{
                get{ return fis[5]; }
                set{ value.Color = fis[5].Color; fis[5] = value; }
            }

            /// <summary>
            /// 半角英字色のプロパティ
            /// </summary>
            [TPropertyDisplayName("半角英字"), System.ComponentModel.CategoryAttribute("文字種別")]
            public FontInfo Ank{
                get{ return fis[6]; }
                set{ value.Color = fis[6].Color; fis[6] = value; }
            }

            /// <summary>
            /// 全角記号色のプロパティ
            /// </summary>
            [TPropertyDisplayName("全角記号"), System.ComponentModel.CategoryAttribute("文字種別")]
            public FontInfo DBSymbol{
                get{ return fis[7]; }
                set{ value.Color = fis[7].Color; fis[7] = value; }
            }

            /// <summary>
            /// 全角数字色のプロパティ
            /// </summary>
            [TPropertyDisplayName("全角数字"), System.ComponentModel.CategoryAttribute("文字種別")]
            public FontInfo DBInt{
                get{ return fis[8]; }
                // Slot 8, replaced under the same color-preserving rule.
                set{ value.Color = fis[8].Color; fis[8] = value; }
            }

            /// <summary>
            /// 全角英字色のプロパティ
            /// </summary>
            [TPropertyDisplayName("全角英字"), System.ComponentModel.CategoryAttribute("文字種別")]
            public FontInfo DBAlph{
                get{ return fis[9]; }
                set{ value.Color = fis[9].Color; fis[9] = value; }
            }

            /// <summary>
            /// 全角ひらがな色のプロパティ
            /// </summary>
            [TPropertyDisplayName("全角かな"), System.ComponentModel.CategoryAttribute("文字種別")]
            public FontInfo DBHira{
                get{ return fis[10]; }
                set{ value.Color = fis[10].Color; fis[10] = value; }
            }

            /// <summary>
            /// 全角カタカナ色のプロパティ
            /// </summary>
            [TPropertyDisplayName("全角カナ"), System.ComponentModel.CategoryAttribute("文字種別")]
            public FontInfo DBKana{
                get{ return fis[11]; }
                set{ value.Color = fis[11].Color; fis[11] = value; }
            }

            /// <summary>
            /// 全角漢字色のプロパティ
            /// </summary>
            [TPropertyDisplayName("全角漢字"), System.ComponentModel.CategoryAttribute("文字種別")]
            public FontInfo DBKanji{
                get{ return fis[12]; }
                // Slot 12, again keeping the previous color when a parsed entry arrives.
                set{ value.Color = fis[12].Color; fis[12] = value; }
            }

            /// <summary>
            /// 半角カタカナ色のプロパティ
            /// </summary>
            [TPropertyDisplayName("半角ｶﾅ"), System.ComponentModel.CategoryAttribute("文字種別")]
            public FontInfo SBKana{
                get{ return fis[13]; }
                set{ value.Color = fis[13].Color; fis[13] = value; }
            }

            /// <summary>
            /// リンク色のプロパティ
            /// </summary>
            [TPropertyDisplayName("リンク"), System.ComponentModel.CategoryAttribute("文字種別")]
            public FontInfo Link{
                get{ return fis[14]; }
                set{ value.Color = fis[14].Color; fis[14] = value; }
            }

            /// <summary>
            /// HTMLタグ色のプロパティ
            /// </summary>
            [TPropertyDisplayName("HTMLタグ"), System.ComponentModel.CategoryAttribute("文字種別")]
            public FontInfo HtmlTag{
                get{ return fis[15]; }
                // Slot 15, the last of the 16 entries, under the same color-carrying rule.
                set{ value.Color = fis[15].Color; fis[15] = value; }
            }
        }
    }
}
