/*
 * Drop-down editor that lets a shield link choose one shield node from its hierarchy. EditValue
 * collects the names of every ShieldNode the hierarchy finds, shows them with the current shield's
 * name preselected, then maps the picked name back to its node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Lets a ShieldLinkNode pick its shield: the names of every shield node in the hierarchy are
    /// listed in a ShieldLinkSelectEditorUI, and the chosen shield node is returned.
    /// </summary>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    public class ShieldLinkSelectEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider != null)
            {
                IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    ConfigurationNode linkNode = (ConfigurationNode)context.Instance;
                    IList<ConfigurationNode> shields = linkNode.Hierarchy.FindNodesByType(typeof(ShieldNode));
                    string[] items = new string[shields.Count];
                    for (int i = 0; i < items.Length; i++)
                        items[i] = shields[i].Name;

                    // A null value means no shield is linked yet; the empty name then matches no
                    // list item.
                    string val = value == null ? string.Empty : ((ConfigurationNode)value).Name;
                    ShieldLinkSelectEditorUI ctl = new ShieldLinkSelectEditorUI(items, val, service);
                    service.DropDownControl(ctl);

                    // Matching is by name, so with two shields of the same name the first found is
                    // returned; if no name matches, the loop ends and the old value is returned.
                    foreach (ConfigurationNode shield in shields)
                        if (shield.Name == ctl.Result)
                            return shield;
                }
            }
            return value;
        }

        /// <summary>
        /// DropDown makes the grid show an arrow button that opens EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
    }
}
