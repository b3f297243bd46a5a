/*
 * Drives the configuration console's design-time plug-in without a user. Each test writes the Shop
 * configuration to a temporary file, opens it in Console, runs menu commands on nodes, answers
 * modal dialogs through When and drop-down editors through Grid, then saves and reads the section
 * back with ConfigurationManager to check what was written. Console.Run asserts that a command is
 * enabled, executes it and returns the nodes it added; Add chains Run calls. When hooks
 * Application.Idle and must be called before the command that shows the dialog. The SqlServer
 * fixture runs SqlServer.exe on a free port that Open writes into the connection string.
 * SecurityPagesTests reuses Open and these helpers against the site's security pages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IWindowsFormsEditorService = System.Windows.Forms.Design.IWindowsFormsEditorService;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration;
using MS.Services.Configuration.Design;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The 001 plug-in's menu commands, dialogs and property editors as the console runs them:
    /// commands executed on nodes with the console's services, modal dialogs filled in and closed
    /// when they open, drop-down editors answered through the editor service. Windows Forms needs
    /// an X display (Xvfb; .ci/run starts one).
    /// </summary>
    public class DesignCommandTests : IClassFixture<DesignCommandTests.SqlServer>, IDisposable
    {
        /// <summary>
        /// Every file a test writes (configurations and compiled libraries) is listed here and
        /// deleted in Dispose; xUnit creates a new instance for each test, so the list is per test.
        /// </summary>
        readonly List<string> files = new List<string>();
        /// <summary>
        /// Null when SecurityPagesTests creates this class; Open then writes port 1 into the
        /// connection string.
        /// </summary>
        readonly SqlServer sqlServer;

        public DesignCommandTests(SqlServer sqlServer)
        {
            this.sqlServer = sqlServer;
        }

        /// <summary>
        /// The SQL Server stand-in (stubs/SqlServer, built with the tests) on a free port, over the sample
        /// database on the MariaDB server that 002_MSServices/db/setup.sh starts.
        /// </summary>
        public class SqlServer : IDisposable
        {
            /// <summary>
            /// The port is chosen before the process starts and reaches it through MSS_SQL_PORT.
            /// </summary>
            public readonly int Port = SiteFixture.FreePort();
            readonly Process process;

            public SqlServer()
            {
                // The executable's directory is found by replacing the tests' output segment of
                // the base directory with the stubs/SqlServer one; if the segment is absent,
                // Replace changes nothing and the file is looked for beside the tests.
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory.Replace("/tests/BackEnd.Tests/", "/stubs/SqlServer/"), "SqlServer.exe");
                // The path is quoted so mono receives it as one argument even with spaces.
                // Standard output is redirected so the first line can be read below.
                var start = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
                start.EnvironmentVariables["MSS_SQL_PORT"] = Port.ToString();
                process = Process.Start(start);
                // ReadLine blocks until the process writes its first line, so no test connects
                // before it is listening; any other first line fails the fixture.
                Assert.StartsWith("SQL Server stand-in listening", process.StandardOutput.ReadLine());
            }

            public void Dispose()
            {
                process.Kill();
                process.Dispose();
            }
        }

        public void Dispose()
        {
            // File.Delete does not throw for a path that does not exist.
            files.ForEach(File.Delete);
        }

        // A service with one atom, a SQL Server connection string (the SQL Server stand-in over the
        // sample database) and the site's security pages' address.
        const string Shop = @"<?xml version='1.0' encoding='utf-8'?>
<configuration>
  <configSections>
    <section name='BriteZaConfiguration' type='MS.Services.Configuration.BriteZaSettings, MS.Services' />
  </configSections>
  <connectionStrings>
    <add name='Orders' connectionString='Server=127.0.0.1,SQLPORT;Database=msservices;User ID=msservices;Password=msservices' providerName='System.Data.SqlClient' />
  </connectionStrings>
  <BriteZaConfiguration name='BriteZa' defaultServiceName='Shop' securityURL='SECURITY'>
    <serviceProviders>
      <add name='Shop' computer='www' port='80' path='/' domain='shop.com' targetNamespace='http://www.shop.com/Shop' protocol='http'
           userAuthenticationProviderName='SampleMembership' userRolesProviderName='SampleRoles'>
        <atoms>
          <add name='Top' executorName='Null'>
            <executors><add name='Null' type='MS.Services.Executors.NullExecutor, MS.Services' /></executors>
          </add>
        </atoms>
      </add>
    </serviceProviders>
  </BriteZaConfiguration>
</configuration>";

        [Fact]
        public void AddingAServiceAsksItsAddressAndGivesItTheUserAndExceptionAtomsAndDefinitions()
        {
            var console = Open();
            // The answer is registered before Run, because Run blocks inside the modal dialog
            // until it closes.
            When<ServiceDefaultsDialog>(d => { d.ServiceName = "Store"; d.Protocol = "https"; d.Computer = "api"; d.Domain = "store.com"; d.Port = 8443; d.Path = "/svc"; });
            console.Run(console.Root.Hierarchy.FindNodeByType(typeof(BriteZaSettingsNode)), "Service");

            ServiceProviderNode store = console.Service("Store");
            // The namespace is assembled from the dialog's values: https + api.store.com + :8443 +
            // /svc + /Store.
            Assert.Equal("https://api.store.com:8443/svc/Store", store.TargetNamespace);
            Assert.Equal(new[] { "Exception", "User" }, Names(store.Nodes.OfType<AtomNode>()));
            // The User atom comes with the parameters Name, Password and Ticket.
            Assert.Equal(new[] { "Name", "Password", "Ticket" }, Names(console.Find(console.Find(store, "AtomNode", "User"), "ParameterCollectionNode").Nodes));
            ServiceProviderData saved = Saved(console).Services.Get("Store");
            Assert.Equal(MS.Services.ProtocolType.https, saved.Protocol);
            Assert.Equal(8443, saved.Port);
            // The new service is saved with four definition generators.
            Assert.Equal(4, saved.DefinitionGenerators.Count);
            // Each atom the command adds is saved with the Null executor.
            Assert.All(saved.Atoms.Cast<AtomData>(), a => Assert.Equal("Null", a.ExecutorData.Name));
        }

        [Fact]
        public void EachExecutorCommandGivesAnAtomItsExecutor()
        {
            var console = Open();
            ServiceProviderNode shop = console.Service("Shop");
            // Each name becomes a menu entry "<name> Executor"; ".NET Script" also becomes the
            // atom name DotNetScript, so the expected data type name is DotNetScriptExecutorData.
            string[] executors = { "Database", "SQL", "MSMQ", "Assembly", "IronPython", ".NET Script", "File", "XML" };
            foreach (string executor in executors)
            {
                ConfigurationNode atom = console.Add(shop, "Atom");
                atom.Name = executor.Replace(".NET Script", "DotNetScript");
                console.Run(atom, executor + " Executor");
                // Once an atom has an executor, the File Executor entry is disabled, so an atom
                // takes one executor.
                Assert.Equal(CommandState.Disabled, console.Command(atom, "File Executor").GetCommandState(atom));
            }

            var atoms = Saved(console).Services.Get("Shop").Atoms.Cast<AtomData>();
            Assert.All(atoms.Where(a => a.Name != "Top"), a => Assert.Equal(a.Name + "ExecutorData", a.ExecutorData.GetType().Name));
            // The eight new atoms plus Top give 9.
            Assert.Equal(9, atoms.Count());
        }

        [Fact]
        public void GeneratorsAndRssFieldMappingsAreAddedAndSaved()
        {
            var console = Open();
            // Shop has exactly one atom, Top, so Nodes.Single() is that atom.
            ConfigurationNode generators = console.Add(console.Service("Shop").Nodes.Single(), "Generators");
            foreach (string generator in new[] { "Web Service", "REST", "XMLRPC", "Excel", "RSS", "Text", "JSON" })
                console.Run(generators, generator + " Generator");
            // The RSS generator's node is found by its type name under the generators node.
            ConfigurationNode rss = console.Find(generators, "RSSGeneratorNode");
            foreach (string field in new[] { "Title", "Description", "Category", "Author", "Link", "Guid", "Date" })
                console.Run(rss, field);
            // Title is disabled after it has been added once, so each field is mapped at most
            // once.
            Assert.Equal(CommandState.Disabled, console.Command(rss, "Title").GetCommandState(rss));

            AtomData top = Saved(console).Services.Get("Shop").Atoms.Get("Top");
            Assert.Equal(7, top.Generators.Count);
            var mappings = ((RSSGeneratorData)top.Generators.Get("RSS (.rss)")).FieldMappings.Cast<NameValueData>();
            // Saved mapping names are lower case; they are sorted because the test does not depend
            // on their order.
            Assert.Equal(new[] { "author", "category", "date", "description", "guid", "link", "title" }, mappings.Select(m => m.Name).OrderBy(n => n));
        }

        [Fact]
        public void ParametersValidatorsAndCachingAreAddedAndSaved()
        {
            var console = Open();
            ConfigurationNode top = console.Service("Shop").Nodes.Single();
            ConfigurationNode parameter = console.Add(top, "Parameters", "Parameter");
            string[] validators = { "Min Max", "Database", "SQL", "XML", ".NET Script", "List", "RegExp" };
            foreach (string validator in validators)
                console.Run(parameter, validator + " Validator");
            // The List validator is disabled once the parameter has one.
            Assert.Equal(CommandState.Disabled, console.Command(parameter, "List Validator").GetCommandState(parameter));
            ((AtomCachingNode)console.Add(top, "Caching")).AbsoluteExpiration = 5;

            AtomData saved = Saved(console).Services.Get("Shop").Atoms.Get("Top");
            // One saved validator for each command run, seven in all.
            Assert.Equal(validators.Length, saved.Parameters.Get("Parameter").Validators.Count);
            // AbsoluteExpiration set on the node is saved as Expiration on the atom's caching
            // data.
            Assert.Equal(5, saved.CachingData.Expiration);
        }

        [Fact]
        public void MoveUpAndDownReorderParametersAsSaved()
        {
            var console = Open();
            ConfigurationNode parameters = console.Add(console.Service("Shop").Nodes.Single(), "Parameters");
            foreach (string name in new[] { "A", "B", "C" })
                console.Add(parameters, "Parameter").Name = name;

            // Trace: A,B,C with Move Up on C gives A,C,B.
            console.Run(parameters.Nodes[2], "Move Up");
            // Move Down on A, now first, gives C,A,B.
            console.Run(parameters.Nodes[0], "Move Down");
            // B is now last: Run still finds Move Down enabled, and the order stays C,A,B.
            console.Run(parameters.Nodes[2], "Move Down");

            Assert.Equal(new[] { "C", "A", "B" }, Names(parameters.Nodes));
            // The saved parameters keep the tree's order.
            Assert.Equal(new[] { "C", "A", "B" }, Saved(console).Services.Get("Shop").Atoms.Get("Top").Parameters.Cast<ParameterData>().Select(p => p.Name));
        }

        [Fact]
        public void ShieldsWithParametersAndLinksWithParametersAreAddedAndSaved()
        {
            var console = Open();
            // Shields live under the settings root, not under a service.
            ConfigurationNode shields = console.Add(console.Root.Hierarchy.FindNodeByType(typeof(BriteZaSettingsNode)), "Shields");
            foreach (string shield in new[] { "Database", "SQL", ".NET Script" })
                console.Add(shields, shield + " Shield", "Parameters", "Parameter").Name = "Key";
            ConfigurationNode link = console.Add(console.Service("Shop").Nodes.Single(), "Shield Links", "Shield Link");
            ConfigurationNode sql = console.Find(shields, "SQLShieldNode");

            // The link's shield is picked through the property's drop-down editor, which selects
            // the SQL shield's name.
            Grid.Edit(link, "ShieldName", sql.Name);
            // The link parameter matches the shield's only parameter, Key, so Validate below adds
            // no error.
            console.Add(link, "Shield Link Parameter").Name = "Key";
            var errors = new List<Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.ValidationError>();
            link.Validate(errors);

            Assert.Empty(errors);
            BriteZaSettings saved = Saved(console);
            Assert.Equal(3, saved.Shields.Count);
            Assert.All(saved.Shields.Cast<MS.Services.Configuration.Shields.ShieldData>(), s => Assert.Equal("Key", s.Parameters.Cast<ShieldParameterData>().Single().Name));
            // The link is saved under its node name on the Top atom, pointing to the shield by
            // name.
            var linkData = saved.Services.Get("Shop").Atoms.Get("Top").Shields.Get(link.Name);
            Assert.Equal(sql.Name, linkData.Shield);
            Assert.NotNull(linkData.Parameters.Get("Key"));
        }

        [Fact]
        public void AShieldLinkNeedsAParameterForEachShieldParameter()
        {
            var console = Open();
            ConfigurationNode shields = console.Add(console.Root.Hierarchy.FindNodeByType(typeof(BriteZaSettingsNode)), "Shields");
            ConfigurationNode shield = console.Add(shields, "SQL Shield");
            console.Add(shield, "Parameters", "Parameter").Name = "Key";
            ConfigurationNode link = console.Add(console.Service("Shop").Nodes.Single(), "Shield Links", "Shield Link");
            Grid.Edit(link, "ShieldName", shield.Name);
            // The link's parameter is named Other while the shield has Key, so the one parameter
            // the shield needs is missing.
            console.Add(link, "Shield Link Parameter").Name = "Other";
            var errors = new List<Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.ValidationError>();

            link.Validate(errors);

            // Exactly one error: one shield parameter with no matching link parameter.
            Assert.Single(errors);
        }

        [Fact]
        public void CategoriesAtomsAndDefinitionGeneratorsAreAddedAndSaved()
        {
            var console = Open();
            ServiceProviderNode shop = console.Service("Shop");
            // A category inside a category, then an atom, so the saved path is
            // "/Category/Category".
            console.Add(shop, "Category", "Category", "Atom").Name = "Deep";
            ConfigurationNode definitions = console.Add(shop, "Definition Generators");
            foreach (string generator in new[] { "ASDL", "JSDL", "HELP", "WSDL", "XSLT" })
                console.Run(definitions, generator);

            ServiceProviderData saved = Saved(console).Services.Get("Shop");
            Assert.Equal("/Category/Category", saved.Atoms.Get("Deep").Category);
            // The new atom is saved with six generators.
            Assert.Equal(6, saved.Atoms.Get("Deep").Generators.Count);
            Assert.Equal(5, saved.DefinitionGenerators.Count);
        }

        [Fact]
        public void MovingTheOnlyAtomIntoACategoryKeepsTheService()
        {
            var console = Open();
            ServiceProviderNode shop = console.Service("Shop");
            console.Add(shop, "Category").Name = "Orders";
            When<CategoryNodeSelectDialog>(d =>
            {
                TreeView tree = d.Controls.OfType<TreeView>().Single();
                // The category appears among the children of the dialog tree's first root node,
                // under the name given above.
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Orders");
            });
            console.Run(console.Find(shop, "AtomNode", "Top"), "Move to Category");

            // Assert.Same shows the service node is the same object after its only atom moved.
            Assert.Same(shop, console.Service("Shop"));
            // In the tree, the atom now sits under the Orders category node.
            Assert.Equal("Orders", console.Find(shop, "AtomNode", "Top").Parent.Name);
            Assert.Equal("/Orders", Saved(console).Services.Get("Shop").Atoms.Get("Top").Category);
        }

        [Fact]
        public void CollapseActivatesEachChild()
        {
            var console = Open();
            ServiceProviderNode shop = console.Service("Shop");
            console.Add(shop, "Category");
            // Activations from the setup are cleared, so only those caused by Collapse are
            // compared.
            console.Activated.Clear();

            console.Run(shop, "Collapse");

            // Collapse activates each child of the service, in the order of its nodes.
            Assert.Equal(shop.Nodes, console.Activated);
        }

        [Fact]
        public void RefreshParametersRenewsTheParametersFromTheProcedureOfADatabaseExecutorOrShield()
        {
            var console = Open();
            ConfigurationNode top = console.Service("Shop").Nodes.Single();
            console.Add(top, "Parameters", "Parameter");
            // Top has the Null executor and no procedure; Refresh Parameters leaves its parameter
            // collection empty and its generators in place.
            console.Run(top, "Refresh Parameters");
            Assert.Empty(console.Find(top, "ParameterCollectionNode").Nodes);
            Assert.NotNull(console.Find(top, "GeneratorCollectionNode"));

            ConfigurationNode atom = console.Add(console.Service("Shop"), "Atom");
            ConfigurationNode executor = console.Add(atom, "Database Executor");
            // The connection is picked through the drop-down editor; the stored procedure name is
            // then set directly through its property descriptor.
            Grid.Edit(executor, "ConnectionStringSettings", "Orders");
            TypeDescriptor.GetProperties(executor)["StoredProcedureName"].SetValue(executor, "dbo.ValidateCategory");
            console.Run(atom, "Refresh Parameters");
            ConfigurationNode shield = console.Add(console.Root.Hierarchy.FindNodeByType(typeof(BriteZaSettingsNode)), "Shields", "Database Shield");
            Grid.Edit(shield, "ConnectionStringSettings", "Orders");
            TypeDescriptor.GetProperties(shield)["StoredProcedureName"].SetValue(shield, "GetProducts");
            console.Run(shield, "Refresh Parameters");

            BriteZaSettings saved = Saved(console);
            var parameters = saved.Services.Get("Shop").Atoms.Get(atom.Name).Parameters.Cast<ParameterData>();
            // From dbo.ValidateCategory the atom gets Parameter1 as input and the return value.
            Assert.Equal(new[] { "Parameter1 Input", "RETURN_VALUE Return" }, parameters.Select(p => p.Name + " " + p.Direction));
            // From GetProducts the shield gets only categoryName, while the atom wizard below gets
            // all three parameters of the same procedure.
            Assert.Equal(new[] { "categoryName" }, ((MS.Services.Configuration.Shields.ShieldData)saved.Shields.Get(shield.Name)).Parameters.Cast<ShieldParameterData>().Select(p => p.Name));
        }

        [Fact]
        public void StoredProcedureEditorListsTheProceduresOfTheConnection()
        {
            var console = Open();
            ConfigurationNode executor = console.Add(console.Service("Shop"), "Atom", "Database Executor");
            Grid.Edit(executor, "ConnectionStringSettings", "Orders");

            // Listed holds what the editor's drop-down showed for the chosen connection;
            // GetProducts is then picked from it.
            Assert.Equal(Procedures, Grid.Edit(executor, "StoredProcedureName", "GetProducts").Listed);
            Assert.Equal("GetProducts", TypeDescriptor.GetProperties(executor)["StoredProcedureName"].GetValue(executor));
        }

        /// <summary>
        /// The procedures of the sample database, in the order the dialog and editor list them.
        /// </summary>
        static readonly string[] Procedures = { "CheckClient", "GetProducts", "ValidateCategory" };

        // Checks the named procedure in the wizard's dialog once it shows, and keeps what the dialog listed.
        static List<string> Choose(string procedure)
        {
            // The list is empty when Choose returns; it is filled only when the dialog shows
            // during the later Run.
            var listed = new List<string>();
            When<StoredProcedureSelectDialog>(d =>
            {
                CheckedListBox procedures = d.Controls.OfType<CheckedListBox>().Single();
                listed.AddRange(procedures.Items.Cast<string>());
                // If the procedure is not listed, IndexOf gives -1 and SetItemChecked throws.
                procedures.SetItemChecked(listed.IndexOf(procedure), true);
            });
            return listed;
        }

        [Fact]
        public void DatabaseWizardForAtomsMakesAnAtomPerChosenProcedureWithItsParameters()
        {
            var console = Open();
            List<string> listed = Choose("GetProducts");
            // The wizard opens the selection dialog that Choose has already answered.
            console.Run(console.Service("Shop"), "Database Executor Wizard for Atoms");

            Assert.Equal(Procedures, listed);
            AtomData atom = Saved(console).Services.Get("Shop").Atoms.Get("GetProducts");
            var executor = (MS.Services.Configuration.Executors.DatabaseExecutorData)atom.ExecutorData;
            Assert.Equal("Orders GetProducts", executor.ConnectionStringName + " " + executor.StoredProcedureName);
            // Parameter names are saved without the @ prefix, each with its direction.
            Assert.Equal(new[] { "categoryName Input", "productCount Output", "RETURN_VALUE Return" }, atom.Parameters.Cast<ParameterData>().Select(p => p.Name + " " + p.Direction));
        }

        [Fact]
        public void DatabaseWizardForShieldsMakesAShieldPerChosenProcedureWithItsParameters()
        {
            var console = Open();
            ConfigurationNode shields = console.Add(console.Root.Hierarchy.FindNodeByType(typeof(BriteZaSettingsNode)), "Shields");
            Choose("CheckClient");
            console.Run(shields, "Database Executor Wizard for Shields");

            // The wizard names each shield "Shield: " followed by the procedure name.
            var shield = (MS.Services.Configuration.Shields.DatabaseShieldData)Saved(console).Shields.Get("Shield: CheckClient");
            Assert.Equal("CheckClient", shield.StoredProcedureName);
            Assert.Equal(new[] { "clientKey" }, shield.Parameters.Cast<ShieldParameterData>().Select(p => p.Name));
        }

        [Fact]
        public void AWrongPasswordStopsTheWizardWithTheServersLoginError()
        {
            // Only the password in the connection string differs, so the server refuses the login.
            var console = Open(Shop.Replace("Password=msservices", "Password=wrong"));

            // The server's SqlException reaches the test unchanged.
            var e = Assert.Throws<SqlException>(() => console.Run(console.Service("Shop"), "Database Executor Wizard for Atoms"));
            Assert.StartsWith("Login failed for user 'msservices'.", e.Message);
        }

        [Fact]
        public void DatabaseWizardNeedsASqlServerConnection()
        {
            // With the MySqlConnector provider, the wizard refuses before connecting, with a
            // message naming SQL Server.
            var console = Open(Shop.Replace("System.Data.SqlClient", "MySqlConnector"));

            var e = Assert.Throws<ApplicationException>(() => console.Run(console.Service("Shop"), "Database Executor Wizard for Atoms"));
            Assert.Contains("SQL Server", e.Message);
        }

        [Fact]
        public void AssemblyWizardMakesAnAtomPerCheckedCommandClass()
        {
            var console = Open();
            // The assembly that holds Sample.TotalCommand is offered to the wizard by its file
            // path.
            string assembly = typeof(Sample.TotalCommand).Assembly.Location;
            When<AssemblySelectDialog>(d =>
            {
                d.LoadAssembly(assembly);
                CheckedListBox classes = d.Controls.OfType<CheckedListBox>().Single();
                // The class list holds AsmClass items; the one wrapping TotalCommand is found and
                // checked.
                classes.SetItemChecked(classes.Items.IndexOf(classes.Items.Cast<AsmClass>().Single(c => c.Type == typeof(Sample.TotalCommand))), true);
            });
            console.Run(console.Service("Shop"), "Assembly Executor Wizard");

            // The atom is named after the class, and its executor keeps the assembly path and full
            // class name.
            var executor = (MS.Services.Configuration.Executors.AssemblyExecutorData)Saved(console).Services.Get("Shop").Atoms.Get("TotalCommand").ExecutorData;
            Assert.Equal(assembly, executor.AssemblyName);
            Assert.Equal("Sample.TotalCommand", executor.ClassName);
        }

        [Fact]
        public void PublishWritesTheSettingsIntoAnotherConfigurationFile()
        {
            var console = Open();
            console.Add(console.Service("Shop"), "Atom").Name = "Fresh";
            // A second configuration, identical except that its atom is named Old, is written only
            // for its file path; its console is not used.
            string target = Open(Shop.Replace("'Top'", "'Old'")).Root.ConfigurationFile;
            List<MSCompareItem> differences = null;
            When<PublishServiceDialog>(d =>
            {
                d.TargetFile = target;
                // Compare runs before Publish, so the differences are those between the two files
                // before anything is written.
                differences = d.Compare();
                d.Publish();
            });
            console.Run(console.Service("Shop"), "Publish Service");

            // The atom added here is reported as New.
            Assert.Contains(differences, i => i.NodeNames.Contains("Fresh") && i.Action == MS.Services.CompareAction.New);
            // After publishing, the target holds Fresh and Top, and Old is gone.
            Assert.Equal(new[] { "Fresh", "Top" }, Read(target).Services.Get("Shop").Atoms.Cast<AtomData>().Select(a => a.Name).OrderBy(n => n));
        }

        [Fact]
        public void PublishIsRefusedWhenItWouldRemoveAService()
        {
            var console = Open();
            // The target has an extra service Other that the source lacks.
            string target = Open(Shop.Replace("</serviceProviders>", "<add name='Other' /></serviceProviders>")).Root.ConfigurationFile;
            // The dialog is built directly and never shown; TargetFile is enough for Compare.
            var dialog = new PublishServiceDialog(console.Service("Shop"), console, null, Guid.Empty) { TargetFile = target };

            // Dropping Other from the target is reported as Blocking.
            Assert.Contains(dialog.Compare(), i => i.Priority == MS.Services.ComparePriority.Blocking);
            // With a blocking difference the Publish button is disabled.
            Assert.False(dialog.Controls.OfType<Button>().Single(b => b.Text == "Publish").Enabled);
        }

        [Fact]
        public void DotNetScriptEditorChecksTheSyntax()
        {
            var console = Open();
            ConfigurationNode executor = console.Add(console.Service("Shop"), "Atom", ".NET Script Executor");
            string[] output = null;
            When<CodeEditorUI>(d =>
            {
                // An unclosed brace makes the code fail to compile when the Run button is clicked.
                Control<ICSharpCode.TextEditor.TextEditorControl>(d, "txtCode").Text = "public class Broken {";
                Control<Button>(d, "btnRun").PerformClick();
                output = Control<ListBox>(d, "lstOutput").Items.Cast<string>().ToArray();
            });
            // Editing Code with no picks opens the code editor dialog, which the When above fills
            // in and closes.
            Grid.Edit(executor, "Code");

            Assert.Contains(output, line => line.StartsWith("At (1,") && line.Contains("ERROR"));
            // The text is saved to CodeValue even though it did not compile.
            Assert.Equal("public class Broken {", TypeDescriptor.GetProperties(executor)["CodeValue"].GetValue(executor));
        }

        [Fact]
        public void IronPythonEditorRunsTheScriptWithTheAtomAndAGenerator()
        {
            var console = Open();
            ConfigurationNode executor = console.Add(console.Service("Shop"), "Atom", "IronPython Executor");
            executor.Name = "Script";
            string[] output = null;
            When<CodeEditorUI>(d =>
            {
                Control<ICSharpCode.TextEditor.TextEditorControl>(d, "txtCode").Text = "print('atom ' + atom.Name + ' ' + atom.ExecutorName)\nprint(generator is None)";
                // With generator index 1 a generator is passed to the script, so "generator is
                // None" prints False.
                Control<ComboBox>(d, "cmbGenerator").SelectedIndex = 1;
                Control<Button>(d, "btnRun").PerformClick();
                output = Control<ListBox>(d, "lstOutput").Items.Cast<string>().ToArray();
            });
            Grid.Edit(executor, "Code");

            // Both prints arrive in the first output item, joined by a newline.
            Assert.Equal("atom Atom Script\nFalse", output[0]);
        }

        [Fact]
        public void MultipleSelectEditorOffersEnumNamesParametersAndGenerators()
        {
            var console = Open();
            ConfigurationNode top = console.Service("Shop").Nodes.Single();
            ConfigurationNode parameters = console.Add(top, "Parameters");
            console.Add(top, "Generators", "JSON Generator");
            ConfigurationNode caching = console.Add(top, "Caching");
            ConfigurationNode msmq = console.Add(console.Service("Shop"), "Atom", "MSMQ Executor");
            // Nothing to offer, or Cancel pressed: the value stays.
            ((AtomCachingNode)caching).VaryByParameters = "Old";
            // No parameters exist yet, so the editor has nothing to offer and the old value stays.
            Grid.Edit(caching, "VaryByParameters");
            Assert.Equal("Old", ((AtomCachingNode)caching).VaryByParameters);
            console.Add(parameters, "Parameter").Name = "Day";
            // Cancel makes the Grid press the drop-down's Cancel button instead of clicking the
            // list.
            var cancelled = new Grid(caching, "VaryByParameters", new[] { "Day" }) { Cancel = true };
            // After Cancel the editor returns the value it was given.
            Assert.Equal("Old", new MultipleSelectEditor().EditValue(cancelled, cancelled, "Old"));

            // Day is now the only parameter and is offered and picked.
            Assert.Equal(new[] { "Day" }, Grid.Edit(caching, "VaryByParameters", "Day").Listed);
            Assert.Contains("JSON", Grid.Edit(caching, "Generators", "JSON").Listed);
            // Two enum names are picked and saved as one combined flags value.
            Grid.Edit(msmq, "AcknowledgeTypes", "PositiveArrival", "PositiveReceive");

            Assert.Equal("Day", ((AtomCachingNode)caching).VaryByParameters);
            Assert.Equal("JSON", ((AtomCachingNode)caching).Generators);
            Assert.Equal(System.Messaging.AcknowledgeTypes.PositiveArrival | System.Messaging.AcknowledgeTypes.PositiveReceive, TypeDescriptor.GetProperties(msmq)["AcknowledgeTypes"].GetValue(msmq));
        }

        [Fact]
        public void ShieldLinkParameterSelectorOffersTheAtomsInputParameters()
        {
            var console = Open();
            ConfigurationNode top = console.Service("Shop").Nodes.Single();
            ConfigurationNode parameters = console.Add(top, "Parameters");
            console.Add(parameters, "Parameter").Name = "Day";
            // The second parameter is made an output parameter, so it is not offered below.
            TypeDescriptor.GetProperties(console.Add(parameters, "Parameter"))["Direction"].SetValue(parameters.Nodes[1], MS.Services.ParameterDirection.Output);
            ConfigurationNode linkParameter = console.Add(top, "Shield Links", "Shield Link", "Shield Link Parameter");

            // Only input parameters are offered, after "(none)".
            Assert.Equal(new[] { "(none)", "Day" }, Grid.Edit(linkParameter, "ParameterName", "Day").Listed);
            Assert.Equal("Day", TypeDescriptor.GetProperties(linkParameter)["ParameterName"].GetValue(linkParameter));
        }

        [Fact]
        public void CredentialInfoSelectorListsTheAssembliesWithACredentialProvider()
        {
            var console = Open();
            string runtime = typeof(MS.Services.MSCredentialInfoProvider).Assembly.FullName;
            var grid = new Grid(console.Service("Shop"), "CredentialInfoProvider", new[] { runtime });
            // A library beside them whose base class can't be loaded is passed over.
            string missing = Path.Combine(Path.GetTempPath(), "missing-" + Guid.NewGuid().ToString("N") + ".dll");
            // broken.dll is written beside the tests, but its base class lives in missing.dll,
            // which is not there, so that base class cannot be loaded.
            string broken = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "broken-" + Guid.NewGuid().ToString("N") + ".dll");
            files.AddRange(new[] { missing, broken });
            var compiler = new Microsoft.CSharp.CSharpCodeProvider();
            Assert.False(compiler.CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters { OutputAssembly = missing }, "public class Missing {}").Errors.HasErrors);
            // Broken is compiled with a reference to missing.dll.
            Assert.False(compiler.CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters(new[] { missing }, broken), "public class Broken : Missing {}").Errors.HasErrors);

            // The editor skips broken.dll and returns the runtime assembly that was picked.
            Assert.Equal(runtime, new CredentialInfoSelectEditor().EditValue(grid, grid, ""));
            // The list also offers "(none)".
            Assert.Contains("(none)", grid.Listed);
        }

        internal class Console : DesignConsole
        {
            public Console(string file)
                : base(file, typeof(Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design.ConnectionStringSettingsNode), typeof(AtomNode))
            {
                // The configuration file is loaded as soon as the console is built.
                Open();
            }

            /// <summary>Runs the menu entry and gives the nodes it added under the node.</summary>
            public ConfigurationNode[] Run(ConfigurationNode node, string text)
            {
                // All nodes are recorded first, so those present afterwards but not before count
                // as added.
                var before = Root.Hierarchy.FindNodesByType(typeof(ConfigurationNode)).ToList();
                // Run fails if the command is not enabled on the node.
                Assert.Equal(CommandState.Enabled, Command(node, text).GetCommandState(node));
                Command(node, text).Execute(node);
                // Only descendants of the node are returned; nodes the command adds elsewhere are
                // not.
                return Root.Hierarchy.FindNodesByType(node, typeof(ConfigurationNode)).Except(before).ToArray();
            }

            /// <summary>Runs a chain of entries, each on the node the one before added.</summary>
            public ConfigurationNode Add(ConfigurationNode node, params string[] texts)
            {
                foreach (string text in texts)
                    node = Run(node, text).First(n => n.Parent == node);
                return node;
            }

            public ServiceProviderNode Service(string name)
            {
                // Single throws if no service or more than one has the name.
                return Root.Hierarchy.FindNodesByType(typeof(ServiceProviderNode)).Cast<ServiceProviderNode>().Single(n => n.Name == name);
            }

            public ConfigurationNode Find(ConfigurationNode parent, string type, string name = null)
            {
                // Searches the parent's descendants by type name and, when given, by name; Single
                // requires exactly one match.
                return Root.Hierarchy.FindNodesByType(parent, typeof(ConfigurationNode)).Single(n => Is(n, type) && (name == null || n.Name == name));
            }
        }

        /// <summary>The property grid's side of a drop-down editor: it picks the items named.</summary>
        internal class Grid : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            /// <summary>
            /// The item texts to pick; both the checked list and the single-selection list match
            /// them against Listed.
            /// </summary>
            readonly string[] pick;
            public string[] Listed;
            public bool Cancel;

            /// <summary>
            /// The property is looked up by name on the instance's TypeDescriptor properties.
            /// </summary>
            public Grid(object instance, string property, string[] pick)
            {
                Instance = instance;
                PropertyDescriptor = TypeDescriptor.GetProperties(instance)[property];
                this.pick = pick;
            }

            /// <summary>Edits the property as the grid does and sets the value the editor gives.</summary>
            public static Grid Edit(object instance, string property, params string[] pick)
            {
                var grid = new Grid(instance, property, pick);
                // The editor comes from the property's Editor attribute; the grid is passed as
                // both the context and the service provider.
                var editor = (System.Drawing.Design.UITypeEditor)grid.PropertyDescriptor.GetEditor(typeof(System.Drawing.Design.UITypeEditor));
                // The property is set to whatever the editor returns, even when that is the old
                // value.
                grid.PropertyDescriptor.SetValue(instance, editor.EditValue(grid, grid, grid.PropertyDescriptor.GetValue(instance)));
                return grid;
            }

            public void DropDownControl(Control control)
            {
                // The editor may drop down a ListBox itself or a panel that contains exactly one.
                var list = control as ListBox ?? control.Controls.OfType<ListBox>().Single();
                // Listed records every item's text, before any picking.
                Listed = list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                var checkedList = list as CheckedListBox;
                // A CheckedListBox has exactly the picked items checked; a plain ListBox selects
                // the last matching item.
                for (int i = 0; i < list.Items.Count; i++)
                    if (checkedList != null) checkedList.SetItemChecked(i, pick.Contains(Listed[i]));
                    else if (pick.Contains(Listed[i])) list.SelectedIndex = i;
                // The click on the Cancel button or the list is sent through the protected OnClick
                // by reflection, so the editor reacts as to a user click.
                Control clicked = Cancel ? control.Controls.OfType<Button>().Single(b => b.Text == "Cancel") : (Control)list;
                typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(clicked, new object[] { EventArgs.Empty });
            }

            public object Instance { get; private set; }
            public PropertyDescriptor PropertyDescriptor { get; private set; }
            public IContainer Container { get { return null; } }
            /// <summary>
            /// The grid offers itself as the editor service and no other service.
            /// </summary>
            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            public void CloseDropDown() { }
            /// <summary>
            /// Dialogs are shown modally, so their answers must already be registered through When.
            /// </summary>
            public DialogResult ShowDialog(Form dialog) { return dialog.ShowDialog(); }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
        }

        /// <summary>Fills in the next dialog of that type once it shows, and closes it.</summary>
        internal static void When<T>(Action<T> answer) where T : Form
        {
            // Declared before it is assigned so the handler can remove itself.
            EventHandler idle = null;
            idle = delegate
            {
                // Idle fires while the modal dialog's message loop waits; the first visible form
                // of the type is taken.
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                // The handler is removed before answering, so it handles one dialog only.
                Application.Idle -= idle;
                answer(dialog);
                // If the answer did not set a result, OK is set, which closes the modal dialog and
                // lets Run continue.
                if (dialog.DialogResult == DialogResult.None) dialog.DialogResult = DialogResult.OK;
            };
            Application.Idle += idle;
        }

        internal static T Control<T>(Form form, string name) where T : Control
        {
            // Searches all nested controls; the name must match exactly one.
            return (T)form.Controls.Find(name, true).Single();
        }

        internal Console Open(string content = Shop, string securityUrl = "http://127.0.0.1:1/")
        {
            string file = Path.Combine(Path.GetTempPath(), "design-commands-" + Guid.NewGuid().ToString("N") + ".config");
            // SECURITY becomes the security pages' address and SQLPORT the fixture's port, or 1
            // when there is no fixture.
            File.WriteAllText(file, content.Replace("SECURITY", securityUrl).Replace("SQLPORT", (sqlServer?.Port ?? 1).ToString()));
            files.Add(file);
            return new Console(file);
        }

        static BriteZaSettings Read(string file)
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = file };
            // The file is read as a mapped configuration, separate from the running application's
            // own configuration.
            return (BriteZaSettings)ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("BriteZaConfiguration");
        }

        static BriteZaSettings Saved(Console console)
        {
            // The console writes its tree to its file first, so Read sees the current state.
            console.Save();
            return Read(console.Root.ConfigurationFile);
        }

        static string[] Names(IEnumerable<ConfigurationNode> nodes)
        {
            return nodes.Select(n => n.Name).ToArray();
        }
    }

    /// <summary>
    /// The site's security pages (Security/*.aspx under fastcgi-mono-server4) as the console's
    /// Manage users, Manage roles and provider and role pickers read them.
    /// </summary>
    [Collection("Site")]
    public class SecurityPagesTests : IDisposable
    {
        /// <summary>
        /// Built with no SQL Server fixture only for Open and its temporary file cleanup.
        /// </summary>
        readonly DesignCommandTests design = new DesignCommandTests(null);
        readonly DesignCommandTests.Console console;

        public SecurityPagesTests(SiteFixture site)
        {
            // The security pages' address is the running site's URL.
            console = design.Open(securityUrl: site.Url);
        }

        public void Dispose()
        {
            // Deletes the configuration file that Open wrote.
            design.Dispose();
        }

        [Fact]
        public void ManageUsersAndRolesShowTheProvidersMembersAndRoles()
        {
            string members = null, roles = null;
            // Each answer is registered just before its own command, because each keeps only the
            // next WebDialog.
            DesignCommandTests.When<WebDialog>(d => members = d.PageText);
            console.Run(console.Service("Shop"), "Manage Users");
            DesignCommandTests.When<WebDialog>(d => roles = d.PageText);
            console.Run(console.Service("Shop"), "Manage Roles");

            // Each member line is the user name, a tab and the user's roles.
            Assert.Contains("alice\tStaff, Customer", members);
            Assert.Contains("bob\tCustomer", members);
            Assert.Contains("Customer\talice, bob", roles);
        }

        [Fact]
        public void ProviderAndAllowedRolesPickersListWhatTheSiteHolds()
        {
            ServiceProviderNode shop = console.Service("Shop");
            ConfigurationNode top = console.Add(shop, "Category", "Atom");

            Assert.Contains("SampleMembership", DesignCommandTests.Grid.Edit(shop, "UserAuthenticationProvider", "SampleMembership").Listed);
            Assert.Contains("SampleRoles", DesignCommandTests.Grid.Edit(shop, "UserRolesProvider", "SampleRoles").Listed);
            // The allowed-roles editor lists the site's roles, and picking Staff is saved on the
            // atom.
            Assert.Equal(new[] { "Customer", "Staff" }, DesignCommandTests.Grid.Edit(top, "AllowedRolesForUsers", "Staff").Listed);
            Assert.Equal("Staff", ((AtomNode)top).AllowedRolesForUsers);
        }
    }
}
