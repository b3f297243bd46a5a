/*
 * Groups an atom's generator nodes under one node named from
 * Resources.GeneratorCollectionNodeName.
 */
using System.ComponentModel;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Fixed-name node that holds the generators of an atom.
    /// </summary>
    [Image(typeof(GeneratorCollectionNode))]
    [SelectedImage(typeof(GeneratorCollectionNode))]
    public class GeneratorCollectionNode : ConfigurationNode
    {
        public GeneratorCollectionNode()
            : base(Resources.GeneratorCollectionNodeName)
        { }

        /// <summary>
        /// Overridden to mark the name ReadOnly, so the property grid shows it but does not let it
        /// be edited; get and set still reach the base.
        /// </summary>
        [ReadOnly(true)]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
    }
}
