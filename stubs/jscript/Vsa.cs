// Stand-in for the JScript .NET script engine (Microsoft.Vsa and Microsoft.JScript.Vsa), which
// exists only in .NET Framework on Windows: the members TScriptEngine calls, the scripts run by Jint.
using System;
using System.Collections.Generic;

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

	public class VsaEngine : IVsaEngine
	{
		private TVsaItems FItems = new TVsaItems();
		private bool FCompiled;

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
			FCompiled = false;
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
			FCompiled = true;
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
					FCompiled = false;
					if (Site == null || !Site.OnCompilerError(error))
						return false;
				}
			}
			return FCompiled;
		}

		/// <summary>Runs the code with each AppGlobal item bound to the site's object of that name.</summary>
		public void Run()
		{
			Jint.Engine engine = new Jint.Engine();
			foreach (TVsaItem item in FItems.List)
				if (item.ItemType == VsaItemType.AppGlobal)
					engine.SetValue(item.Name, Site.GetGlobalInstance(item.Name));
			engine.Execute(Code);
		}

		public void Close()
		{
			FItems.List.Clear();
		}

		public void SaveCompiledState(out byte[] pe, out byte[] debugInfo)
		{
			throw new NotSupportedException("SaveCompiledState");
		}
	}
}
