/*
 * Holds a designer node describing one published service, including endpoint parts, authentication
 * choices and provider type names. Its Name and ServiceName are kept equal. Setting Name or
 * completing a rename also rebuilds TargetNamespace from protocol, computer, domain, port and
 * virtual path. The credential database is a live link to a ConnectionStringSettingsNode with a
 * mirrored name string. Service turns the current state into a ServiceProviderData for saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design;

using MS.Services;
using MS.Services.Configuration;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
	[SelectedImage( typeof( ServiceProviderNode ) )]
	[Image( typeof( ServiceProviderNode ) )]
	public class ServiceProviderNode : ConfigurationNode
	{
		/// <summary>
		/// These endpoint fields are combined into TargetNamespace whenever the node's name
		/// changes. Editing them alone does not rebuild it.
		/// </summary>
		string computer;
		string serviceName;
		string targetNamespace;
		string domain;
		string virtualPath;
		string description;
		ProtocolType protocol;
		int port;

		string userRolesProvider;
		string userAuthenticationProvider;
		
		bool useBasicAuthentication;

		/// <summary>
		/// The saved credential database name. It can hold a value while the linked node below is
		/// still null.
		/// </summary>
		string credentialInfoProviderDatabase;
		ConnectionStringSettingsNode credentialInfoProviderDatabaseNode;

		string credentialInfoProvider;
		string authorizationInfoProvider;

		/// <summary>
		/// Chains to the data constructor with a default-named ServiceProviderData, then overwrites
		/// most fields with fixed defaults. Description is not overwritten, so it keeps whatever
		/// that default data holds.
		/// </summary>
		public ServiceProviderNode() : this( new ServiceProviderData( Resources.DefaultServiceName ) )
		{
			this.computer = "www";
			this.serviceName = Name; // see: Changes to this will impact Name
			// This initial namespace uses a fixed prefix rather than the endpoint format that a
			// later rename produces.
			this.targetNamespace = "http://tnsuri.org/" + this.serviceName;
			this.domain = "computer.com";
			this.virtualPath = "/Path/MorePath";
			this.protocol = ProtocolType.http;
			this.port = 80;

			this.userRolesProvider = "";
			this.userAuthenticationProvider = "";

			this.useBasicAuthentication = true;

			this.credentialInfoProvider = "";
			this.credentialInfoProviderDatabase = "";
			this.authorizationInfoProvider = "MS.Services.MSAuthorizationInfo, MS.Services";
		}

		public ServiceProviderNode( ServiceProviderData data ) : base( data.Name )
		{
			if ( data == null )
			{
				throw new ArgumentNullException( "serviceProviderData" );
			}

			// Every setting is copied from the data. The credential database node is not resolved
			// here, and only its name is kept.
			this.computer = data.Computer;
			this.serviceName = data.ServiceName;
			this.targetNamespace = data.TargetNamespace;
			this.domain = data.Domain;
			this.virtualPath = data.Path;
			this.description = data.Description;
			this.protocol = data.Protocol;
			this.port = data.Port;

			this.useBasicAuthentication = data.UseBasicAuthentication;

			this.userAuthenticationProvider = data.UserAuthenticationProviderName;
			this.userRolesProvider = data.UserRolesProviderName;

			this.credentialInfoProvider = data.CredentialInfoProvider;
			this.credentialInfoProviderDatabase = data.CredentialInfoProviderDatabase;
			this.authorizationInfoProvider = data.AuthorizationInfoProviderName;
		}


		/// <summary>
		/// Hidden from the grid. It exposes the stored name even when no node is linked.
		/// </summary>
		[Browsable( false )]
		public String CredentialInfoProviderDatabaseName
		{
			 get { return this.credentialInfoProviderDatabase; }
		}

		[SRCategory( "UserCategoryProperties", typeof( Resources ) )]
		[SRDescription( "CredentialProviderDescription", typeof( Resources ) )]
		[Editor( typeof( TypeSelectorEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		[BaseType( typeof( MSCredentialInfoProvider ) )]
		public String CredentialInfoProvider
		{
			 get { return this.credentialInfoProvider; }
			 set { this.credentialInfoProvider = value; }
		}


		/// The runtime creates the service's ticket and roles holder from this "Type, Assembly".
		[SRCategory( "UserCategoryProperties", typeof( Resources ) )]
		[Editor( typeof( TypeSelectorEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		[BaseType( typeof( IAuthorizationInfo ) )]
		public String AuthorizationInfoProvider
		{
			get { return this.authorizationInfoProvider; }
			set { this.authorizationInfoProvider = value; }
		}

		[SRCategory( "UserCategoryProperties", typeof( Resources ) )]
		[SRDescription( "CredentialDatabasePropertyDescription", typeof( Resources ) )]
		[ReferenceType( typeof( ConnectionStringSettingsNode ) )]
		[Editor( typeof( ReferenceEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		public ConnectionStringSettingsNode CredentialInfoProviderDatabase
		{
			get { return this.credentialInfoProviderDatabaseNode; }
			set
			{
				// Same linking pattern as other reference properties. Removing the target clears
				// the node, and renaming it updates the stored name.
				this.credentialInfoProviderDatabaseNode = LinkNodeHelper.CreateReference<ConnectionStringSettingsNode>(this.credentialInfoProviderDatabaseNode, value,
					delegate(object sender, ConfigurationNodeChangedEventArgs e)
					{
						this.credentialInfoProviderDatabaseNode = null;
					},
					delegate(object sender, ConfigurationNodeChangedEventArgs e)
					{
						this.credentialInfoProviderDatabase = e.Node.Name;
					});

				// Clearing the link stores null here, not an empty string.
				this.credentialInfoProviderDatabase = ( value == null ? null : value.Name );
			}
		}

		/// Editor will call up a config/Security page setting only for the sp
		[SRCategory( "UserCategoryProperties", typeof( Resources ) )]
		[SRDescription( "UserRolesProviderDescription", typeof( Resources ) )]
		[Text( "Security/RoleProviders.aspx" )]
		[Editor( typeof( ConfigEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		public string UserRolesProvider
 
		{
			get { return this.userRolesProvider; }

			set { this.userRolesProvider = value; }
		}
        
		/// Editor will call up a config/Security page setting only for the sp
		[SRCategory( "UserCategoryProperties", typeof( Resources ) )]
		[SRDescription( "UserAuthenticationProviderDescription", typeof( Resources ) )]
		[Text( "Security/MembershipProviders.aspx" )]
		[Editor( typeof( ConfigEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		public string UserAuthenticationProvider
		{
			get { return this.userAuthenticationProvider; }

			set { this.userAuthenticationProvider = value; }
		}


		/// <summary>
		/// Ports from 0 to 65535 inclusive pass validation. Both ends of the range are allowed.
		/// </summary>
		[AssertRange( 0, RangeBoundaryType.Inclusive, 65535, RangeBoundaryType.Inclusive )]
		[SRCategory( "WebServiceProperties", typeof( Resources ) )]
		[Required]
		[SRDescription( "ServicePortDescription", typeof( Resources ) )]
		public int Port
		{
			get { return this.port; }

			set { this.port = value; }
		}
		
		/// <summary>
		/// Read-only in the grid. It changes through the Name setter and OnRenamed, which copy Name
		/// into it.
		/// </summary>
		[SRDescription( "ServiceNameDescription", typeof( Resources ) )]
		[SRCategory( "WebServiceProperties", typeof( Resources ) )]
		[ReadOnly( true )]
		[Required]
		public string ServiceName
		{
			get { return this.serviceName; }
			set { this.serviceName = value; }
		}

		/// Name must, and acutally is the same as ServiceName!
		[Browsable( false )]
		public override string Name
		{
			get { return base.Name; }
			// Sets the base name first, so ServiceName and the namespace are built from the new
			// value.
			set	
			{
				base.Name = value;
				this.ServiceName = this.Name;
				// The protocol is formatted by its enum name. The domain is joined to the computer
				// with a dot only when it is non-empty, so computer "a" with domain "b" gives
				// "a.b", and an empty domain gives just "a". The port is always included. The path
				// and then "/" plus the name follow.
				this.TargetNamespace = string.Format( "{0}://{1}{2}:{3}{4}/{5}", this.protocol, this.computer, ( this.domain.Length == 0 ? "" : "." + this.domain ), this.port, this.virtualPath, this.Name );
			}
		}

		[SRDescription( "ServiceProtocolDescription", typeof( Resources ) )]
		[SRCategory( "WebServiceProperties", typeof( Resources ) )]
		[Required]
		public ProtocolType Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}

		[Required]
		[SRDescription( "TargetNamespaceDescription", typeof( Resources ) )]
		[SRCategory( "WebServiceProperties", typeof( Resources ) )]
		public string TargetNamespace
		{
			// It can be edited by hand, but the next rename overwrites it with the rebuilt value.
			get { return this.targetNamespace; }
			set
			{
				this.targetNamespace = value;
			}
		}

		[SRCategory( "WebServiceProperties", typeof( Resources ) )]
		[SRDescription( "ServiceComputerDescription", typeof( Resources ) )]
		[Required]
		public string Computer
		{
			get { return this.computer; }
			set
			{
				this.computer = value;
			}
		}

		[SRCategory( "WebServiceProperties", typeof( Resources ) )]
		[SRDescription( "ServiceDomainDescription", typeof( Resources ) )]
		public string Domain
		{
			get { return this.domain; }
			set
			{
				this.domain = value;
			}
		}

		[SRDescription( "PathDescription", typeof( Resources ) )]
		[SRCategory( "WebServiceProperties", typeof( Resources ) )]
		public string VirtualPath
		{
			get { return this.virtualPath; }
			set
			{
				this.virtualPath = value;
			}
		}

		[SRDescription( "UseBasicAuthentication", typeof( Resources ) )]
		[SRCategory( "CategoryGeneral", typeof( Resources ) )]
		[Required]
		public bool UseBasicAuthentication
		{
			get { return this.useBasicAuthentication; }
			set { this.useBasicAuthentication = value; }
		}

		[Editor( typeof( System.ComponentModel.Design.MultilineStringEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		[SRCategory( "CategoryProperties", typeof( Resources ) )]
		[SRDescription( "ServiceDescriptionDescription", typeof( Resources ) )]
		[Required]
		public string Description
		{
			get { return this.description; }
			set { this.description = value; }
		}
		
		/// After renaming, Name should be the same as ServiceName
		protected override void OnRenamed( ConfigurationNodeChangedEventArgs e )
		{
			base.OnRenamed( e );
			this.ServiceName = this.Name;
			this.TargetNamespace = string.Format( "{0}://{1}{2}:{3}{4}/{5}", this.protocol, this.computer, ( this.domain.Length == 0 ? "" : "." + this.domain ), this.port, this.virtualPath, this.Name );
		}

		/// <summary>
		/// Builds a new ServiceProviderData on every read.
		/// </summary>
		[Browsable( false )]
		public ServiceProviderData Service
		{
			get
			{
				return
					new ServiceProviderData( this.Name )
					{
						Computer = this.Computer,
						Description = this.Description,
						Domain = this.Domain,
						Path = this.VirtualPath,
						Port = this.Port,
						Protocol = this.Protocol,
						ServiceName = this.ServiceName,
						TargetNamespace = this.TargetNamespace,
						UserAuthenticationProviderName = this.UserAuthenticationProvider,
						UserRolesProviderName = this.UserRolesProvider,
						UseBasicAuthentication = this.UseBasicAuthentication,
						CredentialInfoProvider = this.CredentialInfoProvider,
						AuthorizationInfoProviderName = this.AuthorizationInfoProvider,
						CredentialInfoProviderDatabase = this.CredentialInfoProviderDatabase != null
							? this.CredentialInfoProviderDatabaseName
							: ""
					};
			}
		}

		/// <summary>
		/// Adds no checks beyond those the base class performs.
		/// </summary>
		public override void Validate( System.Collections.Generic.IList<ValidationError> errors )
		{
			base.Validate( errors );
		}
	}
}
