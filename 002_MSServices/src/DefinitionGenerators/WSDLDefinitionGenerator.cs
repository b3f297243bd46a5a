/*
 * Writes a WSDL 1.1 description of one configured service provider, with a document-literal SOAP
 * operation for each atom marked IsWebService. Write calls the base Write, then hands an
 * XmlTextWriter over the inherited StreamWriter to GenerateWSDL. GenerateWSDL writes the
 * definitions root and then the types, messages, port type, binding and service, in that order, on
 * the same writer. The sections agree on names built from atom and service names: atom X yields
 * schema elements X and XResponse, messages XSoapIn and XSoapOut and an operation X, while the
 * port type and binding are both named ServiceName + Soap. The output side of an atom appears only
 * when the atom is not one-way or has output parameters.
 */
using System;
using System.Collections.Specialized;
using System.Xml;
using MS.Services.Configuration;
using System.IO;
using MS.Services;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Properties;

namespace MS.Services.DefinitionGenerators
{
    /// <summary>
    /// Tells Enterprise Library which configuration element type describes this generator.
    /// </summary>
    [ConfigurationElementType(typeof(WSDLDefinitionGeneratorData))]
    public class WSDLDefinitionGenerator : BaseDefinitionGenerator
    {
        public WSDLDefinitionGenerator(DefinitionGeneratorData data)
            : base(data)
        {
        }

        public override void Write(IBriteZaContext context, NameValueCollection parameters, string configFileName)
        {
            base.Write(context, parameters, configFileName);

            using (XmlTextWriter xwriter = new XmlTextWriter(StreamWriter))
            {
                GenerateWSDL(ServiceProviderData, xwriter);
            }
        }

        public static void GenerateWSDL(ServiceProviderData data, XmlWriter writer)
        {
            // Starts the document with an XML declaration marked standalone="no".
            writer.WriteStartDocument(false);

            // Prefixes are written as part of the element and attribute names, and their
            // namespaces are declared by hand as xmlns: attributes on this root. Every prefix used
            // below (wsdl, s, soap, tns) depends on these declarations.
            writer.WriteStartElement("wsdl:definitions");
            writer.WriteAttributeString("xmlns:http", "http://schemas.xmlsoap.org/wsdl/http/");
            writer.WriteAttributeString("xmlns:soap", "http://schemas.xmlsoap.org/wsdl/soap/");
            writer.WriteAttributeString("xmlns:soap12", "http://schemas.xmlsoap.org/wsdl/soap12/");
            writer.WriteAttributeString("xmlns:s", "http://www.w3.org/2001/XMLSchema");
            writer.WriteAttributeString("xmlns:s1", "http://microsoft.com/wsdl/types/");
            writer.WriteAttributeString("xmlns:soapenc", "http://schemas.xmlsoap.org/soap/encoding/");
            // tns is bound to the service's target namespace. Every "tns:" reference below
            // resolves against it, and the inline schema also uses it as its targetNamespace.
            writer.WriteAttributeString("xmlns:tns", data.TargetNamespace);
            writer.WriteAttributeString("xmlns:tm", "http://microsoft.com/wsdl/mime/textMatching/");
            writer.WriteAttributeString("xmlns:mime", "http://schemas.xmlsoap.org/wsdl/mime/");
            writer.WriteAttributeString("targetNamespace", data.TargetNamespace);
            writer.WriteAttributeString("xmlns:wsdl", "http://schemas.xmlsoap.org/wsdl/");

            // Section order follows the WSDL layout, with each part referring by name to elements
            // written before it.
            WSDLTypes(data, writer);
            WSDLMessage(data, writer);
            WSDLPortType(data, writer);
            WSDLBinding(data, writer);
            WSDLService(data, writer);

            // WriteEndDocument closes any element still open, including the root. Close then ends
            // the writer, so the caller cannot write to it after GenerateWSDL returns.
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        private static void WSDLTypes(ServiceProviderData data, XmlWriter writer)
        {
            // Opens wsdl:types and an inline schema; the two WriteEndElement calls at the end
            // close the schema and then wsdl:types.
            writer.WriteStartElement("wsdl:types");
            writer.WriteStartElement("s:schema");
            writer.WriteAttributeString("elementFormDefault", "qualified");
            writer.WriteAttributeString("attributeFormDefault", "qualified");
            writer.WriteAttributeString("targetNamespace", data.TargetNamespace);

            writer.WriteStartElement("s:import");
            writer.WriteAttributeString("namespace", "http://www.w3.org/2001/XMLSchema");
            writer.WriteEndElement();

            // Atoms without IsWebService get no schema elements. Example: a one-way atom with no
            // output parameters gets only its request element.
            foreach (AtomData atom in data.Atoms)
            {
                if (atom.IsWebService)
                {
                    PrepareWSDLRequest(atom, writer);

                    // The same test guards the SoapOut message, the port type output and the
                    // binding output. All four must change together, or a tns: reference would
                    // name something that was never written.
                    if (!atom.OneWay || atom.HasOutputParameters())
                        PrepareWSDLResponse(atom, writer);
                }
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// The request element is named exactly after the atom, and the SoapIn message points at it
        /// as tns: plus the atom name.
        /// </summary>
        private static void PrepareWSDLRequest(AtomData atom, XmlWriter writer)
        {
            writer.WriteStartElement("s:element");
            writer.WriteAttributeString("name", atom.Name);

            writer.WriteStartElement("s:complexType");

            // With no input parameters the complexType stays empty, giving a wrapper element with
            // no children.
            if (atom.HasInputParameters())
            {
                writer.WriteStartElement("s:sequence");

                // Only Input and InputOutput parameters are written, and only those whose MapTo is
                // null or of type Empty; all others are skipped.
                for (int i = 0; i < atom.Parameters.Count; i++)
                {
                    ParameterData pdata = atom.Parameters.Get(i);
                    if ((pdata.Direction == ParameterDirection.Input) ||
                        (pdata.Direction == ParameterDirection.InputOutput))
                    {
                        if (pdata.MapTo == null || pdata.MapTo.Type == ParameterMapToType.Empty)
                        {
                            // Each written parameter is required and single (minOccurs and
                            // maxOccurs 1), with its type taken from GetXSDType.
                            writer.WriteStartElement("s:element");
                            writer.WriteAttributeString("minOccurs", "1");
                            writer.WriteAttributeString("maxOccurs", "1");
                            writer.WriteAttributeString("name", pdata.Name);
                            writer.WriteAttributeString("type", GetXSDType(pdata.Type));
                            writer.WriteEndElement();
                        }
                    }
                }
                
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// The response element, named atom name + Response, holds Output, InputOutput and Return
        /// parameters with the same MapTo filter. For a non-one-way atom returning a DataSet, it
        /// also holds an optional element named atom name + Result.
        /// </summary>
        private static void PrepareWSDLResponse(AtomData atom, XmlWriter writer)
        {
            writer.WriteStartElement("s:element");
            writer.WriteAttributeString("name", atom.Name + "Response");

            writer.WriteStartElement("s:complexType");

            // This is the same test as in the caller, so for every call from WSDLTypes the
            // sequence is written.
            if (!atom.OneWay || atom.HasOutputParameters())
            {
                writer.WriteStartElement("s:sequence");

                foreach (ParameterData pdata in atom.Parameters)
                {
                    if ((pdata.Direction == ParameterDirection.Output) || 
                        (pdata.Direction == ParameterDirection.InputOutput) ||
                        (pdata.Direction == ParameterDirection.Return))
                    {
                        if (pdata.MapTo == null || pdata.MapTo.Type == ParameterMapToType.Empty)
                        {
                            writer.WriteStartElement("s:element");
                            writer.WriteAttributeString("minOccurs", "1");
                            writer.WriteAttributeString("maxOccurs", "1");
                            writer.WriteAttributeString("name", pdata.Name);
                            writer.WriteAttributeString("type", GetXSDType(pdata.Type));
                            writer.WriteEndElement();
                        }
                    }
                }

                // A one-way atom gets here only because it has output parameters, and it never
                // receives a Result element.
                if (!atom.OneWay)
                {
                    if (atom.ReturnDataSet)
                    {
                        // The DataSet shape comes from the atom's generator named by
                        // Resources.WebServiceGenerator. When the lookup gives no
                        // WebServiceGeneratorData, the as cast yields null and DiffGram is used.
                        WebServiceGeneratorData wsgen = atom.Generators.Get(Resources.WebServiceGenerator) as WebServiceGeneratorData;
                        WebServiceDataSetType type;
                        if (wsgen == null)
                        {
                            //default to DiffGram
                            type = WebServiceDataSetType.DiffGram;
                        }
                        else
                        {
                            type = wsgen.DataSetType;
                        }
                        // The Result element is optional (minOccurs 0), unlike the parameters.
                        writer.WriteStartElement("s:element");
                        writer.WriteAttributeString("minOccurs", "0");
                        writer.WriteAttributeString("maxOccurs", "1");
                        writer.WriteAttributeString("name", atom.Name + "Result");

                        writer.WriteStartElement("s:complexType");
                        // DiffGram gives a sequence of a reference to s:schema followed by s:any;
                        // any other type gives a mixed complexType holding only s:any.
                        if (type == WebServiceDataSetType.DiffGram)
                        {
                            writer.WriteStartElement("s:sequence");
                            writer.WriteStartElement("s:element");
                            writer.WriteAttributeString("ref", "s:schema");
                            writer.WriteEndElement();
                            writer.WriteStartElement("s:any");
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                        else
                        {
                            writer.WriteAttributeString("mixed", "true");
                            writer.WriteStartElement("s:sequence");
                            writer.WriteStartElement("s:any");
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                        // Closes the Result complexType; the next call closes the Result element.
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }
                }

                // Closes the sequence, then the complexType and the response element.
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Maps parameter types onto XML Schema built-in types under the s prefix. Char and any
        /// value not listed fall back to s:string, and Byte maps to the unsigned XSD byte.
        /// </summary>
        private static string GetXSDType(ParameterTypeType type)
        {
            switch (type)
            {
                case ParameterTypeType.Boolean:
                    return "s:boolean";

                case ParameterTypeType.Binary:
                    return "s:base64Binary";

                case ParameterTypeType.Byte:
                    return "s:unsignedByte";

                case ParameterTypeType.Char:
                    return "s:string";

                case ParameterTypeType.DateTime:
                    return "s:dateTime";

                case ParameterTypeType.Decimal:
                    return "s:decimal";

                case ParameterTypeType.Double:
                    return "s:double";

                case ParameterTypeType.Float:
                    return "s:float";

                case ParameterTypeType.Int16:
                    return "s:short";

                case ParameterTypeType.Int32:
                    return "s:int";

                case ParameterTypeType.Int64:
                    return "s:long";

                case ParameterTypeType.String:
                default:
                    return "s:string";
            }
        }

        /// <summary>
        /// Messages are written straight under wsdl:definitions with no wrapper. Each has one part
        /// named parameters that points at the request or response element.
        /// </summary>
        private static void WSDLMessage(ServiceProviderData data, XmlWriter writer)
        {
            foreach (AtomData atom in data.Atoms)
            {
                if (atom.IsWebService)
                {
                    writer.WriteStartElement("wsdl:message");
                    writer.WriteAttributeString("name", atom.Name + "SoapIn");
                    writer.WriteStartElement("wsdl:part");
                    writer.WriteAttributeString("name", "parameters");
                    writer.WriteAttributeString("element", "tns:" + atom.Name);
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    if (!atom.OneWay || atom.HasOutputParameters())
                    {
                        writer.WriteStartElement("wsdl:message");
                        writer.WriteAttributeString("name", atom.Name + "SoapOut");
                        writer.WriteStartElement("wsdl:part");
                        writer.WriteAttributeString("name", "parameters");
                        writer.WriteAttributeString("element", "tns:" + atom.Name + "Response");
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                }
            }
        }

        /// <summary>
        /// Writes a single port type named ServiceName + Soap, whose operations point at the SoapIn
        /// and SoapOut messages by name.
        /// </summary>
        private static void WSDLPortType(ServiceProviderData data, XmlWriter writer)
        {
            writer.WriteStartElement("wsdl:portType");
            writer.WriteAttributeString("name", data.ServiceName + "Soap");

            foreach (AtomData atom in data.Atoms)
            {
                if (atom.IsWebService)
                {
                    writer.WriteStartElement("wsdl:operation");
                    writer.WriteAttributeString("name", atom.Name);
                    writer.WriteStartElement("wsdl:input");
                    writer.WriteAttributeString("message", "tns:" + atom.Name + "SoapIn");
                    writer.WriteEndElement();

                    if (!atom.OneWay || atom.HasOutputParameters())
                    {
                        writer.WriteStartElement("wsdl:output");
                        writer.WriteAttributeString("message", "tns:" + atom.Name + "SoapOut");
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
        }

        private static void WSDLBinding(ServiceProviderData data, XmlWriter writer)
        {
            // The binding reuses the port type's name and refers to it through its type attribute,
            // declaring SOAP over HTTP in document style.
            writer.WriteStartElement("wsdl:binding");
            writer.WriteAttributeString("name", data.ServiceName + "Soap");
            writer.WriteAttributeString("type", "tns:" + data.ServiceName + "Soap");

            writer.WriteStartElement("soap:binding");
            writer.WriteAttributeString("transport", "http://schemas.xmlsoap.org/soap/http");
            writer.WriteAttributeString("style", "document");
            writer.WriteEndElement();

            foreach (AtomData atom in data.Atoms)
            {
                if (atom.IsWebService)
                {
                    writer.WriteStartElement("wsdl:operation");
                    writer.WriteAttributeString("name", atom.Name);

                    // Documentation is added only for a non-empty description. The element has no
                    // prefix, so its namespace is set through a default xmlns attribute.
                    if (atom.Description != null && atom.Description.Length > 0)
                    {
                        writer.WriteStartElement("documentation");
                        writer.WriteAttributeString("xmlns", "http://schemas.xmlsoap.org/wsdl/");
                        writer.WriteString(atom.Description);
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement("soap:operation");
                    // soapAction is the bare atom name, and both directions use literal bodies to
                    // match the document-style schema elements.
                    writer.WriteAttributeString("soapAction", atom.Name);
                    writer.WriteAttributeString("style", "document");
                    writer.WriteEndElement();

                    writer.WriteStartElement("wsdl:input");
                    writer.WriteStartElement("soap:body");
                    writer.WriteAttributeString("use", "literal");
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    if (!atom.OneWay || atom.HasOutputParameters())
                    {
                        writer.WriteStartElement("wsdl:output");
                        writer.WriteStartElement("soap:body");
                        writer.WriteAttributeString("use", "literal");
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
        }

        private static void WSDLService(ServiceProviderData data, XmlWriter writer)
        {
            writer.WriteStartElement("wsdl:service");
            writer.WriteAttributeString("name", data.ServiceName);

            // Always written, even though it stays empty.
            writer.WriteStartElement("documentation");
            writer.WriteAttributeString("xmlns", "http://schemas.xmlsoap.org/wsdl/");
            writer.WriteEndElement();

            writer.WriteStartElement("wsdl:port");
            writer.WriteAttributeString("name", data.ServiceName + "Soap");
            writer.WriteAttributeString("binding", "tns:" + data.ServiceName + "Soap");

            writer.WriteStartElement("soap:address");
            writer.WriteAttributeString("location", String.Format(@"{0}://{1}{2}:{3}{4}/{5}.ws",
                data.Protocol,
                data.Computer,
                data.Domain.Length > 0 ? "." + data.Domain : "",
                data.Port,
                data.Path,
                data.ServiceName));
            writer.WriteEndElement();

            writer.WriteEndElement();

            writer.WriteEndElement();
        }
    }
}
