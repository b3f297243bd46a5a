using System;
using System.Windows.Forms;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Command that adds an executor to an operation node
	/// </summary>
	internal class ExecutorUICommand : Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ConfigurationUICommand
	{
		private IServiceProvider serviceProvider = null;
		/// <summary>
		/// Initializes a new instance of the <see cref="ExecutorUICommand"/> class.
		/// </summary>
		/// <param name="serviceProvider">Service Provider</param>
		/// <param name="text">Text</param>
		/// <param name="nodeType">Node Type</param>
		public ExecutorUICommand( IServiceProvider serviceProvider, string text, Type nodeType )
			: base( serviceProvider, text, 
				string.Format( Properties.Resources.GenericCommandLongText, text ), 
				Microsoft.Practices.EnterpriseLibrary.Configuration.Design.CommandState.Enabled, 
				Microsoft.Practices.EnterpriseLibrary.Configuration.Design.NodeMultiplicity.Disallow, 
				new Microsoft.Practices.EnterpriseLibrary.Configuration.Design.AddChildNodeCommand( serviceProvider, nodeType ), 
				nodeType,
				Shortcut.None,
				Microsoft.Practices.EnterpriseLibrary.Configuration.Design.InsertionPoint.New,
				null
				)
		{
			this.serviceProvider = serviceProvider;
		}


		/// <summary>
		/// Gets node command state.
		/// </summary>
		/// <param name="node">Node</param>
		/// <returns>Command State</returns>
		public override Microsoft.Practices.EnterpriseLibrary.Configuration.Design.CommandState GetCommandState( Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ConfigurationNode node )
		{
			// The hierarchy is looked up each time because the current hierarchy can change after
			// the command is constructed.
			Microsoft.Practices.EnterpriseLibrary.Configuration.Design.IConfigurationUIHierarchy hierarchy =
				Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ServiceHelper.GetCurrentHierarchy( serviceProvider );

			//If node already has an executor, disable the command
			if ( hierarchy.ContainsNodeType( node, typeof( ExecutorNode ) ) )
				return Microsoft.Practices.EnterpriseLibrary.Configuration.Design.CommandState.Disabled;
			return Microsoft.Practices.EnterpriseLibrary.Configuration.Design.CommandState.Enabled;
		}
	}
}
