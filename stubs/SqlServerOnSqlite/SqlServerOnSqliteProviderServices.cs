// SQL Server stand-in on SQLite: the EF6 provider services.
// Replaces System.Data.Entity.SqlServer.SqlProviderServices. Hands SQL generation to the SQLite EF6 provider
// (System.Data.SQLite.EF6's SQLiteProviderServices) and adds what it lacks here:
// - the provider manifest, made by reflection (the provider's own manifest constructor calls
//   SQLiteConnection.ParseConnectionString(string,bool,bool), which System.Data.SQLite 2.0.4 lacks);
// - command definitions whose commands are the stand-in's wrapper commands, made from the tree after
//   IntegerCastRewriter (CAST of a fraction to an integer, of a non-text value to text) and OuterApplyRewriter (the
//   APPLY joins SQLite lacks, as scalar subqueries or joins);
// - database existence and creation from the StoreItemCollection (tables with columns, primary keys, identity
//   keys as INTEGER PRIMARY KEY AUTOINCREMENT, text columns case-insensitive like SQL Server's default
//   collation) and the views from the DB project's script (Views.cs) in place of their sets' tables, so EF6's
//   CreateDatabaseIfNotExists works on a new or empty file.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;

namespace AssetInspector.Stubs.SqlServerOnSqlite
{
    public sealed class SqlServerOnSqliteProviderServices : DbProviderServices
    {
        public static readonly SqlServerOnSqliteProviderServices Instance = new SqlServerOnSqliteProviderServices();

        private readonly DbProviderServices inner;
        private readonly Lazy<DbProviderManifest> manifest;

        private SqlServerOnSqliteProviderServices()
        {
            inner = (DbProviderServices)((IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));
            manifest = new Lazy<DbProviderManifest>(CreateManifest);
        }

        private static DbProviderManifest CreateManifest()
        {
            const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic;
            Type type = typeof(SQLiteProviderFactory).Assembly.GetType("System.Data.SQLite.EF6.SQLiteProviderManifest", true);
            object created = RuntimeHelpers.GetUninitializedObject(type);
            XmlReader reader = (XmlReader)type.GetMethod("GetProviderManifest", any | BindingFlags.Static).Invoke(null, null);
            typeof(DbXmlEnabledProviderManifest)
                .GetConstructor(any | BindingFlags.Instance, null, new[] { typeof(XmlReader) }, null)
                .Invoke(created, new object[] { reader });
            type.GetMethod("SetFromOptions", any | BindingFlags.Instance).Invoke(created, new object[] { new SortedList<string, string>() });
            return (DbProviderManifest)created;
        }

        // Any non-empty token: the manifest does not depend on it (EF6 refuses an empty one when it writes the model).
        protected override string GetDbProviderManifestToken(DbConnection connection) { return "SqlServerOnSqlite"; }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) { return manifest.Value; }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return new CommandDefinition(inner.CreateCommandDefinition(providerManifest, OuterApplyRewriter.Rewrite(IntegerCastRewriter.Rewrite(commandTree))));
        }

        private sealed class CommandDefinition : DbCommandDefinition
        {
            private readonly DbCommandDefinition sqlite;
            internal CommandDefinition(DbCommandDefinition sqlite) { this.sqlite = sqlite; }
            public override DbCommand CreateCommand() { return new SqlServerOnSqliteCommand(sqlite.CreateCommand()); }
        }

        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
        {
            return CreateTablesScript(storeItemCollection);
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            string file = FilePath(connection);
            if (file != null && Path.GetDirectoryName(file).Length > 0) Directory.CreateDirectory(Path.GetDirectoryName(file));
            Run(connection, command =>
            {
                command.CommandText = CreateTablesScript(storeItemCollection);
                if (commandTimeout.HasValue) command.CommandTimeout = commandTimeout.Value;
                command.ExecuteNonQuery();
                return null;
            });
        }

        /// <summary>The database exists when its file exists and holds at least one table.</summary>
        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            string file = FilePath(connection);
            if (file != null && !File.Exists(file)) return false;
            object count = Run(connection, command =>
            {
                command.CommandText = "SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%'";
                return command.ExecuteScalar();
            });
            return Convert.ToInt64(count) > 0;
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            string file = FilePath(connection);
            if (file == null) throw new NotSupportedException("Only a database file can be deleted.");
            SQLiteConnection.ClearAllPools();
            if (File.Exists(file)) File.Delete(file);
        }

        private static object Run(DbConnection connection, Func<DbCommand, object> action)
        {
            bool opened = false;
            if (connection.State != System.Data.ConnectionState.Open)
            {
                connection.Open();
                opened = true;
            }
            try
            {
                using (DbCommand command = connection.CreateCommand())
                {
                    return action(command);
                }
            }
            finally
            {
                if (opened) connection.Close();
            }
        }

        /// <summary>The database file of a connection, or null for an in-memory database.</summary>
        private static string FilePath(DbConnection connection)
        {
            string source = new SQLiteConnectionStringBuilder(connection.ConnectionString).DataSource;
            if (string.IsNullOrEmpty(source) || source.Trim() == ":memory:" || source.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) return null;
            const string dataDirectory = "|DataDirectory|";
            if (source.StartsWith(dataDirectory, StringComparison.OrdinalIgnoreCase))
            {
                string root = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppContext.BaseDirectory;
                source = Path.Combine(root, source.Substring(dataDirectory.Length).TrimStart('/', '\\'));
            }
            return Path.GetFullPath(source);
        }

        /// <summary>CREATE TABLE statements for every table of the store model (views and defining queries left out),
        /// with the views of the script (Views.cs) in place of the tables of their sets.</summary>
        internal static string CreateTablesScript(StoreItemCollection storeItemCollection)
        {
            StringBuilder sql = new StringBuilder();
            Dictionary<string, string> views = Views.Batches().ToDictionary(Views.Name, StringComparer.OrdinalIgnoreCase);
            List<string> created = new List<string>();
            foreach (EntityContainer container in storeItemCollection.GetItems<EntityContainer>())
            {
                foreach (EntitySet set in container.BaseEntitySets.OfType<EntitySet>())
                {
                    if (!string.IsNullOrEmpty(set.DefiningQuery)) continue;
                    if (set.MetadataProperties.Contains("Type") && set.MetadataProperties["Type"].Value as string == "Views") continue;
                    if (views.ContainsKey(TableName(set)))
                    {
                        created.Add(views[TableName(set)]);
                        continue;
                    }
                    sql.Append("CREATE TABLE IF NOT EXISTS ").Append(Quote(TableName(set))).Append(" (");
                    EntityType type = set.ElementType;
                    List<EdmProperty> keys = type.KeyProperties.ToList();
                    bool autoIncrement = keys.Count == 1 && keys[0].StoreGeneratedPattern == StoreGeneratedPattern.Identity && IsInteger(keys[0]);
                    List<string> columns = new List<string>();
                    foreach (EdmProperty p in type.Properties)
                    {
                        if (autoIncrement && p == keys[0])
                        {
                            columns.Add(Quote(p.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT");
                            continue;
                        }
                        string column = Quote(p.Name) + " " + p.TypeUsage.EdmType.Name + (p.Nullable ? "" : " NOT NULL");
                        if (IsText(p)) column += " COLLATE NOCASE";
                        columns.Add(column);
                    }
                    if (!autoIncrement && keys.Count > 0)
                        columns.Add("PRIMARY KEY (" + string.Join(", ", keys.Select(k => Quote(k.Name))) + ")");
                    sql.Append(string.Join(", ", columns)).Append(");\n");
                }
            }
            foreach (string view in created) sql.Append(view).Append(";\n");
            return sql.ToString();
        }

        internal static string TableName(EntitySet set)
        {
            return set.MetadataProperties.Contains("Table") && set.MetadataProperties["Table"].Value is string
                ? (string)set.MetadataProperties["Table"].Value : set.Name;
        }

        private static string Quote(string name) { return "\"" + name.Replace("\"", "\"\"") + "\""; }

        private static bool IsInteger(EdmProperty p)
        {
            PrimitiveType type = p.TypeUsage.EdmType as PrimitiveType;
            if (type == null) return false;
            PrimitiveTypeKind kind = type.PrimitiveTypeKind;
            return kind == PrimitiveTypeKind.Int16 || kind == PrimitiveTypeKind.Int32 || kind == PrimitiveTypeKind.Int64 || kind == PrimitiveTypeKind.Byte;
        }

        private static bool IsText(EdmProperty p)
        {
            PrimitiveType type = p.TypeUsage.EdmType as PrimitiveType;
            return type != null && type.PrimitiveTypeKind == PrimitiveTypeKind.String;
        }
    }
}
