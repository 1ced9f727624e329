/*
 * Filter backed by a Python script in the ./ext folder, run through IronPython. The constructor
 * executes the script in its own module and looks up optional process and getschema functions.
 * Filter calls process with the object's file path and copies each returned dictionary entry into
 * the object as a string, and GetSchema does the same with getschema's result. If a function is
 * missing, the matching method returns its input or an empty collection.
 */
using System;
using IronPython.Hosting;
using IronPython.Runtime;
using IronPython.Runtime.Calls;
using Jalrivio.BackBone.Utils;
using System.Collections.Specialized;
using System.IO;

namespace Jalrivio.BackBone.Filters {
	class PythonFilter : IFilter {
		private PythonEngine pe = new PythonEngine();
		private EngineModule mod = null;
		private PythonFunction processFunc = null;
		private PythonFunction schemaFunc = null;
		string filename = null;

		public PythonFilter(string filterName) {
			if(!File.Exists("./ext/" + filterName))
				throw new Exception("file " + filterName + " does not exist");
			filename = filterName;
			mod = pe.CreateModule();
			pe.ExecuteFile("./ext/" + filename, mod);
			// A script without process or getschema leaves that function null instead of failing
			// construction; the "as" cast also yields null if the name is bound to something that
			// is not a PythonFunction.
			try {
				processFunc = pe.Evaluate("process", mod) as PythonFunction;
			} catch(Exception) {
				processFunc = null;
			}
			try {
				schemaFunc = pe.Evaluate("getschema", mod) as PythonFunction;
			} catch(Exception) {
				schemaFunc = null;
			}
		}

		public NameValueCollection Filter(NameValueCollection input) {
			if(processFunc == null)
				return input;
			// FinishProc is called before each return, so this profiling section is closed whether
			// or not process returned a dictionary.
			Profiler.StartProc("pythonScriptCall");
			string file = input["drivelabel"] + ":" + input["directory"] + "\\" + input["filename"];
			Dict dict = (Dict)processFunc.Call(file);
			if(dict == null) {
				Profiler.FinishProc();
				return input;
			}
			foreach(string key in dict.Keys) {
				// Returned keys overwrite existing properties of the same name.
				input[key] = dict[key].ToString();
			}
			Profiler.FinishProc();
			return input;
		}

		public NameValueCollection GetSchema() {
			NameValueCollection res = new NameValueCollection();
			if(schemaFunc == null)
				return res;
			Dict dict = (Dict)schemaFunc.Call();
			if(dict == null)
				return res;
			foreach(string key in dict.Keys) {
				res[key] = dict[key].ToString();
			}
			return res;
		}
	}
}
