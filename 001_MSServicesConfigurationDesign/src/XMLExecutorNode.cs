/*
 * Holds an XML executor's file name, XPath and raw-write flag for the console, read from
 * XMLExecutorData when loaded and written into a new XMLExecutorData on each read of ExecutorData.
 */
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Executors;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Executor that reads an XML file and selects its nodes through an XPath; it can be an atom's
	/// single executor.
	/// </summary>
	[ImageAttribute(typeof(XMLExecutorNode))]
	[SelectedImageAttribute(typeof(XMLExecutorNode))]
	internal class XMLExecutorNode : ExecutorNode
	{
		private string xmlName;
		private string xPath;
		private bool writeRaw;

		/// <summary>
		/// A new node starts from data carrying only the default name from resources, so the three
		/// fields take whatever XMLExecutorData holds by default.
		/// </summary>
		public XMLExecutorNode()
			: this(new XMLExecutorData(Properties.Resources.DefaultXMLExecutorName))
		{
		}

		public XMLExecutorNode(XMLExecutorData data)
			: base(data)
		{
			this.xmlName = data.XMLName;
			this.xPath = data.XPath;
			this.writeRaw = data.WriteRaw;
		}

		[SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		[SRDescription("XMLExecutorXMLNameDescription", typeof(Properties.Resources))]
		public string XMLName
		{
			get { return this.xmlName; }
			set { this.xmlName = value; }
		}

		[SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		[SRDescription("XMLExecutorXPathDescription", typeof(Properties.Resources))]
		public string XPath
		{
			get { return this.xPath; }
			set { this.xPath = value; }
		}

		[SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		[SRDescription("XMLExecutorWriteRawDescription", typeof(Properties.Resources))]
		public bool WriteRaw
		{
			get { return this.writeRaw; }
			set { this.writeRaw = value; }
		}

		public override ExecutorData ExecutorData
		{
			get
			{
				// Built from the fields, which the properties only get and set; a fresh object
				// each read means changes to it never reach the node.
				return new XMLExecutorData(this.Name)
				{
					XMLName = this.xmlName,
					XPath = this.xPath,
					WriteRaw = this.writeRaw
				};
			}
		}
	}
}
