/*
 * Creates parameterless Windows Forms objects for scripts and keeps each one, so Dispose can
 * release everything created.
 */
using System;
using System.Collections;
using System.Reflection;

namespace PrinelorScript
{
	/// <summary>
	/// TCommandObject の概要の説明です。
	/// </summary>
	public class TCommandObject : IDisposable
	{
		ArrayList FList = new ArrayList();

		public object NewControlOf(Type type)
		{
			string s = type.ToString();
			// Accepts only types whose full name starts with "System.Windows.Forms." and that
			// exist in that assembly with a public parameterless constructor; otherwise it returns
			// null. For example, typeof(Button) yields a new Button.
			if (s.IndexOf("System.Windows.Forms.") != 0) { return null; }
			Assembly asm = Assembly.GetAssembly(typeof(System.Windows.Forms.Control));
			Type tp = asm.GetType(s);
			if (tp == null) { return null; }
			ConstructorInfo ci = tp.GetConstructor(Type.EmptyTypes);
			if (ci == null) { return null; }
			object obj = ci.Invoke(null);
			FList.Add(obj);
			return obj;
		}

		public void Dispose()
		{
			// Releases objects in creation order, removing each one; objects that are not
			// IDisposable are just dropped.
			while (FList.Count > 0)
			{
				if (FList[0] is System.IDisposable) 
				{
					((IDisposable)FList[0]).Dispose();
				}
				FList.RemoveAt(0);
			}
		}
	}
} 
