/*
 * Design-time shield node that holds .NET script code, its language and a semicolon-separated list
 * of assembly references. The grid shows only a placeholder for the code. The real text lives in
 * the code field, is exposed through the hidden CodeValue, and goes into the
 * DotNetScriptShieldData built by ShieldData.
 */
using MS.Services.Configuration.Design.Properties;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using System.ComponentModel;
using System.Security.Permissions;
using System.Drawing.Design;
using MS.Services.Configuration.Shields;
using MS.Services;

namespace MS.Services.Configuration.Design
{
    [SelectedImage(typeof(DotNetScriptShieldNode))]
    [Image(typeof(DotNetScriptShieldNode))]
    internal class DotNetScriptShieldNode : ShieldNode
    {
        private string code;
        private LanguageEnum language;
        private string references;

        public DotNetScriptShieldNode() :
            this(new DotNetScriptShieldData(Resources.DefaultDotNetScriptShieldName))
        {
            // These lines run after the chained data constructor, so they overwrite whatever the
            // new data object carried: references become the two listed assemblies, language
            // becomes C#, and code becomes the resource sample.
            this.references = "System.Xml.dll;System.Data.dll";
            this.language = LanguageEnum.CSharp;
            this.code = Resources.DotNetScriptShieldSampleCode;
        }

        public DotNetScriptShieldNode(DotNetScriptShieldData data) : base(data)
        {
			code = data.Code;
			language = data.Language;
			references = data.References;
        }

        [SRDescription("DotNetScriptExecutorCodeDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryGeneral", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [Required]
        [Editor(typeof(CodeEditor), typeof(UITypeEditor))]
        [Text(".Net Code Editor")]
        public string Code
        {	
            // Returns a placeholder, not the code: <Empty> for a zero-length string and <.Net
            // Code> otherwise, so the grid never shows the script text.
            get
            {
                if (code.Length == 0)
                {
                    return "<Empty>";                
                }
                else
                {
                    return "<.Net Code>";
                }
            }
            set
            {
                // Stores whatever the editor hands back; reading Code again still gives only the
                // placeholder.
                code = value;
            }
        }
        
        [SRDescription("DotNetScriptExecutorLanguageDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryGeneral", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        public LanguageEnum Language
        {
            get { return language; }
            set { language = value; }
        }

        [SRDescription("DotNetScriptExecutorReferencesDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [SRCategory("CategoryGeneral", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        public string References
        {            
            get
            {
                return references;
            }
            set
            {
                references = value;
            }
        }

        [Browsable(false)]
        public string CodeValue
        {
            get { return code; }
        }        

        public override ShieldData ShieldData
        {
            get
            {
                // Reads the fields directly, so the saved Code is the real text and not the
                // placeholder from the Code getter.
                return new DotNetScriptShieldData(this.Name)
                       {
                           Code=code,
                           Language=language,
                           References=references 
                       };
            }
        }
    }
}
