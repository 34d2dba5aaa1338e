// SQL Server stand-in on SQLite: the EF6 code configuration.
// Replaces the SQL Server provider registration (System.Data.SqlClient / SqlProviderServices) that the
// application would get on a machine with SQL Server. An application picks it up from its config file:
//   <entityFramework codeConfigurationType="AssetInspector.Stubs.SqlServerOnSqlite.SqlServerOnSqliteConfiguration, AssetInspector.Stubs" />
// and names the provider in its connection string:
//   <add name="..." connectionString="Data Source=/path/file.db" providerName="AssetInspector.SqlServerOnSqlite" />
// Stored procedures ("exec dbo.X ...") are looked up as described in StoredProcedures.cs.
using System.Data.Common;
using System.Data.Entity;

namespace AssetInspector.Stubs.SqlServerOnSqlite
{
    public class SqlServerOnSqliteConfiguration : DbConfiguration
    {
        /// <summary>The provider invariant name: the providerName of the connection string.</summary>
        public const string InvariantName = "AssetInspector.SqlServerOnSqlite";

        public SqlServerOnSqliteConfiguration()
        {
            SetProviderFactory(InvariantName, SqlServerOnSqliteFactory.Instance);
            SetProviderServices(InvariantName, SqlServerOnSqliteProviderServices.Instance);
            DbProviderFactories.RegisterFactory(InvariantName, SqlServerOnSqliteFactory.Instance);
        }
    }

    /// <summary>ADO.NET factory of the stand-in: wrapper connections and commands, SQLite parameters.</summary>
    public sealed class SqlServerOnSqliteFactory : DbProviderFactory
    {
        public static readonly SqlServerOnSqliteFactory Instance = new SqlServerOnSqliteFactory();

        public override DbConnection CreateConnection() { return new SqlServerOnSqliteConnection(); }
        public override DbCommand CreateCommand() { return new SqlServerOnSqliteCommand(); }
        public override DbParameter CreateParameter() { return new System.Data.SQLite.SQLiteParameter(); }
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return new DbConnectionStringBuilder(); }
    }
}
