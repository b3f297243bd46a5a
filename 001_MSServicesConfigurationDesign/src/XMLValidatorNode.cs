using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

namespace MS.Services.Configuration.Design
{
  /// <summary>
	/// Represents the configuration of a <see cref="XMLValidatorData"/>.
	/// </summary>
  [ImageAttribute(typeof(XMLValidatorNode))]
	public class XMLValidatorNode : ValidatorNode
	{
    /// <summary>
    /// Copied from the data at construction; edits here reach configuration only through
    /// ValidatorData.
    /// </summary>
    private int expires; 
    private string xmlUrl;
    private string xpath;

    /// <summary>
		/// Initialize a new instance of the <see cref="XMLValidatorNode"/> class.
		/// </summary>
		public XMLValidatorNode() : this(new XMLValidatorData(Properties.Resources.XMLValidator))
		{
		}

		/// <summary>
		/// Initialize a new instance of the <see cref="XMLValidatorNode"/> class with the given data.
		/// </summary>
		/// <param name="data">The validator configuration data.</param>
		public XMLValidatorNode(XMLValidatorData data)
			: base(data)
		{
			this.expires = data.Expires;
			this.xmlUrl = data.XmlUrl;
      this.xpath = data.XPath;
		}

		/// <summary>
		/// Gets or sets the expiration value.
		/// </summary>
		[SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		[SRDescription("XMLValidatorNodeExpires", typeof(Properties.Resources))]
		public int Expires
		{
			get { return this.expires; }
			set { this.expires = value; }
		}

		/// <summary>
		/// Gets or sets the url of the xml document.
		/// </summary>
		[SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		[SRDescription("XMLValidatorNodeXmlUrl", typeof(Properties.Resources))]
		public string XmlUrl
		{
			get { return this.xmlUrl; }
			set { this.xmlUrl = value; }
		}

    /// <summary>
		/// Gets or sets the XPath expression.
		/// </summary>
		[SRDescription("XMLValidatorNodeXPath", typeof(Properties.Resources))]
    [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		public string XPath
		{
			get { return this.xpath; }
			set { this.xpath = value; }
		}

		/// <summary>
		/// Gets the <see cref="XMLValidatorData"/> that represents this node.
		/// </summary>
		public override ValidatorData ValidatorData
		{
			// Builds a new data object on every read, so changes to the returned object do not
			// flow back into the node.
			get 
			{
        return new XMLValidatorData(this.Name) 
                { 
                  Expires = this.expires,
                  XmlUrl = this.xmlUrl,
                  XPath = this.xpath
                };
      }
		}
	}
}
