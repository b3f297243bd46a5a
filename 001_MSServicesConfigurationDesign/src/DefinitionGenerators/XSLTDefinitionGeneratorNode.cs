/*
 * Design-time node for a definition generator driven by a named XSLT, with mime type defaulting to
 * text/plain. The constructors either take the resource default name and that mime type, or copy
 * mime type, XSLT name and description from data. DefinitionGeneratorData copies all of them into
 * a new data object on each read.
 */
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design.DefinitionGenerators
{
    [Image(typeof(XSLTDefinitionGeneratorNode))]
    [SelectedImage(typeof(XSLTDefinitionGeneratorNode))]
    internal class XSLTDefinitionGeneratorNode :
        DefinitionGeneratorNode
    {
        public XSLTDefinitionGeneratorNode()
			: base(Resources.XSLTDefinitionGeneratorNodeName)
        {
            this.MimeType = "text/plain";
        }
		/// <summary>
		/// The name argument is not used; the node always takes the resource default name.
		/// </summary>
		public XSLTDefinitionGeneratorNode(string name)
            : base(Resources.XSLTDefinitionGeneratorNodeName) 
        {
            this.MimeType = "text/plain";
        }
        public XSLTDefinitionGeneratorNode(XSLTDefinitionGeneratorData data) : base(data)
        {
            this.MimeType = data.MimeType;
            this.XsltName = data.XsltName;
            this.Description = data.Description;
        }

        /// <summary>
        /// Only the data constructor sets XsltName, so a new node starts with it null, and Required
        /// reports it until the user fills it in.
        /// </summary>
        [SRCategory("CategoryGeneral", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [Required]
        [SRDescription("XSLTDefinitionGeneratorXsltNameDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]        
        public string XsltName {get;set;}
                
        public override DefinitionGeneratorData DefinitionGeneratorData
        {
            get
            {
                XSLTDefinitionGeneratorData generatorData = new XSLTDefinitionGeneratorData(this.Name);
                generatorData.MimeType = this.MimeType;
                generatorData.XsltName = this.XsltName;
                generatorData.Description = this.Description;
                return generatorData;
            }
        }
        [Required]
        public string MimeType { get; set; }
        [Required]
        public string Description { get; set; }
    }
}
