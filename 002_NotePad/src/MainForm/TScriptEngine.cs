/*
 * Compiles and runs JScript through the VSA engine, with each TScriptEngine instance acting as the
 * engine's site. The constructor adds framework references and exposes the Document, Dialog and
 * Command script objects as globals. GetGlobalInstance and GetEventSourceInstance hand out those
 * objects when the engine asks for them. BuildAssembly checks a source file with a debug engine
 * and then saves a non-debug compile as a DLL beside the executable. AcceptCode compiles and runs
 * source directly, and AcceptAssembly loads a saved DLL and runs its startup class with a fresh
 * engine as its site.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Microsoft.Vsa;
using Microsoft.JScript.Vsa;

using EncodingOperation;

namespace MainForm
{
	/// <summary>
	/// Site for one JScript VSA engine. Each instance raises Prinelor.ScriptCount and Dispose lowers
	/// it; the static entry points return silently while the count is above zero, so every instance
	/// must be disposed.
	/// </summary>
	internal class TScriptEngine : BaseVsaSite, IDisposable
	{
		private IVsaEngine FEngine;
		private string FPathName;
		/// <summary>
		/// True adds the Prinelor.exe reference and turns on the compiler-error message boxes.
		/// </summary>
		private bool FDebug;
		private PrinelorScript.TDocumentObject FDocumentObject;
		private PrinelorScript.TDialogObject FDialogObject;
		private PrinelorScript.TCommandObject FCommandObject;

		public TScriptEngine(string pathName, string engineName, bool debug)
		{
			FDebug = debug;
			Prinelor.ScriptCount++;
			FPathName = pathName;
			FEngine = new VsaEngine(true);
			FEngine.RootMoniker = "PrinelorTAB://Script" + '/' + Prinelor.ScriptCount.ToString();
			FEngine.Site = this;
			// InitNew comes after RootMoniker and Site are set, as VSA requires both before
			// initialising.
			FEngine.InitNew();
			// An empty name keeps the engine's default name, which is what AcceptCode passes.
			if (engineName.Length > 0)
			{
				FEngine.Name = engineName;
			}
			// AcceptAssembly creates "Script.PrinelorTAB._Startup", so this namespace must stay in
			// step with that name.
			FEngine.RootNamespace = "Script.PrinelorTAB";
			FEngine.GenerateDebugInfo = false;
			FEngine.Items.CreateItem("mscorlib.dll", VsaItemType.Reference, VsaItemFlag.None);
			FEngine.Items.CreateItem("system.dll", VsaItemType.Reference, VsaItemFlag.None);
			IVsaReferenceItem item = (IVsaReferenceItem)FEngine.Items.CreateItem("system.windows.forms.dll", VsaItemType.Reference, VsaItemFlag.None);
			// Windows Forms is resolved to the path of the copy already loaded in this process;
			// the other references go by file name.
			item.AssemblyName = Assembly.GetAssembly(typeof(Control)).Location;
			FEngine.Items.CreateItem("system.drawing.dll", VsaItemType.Reference, VsaItemFlag.None);
			FEngine.Items.CreateItem("system.xml.dll", VsaItemType.Reference, VsaItemFlag.None);
			FEngine.Items.CreateItem("system.data.dll", VsaItemType.Reference, VsaItemFlag.None);
			if (FDebug)
			{
				FEngine.Items.CreateItem("Prinelor.exe", VsaItemType.Reference, VsaItemFlag.None);
			}
			FDialogObject = new PrinelorScript.TDialogObject();
			// Each object is registered under a capitalised and a lowercase name. The lookups
			// below lowercase the name, so both resolve to the same instance.
			AddGlobalItem("Dialog", FDialogObject);
			AddGlobalItem("dialog", FDialogObject);
			FDocumentObject = new PrinelorScript.TDocumentObject();
			AddGlobalItem("Document", FDocumentObject);
			AddGlobalItem("document", FDocumentObject);
			FCommandObject = new PrinelorScript.TCommandObject();
			AddGlobalItem("Command", FCommandObject);
			AddGlobalItem("command", FCommandObject);
		}

		public void Dispose()
		{
			if (FEngine != null)
			{
				FEngine.Close();
			}
			// Disposes every control a script created through the command object before the count
			// is lowered.
			FCommandObject.Dispose();
			Prinelor.ScriptCount--;
		}

		public override void GetCompiledState(out byte[] pe, out byte[] debugInfo)
		{
			FEngine.SaveCompiledState(out pe, out debugInfo);
		}

		public override object GetEventSourceInstance(string itemName, string eventSourceName)
		{
			switch(eventSourceName.ToLower())
			{
				case "document": return FDocumentObject;
				case "dialog": return FDialogObject;
				case "command": return FCommandObject;
			}
			return base.GetEventSourceInstance(itemName, eventSourceName); 
		}

		public override object GetGlobalInstance(string name)
		{
			switch(name.ToLower())
			{
				case "document": return FDocumentObject;
				case "dialog": return FDialogObject;
				case "command": return FCommandObject;
			}
			return base.GetGlobalInstance(name); 
		}

		/// <summary>
		/// Returning true lets compilation go on. Non-debug engines therefore pass every error
		/// through without showing anything.
		/// </summary>
		public override bool OnCompilerError(IVsaError error) 
		{
			if (!FDebug) { return true; }
			string s = "(" + error.Line.ToString() + "," + error.StartColumn.ToString() + "): " + error.Description;
			// Severity 0 is treated as an error and stops compilation. Any other severity is a
			// warning that continues only if the user presses OK. Text is shaped like "(3,5):
			// description".
			if (error.Severity == 0)
			{
				MessageBox.Show("エラー" + s, "ぎょえ", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return false;
			}
			else
			{
				return (MessageBox.Show("警告" + s, "ぎょえ", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK);
			}
		}

		public bool Compile(string code)
		{
			IVsaCodeItem item = (IVsaCodeItem)FEngine.Items.CreateItem("Script", VsaItemType.Code, VsaItemFlag.None);
			// The whole source goes into a single code item named "Script".
			item.SourceText = code;
			try
			{
				return FEngine.Compile();
			}
			catch (Exception E)
			{
				// Shows the inner exception's message, with its HelpLink as the caption; an
				// exception without one shows its own.
				if (E.InnerException != null) E = E.InnerException;
				MessageBox.Show(E.Message, E.HelpLink);
				return false;
			}
		}

		public void Execute()
		{
			FEngine.Run();
		}

		private void AddGlobalItem(string itemName, object AObject)
		{
			IVsaGlobalItem item = (IVsaGlobalItem)FEngine.Items.CreateItem(itemName, VsaItemType.AppGlobal, VsaItemFlag.None);
			item.ExposeMembers = true;
			// The shown script object classes do not override ToString, so this is the full type
			// name, such as "PrinelorScript.TDocumentObject".
			item.TypeString = AObject.ToString();
		}

		/// <summary>
		/// Any exception counts as a failed compile, and the engine is disposed on every path so
		/// the count comes back down.
		/// </summary>
		static private bool TestCompile(string pathName, string engineName, string AScript)
		{
			bool result;
			TScriptEngine engine = new TScriptEngine(pathName, engineName, true);
			try
			{
				result = engine.Compile(AScript);
			}
			catch
			{
				result = false;
			}
			finally
			{
				engine.Dispose();
			}
			return result;
		}

		static public void BuildAssembly(string pathName, TFileCode code)
		{
			// Does nothing while any engine instance is alive. A missing file also does nothing.
			if (Prinelor.ScriptCount > 0) { return; }
			// For "C:\s\tool.js" the name is "JScript.tool" and the output is "<exe
			// dir>\JScript.tool.dll".
			string engineName = "JScript." + Path.GetFileNameWithoutExtension(pathName);
			if (File.Exists(pathName))
			{
				string script = TextFileEncoding.LoadFromFile(pathName, ref code, true);

				// The script is compiled twice. The debug pass reports errors, and only if it
				// succeeds does a non-debug engine, without the Prinelor.exe reference, produce the
				// image that is saved.
				if (TestCompile(pathName, engineName, script))
				{
					TScriptEngine engine = new TScriptEngine(pathName, engineName, false);
					try
					{
						if (engine.Compile(script))
						{
							byte[] pe;
							byte[] di;
							// Only the PE image is written; the debug info is discarded.
							engine.GetCompiledState(out pe, out di);
							string filename = Path.GetDirectoryName(Application.ExecutablePath);
							// Adds a separator unless the directory already ends in one, as a
							// drive root such as "C:\" does.
							if (filename[filename.Length - 1] != '\\') 
							{
								filename = filename + '\\';
							}
							filename = filename + engineName + ".dll";
							if(TextFileEncoding.BytesToFile(filename, pe))
							{
								MessageBox.Show("コンパイル完了\r\n" + filename, "ぎょえ");
							}
							else
							{
								MessageBox.Show("保存出来ません\r\n" + filename, "ぎょえ");
							}
						}
					}
					finally
					{
						engine.Dispose();
					}
				}
			}
		}

		static public void AcceptCode(string pathName, TFileCode code)
		{
			if (Prinelor.ScriptCount > 0) { return; }
			// A debug engine is used so compile errors are shown before anything runs.
			TScriptEngine engine = new TScriptEngine(pathName, "", true);
			try
			{
				if (engine.Compile(TextFileEncoding.LoadFromFile(pathName, ref code, true)))
				{
					engine.Execute();
				}
			}
			finally
			{
				engine.Dispose();
			}
		}
		
		static public void AcceptAssembly(string pathName, string engineName)
		{
			if (Prinelor.ScriptCount > 0) { return; }
			// This engine is never compiled; it only serves as the site that supplies the global
			// objects. pathName here is the DLL to load.
			TScriptEngine engine = new TScriptEngine(pathName, engineName, false);
			try
			{
				Assembly assembly = System.Reflection.Assembly.LoadFrom(pathName);
				// If the type is missing, CreateInstance yields null and SetSite throws, but the
				// finally still disposes the engine.
				BaseVsaStartup script = (BaseVsaStartup)assembly.CreateInstance("Script.PrinelorTAB._Startup");
				script.SetSite(engine);
				script.Startup();
				script.Shutdown();
			}
			finally
			{
				engine.Dispose();
			}
		}
	}
}
