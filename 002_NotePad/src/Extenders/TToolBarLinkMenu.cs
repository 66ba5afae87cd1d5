/*
 * Adds a LinkMenuItem property to each ToolBarButton so that clicking the button clicks a chosen
 * menu item. SetLinkMenuItem stores the button-to-menu pair and subscribes to the parent toolbar's
 * ButtonClick, once per toolbar. OnToolButtonClick looks up the clicked button and calls
 * PerformClick on its menu item.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Extenders
{
	/// <summary>
	/// ToolBarボタンにメニューアイテムへのリンクする機能を追加する拡張プロパティです。
	/// <remarks>
	/// LinkMenuItemプロパティに選択されたメニューアイテム（System.Windows.Forms.MenuItem）をリンクします。
	/// ToolBarButton の Click によって MenuItem の Click を生じさせます。
	/// </remarks>
	/// </summary>
	[ProvideProperty("LinkMenuItem", typeof(Component))]
	public class TToolBarLinkMenu : Component, IExtenderProvider
	{
		/// <summary>
		/// Maps each component to its linked MenuItem; the stored value may be null.
		/// </summary>
		private Hashtable FList = new Hashtable();
		/// <summary>
		/// Toolbars already subscribed, so a toolbar with several linked buttons raises one handler
		/// call per click.
		/// </summary>
		private ArrayList FToolBarList = new ArrayList();

		public TToolBarLinkMenu()
		{
		}

		// このコンポーネントを拡張可能にする型を指定。
		// あらかじめ決められた ToolBarButton の指定を行う。 
		public bool CanExtend(object extendee)
		{
			return (extendee is System.Windows.Forms.ToolBarButton);
		}

		/// <summary>
		/// MenuItem の参照を取得します。
		/// </summary>
		public MenuItem GetLinkMenuItem(Component AComponent)
		{
			if (FList.Contains(AComponent))
			{
				return FList[AComponent] as MenuItem;
			}
			return null;
		}

		// ToolBarButtonのClickイベントでメニューアイテムのClickイベントを起動する。
		protected void OnToolButtonClick (object AComponent,ToolBarButtonClickEventArgs e)
		{
			// Buttons with no entry, or with a null menu, are ignored.
			if (FList.Contains(e.Button))
			{
				MenuItem mi = FList[e.Button] as MenuItem;
				if (mi != null) {
					mi.PerformClick();
				}
			}
		}

		/// <summary>
		/// MenuItem への参照を設定します。
		/// </summary>
		public void SetLinkMenuItem(Component AComponent, MenuItem AMenu)
		{
			if (!FList.Contains(AComponent))
			{
				FList.Add(AComponent,AMenu);
				if (AComponent is System.Windows.Forms.ToolBarButton)
				{
					ToolBarButton button = (ToolBarButton)AComponent;
					// The button must already be placed on a ToolBar when the link is set, because
					// the handler is attached to its parent.
					ToolBar p = button.Parent;
					if (!FToolBarList.Contains(p))
					{
						p.ButtonClick += new ToolBarButtonClickEventHandler(OnToolButtonClick);
						FToolBarList.Add(p);
					}
				}
			}
			else
			{
				// Replacing a link changes only the mapping; the toolbar is already subscribed
				// from the first call.
				FList[AComponent] = AMenu;
			}
		}
	}
}
