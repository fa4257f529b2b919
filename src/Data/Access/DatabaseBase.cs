/*
 * Builds parameterised SELECTs for the IDatabase reads and hands them to the DbInstance with
 * DbAccess.Read as the row reader. GetData turns each WhereClause into an ANDed condition. The
 * structure, key and identity methods are GetData queries on the data dictionary table
 * sdatatablefield, filtered by TableName. EnableTransaction decides whether commands join the
 * DbInstance's current transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using SoldeVex.PriveBex.Data.Element;

namespace SoldeVex.PriveBex.Data.Access
{
    // Reads tables through a DbInstance; structure, keys and identity come from the data dictionary, sdatatablefield.
    public class DatabaseBase : IDatabase
    {
        /// <summary>
        /// Indexed by the integer value of WhereClauseOperator, so entry n is the SQL symbol for
        /// enum value n.
        /// </summary>
        private static readonly string[] Operators = { "=", "<>", "<=", ">=" };
        private DbInstance _Database;
        private Boolean _EnableTransaction;

        public DatabaseBase(DbInstance database)
        {
            this._Database = database;
        }

        public DbInstance Database
        {
            get { return this._Database; }
        }

        public Boolean EnableTransaction
        {
            get { return this._EnableTransaction; }
            set { this._EnableTransaction = value; }
        }

        // While EnableTransaction is set, commands run in the DbInstance's open transaction.
        internal DbTransaction Transaction
        {
            get { return this._EnableTransaction ? this._Database.Transaction : null; }
        }

        public IEnumerable<Dictionary<string, object>> GetData(string table, List<WhereClause> where)
        {
            List<DbParameter> param = new List<DbParameter>();
            // Table and field names are placed into the SQL inside brackets, and only the target
            // values are bound as parameters.
            StringBuilder sql = new StringBuilder("SELECT * FROM [" + table + "]");
            foreach (WhereClause clause in where)
            {
                // Parameters are numbered by position, so two clauses give WHERE [A] = @p0 AND [B]
                // = @p1.
                string name = "@p" + param.Count;
                sql.Append(param.Count == 0 ? " WHERE " : " AND ");
                sql.Append("[" + clause.FieldName + "] " + Operators[(int)clause.Operator] + " " + name);
                param.Add(new DbParameter() { ParameterName = name, Value = clause.TargetValue });
            }
            return this._Database.Execute(sql.ToString(), param.ToArray(), Transaction, DbAccess.Read);
        }

        public IEnumerable<TableStructure> GetTableStructure(string table)
        {
            // The DataType text is parsed ignoring case, so varchar and VarChar give the same
            // member; an unknown name makes Enum.Parse throw.
            return Fields(table).Select(a => new TableStructure() { FieldName = a["FieldName"].ToString(), FieldDataType = (DataType)Enum.Parse(typeof(DataType), a["DataType"].ToString(), true) });
        }

        public IEnumerable<TableKey> GetTableKey(string table)
        {
            // A field counts only when IsPrimaryKey converts to exactly the text 1; a boolean true
            // would read as True and not match.
            return Fields(table).Where(a => a["IsPrimaryKey"].ToString() == "1").Select(a => new TableKey() { Field = a["FieldName"].ToString() });
        }

        public IEnumerable<TableIndentity> GetTableIndentity(string table)
        {
            // The same exact-text rule applies to IsIdentity.
            return Fields(table).Where(a => a["IsIdentity"].ToString() == "1").Select(a => new TableIndentity() { Field = a["FieldName"].ToString() });
        }

        private IEnumerable<Dictionary<string, object>> Fields(string table)
        {
            List<WhereClause> where = new List<WhereClause>();
            where.Add(new WhereClause() { FieldName = "TableName", Operator = WhereClauseOperator.Equal, TargetValue = table });
            return GetData("sdatatablefield", where);
        }
    }
}
