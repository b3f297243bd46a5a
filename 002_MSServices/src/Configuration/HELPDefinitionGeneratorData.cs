/*
 * Configuration element for the HTML help definition generator. Its MimeType and Description are
 * fixed, and building is routed to HELPDefinitionGeneratorAssembler.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.DefinitionGenerators;

namespace MS.Services.Configuration
{
	[Assembler(typeof(HELPDefinitionGeneratorAssembler))]
	public class HELPDefinitionGeneratorData : DefinitionGeneratorData
	{
		public HELPDefinitionGeneratorData()
		{
		}

		public HELPDefinitionGeneratorData(string name) 
			: base(name, typeof(DefinitionGenerators.HELPDefinitionGenerator)) 
		{
		}

		/// <summary>
		/// The setter is empty, so configuration or code cannot change text/html, and assignments
		/// are silently ignored.
		/// </summary>
		public override string MimeType
		{
			get { return "text/html"; }
			set { }
		}

		public override string Description
		{
			get { return "HTML help documenttation."; }
			set { }
		}
	}
}
