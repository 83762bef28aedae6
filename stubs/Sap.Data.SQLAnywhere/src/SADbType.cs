// Stands in for SQL Anywhere's SADbType: the column types the callers give their parameters.
namespace Sap.Data.SQLAnywhere
{
    public enum SADbType
    {
        Integer,
        NVarChar
    }
}
