// SQL Server stand-in on SQLite: the ADO.NET command and its parameter collection.
// Replaces System.Data.SqlClient.SqlCommand / SqlParameterCollection. The collection is a plain list, so it
// takes SqlParameters as well as SQLiteParameters (SQLiteParameterCollection takes only its own kind).
// On execution the command is handed to a SQLiteCommand on the wrapper connection's SQLite connection and
// transaction, with the parameters copied by name and the SQL Server dialect the project uses turned into
// SQLite: "[dbo]." / "dbo." prefixes dropped, EF's last_rows_affected() made changes(), the provider's
// DateTime.Now (SQLite's UTC 'now') made getdate() (local time, like SQL Server's), SCOPE_IDENTITY()
// made last_insert_rowid(), "INSERT INTO T SELECT|VALUES ..." without a column list given the column list
// of T without its identity column (as SQL Server skips it). getdate(), CHARINDEX() and TruncateTime() are SQLite
// functions (SqliteFunctions.cs). "exec dbo.X @a, @b, @c output" calls the procedure X (StoredProcedures.cs)
// with the parameters' values (a table-valued SqlParameter's DataTable as it is) and writes the output
// parameters' values back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Text.RegularExpressions;

namespace AssetInspector.Stubs.SqlServerOnSqlite
{
    /// <summary>
    /// Each of the three execute methods translates CommandText in the same way. Then "exec" text
    /// or a StoredProcedure command goes to CallProcedure, and any other text goes to a new
    /// SQLiteCommand. Both paths need an open wrapper connection. Both use the command's own
    /// wrapper transaction before the one the connection currently holds.
    /// </summary>
    public sealed class SqlServerOnSqliteCommand : DbCommand, ICloneable
    {
        private static readonly Regex DboPrefix = new Regex(@"\[dbo\]\.|\bdbo\.", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex LastRowsAffected = new Regex(@"\blast_rows_affected\s*\(\s*\)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex SqliteNow = new Regex(@"STRFTIME\('%Y-%m-%d %H:%M:%S', 'now'\)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex ScopeIdentity = new Regex(@"\bscope_identity\s*\(\s*\)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex InsertWithoutColumns = new Regex(@"^(\s*INSERT\s+INTO\s+)(\[[^\]]+\]|""[^""]+""|\w+)(\s+)(?=(SELECT|VALUES)\b)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex Exec = new Regex(@"^\s*EXEC(?:UTE)?\s+\[?(?<name>\w+)\]?(?<args>.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Compiled);
        private static readonly Regex ExecArgument = new Regex(@"^(?:@(?<formal>\w+)\s*=\s*)?@(?<actual>\w+)(?:\s+(?<output>OUT|OUTPUT))?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private readonly ParameterList parameters = new ParameterList();
        private SqlServerOnSqliteConnection connection;
        private DbTransaction transaction;

        public SqlServerOnSqliteCommand() { CommandText = ""; CommandType = CommandType.Text; CommandTimeout = 30; }

        /// <summary>Wraps a command made by the SQLite EF6 provider (text and parameters are taken over).</summary>
        internal SqlServerOnSqliteCommand(DbCommand prototype) : this()
        {
            CommandText = prototype.CommandText;
            CommandType = prototype.CommandType;
            foreach (DbParameter p in prototype.Parameters) parameters.Add(p);
        }

        public override string CommandText { get; set; }
        /// <summary>
        /// SqlCommand throws ArgumentException for a negative timeout; this property takes any
        /// value and passes it on to the SQLite command.
        /// </summary>
        public override int CommandTimeout { get; set; }
        /// <summary>
        /// SqlCommand rejects CommandType.TableDirect with ArgumentOutOfRangeException; here any
        /// value is stored, and only StoredProcedure changes how the command runs.
        /// </summary>
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set
            {
                if (value != null && !(value is SqlServerOnSqliteConnection))
                    throw new ArgumentException("The connection must be a SqlServerOnSqliteConnection.");
                connection = (SqlServerOnSqliteConnection)value;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set { transaction = value; }
        }

        /// <summary>
        /// Gives a SQLiteParameter, where SqlCommand.CreateParameter gives a SqlParameter.
        /// </summary>
        protected override DbParameter CreateDbParameter() { return new SQLiteParameter(); }
        /// <summary>
        /// Does nothing, whereas SqlCommand.Cancel tries to stop the command running on the server.
        /// </summary>
        public override void Cancel() { }
        /// <summary>
        /// Does nothing, whereas SqlCommand.Prepare has the server prepare the command.
        /// </summary>
        public override void Prepare() { }

        public object Clone()
        {
            SqlServerOnSqliteCommand copy = new SqlServerOnSqliteCommand();
            copy.CommandText = CommandText;
            copy.CommandType = CommandType;
            copy.CommandTimeout = CommandTimeout;
            copy.connection = connection;
            copy.transaction = transaction;
            foreach (DbParameter p in parameters)
            {
                ICloneable cloneable = p as ICloneable;
                copy.parameters.Add(cloneable != null ? cloneable.Clone() : p);
            }
            return copy;
        }

        public override int ExecuteNonQuery()
        {
            string sql = Translate(CommandText);
            Match exec = Exec.Match(sql);
            if (CommandType == CommandType.StoredProcedure || exec.Success)
            {
                object result = CallProcedure(exec.Success ? exec : null, sql);
                return result is int ? (int)result : -1;
            }
            using (SQLiteCommand command = CreateSqliteCommand(sql))
            {
                return command.ExecuteNonQuery();
            }
        }

        public override object ExecuteScalar()
        {
            string sql = Translate(CommandText);
            Match exec = Exec.Match(sql);
            if (CommandType == CommandType.StoredProcedure || exec.Success)
            {
                DataTable table = CallProcedure(exec.Success ? exec : null, sql) as DataTable;
                return table != null && table.Rows.Count > 0 && table.Columns.Count > 0 ? table.Rows[0][0] : null;
            }
            using (SQLiteCommand command = CreateSqliteCommand(sql))
            {
                return command.ExecuteScalar();
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            string sql = Translate(CommandText);
            Match exec = Exec.Match(sql);
            if (CommandType == CommandType.StoredProcedure || exec.Success)
            {
                DataTable table = CallProcedure(exec.Success ? exec : null, sql) as DataTable;
                return (table ?? new DataTable()).CreateDataReader();
            }
            // The wrapper connection owns the SQLite connection: the reader must not close it.
            return CreateSqliteCommand(sql).ExecuteReader(behavior & ~CommandBehavior.CloseConnection);
        }

        private SqlServerOnSqliteConnection OpenConnection()
        {
            if (connection == null || connection.State != ConnectionState.Open || connection.Inner == null)
                throw new InvalidOperationException("The command needs an open connection.");
            return connection;
        }

        private SQLiteCommand CreateSqliteCommand(string sql)
        {
            SqlServerOnSqliteConnection open = OpenConnection();
            SQLiteCommand command = new SQLiteCommand(RewriteInsertWithoutColumns(sql, open.Inner), open.Inner);
            command.CommandTimeout = CommandTimeout;
            SqlServerOnSqliteTransaction own = transaction as SqlServerOnSqliteTransaction;
            SQLiteTransaction tx = own != null && own.Inner != null ? own.Inner : open.CurrentSqliteTransaction;
            if (tx != null) command.Transaction = tx;
            foreach (DbParameter p in parameters) command.Parameters.Add(ToSqlite(p));
            return command;
        }

        /// <summary>Turns the SQL Server dialect the project uses into SQLite.</summary>
        internal static string Translate(string sql)
        {
            sql = DboPrefix.Replace(sql ?? "", "");
            sql = LastRowsAffected.Replace(sql, "changes()");
            sql = SqliteNow.Replace(sql, "getdate()");
            return ScopeIdentity.Replace(sql, "last_insert_rowid()");
        }

        private static string RewriteInsertWithoutColumns(string sql, SQLiteConnection sqlite)
        {
            Match m = InsertWithoutColumns.Match(sql);
            if (!m.Success) return sql;
            string table = m.Groups[2].Value.Trim('[', ']', '"');
            string identity = null;
            List<string> columns = new List<string>();
            using (SQLiteCommand info = new SQLiteCommand("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @name COLLATE NOCASE", sqlite))
            {
                info.Parameters.AddWithValue("@name", table);
                string ddl = info.ExecuteScalar() as string;
                if (ddl == null || ddl.IndexOf("AUTOINCREMENT", StringComparison.OrdinalIgnoreCase) < 0) return sql;
            }
            using (SQLiteCommand info = new SQLiteCommand("SELECT name, type, pk FROM pragma_table_info(@name)", sqlite))
            {
                info.Parameters.AddWithValue("@name", table);
                using (SQLiteDataReader reader = info.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string name = reader.GetString(0);
                        if (Convert.ToInt64(reader.GetValue(2)) == 1 && string.Equals(reader.GetString(1), "INTEGER", StringComparison.OrdinalIgnoreCase))
                            identity = name;
                        else
                            columns.Add("\"" + name + "\"");
                    }
                }
            }
            if (identity == null) return sql;
            int count = CountInsertedValues(sql.Substring(m.Length));
            if (count > 0 && count < columns.Count) columns = columns.GetRange(0, count);
            return m.Groups[1].Value + m.Groups[2].Value + " (" + string.Join(", ", columns) + ")" + m.Groups[3].Value + sql.Substring(m.Length);
        }

        /// <summary>Counts the values of a "SELECT a, b FROM ..." list or a "VALUES (a, b)" row, so the
        /// columns are filled from the left as SQL Server fills a table with no further columns.</summary>
        private static int CountInsertedValues(string rest)
        {
            bool values = rest.TrimStart().StartsWith("VALUES", StringComparison.OrdinalIgnoreCase);
            int start = values ? rest.IndexOf('(') + 1 : rest.IndexOf("SELECT", StringComparison.OrdinalIgnoreCase) + 6;
            int depth = 0, count = 1;
            bool quoted = false;
            for (int i = start; i < rest.Length; i++)
            {
                char c = rest[i];
                if (c == '\'') quoted = !quoted;
                if (quoted) continue;
                if (c == '(') depth++;
                else if (c == ')' && depth-- == 0) return count;
                else if (c == ',' && depth == 0) count++;
                else if (!values && depth == 0 && Regex.IsMatch(rest.Substring(i), @"^\sFROM\s", RegexOptions.IgnoreCase)) return count;
            }
            return count;
        }

        private static SQLiteParameter ToSqlite(DbParameter p)
        {
            SQLiteParameter own = p as SQLiteParameter;
            if (own != null)
            {
                SQLiteParameter copy = (SQLiteParameter)own.Clone();
                copy.ParameterName = ParameterName(own.ParameterName);
                return copy;
            }
            object value = p.Value;
            if (value == null) value = DBNull.Value;
            else if (value is Enum) value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            else if (value is DataTable)
                throw new NotSupportedException("A table-valued parameter (" + p.ParameterName + ") can only be passed to exec of a stored procedure.");
            return new SQLiteParameter(ParameterName(p.ParameterName), value);
        }

        private static string ParameterName(string name)
        {
            if (string.IsNullOrEmpty(name)) return name;
            char c = name[0];
            return c == '@' || c == ':' || c == '$' ? name : "@" + name;
        }

        private static string Bare(string name)
        {
            return string.IsNullOrEmpty(name) ? "" : name.TrimStart('@', ':', '$');
        }

        /// <summary>Runs "exec X @a, @b output" (or a StoredProcedure command named X) as the procedure X.</summary>
        private object CallProcedure(Match exec, string sql)
        {
            SqlServerOnSqliteConnection open = OpenConnection();
            string name;
            List<KeyValuePair<string, DbParameter>> arguments = new List<KeyValuePair<string, DbParameter>>();
            if (exec == null)
            {
                name = sql.Trim().Trim('[', ']');
                foreach (DbParameter p in parameters) arguments.Add(new KeyValuePair<string, DbParameter>(Bare(p.ParameterName), p));
            }
            else
            {
                name = exec.Groups["name"].Value;
                string args = exec.Groups["args"].Value.Trim().TrimEnd(';').Trim();
                if (args.Length > 0)
                {
                    foreach (string arg in args.Split(','))
                    {
                        Match a = ExecArgument.Match(arg.Trim());
                        if (!a.Success) throw new NotSupportedException("Unsupported argument in exec: " + arg.Trim());
                        string actual = a.Groups["actual"].Value;
                        string formal = a.Groups["formal"].Success ? a.Groups["formal"].Value : actual;
                        DbParameter p = parameters.Find(actual);
                        if (p == null) throw new ArgumentException("Must declare the scalar variable \"@" + actual + "\".");
                        arguments.Add(new KeyValuePair<string, DbParameter>(formal, p));
                    }
                }
            }

            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, DbParameter> a in arguments)
                values[a.Key] = a.Value.Value == DBNull.Value ? null : a.Value.Value;

            SqlServerOnSqliteTransaction own = transaction as SqlServerOnSqliteTransaction;
            DbTransaction tx = own != null ? (DbTransaction)own : open.LocalTransaction;
            object result = StoredProcedures.Invoke(name, open, tx, values);

            foreach (KeyValuePair<string, DbParameter> a in arguments)
            {
                if (a.Value.Direction == ParameterDirection.Input) continue;
                object value;
                if (values.TryGetValue(a.Key, out value)) a.Value.Value = value ?? DBNull.Value;
            }
            return result;
        }

        /// <summary>A list-backed parameter collection: any DbParameter, looked up by name with or without '@'.</summary>
        private sealed class ParameterList : DbParameterCollection
        {
            private readonly List<DbParameter> items = new List<DbParameter>();

            internal DbParameter Find(string name)
            {
                int i = IndexOf(name);
                return i < 0 ? null : items[i];
            }

            public override int Count { get { return items.Count; } }
            public override object SyncRoot { get { return ((ICollection)items).SyncRoot; } }
            public override int Add(object value) { items.Add((DbParameter)value); return items.Count - 1; }
            public override void AddRange(Array values) { foreach (object v in values) Add(v); }
            public override void Clear() { items.Clear(); }
            public override bool Contains(object value) { return items.Contains((DbParameter)value); }
            public override bool Contains(string value) { return IndexOf(value) >= 0; }
            public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
            public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
            public override int IndexOf(object value) { return items.IndexOf((DbParameter)value); }
            public override int IndexOf(string parameterName)
            {
                string bare = Bare(parameterName);
                return items.FindIndex(p => string.Equals(Bare(p.ParameterName), bare, StringComparison.OrdinalIgnoreCase));
            }
            public override void Insert(int index, object value) { items.Insert(index, (DbParameter)value); }
            public override void Remove(object value) { items.Remove((DbParameter)value); }
            public override void RemoveAt(int index) { items.RemoveAt(index); }
            public override void RemoveAt(string parameterName) { int i = IndexOf(parameterName); if (i >= 0) items.RemoveAt(i); }
            protected override DbParameter GetParameter(int index) { return items[index]; }
            protected override DbParameter GetParameter(string parameterName)
            {
                int i = IndexOf(parameterName);
                if (i < 0) throw new IndexOutOfRangeException("No parameter named " + parameterName + ".");
                return items[i];
            }
            protected override void SetParameter(int index, DbParameter value) { items[index] = value; }
            /// <summary>
            /// An unknown name appends the parameter here, where SqlParameterCollection throws
            /// IndexOutOfRangeException.
            /// </summary>
            protected override void SetParameter(string parameterName, DbParameter value)
            {
                int i = IndexOf(parameterName);
                if (i < 0) items.Add(value); else items[i] = value;
            }
        }
    }
}
