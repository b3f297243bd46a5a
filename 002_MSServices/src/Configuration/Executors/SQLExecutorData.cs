/*
 * Configuration element for the SQL executor. It holds two required attributes, a connection
 * string name and a SQL statement, in the ConfigurationElement property bag under the keys
 * "connectionStringName" and "sql". The Assembler attribute routes building to
 * SQLExecutorAssembler, which hands this element to SQLExecutor.
 */
using System.Configuration;
using System.Xml.Serialization;


using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.EnterpriseLibrary.Common;
using MS.Services.Configuration;



namespace MS.Services.Configuration.Executors
{   
    [Assembler(typeof(SQLExecutorAssembler))]
    public class SQLExecutorData : ExecutorData
    {
        private const string connectionStringNameProperty = "connectionStringName";
        private const string sqlProperty = "sql";

        /// <summary>
        /// System.Configuration creates elements through a parameterless constructor while it reads
        /// the configuration file.
        /// </summary>
        public SQLExecutorData()
        { 
        
        }

        /// <summary>
        /// Records SQLExecutor as the type this element configures.
        /// </summary>
        public SQLExecutorData(string name)
            : base(name, typeof(MS.Services.Executors.SQLExecutor))
        {
        }

        /// <summary>
        /// IsRequired makes configuration loading fail when the attribute is absent.
        /// </summary>
        [ConfigurationProperty(connectionStringNameProperty, IsRequired = true)]
        public string ConnectionStringName
        {
            get
            {
                // The base indexer returns object, so the stored attribute value is cast back to
                // string.
                return (string)this[connectionStringNameProperty] ;
            }
            set
            {
                this[connectionStringNameProperty] = value;
            }
        }

        /// <summary>
        /// The property is named SqlStatement in code, but it reads and writes the "sql" attribute.
        /// </summary>
        [ConfigurationProperty(sqlProperty, IsRequired = true)]
        public string SqlStatement
        {
            get
            {
                return (string)this[sqlProperty];
            }
            set
            {
                this[sqlProperty] = value;
            }
        }
    }
}
