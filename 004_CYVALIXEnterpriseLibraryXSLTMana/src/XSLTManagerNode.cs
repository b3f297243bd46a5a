/*
 * Represents one XSLT manager in the designer tree. It copies the values of an XSLTManagerData
 * into its own fields, shows them as required properties in the General category, and builds a new
 * XSLTManagerData from the current values when XSLTManagerData is read.
 * XSLTManagerSettingsNodeBuilder creates these nodes when loading. XSLTManagerSettingsBuilder
 * reads them back when saving.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing.Design;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using CYVALIX.EnterpriseLibrary.XSLTManager;
using Properties = global::XSLTManager.Configuration.Design.Properties;

namespace CYVALIX.EnterpriseLibrary.XSLTManager.Configuration.Design
{
    internal class XSLTManagerNode : ConfigurationNode
    {
        /// <summary>
        /// The fields hold the edited values independently of the data object passed in, so edits
        /// never reach that object.
        /// </summary>
        private bool debug;
        private bool enableDocumentFunction;
        private bool enableScript;
        private string url;
        private string mimeType;

        /// <summary>
        /// The parameterless constructor, used by the add command, starts from a data object named
        /// with the default manager name from resources.
        /// </summary>
        public XSLTManagerNode()
            : this(new XSLTManagerData(Properties.Resources.DefaultXSLTManagerName))
        {
        }

        public XSLTManagerNode(XSLTManagerData xsltManagerData)
            : base(xsltManagerData == null ? Properties.Resources.DefaultXSLTManagerNodeName : xsltManagerData.Name)
        {
            // The base constructor runs first. It gets a fallback name for null input so that this
            // check can raise ArgumentNullException and not a NullReferenceException.
            if (xsltManagerData == null)
            {
                throw new ArgumentNullException("xsltManagerData");
            }

            this.debug = xsltManagerData.Debug;
            this.enableDocumentFunction = xsltManagerData.EnableDocumentFunction;
            this.enableScript = xsltManagerData.EnableScript;
            this.url = xsltManagerData.Url;
            this.mimeType = xsltManagerData.MimeType;
        }

        /// <summary>
        /// Required makes the designer's validation flag the property when it is unset.
        /// SRDescription takes its text from the resource key named in the attribute.
        /// </summary>
        [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
        [SRDescription("Debug", typeof(Properties.Resources))]
        [Required]
        public bool Debug
        {
            get { return this.debug; }
            set { this.debug = value; }
        }

        [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
        [SRDescription("URL", typeof(Properties.Resources))]
        [Required]
        public string Url
        {
            get { return this.url; }
            set { this.url = value; }
        }

        [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
        [SRDescription("MimeType", typeof(Properties.Resources))]
        [Required]
        public string MimeType
        {
            get { return this.mimeType; }
            set { this.mimeType = value; }
        }

        [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
        [SRDescription("EnableScript", typeof(Properties.Resources))]
        [Required]
        public bool EnableScript
        {
            get { return this.enableScript; }
            set { this.enableScript = value; }
        }

        [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
        [SRDescription("EnableDocumentFunction", typeof(Properties.Resources))]
        [Required]
        public bool EnableDocumentFunction
        {
            get { return this.enableDocumentFunction; }
            set { this.enableDocumentFunction = value; }
        }

        /// <summary>
        /// Browsable(false) keeps this property out of the property grid, since it is only a
        /// conversion for saving.
        /// </summary>
        [Browsable(false)]
        public XSLTManagerData XSLTManagerData
        {
            get
            {
                // Using the node's current Name means a rename in the designer is carried into the
                // saved entry, and that name is what XSLTManagerSettingsNodeBuilder compares with
                // the stored default.
                XSLTManagerData xsltManagerData = new XSLTManagerData(this.Name);
                xsltManagerData.Debug = this.debug;
                xsltManagerData.Url = this.url;
                xsltManagerData.EnableScript = this.enableScript;
                xsltManagerData.EnableDocumentFunction = this.enableDocumentFunction;
                xsltManagerData.MimeType = this.mimeType;

                return xsltManagerData;
            }
        }
    }
}
