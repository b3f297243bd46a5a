/*
 * Runs HTTP tests against a live site started by a shell script. SiteFixture finds the script from
 * the test assembly's folder and picks two free loopback ports. It starts the site once for the
 * whole collection and stops it with the same script and ports on disposal. WebRuntimeTests gets
 * that fixture from xunit and sends GET or POST requests through Call, which reads the whole
 * response into an Answer holding status, content type, encoding and raw bytes. Most tests ask for
 * the same product in an output format chosen by the path's suffix, or post a SOAP or XML-RPC
 * call, and check the answer's shape and content.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Xml;
using Xunit;

// One test class at a time: under Mono, Windows Forms dialogs and AppDomains made and unloaded on
// several threads at once are a risk, and running in parallel saves no time here.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackEnd.Tests
{
    /// <summary>
    /// The site of 002_MSServices/site served by its start script (fastcgi-mono-server4 behind nginx)
    /// with the assemblies this test run built.
    /// </summary>
    /// <summary>
    /// One started site for every test class that calls it: they share the site's bin folder.
    /// </summary>
    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }

    /// <summary>
    /// Built once by xunit for the Site collection. The constructor starts the site, Dispose stops
    /// it, and both go through Run with the same port settings.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        /// <summary>
        /// Base address ending in "/", so Call appends paths such as "Sample.ws" directly.
        /// </summary>
        public readonly string Url;
        readonly string script;
        /// <summary>
        /// Environment assignments passed on every run of the script, so the "stop" run addresses
        /// the same ports as the start run.
        /// </summary>
        readonly string ports;

        public SiteFixture()
        {
            // The test assembly lies in tests/BackEnd.Tests/bin/<configuration>/net48/.
            DirectoryInfo bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'));
            // With the trailing slash trimmed, bin is the net48 folder. Its parents are then
            // <configuration>, bin, BackEnd.Tests and tests, and the fifth parent is the
            // repository root.
            string root = bin.Parent.Parent.Parent.Parent.Parent.FullName;
            script = Path.Combine(root, "002_MSServices", "site", "start.sh");
            // Two separate calls: one port for HTTP, one for FastCGI.
            int port = FreePort();
            ports = "SITE_PORT=" + port + " SITE_FASTCGI_PORT=" + FreePort();
            Url = "http://127.0.0.1:" + port + "/";
            // bin.Parent.Name is the configuration folder, such as Debug, so the script serves the
            // assemblies of the configuration being tested. The empty argument starts the site.
            Run("", "CONFIGURATION=" + bin.Parent.Name);
        }

        internal static int FreePort()
        {
            // Port 0 lets the operating system choose an unused port. The listener is stopped at
            // once so the site can bind that port.
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Goes through /usr/bin/env so that settings, the two fixed flags and the ports become
        /// environment variables of the bash process running the script.
        /// </summary>
        void Run(string argument, string settings = "")
        {
            var start = new ProcessStartInfo("/usr/bin/env", settings + " SITE_NO_BUILD=1 SITE_NO_DB=1 " + ports + " bash " + script + " " + argument)
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                // Standard output is read to the end before waiting; waiting first could block the
                // script once the pipe buffer fills.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // A nonzero exit fails the fixture, with the script's output as the message.
                Assert.True(process.ExitCode == 0, output);
            }
        }

        /// <summary>
        /// The server's answer, an error status included.
        /// </summary>
        public static HttpWebResponse Answer(HttpWebRequest request)
        {
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // GetResponse throws WebException for error statuses such as 500. The filter
                // catches only exceptions that carry a response, so connection failures still
                // propagate.
                return (HttpWebResponse)ex.Response;
            }
        }

        public void Dispose()
        {
            // No CONFIGURATION setting is passed here; only the argument and the shared ports are
            // needed.
            Run("stop");
        }
    }

    /// <summary>
    /// Ties the class to SiteCollection, so xunit passes the one shared SiteFixture to the
    /// constructor.
    /// </summary>
    [Collection("Site")]
    public class WebRuntimeTests
    {
        readonly SiteFixture site;

        public WebRuntimeTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// Keeps the body as raw bytes so the gzip test can decompress them; Text and Xml are
        /// decoded anew on each read.
        /// </summary>
        class Answer
        {
            public int Status;
            public string ContentType;
            public string ContentEncoding;
            public byte[] Bytes;
            /// <summary>
            /// Decoded as UTF-8 whatever charset the content type names.
            /// </summary>
            public string Text { get { return Encoding.UTF8.GetString(Bytes); } }

            public XmlDocument Xml
            {
                get
                {
                    var document = new XmlDocument();
                    // LoadXml throws XmlException when the body is not XML, which fails the
                    // calling test.
                    document.LoadXml(Text);
                    return document;
                }
            }
        }

        /// <summary>
        /// With body null this sends a GET; otherwise a POST with the UTF-8 body and contentType,
        /// whose text/xml default suits the SOAP and XML-RPC calls. acceptEncoding null leaves the
        /// header unset.
        /// </summary>
        Answer Call(string path, string body = null, string contentType = "text/xml", string acceptEncoding = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(site.Url + path);
            if (acceptEncoding != null)
                request.Headers["Accept-Encoding"] = acceptEncoding;
            if (body != null)
            {
                request.Method = "POST";
                request.ContentType = contentType;
                byte[] data = Encoding.UTF8.GetBytes(body);
                using (Stream stream = request.GetRequestStream())
                    stream.Write(data, 0, data.Length);
            }
            // Goes through SiteFixture.Answer so fault bodies sent with an error status are still
            // read.
            using (HttpWebResponse response = SiteFixture.Answer(request))
            using (var memory = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(memory);
                // HttpWebRequest does not decompress by default, so for a gzip answer Bytes holds
                // the compressed body.
                return new Answer { Status = (int)response.StatusCode, ContentType = response.ContentType, ContentEncoding = response.Headers["Content-Encoding"], Bytes = memory.ToArray() };
            }
        }

        /// <summary>
        /// XPath needs every prefix bound through a manager, even where the answer uses a default
        /// namespace. m covers the Sample elements of SOAP answers and ss the spreadsheet elements.
        /// </summary>
        static XmlNamespaceManager Namespaces(XmlDocument document)
        {
            var manager = new XmlNamespaceManager(document.NameTable);
            manager.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
            manager.AddNamespace("m", "http://localhost/Sample");
            manager.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");
            return manager;
        }

        [Fact]
        public void AtomAnsweredAsJson()
        {
            Answer answer = Call("Sample.GetProduct.json?Id=2");
            Assert.Equal(200, answer.Status);
            Assert.StartsWith("application/jsonrequest", answer.ContentType);
            // DeserializeObject throws on malformed JSON, so this line checks the body parses.
            new JavaScriptSerializer().DeserializeObject(answer.Text);
            Assert.Contains("Coffee", answer.Text);
        }

        [Fact]
        public void AtomAnsweredAsRest()
        {
            XmlDocument document = Call("Sample.GetProduct.rest?Id=2").Xml;
            Assert.Equal("GetProductResponse", document.DocumentElement.Name);
            Assert.Contains("Coffee", document.DocumentElement.InnerText);
        }

        [Fact]
        public void AtomAnsweredAsRss()
        {
            XmlDocument document = Call("Sample.GetProduct.rss?Id=2").Xml;
            Assert.Contains("Coffee", document.SelectSingleNode("/rss/channel/item/title").InnerText);
        }

        [Fact]
        public void AtomAnsweredAsText()
        {
            Answer answer = Call("Sample.GetProduct.txt?Id=2");
            Assert.StartsWith("text/plain", answer.ContentType);
            Assert.Contains("Coffee", answer.Text);
            // The value is compared as a whole, apostrophe included: no product and no error.
            Answer none = Call("Sample.GetProduct.txt?Id=" + Uri.EscapeDataString("2'"));
            // An empty Result element is the answer when nothing matches the whole value "2'".
            Assert.Contains("<Result></Result>", none.Text);
        }

        [Fact]
        public void AtomAnsweredAsWebService()
        {
            XmlDocument document = Call("Sample.GetProduct.ws?Id=2").Xml;
            // Id 2 is expected to resolve to Coffee, here inside the SOAP result element.
            XmlNode result = document.SelectSingleNode("/soap:Envelope/soap:Body/m:GetProductResponse/m:GetProductResult", Namespaces(document));
            Assert.Contains("Coffee", result.InnerText);
        }

        [Fact]
        public void SoapEnvelopeNamesTheAtomAndItsParameters()
        {
            // No atom is named in the URL. The operation comes from the body element GetProduct
            // and the Id from its child; 3 is expected to give Cocoa.
            XmlDocument document = Call("Sample.ws", "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                "<GetProduct xmlns=\"http://localhost/Sample\"><Id>3</Id></GetProduct></soap:Body></soap:Envelope>").Xml;
            XmlNode result = document.SelectSingleNode("/soap:Envelope/soap:Body/m:GetProductResponse/m:GetProductResult", Namespaces(document));
            Assert.Contains("Cocoa", result.InnerText);
        }

        [Fact]
        public void SoapBodyWithoutOperationIsAFault()
        {
            // An empty Body names no operation.
            XmlDocument document = Call("Sample.ws", "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body/></soap:Envelope>").Xml;
            Assert.NotNull(document.SelectSingleNode("/soap:Envelope/soap:Body/soap:Fault", Namespaces(document)));
        }

        [Fact]
        public void AtomAnsweredAsSpreadsheet()
        {
            Answer answer = Call("Sample.GetProduct.xls?Id=2");
            Assert.StartsWith("application/vnd.ms-excel", answer.ContentType);
            XmlDocument document = answer.Xml;
            // Checks the XML spreadsheet structure down to a row, beyond the content type.
            Assert.NotNull(document.SelectSingleNode("/ss:Workbook/ss:Worksheet/ss:Table/ss:Row", Namespaces(document)));
            Assert.Contains("Coffee", document.DocumentElement.InnerText);
        }

        [Fact]
        public void AtomAnsweredAsXmlRpc()
        {
            XmlDocument document = Call("Sample.GetProduct.xmlrpc?Id=2").Xml;
            XmlNode answer = document.SelectSingleNode("/methodResponse/params/param/value/struct");
            // The struct holds both a Parameters member and a DataSet member with the product.
            Assert.NotNull(answer.SelectSingleNode("member[name='Parameters']"));
            Assert.Contains("Coffee", answer.SelectSingleNode("member[name='DataSet']").InnerText);
        }

        [Fact]
        public void XmlRpcMethodCallNamesTheAtomAndItsParameters()
        {
            // A value of the query string does not take the place of the first positional value.
            XmlDocument document = Call("Sample.xmlrpc?MSTICKET=", "<?xml version=\"1.0\"?><methodCall><methodName>GetProduct</methodName>" +
                "<params><param><value><int>3</int></value></param></params></methodCall>").Xml;
            // The int 3 is used as Id even though the query string also carries a value.
            Assert.Contains("Cocoa", document.DocumentElement.InnerText);
        }

        [Fact]
        public void XmlRpcMethodCallOfAnUnknownMethodIsAFault()
        {
            XmlDocument document = Call("Sample.xmlrpc", "<?xml version=\"1.0\"?><methodCall><methodName>Nothing</methodName><params/></methodCall>").Xml;
            // The fault text is expected to name the unknown method.
            Assert.NotNull(document.SelectSingleNode("/methodResponse/fault"));
            Assert.Contains("Nothing", document.DocumentElement.InnerText);
        }

        [Fact]
        public void AtomAnsweredByAUsersCustomGenerator()
        {
            Answer answer = Call("Sample.GetProduct.csv?Id=2");
            Assert.StartsWith("text/csv", answer.ContentType);
            // Lines are split on CRLF. The first line is the quoted header "XML" and the second
            // holds the product.
            string[] lines = answer.Text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("\"XML\"", lines[0]);
            Assert.Contains("Coffee", lines[1]);
        }

        [Fact]
        public void MissingParameterAnsweredThroughTheExceptionAtom()
        {
            // The same atom called without its Id parameter.
            Answer answer = Call("Sample.GetProduct.json");
            Assert.StartsWith("application/jsonrequest", answer.ContentType);
            new JavaScriptSerializer().DeserializeObject(answer.Text);
            Assert.Contains("Id", answer.Text);
            Assert.DoesNotContain("Coffee", answer.Text);
        }

        [Fact]
        public void UnknownAtomAnsweredThroughTheExceptionAtom()
        {
            // Nothing is not an atom of Sample, so the fault is expected to name it.
            XmlDocument document = Call("Sample.Nothing.ws").Xml;
            XmlNode fault = document.SelectSingleNode("/soap:Envelope/soap:Body/soap:Fault", Namespaces(document));
            Assert.Contains("Nothing", fault.InnerText);
        }

        [Fact]
        public void AnswerIsCompressedWhenTheClientAcceptsGzip()
        {
            // The raw bytes are decompressed here because the client does not decompress them
            // itself.
            Answer answer = Call("Sample.GetProduct.json?Id=2", acceptEncoding: "gzip");
            Assert.Equal("gzip", answer.ContentEncoding);
            using (var gzip = new GZipStream(new MemoryStream(answer.Bytes), CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip))
                Assert.Contains("Coffee", reader.ReadToEnd());
        }
    }
}
