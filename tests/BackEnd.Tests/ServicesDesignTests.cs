/*
 * Opens configuration files in a DesignConsole set up with the design managers of the Data,
 * Caching, Cryptography, Logging and BriteZa blocks. The tests inspect the node hierarchy, edit or
 * save it, then read the BriteZaConfiguration section back through System.Configuration and
 * compare it with what was read before opening. Every file lives in a new temporary folder
 * recorded by NewWebConfig, and Dispose deletes those folders. The later tests cover categories,
 * validators, caching and shields, renaming of linked nodes, new and removed settings, and the
 * httpHandlers added when a file named web.config is saved.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration;
using MS.Services.Configuration.Design;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The 001 plug-in opened and saved as the console does: every block's design manager, found by
    /// its assembly attribute, is registered, opens its section of the file, and saves it back.
    /// </summary>
    public class ServicesDesignTests : IDisposable
    {
        /// <summary>
        /// Each folder created by NewWebConfig, so Dispose can delete them all, including the ones
        /// used only for app.config.
        /// </summary>
        readonly List<string> folders = new List<string>();

        public void Dispose()
        {
            folders.ForEach(f => Directory.Delete(f, true));
        }

        class Console : DesignConsole
        {
            /// <summary>
            /// One type from each block's design assembly is passed to the base constructor. The
            /// constructor is private, so every console is made through Open and has already opened
            /// its file.
            /// </summary>
            Console(string file)
                : base(file,
                    typeof(Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode),
                    typeof(Microsoft.Practices.EnterpriseLibrary.Caching.Configuration.Design.CacheManagerNode),
                    typeof(Microsoft.Practices.EnterpriseLibrary.Security.Cryptography.Configuration.Design.SymmetricAlgorithmProviderNode),
                    typeof(Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.Design.Sources.TraceSourceNode),
                    typeof(BriteZaConfigurationDesignManager))
            {
            }

            public static Console Open(string file)
            {
                var console = new Console(file);
                console.Open();
                return console;
            }

            public void Run(ConfigurationNode node, string text)
            {
                // Finds the command on the node by its display text and executes it; the
                // new-settings test uses this to add the BriteZa section at the root.
                Command(node, text).Execute(node);
            }

            public BriteZaSettingsNode Settings
            {
                get { return (BriteZaSettingsNode)Root.Hierarchy.FindNodeByType(typeof(BriteZaSettingsNode)); }
            }

            public T Find<T>(string name) where T : ConfigurationNode
            {
                // Searches the whole hierarchy by CLR type and requires exactly one node of that
                // type with the name. Single throws if there are none or several, so names must be
                // unique within the type.
                return Root.Hierarchy.FindNodesByType(typeof(T)).Cast<T>().Single(n => n.Name == name);
            }

            public ConfigurationNode[] Nodes(ConfigurationNode parent, string type)
            {
                // Takes nodes below parent and filters them by a type name given as text. The
                // validator count test relies on this reaching validator nodes that sit under
                // parameter nodes, not only direct children.
                return Root.Hierarchy.FindNodesByType(parent, typeof(ConfigurationNode)).Where(n => Is(n, type)).ToArray();
            }

            public ConfigurationNode Find(string type, string name)
            {
                // Searches by type name from the root. The name "Key" is used by both a shield
                // parameter and a shield link, and the type name is what tells them apart.
                return Nodes(Root, type).Single(n => n.Name == name);
            }
        }

        static string SiteFolder
        {
            get
            {
                // Walks up from the test's base directory until a folder containing 002_MSServices
                // is found. TrimEnd stops a trailing slash from making GetDirectoryName return the
                // same folder. If none is found up to the root, the loop ends in an exception when
                // the directory becomes null.
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(dir, "002_MSServices")))
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                return Path.Combine(dir, "002_MSServices", "site");
            }
        }

        string NewWebConfig(string content)
        {
            // The file is named web.config because handlers are added only to such files. The
            // app.config test builds its file beside a folder made here.
            string dir = Path.Combine(Path.GetTempPath(), "services-design-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            folders.Add(dir);
            string file = Path.Combine(dir, "web.config");
            File.WriteAllText(file, content);
            return file;
        }

        // What the web runtime reads: the section through System.Configuration.
        static BriteZaSettings ReadSection(string file)
        {
            // Reads the given file directly instead of the test process's own configuration. The
            // section comes back null when absent, which the removal test relies on.
            var map = new ExeConfigurationFileMap { ExeConfigFilename = file };
            return (BriteZaSettings)ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("BriteZaConfiguration");
        }

        static void AssertSameSettings(BriteZaSettings expected, BriteZaSettings actual)
        {
            // Runs Compare from both sides and joins the results. An empty string means neither
            // side reported a difference; otherwise the joined text is the failure message.
            string differences = string.Join("\n", actual.Compare(expected, new Stack<string>()).Concat(expected.Compare(actual, new Stack<string>())));
            Assert.True(differences.Length == 0, differences);
            Assert.Equal(expected.DefaultServiceName, actual.DefaultServiceName);
            Assert.Equal(expected.CacheName, actual.CacheName);
            Assert.Equal(expected.SymmetricEncryptionName, actual.SymmetricEncryptionName);
        }

        static string[] Names(IEnumerable<ConfigurationNode> nodes)
        {
            return nodes.Select(n => n.Name).ToArray();
        }

        [Fact]
        public void TheSiteOpensWithEveryPartAndSavesWhatTheRuntimeReadsBack()
        {
            // Works on a copy of the site's web.config, so saving never alters the real site file.
            string file = NewWebConfig(File.ReadAllText(Path.Combine(SiteFolder, "web.config")));
            BriteZaSettings before = ReadSection(file);
            var console = Console.Open(file);

            BriteZaSettingsNode settings = console.Settings;
            // Names read from the file have become links to the cache manager, algorithm provider
            // and default service nodes.
            Assert.Equal(before.CacheName, settings.CacheManager.Name);
            Assert.Equal(before.SymmetricEncryptionName, settings.SymmetricAlgorithmProvider.Name);
            Assert.Same(console.Find<ServiceProviderNode>(before.DefaultServiceName), settings.DefaultServiceProvider);
            // Shields, atoms, generators and shield links are compared after sorting, so their
            // order may change.
            Assert.Equal(before.Shields.Cast<MS.Services.Configuration.Shields.ShieldData>().Select(d => d.Name).OrderBy(n => n), Names(console.Nodes(settings, "ShieldNode")).OrderBy(n => n));
            foreach (ServiceProviderData serviceData in before.Services)
            {
                ServiceProviderNode service = console.Find<ServiceProviderNode>(serviceData.Name);
                ConfigurationNode[] atoms = console.Nodes(service, "AtomNode");
                Assert.Equal(serviceData.Atoms.Cast<AtomData>().Select(a => a.Name).OrderBy(n => n), Names(atoms).OrderBy(n => n));
                foreach (AtomData atom in serviceData.Atoms)
                {
                    ConfigurationNode atomNode = atoms.Single(n => n.Name == atom.Name);
                    // Each atom has exactly one executor node, and it is the one its executorName
                    // names.
                    Assert.Equal(atom.ExecutorName, console.Nodes(atomNode, "ExecutorNode").Single().Name);
                    Assert.Equal(atom.Generators.Cast<GeneratorData>().Select(g => g.Name).OrderBy(n => n), Names(console.Nodes(atomNode, "GeneratorNode")).OrderBy(n => n));
                    // Parameters are compared without sorting, so the designer must keep their
                    // order from the file.
                    Assert.Equal(atom.Parameters.Cast<ParameterData>().Select(p => p.Name), Names(console.Nodes(atomNode, "ParameterNode")));
                    Assert.Equal(atom.Shields.Cast<MS.Services.Configuration.Shields.ShieldLinkData>().Select(l => l.Name).OrderBy(n => n), Names(console.Nodes(atomNode, "ShieldLinkNode")).OrderBy(n => n));
                    // The total of validators over all parameters must equal the validator nodes
                    // found anywhere under the atom.
                    Assert.Equal(atom.Parameters.Cast<ParameterData>().Sum(p => p.Validators.Count), console.Nodes(atomNode, "ValidatorNode").Length);
                }
                Assert.Equal(serviceData.DefinitionGenerators.Count, console.Nodes(service, "DefinitionGeneratorNode").Length);
            }

            // Saves over the copy, which is then read back as the runtime would read it.
            console.Save();

            BriteZaSettings after = ReadSection(file);
            AssertSameSettings(before, after);
            foreach (ServiceProviderData serviceData in before.Services)
            {
                // TargetNamespace and AuthorizationInfoProviderName of each service are checked
                // here on top of AssertSameSettings.
                Assert.Equal(serviceData.TargetNamespace, after.Services.Get(serviceData.Name).TargetNamespace);
                Assert.Equal(serviceData.AuthorizationInfoProviderName, after.Services.Get(serviceData.Name).AuthorizationInfoProviderName);
            }
        }

        // Everything the site lacks: categories, validators, caching, shields and their links, a null executor named otherwise.
        const string Full = @"<?xml version='1.0' encoding='utf-8'?>
<configuration>
  <configSections>
    <section name='BriteZaConfiguration' type='MS.Services.Configuration.BriteZaSettings, MS.Services' />
    <section name='cachingConfiguration' type='Microsoft.Practices.EnterpriseLibrary.Caching.Configuration.CacheManagerSettings, Microsoft.Practices.EnterpriseLibrary.Caching' />
  </configSections>
  <cachingConfiguration><cacheManagers><add name='Cache' /></cacheManagers></cachingConfiguration>
  <connectionStrings>
    <add name='Orders' connectionString='Server=localhost;Database=orders' providerName='System.Data.SqlClient' />
  </connectionStrings>
  <BriteZaConfiguration name='BriteZa' defaultServiceName='Shop' enableCompression='false' cacheName='Cache' securityURL='http://localhost/'>
    <serviceProviders>
      <add name='Shop' computer='www' port='80' path='/' domain='shop.com' targetNamespace='http://www.shop.com/Shop' protocol='http'>
        <atoms>
          <add name='Top' executorName='Nothing'>
            <executors><add name='Nothing' type='MS.Services.Executors.NullExecutor, MS.Services' /></executors>
          </add>
          <add name='Daily' category='/Orders/Reports' executorName='Read' oneWay='false'>
            <executors>
              <add name='Read' type='MS.Services.Executors.DatabaseExecutor, MS.Services' connectionStringName='Orders' storedProcedureName='dbo.Daily' />
            </executors>
            <parameters>
              <add name='Day' parameterName='@Day' type='Int32' direction='Input' isNullable='false'>
                <validators>
                  <add name='Range' type='MS.Services.Validators.MinMaxValidator, MS.Services' min='1' max='31' />
                  <add name='Pattern' type='MS.Services.Validators.RegExpValidator, MS.Services' regExp='^[0-9]+$' />
                </validators>
              </add>
              <add name='Shop' parameterName='@Shop' type='String' size='20' direction='Input' isNullable='true'>
                <validators>
                  <add name='Shops' type='MS.Services.Validators.ListValidator, MS.Services' list='North,South' caseSensitive='true' />
                </validators>
              </add>
            </parameters>
            <caching expiration='60' varyByParameters='Day' />
            <generators>
              <add name='JSON (.json)' type='MS.Services.Generators.JSONGenerator, MS.Services' />
            </generators>
            <shields>
              <add name='Key' shield='Check'>
                <parameters>
                  <add name='Key' pType='AtomParameter' value='Shop' />
                </parameters>
              </add>
            </shields>
          </add>
          <add name='Weekly' category='/Orders' executorName='Null'>
            <executors><add name='Null' type='MS.Services.Executors.NullExecutor, MS.Services' /></executors>
          </add>
        </atoms>
      </add>
    </serviceProviders>
    <shields>
      <add name='Check' type='MS.Services.Shields.DatabaseShield, MS.Services' connectionStringName='Orders' spName='dbo.Check'>
        <parameters>
          <add name='Key' parameterName='@Key' type='String' size='10' />
        </parameters>
      </add>
      <add name='Sql' type='MS.Services.Shields.SQLShield, MS.Services' connectionStringName='Orders' sql='select 1' />
    </shields>
  </BriteZaConfiguration>
</configuration>";

        [Fact]
        public void CategoriesValidatorsCachingAndShieldsRoundTrip()
        {
            string file = NewWebConfig(Full);
            BriteZaSettings before = ReadSection(file);
            var console = Console.Open(file);

            // Categories become nested nodes, the atoms sit under them.
            Assert.IsType<ServiceProviderNode>(console.Find<AtomNode>("Top").Parent);
            // Category "/Orders/Reports" gives a node Orders, then a node Reports under it, then
            // Daily under Reports.
            Assert.Equal("Reports", console.Find<AtomNode>("Daily").Parent.Name);
            Assert.Equal("Orders", console.Find<AtomNode>("Daily").Parent.Parent.Name);
            // Weekly's category "/Orders" shares the Orders node that Daily's longer category
            // made, rather than a second Orders node.
            Assert.Same(console.Find<AtomNode>("Weekly").Parent, console.Find<AtomNode>("Daily").Parent.Parent);
            // "Pattern" is unique in the tree, so searching all ConfigurationNode instances still
            // finds just the RegExp validator.
            Assert.IsType<RegExpValidatorNode>(console.Find<ConfigurationNode>("Pattern"));
            Assert.IsType<ShieldLinkCollectionNode>(console.Find("ShieldLinkNode", "Key").Parent);
            // Names become references to the nodes they name.
            var connection = console.Find<Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode>("Orders");
            // Get reads the named property of a node. The shield and the executor both hold the
            // Orders node itself, not its name.
            Assert.Same(connection, Console.Get(console.Find("DatabaseShieldNode", "Check"), "ConnectionStringSettings"));
            Assert.Same(connection, Console.Get(console.Find("DatabaseExecutorNode", "Read"), "ConnectionStringSettings"));
            Assert.Same(console.Find("DatabaseShieldNode", "Check"), Console.Get(console.Find("ShieldLinkNode", "Key"), "ShieldName"));

            // Saving must turn the links back into the names they started as.
            console.Save();

            BriteZaSettings after = ReadSection(file);
            AssertSameSettings(before, after);
            AtomData daily = after.Services.Get("Shop").Atoms.Cast<AtomData>().Single(a => a.Name == "Daily");
            // The nested category nodes are written back as the same path text.
            Assert.Equal("/Orders/Reports", daily.Category);
            Assert.Equal(new[] { "Pattern", "Range" }, daily.Parameters.Get("Day").Validators.Cast<ValidatorData>().Select(v => v.Name).OrderBy(n => n));
            // An atom sitting directly under the service saves its category as an empty string.
            Assert.Equal("", after.Services.Get("Shop").Atoms.Cast<AtomData>().Single(a => a.Name == "Top").Category);
        }

        [Fact]
        public void RenamingALinkedNodeSavesTheNewName()
        {
            var console = Console.Open(NewWebConfig(Full));

            // Only the linked nodes are renamed. The link Key and the shield Check's connection
            // are left alone, yet the save writes Guard and Sales wherever they are referenced,
            // because those places hold the nodes.
            console.Find("DatabaseShieldNode", "Check").Name = "Guard";
            console.Find<Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode>("Orders").Name = "Sales";
            console.Save();

            // Root.ConfigurationFile is the file the console opened, the temporary copy made
            // above.
            BriteZaSettings after = ReadSection(console.Root.ConfigurationFile);
            AtomData daily = after.Services.Get("Shop").Atoms.Cast<AtomData>().Single(a => a.Name == "Daily");
            Assert.Equal("Guard", daily.Shields.Get("Key").Shield);
            Assert.Equal("Sales", ((MS.Services.Configuration.Shields.DatabaseShieldData)after.Shields.Get("Guard")).ConnectionStringName);
        }

        [Fact]
        public void NewSettingsSaveAtOnceWithTheirDefaultService()
        {
            var console = Console.Open(NewWebConfig("<configuration/>"));

            // On an empty <configuration/>, the root's command creates the settings with a single
            // service. The Same assertion shows that service is already the default before any
            // edit, so the first save writes DefaultServiceName "Service".
            console.Run(console.Root, "BriteZa Configuration");
            Assert.Same(console.Settings.Nodes.OfType<ServiceProviderNode>().Single(), console.Settings.DefaultServiceProvider);
            console.Save();

            BriteZaSettings saved = ReadSection(console.Root.ConfigurationFile);
            Assert.Equal("Service", saved.DefaultServiceName);
            Assert.Equal("Service", saved.Services.Cast<ServiceProviderData>().Single().Name);
        }

        [Fact]
        public void AnAtomWithoutCachingSettingsSavesNoCaching()
        {
            var console = Console.Open(NewWebConfig(Full));
            AtomNode top = console.Find<AtomNode>("Top");

            // A caching node left with no values on Top must save as empty caching data. Daily's
            // own caching must keep its expiration of 60.
            top.AddNode(new AtomCachingNode());
            console.Save();

            var atoms = ReadSection(console.Root.ConfigurationFile).Services.Get("Shop").Atoms.Cast<AtomData>().ToList();
            Assert.True(atoms.Single(a => a.Name == "Top").CachingData.IsEmpty());
            Assert.Equal(60, atoms.Single(a => a.Name == "Daily").CachingData.Expiration);
        }

        [Fact]
        public void RemovingTheSettingsRemovesTheSection()
        {
            var console = Console.Open(NewWebConfig(Full));

            // Removing the settings node drops the whole BriteZaConfiguration section, so
            // ReadSection gives null. The connectionStrings entry named Orders stays in the file.
            console.Settings.Remove();
            console.Save();

            Assert.Null(ReadSection(console.Root.ConfigurationFile));
            Assert.Contains("Orders", File.ReadAllText(console.Root.ConfigurationFile));
        }

        static string[] HandlerPaths(string file)
        {
            // Lists each httpHandlers entry as "path type" in document order; a file with no
            // system.web section gives an empty list.
            var doc = new XmlDocument();
            doc.Load(file);
            return doc.SelectNodes("configuration/system.web/httpHandlers/add").Cast<XmlElement>()
                .Select(e => e.GetAttribute("path") + " " + e.GetAttribute("type")).ToArray();
        }

        [Fact]
        public void SavingAWebConfigAddsEachMissingHandlerOnce()
        {
            // The file starts with a *.json handler of another type. After two saves that handler
            // stays as it was and is not added again, because its path already exists. The seven
            // other paths are added once each, so the second save adds nothing.
            string file = NewWebConfig(Full.Replace("</configuration>",
                "<system.web><httpHandlers><add verb='GET' path='*.json' type='Other, Other' /></httpHandlers></system.web></configuration>"));
            var console = Console.Open(file);

            console.Save();
            console.Save();

            // Replace strips the added handlers' common type, so only their paths remain to
            // compare, in the order they were added.
            Assert.Equal(new[] { "*.json Other, Other", "*.rest", "*.rss", "*.txt", "*.ws", "*.xls", "*.xmlrpc", "*.dl" },
                HandlerPaths(file).Select(p => p.Replace(" MS.Services.HttpHandler, MS.Services", "")));
        }

        [Fact]
        public void SavingAWebConfigWithoutSystemWebCreatesIt()
        {
            string file = NewWebConfig(Full);
            Console.Open(file).Save();

            // Eight entries: the seven from the previous test plus *.json, which is added when no
            // handler for it exists.
            Assert.Equal(8, HandlerPaths(file).Length);
            Assert.NotNull(ReadSection(file));
        }

        [Fact]
        public void OtherConfigurationFilesGetNoHandlers()
        {
            // NewWebConfig is called only to get a folder that Dispose will delete. The file
            // itself is named app.config and holds the same content.
            string file = Path.Combine(Path.GetDirectoryName(NewWebConfig("")), "app.config");
            File.WriteAllText(file, Full);

            Console.Open(file).Save();

            // The file is saved, but no httpHandlers element is written to it.
            Assert.Empty(HandlerPaths(file));
        }
    }
}
