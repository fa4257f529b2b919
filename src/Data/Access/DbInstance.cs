using System;
using System.Data.Common;

namespace SoldeVex.PriveBex.Data.Access
{
    // A DbAccess that holds at most one open transaction, on a connection of its own. A BeginTransaction while one is
    // open joins it: only the outermost CommitTransaction commits, and a rollback ends the whole transaction at once.
    public class DbInstance : DbAccess
    {
        private DbConnection _Connection;
        private DbTransaction _Transaction;
        private int _Depth;

        public DbInstance(String databaseType, String server, String database, String user, String password)
            : base(databaseType, server, database, user, password)
        {
        }

        internal DbTransaction Transaction
        {
            get { return this._Transaction; }
        }

        public void BeginTransaction()
        {
            if (this._Transaction == null)
            {
                // Only the outermost BeginTransaction opens a connection. A joined call only
                // raises the depth.
                this._Connection = OpenConnection();
                this._Transaction = this._Connection.BeginTransaction();
            }
            this._Depth++;
        }

        public void CommitTransaction()
        {
            // The prefix decrement means a commit at depth 2 only drops the depth to 1, and only
            // the outermost commit commits. With no transaction open, the depth is left alone.
            if (this._Transaction == null || --this._Depth > 0) return;
            this._Transaction.Commit();
            CloseTransaction();
        }

        // With no transaction open this does nothing.
        public void RollBackTransaction()
        {
            if (this._Transaction != null) this._Transaction.Rollback();
            // Depth goes to 0 first. CloseTransaction returns while the depth is above 0, so this
            // lets it dispose both the transaction and the connection.
            this._Depth = 0;
            CloseTransaction();
        }

        // Inside a joined transaction this does nothing.
        public void CloseTransaction()
        {
            if (this._Transaction == null || this._Depth > 0) return;
            this._Transaction.Dispose();
            this._Connection.Dispose();
            this._Transaction = null;
            this._Connection = null;
        }
    }
}
