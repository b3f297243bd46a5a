/*
 * Exercises the project's configuration classes and runtime against Enterprise Library
 * configuration. Each test instance creates a temporary folder holding a products file and an
 * app.config made from Config, with FOLDER replaced by that folder's path. It then loads
 * Application into a separate AppDomain configured by that file, and Dispose unloads the domain
 * before deleting the folder. One test saves and reloads settings in the test's own domain. The
 * others call Application across the domain boundary, which is why it derives from
 * MarshalByRefObject and returns only strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using MS.Services;
using MS.Services.Configuration;
using MS.Services.Configuration.Executors;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The project's classes over the Enterprise Library runtime stand-ins (stubs/): configuration
    /// elements in .config files, the cryptography, caching and logging of the application's
    /// configuration.
    /// </summary>
    public class EnterpriseLibraryRuntimeTests : IDisposable
    {
        // Runs inside an application whose .config file is written by the test.
        public class Application : MarshalByRefObject
        {
            /// <summary>
            /// Builds a request for the Shop service and the given atom with TXT output; every
            /// collection is set, so the context gets empty lists rather than nulls.
            /// </summary>
            static ExecutionState Request(string atom)
            {
                return new ExecutionState
                {
                    Service = "Shop", Atom = atom, Extension = ExtensionType.TXT,
                    // A parameter given without a value.
                    ParameterCollection = new List<NameValueType> { new NameValueType { Name = "Note" } },
                    EnvironmentCollection = new List<NameValueType>(),
                    PersistentCollection = new List<NameValueType>()
                };
            }

            public string Run(string atom)
            {
                var context = new ExecutionContext(Request(atom), null);
                context.Process();
                // Drops any leading byte-order marks, so callers' Contains checks see plain text.
                return context.Output.TrimStart('\uFEFF');
            }

            // Writes a ticket for the user, then reads it back as a later request does; gives the
            // name of the exception when the ticket is refused.
            public string[] TicketReadBack(string user, string password, string[] roles, string ticketFromElsewhere)
            {
                var context = new ExecutionContext(Request("Product"), null);
                // The writer and the reader below share this one context.
                context.ServiceProvider.Service = "Shop";
                var writer = new MSAuthorizationInfo();
                writer.Init(new Hashtable { { "MSCONTEXT", context }, { "NAME", user }, { "PASSWORD", password } });
                writer.Roles = roles;
                // When ticketFromElsewhere is given, the writer's ticket is ignored and that text
                // is read instead, which lets a test feed foreign or malformed tickets to the
                // reader.
                string ticket = ticketFromElsewhere ?? writer.GetTicket();
                var reader = new MSAuthorizationInfo();
                try
                {
                    // The reader gets only the context and the ticket, so the user name, password,
                    // roles and time it reports must come from the ticket itself.
                    reader.Init(new Hashtable { { "MSCONTEXT", context }, { "TICKET", ticket } });
                }
                catch (Exception e)
                {
                    // A refusal returns a one-element array holding only the exception's type
                    // name, so callers tell it from success by its length.
                    return new[] { e.GetType().Name };
                }
                // Result order: ticket, user name, password, roles joined with commas, Authorized
                // as "True" or "False", and LastAccessed in ticks; roles Admin and Sales give
                // "Admin,Sales".
                return new[] { ticket, reader.UserName, reader.Password, string.Join(",", reader.Roles), reader.Authorized.ToString(), reader.LastAccessed.Ticks.ToString() };
            }
        }

        /// <summary>
        /// Template for the test's app.config, with FOLDER replaced by the temp folder so the log
        /// file and products.xml resolve there. The Product atom of the Shop service reads
        /// products.xml through the XML executor and writes text through the text generator. Its
        /// runs are logged in the Services category to services.log through the MS Formatter. The
        /// Ticket symmetric provider is the one named by encryptionName, and Cache is the cache
        /// manager named by cacheName.
        /// </summary>
        const string Config = @"<configuration>
  <configSections>
    <section name=""BriteZaConfiguration"" type=""MS.Services.Configuration.BriteZaSettings, MS.Services"" />
    <section name=""cachingConfiguration"" type=""Microsoft.Practices.EnterpriseLibrary.Caching.Configuration.CacheManagerSettings, Microsoft.Practices.EnterpriseLibrary.Caching"" />
    <section name=""securityCryptographyConfiguration"" type=""Microsoft.Practices.EnterpriseLibrary.Security.Cryptography.Configuration.CryptographySettings, Microsoft.Practices.EnterpriseLibrary.Security.Cryptography"" />
    <section name=""loggingConfiguration"" type=""Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.LoggingSettings, Microsoft.Practices.EnterpriseLibrary.Logging"" />
  </configSections>
  <cachingConfiguration>
    <cacheManagers><add name=""Cache"" /></cacheManagers>
  </cachingConfiguration>
  <securityCryptographyConfiguration>
    <symmetricCryptoProviders>
      <add name=""Ticket"" algorithmType=""System.Security.Cryptography.RijndaelManaged"" key=""EapAYxilX9G2+IwSQnepojpuxCwKb+knUW5RQ/jlHXE="" />
    </symmetricCryptoProviders>
  </securityCryptographyConfiguration>
  <loggingConfiguration>
    <formatters>
      <add name=""MS Formatter"" type=""MS.Services.MSExceptionLogFormatter, MS.Services"" />
    </formatters>
    <listeners>
      <add name=""Log File"" fileName=""FOLDER/services.log"" formatter=""MS Formatter"" />
    </listeners>
    <categorySources>
      <add name=""Services""><listeners><add name=""Log File"" /></listeners></add>
    </categorySources>
  </loggingConfiguration>
  <BriteZaConfiguration name=""Services"" defaultServiceName=""Shop"" enableCompression=""false"" cacheName=""Cache"" encryptionName=""Ticket"">
    <serviceProviders>
      <add name=""Shop"" computer=""localhost"" port=""80"" description=""Shop"" domain=""localhost"" targetNamespace=""urn:shop"" protocol=""http""
           userAuthenticationProviderName="""" userRolesProviderName="""" basicAuth=""false"">
        <atoms>
          <add name=""Product"" executorName=""Products"" loggingCategoryName=""Services"">
            <executors>
              <add name=""Products"" type=""MS.Services.Executors.XMLExecutor, MS.Services"" XMLName=""FOLDER/products.xml"" xPath=""/Products/Product"" writeRaw=""true"" />
            </executors>
            <generators>
              <add name=""Text (.txt)"" type=""MS.Services.Generators.TextGenerator, MS.Services"" fieldSeperator="";"" recordSeperator=""|"" tableSeperator=""#"" resultSeperator=""$"" />
            </generators>
          </add>
        </atoms>
      </add>
    </serviceProviders>
  </BriteZaConfiguration>
</configuration>";

        /// <summary>
        /// A GUID in N format, 32 hex digits with no dashes, gives each test instance its own
        /// folder, so tests never share files.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "entlib-" + Guid.NewGuid().ToString("N"));
        readonly AppDomain domain;
        readonly Application application;

        public EnterpriseLibraryRuntimeTests()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "products.xml"), "<Products><Product Name=\"Tea\" /></Products>");
            // Written before the domain is created, since the domain takes its configuration from
            // this file.
            File.WriteAllText(Path.Combine(folder, "app.config"), Config.Replace("FOLDER", folder));
            application = ConfiguredDomain.Create<Application>(Path.Combine(folder, "app.config"), out domain);
        }

        public void Dispose()
        {
            // Unloaded first, so nothing running in that domain is still using files in the folder
            // when it is deleted.
            AppDomain.Unload(domain);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SettingsBuiltAsTheConsoleDoesAreSavedToAConfigFileAndLoadedBack()
        {
            // Built in code, saved through System.Configuration into a fresh file and then read
            // back from disk, so the assertions see what was serialized.
            var settings = new BriteZaSettings { DefaultServiceName = "Shop", CacheName = "Cache", EnableCompression = true };
            var service = new ServiceProviderData("Shop") { Computer = "localhost" };
            var atom = new AtomData("Product") { ExecutorName = "Products" };
            atom.Executors.Add(new XMLExecutorData("Products") { XMLName = "products.xml", XPath = "/Products", WriteRaw = true });
            atom.Parameters.Add(new ParameterData("Id") { Size = 4 });
            atom.Parameters.Add(new ParameterData("Name"));
            atom.Generators.Add(new JSONGeneratorData("JSON (.json)"));
            var csv = new CustomGeneratorData("CSV (.csv)", "Sample.CsvGenerator, Sample") { Extension = "CSV", MimeType = "text/csv" };
            csv.SetAttributeValue("separator", ";");
            atom.Generators.Add(csv);
            service.Atoms.Add(atom);
            settings.Services.Add(service);

            string path = Path.Combine(folder, "saved.config");
            // Starts from an empty configuration root, so the saved file holds only the section
            // added below.
            File.WriteAllText(path, "<configuration />");
            var configuration = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = path }, ConfigurationUserLevel.None);
            configuration.Sections.Add(BriteZaSettings.SectionName, settings);
            configuration.Save();

            // Opens the file a second time, so the section comes from the saved XML and not from
            // the settings object added above.
            var loaded = (BriteZaSettings)ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = path }, ConfigurationUserLevel.None).GetSection(BriteZaSettings.SectionName);
            Assert.Equal("Cache", loaded.CacheName);
            AtomData product = loaded.Services.Get("Shop").Atoms.Get("Product");
            // Reading by index checks that the parameters keep the order they were added in, Id at
            // 0 and Name at 1.
            Assert.Equal(new[] { "Id", "Name" }, new[] { product.Parameters.Get(0).Name, product.Parameters.Get(1).Name });
            Assert.Equal(4, product.Parameters.Get("Id").Size);
            // Each element comes back as the class its type asks for, with that class's attributes.
            Assert.True(product.ExecutorData is XMLExecutorData executor && executor.XMLName == "products.xml" && executor.WriteRaw);
            // Assembling with null for every other argument shows that the loaded data alone is
            // enough to make an XMLExecutor.
            Assert.IsType<MS.Services.Executors.XMLExecutor>(new XMLExecutorAssembler().Assemble(null, product.ExecutorData, null, null));
            Assert.IsType<JSONGeneratorData>(product.Generators.Get("JSON (.json)"));
            // The custom separator attribute comes back alongside Extension and MimeType.
            var custom = Assert.IsType<CustomGeneratorData>(product.Generators.Get("CSV (.csv)"));
            Assert.Equal(new[] { "CSV", "text/csv", ";" }, new[] { custom.Extension, custom.MimeType, custom.Attributes["separator"] });
            // Get gives null for a name that is not present.
            Assert.Null(loaded.Services.Get("Other"));
        }

        [Fact]
        public void ATicketIsEncryptedAndReadBackByMSAuthorizationInfo()
        {
            // Null as the last argument makes the reader read the ticket the writer just made.
            string[] read = application.TicketReadBack("ana", "secret", new[] { "Admin", "Sales" }, null);
            // The password must not appear as plain text in the ticket.
            Assert.DoesNotContain("secret", read[0]);
            Assert.Equal(new[] { "ana", "secret", "Admin,Sales", "True" }, new[] { read[1], read[2], read[3], read[4] });
            // The ticket carries the time it was written.
            Assert.InRange(new DateTime(long.Parse(read[5])), DateTime.Now.AddMinutes(-10), DateTime.Now);

            // Cipher text that the configured key did not make, or no cipher text at all, is refused.
            string foreign = Convert.ToBase64String(new byte[] { 7, 1, 9, 4, 2, 8, 3, 6, 5, 0, 7, 1, 9, 4, 2, 8, 3, 6, 5, 0, 7, 1, 9, 4, 2, 8, 3, 6, 5, 0, 7, 1 });
            // Well-formed base64 that the configured key did not produce must be refused with
            // InvalidTicketException.
            Assert.Equal(new[] { "InvalidTicketException" }, application.TicketReadBack("ana", "secret", new string[0], foreign));
            // Text that is not base64 at all must be refused with the same exception.
            Assert.Equal(new[] { "InvalidTicketException" }, application.TicketReadBack("ana", "secret", new string[0], "not a ticket"));
        }

        [Fact]
        public void AnXmlAtomReadsItsFileAgainOnceTheFileChanges()
        {
            // The first run reads products.xml from disk.
            Assert.Contains("Tea", application.Run("Product"));
            // Kept in the cache while the file stays as it was.
            Assert.Contains("Tea", application.Run("Product"));
            // The new content replaces Tea with Coffee.
            File.WriteAllText(Path.Combine(folder, "products.xml"), "<Products><Product Name=\"Coffee\" /></Products>");
            // The write time is set a minute ahead, so the change is seen even when the rewrite
            // falls within the timestamp resolution of the first write.
            File.SetLastWriteTimeUtc(Path.Combine(folder, "products.xml"), DateTime.UtcNow.AddMinutes(1));
            string output = application.Run("Product");
            Assert.Contains("Coffee", output);
            // Tea must be gone, so the cached result was replaced and not added to.
            Assert.DoesNotContain("Tea", output);
        }

        [Fact]
        public void AnAtomsRunIsLoggedInItsCategoryThroughTheConfiguredFormatterToTheFile()
        {
            // The run's log entry is written later on another thread, so the loop below polls for
            // it.
            application.Run("Product");
            string log = Path.Combine(folder, "services.log");
            // The runtime logs on a pool thread.
            for (int i = 0; i < 100 && !(File.Exists(log) && File.ReadAllText(log).Contains("</Request>")); i++)
                System.Threading.Thread.Sleep(100);
            // If polling gives up after 100 tries of 100 ms, about ten seconds, the checks below
            // fail on whatever text is there, or this read throws if the file never appeared.
            string text = File.ReadAllText(log);
            // The title joins atom, service and extension: Product.Shop.TXT.
            Assert.Contains("<Title>Product.Shop.TXT</Title>", text);
            Assert.Contains("<Executed>true</Executed>", text);
            Assert.Contains("<IsAuthenticated>False</IsAuthenticated>", text);
            // The Note parameter that Request sends without a value is logged with an empty Value.
            Assert.Contains("<Parameter Name=\"Note\" Value=\"\" />", text);
        }
    }
}
