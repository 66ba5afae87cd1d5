/*
 * Attribute giving a property the name that TCustomTypeDescriptor.GetProperties shows in place of
 * its own.
 */
using System;
using Microsoft.Vsa;
using System.Windows.Forms;

namespace EditorDialogs.Classes
{
    class TPropertyDisplayNameAttribute:System.Attribute
	{
		private System.String FName;

		public TPropertyDisplayNameAttribute(string name)
		{
			FName = name;
		}

        public string Value
		{
			get
			{
				return FName;
			}
		}
    }
}
