/*
 * Downloads the sample service's definition documents from the running site, shared through the
 * "Site" collection, and checks each format. The WSDL is compiled into a SOAP client that calls
 * GetProduct; the JavaScript and ActionScript proxies carry the validators' checks inline; there
 * are HTML help pages for the service and for one atom, an XSLT page, and a message for an unknown
 * generator. Get is the only path to the site and also asserts the Content-Type, so every test
 * checks the media type as well.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Services.Description;
using Microsoft.CSharp;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The sample service's definition documents, asked of the started site as "Sample.dl?lang=NAME".
    /// </summary>
    [Collection("Site")]
    public class DefinitionTests
    {
        readonly SiteFixture site;

        public DefinitionTests(SiteFixture site)
        {
            this.site = site;
        }

        string Get(string query, string contentType)
        {
            // DownloadString decodes the body with the UTF-8 encoding set here.
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                string text = client.DownloadString(site.Url + "Sample.dl?" + query);
                // StartsWith rather than Equal, so a charset parameter after the media type still
                // passes.
                Assert.StartsWith(contentType, client.ResponseHeaders["Content-Type"]);
                return text;
            }
        }

        [Fact]
        public void WsdlBuildsASoapClientThatCallsAnOperation()
        {
            var importer = new ServiceDescriptionImporter();
            // The downloaded WSDL is parsed and handed to the importer, which generates proxy code
            // into the CodeDOM unit built below.
            importer.AddServiceDescription(ServiceDescription.Read(new StringReader(Get("lang=WSDL", "text/xml"))), null, null);
            var unit = new CodeCompileUnit();
            var space = new CodeNamespace("SampleClient");
            unit.Namespaces.Add(space);
            // Zero warnings means every part of the WSDL could be turned into proxy code.
            Assert.Equal((ServiceDescriptionImportWarnings)0, importer.Import(space, unit));
            // These assemblies are what the generated proxy needs: the SOAP client base class
            // comes from System.Web.Services, and DataSet from System.Data and System.Xml.
            var parameters = new CompilerParameters(new[] { "System.dll", "System.Xml.dll", "System.Data.dll", "System.Web.Services.dll" }) { GenerateInMemory = true };
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromDom(parameters, unit);
            Assert.False(results.Errors.HasErrors);

            // The proxy class is named after the service inside the SampleClient namespace given
            // to the importer.
            Type type = results.CompiledAssembly.GetType("SampleClient.Sample");
            object client = Activator.CreateInstance(type);
            // The address is built from the service's computer, domain, port and path.
            Assert.Equal("http://localhost:8080/Sample.ws", type.GetProperty("Url").GetValue(client));
            // The proxy is pointed at the running site, because the address written in the WSDL
            // comes from configuration and nothing may be listening there.
            type.GetProperty("Url").SetValue(client, site.Url + "Sample.ws");
            // GetProduct is called by reflection with id 2, and its DataSet result is checked
            // through its XML text.
            var products = (DataSet)type.GetMethod("GetProduct").Invoke(client, new object[] { 2 });
            Assert.Contains("Coffee", products.GetXml());
        }

        [Fact]
        public void JsdlIsAJavaScriptProxyWithTheValidatorsChecks()
        {
            string script = Get("lang=JSDL", "text/plain");
            // The expected code lists each parameter's checks in order: the null check first, then
            // the range check for number, then the size limit of 10 for code.
            Assert.Contains("\"Check\":function(number,code,color,even,product){if(number==null) return {'Errors':['NUL number']};if(number>'10') return {'Errors':['MAX number']};", script);
            Assert.Contains("if(code==null) return {'Errors':['NUL code']};if(code!=null&&code.length>10) return {'Errors':['SIZ code']};", script);
            // The asynchronous variant reports the same failures through asyncResult and returns
            // instead of returning a value.
            Assert.Contains("if(number==null){asyncResult({'Errors':['NUL number']});return;}", script);
            Assert.Contains("if(code!=null&&code.length>10){asyncResult( {'Errors':['SIZ code']});return;}", script);
            Assert.Contains("\"CheckAsync\":function(number,code,color,even,product, asyncResult){", script);
            Assert.Contains("if(!(new RegExp('^[A-Z]{3}$','g')).test(code)) {asyncResult(  {'Errors':['REG code']}); return;}", script);
            // Calls are sent by POST to the atom's .json address.
            Assert.Contains(".c(\"/Sample.GetProduct.json\",\"POST\",pJr,", script);
            // The script must not contain the quoted name "Exception".
            Assert.DoesNotContain("\"Exception\"", script);
        }

        [Fact]
        public void HelpPagesOfTheServiceAndOfAnAtom()
        {
            string service = Get("lang=HELP", "text/html");
            // The service help page links to the other definition documents and to a help page for
            // each atom.
            Assert.Contains("<a href=\"Sample.dl?lang=XSLT\">XSLT</a></b><font color=\"#000000\">: The services and their atoms (text/html)", service);
            Assert.Contains("<a href=\"Sample.dl?lang=HELP&atom=Check\">", service);

            string atom = Get("lang=HELP&atom=Check", "text/html");
            Assert.Contains("<b>Description:</b> <font color=\"black\">Checks its values with each kind of validator", atom);
            // Validator details are written HTML-escaped, so "->" appears as -&gt;.
            Assert.Contains("<b>Name: </b>Range -&gt; &nbsp;&nbsp;<b>Minimum value:</b> 1&nbsp;&nbsp;<b>Maximum value:</b> 10", atom);
            Assert.Contains("<b>Name: </b>Colors -&gt; &nbsp;&nbsp;<b>List:</b> red, green, blue", atom);
        }

        [Fact]
        public void AsdlIsAnActionScriptProxy()
        {
            string script = Get("lang=ASDL", "text/plain");
            Assert.Contains("public class Proxy_Sample extends MSServiceBase", script);
            // The proxy's base address comes from the service's configured address, not from the
            // site it was downloaded from.
            Assert.Contains("var url : String = 'http://localhost:8080/';", script);
            // Each operation's parameters are typed, and the asyncResult callback comes first.
            Assert.Contains("public function GetProduct(asyncResult : Function, Id : int, asyncState : Object = null) : void {", script);
            Assert.Contains("if(number>'10') {asyncResult( {'Errors':['MAX number']}); return;}", script);
            Assert.Contains("if(number==null){asyncResult({'Errors':['NUL number']});return;}", script);
            Assert.Contains("if(code!=null&&code.length>10){asyncResult( {'Errors':['SIZ code']});return;}", script);
            Assert.Contains("public function Login(Name : String, Password : String) : void {", script);
        }

        [Fact]
        public void XsltTransformsTheConfigurationWithItsProfile()
        {
            string page = Get("lang=XSLT", "text/html");
            Assert.Contains("<h1>Sample</h1>", page);
            Assert.Contains("<li>GetProduct: One product by its Id</li>", page);
            // A request parameter named service does not replace the service's name.
            Assert.Contains("<h1>Sample</h1>", Get("lang=XSLT&service=Other", "text/html"));
        }

        [Fact]
        public void UnknownDefinitionGeneratorIsReported()
        {
            // An unknown lang gives a plain-text message naming the service and the generator.
            Assert.Contains("The service Sample has no definition generator NONE.", Get("lang=NONE", "text/plain"));
        }
    }
}
