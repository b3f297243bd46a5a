using System.ComponentModel;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Shields;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Base for shield nodes under the shields node; each subclass rebuilds its own ShieldData from
	/// the node's current state. Its first child is the ShieldParametersNode.
	/// </summary>
	[Image(typeof(ShieldNode))]
	[SelectedImage(typeof(ShieldNode))]
	public abstract class ShieldNode : ConfigurationNode
	{
		[Browsable(false)]
		public abstract ShieldData ShieldData { get; }

		protected ShieldNode()
		{
		}

		protected ShieldNode(ShieldData data)
			: base(data.Name)
		{
		}
	}
}
