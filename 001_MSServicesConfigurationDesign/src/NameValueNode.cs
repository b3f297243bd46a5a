/*
 * Design-time node that pairs a name with a mapping value and emits both as a NameValueData; the
 * name doubles as an RSSItemField member, read and written through the RSSItem property.
 */
using System;

using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Represents the configuration of a <see cref="NameValueData"/>.
	/// </summary>
  [ImageAttribute(typeof(NameValueNode))]
  [SelectedImageAttribute(typeof(NameValueNode))]
	internal class NameValueNode : ConfigurationNode
	{
		private string mappingValue;

		public NameValueNode()
			: this(new NameValueData(Properties.Resources.DefaultNameValueNodeName))
		{
		}

		public NameValueNode(NameValueData data)
			: base(data.Name)
		{
			this.mappingValue = data.Value;
		}

		[System.ComponentModel.ReadOnly(true)]
		public override string Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

    [SRDescription("RSSItemDescription", typeof(Properties.Resources))]
    [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
    public MS.Services.RSSItemField RSSItem
    {
      get 
      {
        // Enum.Parse here is case-sensitive and throws ArgumentException when Name is neither a
        // member name nor a number of RSSItemField.
        return (MS.Services.RSSItemField)Enum.Parse(typeof(MS.Services.RSSItemField), this.Name); 
      }
      set 
      {
        // Writing RSSItem renames the node to the member's name, which is how the name changes in
        // the grid while Name itself shows read-only.
        this.Name = value.ToString();      
      }
    }

		[SRDescription("NameValueValueDescription", typeof(Properties.Resources))]
    [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
		public string MappingValue
		{
			get { return this.mappingValue; }
			set { this.mappingValue = value; }
		}

		/// <summary>
		/// Gets the <see cref="NameValueData"/> that represents this node.
		/// </summary>
    [System.ComponentModel.Browsable(false)]
		public NameValueData NameValueData
		{
			get 
			{
				return new NameValueData(this.Name, this.MappingValue); 
			}
		}
	}
}
