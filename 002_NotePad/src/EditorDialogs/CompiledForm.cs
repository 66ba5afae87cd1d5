/*
 * Shows a fixed-size dialog that edits sixteen compiled-script DLL paths in a PropertyGrid. The
 * caller writes a 16-element array to PathNames, shows the dialog, then reads PathNames back. Both
 * that array and the user's grid edits go through one CompiledPropGrid instance, whose setters
 * keep a path only if the file exists and store "" otherwise. Grid edits are written to that
 * object at once, so after Cancel PathNames still returns the edited values, and the caller must
 * check the DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using EditorDialogs.Classes;

/*
 * 作成日時: 2004/02/04(水曜日)
 */
namespace EditorDialogs
{
	/// <summary>
	/// CompiledForm の概要の説明です。
	/// </summary>
	
	//コンパイル済みスクリプト編集ダイアログ
	public class CompiledForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.Button button_OK;
		private System.Windows.Forms.Button button_Cancel;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The single object shown in the grid. It lives as long as the form, so values set or
		/// edited stay in place between showings of the same form instance.
		/// </summary>
		private CompiledPropGrid FProp;

		public CompiledForm()
		{
			InitializeComponent();

			// Created after InitializeComponent because propertyGrid1 must exist before
			// SelectedObject is set. Until PathNames is assigned, every slot returns null.
			FProp = new CompiledPropGrid();
			propertyGrid1.SelectedObject = FProp;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナによって生成されたコード 
		/// <summary>
		/// Enter closes the form through AcceptButton with DialogResult.OK, and Esc closes it
		/// through CancelButton with Cancel. Neither button has a click handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.button_OK = new System.Windows.Forms.Button();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.CommandsVisibleIfAvailable = true;
			this.propertyGrid1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.propertyGrid1.HelpVisible = false;
			this.propertyGrid1.LargeButtons = false;
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid1.Location = new System.Drawing.Point(8, 8);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propertyGrid1.Size = new System.Drawing.Size(400, 216);
			this.propertyGrid1.TabIndex = 0;
			this.propertyGrid1.Text = "propertyGrid1";
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// button_OK
			// 
			this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_OK.Location = new System.Drawing.Point(104, 240);
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new System.Drawing.Size(96, 23);
			this.button_OK.TabIndex = 1;
			this.button_OK.Text = "&OK";
			// 
			// button_Cancel
			// 
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_Cancel.Location = new System.Drawing.Point(224, 240);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(96, 23);
			this.button_Cancel.TabIndex = 2;
			this.button_Cancel.Text = "キャンセル(&C)";
			// 
			// CompiledForm
			// 
			this.AcceptButton = this.button_OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.button_Cancel;
			this.ClientSize = new System.Drawing.Size(418, 277);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.button_Cancel,
																		  this.button_OK,
																		  this.propertyGrid1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CompiledForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "コンパイル済みスクリプト";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Browsable(false) hides this array from any property grid that shows the form itself.
		/// </summary>
		[Browsable(false)]
			public string[] PathNames
		{
			get
			{
				// A new array is built on each read, so changing the returned array does not
				// change the dialog. Index n matches property rn, with A to F taking indexes 10 to
				// 15.
				string[] FList = new String[16];

				FList[0] = this.FProp.r0;
				FList[1] = this.FProp.r1;
				FList[2] = this.FProp.r2;
				FList[3] = this.FProp.r3;
				FList[4] = this.FProp.r4;
				FList[5] = this.FProp.r5;
				FList[6] = this.FProp.r6;
				FList[7] = this.FProp.r7;
				FList[8] = this.FProp.r8;
				FList[9] = this.FProp.r9;
				FList[10] = this.FProp.rA;
				FList[11] = this.FProp.rB;
				FList[12] = this.FProp.rC;
				FList[13] = this.FProp.rD;
				FList[14] = this.FProp.rE;
				FList[15] = this.FProp.rF;

				return FList;
			}

			set
			{
				// Detaching first and reassigning at the end makes the grid re-read all sixteen
				// properties. Without this it can keep showing the old values, because it is not
				// told when the object changes in code.
				this.propertyGrid1.SelectedObject = null;			//カレントオブジェクトをクリア
                // value must have at least 16 elements. A shorter array throws partway through,
                // leaving the earlier slots written and the grid empty. Each value passes the
                // existence check, so a path to a deleted DLL reads back as "".
                this.FProp.r0 = value[0];
				this.FProp.r1 = value[1];
				this.FProp.r2 = value[2];
				this.FProp.r3 = value[3];
				this.FProp.r4 = value[4];
				this.FProp.r5 = value[5];
				this.FProp.r6 = value[6];
				this.FProp.r7 = value[7];
				this.FProp.r8 = value[8];
				this.FProp.r9 = value[9];
				this.FProp.rA = value[10];
				this.FProp.rB = value[11];
				this.FProp.rC = value[12];
				this.FProp.rD = value[13];
				this.FProp.rE = value[14];
				this.FProp.rF = value[15];
				this.propertyGrid1.SelectedObject = this.FProp;	//オブジェクトを配置
			}
		}

		private class FileNameEditorCompiled : System.Windows.Forms.Design.FileNameEditor{
			protected override void InitializeDialog(OpenFileDialog openFileDialog){
				// base.InitializeDialog only sets a filter, replaced below, and a title; Mono does not
				// implement it.
				// Only files whose names match JScript.*.dll are listed in the open-file dialog.
				// The setters check only that a file exists, not its name, so a matching name is
				// never enforced.
				openFileDialog.Filter = "コンパイル済みスクリプト|JScript.*.dll";	//拡張子指定
			}

			// Mono does not implement FileNameEditor.EditValue, so the dialog is shown here.
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value){
				// The using block disposes the dialog once FileName has been read.
				using (OpenFileDialog openFileDialog = new OpenFileDialog()){
					InitializeDialog( openFileDialog );
					// On Cancel the incoming value is returned, so the slot keeps its earlier
					// path.
					return openFileDialog.ShowDialog() == DialogResult.OK ? openFileDialog.FileName : value;
				}
			}
		}
		
		/// <summary>
		/// Each property rN reads and writes the Dlls slot with the same hex index. All sixteen
		/// share the same editor and the same existence check in their setters.
		/// </summary>
		private class CompiledPropGrid:TCustomTypeDescriptor{
			[TPropertyDisplayName("メニュー登録(0)"),
			Editor(typeof(FileNameEditorCompiled), typeof(System.Drawing.Design.UITypeEditor))]
			public string r0{
				get{return this.Dlls[0];}
				set{
					// File.Exists returns false for null, empty, malformed or inaccessible paths
					// instead of throwing. Those inputs, and a typed path that does not exist, all
					// clear the slot to "".
					if(System.IO.File.Exists(value)){	//存在確認
                        this.Dlls[0] = value;
                    }
					else{
						this.Dlls[0] = "";
					}
				}
			}

			[TPropertyDisplayName("メニュー登録(1)"),
			Editor(typeof(FileNameEditorCompiled),typeof(System.Drawing.Design.UITypeEditor))]
			public string r1{
				get{return this.Dlls[1];}
				set{
					if(System.IO.File.Exists(value)){	//存在確認
                        this.Dlls[1] = value;
                    }
					else{
						this.Dlls[1] = "";
					}
				}
			}
			
			[TPropertyDisplayName("メニュー登録(2)"),
			Editor(typeof(FileNameEditorCompiled),typeof(System.Drawing.Design.UITypeEditor))]
			public string r2{
				get{return this.Dlls[2];}
				set{
					if(System.IO.File.Exists(value)){	//存在確認
                        this.Dlls[2] = value;
                    }
					else{
						this.Dlls[2] = "";
					}
				}
			}
			
			[TPropertyDisplayName("メニュー登録(3)"),
			Editor(typeof(FileNameEditorCompiled),typeof(System.Drawing.Design.UITypeEditor))]
			public string r3{
				get{return this.Dlls[3];}
				set{
					if(System.IO.File.Exists(value)){	//存在確認
                        this.Dlls[3] = value;
                    }
					else{
						this.Dlls[3] = "";
					}
				}
			}
			
			/// <summary>
			/// The order of attributes inside the brackets has no effect. This property gets the
			/// same display name and editor as the others.
			/// </summary>
			[Editor(typeof(FileNameEditorCompiled),typeof(System.Drawing.Design.UITypeEditor)), 
			TPropertyDisplayName("メニュー登録(4)")]
			public string r4{
				get{return this.Dlls[4];}
				set{
					if(System.IO.File.Exists(value)){	//存在確認
                        this.Dlls[4] = value;
                    }
					else{
						this.Dlls[4] = "";
					}
				}
			}

			[TPropertyDisplayName("メニュー登録(5)"),
			Editor(typeof(FileNameEditorCompiled),typeof(System.Drawing.Design.UITypeEditor))]
			public string r5{
				get{return this.Dlls[5];}
				set{
					if(System.IO.File.Exists(value)){	//存在確認
                        this.Dlls[5] = value;
                    }
					else{
						this.Dlls[5] = "";
					}
				}
			}

			[Editor(typeof(FileNameEditorCompiled),typeof(System.Drawing.Design.UITypeEditor)), 
			TPropertyDisplayName("メニュー登録(6)")]
			public string r6{
				get{return this.Dlls[6];}
				set{
					if(System.IO.File.Exists(value)){	//存在確認
                        this.Dlls[6] = value;
                    }
					else{
						this.Dlls[6] = "";
					}
				}
			}
			
			[Editor(typeof(FileNameEditorCompiled),typeof(System.Drawing.Design.UITypeEditor)), 
			TPropertyDisplayName("メニュー登録(7)")]
			public string r7{
				get{return this.Dlls[7];}
				set{
					if(System.IO.File.Exists(value)){	//存在確認
                        this.Dlls[7] = value;
                    }
					else{
						this.Dlls[7] = "";
					}
				}
			}
			
			[TPropertyDisplayName("メニュー登録(8)"),
			Editor(typeof(FileNameEditorCompiled), typeof(System.Drawing.Design.UITypeEditor))]
			public string r8{
				get{return this.Dlls[8];}
				set{
					if(System.IO.File.Exists(value)){	//存在確認
                        this.Dlls[8] = value;
                    }
					else{
						this.Dlls[8] = "";
					}
				}
			}

			[TPropertyDisplayName("メニュー登録(9)"),
			Editor(typeof(FileNameEditorCompiled),typeof(System.Drawing.Design.UITypeEditor))]
			public string r9{
				get{return this.Dlls[9];}
				set{
					if(System.IO.File.Exists(value)){	//存在確認
                        this.Dlls[9] = value;
                    }
					else{
						this.Dlls[9] = "";
					}
				}
			}

			[Editor(typeof(FileNameEditorCompiled),typeof(System.Drawing.Design.UITypeEditor)), 
			TPropertyDisplayName("メニュー登録(A)")]
			public string rA{
				// Property rA uses index 10, and B to F continue with 11 to 15, matching the
				// positions used by PathNames.
				get{return this.Dlls[10];}
				set{
					if(System.IO.File.Exists(value)){	//存在確認
                        this.Dlls[10] = value;
                    }
					else{
						this.Dlls[10] = "";
					}
				}
			}

			[TPropertyDisplayName("メニュー登録(B)"),
			Editor(typeof(FileNameEditorCompiled),typeof(System.Drawing.Design.UITypeEditor))]
			public string rB{
				get{return this.Dlls[11];}
				set{
					if(System.IO.File.Exists(value)){	//存在確認
                        this.Dlls[11] = value;
                    }
					else{
						this.Dlls[11] = "";
					}
				}
			}

			[TPropertyDisplayName("メニュー登録(C)"),
			Editor(typeof(FileNameEditorCompiled),typeof(System.Drawing.Design.UITypeEditor))]
			public string rC{
				get{return this.Dlls[12];}
				set{
					if(System.IO.File.Exists(value)){	//存在確認
                        this.Dlls[12] = value;
                    }
					else{
						this.Dlls[12] = "";
					}
				}
			}

			[Editor(typeof(FileNameEditorCompiled),typeof(System.Drawing.Design.UITypeEditor)), 
			TPropertyDisplayName("メニュー登録(D)")]
			public string rD{
				get{return this.Dlls[13];}
				set{
					if(System.IO.File.Exists(value)){	//存在確認
                        this.Dlls[13] = value;
                    }
					else{
						this.Dlls[13] = "";
					}
				}
			}

			[TPropertyDisplayName("メニュー登録(E)"),
			Editor(typeof(FileNameEditorCompiled),typeof(System.Drawing.Design.UITypeEditor))]
			public string rE{
				get{return this.Dlls[14];}
				set{
					if(System.IO.File.Exists(value)){	//存在確認
                        this.Dlls[14] = value;
                    }
					else{
						this.Dlls[14] = "";
					}
				}
			}

			[TPropertyDisplayName("メニュー登録(F)"),
			Editor(typeof(FileNameEditorCompiled),typeof(System.Drawing.Design.UITypeEditor))]
			public string rF{
				get{return this.Dlls[15];}
				set{
					if(System.IO.File.Exists(value)){	//存在確認
                        this.Dlls[15] = value;
                    }
					else{
						this.Dlls[15] = "";
					}
				}
			}

			/// <summary>
			/// The length matches the sixteen properties and the array size used by PathNames.
			/// Every element starts as null until a setter runs.
			/// </summary>
			private string[] Dlls = new string[16];	//項目数16個固定
		}
	}
}
