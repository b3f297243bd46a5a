using System.ComponentModel;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Node in the BriteZa Shield Hierarchy
	/// </summary>
	[Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ImageAttribute( typeof( ShieldsNode ) )]
	[Microsoft.Practices.EnterpriseLibrary.Configuration.Design.SelectedImageAttribute( typeof( ShieldsNode ) )]
	public class ShieldsNode : Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ConfigurationNode
	{
		/// <summary>
		/// Creates a new instance of <see cref="ShieldsNode"/>
		/// </summary>
		public ShieldsNode() : base(Properties.Resources.ShieldsNodeName)
		{
		}

		/// <summary>
		/// Gets or Sets the Name
		/// </summary>
		[ReadOnly(true)]
		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		} 

	}
}
