using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Defines the common properties of a Definition Generator node.
    /// </summary>
    [ImageAttribute(typeof(DefinitionGeneratorNode))]
    [SelectedImageAttribute(typeof(DefinitionGeneratorNode))]
    abstract internal class DefinitionGeneratorNode : ConfigurationNode
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DefinitionGeneratorNode"/> class.
        /// </summary>
        protected DefinitionGeneratorNode() 
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefinitionGeneratorNode"/> class.
        /// </summary>
        protected DefinitionGeneratorNode(string name) : base(name)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefinitionGeneratorNode"/> class.
        /// </summary>
        protected DefinitionGeneratorNode(DefinitionGeneratorData data)
            : base(data.Name)
        {
        }
        #endregion

        #region properties

        /// <summary>
        /// Defines the definition generator data to show in the generated node.
        /// </summary>
        [Browsable(false)]
        public abstract DefinitionGeneratorData DefinitionGeneratorData { get; }

        /// <summary>
        /// Returns the name of the service.
        /// </summary>
        public override string ToString()
        {
            // The tree and lists such as the generator combo box display the node by its name.
            return this.Name;
        }
        #endregion
    }
}
