using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using System.ComponentModel.Design;

namespace MS.Services.Configuration.Design
{
  /// <summary>
  /// Represents the configuration of a <see cref="JSONGeneratorData"/>.
  /// </summary>
  [ImageAttribute(typeof(JSONGeneratorNode))]
  public class JSONGeneratorNode : GeneratorNode
  {
    /// <summary>
    /// Extension and mime type have no setters, so they keep whatever the data supplied at
    /// construction.
    /// </summary>
    private bool indentation;
    private string extension;
    private string mimeType;
    private RequestMethod requestMethod;
    private bool mapFieldsToRecords;

    /// <summary>
    /// Initialize a new instance of the <see cref="JSONGeneratorNode"/> class.
    /// </summary>
    public JSONGeneratorNode() :
      this(new JSONGeneratorData(Properties.Resources.JSONGenerator))
    {
      this.indentation = false;
      this.requestMethod = RequestMethod.Post;
      this.mapFieldsToRecords = false;
    }

    /// <summary>
    /// Initialize a new instance of the <see cref="JSONGeneratorNode"/> class with the given data.
    /// </summary>
    /// <param name="data">The generator configuration data.</param>
    public JSONGeneratorNode(JSONGeneratorData data)
      : base(data)
    {
      // Extension and mime type are copied only here; for a new node they come from the default
      // JSONGeneratorData.
      this.indentation = data.Indentation;
      this.extension = data.Extension;
      this.mimeType = data.MimeType;
      this.requestMethod = data.RequestMethod;
      this.mapFieldsToRecords = data.MapFieldsToRecords;
    }

    /// <summary>
    /// Gets or sets whether the output is indented.
    /// </summary>
    [SRDescription("JSONGeneratorIndentation", typeof(Properties.Resources))]
    [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
    public bool Indentation
    {
      get { return this.indentation; }
      set { this.indentation = value; }
    }

    /// <summary>
    /// Gets the file extension of the output.
    /// </summary>
    [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
    [System.ComponentModel.ReadOnly(true)]
    [SRDescription("JSONGeneratorExtensionDescription", typeof(Properties.Resources))]
    public string Extension
    {
      get { return this.extension; }
    }

    /// <summary>
    /// Gets the mime type of the output.
    /// </summary>
    [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
    [System.ComponentModel.ReadOnly(true)]
    [SRDescription("JSONGeneratorMimeTypeDescription", typeof(Properties.Resources))]
    public string MimeType
    {
      get { return this.mimeType; }
    }

    /// <summary>
    /// Gets or sets the request method.
    /// </summary>
    [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
    [SRDescription("JSONGeneratorRequestMethod", typeof(Properties.Resources))]
    public RequestMethod RequestMethod
    {
      get { return this.requestMethod; }
      set { this.requestMethod = value; }
    }

    [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
    [SRDescription("JSONGeneratorMapFieldsToRecords", typeof(Properties.Resources))]
    public bool MapFieldsToRecords
    {
      get { return this.mapFieldsToRecords; }
      set { this.mapFieldsToRecords = value; }
    }

    /// <summary>
    /// Gets the <see cref="JSONGeneratorData"/> that represents this node.
    /// </summary>
    public override GeneratorData GeneratorData
    {
      // Builds a fresh data object on each read, carrying the read-only extension and mime type
      // back unchanged.
      get
      {
        JSONGeneratorData data = new JSONGeneratorData(this.Name);
        data.MapFieldsToRecords = this.MapFieldsToRecords;
        data.Extension = this.Extension;
        data.MimeType = this.MimeType;
        data.Indentation = this.Indentation;
        data.RequestMethod = this.RequestMethod;

        return data;
      }
    }
  }
}
