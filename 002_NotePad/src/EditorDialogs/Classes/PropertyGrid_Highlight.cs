using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;

namespace EditorDialogs.Classes
{
	/// <summary>
	/// プロパティページの指定行をハイライトするコンポーネント
	/// </summary>
	internal class PropertyGrid_Highlight : PropertyGrid
	{
		/// <summary>
		/// Shows each public field of Target as a row of the grid.
		/// </summary>
		private class HighlightPropGrid : TCustomTypeDescriptor, ICustomTypeDescriptor
		{
			public object Target;

			public HighlightPropGrid()
			{
			}

			PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
			{
				PropertyDescriptorCollection props = new PropertyDescriptorCollection(null);
				if (Target != null)
				{
					foreach (FieldInfo field in Target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					{
						props.Add(new TFieldDescriptor(field));
					}
				}
				return props;
			}

			PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
			{
				return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
			}
		}

		/// <summary>
		/// A field of HighlightPropGrid.Target as a property; a boxed struct is changed in its box.
		/// </summary>
		private class TFieldDescriptor : PropertyDescriptor
		{
			private FieldInfo FField;

			public TFieldDescriptor(FieldInfo field) : base(field.Name, null)
			{
				FField = field;
			}
			public override Type ComponentType
			{
				get { return typeof(HighlightPropGrid); }
			}
			public override Type PropertyType
			{
				get { return FField.FieldType; }
			}
			public override bool IsReadOnly
			{
				get { return false; }
			}
			public override bool CanResetValue(object component)
			{
				return false;
			}
			public override void ResetValue(object component)
			{
			}
			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}
			public override object GetValue(object component)
			{
				return FField.GetValue(((HighlightPropGrid)component).Target);
			}
			public override void SetValue(object component, object value)
			{
				FField.SetValue(((HighlightPropGrid)component).Target, value);
				OnValueChanged(component, EventArgs.Empty);
			}
		}

		HighlightPropGrid highlight = new HighlightPropGrid();
		public PropertyGrid_Highlight(){
			this.SelectedObject = highlight;
		}

		/// <summary>
		/// The grid lays its rows and scroll bar out again only when its size changes, and the
		/// dialog's scaling gives it its size before that: a change of size once it shows puts the
		/// rows in the visible area.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				System.Drawing.Size size = Size;
				Width = size.Width + 1;
				Size = size;
			}
		}

		/// <summary>
		/// The object whose fields the grid edits (a struct is edited in its box).
		/// </summary>
		[Browsable(false)]
		public object Target
		{
			get { return highlight.Target; }
			set
			{
				this.SelectedObject = null;
				highlight.Target = value;
				this.SelectedObject = highlight;
			}
		}
	}
}
