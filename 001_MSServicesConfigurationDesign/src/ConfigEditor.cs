/*
 * Shows a drop-down of names fetched from a web page when a string property of a service provider
 * node is edited. EditValue takes the page from the property's TextAttribute, appends it to the
 * parent settings node's SecurityURL, splits the response into lines and passes them to
 * ConfigEditorUI, whose Value becomes the new property value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms.Design;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Drop-down editor for a service's provider names. The page named by the property's
    /// TextAttribute, read under the settings' SecurityURL, answers the names one a line.
    /// </summary>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    public class ConfigEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider != null)
            {
                IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    // Stays empty when the property has no TextAttribute, so the request then goes
                    // to SecurityURL alone; with several, the last one wins.
                    string page = "";
                    foreach (Attribute attribute in context.PropertyDescriptor.Attributes)
                        if (attribute is TextAttribute)
                            page = (attribute as TextAttribute).Value;

                    ServiceProviderNode node = (ServiceProviderNode)context.Instance;
                    string url = (node.Parent as BriteZaSettingsNode).SecurityURL + page;
                    // Both CRLF and LF are split on and blank lines dropped, so "a\r\n\r\nb\n"
                    // gives two names.
                    string[] items = Helper.WebRequest(url).Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

                    string val = value == null ? String.Empty : value.ToString();
                    // Passing false for required puts Resources.None first, so the user can clear
                    // the value.
                    ConfigEditorUI configEditorUI = new ConfigEditorUI(items, val, service, false);
                    service.DropDownControl(configEditorUI);
                    return configEditorUI.Value;
                }
            }
            // Without a provider or editor service the value comes back unchanged.
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
    }
}
