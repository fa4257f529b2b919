// SQL Server stand-in, for tests and the example only: SQL Server can't run here.
// The host registers SqlServerStandIn.Instance as the ADO.NET provider "System.Data.SqlClient" in place of SQL Server's.
// Its connections run on a SQLite file (Microsoft.Data.Sqlite), the one that the connection string's Initial Catalog names.
// Its commands change only what SQLite can't read in the product's SQL: the table hint WITH (nolock) is dropped and
// ISNULL( becomes IFNULL(. Every result comes from SQLite running the SQL.
using System.Data.Common;
using System.IO;
using Microsoft.Data.Sqlite;

namespace Stubs
{
    public class SqlServerStandIn : DbProviderFactory
    {
        public static readonly SqlServerStandIn Instance = new SqlServerStandIn();

        public override DbConnection CreateConnection()
        {
            return new StandInConnection();
        }

        // A fresh database file, made by running the scripts in order (the schema, then data).
        public static void CreateDatabase(string file, params string[] scripts)
        {
            File.Delete(file);
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + file + ";Pooling=False"))
            {
                connection.Open();
                foreach (string script in scripts)
                {
                    using (SqliteCommand command = connection.CreateCommand())
                    {
                        command.CommandText = File.ReadAllText(script);
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }

    public class StandInConnection : SqliteConnection
    {
        public override string ConnectionString
        {
            get { return base.ConnectionString; }
            set
            {
                object file;
                bool sqlServer = new DbConnectionStringBuilder() { ConnectionString = value }.TryGetValue("Initial Catalog", out file);
                base.ConnectionString = sqlServer ? "Data Source=" + file + ";Pooling=False" : value;
            }
        }

        protected override DbCommand CreateDbCommand()
        {
            return new StandInCommand() { Connection = this };
        }
    }

    public class StandInCommand : SqliteCommand
    {
        public override string CommandText
        {
            get { return base.CommandText; }
            set { base.CommandText = value.Replace("WITH (nolock)", "").Replace("ISNULL(", "IFNULL("); }
        }
    }
}
