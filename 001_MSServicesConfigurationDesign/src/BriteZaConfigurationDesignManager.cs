/*
 * Plugs the BriteZa configuration section into the Enterprise Library design-time tool. Register
 * installs the command registrar and the node-map registrar. OpenCore turns a loaded section into
 * a settings node, then links name-based references (cache manager, symmetric provider, connection
 * strings, trace sources, shields) to the matching nodes in the hierarchy.
 * GetConfigurationSectionInfo goes the other way and rebuilds BriteZaSettings from the settings
 * node for the base class. After the base save, Save also edits the configuration file as raw XML
 * when it is named web.config, adding an httpHandlers entry for each extension that lacks one.
 */
using System.Globalization;
using System.IO;
using System.Xml;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// BriteZa design-time configuration manager.
	/// </summary>
	/// <remarks>
	/// To register this design-time configuration manager in design-time tools, build or manually copy the 
	/// assembly to the [Program Files]\Microsoft Enterprise Library [version]\bin folder (where [Program Files] 
	/// is the drive and directory where Enterprise Library was installed - usually
	/// C:\Program Files, and [version] is the Enterprise Library release number - for example, "January 2005").
	/// </remarks>
	public class BriteZaConfigurationDesignManager : Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ConfigurationDesignManager
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BriteZaConfigurationDesignManager"/> class.
		/// </summary>
		public BriteZaConfigurationDesignManager()
		{
		}

		/// <summary>
		/// Registers design-time commands.
		/// </summary>
		/// <param name="serviceProvider"></param>
		public override void Register( System.IServiceProvider serviceProvider )
		{            
			// Register nodes and commands
			// This sets up the contract between UI and the nodes
			BriteZaCommandRegistrar registrar = new BriteZaCommandRegistrar( serviceProvider );
			registrar.Register();

			// This ensures that we have the right nodes that correspond to the
			// source objects in design time
			BriteZaNodeMapRegistrar mapRegistrar = new BriteZaNodeMapRegistrar( serviceProvider );
			mapRegistrar.Register();
		}

		public override void Save(System.IServiceProvider serviceProvider)
		{
			// The base save runs first, so the file is written before it is reopened as XML below.
			// The empty catch means an unreadable or malformed file, or any XML error, leaves the
			// saved configuration in place and reports nothing.
			base.Save(serviceProvider);
			// Check the web.config file
			try
			{
				// Uses the file path of the current root node, so only the file being saved is
				// edited.
				MS.Services.Configuration.Design.BriteZaConfigurationDesignManager.CheckWebOptions(Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ServiceHelper.GetCurrentRootNode(serviceProvider).ConfigurationFile);
			}
			catch
			{
			}
		}
	

		/// <summary>
		/// Adds the services mappings into the web.config file
		/// </summary>
		/// <param name="configFile"></param>

		private static void CheckWebOptions(string configFile)
		{
			// Only the file name is compared, and it is upper-cased with a fixed culture so the
			// result does not depend on the machine locale. For example, site\Web.config becomes
			// WEB.CONFIG and matches, while app.config is skipped.
			string file = Path.GetFileName( configFile ).ToUpper( CultureInfo.GetCultureInfo( "en-US" ) );
			if ( file == "WEB.CONFIG" )
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, Load does not fetch external DTDs or entities referenced by
				// the file.
				doc.XmlResolver = null;
				doc.Load( configFile );
				// This selects the document's root element by name. If the root is not named
				// configuration, the result is null and the GetNode call below throws, which
				// Save's catch absorbs without writing anything.
				XmlNode confNode = doc.SelectSingleNode( "configuration" );
				// system.web and its httpHandlers child are created when absent, so a bare
				// configuration element still ends up with a place for the handlers.
				XmlNode webNode = GetNode( confNode, "system.web" );
				XmlNode httpNode = GetNode( webNode, "httpHandlers" );
				foreach ( string e in ExtensionHelper.AllExtensions )
				{
					// Lower-casing matters because the XPath attribute test is case-sensitive. A
					// hypothetical entry "DS" is searched as add[@path='*.ds'], so an existing
					// '*.DS' entry would not match and a second, lower-case entry would be added.
					string extension = e.ToLower( CultureInfo.GetCultureInfo( "en-US" ) );
					XmlNode foundNode = httpNode.SelectSingleNode( "add[@path='*." + extension + "']" );
					// Existing entries are left as they are, even if their verb or type differ.
					// Only missing paths gain a new add element with verb, path and handler type.
					if ( foundNode == null )
					{
						foundNode = httpNode.OwnerDocument.CreateElement( "add" );
						SetAttribute( foundNode, "verb", "GET, POST" );
						SetAttribute( foundNode, "path", "*." + extension );
						SetAttribute( foundNode, "type", "MS.Services.HttpHandler, MS.Services" );
						httpNode.AppendChild( foundNode );
					}
				}

				// The file is saved whenever it is web.config, even when no entry was added.
				doc.Save( configFile );
			}
		}

		/// <summary>
		/// Only called on freshly created elements here, so the attribute never already exists on
		/// the node.
		/// </summary>
		private static void SetAttribute( XmlNode node, string name, string value )
		{
			XmlAttribute attribute = node.OwnerDocument.CreateAttribute( name );
			attribute.Value = value;
			node.Attributes.Append( attribute );
		}

		/// <summary>
		/// Looks for a direct child element with this name. When there is none, it creates one
		/// containing a marker comment and appends it as the node's last child. Either way it
		/// returns the element.
		/// </summary>
		private static XmlNode GetNode( XmlNode node, string name )
		{
			XmlNode subnode = node.SelectSingleNode( name );
			if ( subnode == null )
			{
				subnode = node.OwnerDocument.CreateElement( name );
				subnode.AppendChild( node.OwnerDocument.CreateComment( "Created By MS.Services" ) );
				node.AppendChild( subnode );
			}
			return subnode;
		}


		/// <summary>
		/// Instantiates design-time nodes.
		/// </summary>
		/// <param name="serviceProvider"></param>
		/// <param name="rootNode"></param>
		/// <param name="section"></param>
		protected override void OpenCore( System.IServiceProvider serviceProvider, Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ConfigurationApplicationNode rootNode, System.Configuration.ConfigurationSection section )
		{
			// A null section means the file has no BriteZa section. In that case no settings
			// node is built, but references are still resolved for nodes already in the hierarchy.
			if ( section != null )
			{
				// The builder turns the section data into a settings node tree. It is attached
				// under the root before references are resolved, so its named links are included
				// in the loops below.
				BriteZaSettingsNodeBuilder builder = new BriteZaSettingsNodeBuilder( serviceProvider, ( BriteZaSettings )section );
				rootNode.AddNode( builder.Build() );
			}

			// Update Node References
			Microsoft.Practices.EnterpriseLibrary.Configuration.Design.IConfigurationUIHierarchy hierarchy = Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ServiceHelper.GetCurrentHierarchy( serviceProvider );
			// Each settings node in the hierarchy, including any present before this open, gets
			// its CacheManager and SymmetricAlgorithmProvider links resolved by exact name.
			var settingsNodes = hierarchy.FindNodesByType( typeof( BriteZaSettingsNode ) );
			foreach ( BriteZaSettingsNode settingsNode in settingsNodes )
			{
				Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ConfigurationNode cacheManagersNode = hierarchy.FindNodeByType( typeof( Microsoft.Practices.EnterpriseLibrary.Caching.Configuration.Design.CacheManagerCollectionNode ) );
				if ( cacheManagersNode != null )
				{
					foreach ( Microsoft.Practices.EnterpriseLibrary.Caching.Configuration.Design.CacheManagerNode node in hierarchy.FindNodesByType( cacheManagersNode, typeof( Microsoft.Practices.EnterpriseLibrary.Caching.Configuration.Design.CacheManagerNode ) ) )
					{
						// The first cache manager whose Name equals the stored name wins. If
						// nothing matches, or there is no cache manager collection, CacheManager
						// is left unchanged.
						if ( node.Name == settingsNode.CacheManagerName )
						{
							settingsNode.CacheManager = node;
							break;
						}
					}
				}

				Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ConfigurationNode symmetricProvidersNode = hierarchy.FindNodeByType( typeof( Microsoft.Practices.EnterpriseLibrary.Security.Cryptography.Configuration.Design.SymmetricCryptoProviderCollectionNode ) );
				if ( symmetricProvidersNode != null )
				{
					foreach ( Microsoft.Practices.EnterpriseLibrary.Security.Cryptography.Configuration.Design.SymmetricAlgorithmProviderNode node in hierarchy.FindNodesByType( symmetricProvidersNode, typeof( Microsoft.Practices.EnterpriseLibrary.Security.Cryptography.Configuration.Design.SymmetricAlgorithmProviderNode ) ) )
					{
						// Same rule as for the cache manager: an exact, case-sensitive name match
						// where the first hit wins, and no match leaves the link unchanged.
						if ( node.Name == settingsNode.SymmetricEncryptionName )
						{
							settingsNode.SymmetricAlgorithmProvider = node;
							break;
						}
					}
				}
			}
			// The BriteZa child nodes are linked to their connection strings, trace sources and
			// shields before the base class finishes opening.
			UpdateNodeReferences( hierarchy );
			base.OpenCore( serviceProvider, rootNode, section );
		}


		/// <summary>
		/// Each source node stores the name of its target. This method finds the node of the
		/// expected target type whose Name matches exactly and assigns it to the source's link
		/// property. The target list is queried again for every source node, so the work grows with
		/// sources times targets. An unmatched name leaves the link as it was.
		/// </summary>
		public static void UpdateNodeReferences( Microsoft.Practices.EnterpriseLibrary.Configuration.Design.IConfigurationUIHierarchy hierarchy )
		{
			var nodes = hierarchy.FindNodesByType( typeof( ServiceProviderNode ) );
			foreach ( ServiceProviderNode service in nodes )
			{
				// Connection strings are searched across the whole hierarchy, not only under this
				// service provider.
				var connectionStrings = hierarchy.FindNodesByType( typeof( Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode ) );
				if ( connectionStrings != null )
				{
					foreach ( Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode node in connectionStrings )
					{
						if ( service.CredentialInfoProviderDatabaseName == node.Name )
						{
							service.CredentialInfoProviderDatabase = node;
							break;
						}
					}
				}                
			}

			nodes = hierarchy.FindNodesByType( typeof( AtomNode ) );
			foreach ( AtomNode atom in nodes )
			{
				// Atoms link to a logging trace source through LoggingSourceName.
				var traceSources = hierarchy.FindNodesByType( typeof( Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.Design.Sources.TraceSourceNode ) );
				if ( traceSources != null )
				{
					foreach ( Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.Design.Sources.TraceSourceNode node in traceSources )
					{
						if ( atom.LoggingSourceName == node.Name )
						{
							atom.LoggingSource = node;
							break;
						}
					}
				}
			}

			// The same connection-string lookup is repeated for database and SQL executors,
			// shields and validators, each matching on its ConnectionStringName.
			nodes = hierarchy.FindNodesByType( typeof( DatabaseExecutorNode ) );
			foreach ( DatabaseExecutorNode executor in nodes )
			{
				var connectionStrings = hierarchy.FindNodesByType( typeof( Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode ) );
				if ( connectionStrings != null )
				{
					foreach ( Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode node in connectionStrings )
					{
						if ( executor.ConnectionStringName == node.Name )
						{
							executor.ConnectionStringSettings = node;
							break;
						}
					}
				}
			}

			nodes = hierarchy.FindNodesByType( typeof( SQLExecutorNode ) );
			foreach ( SQLExecutorNode executor in nodes )
			{
				var connectionStrings = hierarchy.FindNodesByType( typeof( Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode ) );
				if ( connectionStrings != null )
				{
					foreach ( Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode node in connectionStrings )
					{
						if ( executor.ConnectionStringName == node.Name )
						{
							executor.ConnectionStringSettings = node;
							break;
						}
					}
				}
			}

			nodes = hierarchy.FindNodesByType( typeof( DatabaseShieldNode ) );
			foreach ( DatabaseShieldNode shield in nodes )
			{
				var connectionStrings = hierarchy.FindNodesByType( typeof( Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode ) );
				if ( connectionStrings != null )
				{
					foreach ( Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode node in connectionStrings )
					{
						if ( shield.ConnectionStringName == node.Name )
						{
							shield.ConnectionStringSettings = node;
							break;
						}
					}
				}
			}

			nodes = hierarchy.FindNodesByType( typeof( SQLShieldNode ) );
			foreach ( SQLShieldNode shield in nodes )
			{
				var connectionStrings = hierarchy.FindNodesByType( typeof( Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode ) );
				if ( connectionStrings != null )
				{
					foreach ( Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode node in connectionStrings )
					{
						if ( shield.ConnectionStringName == node.Name )
						{
							shield.ConnectionStringSettings = node;
							break;
						}
					}
				}
			}

			nodes = hierarchy.FindNodesByType( typeof( DatabaseValidatorNode ) );
			foreach ( DatabaseValidatorNode validator in nodes )
			{
				var connectionStrings = hierarchy.FindNodesByType( typeof( Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode ) );
				if ( connectionStrings != null )
				{
					foreach ( Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode node in connectionStrings )
					{
						if ( validator.ConnectionStringName == node.Name )
						{
							validator.ConnectionStringSettings = node;
							break;
						}
					}
				}
			}

			nodes = hierarchy.FindNodesByType( typeof( SQLValidatorNode ) );
			foreach ( SQLValidatorNode validator in nodes )
			{
				var connectionStrings = hierarchy.FindNodesByType( typeof( Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode ) );
				if ( connectionStrings != null )
				{
					foreach ( Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode node in connectionStrings )
					{
						if ( validator.ConnectionStringName == node.Name )
						{
							validator.ConnectionStringSettings = node;
							break;
						}
					}
				}
			}

			nodes = hierarchy.FindNodesByType( typeof( ShieldLinkNode ) );
			foreach ( ShieldLinkNode link in nodes )
			{
				// Shield links match on Shield and store the found ShieldNode in ShieldName. This
				// is the only lookup here whose target is a BriteZa node rather than an Enterprise
				// Library one.
				var shields = hierarchy.FindNodesByType( typeof( ShieldNode ) );
				if ( shields != null )
				{
					foreach ( ShieldNode node in shields )
					{
						if ( link.Shield == node.Name )
						{
							link.ShieldName = node;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the info that tells the designer what section this manager works with.
		/// </summary>
		/// <param name="serviceProvider"></param>
		/// <returns></returns>
		protected override Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ConfigurationSectionInfo GetConfigurationSectionInfo( System.IServiceProvider serviceProvider )
		{
			Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ConfigurationNode current = Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ServiceHelper.GetCurrentRootNode( serviceProvider );
			BriteZaSettingsNode settingsNode = null;

			// Get the current section.
			if ( current != null )
			{
				// Searches below the current root node. The result is null when the open
				// configuration has no BriteZa settings node.
				settingsNode = ( BriteZaSettingsNode ) current.Hierarchy.FindNodeByType( current, typeof( BriteZaSettingsNode ) );
			}

			BriteZaSettings settings = null;

			// Get the current section.
			if ( settingsNode != null )
			{
				// Rebuilds the section object from the node tree, so the returned settings reflect
				// the designer's current edits.
				BriteZaSettingsBuilder builder = new BriteZaSettingsBuilder( serviceProvider, settingsNode );
				settings = builder.Build();
			}

			// When there is no settings node, both values are null and the section name is still
			// "BriteZaConfiguration".
			return new Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ConfigurationSectionInfo( settingsNode, settings, BriteZaSettings.SectionName );
		}
	}
}
