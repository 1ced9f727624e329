// Stand-in for the IronPython 1 hosting API (PythonEngine, EngineModule, PythonFunction, Dict),
// which no registry serves: exactly the members PythonFilter calls, handing the work on to the
// served package IronPython 3.4.2.
using System.Collections.Generic;
using Microsoft.Scripting.Hosting;

namespace IronPython.Hosting
{
    /// <summary>
    /// One Python engine; modules are its scopes.
    /// </summary>
    public class PythonEngine
    {
        internal ScriptEngine engine = Python.CreateEngine();

        public EngineModule CreateModule()
        {
            return new EngineModule(engine.CreateScope());
        }

        public void ExecuteFile(string fileName, EngineModule module)
        {
            engine.ExecuteFile(fileName, module.scope);
        }

        /// <summary>
        /// A Python function comes back as a PythonFunction, a dict as a Dict; other values as they
        /// are.
        /// </summary>
        public object Evaluate(string expression, EngineModule module)
        {
            return Runtime.Dict.Wrap(engine, engine.Execute<object>(expression, module.scope));
        }
    }

    public class EngineModule
    {
        internal ScriptScope scope;

        internal EngineModule(ScriptScope scope)
        {
            this.scope = scope;
        }
    }
}

namespace IronPython.Runtime
{
    /// <summary>
    /// A Python dict as the old API gave it.
    /// </summary>
    public class Dict
    {
        private PythonDictionary dict;

        internal Dict(PythonDictionary dict)
        {
            this.dict = dict;
        }

        public ICollection<object> Keys
        {
            get { return dict.Keys; }
        }

        public object this[object key]
        {
            get { return dict[key]; }
        }

        internal static object Wrap(ScriptEngine engine, object value)
        {
            if (value is PythonDictionary)
                return new Dict((PythonDictionary)value);
            if (value is PythonFunction)
                return new Calls.PythonFunction(engine, value);
            return value;
        }
    }
}

namespace IronPython.Runtime.Calls
{
    public class PythonFunction
    {
        private ScriptEngine engine;
        private object function;

        internal PythonFunction(ScriptEngine engine, object function)
        {
            this.engine = engine;
            this.function = function;
        }

        public object Call(params object[] args)
        {
            object result = engine.Operations.Invoke(function, args);
            return Dict.Wrap(engine, result);
        }
    }
}
