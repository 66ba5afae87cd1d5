// Stand-in for the JScript .NET script engine (Microsoft.Vsa and Microsoft.JScript.Vsa), which
// exists only in .NET Framework on Windows: the members TScriptEngine calls, the scripts run by Jint.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Jint;

namespace Microsoft.Vsa
{
	public enum VsaItemType { Reference, AppGlobal, Code }
	public enum VsaItemFlag { None, Module, Class }

	public interface IVsaSite
	{
		void GetCompiledState(out byte[] pe, out byte[] debugInfo);
		object GetEventSourceInstance(string itemName, string eventSourceName);
		object GetGlobalInstance(string name);
		bool OnCompilerError(IVsaError error);
	}

	public interface IVsaError
	{
		int Line { get; }
		int StartColumn { get; }
		string Description { get; }
		int Severity { get; }
	}

	public interface IVsaItem
	{
		string Name { get; }
		VsaItemType ItemType { get; }
	}

	public interface IVsaReferenceItem : IVsaItem
	{
		string AssemblyName { get; set; }
	}

	public interface IVsaCodeItem : IVsaItem
	{
		string SourceText { get; set; }
	}

	public interface IVsaGlobalItem : IVsaItem
	{
		bool ExposeMembers { get; set; }
		string TypeString { get; set; }
	}

	public interface IVsaItems
	{
		IVsaItem CreateItem(string name, VsaItemType itemType, VsaItemFlag itemFlag);
	}

	public interface IVsaEngine
	{
		string RootMoniker { get; set; }
		IVsaSite Site { get; set; }
		string Name { get; set; }
		string RootNamespace { get; set; }
		bool GenerateDebugInfo { get; set; }
		IVsaItems Items { get; }
		void InitNew();
		bool Compile();
		void Run();
		void Close();
		void SaveCompiledState(out byte[] pe, out byte[] debugInfo);
	}

	public class BaseVsaSite : IVsaSite
	{
		public virtual void GetCompiledState(out byte[] pe, out byte[] debugInfo)
		{
			pe = null;
			debugInfo = null;
		}
		public virtual object GetEventSourceInstance(string itemName, string eventSourceName)
		{
			return null;
		}
		public virtual object GetGlobalInstance(string name)
		{
			return null;
		}
		public virtual bool OnCompilerError(IVsaError error)
		{
			return true;
		}
	}

	public abstract class BaseVsaStartup
	{
		protected IVsaSite site;
		public void SetSite(IVsaSite site)
		{
			this.site = site;
		}
		public abstract void Startup();
		public abstract void Shutdown();
	}
}

namespace Microsoft.JScript.Vsa
{
	using Microsoft.Vsa;

	internal class TVsaItem : IVsaReferenceItem, IVsaCodeItem, IVsaGlobalItem
	{
		public string Name { get; set; }
		public VsaItemType ItemType { get; set; }
		public string AssemblyName { get; set; }
		public string SourceText { get; set; }
		public bool ExposeMembers { get; set; }
		public string TypeString { get; set; }
	}

	internal class TVsaItems : IVsaItems
	{
		public readonly List<TVsaItem> List = new List<TVsaItem>();
		public IVsaItem CreateItem(string name, VsaItemType itemType, VsaItemFlag itemFlag)
		{
			TVsaItem item = new TVsaItem();
			item.Name = name;
			item.ItemType = itemType;
			item.AssemblyName = name;
			List.Add(item);
			return item;
		}
	}

	internal class TVsaError : IVsaError
	{
		public int Line { get; set; }
		public int StartColumn { get; set; }
		public string Description { get; set; }
		public int Severity { get; set; }
	}

	/// <summary>
	/// A .NET type named in a script (System.Windows.Forms.Button) is handed on as a Type, as
	/// JScript .NET does.
	/// </summary>
	internal class TTypeConverter : Jint.Runtime.Interop.DefaultTypeConverter
	{
		public TTypeConverter(Jint.Engine engine) : base(engine)
		{
		}

		public override bool TryConvert(object value, Type type, IFormatProvider formatProvider, out object converted)
		{
			// The type reaches here as the delegate that calls its TypeReference.
			Delegate call = value as Delegate;
			Jint.Runtime.Interop.TypeReference reference = (call != null ? call.Target : value) as Jint.Runtime.Interop.TypeReference;
			if (type == typeof(Type) && reference != null) {
				converted = reference.ReferenceType;
				return true;
			}
			return base.TryConvert(value, type, formatProvider, out converted);
		}
	}

	public class VsaEngine : IVsaEngine
	{
		private TVsaItems FItems = new TVsaItems();

		public VsaEngine(bool fast)
		{
		}

		public string RootMoniker { get; set; }
		public IVsaSite Site { get; set; }
		public string Name { get; set; }
		public string RootNamespace { get; set; }
		public bool GenerateDebugInfo { get; set; }
		public IVsaItems Items { get { return FItems; } }

		public void InitNew()
		{
			FItems.List.Clear();
		}

		/// <summary>The code of every code item, in the order they were made.</summary>
		internal string Code
		{
			get {
				System.Text.StringBuilder code = new System.Text.StringBuilder();
				foreach (TVsaItem item in FItems.List)
					if (item.ItemType == VsaItemType.Code)
						code.AppendLine(item.SourceText);
				return code.ToString();
			}
		}

		/// <summary>Parses every code item; each syntax error goes to the site.</summary>
		public bool Compile()
		{
			bool compiled = true;
			foreach (TVsaItem item in FItems.List) {
				if (item.ItemType != VsaItemType.Code)
					continue;
				try {
					new Acornima.Parser().ParseScript(item.SourceText ?? "");
				} catch (Acornima.ParseErrorException e) {
					TVsaError error = new TVsaError();
					error.Line = e.LineNumber;
					error.StartColumn = e.Column + 1;
					error.Description = e.Description;
					error.Severity = 0;
					compiled = false;
					if (Site == null || !Site.OnCompilerError(error))
						return false;
				}
			}
			return compiled;
		}

		/// <summary>The names of the items of one kind, one a line.</summary>
		private string Names(VsaItemType itemType, bool assemblyNames)
		{
			List<string> names = new List<string>();
			foreach (TVsaItem item in FItems.List)
				if (item.ItemType == itemType)
					names.Add(assemblyNames ? item.AssemblyName : item.Name);
			return string.Join("\n", names.ToArray());
		}

		/// <summary>Runs the code with each AppGlobal item bound to the site's object of that name.</summary>
		public void Run()
		{
			Execute(Site, Names(VsaItemType.AppGlobal, false), Names(VsaItemType.Reference, true), Code);
		}

		/// <summary>
		/// Runs code with Jint: each global name is bound to the site's instance of that name, and
		/// the referenced assemblies' namespaces are reachable from the script. The compiled
		/// startup class calls this too.
		/// </summary>
		public static void Execute(IVsaSite site, string globals, string references, string code)
		{
			List<Assembly> assemblies = new List<Assembly>();
			foreach (string reference in references.Split('\n')) {
				try {
					assemblies.Add(Path.IsPathRooted(reference) ? Assembly.LoadFrom(reference) : Assembly.Load(Path.GetFileNameWithoutExtension(reference)));
				} catch (IOException) {
					// A reference this host does not have is left out.
				}
			}
			Jint.Engine engine = new Jint.Engine(options => options.AllowClr(assemblies.ToArray()).SetTypeConverter(e => new TTypeConverter(e)));
			foreach (string name in globals.Split('\n'))
				if (name.Length > 0)
					engine.SetValue(name, site.GetGlobalInstance(name));
			engine.Execute(code);
		}

		public void Close()
		{
			FItems.List.Clear();
		}

		/// <summary>
		/// The bytes of an assembly holding RootNamespace._Startup, a BaseVsaStartup whose Startup
		/// runs this engine's code on the site given to SetSite.
		/// </summary>
		public void SaveCompiledState(out byte[] pe, out byte[] debugInfo)
		{
			AssemblyName name = new AssemblyName(string.IsNullOrEmpty(Name) ? "JScript" : Name);
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string file = name.Name + ".dll";
			AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, dir);
			ModuleBuilder module = assembly.DefineDynamicModule(name.Name, file);
			TypeBuilder type = module.DefineType(RootNamespace + "._Startup", TypeAttributes.Public | TypeAttributes.Class, typeof(BaseVsaStartup));
			type.DefineDefaultConstructor(MethodAttributes.Public);
			FieldInfo site = typeof(BaseVsaStartup).GetField("site", BindingFlags.NonPublic | BindingFlags.Instance);
			MethodAttributes attributes = MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig;

			ILGenerator il = type.DefineMethod("Startup", attributes, typeof(void), Type.EmptyTypes).GetILGenerator();
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Ldfld, site);
			il.Emit(OpCodes.Ldstr, Names(VsaItemType.AppGlobal, false));
			il.Emit(OpCodes.Ldstr, Names(VsaItemType.Reference, true));
			il.Emit(OpCodes.Ldstr, Code);
			il.Emit(OpCodes.Call, typeof(VsaEngine).GetMethod("Execute"));
			il.Emit(OpCodes.Ret);

			il = type.DefineMethod("Shutdown", attributes, typeof(void), Type.EmptyTypes).GetILGenerator();
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Ldnull);
			il.Emit(OpCodes.Stfld, site);
			il.Emit(OpCodes.Ret);

			type.CreateType();
			assembly.Save(file);
			pe = File.ReadAllBytes(Path.Combine(dir, file));
			debugInfo = null;
			Directory.Delete(dir, true);
		}
	}
}
