using Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Node for interaction with Database
    /// </summary>
    internal interface IDatabaseNode
    {
        /// <summary>
        /// Gets or sets the connection string settings.
        /// </summary>
        ConnectionStringSettingsNode ConnectionStringSettings { get; set; }
        /// <summary>
        /// Gets the name of the stored procedure.
        /// </summary>
        string StoredProcedureName { get; }
    }
}
