using System;
using System.ComponentModel;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using System.Windows.Forms;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design.DefinitionGenerators
{

    /// <summary>
    /// Represents the definition of a HELP Definition Generator node in the Configuration Console.
    /// </summary>
    [SelectedImageAttribute(typeof(HELPDefinitionGeneratorNode))]
    [ImageAttribute(typeof(HELPDefinitionGeneratorNode))]
    internal class HELPDefinitionGeneratorNode : DefinitionGeneratorNode
    {

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HELPDefinitionGeneratorNode"/> class.
        /// </summary>
        public HELPDefinitionGeneratorNode() : base(Resources.HELPDefinitionGeneratorNodeName) 
        {
            this.MimeType = "text/html";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HELPDefinitionGeneratorNode"/> class.
        /// </summary>
        public HELPDefinitionGeneratorNode(string name) : base(Resources.HELPDefinitionGeneratorNodeName)
        { 
            this.MimeType = "text/html";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HELPDefinitionGeneratorNode"/> class.
        /// </summary>
        public HELPDefinitionGeneratorNode(HELPDefinitionGeneratorData data)
            : base(data)
        {
            this.MimeType = data.MimeType;
            this.Description = data.Description;
        }

        /// <summary>
        /// Gets the definition generator data corresponding to this node.
        /// </summary>
        public override DefinitionGeneratorData DefinitionGeneratorData
        {
            get
            {
                HELPDefinitionGeneratorData data =
                    new HELPDefinitionGeneratorData(this.Name);
                data.MimeType = this.MimeType;
                data.Description = this.Description;
                return data;
            }
        }
        #endregion

        #region node properties

        /// <summary>
        /// Overridden only to mark the name read-only in the property grid.
        /// </summary>
        [ReadOnlyAttribute(true)]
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

        [ReadOnlyAttribute(true)]
        public string MimeType { get; set; }

        [ReadOnlyAttribute(true)]
        public string Description { get; set; }
        #endregion
    }
}
