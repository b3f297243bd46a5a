/*
 * Abstract base for executor nodes, which AtomNode limits to one per entry: subclasses build the
 * ExecutorData, and Name shows read-only in the property grid yet stays settable in code.
 */
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

namespace MS.Services.Configuration.Design
{
	[ImageAttribute(typeof(ExecutorNode))]
  [SelectedImageAttribute(typeof(BriteZaSettingsNode))]
	public abstract class ExecutorNode : ConfigurationNode
	{
    [System.ComponentModel.Browsable(false)]
    public abstract ExecutorData ExecutorData { get; }

		protected ExecutorNode()
		{
		}

		protected ExecutorNode(string name)
			: base(name)
		{
		}

		public ExecutorNode(ExecutorData data)
			: base(data.Name)
		{
		}

		[System.ComponentModel.ReadOnly(true)]
		public override string Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}
	}
}
