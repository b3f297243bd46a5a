/*
 * Property-grid editor that opens a modal code-editing dialog for script-bearing nodes and returns
 * the edited text. EditValue reads the current code and an ancestor atom node according to the
 * node's concrete type. It passes both to CodeEditorUI along with a title taken from the
 * property's TextAttribute, and returns the dialog's code on OK. GetEditStyle reports Modal, so
 * the grid offers a button that calls EditValue instead of an inline text box.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Permissions;

namespace MS.Services.Configuration.Design
{
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    public class CodeEditor : UITypeEditor  
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider != null)
            {
                IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    // context.Instance is cast directly, so an instance that is not a
                    // ConfigurationNode throws InvalidCastException here.
                    ConfigurationNode node = (ConfigurationNode)context.Instance;


                    // For a node of none of the four types, the dialog still opens with empty text
                    // and no parent.
                    string classText = "";
                    AtomNode parent = null;
                    if (node is IronPythonExecutorNode)
                    {
                        classText = (node as IronPythonExecutorNode).CodeValue;
                        parent = node.Parent as AtomNode;
                    }
                    else if (node is DotNetScriptExecutorNode)
                    {
                        classText = (node as DotNetScriptExecutorNode).CodeValue;
                        parent = node.Parent as AtomNode;
                    }
                    else if (node is DotNetScriptValidatorNode)
                    {
                        classText = (node as DotNetScriptValidatorNode).CodeValue;
                        // A validator sits three levels below its atom, while an executor sits one
                        // level below; the as cast yields null if the ancestor at that depth is
                        // not an AtomNode.
                        parent = node.Parent.Parent.Parent as AtomNode;
                    }
                    else if (node is DotNetScriptShieldNode)
                    {
                        classText = (node as DotNetScriptShieldNode).CodeValue;
                        parent = null; // there is no parent needed for this property
                    }

                    using (CodeEditorUI codeEditor = new CodeEditorUI(node, parent, classText, GetTitle(context)))
                    {
                        if (codeEditor.ShowDialog() == DialogResult.OK)
                        {
                            return codeEditor.Code;
                        }
                        else
                        {
                            // Cancel returns the text read from the node rather than the incoming
                            // value.
                            return classText;
                        }
                    }
                }
            }
            // Without a provider or a forms editor service, the value passes through unchanged.
            return value;
        }

        /// <summary>
        /// Returns the value of the first TextAttribute on the edited property, or "Editor" when it
        /// has none.
        /// </summary>
        private string GetTitle(ITypeDescriptorContext context)
        {
            foreach (Attribute attribute in context.PropertyDescriptor.Attributes)
                if (attribute is TextAttribute)
                    return (attribute as TextAttribute).Value;

            return "Editor";
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // we don't an inline editor, we user a modal UI
            return UITypeEditorEditStyle.Modal;
        }
    }
}
