// Stand-in for IronPython 1.x's PythonEngine (not served by any registry): the members the code
// editor calls, handed on to the IronPython package's hosting API.
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Scripting.Hosting;

namespace IronPython.Hosting
{
    public class PythonEngine
    {
        private readonly ScriptEngine engine = Python.CreateEngine();
        private readonly ScriptScope scope;

        public PythonEngine()
        {
            scope = engine.CreateScope();
        }

        /// <summary>
        /// The package's engine already imports the site module when it is created.
        /// </summary>
        public void ImportSite()
        {
        }

        public void SetVariable(string name, object value)
        {
            scope.SetVariable(name, value);
        }

        public void LoadAssembly(Assembly assembly)
        {
            engine.Runtime.LoadAssembly(assembly);
        }

        public void SetStdout(Stream stream)
        {
            engine.Runtime.IO.SetOutput(stream, Encoding.UTF8);
        }

        public void SetStderr(Stream stream)
        {
            engine.Runtime.IO.SetErrorOutput(stream, Encoding.UTF8);
        }

        public void Execute(string code)
        {
            engine.Execute(code, scope);
        }
    }
}
