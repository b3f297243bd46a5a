/*
 * Design-time executor node that holds IronPython code. The grid shows a placeholder through Code,
 * while the real text stays in the code field and the hidden CodeValue. ExecutorData builds a new
 * IronPythonExecutorData from the name and that text on each read.
 */
using MS.Services.Configuration.Design.Properties;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using System.ComponentModel;
using System.Security.Permissions;
using System.Drawing.Design;
using MS.Services.Configuration.Executors;

namespace MS.Services.Configuration.Design
{
    [SelectedImage(typeof(IronPythonExecutorNode))]
    [Image(typeof(IronPythonExecutorNode))]
    internal class IronPythonExecutorNode : ExecutorNode
    {
        private string code;

        /// <summary>
        /// The default name comes from resources, and the code starts as whatever the new data
        /// object holds.
        /// </summary>
        public IronPythonExecutorNode() :
            this(new IronPythonExecutorData(Resources.DefaultIronPythonExecutorName)) { }

        public IronPythonExecutorNode(IronPythonExecutorData data) : base(data)
        {
            code = data.Code;
        }

        [SRCategory("CategoryGeneral", typeof(MS.Services.Configuration.Design.Properties.Resources))]        
        [SRDescription("IronPythonExecutorCodeDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [Required]
        [Editor(typeof(CodeEditor), typeof(UITypeEditor))]
        [Text("IronPython")]
        public string Code
        {
            // A zero-length code string shows as <Empty> and anything else as <Python Code>; the
            // script itself is never returned here.
            get
            {
                if (code.Length == 0)
                {
                    return "<Empty>";                
                }
                else
                {
                    return "<Python Code>";
                }
            }
            set
            {
                code = value;
            }
        }

        [Browsable(false)]
        public string CodeValue
        {
            get { return code; }
        }        

        public override ExecutorData ExecutorData
        {
            get
            {
                // Uses the field rather than the Code getter, so the saved data carries the script
                // and not the placeholder.
                return new IronPythonExecutorData(Name)
                        {
                            Code=code
                        }
                        ;
            }
        }
    }
}
