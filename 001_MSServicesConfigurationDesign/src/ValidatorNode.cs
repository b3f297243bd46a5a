/*
 * Abstract base for validator nodes: subclasses supply the ValidatorData, and ToString shows the
 * node name.
 */
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

namespace MS.Services.Configuration.Design
{
  [ImageAttribute(typeof(ValidatorNode))]
	public abstract class ValidatorNode : ConfigurationNode
	{
    [System.ComponentModel.Browsable(false)]
		public abstract ValidatorData ValidatorData { get; }

		protected ValidatorNode()
		{
		}

		protected ValidatorNode(ValidatorData data) : base(data.Name) {}

		public override string ToString()
		{
			return this.Name;
		}
	}
}
