/*
 * Lets a property grid show an object's properties under custom names, keeping only their category
 * and editor attributes. The interface members forward to TypeDescriptor with the flag that skips
 * custom descriptors. GetProperties wraps each base property in a TPropertyDescriptor whose name
 * comes from a TPropertyDisplayNameAttribute when one is present. The wrapper forwards every value
 * operation to the original descriptor, so reads and writes still reach the real property.
 */
using System;
using Microsoft.Vsa;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace EditorDialogs.Classes
{
    class TCustomTypeDescriptor : System.ComponentModel.ICustomTypeDescriptor
    {
        System.ComponentModel.TypeConverter System.ComponentModel.ICustomTypeDescriptor.GetConverter()
		{
			// The true argument makes TypeDescriptor ignore this ICustomTypeDescriptor
			// implementation; without it these calls would come back here and recurse.
			return System.ComponentModel.TypeDescriptor.GetConverter(this, true);
		}

		System.ComponentModel.EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents(System.Attribute[] attributes)
		{
			return System.ComponentModel.TypeDescriptor.GetEvents(this, attributes, true);
		}

		System.ComponentModel.EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents()
		{
			return System.ComponentModel.TypeDescriptor.GetEvents(this, true);
		}

		string System.ComponentModel.ICustomTypeDescriptor.GetComponentName()
		{
			return System.ComponentModel.TypeDescriptor.GetComponentName(this, true);
		}

		object System.ComponentModel.ICustomTypeDescriptor.GetPropertyOwner(System.ComponentModel.PropertyDescriptor pd)
		{
			// Every rebuilt descriptor targets this object, so the grid passes it as the component
			// to GetValue and SetValue.
			return this;
		}

        System.ComponentModel.AttributeCollection System.ComponentModel.ICustomTypeDescriptor.GetAttributes()
		{
			return System.ComponentModel.TypeDescriptor.GetAttributes(this, true);
		}

        /// <summary>
        /// Renames a property and replaces its attributes, while values, types and reset behaviour
        /// come from the wrapped descriptor.
        /// </summary>
        class TPropertyDescriptor : System.ComponentModel.PropertyDescriptor
		{
			private System.ComponentModel.PropertyDescriptor FItem;

			/// <summary>
			/// name becomes Name, and because attrs holds at most a category and an editor, it is
			/// also the name the grid shows.
			/// </summary>
			public TPropertyDescriptor(System.ComponentModel.PropertyDescriptor item, string name, System.Attribute[] attrs) : base(name, attrs)
			{
				FItem = item;
			}

            public override bool CanResetValue(object component)
			{
				return FItem.CanResetValue(component);
			}

			public override object GetValue(object component)
			{
				return FItem.GetValue(component);
			}

            public override bool IsReadOnly
			{
				get
				{
					return FItem.IsReadOnly;
				}
			}


			public override System.Type ComponentType
			{
				get{return FItem.ComponentType;}
			}

			public override System.Type PropertyType
			{
				get{return FItem.PropertyType;}
			}
			

			public override void ResetValue(object component)
			{
				FItem.ResetValue(component);
			}

			public override void SetValue(object component, object value)
			{
				FItem.SetValue(component, value);
			}
		
			public override bool ShouldSerializeValue(object component)
			{
				return FItem.ShouldSerializeValue(component);
			}
		}

		/// <summary>
		/// Rebuilds each property with only its category and editor attributes; if several
		/// categories are present the last one wins, and with neither the attribute list is null.
		/// </summary>
		System.ComponentModel.PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties(System.Attribute[] attributes)
		{
			// The caller's attribute filter is applied here, to the base properties, before they
			// are rebuilt.
			System.ComponentModel.PropertyDescriptorCollection baseProps = System.ComponentModel.TypeDescriptor.GetProperties(this, attributes, true);
			System.ComponentModel.PropertyDescriptorCollection newProps = new System.ComponentModel.PropertyDescriptorCollection(null);
			foreach (PropertyDescriptor oldProp in baseProps)
			{
				bool propAdded = false;
                System.Attribute[] attrs = null;
				foreach (System.Attribute attr_loopVariable in oldProp.Attributes)
				{
					if (attr_loopVariable is CategoryAttribute)
					{
						// A fresh attribute is built from the category text, replacing any found
						// earlier in the same loop.
						attrs = new System.Attribute[]{new CategoryAttribute((attr_loopVariable as CategoryAttribute).Category)};
					}
				}
				EditorAttribute editor = (EditorAttribute)oldProp.Attributes[typeof(EditorAttribute)];
				if (editor != null)
				{
					// The category, when present, stays first and the editor follows it.
					attrs = attrs == null ? new System.Attribute[]{editor} : new System.Attribute[]{attrs[0], editor};
				}
				foreach (System.Attribute attr_loopVariable in oldProp.Attributes)
				{
					if (attr_loopVariable is TPropertyDisplayNameAttribute)
					{
						if (!propAdded)
						{
							// Only the first display name attribute is used; the flag makes the
							// loop ignore any further ones.
							newProps.Add(new TCustomTypeDescriptor.TPropertyDescriptor(oldProp, (attr_loopVariable as TPropertyDisplayNameAttribute).Value, attrs));
							propAdded = true;
						}
					}
				}
				if (!propAdded)
				{
					// Without a display name attribute the property keeps its usual display name,
					// so every base property yields exactly one descriptor; for example, a
					// property with only a category gets attrs holding just that category.
					newProps.Add(new TCustomTypeDescriptor.TPropertyDescriptor(oldProp, oldProp.DisplayName, attrs));
				}
			}
			return newProps;
		}

		System.ComponentModel.PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties()
		{
			// Same as the filtered form with an empty filter.
			return ((System.ComponentModel.ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
		}

		object System.ComponentModel.ICustomTypeDescriptor.GetEditor(System.Type editorBaseType)
		{
			return System.ComponentModel.TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		System.ComponentModel.PropertyDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultProperty()
		{
			return System.ComponentModel.TypeDescriptor.GetDefaultProperty(this, true);
		}

		System.ComponentModel.EventDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultEvent()
		{
			return System.ComponentModel.TypeDescriptor.GetDefaultEvent(this, true);
		}

		string System.ComponentModel.ICustomTypeDescriptor.GetClassName()
		{
			return System.ComponentModel.TypeDescriptor.GetClassName(this, true);
		}
    }   
}
