/*
 * Drop-down property editor that offers stored procedure names for nodes implementing
 * IDatabaseNode. EditValue asks Helper for the procedure names of the node's connection string
 * settings, falling back to an empty array. It shows them in a ConfigEditorUI dropped down beneath
 * the property and returns the control's Value once the drop-down closes. IsRequired reports
 * whether the property carries RequiredAttribute.
 */
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Security.Permissions;

namespace MS.Services.Configuration.Design
{
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    public class DatabaseExecutorEditor : UITypeEditor
    {
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider != null)
            {
                IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    String[] procedureNames = null;
                    // For any other instance type the list stays empty, but the drop-down still
                    // opens.
                    if (context.Instance is IDatabaseNode)
                    {
                        IDatabaseNode node = (IDatabaseNode)context.Instance;
                        procedureNames = Helper.GetProcedureNames(node.ConnectionStringSettings);
                    }

                    if (procedureNames == null)
                        procedureNames = new String[0];

                    // A null value is shown as an empty string.
                    string val = value == null ? String.Empty : value.ToString();

                    ConfigEditorUI configEditorUI = new ConfigEditorUI(procedureNames, val, service, IsRequired(context));
                    // DropDownControl blocks until the drop-down closes, so Value read afterwards
                    // holds the user's choice.
                    service.DropDownControl(configEditorUI);
                    return configEditorUI.Value;
                }
            }
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        private bool IsRequired(System.ComponentModel.ITypeDescriptorContext context)
        {
            foreach (Attribute attribute in context.PropertyDescriptor.Attributes)
                if (attribute is RequiredAttribute)
                    return true;

            return false;
        }
    }
}
