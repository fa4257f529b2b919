/*
 * Field types from the data dictionary; DatabaseBase parses the DataType column into these names,
 * ignoring case.
 */
namespace SoldeVex.PriveBex.Data.Element
{
    public enum DataType
    {
        VarChar,
        Decimal,
        Int,
        Numeric
    }
}
