/*
 * Design-time node that links an atom to one shield from the settings-level shields list, keeping
 * both the selected ShieldNode and its name. ShieldLinkData writes the name only while a node is
 * linked. Validate checks three things: a shield must be chosen, each parameter the shield
 * declares must have a same-named child under this link, and a shield without parameters must have
 * no children here.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using System.ComponentModel;
using System.Drawing.Design;
using MS.Services.Configuration.Design.Properties;
using MS.Services.Configuration.Shields;

namespace MS.Services.Configuration.Design
{
    [Image(typeof(ShieldLinkNode))]
    [SelectedImage(typeof(ShieldLinkNode))]
    class ShieldLinkNode : ConfigurationNode   
    {
        /// <summary>
        /// Null until ShieldName is assigned. Loading from data sets only the name in shield.
        /// </summary>
        private ShieldNode shieldNode;
        private string shield;

        /// <summary>
        /// Created in the designer with the default link name from resources and no shield chosen.
        /// </summary>
        public ShieldLinkNode() : this(new ShieldLinkData(Resources.ShieldLinkNodeName))
        {
        }

        /// <summary>
        /// Only the shield's name is taken from data. The node reference must be set separately
        /// through ShieldName.
        /// </summary>
        public ShieldLinkNode(ShieldLinkData data) : base(data.Name)
        {
            this.shield = data.Shield;
        }

        [Editor(typeof(ShieldLinkSelectEditor), typeof(UITypeEditor)),
        SRDescription("ShieldLinkshieldDescription", typeof(Resources)),
        SRCategory("CategoryProperties", typeof(Resources))]
        public ShieldNode ShieldName
        {
            get { return shieldNode; }
            set
            {
                // The first delegate clears the node when the shield is removed. The second
                // delegate writes a renamed shield's name straight into the field.
                shieldNode = LinkNodeHelper.CreateReference<ShieldNode>(shieldNode, value,
                                                                        delegate
                                                                        {
                                                                            shieldNode = null;
                                                                        },
                                                                        delegate(object sender, ConfigurationNodeChangedEventArgs e)
                                                                        {
                                                                            shield = e.Node.Name;
                                                                        });
                // Goes through the Shield property, so clearing the link stores an empty string
                // rather than null.
                Shield = value == null ? String.Empty : value.Name;
            }
        }

        [Browsable(false)]
        public string Shield
        {
            get { return shield; }
            set { shield = value; }
        }

        [Browsable(false)]
        public ShieldLinkData ShieldLinkData
        {
            get 
            { 
                ShieldLinkData data = new ShieldLinkData(Name);
                // With no linked node, an empty name is written even if a name was loaded from
                // data. A link never resolved to a node therefore saves with no shield.
                if (shieldNode == null)
                {
                    data.Shield = "";
                }
                else
                {
                    data.Shield = Shield;
                }
                return data;
            }
        }

        public override void Validate(IList<ValidationError> errors)
        {
            // Both the node and its name are needed. A loaded name without a resolved node counts
            // as no shield chosen.
            if(null == shieldNode || String.IsNullOrEmpty(shield))
            {
                errors.Add(new ValidationError(this, "Nodes",
                    String.Format(Resources.ShieldNotSpecifiedException, Name)));
            }
            else if (shieldNode.Nodes.Count > 0 && shieldNode.Nodes[0].Nodes.Count > 0)
            {
                foreach (ShieldParameterNode paramNode in shieldNode.Nodes[0].Nodes)
                {
                    // Each shield parameter needs a child of this link with the same name. For
                    // example, a shield with parameters a and b, linked with only a child a, gets
                    // one error naming b.
                    if (null == this.Hierarchy.FindNodeByName(this, paramNode.Name))
                    {
                        errors.Add(new ValidationError(this, "Nodes",
                                                       String.Format(Resources.RequiredShieldParameterMissingException, Name, paramNode.Name)));
                    }
                }
            }
            else if (Nodes.Count > 0)
            {
                errors.Add(new ValidationError(this, "Nodes",
                                String.Format(Resources.CannotSpecifyShieldParameterException, Name)));
            }
        }
    }
}
