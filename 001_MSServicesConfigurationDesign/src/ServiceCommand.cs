/*
 * Adds a new service under the BriteZa settings node, using the node returned by a helper dialog;
 * on any other node the command only marks the hierarchy dirty. The private helpers build default
 * atoms. Each atom gets a null executor and five generators, and AddDefaultNodes adds a user atom
 * with name, password and ticket parameters plus an exception atom.
 */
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
			try
			{
				UIService.BeginUpdate();
				UIService.SetUIDirty( node.Hierarchy );

				if ( node is BriteZaSettingsNode )
				{
					string configFileName;
					// The configuration file name reported by the dialog is discarded; only the
					// returned node is added.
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
			AtomData atomData = NewAtom( Properties.Resources.UserAtomName );
			// Name and Password are 20-character inputs and Ticket is a 40-character output, all
			// non-nullable strings as built by NewParameter.
			atomData.Parameters.Add( NewParameter( Properties.Resources.Name, 20, ParameterDirection.Input ) );
			atomData.Parameters.Add( NewParameter( Properties.Resources.Password, 20, ParameterDirection.Input ) );
			atomData.Parameters.Add( NewParameter( Properties.Resources.Ticket, 40, ParameterDirection.Output ) );
			AddAtomNode( serviceProviderNode, atomData );

			// The exception atom gets only the defaults from NewAtom and has no parameters.
			atomData = NewAtom( Properties.Resources.ExceptionAtomName );
			AddAtomNode( serviceProviderNode, atomData );
		}

		private void AddAtomNode( ServiceProviderNode serviceProviderNode, AtomData atomData )
		{
			AtomNode atomNode = new AtomNode( atomData );
			Helper.AddParametersNode( atomNode, atomData );

			Helper.AddGeneratorsNode( atomNode, atomData );
			// The executor node is added separately from atomData.Executors and carries the
			// default null executor name.
			atomNode.AddNode( new NullExecutorNode() );
			serviceProviderNode.AddNode( atomNode );
		}

		private AtomData NewAtom( string name )
		{
			AtomData atomData = new AtomData( name );
			// Every atom starts with exactly one null executor plus text, RSS, JSON, Excel and web
			// service generators, in that order.
			atomData.Executors.Add( new Configuration.Executors.NullExecutorData( Properties.Resources.DefaultNullExecutorName ) );
			atomData.Generators.Add( new TextGeneratorData( Properties.Resources.TextGenerator ) );
			atomData.Generators.Add( new RSSGeneratorData( Properties.Resources.RSSGenerator ) );
			atomData.Generators.Add( new JSONGeneratorData( Properties.Resources.JSONGenerator ) );
			atomData.Generators.Add( new ExcelGeneratorData( Properties.Resources.ExcelGenerator ) );
			atomData.Generators.Add( new WebServiceGeneratorData( Properties.Resources.WebServiceGenerator ) );
			return atomData;
		}

		private ParameterData NewParameter( string name, int size, ParameterDirection direction )
		{
			// ParameterName repeats the name argument, so the node name and the parameter name are
			// the same resource string.
			return new ParameterData( name ) {
				IsNullable = false, Size = size, 
				ParameterName = name, 
				Direction = direction, 
				Type = ParameterTypeType.String 
			};
		}
	}
}
