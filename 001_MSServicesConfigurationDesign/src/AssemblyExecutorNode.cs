/*
 * An executor node that stores the assembly name and class name to run. It shows them as required
 * grid properties and turns them into AssemblyExecutorData on demand.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Represents an assembly executor in the Configuration Console UI.
	/// </summary>
	[SelectedImage(typeof(AssemblyExecutorNode))]
	[Image(typeof(AssemblyExecutorNode))]
	

	internal class AssemblyExecutorNode : ExecutorNode
	{
		private string assemblyName;
		private string className;

		/// <summary>
		/// Initializes a new instance of the <see cref="AssemblyExecutorNode"/> class.
		/// </summary>
		public AssemblyExecutorNode()
			: this(new MS.Services.Configuration.Executors.AssemblyExecutorData(Resources.DefaultAssemblyExecutorName))
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AssemblyExecutorNode"/> class.
		/// </summary>
		/// <param name="data">data</param>
		public AssemblyExecutorNode(MS.Services.Configuration.Executors.AssemblyExecutorData data)
			: base(data)
		{
			// The values are copied once here, and later edits change only the node's fields, not
			// data.
			this.assemblyName = data.AssemblyName;
			this.className = data.ClassName;
		}

		/// <summary>
		/// Represents <see cref="AssemblyName"/>.
		/// </summary>
		[SRCategory("CategoryGeneral", typeof(Resources))]
		[Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.Required]
		[SRDescription("AssemblyExecutorAssemblyNameDescription", typeof(Resources))]
		public string AssemblyName
		{
			get
			{
				return this.assemblyName;
			}
			set
			{
				this.assemblyName = value;
			}
		}

		/// <summary>
		/// Represents <see cref="ClassName"/>.
		/// </summary>
		[Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.Required]
		[SRCategory("CategoryGeneral", typeof(Resources))]
		[SRDescription("AssemblyExecutorClassNameDescription", typeof(Resources))]
		public string ClassName
		{
			get
			{
				return this.className;
			}
			set
			{
				this.className = value;
			}
		}

		/// <summary>
		/// Returns the Assembly Executor Data for this node instance.
		/// </summary>
		public override ExecutorData ExecutorData
		{
			get
			{
				// A new data object is built on each read from the current Name, AssemblyName and
				// ClassName, so edits to it do not flow back.
				return new MS.Services.Configuration.Executors.AssemblyExecutorData(this.Name)
						{
							AssemblyName = this.AssemblyName,
							ClassName = this.ClassName,
						};
			}
		}
	}
}
