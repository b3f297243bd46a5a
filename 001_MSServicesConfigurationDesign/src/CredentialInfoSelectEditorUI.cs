using System.Windows.Forms.Design;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// The drop-down list of credential provider assemblies; the same single-select list as the
    /// shield link editors use.
    /// </summary>
    public class CredentialInfoSelectEditorUI : ShieldLinkSelectEditorUI
    {
        public CredentialInfoSelectEditorUI(string[] items, string val, IWindowsFormsEditorService service)
            : base(items, val, service)
        {
        }
    }
}
