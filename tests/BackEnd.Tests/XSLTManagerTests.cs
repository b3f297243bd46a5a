/*
 * Tests how XSLTFactory resolves named profiles at run time. NewApplication writes a temporary
 * folder with app.config, two style sheets and copies of the test and library assemblies, then
 * creates an AppDomain based there. Start creates an Application inside that domain, so calls
 * through its MarshalByRefObject proxy make the factory read that domain's configuration.
 * Transform returns the text output, or "error: " plus the message for configuration errors. The
 * test checks named, default and unknown lookups, then unloads the domain and deletes the folder.
 */
using System;
using System.Configuration;
using System.IO;
using System.Xml;
using CYVALIX.EnterpriseLibrary.XSLTManager;
using Xunit;

namespace BackEnd.Tests
{
    public class XSLTManagerTests
    {
        // Runs the factory inside an application whose base folder and .config file are a temporary folder.
        public class Application : MarshalByRefObject
        {
            /// <summary>
            /// Only ConfigurationErrorsException is turned into text; any other exception
            /// propagates to the caller.
            /// </summary>
            public string Transform(string name, string xml)
            {
                try
                {
                    var output = new StringWriter();
                    // As the runtime's callers do: into an XmlTextWriter.
                    using (var writer = new XmlTextWriter(output))
                        XSLTFactory.GetXSLTManager(name).Transform(XmlReader.Create(new StringReader(xml)), null, writer);
                    // The writer is disposed first, so all output is flushed before ToString.
                    return output.ToString();
                }
                catch (ConfigurationErrorsException e)
                {
                    return "error: " + e.Message;
                }
            }
        }

        /// <summary>
        /// Text is the default profile. Count sets no mimeType and turns debug on.
        /// </summary>
        const string Config = @"<configuration>
  <configSections>
    <section name=""XSLTManagerConfiguration"" type=""CYVALIX.EnterpriseLibrary.XSLTManager.XSLTManagerSettings, CYVALIX.EnterpriseLibrary.XSLTManager"" />
  </configSections>
  <XSLTManagerConfiguration defaultXSLTManager=""Text"">
    <xsltManagers>
      <add name=""Text"" url=""xslt/text.xslt"" mimeType=""text/plain"" />
      <add name=""Count"" url=""xslt/count.xslt"" debug=""true"" />
    </xsltManagers>
  </XSLTManagerConfiguration>
</configuration>";

        /// <summary>
        /// Shared opening with the text output method, so results carry no XML declaration. Each
        /// file appends its template and the closing tag.
        /// </summary>
        const string StyleSheets = "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:output method='text'/>";

        // An application whose base folder is folder and whose .config file holds config; it has the style sheets xslt/text.xslt
        // (writes <@b of the root>) and xslt/count.xslt (writes the number of elements).
        internal static AppDomain NewApplication(string folder, string config)
        {
            Directory.CreateDirectory(Path.Combine(folder, "xslt"));
            string file = Path.Combine(folder, "app.config");
            File.WriteAllText(file, config);
            File.WriteAllText(Path.Combine(folder, "xslt", "text.xslt"),
                StyleSheets + "<xsl:template match='/'>[<xsl:value-of select='/a/@b'/>]</xsl:template></xsl:stylesheet>");
            File.WriteAllText(Path.Combine(folder, "xslt", "count.xslt"),
                StyleSheets + "<xsl:template match='/'><xsl:value-of select='count(//*)'/></xsl:template></xsl:stylesheet>");
            // The new domain loads assemblies from its base folder, so both are copied there.
            foreach (Type type in new[] { typeof(Application), typeof(XSLTFactory) })
                File.Copy(type.Assembly.Location, Path.Combine(folder, Path.GetFileName(type.Assembly.Location)));

            // ConfigurationFile makes the written app.config that domain's configuration.
            var setup = new AppDomainSetup { ApplicationBase = folder, ConfigurationFile = file };
            return AppDomain.CreateDomain(folder, null, setup);
        }

        internal static Application Start(AppDomain domain)
        {
            // Returns a proxy; Transform then runs inside domain.
            return (Application)domain.CreateInstanceAndUnwrap(typeof(Application).Assembly.FullName, typeof(Application).FullName);
        }

        [Fact]
        public void ProfilesOfTheConfigFileTransformWithTheirStyleSheet()
        {
            string folder = Path.Combine(Path.GetTempPath(), "xslt-" + Guid.NewGuid().ToString("N"));
            AppDomain domain = NewApplication(folder, Config);
            try
            {
                var application = Start(domain);

                Assert.Equal("[c]", application.Transform("Text", "<a b='c'/>"));
                Assert.Equal("3", application.Transform("Count", "<a><b/><b/></a>"));
                // No name gives the default profile; an unknown name is a configuration error that names it.
                Assert.Equal("[c]", application.Transform(null, "<a b='c'/>"));
                // An empty name also gives the default profile.
                Assert.Equal("[c]", application.Transform("", "<a b='c'/>"));
                Assert.StartsWith("error: ", application.Transform("Missing", "<a/>"));
                Assert.Contains("Missing", application.Transform("Missing", "<a/>"));
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(folder, true);
            }
        }
    }
}
