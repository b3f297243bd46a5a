/*
 * Lists the SQL type names accepted for formal parameters, each member spelled as the type name
 * itself.
 */
using System.Data.SqlTypes;
using System.Data;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// The list of SQL types that are supported for formal parameters
    /// Note:  this enum combines the SqlDbType, sql_variant, and sysname
    /// </summary>
    public enum SqlType
    {
        /// <summary>
        /// sql type
        /// </summary>
        bigint, 
        binary, 
        bit, 
        /// <summary>
        /// The @ prefix lets the keywords char, decimal, float and int serve as member names.
        /// Values follow declaration order, from bigint at 0 to varchar at 25.
        /// </summary>
        @char, 
        datetime, 
        @decimal,
        @float, 
        image, 
        @int, 
        money, 
        nchar,
        ntext, 
        numeric,
        nvarchar, 
        real, 
        smalldatetime,
        smallint, 
        smallmoney, 
        sql_variant,
        sysname, 
        text, 
        timestamp, 
        tinyint, 
        uniqueidentifier, 
        varbinary, 
        varchar
    }
}
