/*
 * Adds a StatusBarHint property to toolbar buttons and menu items and shows the hint in the
 * assigned StatusBarPanel. SetStatusBarHint stores each hint in a table keyed by component. It
 * also hooks the menu item's Select event or, once per toolbar, the toolbar's MouseMove event. The
 * handlers find the selected or hovered item and write its hint, or a fallback text, into the
 * panel. With no panel assigned, the handlers do nothing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Extenders
{
	[ProvideProperty("StatusBarHint", typeof(Component))]
	public class TStatusBarHint : Component, IExtenderProvider
	{
		#region フィールド宣言

		/// <summary>
		/// Hint text for each extended component.
		/// </summary>
		System.Collections.Hashtable FList = new Hashtable();
		/// <summary>
		/// Toolbars whose MouseMove is already hooked, so each toolbar gets one handler.
		/// </summary>
		ArrayList FToolBarList = new ArrayList();
		StatusBarPanel FStatusBar = null;

		#endregion

		public TStatusBarHint()
		{
		}

		public bool CanExtend(object extendee)
		{
			return extendee is ToolBarButton || extendee is MenuItem;
		}

		public String GetStatusBarHint(Component AComponent)
		{
			if (FList.Contains(AComponent)) {
				return FList[AComponent] as String;
			}
			return null;
		}

		protected void OnMenuSelect(object sender, EventArgs e)
		{
			if (FStatusBar == null) {
				return;
			}

			if (FList.Contains(sender)) {
				String S;
				S = FList[sender] as String;
				// An empty hint falls back to the menu item's own text.
				if (S == null || S.Length < 1) {
					S = (sender as System.Windows.Forms.MenuItem).Text;
				}
				if (S.Equals("-")) {
					// セパレータのテキストは"-"
					S = "";
				}
				FStatusBar.Text = S;
			}
			else {
				FStatusBar.Text = "";
			}
		}

		protected void OnToolBarMouseMove(object sender, MouseEventArgs e)
		{
			if (FStatusBar == null) {
				return;
			}
			FStatusBar.Text = "";

			Point ptMouse = new Point(e.X, e.Y);
			ToolBarButton tBtn = null;
			int i, cnt; 

			// Finds the first button whose rectangle contains the mouse point.
			cnt = (sender as System.Windows.Forms.ToolBar).Buttons.Count;
			for (i=0; i<cnt; i++) {
				if ((sender as System.Windows.Forms.ToolBar).Buttons[i].Rectangle.Contains(ptMouse)) {
					tBtn = (sender as System.Windows.Forms.ToolBar).Buttons[i];
					break;
				}
			}
			if (tBtn != null && FList.Contains(tBtn)) {
				String S;
				S = FList[tBtn] as String;
				if (S != null && S.Length > 0) {
					FStatusBar.Text = S;
				}
				else {
					// A button without a hint shows its tooltip text instead.
					FStatusBar.Text = tBtn.ToolTipText;
				}
			}
			else {
				FStatusBar.Text = "";
			}
		}

		public void SetStatusBarHint(Component AComponent, String Hint)
		{
			// Only the first hint for a component hooks an event; later calls just replace the
			// stored text.
			if (!FList.Contains(AComponent)) {
				FList.Add(AComponent, Hint);

				if (AComponent is MenuItem) {
					(AComponent as MenuItem).Select += new EventHandler(this.OnMenuSelect);
					return;
				}
				if (AComponent is ToolBarButton) {
					ToolBar tBar;
					tBar = (AComponent as ToolBarButton).Parent;
					if (FToolBarList.Contains(tBar)) {
						return;
					}
					tBar.MouseMove += new MouseEventHandler(this.OnToolBarMouseMove);
					FToolBarList.Add(tBar);

				}
			}
			else {
				FList[AComponent] = Hint;
			}
		}

		public StatusBarPanel StatusBarPanel
		{
			get {
				return FStatusBar;
			}
			set {
				FStatusBar = value;
			}
		}
	}
}
