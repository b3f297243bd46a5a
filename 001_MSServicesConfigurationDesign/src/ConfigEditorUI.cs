using System.Windows.Forms.Design;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Single-select drop-down for a string property. When the property is not required the list
    /// also offers Resources.None, which clears the value; closing the list without a click keeps
    /// the current value.
    /// </summary>
    public class ConfigEditorUI : ShieldLinkSelectEditorUI
    {
        private readonly string value;

        public ConfigEditorUI(string[] items, string value, IWindowsFormsEditorService service, bool required)
            : base(required ? items : WithNone(items), value, service)
        {
            this.value = value;
        }

        public string Value
        {
            get
            {
                if (Result == null)
                    return value;
                return Result == Resources.None ? string.Empty : Result;
            }
        }

        private static string[] WithNone(string[] items)
        {
            string[] all = new string[items.Length + 1];
            all[0] = Resources.None;
            items.CopyTo(all, 1);
            return all;
        }
    }
}
