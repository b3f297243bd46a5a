using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.Design.Sources;
using Microsoft.Practices.EnterpriseLibrary.Caching.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Security.Cryptography.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Command that adds a new service
	/// </summary>
	public class ServiceCommand : ConfigurationNodeCommand
	{
		/// <summary>
		/// Creates a new instace of <see cref="ServiceCommand"/>
		/// </summary>
		/// <param name="serviceProvider"></param>
		public ServiceCommand( System.IServiceProvider serviceProvider ) : this( serviceProvider, true )
		{            
		}

		/// <summary>
		/// Creates a new instace of <see cref="ServiceCommand"/>
		/// </summary>
		/// <param name="serviceProvider"></param>
		/// <param name="clearErrorLog"></param>
		public ServiceCommand( System.IServiceProvider serviceProvider, bool clearErrorLog )
			: base( serviceProvider, clearErrorLog )
		{
		}

		/// <summary>
		/// Execution method for the <see cref="ConfigurationNodeCommand"/>>
		/// </summary>
		/// <param name="node">Node to be modified.</param>
		protected override void ExecuteCore( ConfigurationNode node )
		{
			// EndUpdate runs in finally so the UI update is closed even if the dialog or AddNode
			// throws.
			try
			{
				UIService.BeginUpdate();
				UIService.SetUIDirty( node.Hierarchy );

				if ( node is BriteZaSettingsNode )
				{
					string configFileName;
					// The file name returned by the dialog is not used here.
					node.AddNode( Helper.AddServiceDialog( out configFileName ) );
				}
			}
			finally
			{
				UIService.EndUpdate();
			}
		}

		private void AddDefaultNodes( ServiceProviderNode serviceProviderNode )
		{
			AtomData aData = NewAtom( Properties.Resources.UserAtomName );
			// Name and Password are 20-character input strings, and Ticket is a 40-character
			// output string.
			aData.Parameters.Add( NewParameter( Properties.Resources.Name, 20, ParameterDirection.Input ) );
			aData.Parameters.Add( NewParameter( Properties.Resources.Password, 20, ParameterDirection.Input ) );
			aData.Parameters.Add( NewParameter( Properties.Resources.Ticket, 40, ParameterDirection.Output ) );
			AddAtomNode( serviceProviderNode, aData );

			aData = NewAtom( Properties.Resources.ExceptionAtomName );
			AddAtomNode( serviceProviderNode, aData );
		}

		private void AddAtomNode( ServiceProviderNode serviceProviderNode, AtomData aData )
		{
			AtomNode aNode = new AtomNode( aData );
			Helper.AddParametersNode( aNode, aData );

			Helper.AddGeneratorsNode( aNode, aData );
			// The operation's data and its node both receive a null executor, which keeps them
			// consistent.
			aNode.AddNode( new NullExecutorNode() );
			serviceProviderNode.AddNode( aNode );
		}

		private AtomData NewAtom( string name )
		{
			AtomData aData = new AtomData( name );
			aData.Executors.Add( new Configuration.Executors.NullExecutorData( Properties.Resources.DefaultNullExecutorName ) );
			aData.Generators.Add( new TextGeneratorData( Properties.Resources.TextGenerator ) );
			aData.Generators.Add( new RSSGeneratorData( Properties.Resources.RSSGenerator ) );
			aData.Generators.Add( new JSONGeneratorData( Properties.Resources.JSONGenerator ) );
			aData.Generators.Add( new ExcelGeneratorData( Properties.Resources.ExcelGenerator ) );
			aData.Generators.Add( new WebServiceGeneratorData( Properties.Resources.WebServiceGenerator ) );
			return aData;
		}

		private ParameterData NewParameter( string name, int size, ParameterDirection direction )
		{
			return new ParameterData( name ) {
				IsNullable = false, Size = size, 
				ParameterName = name, 
				Direction = direction, 
				Type = ParameterTypeType.String 
			};
		}
	}
}
