using System.ComponentModel.Design;
using System.Windows.Forms;

namespace EditorDialogs.Classes
{
	/// <summary>
	/// プロパティページの指定行をハイライトするコンポーネント
	/// </summary>
	internal class PropertyGrid_Highlight : PropertyGrid
	{
		/// <summary>
		/// An empty descriptor subclass; the grid always starts with an instance of it selected.
		/// </summary>
		private class HighlightPropGrid : TCustomTypeDescriptor
		{
			public HighlightPropGrid()
			{
			}
		}
		HighlightPropGrid highlight = new HighlightPropGrid();
		public PropertyGrid_Highlight(){
			this.SelectedObject = highlight;
		}
	}
}
