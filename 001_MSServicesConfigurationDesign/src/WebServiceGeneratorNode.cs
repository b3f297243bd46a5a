namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// WebService Generator Node (Operation_XML)
	/// </summary>
	[Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ImageAttribute( typeof( WebServiceGeneratorNode ) )]
	public class WebServiceGeneratorNode : GeneratorNode
	{
		/// <summary>
		/// Extension and MIME type are fixed when the node is created from its data and are
		/// read-only in the grid. Only DataSetType can be edited.
		/// </summary>
		private string extension;
		private string mimeType;
		private MS.Services.WebServiceDataSetType dataSetType;

		/// <summary>
		/// Initializes a new instance of the <see cref="WebServiceGeneratorNode"/> class.
		/// </summary>
		public WebServiceGeneratorNode() : this( new WebServiceGeneratorData( Properties.Resources.WebServiceGenerator ) )
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WebServiceGeneratorNode"/> class.
		/// </summary>
		/// <param name="data">Text Generator Data</param>
		public WebServiceGeneratorNode( WebServiceGeneratorData data )
			: base( data )
		{
			this.extension = data.Extension;
			this.mimeType = data.MimeType;
			this.dataSetType = data.DataSetType;
		}

		/// <summary>
		/// The file extension for the dataset output (ex. ds for xml, rs for rss, swp for mime as a webservice proxy)
		/// </summary>
		[Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRDescriptionAttribute( "WebServiceGeneratorExtensionDescription", typeof( Properties.Resources ) )]
		[Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRCategoryAttribute( "CategoryGeneral", typeof( Properties.Resources ) )]
		[System.ComponentModel.ReadOnly( true )]
		public string Extension
		{
			get
			{
				return this.extension;
			}
		}

		/// <summary>
		/// The MIME type for the dataset output (ex. application/xml, text/xml, application/text, application/soap)
		/// </summary>
		[Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRDescriptionAttribute( "WebServiceGeneratorMimeTypeDescription", typeof( Properties.Resources ) )]
		[Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRCategoryAttribute( "CategoryGeneral", typeof( Properties.Resources ) )]
		[System.ComponentModel.ReadOnly( true )]
		public string MimeType
		{
			get
			{
				return this.mimeType;
			}
		}

		/// <summary>
		/// How the web service dataset is to be represented (XML or Proxy)
		/// </summary>
		[Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRDescriptionAttribute( "WebServiceDataSetType", typeof( Properties.Resources ) )]
		[Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SRCategoryAttribute( "CategoryGeneral", typeof( Properties.Resources ) )]
		public MS.Services.WebServiceDataSetType DataSetType
		{
			get
			{
				return this.dataSetType;
			}
			set
			{
				this.dataSetType = value;
			}
		}

		/// <summary>
		/// Gets the generator data.
		/// </summary>
		/// <value></value>
		public override GeneratorData GeneratorData
		{
			// This builds a fresh data object from the node's current values on every read, so
			// changes to the returned object do not reach the node.
			get
			{
				WebServiceGeneratorData generatorData = new WebServiceGeneratorData( Name );
				generatorData.Extension = this.Extension;
				generatorData.MimeType = this.MimeType;
				generatorData.DataSetType = this.DataSetType;
				return generatorData;
			}
		}
	}
}
