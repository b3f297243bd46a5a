/*
 * Design-time node for an XML-RPC generator. Extension and MimeType come only from the data given
 * to the constructor and are shown read-only with no setter, while indentation and the integer
 * type can be edited. GeneratorData copies all four values into a new XMLRPCGeneratorData named
 * after the node.
 */
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Generators;
using System.ComponentModel;
using MS.Services.Generators.JSONClasses;
using MS.Services.Configuration.Design.Properties;
using MS.Services.Generators.XMLRPCClasses;
using System.Drawing.Design;
using System.Security.Cryptography;
using Microsoft.Practices.EnterpriseLibrary.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using System.Windows.Forms;
using System.Drawing;

namespace MS.Services.Configuration.Design
{
    /// <summary>
	/// A <see cref="ConfigurationNode"/> that represents an XML-RPC generator in the configuration hierarchy.
	/// </summary>
    [Image(typeof(XMLRPCGeneratorNode))]
    public class XMLRPCGeneratorNode : GeneratorNode
    {
		#region Constructors
        /// <summary>
        /// The chained constructor runs first and takes values from the default data. This body
        /// then sets indentation to false and the integer type to Int whatever that data held.
        /// </summary>
        public XMLRPCGeneratorNode()
            : this(new XMLRPCGeneratorData(Resources.XMLRPCGenerator))
        {
            this.indentation = false;
            intTypeString = XMLRPCIntType.Int;
        }

        public XMLRPCGeneratorNode(XMLRPCGeneratorData data)
            : base(data)
        {
            // Extension and MimeType have no setters, so this constructor is the only place they
            // get their values.
            this.indentation = data.Indentation;
            this.intTypeString = data.IntTypeString;
            this.extension = data.Extension;
            this.mimeType = data.MimeType;
        }
		#endregion

		#region Properties
        private bool indentation;
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("JSONGeneratorIndentation", typeof(Resources))]
        public bool Indentation
        {
            get { return indentation; }
            set { indentation = value; }
        }

        /// <summary>
        /// With no setter, ReadOnly here only matches what the code already enforces.
        /// </summary>
        string extension;
        [SRDescription("XMLRPCGeneratorExtensionDescription", typeof(Resources))]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [ReadOnly(true)]
        public string Extension
        {
            get { return extension; }
        }

        string mimeType;
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("XMLRPCGeneratorMimeTypeDescription", typeof(Resources))]
        [ReadOnly(true)]
        public string MimeType
        {
            get { return mimeType; }
        }

        /// <summary>
        /// Enum value selecting the XML-RPC integer type; the parameterless constructor forces it
        /// to Int.
        /// </summary>
        XMLRPCIntType intTypeString;
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("XMLRPCGeneratorRequestMethod", typeof(Resources))]
        public XMLRPCIntType IntTypeString
        {
            get { return intTypeString; }
            set { intTypeString = value; }
        }
        #endregion
 
        public override GeneratorData GeneratorData
        {
            get
            {
                // A new data object is built on each read, named after the node, so the read-only
                // extension and MIME type pass through unchanged.
                XMLRPCGeneratorData generatorData = new XMLRPCGeneratorData(this.Name);
                generatorData.Extension = this.Extension;
                generatorData.MimeType = this.MimeType;
                generatorData.Indentation = this.Indentation;
                generatorData.IntTypeString = this.IntTypeString;
                return generatorData;
            }
        }
    }
}
