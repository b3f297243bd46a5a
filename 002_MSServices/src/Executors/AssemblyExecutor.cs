using System;
using System.Web;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Properties;
using MS.Services.AssemblyExecutorInterface;
using MS.Services.Configuration.Executors;
using MS.Services.Configuration;

namespace MS.Services.Executors
{
	/// <summary>
   /// AssemblyExecutor delegates the execution to an assembly that you can provide in executor tag
   /// </summary>
   /// <remarks>
   /// The <attribute>assemblyName</attribute> attribute specifies the assembly(with  your class).
   /// The <attribute>className</attribute> attribute specifies the assembled class name.
   /// </remarks>
   [ConfigurationElementType(typeof(AssemblyExecutorData))]
   public class AssemblyExecutor : BaseExecutor
   {
		#region Attributes

		private string assemblyName;
      private string className;

		#endregion

		#region Constructors

		/// <summary>
		/// * Constructor
		/// </summary>
      /// <param name="executorData">Executor configuration</param>
      public AssemblyExecutor( ExecutorData executorData)
		{
         // The cast yields null for any other configuration type, and the next line then throws.
         AssemblyExecutorData data = executorData as AssemblyExecutorData;
         assemblyName  = data.AssemblyName;
         className = data.ClassName;
		}

		#endregion Constructors

		#region IExecutor Members

		/// <summary>
      /// <para>Execute the AssemblyExecutor.</para>
      /// </summary>
      /// <param name="atom">Atom configuration.</param>
      /// <param name="context">Context data.</param>
      /// <param name="generator">Output generator.</param>
      public override void Execute(AtomData atom, IBriteZaContext context, IGenerator generator)
		{
         bool headerWritten = false;
         try
			{
            ICommand command;
            // LoadFile needs an absolute path; the file is loaded on every call.
            Assembly assembly = Assembly.LoadFile(assemblyName);
            command = assembly.CreateInstance(className) as ICommand;
				
            // CreateInstance returns null for an unknown class name, and the cast gives null for a
            // class that is not an ICommand; both end here.
            if (command == null)
               throw new ExecutorNotCreatedException(assemblyName, className, null);

            // The header goes out before the command runs, so the footer in finally keeps the
            // output closed even when the command fails; without a header no footer is written.
            generator.WriteHeader(true);
            headerWritten = true;

            command.Execute(context.Parameters.ExecutionCollection);

            generator.WriteParameters();
			}
			catch(Exception ex)
			{
            // Every failure, including one thrown by the command itself, is rewrapped with the
            // assembly and class names; the null-instance exception above is wrapped once more
            // here.
            throw new ExecutorNotCreatedException(assemblyName, className, ex);
			}
         finally
         {
            if (headerWritten)
               generator.WriteFooter(true);
         }
		}

		#endregion IExecutor Members
	}
}
