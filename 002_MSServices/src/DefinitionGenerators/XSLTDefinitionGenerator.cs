/*
 * Writes a service definition by running the configured XSLT over a configuration file after
 * base.Write has run. The transform gets the service name and the request's remaining parameters
 * as XSLT parameters, and its output goes to the base generator's StreamWriter.
 */
using System.Xml;
using System.Xml.Xsl;
using System.Collections.Specialized;

using MS.Services.Configuration;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

using CYVALIX.EnterpriseLibrary.XSLTManager;

namespace MS.Services.DefinitionGenerators
{
	[ConfigurationElementType(typeof(XSLTDefinitionGeneratorData))]
	public class XSLTDefinitionGenerator : BaseDefinitionGenerator
	{
		private XSLTManager xslt;

		public XSLTDefinitionGenerator(DefinitionGeneratorData data)
			: base(data)
		{
			// The data must be an XSLTDefinitionGeneratorData; its XsltName picks the manager once
			// per generator, and that manager is reused on every Write.
			xslt = XSLTFactory.GetXSLTManager((data as XSLTDefinitionGeneratorData).XsltName);
		}

		public override void Write(IBriteZaContext context, NameValueCollection parameters, string configFileName)
		{
			base.Write(context, parameters, configFileName);

			var xsltArgList = new XsltArgumentList();
			// Added with an empty namespace URI, so the stylesheet refers to it as a plain
			// parameter named service.
			xsltArgList.AddParam("service", "", context.ServiceName);

			// Every request parameter becomes an XSLT parameter except the one selecting the
			// definition language and "service", which is always the service's name.
			for (int i = 0; i < parameters.Count; i++)
			{
				string key = parameters.GetKey(i);
				if (key != Properties.Resources.RequestParameterDefinitionLanguage && key != "service")
					xsltArgList.AddParam(key, "", parameters.Get(i));
			}

			using (XmlReader reader = XmlReader.Create(configFileName))
			using (XmlTextWriter writer = new XmlTextWriter(StreamWriter))
				xslt.Transform(reader, xsltArgList, writer);
		}
	}
}
