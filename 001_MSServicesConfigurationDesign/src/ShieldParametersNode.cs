/*
 * Design-time container node for shield parameters, named from resources. Its name is read-only in
 * the grid, and its children are not sorted.
 */
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;
using System.ComponentModel;
using System.Configuration;

namespace MS.Services.Configuration.Design
{
    [Image(typeof(ParameterCollectionNode))]
    [SelectedImage(typeof(ParameterCollectionNode))]
    public class ShieldParametersNode :
        ConfigurationNode
    {
        public ShieldParametersNode() : base(Resources.ParameterCollectionNodeName) { }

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


        /// <summary>
        /// Returning false keeps child parameters in the order they were added instead of sorting
        /// them.
        /// </summary>
        public override bool SortChildren
        {
            get
            {
                return false;
            }
        }
    }
}
