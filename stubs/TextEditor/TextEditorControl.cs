// Plain stand-in for ICSharpCode.TextEditor's TextEditorControl (not served by any registry): a
// multi-line text box with the members the code editor sets; the display options are kept only.
using System.Text;
using System.Windows.Forms;

namespace ICSharpCode.TextEditor.Document
{
    public enum BracketMatchingStyle
    {
        Before,
        After
    }
}

namespace ICSharpCode.TextEditor
{
    public class TextEditorControl : TextBox
    {
        public TextEditorControl()
        {
            Multiline = true;
            AcceptsTab = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            ActiveTextAreaControl = new TextAreaControl(this);
        }

        public Document.BracketMatchingStyle BracketMatchingStyle { get; set; }
        public Encoding Encoding { get; set; }
        public bool ShowEOLMarkers { get; set; }
        public bool ShowInvalidLines { get; set; }
        public bool ShowSpaces { get; set; }
        public bool ShowTabs { get; set; }
        public bool ShowVRuler { get; set; }
        public bool UseAntiAliasFont { get; set; }
        public TextAreaControl ActiveTextAreaControl { get; private set; }
    }

    public class TextAreaControl
    {
        public TextAreaControl(TextEditorControl editor)
        {
            TextArea = new TextArea(editor);
        }

        public TextArea TextArea { get; private set; }
    }

    public class TextArea
    {
        private readonly TextEditorControl editor;

        public TextArea(TextEditorControl editor)
        {
            this.editor = editor;
        }

        /// <summary>
        /// Moves the caret to the column (counted from 0) of its line, or the line's end.
        /// </summary>
        public void SetCaretToDesiredColumn(int column)
        {
            int line = editor.GetLineFromCharIndex(editor.SelectionStart);
            int start = editor.GetFirstCharIndexFromLine(line);
            int length = line < editor.Lines.Length ? editor.Lines[line].Length : 0;
            editor.SelectionStart = start + System.Math.Min(column, length);
            editor.SelectionLength = 0;
        }
    }
}
