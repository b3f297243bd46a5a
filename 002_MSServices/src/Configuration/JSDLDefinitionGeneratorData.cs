/*
 * Configuration element for the JavaScript definition generator. Its MimeType and Description are
 * fixed, and building is routed to JSDLDefinitionGeneratorAssembler.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.DefinitionGenerators;

namespace MS.Services.Configuration
{
	[Assembler(typeof(JSDLDefinitionGeneratorAssembler))]
	public class JSDLDefinitionGeneratorData : DefinitionGeneratorData
	{
		public JSDLDefinitionGeneratorData()
		{
		}

		public JSDLDefinitionGeneratorData(string name) 
			: base(name, typeof(DefinitionGenerators.JSDLDefinitionGenerator)) 
		{
		}

		/// <summary>
		/// The setter is empty, so text/plain stays fixed and assignments are silently ignored.
		/// </summary>
		public override string MimeType
		{
			get { return "text/plain"; }
			set { }
		}

		public override string Description
		{
			get { return "Javascript definition file."; }
			set { }
		}
	}
}
