using System.Configuration;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Common;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;

namespace MS.Services.Configuration
{
    /// <summary>
    /// Classe de derivação de <see cref="NamedConfigurationElement"/> contendo propriedades adicionais com nome de fornecedor de servico e seus atomos.
    /// </summary>
    /// <remarks>Esta classe é utilizada na configuração</remarks>
    /// <seealso cref="NamedConfigurationElement"/>
    public class ServiceProviderData : NamedConfigurationElement, IMSComparable
    {
        /// <summary>
        /// Construtor padrão
        /// </summary>
        public ServiceProviderData() { }

        /// <summary>
        /// Construtor padrão
        /// </summary>
        /// <param name="name">Nome da instância de fornecedor de servico</param>
        public ServiceProviderData(string name)
            : base(name)
        { }

        /// <summary>
        /// These string constants must match the attribute names in the configuration file.
        /// </summary>
        private const string computerProperty = "computer";
        private const string portProperty = "port";
        private const string descriptionProperty = "description";
        private const string pathProperty = "path";
        private const string domainProperty = "domain";
        private const string targetNamespaceProperty = "targetNamespace";
        private const string protocolProperty = "protocol";
        private const string credentialProperty = "credential";
        private const string credentialDatabaseProperty = "credentialDB";
        private const string authorizationInfoProviderNameProperty = "authorizationInfoProviderName";
        private const string userAuthenticationProviderNameProperty = "userAuthenticationProviderName";
        private const string userRolesProviderNameProperty = "userRolesProviderName";
        private const string basicAuthProperty = "basicAuth";

        private const string atomsProperty = "atoms";
        private const string definitionGeneratorsProperty = "definitionGenerators";


        #region Public Properties


        /// <summary>
        /// Gets and sets the value of the Computer
        /// </summary>
        [ConfigurationPropertyAttribute(computerProperty, IsRequired=true)]
        public string Computer
        {
            get
            {
                return (string)base[computerProperty];
            }
            set
            {
                base[computerProperty] = value;
            }
        }

        /// <summary>
        /// Gets and sets the value of the Port
        /// </summary>
        [ConfigurationPropertyAttribute(portProperty, IsRequired=true)]
        public int Port
        {
            get
            {
                // The unboxing cast requires the stored value to be an int. Reading Port on an
                // element that was never loaded may fail.
                return (int)base[portProperty];
            }
            set
            {
                base[portProperty] = value;
            }
        }

        /// <summary>
        /// Gets and sets the value of the Description
        /// </summary>
        [ConfigurationPropertyAttribute(descriptionProperty, IsRequired=true)]
        public string Description
        {
            get
            {
                return (string)base[descriptionProperty];
            }
            set
            {
                base[descriptionProperty] = value;
            }
        }

        /// <summary>
        /// Gets and sets the value of the Path
        /// </summary>
        [ConfigurationPropertyAttribute(pathProperty, IsRequired=false)]
        public string Path
        {
            get
            {
                return (string)base[pathProperty];
            }
            set
            {
                base[pathProperty] = value;
            }

        }

        /// <summary>
        /// Gets and sets the value of the Domain
        /// </summary>
        [ConfigurationPropertyAttribute(domainProperty, IsRequired = true)]
        public string Domain
        {
            get{
                return (string)base[domainProperty];
            }
            set
            {
                base[domainProperty] = value;
            }
        }

        [ConfigurationPropertyAttribute(targetNamespaceProperty, IsRequired = true)]
        public string TargetNamespace
        {
            get
            {
                return (string)base[targetNamespaceProperty];
            }
            set
            {
                base[targetNamespaceProperty] = value;
            }
        }


        /// <summary>
        /// Gets and sets the value of the Protocol
        /// </summary>
        [ConfigurationPropertyAttribute(protocolProperty, IsRequired = true)]
        public ProtocolType Protocol
        {
            get
            {
                // This is stored and unboxed as the ProtocolType enum.
                return (ProtocolType)base[protocolProperty];
            }
            set
            {
                base[protocolProperty] = value;
            }
        }

        /// <summary>
        /// Nome do provedor de credenciais utilizado neste serviço
        /// </summary>
        [ConfigurationPropertyAttribute(credentialProperty, IsRequired = false)]
        public string CredentialInfoProvider
        {
            get
            {
                return (string)base[credentialProperty];
            }
            set
            {
                base[credentialProperty] = value;
            }

        }

        /// <summary>
        /// Nome da base de dados que contém as credenciais deste serviço
        /// </summary>
        [ConfigurationPropertyAttribute(credentialDatabaseProperty, IsRequired = false)]
        public string CredentialInfoProviderDatabase
        {
            get
            {
                return (string)base[credentialDatabaseProperty];
            }
            set
            {
                base[credentialDatabaseProperty] = value;
            }

        }


        /// <summary>
        /// Nome do serviço Id
        /// </summary>
        public string ServiceName
        {
            // ServiceName always returns Name. Its setter ignores the value, so it cannot be
            // changed through this property.
            get
            {
                return Name;
            }
            set { }

        }

        /// <summary>
        /// Nome do provedor de informações de autorizaçã presente no arquivo configuration.xml
        /// </summary>
        [ConfigurationPropertyAttribute(authorizationInfoProviderNameProperty, IsRequired = false)]
        public string AuthorizationInfoProviderName
        {
            get
            {
                return (string)base[authorizationInfoProviderNameProperty];
            }
            set
            {
                base[authorizationInfoProviderNameProperty] = value;
            }
        }

        /// <summary>
        /// Nome do provedor de informações de autentificação presente no arquivo configuration.xml
        /// </summary>
        [ConfigurationPropertyAttribute(userAuthenticationProviderNameProperty, IsRequired = true)]
        public string UserAuthenticationProviderName
        {
            get
            {
                return (string)base[userAuthenticationProviderNameProperty];
            }
            set
            {
                base[userAuthenticationProviderNameProperty] = value;
            }
        }

        /// <summary>
        /// Nome do provedor de informações de autorização no arquivo configuration.xml
        /// </summary>
        [ConfigurationPropertyAttribute(userRolesProviderNameProperty, IsRequired = true)]
        public string UserRolesProviderName
        {
            get
            {
                return (string)base[userRolesProviderNameProperty];
            }
            set
            {
                base[userRolesProviderNameProperty] = value;
            }
        }

        /// <summary>
        /// Indica se usa Basic Authentication
        /// </summary>
        [ConfigurationPropertyAttribute(basicAuthProperty, IsRequired = true)]
        public bool UseBasicAuthentication
        {
            get
            {
                // The unboxing cast requires the stored value to be a bool.
                return (bool)base[basicAuthProperty];
            }
            set
            {
                base[basicAuthProperty] = value;
            }
        }

        /// <summary>
        /// Atomos do serviço
        /// </summary>
        [ConfigurationPropertyAttribute(atomsProperty, IsRequired=false)]
        public NamedElementCollection<AtomData> Atoms
        {
            get
            {
                // Optional. The collection is cast from the base indexer and is the one enumerated
                // by Compare.
                return (NamedElementCollection<AtomData>)base[atomsProperty];
            }

        }

        /// <summary>
        /// Construtores de Definições
        /// </summary>
        [ConfigurationPropertyAttribute(definitionGeneratorsProperty, IsRequired = false)]
        public NameTypeConfigurationElementCollection<DefinitionGeneratorData, DefinitionGeneratorData> DefinitionGenerators
        {
            get
            {
                // The generator data whose Type CreateDefinitionGenerator instantiates by name.
                return (NameTypeConfigurationElementCollection<DefinitionGeneratorData, DefinitionGeneratorData>)base[definitionGeneratorsProperty];
            }

        }

        #endregion Public Properties

        #region IMSComparable

        /// <summary>
        /// fields is a path stack shared by the caller. Every Push here is matched by a Pop, so the
        /// stack is left as it was received.
        /// </summary>
        public List<MSCompareItem> Compare(object data, Stack<string> fields)
        {
            List<MSCompareItem> list = new List<MSCompareItem>();

            // Any argument that is not a ServiceProviderData gives an empty list.
            if (data is ServiceProviderData)
            {
                ServiceProviderData newData = data as ServiceProviderData;


                // Verificar Atoms
                foreach (AtomData oldAtom in this.Atoms)
                {
                    string name = oldAtom.Name;
                    // The atom name is pushed before the item is built, so the item's NodeNames
                    // include it.
                    fields.Push(name);
                    AtomData newAtom = newData.Atoms.Get(name);
                    // Atom novo
                    if (newAtom == null)
                        list.Add(new MSCompareItem(CompareType.AtomData, CompareAction.New, ComparePriority.Warning, fields));

                    fields.Pop();
                }

                // Atoms removidos ou alterados
                foreach (AtomData newAtom in newData.Atoms)
                {
                    string name = newAtom.Name;
                    fields.Push(name);
                    AtomData oldAtom = this.Atoms.Get(name);

                    // Atom removido
                    if (oldAtom == null)
                        list.Add(new MSCompareItem(CompareType.AtomData, CompareAction.Remove, ComparePriority.Blocking, fields));
                    else
                    {
                        // Verificar alterações no atom
                         list.AddRange( oldAtom.Compare( newAtom, fields) );
                    }
                    fields.Pop();
                }



            }

            return list;
        }

        #endregion IMSComparable


    }



}
