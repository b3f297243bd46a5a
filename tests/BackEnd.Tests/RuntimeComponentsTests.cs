/*
 * Exercises the sample service's atoms over HTTP against the shared site, grouped by executors,
 * validators, shields, caching, one-way calls, compression and logging. Most checks match
 * substrings of the body, headers or cookies. Call gives every request its own cookie container
 * and turns HTTP error responses into answers, so failing statuses can be asserted like any other.
 * Replay runs in a separate application domain configured by the site's web.config; there it
 * replays logged request XML through ExecutionContext and reads the response cache's stored
 * expirations by reflection. Some tests poll for files written in the background: a one-way atom's
 * note and the site's log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Messaging;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using MS.Services;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The executors, validators, shields, caching, one-way atoms, cookies and headers, compression
    /// and logging of 002_MSServices through HTTP on the site's sample configuration (site/web.config),
    /// served by its start script; the database, the message broker and the site's assemblies are
    /// those that .ci/run prepares.
    /// </summary>
    [Collection("Site")]
    public class RuntimeComponentsTests : IClassFixture<RuntimeComponentsTests.Replay>
    {
        readonly SiteFixture site;
        readonly Replay replay;

        public RuntimeComponentsTests(SiteFixture site, Replay replay)
        {
            this.site = site;
            this.replay = replay;
        }

        /// <summary>
        /// Five parents up from the build folder is the repository root:
        /// root/tests/BackEnd.Tests/bin/Debug/net48 climbs back to root.
        /// </summary>
        static string SiteFolder
        {
            get
            {
                string root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/')).Parent.Parent.Parent.Parent.Parent.FullName;
                return Path.Combine(root, "002_MSServices", "site");
            }
        }

        class Answer
        {
            public int Status;
            public WebHeaderCollection Headers;
            public CookieCollection Cookies;
            public byte[] Bytes;
            /// <summary>
            /// Decodes the bytes as UTF-8 on each read; compressed answers have to be read through
            /// Bytes instead.
            /// </summary>
            public string Text { get { return Encoding.UTF8.GetString(Bytes); } }
        }

        Answer Call(string path, string cookies = null, params string[] headers)
        {
            var request = (HttpWebRequest)WebRequest.Create(site.Url + path);
            // A fresh container per request keeps cookies from carrying over between calls and
            // lets the response's cookies be collected.
            request.CookieContainer = new CookieContainer();
            if (cookies != null)
                request.CookieContainer.SetCookies(new Uri(site.Url), cookies.Replace("; ", ","));
            // Headers come as name, value pairs; an odd count throws when the missing value is
            // read.
            for (int i = 0; i < headers.Length; i += 2)
                request.Headers[headers[i]] = headers[i + 1];
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // Error statuses arrive as a WebException that carries the response; using it lets
                // tests assert 4xx and 5xx answers. Failures with no response, such as a refused
                // connection, still propagate.
                response = (HttpWebResponse)ex.Response;
            }
            using (response)
            using (var memory = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(memory);
                return new Answer { Status = (int)response.StatusCode, Headers = response.Headers, Cookies = response.Cookies, Bytes = memory.ToArray() };
            }
        }

        static string Unique()
        {
            // Twelve hex digits, fresh on each call, keep file names, cache keys and log entries
            // of separate runs apart.
            return Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        // Executors

        [Fact]
        public void TheNullExecutorAnswersAnEmptyDocument()
        {
            Answer answer = Call("Sample.Ping.json");
            Assert.Equal(200, answer.Status);
            // The null executor writes nothing, so the body is empty even with status 200.
            Assert.Equal("", answer.Text);
        }

        [Fact]
        public void TheFileExecutorAnswersTheFileThatItsParameterNames()
        {
            Assert.Contains("The sample service", Call("Sample.Document.json?name=About").Text);
            // A name that leads to no file is an error written by the "Exception" atom.
            Assert.Contains("App_Data/Nothing.txt: File does not exist.", Call("Sample.Document.txt?name=Nothing").Text);
        }

        [Fact]
        public void TheFileExecutorWritesARawFileFromTheCacheUntilTheFileChanges()
        {
            string name = "page-" + Unique();
            string file = Path.Combine(SiteFolder, "App_Data", name + ".txt");
            try
            {
                // The first call reads "first" from disk and keeps the raw file in the cache.
                File.WriteAllText(file, "first");
                Assert.Equal("first", Call("Sample.Page.txt?name=" + name).Text);
                File.WriteAllText(file, "second");
                // Moves the last-write time two seconds ahead so it surely differs from the time
                // seen by the first call, which makes the cached copy stale.
                File.SetLastWriteTimeUtc(file, DateTime.UtcNow.AddSeconds(2));
                Assert.Equal("second", Call("Sample.Page.txt?name=" + name).Text);
            }
            finally
            {
                // Removed even when an assertion fails, so App_Data does not collect test files.
                File.Delete(file);
            }
        }

        [Fact]
        public void TheStoredProcedureAtomAnswersOverHttpForTheClientOfACookie()
        {
            // The client cookie picks the client for the stored procedure; the answer carries rows
            // as ";"-separated fields and a count row.
            Answer answer = Call("Sample.Products.txt?category=Music", "client=sample-client");
            Assert.Contains(";3;Piano Sonatas;9.90", answer.Text);
            Assert.Contains(";count;1", answer.Text);
            // The same call with another client is stopped by the client shield.
            Assert.Contains("Client Shield returned FALSE!", Call("Sample.Products.txt?category=Music", "client=blocked-client").Text);
        }

        [Fact]
        public void ACSharpScriptReadsACookieAHeaderAndAStaticValueAndWritesAHeaderAndACookie()
        {
            // The cookie header "client=sample-client; visits=4" and X-Lang supply parameters the
            // script reads along with the static service name.
            Answer answer = Call("Sample.Greeting.txt?name=Ann", "client=sample-client; visits=4", "X-Lang", "fr");
            Assert.Equal("Bonjour Ann, sample-client of Sample (anonymous)", answer.Headers["X-Greeting"]);
            // The script writes back the visits count plus one: 4 becomes 5.
            Assert.Equal("5", answer.Cookies["visits"].Value);
            // Without the cookies and the header the parameters take their defaults.
            answer = Call("Sample.Greeting.txt?name=Ann");
            Assert.Equal("Hello Ann, guest of Sample (anonymous)", answer.Headers["X-Greeting"]);
            // With no visits cookie the count starts from its default and comes back as 1.
            Assert.Equal("1", answer.Cookies["visits"].Value);
        }

        string Ticket(string user)
        {
            // The TXT answer has a ";ticket;" field; its value is trimmed and escaped for use in a
            // query.
            string text = Call("Sample.User.txt?Name=" + user + "&Password=" + user + "-secret").Text;
            return Uri.EscapeDataString(Regex.Match(text, ";ticket;(.*)").Groups[1].Value.Trim());
        }

        [Fact]
        public void AParameterMappedToACredentialTakesTheUserOfTheTicket()
        {
            Answer answer = Call("Sample.Greeting.txt?name=Ann&MSTICKET=" + Ticket("alice"));
            // The user parameter comes from the ticket's user rather than from the request.
            Assert.Equal("Hello Ann, guest of Sample (alice)", answer.Headers["X-Greeting"]);
        }

        [Fact]
        public void AVisualBasicScriptRuns()
        {
            Assert.Contains(";square;49", Call("Sample.Square.txt?number=7").Text);
        }

        [Fact]
        public void AJScriptAtomAnswersACompileError()
        {
            Answer answer = Call("Sample.Cube.json?number=2");
            // The JScript atom answers its compile failure as an Errors document instead of
            // running.
            Assert.Contains("JScript can't be compiled here", answer.Text);
            Assert.Contains("\"Errors\"", answer.Text);
        }

        [Fact]
        public void AnIronPythonScriptRuns()
        {
            // 21 doubled is 42.
            Assert.Contains(";double;42", Call("Sample.Double.txt?number=21").Text);
            // The second call runs the script kept in the cache.
            Assert.Contains(";double;10", Call("Sample.Double.txt?number=5").Text);
        }

        [Fact]
        public void AUsersAssemblyCommandRuns()
        {
            // 2.5 times 4 gives 10.0 in the answer.
            Assert.Contains(";total;10.0", Call("Sample.Total.txt?price=2.5&quantity=4").Text);
        }

        [Fact]
        public void TheMSMQExecutorSendsTheParametersToItsQueue()
        {
            // Process-wide, so the System.Messaging client in this process uses the named provider
            // when it opens the queue below.
            Environment.SetEnvironmentVariable("MONO_MESSAGING_PROVIDER", "Mono.Messaging.RabbitMQ.RabbitMQMessagingProvider,Mono.Messaging.RabbitMQ, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
            // A random quantity picks out this test's message from any older ones still in the
            // queue.
            int quantity = new Random().Next(1000, 1000000);
            Assert.Contains("\"quantity\":\"" + quantity + "\"", Call("Sample.Order.json?product=3&quantity=" + quantity).Text);
            using (var queue = new MessageQueue(@"localhost\private$\orders"))
            {
                Hashtable body;
                Message message;
                // Older messages are received and dropped until the quantity matches; each Receive
                // waits at most ten seconds and throws on timeout.
                do
                {
                    message = queue.Receive(TimeSpan.FromSeconds(10));
                    // The formatter must be set before Body is read, since the body was sent as a
                    // binary-formatted Hashtable.
                    message.Formatter = new BinaryMessageFormatter();
                    body = (Hashtable)message.Body;
                }
                while ((string)body["quantity"] != quantity.ToString());
                // The remaining checks cover the label, priority, recoverability, time to reach
                // the queue and reply queue that the executor set on the message.
                Assert.Equal("Order", message.Label);
                Assert.Equal("3", body["product"]);
                Assert.Equal(MessagePriority.High, message.Priority);
                Assert.True(message.Recoverable);
                Assert.Equal(TimeSpan.FromSeconds(30), message.TimeToReachQueue);
                Assert.EndsWith(@"private$\replies", message.ResponseQueue.QueueName);
            }
        }

        // Validators: each kind accepts one value and rejects another through the "Exception" atom

        const string Valid = "number=5&code=ABC&color=Green&even=4&product=Tea";

        /// <summary>
        /// Valid holds one accepted value for each validator; the theory below swaps a single pair
        /// for a rejected value.
        /// </summary>
        [Fact]
        public void ValuesThatEveryValidatorAcceptsReachTheExecutor()
        {
            Answer answer = Call("Sample.Check.txt?" + Valid);
            Assert.Equal(200, answer.Status);
            // Every value passes, so the executor runs and its empty answer comes back with status
            // 200.
            Assert.Equal("", answer.Text);
        }

        [Theory]
        [InlineData("number=5", "number=11", "The value '11' is bigger than 10.")]
        [InlineData("number=5", "number=0", "The value '0' is less than 1.")]
        [InlineData("code=ABC", "code=AB1", "must match the regular expression")]
        [InlineData("color=Green", "color=pink", "The value 'pink' is not in the list.")]
        [InlineData("even=4", "even=3", "The value '3' is not valid.")]
        [InlineData("product=Tea", "product=Milk", "The value 'Milk' is not in the list.")]
        public void EachValidatorRejectsItsValueThroughTheExceptionAtom(string valid, string invalid, string message)
        {
            // Replace swaps exactly one pair; for example "number=5" to "number=11" gives
            // "number=11&code=ABC&color=Green&even=4&product=Tea".
            Answer answer = Call("Sample.Check.json?" + Valid.Replace(valid, invalid));
            Assert.Contains("\"Errors\"", answer.Text);
            Assert.Contains(message, answer.Text);
        }

        [Fact]
        public void TheSQLValidatorRejectsAnUnknownProductOverHttp()
        {
            Assert.Contains(";Grammar;12.50", Call("Sample.Product.txt?id=2").Text);
            // Id 9 is not found by the SQL validator, so the Exception atom reports the parameter.
            Assert.Contains("Parameter id: The value '9' is not valid.", Call("Sample.Product.txt?id=9").Text);
        }

        // Shields

        [Fact]
        public void TheSQLShieldLetsTheKeyOfAHeaderThroughAndStopsAnother()
        {
            // The X-Key header value is what the SQL shield checks; "open" passes and "shut" is
            // refused.
            Assert.Equal("", Call("Sample.Guarded.txt?number=12", null, "X-Key", "open").Text);
            Assert.Contains("The shield Key refused the call to the atom Guarded.", Call("Sample.Guarded.txt?number=12", null, "X-Key", "shut").Text);
        }

        [Fact]
        public void AShieldWhoseMappedValueIsMissingIsSkipped()
        {
            // With no X-Key header the key shield has no value and does not run, so the call
            // passes.
            Assert.Equal("", Call("Sample.Guarded.txt?number=12").Text);
        }

        [Fact]
        public void TheScriptShieldReadsTheAtomParameterAndTheCookie()
        {
            // Number 13 is let through only for the sample-client cookie; other clients get the
            // shield's message.
            Assert.Contains("13 is kept for the sample client", Call("Sample.Guarded.txt?number=13", "client=other", "X-Key", "open").Text);
            Assert.Equal("", Call("Sample.Guarded.txt?number=13", "client=sample-client", "X-Key", "open").Text);
        }

        [Fact]
        public void AShieldReadsTheUserOfTheTicket()
        {
            Assert.Equal("", Call("Sample.Guarded.txt?number=12&MSTICKET=" + Ticket("alice")).Text);
            // The shield reads the user from the ticket: alice passes and bob is refused.
            Assert.Contains("bob is not on the staff", Call("Sample.Guarded.txt?number=12&MSTICKET=" + Ticket("bob")).Text);
        }

        // Caching

        [Fact]
        public void ASecondIdenticalCallIsAnsweredFromTheCacheAndTheClientMayKeepIt()
        {
            // A fresh zone makes a cache key that no earlier run has filled.
            string zone = Unique();
            Answer first = Call("Sample.Time.json?zone=" + zone);
            Answer second = Call("Sample.Time.json?zone=" + zone);
            Assert.Equal(first.Text, second.Text);
            Assert.StartsWith("application/jsonrequest", second.Headers["Content-Type"]);
            Assert.Contains("public", second.Headers["Cache-Control"]);
            DateTime expires = DateTime.Parse(second.Headers["Expires"]).ToUniversalTime();
            // Expires must fall between four and six minutes ahead, as the public Cache-Control
            // header allows clients to keep the answer.
            Assert.InRange(expires, DateTime.UtcNow.AddMinutes(4), DateTime.UtcNow.AddMinutes(6));
        }

        [Fact]
        public void TheCacheVariesByItsParametersAndSkipsOtherExtensions()
        {
            string zone = Unique(), other = Unique();
            Call("Sample.Time.json?zone=" + zone);
            // A different zone parameter gets its own answer, which echoes that zone rather than
            // the cached one.
            Assert.Contains(other, Call("Sample.Time.json?zone=" + other).Text);
            // Only JSON answers are cached: two Text answers differ in time.
            string text = Call("Sample.Time.txt?zone=" + zone).Text;
            // TXT answers are built on each call, so two of them differ.
            Assert.NotEqual(text, Call("Sample.Time.txt?zone=" + zone).Text);
            Assert.Contains("no-cache", Call("Sample.Time.txt?zone=" + zone).Headers["Cache-Control"]);
        }

        [Fact]
        public void SlidingExpirationWinsAndAnAbsoluteOneApplies()
        {
            // The key is built like "AC:Sample.Time.JSON&zone=x": prefix, service, atom,
            // upper-case extension, then each parameter; the first expiration stored for Time is
            // sliding.
            Assert.Equal("SlidingTime", replay.CachedExpiration("Time", "AC:Sample.Time.JSON&zone=x", "zone", "x"));
            Assert.Equal("AbsoluteTime", replay.CachedExpiration("Day", "AC:Sample.Day.JSON"));
        }

        // One-way atoms

        [Fact]
        public void AOneWayCallReturnsBeforeItsExecutorRuns()
        {
            // The note file name carries a unique id, so only this call's note is awaited.
            string id = Unique();
            string note = Path.Combine(Path.GetTempPath(), "note-" + id + ".txt");
            Stopwatch watch = Stopwatch.StartNew();
            Answer answer = Call("Sample.Notify.json?id=" + id + "&text=hello");
            Assert.Equal(200, answer.Status);
            // The note does not exist yet when the answer arrives, so the call returned before the
            // executor ran.
            Assert.False(File.Exists(note));
            // Polls for at most 60 seconds.
            while (!File.Exists(note) && watch.Elapsed < TimeSpan.FromSeconds(60))
                Thread.Sleep(200);
            // The extra pause gives the writer time to finish the file before it is read.
            Thread.Sleep(200);
            Assert.Equal("hello", File.ReadAllText(note));
            File.Delete(note);
        }

        // Compression

        [Fact]
        public void DeflateAnswersAreZlibDataAndNoEncodingIsUsedUnasked()
        {
            Answer answer = Call("Sample.Document.json?name=About", null, "Accept-Encoding", "deflate");
            Assert.Equal("deflate", answer.Headers["Content-Encoding"]);
            // Deflate answers here are zlib streams, whose two-byte header begins with 0x78 for
            // the usual deflate window.
            Assert.Equal(0x78, answer.Bytes[0]);
            // DeflateStream reads raw deflate data, so the two header bytes are skipped.
            using (var deflate = new DeflateStream(new MemoryStream(answer.Bytes, 2, answer.Bytes.Length - 2), CompressionMode.Decompress))
            using (var reader = new StreamReader(deflate))
                Assert.Contains("The sample service", reader.ReadToEnd());
            // Without Accept-Encoding the answer is not encoded.
            Assert.Null(Call("Sample.Document.json?name=About").Headers["Content-Encoding"]);
        }

        // Logging

        /// <summary>The site's log entry that holds both texts, waiting for the background writer.</summary>
        static string LogEntry(string text, string other)
        {
            // The log holds XML documents one after another, each starting with its own
            // declaration.
            string log = Path.Combine(SiteFolder, "App_Data", "services.log");
            // At most 100 passes; the loop step both counts and sleeps 100 ms, so the wait is
            // about ten seconds. The result is null if no entry matches.
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
                if (File.Exists(log))
                    foreach (string entry in Regex.Split(File.ReadAllText(log), @"(?=<\?xml )"))
                        if (entry.Contains(text) && entry.Contains(other))
                            return entry.Trim();
            return null;
        }

        [Fact]
        public void AnExecutionIsLogged()
        {
            string code = "c" + Unique();
            // The extra parameter with a unique name marks this run's entry among all logged ones.
            Call("Sample.Check.txt?" + Valid + "&" + code + "=1");
            Assert.Contains("<Executed>true</Executed>", LogEntry("<Parameter Name=\"" + code + "\"", "<Execution Name=\"even\" Value=\"4\" />"));
        }

        [Fact]
        public void AnExceptionIsLoggedAndTheLoggedRequestRunsAgain()
        {
            int number = new Random().Next(1000, 1000000);
            // A number from 1000 up always exceeds the validator's limit of 10, so this call logs
            // an exception.
            Call("Sample.Check.txt?" + Valid.Replace("number=5", "number=" + number));
            string entry = LogEntry("<Parameter Name=\"number\" Value=\"" + number + "\" />", "<Exception Name=\"Message\"");
            Assert.NotNull(entry);
            Assert.Contains("<Atom>Check</Atom>", entry);
            // The logged XML replayed through ExecutionContext fails the same validator with the
            // same number.
            Assert.Contains("Parameter number: The value '" + number + "' is bigger than 10.", replay.Run(entry));
        }

        /// <summary>
        /// Runs ExecutionContext in an application domain configured by the site's web.config.
        /// </summary>
        public class Replay : IDisposable
        {
            public class Application : MarshalByRefObject
            {
                public string Run(string xml)
                {
                    // Builds the context from request XML with no credential data, as a logged
                    // request is stored.
                    var context = new MS.Services.ExecutionContext(xml, null);
                    context.Process();
                    // Unlike LoginTests, the output is returned without stripping a byte-order
                    // mark.
                    return context.Output;
                }

                /// <summary>The kind of expiration that the response cache keeps the answer under.</summary>
                public string CachedExpiration(string atom, string key, params string[] nameValues)
                {
                    // JSON extension, because only JSON answers go into the cache.
                    var state = new ExecutionState { Service = "Sample", Atom = atom, Extension = ExtensionType.JSON, ParameterCollection = new List<NameValueType>(), PersistentCollection = new List<NameValueType>(), EnvironmentCollection = new List<NameValueType>() };
                    for (int i = 0; i < nameValues.Length; i += 2)
                        state.ParameterCollection.Add(new NameValueType { Name = nameValues[i], Value = nameValues[i + 1] });
                    // Processing the request stores the answer in the cache under its key.
                    new MS.Services.ExecutionContext(state, null).Process();
                    ICacheManager cache = CacheFactory.GetCacheManager("Cache Manager");
                    // Reads the private "expirations" field of the cache manager by reflection: a
                    // dictionary from cache key to an array of expirations.
                    var expirations = (IDictionary)typeof(CacheManager).GetField("expirations", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cache);
                    // Returns the type name of the first expiration stored for the key.
                    return ((Array)expirations[key]).GetValue(0).GetType().Name;
                }
            }

            readonly AppDomain domain;
            readonly Application application;

            public Replay()
            {
                // The domain uses the site's web.config as it stands, with no token filled in, and
                // the handle is kept for unloading.
                application = ConfiguredDomain.Create<Application>(Path.Combine(SiteFolder, "web.config"), out domain);
            }

            public string Run(string xml) { return application.Run(xml); }

            public string CachedExpiration(string atom, string key, params string[] nameValues) { return application.CachedExpiration(atom, key, nameValues); }

            public void Dispose()
            {
                // Unloading the domain drops the cache and configuration loaded for replays.
                AppDomain.Unload(domain);
            }
        }
    }
}
