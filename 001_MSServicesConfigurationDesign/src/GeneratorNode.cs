/*
 * Abstract base for generator nodes: subclasses supply the GeneratorData, Name is read-only in the
 * property grid, and ToString returns the node name so lists show it.
 */
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

namespace MS.Services.Configuration.Design
{
  [ImageAttribute(typeof(GeneratorNode))]
	public abstract class GeneratorNode : ConfigurationNode
	{
    [System.ComponentModel.Browsable(false)]
    public abstract GeneratorData GeneratorData { get; }

		protected GeneratorNode()
		{
		}

		protected GeneratorNode(GeneratorData generatorData) : base(generatorData.Name) {}

		[System.ComponentModel.ReadOnly(true)]
		public override string Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

		public override string ToString()
		{
			return this.Name;
		}
	}
}
