/*
 * Groups an atom's shield link nodes under one node named from
 * Resources.ShieldLinkCollectionNodeName.
 */
using System.ComponentModel;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Fixed-name node that holds the shield links of an atom.
    /// </summary>
    [Image(typeof(ShieldLinkCollectionNode))]
    [SelectedImage(typeof(ShieldLinkCollectionNode))]
    public class ShieldLinkCollectionNode : ConfigurationNode
    {
        public ShieldLinkCollectionNode()
            : base(Resources.ShieldLinkCollectionNodeName)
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
