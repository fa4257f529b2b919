/*
 * The reads a table accessor offers: rows matching conditions, and a table's fields, key fields
 * and identity fields, each of which DatabaseBase answers.
 */
using System.Collections.Generic;
using SoldeVex.PriveBex.Data.Element;

namespace SoldeVex.PriveBex.Data.Access
{
    public interface IDatabase
    {
        IEnumerable<Dictionary<string, object>> GetData(string table, List<WhereClause> where);
        IEnumerable<TableStructure> GetTableStructure(string table);
        IEnumerable<TableKey> GetTableKey(string table);
        IEnumerable<TableIndentity> GetTableIndentity(string table);
    }
}
