using System;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Text an editor reads from the property it edits: the code editor's title, or the source
    /// the multiple-select and config editors take their items from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class TextAttribute : Attribute
    {
        private readonly string value;

        public TextAttribute(string value)
        {
            this.value = value;
        }

        public string Value
        {
            get { return value; }
        }
    }
}
