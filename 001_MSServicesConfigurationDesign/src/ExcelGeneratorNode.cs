/*
 * Design-time node for an Excel generator whose extension and mime type come only from the data it
 * is built with. The parameterless constructor builds that data with the resource default name.
 * Both values are read-only with no setters, and GeneratorData passes them unchanged, with the
 * current name, into a new ExcelGeneratorData on each read.
 */
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;
using System.ComponentModel;

namespace MS.Services.Configuration.Design
{
    [Image(typeof(ExcelGeneratorNode))]
    public class ExcelGeneratorNode :
        GeneratorNode
    {
        private string extension;
        private string mimeType;

        public ExcelGeneratorNode() :
            this(new ExcelGeneratorData(Resources.ExcelGenerator)) { }

        public ExcelGeneratorNode(ExcelGeneratorData data) : base(data) 
        {
            this.extension = data.Extension;
            this.mimeType = data.MimeType;
        }

        /// <summary>
        /// With no setter, the grid and code can only read the value loaded from data.
        /// </summary>
        [ReadOnly(true)]
        [SRDescription("ExcelGeneratorExtensionDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryGeneral", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        public string Extension
        {
            get { return extension; }
        }

        [ReadOnly(true)]
        [SRDescription("ExcelGeneratorMimeTypeDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryGeneral", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        public string MimeType
        {
            get { return mimeType; }
        }

        public override GeneratorData GeneratorData
        {
            get
            {
                ExcelGeneratorData generatorData = new ExcelGeneratorData(Name);
                generatorData.Extension = this.Extension;
                generatorData.MimeType = this.MimeType;
                return generatorData;
                
            }
        }

    }
}
