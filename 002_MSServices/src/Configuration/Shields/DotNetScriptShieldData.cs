using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Shields;

namespace MS.Services.Configuration.Shields
{
    /// <summary>
    /// Holds the code of a .NET script shield: a "Handler" class implementing IScriptShield,
    /// compiled at run time.
    /// </summary>
    public class DotNetScriptShieldData : ShieldData, IDotNetCodeData
    {
        private const string codeProperty = "code";
        private const string languageProperty = "language";
        private const string referencesProperty = "references";

        // Default constructor needed for deserialization.
        public DotNetScriptShieldData() { }

        public DotNetScriptShieldData(string name)
            : base(name, typeof(DotNetScriptShield))
        { }

        [ConfigurationProperty(codeProperty, IsRequired = true)]
        public string Code
        {
            get { return (string)this[codeProperty]; }
            set { this[codeProperty] = value; }
        }

        // Enums are serialized as strings.
        [ConfigurationProperty(languageProperty, IsRequired = true)]
        public LanguageEnum Language
        {
            get { return (LanguageEnum)this[languageProperty]; }
            set { this[languageProperty] = value; }
        }

        [ConfigurationProperty(referencesProperty, IsRequired = true)]
        public string References
        {
            get { return (string)this[referencesProperty]; }
            set { this[referencesProperty] = value; }
        }
    }
}
