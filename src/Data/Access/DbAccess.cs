/*
 * Holds one database's provider factory and connection string and runs commands on them. Execute
 * binds the given parameters and opens its own connection when no transaction is supplied, closing
 * it afterwards. It passes the command to a callback that produces the result, and Read is such a
 * callback, reading rows into dictionaries. ExecuteToDictionary runs Read outside any transaction
 * and turns an exception into a message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace SoldeVex.PriveBex.Data.Access
{
    // Runs SQL on ADO.NET connections from the provider factory that the host registered for the database type.
    public class DbAccess
    {
        private DbProviderFactory _Factory;
        private String _ConnectionString;

        public DbAccess(String databaseType, String server, String database, String user, String password)
        {
            if (databaseType == "SQLServer")
            {
                // The name must already be registered with DbProviderFactories, as Program does
                // before any data access.
                this._Factory = DbProviderFactories.GetFactory("System.Data.SqlClient");
            }
            // The general builder writes these keys as given and leaves their meaning to the
            // provider's connection.
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder["Data Source"] = server;
            builder["Initial Catalog"] = database;
            builder["User ID"] = user;
            builder["Password"] = password;
            this._ConnectionString = builder.ConnectionString;
        }

        protected DbConnection OpenConnection()
        {
            DbConnection connection = this._Factory.CreateConnection();
            connection.ConnectionString = this._ConnectionString;
            // The caller owns the opened connection, and Execute disposes it.
            connection.Open();
            return connection;
        }

        // One Dictionary per row, keyed by column name; an error goes into sqlMessage and the list comes back empty.
        public List<Dictionary<string, object>> ExecuteToDictionary(DbParameter[] param, ref DbParameter[] outParam, string sql, ref string sqlMessage)
        {
            try
            {
                // No transaction is passed, so each call opens and closes a connection of its own.
                return Execute(sql, param, null, Read);
            }
            catch (Exception ex)
            {
                sqlMessage = ex.Message;
                return new List<Dictionary<string, object>>();
            }
        }

        // Runs a command on the transaction's connection, or on a connection of its own when there is no transaction.
        public T Execute<T>(string sql, DbParameter[] param, DbTransaction transaction, Func<DbCommand, T> run)
        {
            // A transaction's connection is only borrowed, so it stays open for the transaction's
            // owner.
            DbConnection connection = transaction == null ? OpenConnection() : transaction.Connection;
            try
            {
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Transaction = transaction;
                    foreach (DbParameter p in param)
                    {
                        IDbDataParameter bound = command.CreateParameter();
                        bound.ParameterName = p.ParameterName;
                        // A null value is sent as DBNull.Value, so a null clause value reaches SQL
                        // as NULL.
                        bound.Value = p.Value ?? DBNull.Value;
                        command.Parameters.Add(bound);
                    }
                    // The callback must finish reading before it returns, because the command and
                    // any owned connection are disposed right after.
                    return run(command);
                }
            }
            finally
            {
                if (transaction == null) connection.Dispose();
            }
        }

        public static List<Dictionary<string, object>> Read(DbCommand command)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    Dictionary<string, object> row = new Dictionary<string, object>();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // A repeated column name keeps the last value, and SQL NULL is stored as
                        // DBNull.Value rather than null.
                        row[reader.GetName(i)] = reader.GetValue(i);
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }
    }
}
