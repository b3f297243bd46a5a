/*
 * Stand-in for the .NET Framework's JScript code provider, which Mono and NuGet don't have: it
 * compiles nothing and answers every compile with one error saying so, so a JScript script is
 * reported as a compile error like any other faulty script.
 */
using System;
using System.CodeDom.Compiler;

namespace Microsoft.JScript
{
	public class JScriptCodeProvider : CodeDomProvider
	{
		private const string NotAvailable = "JScript can't be compiled here: this runtime has no JScript compiler.";

		public override CompilerResults CompileAssemblyFromSource(CompilerParameters options, params string[] sources)
		{
			CompilerResults results = new CompilerResults(options.TempFiles);
			results.Errors.Add(new CompilerError(string.Empty, 0, 0, "JS0000", NotAvailable));
			return results;
		}

		[Obsolete]
		public override ICodeGenerator CreateGenerator()
		{
			throw new NotSupportedException(NotAvailable);
		}

		[Obsolete]
		public override ICodeCompiler CreateCompiler()
		{
			throw new NotSupportedException(NotAvailable);
		}
	}
}
