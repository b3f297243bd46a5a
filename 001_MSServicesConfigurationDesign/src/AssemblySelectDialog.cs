using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// A class the assembly executor wizard turns into an atom.
    /// </summary>
    public class AsmClass
    {
        public AsmClass(Type type, string fileName)
        {
            Type = type;
            FileName = fileName;
        }

        public Type Type { get; private set; }

        /// <summary>The absolute path of the assembly, which the runtime loads.</summary>
        public string FileName { get; private set; }

        /// <summary>The full type name, which the runtime creates.</summary>
        public string ClassName { get { return Type.FullName; } }

        public override string ToString()
        {
            return ClassName;
        }
    }

    /// <summary>
    /// Opens an assembly and lets the user check the command classes (ICommand) it holds.
    /// </summary>
    public class AssemblySelectDialog : Form
    {
        private readonly CheckedListBox classes = new CheckedListBox();

        public AssemblySelectDialog()
        {
            Text = Properties.Resources.AssemblyExecutorWizardCommandText;
            ClientSize = new System.Drawing.Size(420, 400);
            classes.SetBounds(10, 40, 400, 310);
            classes.CheckOnClick = true;
            Button open = new Button { Text = "Open...", Left = 10, Top = 10 };
            open.Click += delegate
            {
                using (OpenFileDialog dialog = new OpenFileDialog { Filter = Properties.Resources.AssemblyFileDialogFilter })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        LoadAssembly(dialog.FileName);
            };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 250, Top = 365 };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 335, Top = 365 };
            Controls.AddRange(new Control[] { open, classes, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Lists the public classes of the assembly that implement ICommand.
        /// </summary>
        public void LoadAssembly(string fileName)
        {
            string path = Path.GetFullPath(fileName);
            classes.Items.Clear();
            foreach (Type type in Assembly.LoadFile(path).GetTypes())
                if (type.IsClass && type.IsPublic && !type.IsAbstract && type.GetInterface(Properties.Resources.ICommandInterfaceName) != null)
                    classes.Items.Add(new AsmClass(type, path));
        }

        public AsmClass[] SelectedClasses
        {
            get
            {
                List<AsmClass> list = new List<AsmClass>();
                foreach (AsmClass asmClass in classes.CheckedItems)
                    list.Add(asmClass);
                return list.ToArray();
            }
        }
    }
}
