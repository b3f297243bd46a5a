/*
 * Tests the XSLT manager plug-in's design-time part in a configuration console. Each test writes a
 * temporary config file through NewFile, builds a Console on it and drives it with named commands
 * ("XSLT Manager Settings", "XSLT Manager", "Remove", "Validate"). It then reads or sets node
 * properties by name through the inherited Get and Set. The later tests save through the design
 * manager and read the file back with System.Configuration. The last test also runs the saved file
 * in a separate application from XSLTManagerTests. Dispose deletes every file the test created.
 */
using System;
using System.IO;
using System.Linq;
using CYVALIX.EnterpriseLibrary.XSLTManager.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// xunit creates a new instance for each test, so files holds only that test's temporary files.
    /// </summary>
    public class XSLTDesignTests : IDisposable
    {
        readonly System.Collections.Generic.List<string> files = new System.Collections.Generic.List<string>();

        public void Dispose()
        {
            files.ForEach(File.Delete);
        }

        // The console with the plug-in's design manager, found by the assembly attribute.
        class Console : DesignConsole
        {
            public Console(string file) : base(file, typeof(XSLTConfigurationDesignManager))
            {
            }

            public ConfigurationDesignManager Manager
            {
                // Single throws unless exactly one design manager is registered with the console.
                get { return Managers.Single(); }
            }

            public void Run(ConfigurationNode node, string text)
            {
                // Finds the command labelled text for node and executes it on that same node.
                Command(node, text).Execute(node);
            }

            public ConfigurationNode Settings
            {
                // Single: Root is expected to have exactly one child, the settings node, once the
                // settings command has run.
                get { return Root.Nodes.Single(); }
            }
        }

        string NewFile(string content)
        {
            // A GUID in "N" form (32 hex digits) keeps names distinct across tests and runs.
            string file = Path.Combine(Path.GetTempPath(), "xslt-design-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(file, content);
            files.Add(file);
            return file;
        }

        [Fact]
        public void AddingTheSettingsAddsADefaultProfileOnce()
        {
            var console = new Console(NewFile("<configuration/>"));
            Assert.Equal(CommandState.Enabled, console.Command(console.Root, "XSLT Manager Settings").GetCommandState(console.Root));

            console.Run(console.Root, "XSLT Manager Settings");

            // Adding the settings creates exactly one profile child right away.
            ConfigurationNode profile = console.Settings.Nodes.Single();
            Assert.Equal("XSLT Manager Settings", console.Settings.Name);
            Assert.Equal("XSLT Manager", profile.Name);
            // Assert.Same: the DefaultXSLTManager property holds the profile node itself, not its
            // name.
            Assert.Same(profile, Console.Get(console.Settings, "DefaultXSLTManager"));
            Assert.Equal(CommandState.Disabled, console.Command(console.Root, "XSLT Manager Settings").GetCommandState(console.Root));
        }

        [Fact]
        public void AddingAProfileKeepsTheDefault()
        {
            var console = new Console(NewFile("<configuration/>"));
            console.Run(console.Root, "XSLT Manager Settings");

            console.Run(console.Settings, "XSLT Manager");

            // The second profile gets the suffix " 1", and the default stays on the first.
            Assert.Equal(new[] { "XSLT Manager", "XSLT Manager 1" }, console.Settings.Nodes.Select(n => n.Name));
            Assert.Same(console.Settings.Nodes[0], Console.Get(console.Settings, "DefaultXSLTManager"));
        }

        [Fact]
        public void RemovingTheDefaultProfileClearsTheDefault()
        {
            var console = new Console(NewFile("<configuration/>"));
            console.Run(console.Root, "XSLT Manager Settings");
            console.Run(console.Settings, "XSLT Manager");

            // Removes Nodes[0], which is the default profile.
            console.Run(console.Settings.Nodes[0], "Remove");

            Assert.Equal("XSLT Manager 1", console.Settings.Nodes.Single().Name);
            // The default becomes null instead of moving to the remaining profile.
            Assert.Null(Console.Get(console.Settings, "DefaultXSLTManager"));
        }

        [Fact]
        public void ValidationReportsTheEmptyRequiredProperties()
        {
            var console = new Console(NewFile("<configuration/>"));
            console.Run(console.Root, "XSLT Manager Settings");
            ConfigurationNode profile = console.Settings.Nodes.Single();

            console.Run(console.Settings, "Validate");
            // Errors are formatted as item.property and sorted, so their order does not matter.
            // Only Url and MimeType are required.
            Assert.Equal(new[] { "XSLT Manager.MimeType", "XSLT Manager.Url" },
                console.Errors.ValidationErrors.Select(e => e.InvalidItem + "." + e.PropertyName).OrderBy(s => s));

            Console.Set(profile, "Url", "xslt/text.xslt");
            Console.Set(profile, "MimeType", "text/plain");
            console.Run(console.Settings, "Validate");
            Assert.Empty(console.Errors.ValidationErrors);
        }

        [Fact]
        public void EditedProfilesAreSavedForTheRuntime()
        {
            string file = NewFile("<configuration/>");
            var console = new Console(file);
            console.Run(console.Root, "XSLT Manager Settings");
            console.Run(console.Settings, "XSLT Manager");
            // Nodes[1] is the profile added by the second command, renamed Count.
            ConfigurationNode count = console.Settings.Nodes[1];
            count.Name = "Count";
            Console.Set(count, "Url", "xslt/count.xslt");
            Console.Set(count, "MimeType", "text/plain");
            Console.Set(count, "Debug", true);
            Console.Set(count, "EnableScript", true);
            Console.Set(count, "EnableDocumentFunction", true);
            Console.Set(console.Settings, "DefaultXSLTManager", count);

            console.Manager.Save(console);

            Assert.Empty(console.Errors.ValidationErrors);
            var map = new System.Configuration.ExeConfigurationFileMap { ExeConfigFilename = file };
            // Reads the just-saved file as an exe configuration, with no console involved.
            var settings = (CYVALIX.EnterpriseLibrary.XSLTManager.XSLTManagerSettings)System.Configuration.ConfigurationManager
                .OpenMappedExeConfiguration(map, System.Configuration.ConfigurationUserLevel.None).GetSection("XSLTManagerConfiguration");
            Assert.Equal("Count", settings.DefaultXSLTManager);
            var data = settings.XSLTManagers.Get("Count");
            Assert.Equal(new object[] { "xslt/count.xslt", "text/plain", true, true, true },
                new object[] { data.Url, data.MimeType, data.Debug, data.EnableScript, data.EnableDocumentFunction });
            // The untouched first profile is saved too.
            Assert.NotNull(settings.XSLTManagers.Get("XSLT Manager"));
        }

        [Fact]
        public void TheSectionOfAWebConfigIsOpenedAndSavedBack()
        {
            string file = NewFile(@"<configuration>
  <configSections>
    <section name=""XSLTManagerConfiguration"" type=""CYVALIX.EnterpriseLibrary.XSLTManager.XSLTManagerSettings, CYVALIX.EnterpriseLibrary.XSLTManager"" />
  </configSections>
  <appSettings><add key=""kept"" value=""yes"" /></appSettings>
  <XSLTManagerConfiguration defaultXSLTManager=""Text"">
    <xsltManagers>
      <add name=""Count"" url=""xslt/count.xslt"" mimeType=""text/plain"" />
      <add name=""Text"" url=""xslt/old.xslt"" mimeType=""text/plain"" />
    </xsltManagers>
  </XSLTManagerConfiguration>
  <system.web><httpHandlers><add verb=""GET"" path=""*.dl"" type=""MS.Services.HttpHandler, MS.Services"" /></httpHandlers></system.web>
</configuration>");
            var console = new Console(file);

            // Open loads the existing section into nodes, with the default resolved to the Text
            // node.
            console.Manager.Open(console);

            Assert.Empty(console.Errors.ValidationErrors);
            ConfigurationNode text = console.Settings.Nodes.Single(n => n.Name == "Text");
            Assert.Same(text, Console.Get(console.Settings, "DefaultXSLTManager"));
            Assert.Equal("xslt/old.xslt", Console.Get(text, "Url"));
            Console.Set(text, "Url", "xslt/text.xslt");

            console.Manager.Save(console);

            string saved = File.ReadAllText(file);
            // Sections the plug-in does not own must survive the save.
            Assert.Contains("key=\"kept\"", saved);
            Assert.Contains("path=\"*.dl\"", saved);
            string folder = Path.Combine(Path.GetTempPath(), "xslt-" + Guid.NewGuid().ToString("N"));
            // Runs the saved file with the test style sheets. A null name now reaches Text, whose
            // url points at text.xslt and writes [c], and Count counts the one element.
            AppDomain domain = XSLTManagerTests.NewApplication(folder, saved);
            try
            {
                var application = XSLTManagerTests.Start(domain);
                Assert.Equal("[c]", application.Transform(null, "<a b='c'/>"));
                Assert.Equal("1", application.Transform("Count", "<a/>"));
            }
            finally
            {
                // In finally, so the domain is unloaded and the folder deleted even when an
                // assertion fails.
                AppDomain.Unload(domain);
                Directory.Delete(folder, true);
            }
        }
    }
}
