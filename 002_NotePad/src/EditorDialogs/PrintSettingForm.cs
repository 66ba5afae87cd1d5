/*
 * A modal print-settings dialog that gathers printer and page settings, a fixed-pitch font name
 * and size, a line spacing of 0 to 16, and one of four colour and style modes, and exposes each as
 * a property. The caller sets the properties, shows the form, and reads them back after OK; OK and
 * Cancel close it through their DialogResult. The page setup button gives a PageSetupDialog copies
 * of the stored settings and keeps the results only on OK. The font button does the same with a
 * FontDialog and writes the choice back through FontName and FontSize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using EditorDialogs.Classes;

namespace EditorDialogs
{
	public class PrintSettingForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Backing value for FontSize. No control displays it, so it stays 0 until the caller or
        /// the font dialog sets it.
        /// </summary>
        private float FFontSize;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
        private System.Windows.Forms.Button button_PageDialog;
        private System.Windows.Forms.Button button_Font;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.FontDialog fontDialog1;

        /// <summary>
        /// These start as default settings, so page setup works even if the caller never assigns
        /// them. The public properties only ever store or return copies of these instances.
        /// </summary>
        private PrinterSettings FPrinterSettings = new PrinterSettings();
        private PageSettings FPageSettings = new PageSettings();
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.RadioButton radioButton4;
        private System.Windows.Forms.NumericUpDown numeric_LineMargin;
        private System.Windows.Forms.Label label17;
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        public PrintSettingForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているすべてのリソースを解放する。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            button_Cancel = new Button();
            button_OK = new Button();
            button_PageDialog = new Button();
            pageSetupDialog1 = new PageSetupDialog();
            button_Font = new Button();
            label15 = new Label();
            groupBox1 = new GroupBox();
            numeric_LineMargin = new NumericUpDown();
            label17 = new Label();
            groupBox3 = new GroupBox();
            radioButton1 = new RadioButton();
            radioButton2 = new RadioButton();
            radioButton3 = new RadioButton();
            radioButton4 = new RadioButton();
            fontDialog1 = new FontDialog();

            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_LineMargin)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_Cancel.Location = new System.Drawing.Point(248, 166);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(96, 23);
            this.button_Cancel.TabIndex = 5;
            this.button_Cancel.Text = "キャンセル(&C)";
            // 
            // button_OK
            // 
            this.button_OK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_OK.Location = new System.Drawing.Point(136, 166);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(96, 23);
            this.button_OK.TabIndex = 4;
            this.button_OK.Text = "&OK";
            // 
            // button_PageDialog
            // 
            this.button_PageDialog.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.button_PageDialog.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_PageDialog.Location = new System.Drawing.Point(8, 166);
            this.button_PageDialog.Name = "button_PageDialog";
            this.button_PageDialog.Size = new System.Drawing.Size(96, 23);
            this.button_PageDialog.TabIndex = 3;
            this.button_PageDialog.Text = "ページ設定(&P)";
            this.button_PageDialog.Click += new System.EventHandler(this.button_PageDialog_Click);
            // 
            // button_Font
            // 
            this.button_Font.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_Font.Location = new System.Drawing.Point(16, 48);
            this.button_Font.Name = "button_Font";
            this.button_Font.Size = new System.Drawing.Size(104, 23);
            this.button_Font.TabIndex = 0;
            this.button_Font.Click += new System.EventHandler(this.button_Font_Click);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label15.Location = new System.Drawing.Point(16, 24);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(39, 15);
            this.label15.TabIndex = 5;
            this.label15.Text = "フォント";
            this.label15.UseMnemonic = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.numeric_LineMargin);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.button_Font);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(336, 144);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // numeric_LineMargin
            // 
            this.numeric_LineMargin.InterceptArrowKeys = false;
            this.numeric_LineMargin.Location = new System.Drawing.Point(16, 104);
            System.Windows.Forms.NumericUpDown numeric;
            numeric = this.numeric_LineMargin;
            Int32[] bits;
            bits = new Int32[4];
            bits[0] = 16;
            numeric.Maximum = new decimal(bits);
            this.numeric_LineMargin.Name = "numeric_LineMargin";
            this.numeric_LineMargin.Size = new System.Drawing.Size(48, 19);
            this.numeric_LineMargin.TabIndex = 1;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label17.Location = new System.Drawing.Point(16, 80);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(29, 15);
            this.label17.TabIndex = 11;
            this.label17.Text = "行間";
            this.label17.UseMnemonic = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radioButton1);
            this.groupBox3.Controls.Add(this.radioButton2);
            this.groupBox3.Controls.Add(this.radioButton3);
            this.groupBox3.Controls.Add(this.radioButton4);
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox3.Location = new System.Drawing.Point(144, 16);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(184, 120);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "カラーとフォントスタイル";
            // 
            // radioButton1
            // 
            this.radioButton1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButton1.Location = new System.Drawing.Point(8, 24);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(168, 16);
            this.radioButton1.TabIndex = 2;
            this.radioButton1.Text = "モノクロシンプル";
            // 
            // radioButton2
            // 
            this.radioButton2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButton2.Location = new System.Drawing.Point(8, 48);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(168, 16);
            this.radioButton2.TabIndex = 2;
            this.radioButton2.Text = "モノクロ/スタイル";
            // 
            // radioButton3
            // 
            this.radioButton3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButton3.Location = new System.Drawing.Point(8, 72);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(168, 16);
            this.radioButton3.TabIndex = 2;
            this.radioButton3.Text = "文字種カラー";
            // 
            // radioButton4
            // 
            this.radioButton4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButton4.Location = new System.Drawing.Point(8, 96);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(168, 16);
            this.radioButton4.TabIndex = 2;
            this.radioButton4.Text = "文字/背景/壁紙カラー";
            // 
            // fontDialog1
            // 
            this.fontDialog1.AllowScriptChange = false;
            this.fontDialog1.AllowSimulations = false;
            this.fontDialog1.AllowVerticalFonts = false;
            this.fontDialog1.FixedPitchOnly = true;
            this.fontDialog1.FontMustExist = true;
            this.fontDialog1.ScriptsOnly = true;
            this.fontDialog1.ShowEffects = false;
            // 
            // PrintSettingForm
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(354, 195);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_PageDialog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintSettingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "印刷設定";
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numeric_LineMargin)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void button_PageDialog_Click(object sender, System.EventArgs e)
        {
            // Each margin of the copy given to the dialog is multiplied by this factor and
            // rounded; for example, 100 becomes 254. FPageSettings itself is not scaled.
            const double obSize = 2.54;
            pageSetupDialog1.PrinterSettings = FPrinterSettings.Clone() as PrinterSettings;
            pageSetupDialog1.PageSettings = FPageSettings.Clone() as PageSettings;
            pageSetupDialog1.PageSettings.Margins.Top = (int)Math.Round(pageSetupDialog1.PageSettings.Margins.Top * obSize);
            pageSetupDialog1.PageSettings.Margins.Bottom = (int)Math.Round(pageSetupDialog1.PageSettings.Margins.Bottom * obSize);
            pageSetupDialog1.PageSettings.Margins.Left = (int)Math.Round(pageSetupDialog1.PageSettings.Margins.Left * obSize);
            pageSetupDialog1.PageSettings.Margins.Right = (int)Math.Round(pageSetupDialog1.PageSettings.Margins.Right * obSize);
            // Clones of the dialog's objects are adopted only on OK, so Cancel leaves the stored
            // settings untouched.
            if (pageSetupDialog1.ShowDialog() == DialogResult.OK) {
                FPrinterSettings = pageSetupDialog1.PrinterSettings.Clone() as PrinterSettings;
                FPageSettings = pageSetupDialog1.PageSettings.Clone() as PageSettings;
            }
        }

        private void button_Font_Click(object sender, System.EventArgs e)
        {
            fontDialog1.Font = funcs.TryToGetFont(this.FontName, this.FontSize);
            if (fontDialog1.ShowDialog() == DialogResult.OK) {
                // Both values go through the properties, so the FontName setter also relabels the
                // button and redraws it in the chosen face.
                FontName = fontDialog1.Font.Name;
                FontSize = fontDialog1.Font.Size;
            }
        }

        /// <summary>
        /// Both get and set clone, so the caller and the form never share an instance. Assigning
        /// null throws, because Clone is called on it.
        /// </summary>
        public PrinterSettings PrinterSettings {
            get {
                return FPrinterSettings.Clone() as PrinterSettings;
            }
            set {
                FPrinterSettings = value.Clone() as PrinterSettings;
            }
        }

        public PageSettings PageSettings {
            get {
                return FPageSettings.Clone() as PageSettings;
            }
            set {
                FPageSettings = value.Clone() as PageSettings;
            }
        }

        /// <summary>
        /// The getter reads the name from the button's Font, not its Text, so it reports whatever
        /// face TryToGetFont returned. The button is drawn at the form's font size, not at
        /// FontSize.
        /// </summary>
        public String FontName {
            get {
                return button_Font.Font.Name;
            }
            set {
                button_Font.Text = value;
                button_Font.Font = funcs.TryToGetFont(value, this.Font.Size);
            }
        }

        public float FontSize {
            get {
                return FFontSize;
            }
            set {
                FFontSize = value;
            }
        }

        /// <summary>
        /// The range is 0 to 16, set on the up-down control. Assigning a value outside it makes
        /// NumericUpDown throw ArgumentOutOfRangeException.
        /// </summary>
        public int LineMargin {
            get {
                return Convert.ToInt32(numeric_LineMargin.Value);
            }
            set {
                numeric_LineMargin.Value = value;
            }
        }

        /// <summary>
        /// Maps the four radio buttons, in order, to 0 through 3. If none is checked the getter
        /// returns 0; a value outside 0 to 3 unchecks all four and so reads back as 0.
        /// </summary>
        public int PrintMode {
            get {
                if (radioButton1.Checked) return 0;
                if (radioButton2.Checked) return 1;
                if (radioButton3.Checked) return 2;
                if (radioButton4.Checked) return 3;
                return 0;
            }
            set {
                radioButton1.Checked = (value == 0);
                radioButton2.Checked = (value == 1);
                radioButton3.Checked = (value == 2);
                radioButton4.Checked = (value == 3);
            }
        }
        
    }
}
