/*
 * Editing node for the JavaScript definition generator. It carries a MIME type and a description,
 * both shown read-only in the property grid, and a read-only name. The parameterless and
 * name-taking constructors use the resource name and set the JavaScript MIME type. The data
 * constructor copies both values from JSDLDefinitionGeneratorData, and DefinitionGeneratorData
 * turns the node back into new data with the same name, MIME type and description.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design.DefinitionGenerators
{
    /// <summary>
    /// Represents the information required to edit a <see cref="DefinitionGeneratorNode"/> in the Configuration Tool.
    /// </summary>
    [Image(typeof(JSDLDefinitionGeneratorNode))]
    [SelectedImage(typeof(JSDLDefinitionGeneratorNode))]
    internal class JSDLDefinitionGeneratorNode : DefinitionGeneratorNode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JSDLDefinitionGeneratorNode"/> class.
        /// </summary>
        public JSDLDefinitionGeneratorNode() : base(Resources.JSDLDefinitionGeneratorNodeName)
        {
            // New nodes get this fixed MIME type, and Description stays null.
            this.MimeType = "application/x-javascript";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JSDLDefinitionGeneratorNode"/> class.
        /// </summary>
        public JSDLDefinitionGeneratorNode(string name) : base(Resources.JSDLDefinitionGeneratorNodeName)
        {
            this.MimeType = "application/x-javascript";
        }
     
        /// <summary>
        /// Initializes a new instance of the <see cref="JSDLDefinitionGeneratorNode"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public JSDLDefinitionGeneratorNode(JSDLDefinitionGeneratorData data) : base(data)
        {
            // Both values come from data, so a loaded node keeps whatever MIME type was stored
            // instead of the fixed default.
            this.MimeType = data.MimeType;
            this.Description = data.Description;
        }


        /// <summary>
        /// Gets the <see cref="DefinitionGeneratorData"/> object to serialize.
        /// </summary>
        public override DefinitionGeneratorData DefinitionGeneratorData
        {
            get
            {
                // A new object is built on every read, using the node's current name.
                JSDLDefinitionGeneratorData data = new JSDLDefinitionGeneratorData(Name);
                data.MimeType = MimeType;
                data.Description = Description;
                return data;
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        [ReadOnly(true)]
        public override string Name
        {
            // Both accessors only pass through to the base, so the override's sole effect is that
            // the ReadOnly attribute applies to the name in the grid.
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        /// <summary>
        /// Gets the MIME type , this generator maps.
        /// </summary>
        /// <value>The type of the MIME.</value>
        [ReadOnly(true)]
        public string MimeType { get; set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        [ReadOnly(true)]
        public string Description { get; set; }

    }
}
