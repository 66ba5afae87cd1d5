/*
 * Turns MenuItems that are not directly under a MainMenu into owner-drawn items that show an icon
 * from an ImageList. SetMenuIcon stores each item's image index in a hashtable. On an item's first
 * registration it also switches the item to owner draw and hooks its MeasureItem and DrawItem
 * events. OnMeasureItem sizes the row from the label plus the shortcut text. OnDrawItem picks a
 * bitmap (the list image, a greyed copy when disabled, or a generated check or radio glyph when
 * checked) and passes it to DrawItem, which paints the 22-pixel icon column, the highlight and the
 * text.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Extenders
{
	[ProvideProperty("MenuIcon", typeof(Component))]
	public partial class TMenuIcon : Component, IExtenderProvider {
		/// <summary>
		/// The check and radio glyphs are built once at construction and copied for each paint, so
		/// OnDrawItem can dispose its copy without touching these.
		/// </summary>
		Bitmap FCheckBitmap = GetMenuCheckMark(false);
		Bitmap FRadioBitmap = GetMenuCheckMark(true);
		Font FFont = new Font( "MS UI Gothic",9f );
		ImageList FImageList = null;
		/// <summary>
		/// Maps each registered menu item to its image index; an item's presence in this table is
		/// what makes OnDrawItem paint it.
		/// </summary>
		System.Collections.Hashtable FList = new System.Collections.Hashtable();
		public TMenuIcon()
		{
		}
		/// <summary>
		/// Items whose parent is a MainMenu (the top-level bar entries) are not offered the
		/// MenuIcon property.
		/// </summary>
		public bool CanExtend( object extendee ) {
			return (extendee is MenuItem) && !(((MenuItem)extendee).Parent is MainMenu);
		}
		protected override void Dispose ( bool disposing ) {
			if( FCheckBitmap != null ) {
				FCheckBitmap.Dispose();
				FCheckBitmap = null;
			}
			if( FRadioBitmap != null ) {
				FRadioBitmap.Dispose();
				FRadioBitmap = null;
			}
			FFont.Dispose();
			base.Dispose ( disposing );
		}
		private void MeasureItem( MenuItem sender, MeasureItemEventArgs e ) {
			Font f;
			if( sender.DefaultItem ) {
				f = new Font( FFont, FontStyle.Bold );
			} else {
				f = new Font( FFont, FontStyle.Regular );
			}
			string s = GetMenuText(sender) + GetMenuShortCut(sender);
			StringFormat sf = new StringFormat();
			sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			// Width is the measured label plus tab and shortcut, rounded up, plus a fixed 34
			// pixels beyond the text; text measuring 60.3 gives 61 + 34 = 95.
			e.ItemWidth = Convert.ToInt32(Math.Ceiling(e.Graphics.MeasureString( s,f,int.MaxValue, sf ).Width))+34;
			sf.Dispose();
			f.Dispose();
			// A text of "-" with no shortcut gets a 5-pixel separator row; every other item gets
			// 20.
			if( s=="-" ) {
				e.ItemHeight = 5;
			} else {
				e.ItemHeight = 20;
			}
		}
		private void DrawItem( MenuItem sender, DrawItemEventArgs e, Image img ) {
			
			Rectangle rc;
			Rectangle r = e.Bounds;
			// r1 is the fixed 22-pixel icon column on the left, and r2 is the rest of the row,
			// used for the text.
			Rectangle r1 = new Rectangle(r.Left,r.Top,22,r.Height);
			Rectangle r2 = new Rectangle(r.Left+r1.Width,r.Top,r.Width-r1.Width,r.Height);
			e.Graphics.FillRectangle( SystemBrushes.Control,r1 );
			e.Graphics.FillRectangle( SystemBrushes.Window,r2 );
			Font f;
			if( sender.DefaultItem ) {
				f = new Font( FFont, FontStyle.Bold );
			} else {
				f = new Font( FFont, FontStyle.Regular );
			}
			Point p = new Point(r.Left+3,r.Top+3);
			if( img != null ) {
				// The icon frame is 17x17, inset 2 pixels, while the image itself is drawn at its
				// own size from 3,3 within the row.
				rc = new Rectangle(r1.Left+2,r1.Top+2,17,17);
				if( (e.State&DrawItemState.Selected)!=0 ) {
					e.Graphics.FillRectangle( SystemBrushes.Highlight, rc );
					if( img != null ) {
						e.Graphics.DrawImage( img, p.X, p.Y, img.Width, img.Height );
					}
					e.Graphics.DrawRectangle( SystemPens.WindowText,rc );
				} else if( (e.State&DrawItemState.Checked)!=0 ) {
					e.Graphics.FillRectangle( SystemBrushes.Control, rc );
					if(img!=null) {
						e.Graphics.DrawImage( img, p.X, p.Y, img.Width, img.Height );
					}
					e.Graphics.DrawRectangle( SystemPens.Highlight, rc );
				} else if( img != null ) {
					e.Graphics.DrawImage( img, p.X, p.Y, img.Width, img.Height );
				}
			}
			// Selected rows also get a highlighted, outlined box over the text area, painted
			// before the text so that the text stays on top.
			if( (e.State & DrawItemState.Selected)!=0 ) {
				rc = new Rectangle(r2.Left+2,r2.Top+2,r2.Width-3,17);
				e.Graphics.FillRectangle( SystemBrushes.Highlight, rc );
				e.Graphics.DrawRectangle( SystemPens.WindowText, rc );
			}
			StringFormat sf = new StringFormat();
			sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			// Text starts 25 pixels in, just past the icon column, and is centred on the font
			// height with a 1-pixel nudge down; a 20-pixel row with a 12-pixel font height gives
			// Top+5.
			PointF pf = new PointF(r.Left+25,r.Top+(r.Height-FFont.Height)/2f+1f);
			string s = GetMenuText(sender);
			if( s == "-" ) {
				e.Graphics.DrawLine( SystemPens.ControlDark,pf.X,r.Top+3,r.Right-10,r.Top+3 );
			} else {
				DrawMenuText( e, s, pf, sf, f );
				string s1 =GetMenuShortCut(sender);
				if( s1.Length>0 ) {
					// The shortcut is right-aligned 10 pixels from the row edge and is measured
					// with the base font even when the item is drawn bold.
					int w = Convert.ToInt32(e.Graphics.MeasureString( s1,FFont, int.MaxValue,sf ).Width);
					PointF pf1 = new PointF( r.Right-w-10,pf.Y );
					DrawMenuText( e, s1, pf1, sf, f );
				}
			}
			sf.Dispose();
			f.Dispose();
		}
		protected void OnDrawItem( object sender, DrawItemEventArgs e ) {
			// Only items registered through SetMenuIcon are painted here.
			if( !FList.Contains(sender) ) {
				return;
			}
			int id = (int)FList[sender];
			Bitmap img = null;
			// With no list, or an index out of range, the item falls back to the check or radio
			// glyph, and only when it is checked; otherwise no image is drawn.
			if( FImageList!=null && id > -1 && id < FImageList.Images.Count ) {
				// The image list hands out a new copy each time, which is disposed once it is copied.
				Image image = FImageList.Images[id];
				if( (e.State&DrawItemState.Disabled)==0 ) {
					img = new Bitmap( image );
				} else {
					img = CreateDisanabledImage( image );
				}
				image.Dispose();
			} else if( (e.State&DrawItemState.Checked)!=0 ) {
				if( ((MenuItem)sender).RadioCheck ) {
					img = new Bitmap( FRadioBitmap );
				} else {
					img = new Bitmap( FCheckBitmap );
				}
			}
			DrawItem( sender as MenuItem, e, img );
			if( img != null ) {
				img.Dispose();
			}
		}
		protected void OnMeasureItem( object sender, MeasureItemEventArgs e ) {
			MeasureItem( sender as MenuItem, e );
		}
		public void SetMenuIcon( Component AComponent, int Value ) {
			// The first call for an item registers it and wires the owner-draw handlers; later
			// calls only replace the index, so this method never attaches the handlers twice.
			if( !FList.Contains(AComponent) ) {
				FList.Add( AComponent, Value );
				MenuItem mi = AComponent as MenuItem;
				mi.OwnerDraw = true;
				mi.DrawItem += new DrawItemEventHandler( OnDrawItem );
				mi.MeasureItem += new MeasureItemEventHandler( OnMeasureItem );
			} else {
				FList[AComponent] = Value;
			}
		}
		public int GetMenuIcon( Component AComponent ) {
			if( FList.Contains(AComponent) ) {
				return (int)FList[AComponent];
			} else {
				// -1 means no icon, and OnDrawItem treats it as out of range.
				return -1;
			}
		}
		public ImageList MenuImageList  {
			get { return FImageList; }
			set { FImageList = value; }
		}
		internal static Bitmap CreateDisanabledImage( Image img ) {
			if( img==null ) {
				return null;
			}
			Color c;
			// The output is one pixel wider and taller so the light offset copy at x+1,y+1 fits;
			// pixels left unset stay transparent.
			Bitmap bmp1 = new Bitmap(img.Width+1,img.Height+1);
			Bitmap bmp = new Bitmap(img);
			for( int y=0; y<bmp.Height; y++ ) {
				for( int x=0; x<bmp.Width; x++ ) {
					c = bmp.GetPixel( x, y );
					// Only fully opaque pixels that are not pure white are embossed, with a dark
					// dot at the pixel and a light one down and to the right.
					if( c.A == 255 && c.GetBrightness() < 1f ) {
						bmp1.SetPixel( x,y, SystemColors.ControlDark );
						bmp1.SetPixel( x+1,y+1, SystemColors.ControlLightLight );
					}
				}
			}
			bmp.Dispose();
			return bmp1;
		}
		/// <summary>
		/// The item's shortcut as text after a tab (menu text puts the key after one), "" when it has
		/// none.
		/// </summary>
		internal static string GetMenuShortCut( MenuItem sender ) {
			if( sender.Shortcut == Shortcut.None || !sender.ShowShortcut ) {
				return "";
			}
			return "\t" + TypeDescriptor.GetConverter( typeof( Keys ) ).ConvertToString( (Keys)sender.Shortcut );
		}

		/// <summary>
		/// Returns the label up to the first tab, dropping shortcut text typed into the label;
		/// "File\tCtrl+O" gives "File".
		/// </summary>
		internal static string GetMenuText( MenuItem sender ) {
			string s = sender.Text;
			for( int i=0; i<s.Length; i++ ) {
				if( s[i] == '\t' ) {
					return s.Substring(0,i);
				}
			}
			return s;
		}
		/// <summary>
		/// Disabled takes priority over selected when the text brush is chosen.
		/// </summary>
		internal static void DrawMenuText( DrawItemEventArgs e, string text, PointF pf, StringFormat sf, Font AFont ) {
			if( (e.State&DrawItemState.Disabled)!=0 ) {
				e.Graphics.DrawString( text, AFont, SystemBrushes.ControlDark, pf, sf );
			} else if( (e.State&DrawItemState.Selected)!=0 ) {
				e.Graphics.DrawString( text, AFont, SystemBrushes.HighlightText, pf, sf );
			} else {
				e.Graphics.DrawString( text, AFont, SystemBrushes.WindowText, pf, sf );
			}
		}
		internal static Bitmap GetMenuCheckMark( bool radio ) {
			Bitmap bmp;
			bmp = new Bitmap( 16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb );
			Graphics g = Graphics.FromImage(bmp);
			if( radio ) {
				ControlPaint.DrawMenuGlyph( g, 0, 0, 16, 16, MenuGlyph.Bullet );
			} else {
				ControlPaint.DrawMenuGlyph( g, 0, 0, 16, 16, MenuGlyph.Checkmark );
			}
			g.Dispose();
			// The top-left pixel is taken as the glyph's background, and every pixel matching it
			// becomes window colour at alpha 128, leaving only the mark opaque.
			Color bg = bmp.GetPixel(0,0);
			for( int y = 0; y<16; y++ ) {
				for( int x = 0; x<16; x++ ) {
					if( bg.Equals(bmp.GetPixel( x, y )) ) {
						bmp.SetPixel( x, y, Color.FromArgb( 128, SystemColors.Window ) );
					}
				}
			}
			return bmp;
		}
	}
}
