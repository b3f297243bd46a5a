using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using MS.Services.Executors;

namespace MS.Services.Configuration.Executors
{
    /// <summary>
    /// Configuration data class for DatabaseExecutor
    /// </summary>
    [AssemblerAttribute(typeof(DatabaseExecutorAssembler))]
    public class DatabaseExecutorData : ExecutorData
    {

        #region Public Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DatabaseExecutorData(){}

        /// <summary>
        /// Constructor for executor with empty configuration by default
        /// </summary>
        /// <param name="name"></param>
        public DatabaseExecutorData(string name)
            : base(name, typeof(DatabaseExecutor))
        { }


        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// The string must match the attribute name used in the configuration file.
        /// </summary>
        private const string connectionStringNameProperty = "connectionStringName";

        /// <summary>
        /// Especifica o identificador do grupo de string de conexões que contém a string de conexão a utilizar. 
        /// Deve ser no mínimo uma string não vazia.
        /// </summary>
        [ConfigurationPropertyAttribute(connectionStringNameProperty, IsRequired = true)]
        public string ConnectionStringName
        {
            get
            {
                return ((string)(base[connectionStringNameProperty]));
            }
            set
            {

                base[connectionStringNameProperty] = value;
            }
        }

        /// <summary>
        /// This is required configuration; the configuration system rejects an element that lacks
        /// it.
        /// </summary>
        private const string storedProcedureNameProperty = "storedProcedureName";

        ///<summary>
        /// Gets and sets the name of the stored procedure
        ///</summary>
        [ConfigurationPropertyAttribute(storedProcedureNameProperty, IsRequired=true)]
        public string StoredProcedureName
        {
            get
            {
                return (string)base[storedProcedureNameProperty];
            }
            set
            {
                base[storedProcedureNameProperty] = value;
            }

        }



        #endregion Public Properties

    }

    /// <summary>
    /// Faz assemble através de DatabaseExecutorNode
    /// </summary>
    public class DatabaseExecutorAssembler : IAssembler<IExecutor, ExecutorData> 
    { 

        #region Public Methods
        /// <summary>
        /// Implementação do Assemble do DatabaseExecutor
        /// </summary>
        /// <param name="context">IBuilderContext</param>
        /// <param name="objectConfiguration">DatabaseExecutorData</param>
        /// <param name="configurationSource"></param>
        /// <param name="reflectionCache"></param>
        /// <returns>DatabaseExecutor</returns>
        public IExecutor  Assemble(IBuilderContext context, ExecutorData objectConfiguration,
                                               IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            // The cast throws if the assembler is given any other ExecutorData type.
            DatabaseExecutorData execConfigData = (DatabaseExecutorData)objectConfiguration;

            return new DatabaseExecutor(execConfigData);
        }


        #endregion Public Methods


    }
}
