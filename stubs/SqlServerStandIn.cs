// Stand-in for SQL Server, which can't be had here: an ADO.NET provider over SQLite (Mono.Data.Sqlite) that
// LINQ to SQL's SQL Server provider talks to. It rewrites the two T-SQL forms that SQLite lacks.
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public class Factory : DbProviderFactory
    {
        public static readonly Factory Instance = new Factory();
        public override DbConnection CreateConnection() { return new Connection(); }
    }

    public class Connection : DbConnection
    {
        internal readonly SqliteConnection inner = new SqliteConnection();
        public override string ConnectionString { get { return inner.ConnectionString; } set { inner.ConnectionString = value; } }
        public override string Database { get { return inner.Database; } }
        public override string DataSource { get { return inner.DataSource; } }
        /// <summary>
        /// This stub always reports this fixed version, whereas a real SQL Server connection
        /// reports the server's own version once it is open.
        /// </summary>
        public override string ServerVersion { get { return "10.00.0000"; } }
        public override ConnectionState State { get { return inner.State; } }
        public override void ChangeDatabase(string name) { inner.ChangeDatabase(name); }
        public override void Open() { inner.Open(); }
        public override void Close() { inner.Close(); }
        /// <summary>
        /// The requested isolation level is ignored here, while SqlConnection starts the
        /// transaction at the level asked for.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel level) { return new Transaction(this, inner.BeginTransaction()); }
        protected override DbCommand CreateDbCommand() { return new Command { Connection = this }; }
    }

    public class Transaction : DbTransaction
    {
        readonly Connection con;
        internal readonly SqliteTransaction inner;
        public Transaction(Connection con, SqliteTransaction inner) { this.con = con; this.inner = inner; }
        protected override DbConnection DbConnection { get { return con; } }
        public override IsolationLevel IsolationLevel { get { return inner.IsolationLevel; } }
        public override void Commit() { inner.Commit(); }
        public override void Rollback() { inner.Rollback(); }
    }

    public class Command : DbCommand
    {
        readonly SqliteCommand inner = new SqliteCommand();
        Connection con;
        Transaction tx;

        public override string CommandText
        {
            get { return inner.CommandText; }
            set
            {
                // For example, SELECT TOP (1) [t0].[Id] FROM x becomes SELECT [t0].[Id] FROM x
                // LIMIT 1, while SqlCommand keeps the text as given.
                value = Regex.Replace(value, @"^SELECT TOP \((\d+)\) (.*)$", "SELECT $2 LIMIT $1", RegexOptions.Singleline);
                inner.CommandText = value.Replace("SELECT CONVERT(Int,SCOPE_IDENTITY()) AS [value]", "; SELECT last_insert_rowid() AS [value]");
            }
        }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
        public override bool DesignTimeVisible { get; set; }
        protected override DbConnection DbConnection { get { return con; } set { con = (Connection)value; inner.Connection = con == null ? null : con.inner; } }
        protected override DbTransaction DbTransaction { get { return tx; } set { tx = (Transaction)value; inner.Transaction = tx == null ? null : tx.inner; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return inner.ExecuteReader(behavior); }
        public override int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }
        public override object ExecuteScalar() { return inner.ExecuteScalar(); }
        public override void Prepare() { inner.Prepare(); }
        public override void Cancel() { inner.Cancel(); }
    }
}
