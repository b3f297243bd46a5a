/*
 * Runs atoms of one configured sample service inside a second AppDomain and checks what they
 * write: text rows with output and return values, JSON and spreadsheet values under a
 * comma-decimal culture, and the messages of validators and a shield that reject a request. xUnit
 * builds one Service per test class; its constructor writes Config to a temporary .config file and
 * creates the domain through ConfiguredDomain.Create, so connection strings, provider factories
 * and the BriteZaConfiguration section are read from that file. Each test calls the remote
 * Application, whose Run builds an ExecutionState, processes it and returns the output text.
 * Dispose unloads the domain and then deletes the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using MS.Services;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The database executors, validators and shields of 002_MSServices run through ExecutionContext
    /// against the sample schema on the MariaDB server that 002_MSServices/db/setup.sh starts.
    /// </summary>
    public class DataAccessTests : IClassFixture<DataAccessTests.Service>
    {
        /// <summary>
        /// Deriving from MarshalByRefObject makes CreateInstanceAndUnwrap return a proxy, so each
        /// call runs inside the configured domain and reads its settings from the written file, not
        /// from the test runner's own configuration.
        /// </summary>
        public class Application : MarshalByRefObject
        {
            /// <summary>
            /// nameValues alternates names and values: ("category", "Books") becomes one parameter
            /// named category with value Books. Output is always in the text format.
            /// </summary>
            public string Run(string atom, string client, params string[] nameValues)
            {
                return Run(ExtensionType.TXT, atom, client, nameValues);
            }

            /// <summary>
            /// nameValues must have an even length; with an odd count the last name has no value
            /// and nameValues[i + 1] throws IndexOutOfRangeException.
            /// </summary>
            string Run(ExtensionType extension, string atom, string client, string[] nameValues)
            {
                var parameters = new List<NameValueType>();
                // i steps by two, so { "id", "2" } gives one pair at i = 0 and the loop ends at i
                // = 2.
                for (int i = 0; i < nameValues.Length; i += 2)
                    parameters.Add(new NameValueType { Name = nameValues[i], Value = nameValues[i + 1] });
                // Service "Sample" matches both defaultServiceName and the serviceProviders entry
                // in Config. The client goes into PersistentCollection because the Products atom's
                // shield link reads its client parameter with pType Cookie; the environment
                // collection is left empty.
                var state = new ExecutionState
                {
                    Service = "Sample", Atom = atom, Extension = extension,
                    ParameterCollection = parameters,
                    EnvironmentCollection = new List<NameValueType>(),
                    PersistentCollection = new List<NameValueType> { new NameValueType { Name = "client", Value = client } }
                };
                var context = new ExecutionContext(state, null);
                // Process runs the atom as Config describes it; rejections by a validator or
                // shield also end up in Output as text, which is what the rejection tests look
                // for.
                context.Process();
                // A leading U+FEFF byte order mark is stripped, so StartsWith("#|...") compares
                // from the first real character.
                return context.Output.TrimStart('\uFEFF');
            }

            // The atom Figures in the given format, on a thread whose culture writes 1,5 for 1.5.
            public string Figures(ExtensionType extension)
            {
                // The thread's culture is saved here and put back after the run, so later calls on
                // the same thread format numbers as before.
                CultureInfo culture = CultureInfo.CurrentCulture;
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                // Product 2 costs 12.50, so the quarter column is 12.50 / 4 = 3.125, which de-DE
                // formatting writes as 3,125.
                string output = Run(extension, "Figures", "sample-client", new[] { "id", "2" });
                CultureInfo.CurrentCulture = culture;
                return output;
            }
        }

        /// <summary>
        /// Three atoms of service Sample. Products calls the stored procedure GetProducts, checks
        /// category through ValidateCategory, reads back count and the return value, and is guarded
        /// by ClientShield fed from the client cookie. Product runs a SELECT whose SQLValidator
        /// answers NOT EXISTS, so it yields 1 for an unknown id. Figures divides price by 4E0 to
        /// get a floating value and uses NULLIF(id, id) to get a column that is always NULL. The
        /// text separators ; | # $ shape the expected strings below.
        /// </summary>
        const string Config = @"<configuration>
  <configSections>
    <section name=""BriteZaConfiguration"" type=""MS.Services.Configuration.BriteZaSettings, MS.Services"" />
  </configSections>
  <connectionStrings>
    <add name=""Sample"" connectionString=""Server=127.0.0.1;Port=3306;Database=msservices;User ID=msservices;Password=msservices"" providerName=""MySqlConnector"" />
  </connectionStrings>
  <system.data>
    <DbProviderFactories>
      <add name=""MySqlConnector"" invariant=""MySqlConnector"" description=""MariaDB"" type=""MySqlConnector.MySqlConnectorFactory, MySqlConnector"" />
    </DbProviderFactories>
  </system.data>
  <BriteZaConfiguration name=""Services"" defaultServiceName=""Sample"" enableCompression=""false"" cacheName="""">
    <serviceProviders>
      <add name=""Sample"" computer=""localhost"" port=""80"" description=""Sample"" domain=""localhost"" targetNamespace=""urn:sample"" protocol=""http""
           userAuthenticationProviderName="""" userRolesProviderName="""" basicAuth=""false"">
        <atoms>
          <add name=""Products"" returnDataSet=""true"" executorName=""Products"">
            <executors>
              <add name=""Products"" type=""MS.Services.Executors.DatabaseExecutor, MS.Services"" connectionStringName=""Sample"" storedProcedureName=""GetProducts"" />
            </executors>
            <generators>
              <add name=""Text (.txt)"" type=""MS.Services.Generators.TextGenerator, MS.Services"" fieldSeperator="";"" recordSeperator=""|"" tableSeperator=""#"" resultSeperator=""$"" />
            </generators>
            <parameters>
              <add name=""category"" parameterName=""@categoryName"" type=""String"" size=""50"" direction=""Input"">
                <validators>
                  <add name=""Category"" type=""MS.Services.Validators.DatabaseValidator, MS.Services"" connectionStringName=""Sample"" storedProcedureName=""ValidateCategory"" />
                </validators>
              </add>
              <add name=""count"" parameterName=""@productCount"" type=""Int32"" direction=""Output"" isNullable=""true"" />
              <add name=""RETURN_VALUE"" parameterName=""@RETURN_VALUE"" type=""Int32"" direction=""Return"" isNullable=""true"" />
            </parameters>
            <shields>
              <add name=""Client"" shield=""ClientShield"">
                <parameters><add name=""client"" pType=""Cookie"" value=""client"" /></parameters>
              </add>
            </shields>
          </add>
          <add name=""Product"" returnDataSet=""true"" executorName=""Product"">
            <executors>
              <add name=""Product"" type=""MS.Services.Executors.SQLExecutor, MS.Services"" connectionStringName=""Sample"" sql=""SELECT name, price FROM product WHERE id = @id"" />
            </executors>
            <generators>
              <add name=""Text (.txt)"" type=""MS.Services.Generators.TextGenerator, MS.Services"" fieldSeperator="";"" recordSeperator=""|"" tableSeperator=""#"" resultSeperator=""$"" />
            </generators>
            <parameters>
              <add name=""id"" parameterName=""@id"" type=""Int32"" direction=""Input"">
                <validators>
                  <add name=""Known"" type=""MS.Services.Validators.SQLValidator, MS.Services"" connectionStringName=""Sample"" sql=""SELECT NOT EXISTS (SELECT 1 FROM product WHERE id = @id)"" />
                </validators>
              </add>
            </parameters>
          </add>
          <add name=""Figures"" returnDataSet=""true"" executorName=""Figures"">
            <executors>
              <add name=""Figures"" type=""MS.Services.Executors.SQLExecutor, MS.Services"" connectionStringName=""Sample"" sql=""SELECT name, price / 4E0 AS quarter, NULLIF(id, id) AS none FROM product WHERE id = @id"" />
            </executors>
            <generators>
              <add name=""JSON (.json)"" type=""MS.Services.Generators.JSONGenerator, MS.Services"" indentation=""false"" />
              <add name=""Excel (.xls)"" type=""MS.Services.Generators.ExcelGenerator, MS.Services"" />
            </generators>
            <parameters>
              <add name=""id"" parameterName=""@id"" type=""Int32"" direction=""Input"" />
            </parameters>
          </add>
        </atoms>
      </add>
    </serviceProviders>
    <shields>
      <add name=""ClientShield"" type=""MS.Services.Shields.DatabaseShield, MS.Services"" connectionStringName=""Sample"" spName=""CheckClient"">
        <parameters>
          <add name=""client"" parameterName=""@clientKey"" default="""" type=""String"" size=""50"" precision=""0"" isNullable=""false"" />
        </parameters>
      </add>
    </shields>
  </BriteZaConfiguration>
</configuration>";

        /// <summary>
        /// Shared by every test of the class through IClassFixture, so all of them run in one
        /// AppDomain over one configuration file.
        /// </summary>
        public class Service : IDisposable
        {
            /// <summary>
            /// A GUID in the name keeps separate runs from writing to the same temporary file.
            /// </summary>
            readonly string file = Path.Combine(Path.GetTempPath(), "data-" + Guid.NewGuid().ToString("N") + ".config");
            readonly AppDomain domain;
            public readonly Application Application;

            public Service()
            {
                // The file must exist before the domain is created, because the domain is set up
                // with it as its configuration file.
                File.WriteAllText(file, Config);
                Application = ConfiguredDomain.Create<Application>(file, out domain);
            }

            public void Dispose()
            {
                // The domain is unloaded before its configuration file is deleted.
                AppDomain.Unload(domain);
                File.Delete(file);
            }
        }

        readonly Application application;

        public DataAccessTests(Service service)
        {
            // xUnit passes in the class fixture, so every test instance calls the same remote
            // Application.
            application = service.Application;
        }

        [Fact]
        public void AStoredProcedureAtomWritesItsRowsAndReadsBackItsOutputAndReturnValues()
        {
            string output = application.Run("Products", "sample-client", "category", "Books");

            // Trace of the text format: # opens the table, | opens each record and ; comes before
            // each field. This gives the header id;name;price, then the two Books rows Atlas 25.00
            // and Grammar 12.50. $ ends the result, and the parameters follow as |;name;value
            // records.
            Assert.StartsWith("#|;id;name;price|;1;Atlas;25.00|;2;Grammar;12.50$", output);
            // The output parameter count is 2, the number of Books rows above.
            Assert.Contains("|;count;2", output);
            Assert.Contains("|;RETURN_VALUE;0", output);
        }

        [Fact]
        public void ASQLStatementAtomWritesTheRowsOfItsParameter()
        {
            // One row for id 2; after $ the input parameter id comes back as its own |;id;2
            // record.
            Assert.Equal("#|;name;price|;Grammar;12.50$|;id;2", application.Run("Product", "sample-client", "id", "2"));
        }

        [Fact]
        public void ANullAndAFractionAreWrittenAsJsonAndSpreadsheetValues()
        {
            // The JSON array is name, quarter and none: the quarter 3.125 is written as the de-DE
            // string "3,125", and the NULLIF column as null.
            Assert.Contains("[\"Grammar\",\"3,125\",null]", application.Figures(ExtensionType.JSON));
            var workbook = new XmlDocument();
            // The XLS output is loaded as an XML document so its cells can be selected by type.
            workbook.LoadXml(application.Figures(ExtensionType.XLS));
            var names = new XmlNamespaceManager(workbook.NameTable);
            // The prefix ss is bound to the SpreadsheetML namespace so the XPath below can match
            // ss:Data and ss:Type.
            names.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");
            XmlNodeList numbers = workbook.SelectNodes("//ss:Data[@ss:Type='Number']", names);
            // Exactly one Number cell is expected, and it holds the invariant 3.125 rather than
            // the culture's 3,125; the name is a string cell and the NULL column has no Number
            // cell.
            Assert.Equal(new[] { "3.125" }, numbers.Cast<XmlNode>().Select(number => number.InnerText));
        }

        [Fact]
        public void TheDatabaseValidatorRejectsAValueItsProcedureReturnsNonZeroFor()
        {
            // Music passes ValidateCategory and returns its rows. Toys gets the validator's
            // message, and with no "#|" in the output no table was written.
            Assert.Contains(";Piano Sonatas;", application.Run("Products", "sample-client", "category", "Music"));
            string output = application.Run("Products", "sample-client", "category", "Toys");
            Assert.Contains("Parameter category: The value 'Toys' is not valid.", output);
            Assert.DoesNotContain("#|", output);
        }

        [Fact]
        public void TheSQLValidatorRejectsAValueItsStatementAnswersNonZeroFor()
        {
            // No product has id 9, so NOT EXISTS answers 1, and that non-zero answer rejects the
            // value.
            string output = application.Run("Product", "sample-client", "id", "9");
            Assert.Contains("Parameter id: The value '9' is not valid.", output);
            Assert.DoesNotContain("#|", output);
        }

        [Fact]
        public void TheDatabaseShieldStopsAClientItsProcedureAnswersZeroFor()
        {
            // Only the client key differs from the passing Books call; CheckClient answers zero
            // for it, so the shield message comes back instead of a table.
            string output = application.Run("Products", "blocked-client", "category", "Books");
            Assert.Contains("Client Shield returned FALSE!", output);
            Assert.DoesNotContain("#|", output);
        }
    }
}
