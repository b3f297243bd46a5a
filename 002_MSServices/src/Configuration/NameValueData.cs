using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;

namespace MS.Services.Configuration
{
    /// <summary>
    /// Classe de derivação de <see cref="NamedConfigurationElement"/> contendo uma propriedade adicional de nome Value do tipo string.
    /// </summary>
    public class NameValueData : NamedConfigurationElement
    {
        /// <summary>
        /// Construtor padrão
        /// </summary>
        public NameValueData() { }

        /// <summary>
        /// Construtor padrão
        /// </summary>
        /// <param name="name">Nome da instância de fornecedor de servico</param>
        public NameValueData( string name)
            : base(name)
        { }

        /// <summary>
        /// Construtor padrão
        /// </summary>
        /// <param name="name">Nome da instância de fornecedor de servico</param>
        /// <param name="value">Valor</param>
        public NameValueData(string name, string value)
            : base(name)
        {
            // This sets the configuration element directly. Value is a required attribute, so the
            // two shorter constructors leave an element that must get a value before it is valid.
            base[valueProperty] = value;
        }

        /// <summary>
        /// Property to get and set Value element
        /// </summary>
        private const string valueProperty = "value";

        /// <summary>
        /// Gets and sets the value of the Value
        /// </summary>
        [ConfigurationPropertyAttribute(valueProperty, IsRequired =true)]
        public string Value
        {
            get
            {
                return (string)base[valueProperty];
            }

            set
            {
                base[valueProperty] = value;
            }
        }

    }
}
