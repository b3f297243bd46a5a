/*
 * The section's node in the designer tree. It holds a reference to one of its manager children as
 * the default. Through the link helper it watches that node's Removed event, and when the node is
 * removed the reference is cleared. Dispose detaches the handler. The node's Name is read-only in
 * the property grid.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using CYVALIX.EnterpriseLibrary.XSLTManager;
using Properties = global::XSLTManager.Configuration.Design.Properties;

namespace CYVALIX.EnterpriseLibrary.XSLTManager.Configuration.Design
{
    internal class XSLTManagerSettingsNode : ConfigurationSectionNode
    {
        private XSLTManagerNode xsltManagerNode;
        /// <summary>
        /// One handler instance is created in the constructor and kept, so the same delegate can be
        /// attached and later detached.
        /// </summary>
        private EventHandler<ConfigurationNodeChangedEventArgs> xsltManagerNodeRemovedHandler;

        public XSLTManagerSettingsNode()
            : base(Properties.Resources.DefaultXSLTManagerSettingsNodeName)
        {
            xsltManagerNodeRemovedHandler = new EventHandler<ConfigurationNodeChangedEventArgs>(OnXSLTManagerNodeRemoved);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Only the current default node still has the handler attached, so only that node
                // is unsubscribed.
                if (disposing && (xsltManagerNode != null))
                {
                    xsltManagerNode.Removed -= xsltManagerNodeRemovedHandler;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// ReadOnly(true) stops renaming of the section node through the property grid.
        /// </summary>
        [ReadOnly(true)]
        public override string Name
        {
            get { return base.Name; }
        }

        /// <summary>
        /// The ReferenceEditor and ReferenceType attributes let the grid offer a choice among
        /// existing XSLTManagerNode instances.
        /// </summary>
        [Editor(typeof(ReferenceEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [ReferenceType(typeof(XSLTManagerNode))]
        [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
        [SRDescription("DefaultXSLTManagerDescription", typeof(Properties.Resources))]
        [Required]
        public XSLTManagerNode DefaultXSLTManager
        {
            get { return this.xsltManagerNode; }
            // The link helper is given the old node, the new node and the removal handler, so the
            // Removed subscription moves from the previous default to the new one.
            set { this.xsltManagerNode = LinkNodeHelper.CreateReference<XSLTManagerNode>(xsltManagerNode, value, xsltManagerNodeRemovedHandler, null); }
        }

        protected override void OnChildAdded(ConfigurationNodeChangedEventArgs e)
        {
            base.OnChildAdded(e);
        }

        private void OnXSLTManagerNodeRemoved(object sender, ConfigurationNodeChangedEventArgs e)
        {
            // Clearing the field leaves DefaultXSLTManager null, so Required validation will
            // report it until another manager is chosen.
            xsltManagerNode = null;
        }
    }
}
