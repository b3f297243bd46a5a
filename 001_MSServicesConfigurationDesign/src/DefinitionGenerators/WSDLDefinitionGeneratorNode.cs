/*
 * Design-time node for a WSDL definition generator whose name, MIME type and description are shown
 * read-only. The parameterless and string constructors use the resource name and "text/xml". The
 * data constructor takes the MIME type and description from the data. DefinitionGeneratorData
 * builds a new WSDLDefinitionGeneratorData from the current values.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using MS.Services.Configuration.Design.Properties;
using Microsoft.Practices.EnterpriseLibrary.Configuration;

namespace MS.Services.Configuration.Design.DefinitionGenerators
{
    [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Image(typeof(WSDLDefinitionGeneratorNode))]
    [Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SelectedImage(typeof(WSDLDefinitionGeneratorNode))]
    internal class WSDLDefinitionGeneratorNode : DefinitionGeneratorNode
    {
        public WSDLDefinitionGeneratorNode()
            : base(Resources.WSDLDefinitionGeneratorNodeName)
        {
            this.MimeType = "text/xml";
        }

        public WSDLDefinitionGeneratorNode(string name)
            : base(Resources.WSDLDefinitionGeneratorNodeName)
        {
            this.MimeType = "text/xml";
        }

        /// <summary>
        /// The name comes from the data through the base constructor, and the MIME type is taken as
        /// given with no "text/xml" default.
        /// </summary>
        public WSDLDefinitionGeneratorNode(WSDLDefinitionGeneratorData data)
            : base(data)
        {
            this.MimeType = data.MimeType;
            this.Description = data.Description;
        }

        /// <summary>
        /// ReadOnly affects only the property grid; the setter still works from code.
        /// </summary>
        [global::System.ComponentModel.ReadOnlyAttribute(true)]
        public override String Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        [global::System.ComponentModel.ReadOnlyAttribute(true)]
        public string MimeType { get; set; }

        [global::System.ComponentModel.ReadOnlyAttribute(true)]
        public string Description { get; set; }

        public override DefinitionGeneratorData DefinitionGeneratorData
        {
            get
            {
                // A new data object is built on each read, so changing it does not alter the node.
                WSDLDefinitionGeneratorData data = new WSDLDefinitionGeneratorData(this.Name);
                data.MimeType = this.MimeType;
                data.Description = this.Description;
                return data;
            }
        }
    }
}
