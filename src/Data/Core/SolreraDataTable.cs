/*
 * Turns dictionaries of field values into parameterized DELETE, UPDATE and INSERT statements and
 * runs them one row at a time on the database's DbInstance. The constructor reads the table's
 * field list and key fields once. Callers then set the row collections and call Save or
 * SaveNonCommit. Both go through Write, which runs deletes, then updates, then inserts, each
 * through Run, which gives every row a fresh parameter list that Bind fills.
 */
using System;
using System.Collections.Generic;
using DbTransaction = System.Data.Common.DbTransaction;
using System.Linq;
using SoldeVex.PriveBex.Data.Access;
using SoldeVex.PriveBex.Data.Element;

namespace SoldeVex.PriveBex.Data.Core
{
    // Rows to delete, update and insert in one table. Only a row's keys that are fields of FieldStructure are written;
    // UPDATE and DELETE match on the table's keys.
    public class SolreraDataTable
    {
        /// <summary>
        /// Kept as DatabaseBase because Save needs its Database to open and join transactions.
        /// </summary>
        private DatabaseBase _Db;
        private String _TableName;
        private List<String> _Keys;
        /// <summary>
        /// Field names used to drop row entries that are not columns of the table.
        /// </summary>
        private List<TableStructure> _FieldStructure;
        /// <summary>
        /// A null collection means nothing to do for that step, since Run returns at once on null.
        /// </summary>
        private IEnumerable<Dictionary<string, object>> _NewDataRows;
        private IEnumerable<Dictionary<string, object>> _UpdateDataRows;
        private IEnumerable<Dictionary<string, object>> _DeleteDataRows;

        public SolreraDataTable(IDatabase db, string tableName)
        {
            // The cast throws InvalidCastException for any IDatabase that is not a DatabaseBase.
            this._Db = (DatabaseBase)db;
            this._TableName = tableName;
            this._FieldStructure = db.GetTableStructure(tableName).ToList();
            this._Keys = db.GetTableKey(tableName).Select(a => a.Field).ToList();
        }

        public List<TableStructure> FieldStructure
        {
            get { return this._FieldStructure; }
            set { this._FieldStructure = value; }
        }

        public IEnumerable<Dictionary<string, object>> NewDataRows
        {
            get { return this._NewDataRows; }
            set { this._NewDataRows = value; }
        }

        public IEnumerable<Dictionary<string, object>> UpdateDataRows
        {
            get { return this._UpdateDataRows; }
            set { this._UpdateDataRows = value; }
        }

        public IEnumerable<Dictionary<string, object>> DeleteDataRows
        {
            get { return this._DeleteDataRows; }
            set { this._DeleteDataRows = value; }
        }

        // The deletes, updates, then inserts, in a transaction of its own, or in the DbInstance's open one, which commits them.
        public void Save()
        {
            DbInstance database = this._Db.Database;
            database.BeginTransaction();
            try
            {
                Write(database.Transaction);
                database.CommitTransaction();
            }
            catch
            {
                // RollBackTransaction resets the depth to zero, so a failure here also ends an
                // outer transaction this Save had joined; the rethrow lets callers such as
                // InsertData report the error.
                database.RollBackTransaction();
                throw;
            }
        }

        // The same statements in the DbInstance's open transaction; the commit is the caller's.
        public void SaveNonCommit()
        {
            Write(this._Db.Transaction);
        }

        private void Write(DbTransaction transaction)
        {
            // Computed once per Write and shared by the update and insert builders.
            List<string> fields = this._FieldStructure.Select(a => a.FieldName).ToList();
            // Every key field must be present in the row, or row[field] in Bind throws
            // KeyNotFoundException before anything runs for that row.
            Run(this._DeleteDataRows, transaction, (row, param) => "DELETE FROM [" + this._TableName + "] WHERE " + Bind(this._Keys, row, param, "[{0}] = {1}", " AND "));
            // Key fields are left out of SET and used only in WHERE. Parameter numbers run on
            // across both parts, so for fields A, B, C with key A and row {A, B, X} this gives
            // "UPDATE [T] SET [B] = @p0 WHERE [A] = @p1".
            Run(this._UpdateDataRows, transaction, (row, param) => "UPDATE [" + this._TableName + "] SET " + Bind(row.Keys.Intersect(fields).Except(this._Keys), row, param, "[{0}] = {1}", ", ")
                + " WHERE " + Bind(this._Keys, row, param, "[{0}] = {1}", " AND "));
            // The column list and the VALUES list come from the same row.Keys.Intersect(fields)
            // sequence, so each column lines up with its parameter; field names match
            // case-sensitively.
            Run(this._NewDataRows, transaction, (row, param) => "INSERT INTO [" + this._TableName + "] (" + string.Join(", ", row.Keys.Intersect(fields).Select(a => "[" + a + "]"))
                + ") VALUES (" + Bind(row.Keys.Intersect(fields), row, param, "{1}", ", ") + ")");
        }

        /// <summary>
        /// Each statement runs with ExecuteNonQuery on the given transaction, in the order the rows
        /// are enumerated.
        /// </summary>
        private void Run(IEnumerable<Dictionary<string, object>> rows, DbTransaction transaction, Func<Dictionary<string, object>, List<DbParameter>, string> statement)
        {
            if (rows == null) return;
            foreach (Dictionary<string, object> row in rows)
            {
                // A new list per row restarts parameter names at @p0 for each statement.
                List<DbParameter> param = new List<DbParameter>();
                string sql = statement(row, param);
                this._Db.Database.Execute(sql, param.ToArray(), transaction, command => command.ExecuteNonQuery());
            }
        }

        private static string Bind(IEnumerable<string> fields, Dictionary<string, object> row, List<DbParameter> param, string format, string separator)
        {
            List<string> parts = new List<string>();
            foreach (string field in fields)
            {
                // Naming from param.Count keeps names unique within one statement even when Bind
                // is called twice, as UPDATE does.
                string name = "@p" + param.Count;
                param.Add(new DbParameter() { ParameterName = name, Value = row[field] });
                parts.Add(string.Format(format, field, name));
            }
            // With no fields this returns an empty string, while the parameters already added stay
            // in param.
            return string.Join(separator, parts);
        }
    }
}
