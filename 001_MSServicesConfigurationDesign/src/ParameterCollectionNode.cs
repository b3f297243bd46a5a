using System.ComponentModel;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;


namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Represents a parameter collection in the service configuration.
    /// </summary>
    [SelectedImage(typeof(ParameterCollectionNode))]
    [Image(typeof(ParameterCollectionNode))]
    public class ParameterCollectionNode : ConfigurationNode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterCollectionNode"/> class.
        /// </summary>
        public ParameterCollectionNode()
            : base(Resources.ParameterCollectionNodeName)
        { }

        /// <summary>
        /// Gets or sets the name of the node.
        /// </summary>
        /// <value>The name of the node.</value>
        [ReadOnly(true)]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// Returns false so that the parent service keep ordering
        /// </summary>
        public override bool SortChildren
        {
            // Children stay in insertion order instead of the alphabetical order the tree would
            // otherwise apply, so the parameter order of the service is kept.
            get { return false; }
        }
    }
}
