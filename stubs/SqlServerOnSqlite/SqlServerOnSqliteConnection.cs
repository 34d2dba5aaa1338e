// SQL Server stand-in on SQLite: the ADO.NET connection and transaction handed to EF6.
// Replaces System.Data.SqlClient.SqlConnection / SqlTransaction. It wraps a SQLiteConnection (so commands
// can take SqlParameters, see SqlServerOnSqliteCommand.cs) and does what SQL Server does for a
// TransactionScope: while Transaction.Current is set, every open of the same connection string shares one
// SQLite connection with one SQLite transaction, enlisted as a volatile resource and committed or rolled
// back (then closed) when the scope ends. Closing the wrapper inside the scope leaves that connection open.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Transactions;
using IsolationLevel = System.Data.IsolationLevel;

namespace AssetInspector.Stubs.SqlServerOnSqlite
{
    /// <summary>
    /// Open and Close keep SqlConnection's rules that a second open throws and a second close does
    /// nothing, but the wrapper names no catalog and cannot switch database.
    /// CurrentSqliteTransaction hands commands the scope's shared SQLite transaction ahead of one
    /// begun with BeginTransaction.
    /// </summary>
    public sealed class SqlServerOnSqliteConnection : DbConnection
    {
        private string connectionString = "";
        private ConnectionState state = ConnectionState.Closed;
        private SQLiteConnection inner;
        private SharedTransaction shared;

        public SqlServerOnSqliteConnection() { }
        public SqlServerOnSqliteConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? ""; }
        }
        /// <summary>
        /// Always "main", SQLite's name for its first database, unlike SqlConnection, which gives
        /// the catalog named in its connection string.
        /// </summary>
        public override string Database { get { return "main"; } }
        public override string DataSource { get { return new SQLiteConnectionStringBuilder(connectionString).DataSource; } }
        /// <summary>
        /// Gives "3" while closed, unlike SqlConnection, which throws when asked for the server
        /// version of a closed connection.
        /// </summary>
        public override string ServerVersion { get { return inner != null ? inner.ServerVersion : "3"; } }
        public override ConnectionState State { get { return state; } }
        protected override DbProviderFactory DbProviderFactory { get { return SqlServerOnSqliteFactory.Instance; } }

        /// <summary>The SQLite connection in use while open.</summary>
        internal SQLiteConnection Inner { get { return inner; } }
        /// <summary>The transaction begun on this wrapper (BeginTransaction), if any.</summary>
        internal SqlServerOnSqliteTransaction LocalTransaction { get; set; }
        /// <summary>The SQLite transaction the next command must run in, if any.</summary>
        internal SQLiteTransaction CurrentSqliteTransaction
        {
            get { return shared != null ? shared.SqliteTransaction : LocalTransaction != null ? LocalTransaction.Inner : null; }
        }

        public override void Open()
        {
            if (state == ConnectionState.Open) throw new InvalidOperationException("The connection is already open.");
            Transaction ambient = Transaction.Current;
            if (ambient != null)
            {
                shared = SharedTransaction.Get(ambient, connectionString);
                inner = shared.Connection;
            }
            else
            {
                inner = OpenSqlite(connectionString);
            }
            state = ConnectionState.Open;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        public override void Close()
        {
            if (state == ConnectionState.Closed) return;
            if (LocalTransaction != null) LocalTransaction.Dispose();
            if (shared == null && inner != null) inner.Dispose();
            inner = null;
            shared = null;
            state = ConnectionState.Closed;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        public override void EnlistTransaction(Transaction transaction)
        {
            if (transaction == null || state != ConnectionState.Open) return;
            if (shared != null && shared.Key == SharedTransaction.KeyOf(transaction, connectionString)) return;
            if (shared != null || LocalTransaction != null)
                throw new InvalidOperationException("The connection is already in a transaction.");
            inner.Dispose();
            shared = SharedTransaction.Get(transaction, connectionString);
            inner = shared.Connection;
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (state != ConnectionState.Open) throw new InvalidOperationException("The connection is not open.");
            if (LocalTransaction != null) throw new InvalidOperationException("The connection is already in a transaction.");
            SQLiteTransaction tx = null;
            if (shared == null)
            {
                // Only Serializable and ReadCommitted are passed on to SQLite, and any other level
                // gets SQLite's default transaction; SqlConnection sets the requested level.
                // IsolationLevel still reports the level asked for.
                tx = isolationLevel == IsolationLevel.Serializable || isolationLevel == IsolationLevel.ReadCommitted
                    ? inner.BeginTransaction(isolationLevel) : inner.BeginTransaction();
            }
            // Inside a TransactionScope the work already runs in the scope's transaction: a nested one is a no-op.
            LocalTransaction = new SqlServerOnSqliteTransaction(this, tx, isolationLevel);
            return LocalTransaction;
        }

        /// <summary>
        /// Always throws, unlike SqlConnection, which switches to the named database.
        /// </summary>
        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }

        protected override DbCommand CreateDbCommand()
        {
            SqlServerOnSqliteCommand command = new SqlServerOnSqliteCommand();
            command.Connection = this;
            return command;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        /// <summary>Opens a SQLite connection that never enlists by itself, with the stand-in's functions bound.</summary>
        internal static SQLiteConnection OpenSqlite(string connectionString)
        {
            SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder(connectionString);
            builder.Enlist = false;
            SQLiteConnection connection = new SQLiteConnection(builder.ConnectionString);
            connection.Open();
            SqliteFunctions.Bind(connection);
            return connection;
        }
    }

    public sealed class SqlServerOnSqliteTransaction : DbTransaction
    {
        private readonly SqlServerOnSqliteConnection connection;
        private readonly IsolationLevel isolationLevel;
        private bool done;

        internal SqlServerOnSqliteTransaction(SqlServerOnSqliteConnection connection, SQLiteTransaction inner, IsolationLevel isolationLevel)
        {
            this.connection = connection;
            this.Inner = inner;
            this.isolationLevel = isolationLevel;
        }

        /// <summary>The SQLite transaction, or null for a transaction nested in a TransactionScope.</summary>
        internal SQLiteTransaction Inner { get; private set; }
        public override IsolationLevel IsolationLevel { get { return isolationLevel; } }
        protected override DbConnection DbConnection { get { return done ? null : connection; } }

        public override void Commit()
        {
            if (done) throw new InvalidOperationException("The transaction has completed.");
            if (Inner != null) Inner.Commit();
            Finish();
        }

        public override void Rollback()
        {
            if (done) throw new InvalidOperationException("The transaction has completed.");
            if (Inner != null) Inner.Rollback();
            Finish();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !done)
            {
                try { if (Inner != null) Inner.Rollback(); } catch (Exception) { }
                Finish();
            }
            base.Dispose(disposing);
        }

        private void Finish()
        {
            done = true;
            if (Inner != null) Inner.Dispose();
            Inner = null;
            if (connection.LocalTransaction == this) connection.LocalTransaction = null;
        }
    }

    /// <summary>One SQLite connection and transaction per (ambient transaction, connection string).</summary>
    internal sealed class SharedTransaction : ISinglePhaseNotification
    {
        private static readonly Dictionary<string, SharedTransaction> open = new Dictionary<string, SharedTransaction>();

        internal string Key { get; private set; }
        internal SQLiteConnection Connection { get; private set; }
        internal SQLiteTransaction SqliteTransaction { get; private set; }

        internal static string KeyOf(Transaction transaction, string connectionString)
        {
            return transaction.TransactionInformation.LocalIdentifier + "\n" + connectionString;
        }

        internal static SharedTransaction Get(Transaction transaction, string connectionString)
        {
            string key = KeyOf(transaction, connectionString);
            lock (open)
            {
                SharedTransaction found;
                if (open.TryGetValue(key, out found)) return found;
                SQLiteConnection connection = SqlServerOnSqliteConnection.OpenSqlite(connectionString);
                SharedTransaction created = new SharedTransaction();
                try
                {
                    created.Key = key;
                    created.Connection = connection;
                    created.SqliteTransaction = connection.BeginTransaction();
                    transaction.EnlistVolatile(created, EnlistmentOptions.None);
                }
                catch
                {
                    connection.Dispose();
                    throw;
                }
                open.Add(key, created);
                return created;
            }
        }

        public void Prepare(PreparingEnlistment preparingEnlistment) { preparingEnlistment.Prepared(); }

        public void Commit(Enlistment enlistment)
        {
            try { SqliteTransaction.Commit(); }
            finally { End(); enlistment.Done(); }
        }

        public void SinglePhaseCommit(SinglePhaseEnlistment singlePhaseEnlistment)
        {
            try
            {
                SqliteTransaction.Commit();
                End();
                singlePhaseEnlistment.Committed();
            }
            catch (Exception ex)
            {
                try { SqliteTransaction.Rollback(); } catch (Exception) { }
                End();
                singlePhaseEnlistment.Aborted(ex);
            }
        }

        public void Rollback(Enlistment enlistment)
        {
            try { SqliteTransaction.Rollback(); }
            catch (Exception) { }
            finally { End(); enlistment.Done(); }
        }

        public void InDoubt(Enlistment enlistment) { Rollback(enlistment); }

        private void End()
        {
            lock (open) { open.Remove(Key); }
            SqliteTransaction.Dispose();
            Connection.Dispose();
        }
    }
}
