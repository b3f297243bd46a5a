/*
 * Design-time node for a text generator that joins fields, records, tables and results with
 * configurable separators. The separators are editable, while extension and mime type come only
 * from the data the node is built with. GeneratorData copies every value, with the current name,
 * into a new TextGeneratorData on each read.
 */
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;
using System.ComponentModel;

namespace MS.Services.Configuration.Design
{
    [Image(typeof(TextGeneratorNode))]
    public class TextGeneratorNode :
        GeneratorNode
    {
        private string fieldSeperator;
        private string recordSeperator;
        private string tableSeperator;
        private string resultSeperator;
        private string extension;
        private string mimeType;

        public TextGeneratorNode() :
            this(new TextGeneratorData(Resources.TextGenerator))
        {
            // These lines run after the chained data constructor and overwrite its separators: a
            // tab between fields, CRLF between records, two CRLFs between results, and CR CR LF
            // between tables. Extension and mime type stay as the new data object set them.
            this.fieldSeperator = "\t";
            this.recordSeperator = "\r\n";
            this.resultSeperator = "\r\n\r\n";
            this.tableSeperator = "\r\r\n";
        }

        /// <summary>
        /// Copies all six values as given, so a loaded node keeps its saved separators, including
        /// null or empty ones; nothing fills in defaults here.
        /// </summary>
        public TextGeneratorNode(TextGeneratorData data) : base(data) 
        {
            this.fieldSeperator = data.FieldSeperator;
            this.recordSeperator = data.RecordSeperator;
            this.resultSeperator = data.ResultSeperator;
            this.tableSeperator = data.TableSeperator;
            this.extension = data.Extension;
            this.mimeType = data.MimeType;
        }

        [SRDescription("TextGeneratorFieldSeperator", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryGeneral", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        public string FieldSeperator
        {
            get { return fieldSeperator; }
            // Any string is accepted, including an empty one, and a separator may span several
            // characters, as the defaults show.
            set { fieldSeperator = value; }
        }

        [SRDescription("TextGeneratorRecordSeperator", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryGeneral", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        public string RecordSeperator
        {
            get { return recordSeperator; }
            set { recordSeperator = value; }
        }

        [SRDescription("TextGeneratorTableSeperator", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryGeneral", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        public string TableSeperator
        {
            get { return tableSeperator; }
            set { tableSeperator = value; }
        }

        [SRDescription("TextGeneratorResultSeperator", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryGeneral", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        public string ResultSeperator
        {
            get { return resultSeperator; }
            set { resultSeperator = value; }
        }

        /// <summary>
        /// With no setter, the value loaded from data can only be read, both in the grid and in
        /// code.
        /// </summary>
        [ReadOnly(true)]
        [SRDescription("TextGeneratorExtensionDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryGeneral", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        public string Extension
        {
            get { return extension; }
        }

        [ReadOnly(true)]
        [SRDescription("TextGeneratorMimeTypeDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryGeneral", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        public string MimeType
        {
            get { return mimeType; }
        }

        public override GeneratorData GeneratorData
        {
            get
            {
                // Built on each read, so the data reflects the separators at that moment, and
                // editing the returned object does not touch the node.
                TextGeneratorData textGeneratorData = new TextGeneratorData(Name);
                textGeneratorData.Extension = this.Extension;
                textGeneratorData.MimeType = this.MimeType;
                textGeneratorData.FieldSeperator = this.FieldSeperator;
                textGeneratorData.RecordSeperator = this.RecordSeperator;
                textGeneratorData.ResultSeperator = this.ResultSeperator;
                textGeneratorData.TableSeperator = this.TableSeperator;
                return textGeneratorData;
                
            }
        }

    }
}
