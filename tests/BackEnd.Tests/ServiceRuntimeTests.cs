/*
 * Runs the service runtime inside a separate application domain whose .config file the constructor
 * writes into a fresh temporary folder, with FOLDER replaced by that folder's path. Application is
 * created in that domain. It builds an ExecutionState whose only input is lang as a persistent
 * entry, processes it and returns the text output, or checks whether the named cache holds a key.
 * xUnit makes a new instance for each test, so each test gets its own folder, domain and cache,
 * and Dispose unloads and deletes them. The last four tests call caching data, validators and
 * writers directly in the test's own domain.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using MS.Services;
using MS.Services.Configuration;
using MS.Services.Generators.JSONClasses;
using MS.Services.Generators.XMLRPCClasses;
using MS.Services.Validators;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The runtime of 002_MSServices run as a program does it: ExecutionContext over the service
    /// configuration of the application's .config file.
    /// </summary>
    public class ServiceRuntimeTests : IDisposable
    {
        // Runs requests inside an application whose .config file is written by the test.
        public class Application : MarshalByRefObject
        {
            /// <summary>
            /// Always runs an atom of the service Shop with the TXT extension. lang is passed only
            /// in the persistent collection, which is where the atoms' mapTo="Cookie:lang"
            /// parameters find it, so no request parameter can override it.
            /// </summary>
            public string Run(string atom, string lang)
            {
                var state = new ExecutionState
                {
                    Service = "Shop", Atom = atom, Extension = ExtensionType.TXT,
                    ParameterCollection = new List<NameValueType>(),
                    EnvironmentCollection = new List<NameValueType>(),
                    PersistentCollection = new List<NameValueType> { new NameValueType { Name = "lang", Value = lang } }
                };
                var context = new ExecutionContext(state, null);
                // Output is read only after Process. Refused parameters and executor errors come
                // back as text in this output, not as exceptions, and the third test's assertions
                // rely on that.
                context.Process();
                // The text generator writes UTF-8 with a byte order mark.
                return context.Output.TrimStart('\uFEFF');
            }

            /// <summary>
            /// Reads the cache manager named "Cache", the name given in both cachingConfiguration
            /// and cacheName. Because this runs in the child domain, it sees the entries that Run
            /// stored there, not a cache of the test domain.
            /// </summary>
            public bool Cached(string key)
            {
                return CacheFactory.GetCacheManager("Cache").Contains(key);
            }
        }

        /// <summary>
        /// Both atoms read files through FileExecutor. Page builds FOLDER/{site}/{lang}.txt, with
        /// site fixed to "main" by StaticValue and lang limited to 2 characters and the list en,
        /// pt; it caches TXT answers for 5, varying by lang. Plain has size 10 and no validator, so
        /// "../x" reaches the executor as FOLDER/main/../x.txt, which is FOLDER/x.txt.
        /// </summary>
        const string Config = @"<configuration>
  <configSections>
    <section name=""BriteZaConfiguration"" type=""MS.Services.Configuration.BriteZaSettings, MS.Services"" />
    <section name=""cachingConfiguration"" type=""Microsoft.Practices.EnterpriseLibrary.Caching.Configuration.CacheManagerSettings, Microsoft.Practices.EnterpriseLibrary.Caching"" />
  </configSections>
  <cachingConfiguration>
    <cacheManagers><add name=""Cache"" /></cacheManagers>
  </cachingConfiguration>
  <BriteZaConfiguration name=""Services"" defaultServiceName=""Shop"" enableCompression=""false"" cacheName=""Cache"">
    <serviceProviders>
      <add name=""Shop"" computer=""localhost"" port=""80"" description=""Shop"" domain=""localhost"" targetNamespace=""urn:shop"" protocol=""http""
           userAuthenticationProviderName="""" userRolesProviderName="""" basicAuth=""false"">
        <atoms>
          <add name=""Page"" executorName=""Pages"">
            <executors>
              <add name=""Pages"" type=""MS.Services.Executors.FileExecutor, MS.Services"" fileName=""FOLDER/{site}/{lang}.txt"" writeRaw=""true"" cacheFile=""false"" />
            </executors>
            <generators>
              <add name=""Text (.txt)"" type=""MS.Services.Generators.TextGenerator, MS.Services"" fieldSeperator="";"" recordSeperator=""|"" tableSeperator=""#"" resultSeperator=""$"" />
            </generators>
            <parameters>
              <add name=""lang"" parameterName=""@lang"" type=""String"" size=""2"" direction=""Input"" mapTo=""Cookie:lang"">
                <validators>
                  <add name=""Languages"" type=""MS.Services.Validators.ListValidator, MS.Services"" list=""en, pt"" trimLeadingSpaces=""true"" />
                </validators>
              </add>
              <add name=""site"" parameterName=""@site"" type=""String"" size=""10"" direction=""Input"" mapTo=""StaticValue:main"" />
            </parameters>
            <caching name=""Caching"" expiration=""5"" generators=""TXT"" varyByParameters=""lang"" />
          </add>
          <add name=""Plain"" executorName=""Pages"">
            <executors>
              <add name=""Pages"" type=""MS.Services.Executors.FileExecutor, MS.Services"" fileName=""FOLDER/main/{lang}.txt"" writeRaw=""true"" cacheFile=""false"" />
            </executors>
            <generators>
              <add name=""Text (.txt)"" type=""MS.Services.Generators.TextGenerator, MS.Services"" fieldSeperator="";"" recordSeperator=""|"" tableSeperator=""#"" resultSeperator=""$"" />
            </generators>
            <parameters>
              <add name=""lang"" parameterName=""@lang"" type=""String"" size=""10"" direction=""Input"" mapTo=""Cookie:lang"" />
            </parameters>
          </add>
        </atoms>
      </add>
    </serviceProviders>
  </BriteZaConfiguration>
</configuration>";

        /// <summary>
        /// A new GUID per instance, so tests never share files or a configuration.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "runtime-" + Guid.NewGuid().ToString("N"));
        readonly AppDomain domain;
        readonly Application application;

        public ServiceRuntimeTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "main"));
            File.WriteAllText(Path.Combine(folder, "main", "en.txt"), "hello");
            File.WriteAllText(Path.Combine(folder, "main", "pt.txt"), "ola");
            // Sits one level above main, where Plain with lang "../x" points; its content must
            // never appear in an answer.
            File.WriteAllText(Path.Combine(folder, "x.txt"), "outside");
            // FOLDER becomes the absolute temporary path, so the executors' fileName attributes
            // point into this test's folder.
            File.WriteAllText(Path.Combine(folder, "app.config"), Config.Replace("FOLDER", folder));
            // The domain comes back through the out parameter only so that Dispose can unload it.
            application = ConfiguredDomain.Create<Application>(Path.Combine(folder, "app.config"), out domain);
        }

        public void Dispose()
        {
            // Unloads the domain first, which also drops the cache that lived in it, then deletes
            // the folder with everything the constructor wrote.
            AppDomain.Unload(domain);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AnAtomAnswersWithItsParametersReadFromCookieAndStaticValue()
        {
            // lang comes from the cookie, site from the static value "main": FOLDER/main/en.txt.
            Assert.Equal("hello", application.Run("Page", "en"));
            // Plain has no site parameter; its path is fixed to FOLDER/main/pt.txt, which holds
            // "ola".
            Assert.Equal("ola", application.Run("Plain", "pt"));
        }

        [Fact]
        public void AnswersOfACachedAtomAreKeptUnderServiceAtomExtensionAndVaryByValues()
        {
            application.Run("Page", "en");
            // Plain is run too, so that the last assertion shows an uncached atom leaves no entry
            // even after it has answered.
            application.Run("Plain", "en");
            // Key format worked through: "AC:" + service "Shop" + "." + atom "Page" + "." +
            // extension "TXT", then "&lang=en" for the single varyByParameters value. lang=pt was
            // never requested, so it has no entry.
            Assert.True(application.Cached("AC:Shop.Page.TXT&lang=en"));
            Assert.False(application.Cached("AC:Shop.Page.TXT&lang=pt"));
            // An atom without a caching element is not cached.
            Assert.False(application.Cached("AC:Shop.Plain.TXT&lang=en"));
        }

        [Fact]
        public void AValueOutsideTheValidatorsListIsRefusedWithAParameterError()
        {
            // "de" is 2 characters, so it passes the size check and is refused only by the
            // Languages list.
            string output = application.Run("Page", "de");
            Assert.Contains("Error Id: 01:00:19", output);
            Assert.Contains("The value 'de' is not in the list.", output);
            // Longer than the parameter's size: refused before any validator runs.
            Assert.Contains("longer than 2 characters", application.Run("Page", "eng"));
            // A file outside the configured folder is refused by the executor.
            Assert.Contains("outside the configured folder", application.Run("Plain", "../x"));
        }

        [Fact]
        public void CachingAppliesToTheListedGeneratorsAndNeedsAnExpiration()
        {
            // The list is matched without regard to case or the space after the comma: "XLS"
            // matches " xls", while "TXT" is not listed.
            var caching = new AtomCachingData("c") { GeneratorsList = "JSON, xls" };
            Assert.True(caching.CanCacheGenerator("XLS"));
            Assert.False(caching.CanCacheGenerator("TXT"));
            // With no generator list, every generator may be cached.
            Assert.True(new AtomCachingData("c").CanCacheGenerator("TXT"));
            // Having generators listed is not enough. With no expiration the data counts as empty;
            // setting SlidingExpiration to 1 makes it non-empty.
            Assert.True(caching.IsEmpty());
            Assert.False(new AtomCachingData("c") { SlidingExpiration = 1 }.IsEmpty());
        }

        [Fact]
        public void AValidatorIsMadeByItsNameInTheParameter()
        {
            var parameter = new ParameterData("lang");
            parameter.Validators.Add(new ListValidatorData("Languages") { List = "en,pt" });
            // Looks up the validator by its name among the parameter's own validators. An unknown
            // name gives null rather than an exception.
            IValidator validator = ValidatorFactory.CreateValidator(parameter, "Languages");
            Assert.IsType<ListValidator>(validator);
            // "PT" passes against "en,pt", so this list compares without case by default. A value
            // outside the list throws ParameterException here, where the runtime instead reports
            // it in the output.
            Assert.True(validator.Validate(parameter, "PT", "Shop", "Page", "Cache"));
            Assert.Throws<ParameterException>(() => validator.Validate(parameter, "de", "Shop", "Page", "Cache"));
            Assert.Null(ValidatorFactory.CreateValidator(parameter, "Missing"));
        }

        [Fact]
        public void ARegularExpressionKeepsItsBackslashesAndApostrophesInTheClientScript()
        {
            var parameter = new ParameterData("code");
            // The pattern holds a backslash and an apostrophe. Inside the single-quoted JavaScript
            // string, the backslash is doubled and the apostrophe escaped, so the browser builds
            // the same expression.
            var validator = new RegExpValidator(new RegExpValidatorData("Code") { RegExp = @"^\d+'s$" });
            Assert.Equal(@"if(!(new RegExp('^\\d+\'s$','g')).test(code)) return {'Errors':['REG code']};", validator.GetClientSyncCode(parameter));
            // The async form uses the same test but hands its result to asyncResult instead of
            // returning an Errors object.
            Assert.StartsWith(@"if(!(new RegExp('^\\d+\'s$','g')).test(code)) {asyncResult(", validator.GetClientAsyncCode(parameter));
        }

        [Fact]
        public void TheJsonAndXmlRpcWritersWriteStandardValuesUnderAnyCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes 1.5 as "1,5", so output that depended on the current culture would
            // break the expected JSON.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var text = new StringWriter();
                var json = new JSONTextWriter(text);
                // One writer, two documents.
                for (int i = 0; i < 2; i++)
                {
                    // The same writer is reused for a second document. The expected text shows the
                    // second starts with no comma or other state left over from the first.
                    json.WriteStartDocument("", false);
                    json.WriteProperty("ratio", 1.5);
                    json.WriteEndDocument();
                }
                Assert.Equal("{\"ratio\":1.5}{\"ratio\":1.5}", text.ToString());
            }
            finally
            {
                // Restored in finally, so a failed assertion cannot leave de-DE set for later
                // tests on this thread.
                CultureInfo.CurrentCulture = culture;
            }

            var stream = new MemoryStream();
            var xmlRpc = new XMLRPCTextWriter(stream);
            xmlRpc.WriteValue(true);
            xmlRpc.WriteValue(false);
            // Flush is needed before reading the stream. The expected text shows booleans written
            // as 1 and 0, and a byte order mark, if one is written, is trimmed before comparing.
            xmlRpc.Flush();
            Assert.Equal("<boolean>1</boolean><boolean>0</boolean>", Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
        }
    }
}
