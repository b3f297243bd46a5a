/*
 * Design-time node for a definition generator whose mime type defaults to
 * application/x-javascript. The parameterless and string constructors take the resource default
 * name and that mime type, while the data constructor copies mime type and description.
 * DefinitionGeneratorData copies name, mime type and description back into a new data object on
 * each read.
 */
using System.ComponentModel;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design.DefinitionGenerators
{
    [Image(typeof(ASDLDefinitionGeneratorNode))]
    [SelectedImage(typeof(ASDLDefinitionGeneratorNode))]
    internal class ASDLDefinitionGeneratorNode :
        DefinitionGeneratorNode
    {
        public ASDLDefinitionGeneratorNode()
			: base(Resources.ASDLDefinitionGeneratorNodeName)
        {
            this.MimeType = "application/x-javascript";
        }
		/// <summary>
		/// The name argument is ignored; the node always takes the resource default name.
		/// </summary>
		public ASDLDefinitionGeneratorNode(string name)
            : base(Resources.ASDLDefinitionGeneratorNodeName) 
        {
            this.MimeType = "application/x-javascript";
        }
        public ASDLDefinitionGeneratorNode(ASDLDefinitionGeneratorData data) : base(data)
        {
            this.MimeType = data.MimeType;
            this.Description = data.Description;
        }
		
		public override DefinitionGeneratorData DefinitionGeneratorData
        {
            get
            {
                ASDLDefinitionGeneratorData generatorData = new ASDLDefinitionGeneratorData(this.Name);
                generatorData.MimeType = this.MimeType;
                generatorData.Description = this.Description;
                return generatorData;
            }
        }

        #region ReadOnly Properties

        /// <summary>
        /// ReadOnly only locks the property in the designer grid; the setter still passes values
        /// through to the base node.
        /// </summary>
        [ReadOnly(true)]
        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        [ReadOnly(true)]
        public string MimeType { get; set; }

        /// <summary>
        /// Also read-only in the grid, so mime type and description change only through the
        /// constructors or code.
        /// </summary>
        [ReadOnly(true)]
        public string Description { get; set; }

        #endregion
    }
}
