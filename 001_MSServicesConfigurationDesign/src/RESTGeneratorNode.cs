using System;
using System.ComponentModel;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Represents a REST Generator in the configuration tool.
    /// </summary>
    [Image(typeof(RESTGeneratorNode))]
    public class RESTGeneratorNode : GeneratorNode
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="RESTGeneratorNode"/> class with default values.
        /// </summary>
        public RESTGeneratorNode() : this(new RESTGeneratorData(Resources.RESTGenerator)) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RESTGeneratorNode"/> class with a 
        /// configuration source.
        /// </summary>
        /// <param name="data">The <see cref="RESTGeneratorData"/> to initialize this node with.</param>
        public RESTGeneratorNode(RESTGeneratorData data)
            : base(data)
        {
            // Extension and MimeType have private setters, so these values come only from the data
            // and are shown read-only in the grid.
            this.Extension = data.Extension;
            this.MimeType = data.MimeType;
            this.DescriptionUrl = data.DescriptionUrl;
            this.XsltManagerName = data.XsltManagerName;
        }

        /// <summary>
        /// Gets the file extension for the Generator
        /// </summary>
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("RESTGeneratorExtensionDescription", typeof(Resources))]
        [ReadOnly(true)]
        public string Extension
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the mimetype for the Generator
        /// </summary>
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("RESTGeneratorMimeTypeDescription", typeof(Resources))]
        [ReadOnly(true)]
        public string MimeType
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets/Sets the Reference Url to be used in the Documentation.
        /// </summary>
        [SRDescription("RESTDescriptionUrl", typeof(Resources))]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        public string DescriptionUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the name of the XSLT manager used by the Generator.
        /// </summary>
        [SRDescription("RESTGeneratorXSLTManagerNameDescription", typeof(Resources))]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        public string XsltManagerName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the associated <see cref="GeneratorData"/> for this node.
        /// </summary>
        public override GeneratorData GeneratorData
        {
            get
            {
                // Built fresh from the current properties on each read, so edits made after a read
                // need another read to be seen.
                var generatorData = new RESTGeneratorData(Name);
                generatorData.Extension = Extension;
                generatorData.MimeType = MimeType;
                // An empty manager name is saved as null rather than as an empty string; a null
                // from the data is shown as null too.
                generatorData.XsltManagerName = String.IsNullOrEmpty(XsltManagerName) ? null : XsltManagerName;
                generatorData.DescriptionUrl = DescriptionUrl;            

                return generatorData;
            }
        }
    }
}
