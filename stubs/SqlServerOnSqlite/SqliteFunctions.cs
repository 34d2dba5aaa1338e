// SQL Server stand-in on SQLite: SQL functions SQL Server has and SQLite lacks.
// Replaces SQL Server's built-in GETDATE() and CHARINDEX() (the SQLite EF6 provider writes string Contains /
// StartsWith / IndexOf as CHARINDEX), and the TruncateTime function that EF6's DbFunctions.TruncateTime
// (canonical Edm.TruncateTime) becomes in the SQL that provider writes. Bound to every SQLite connection the
// stand-in opens.
using System;
using System.Data.SQLite;
using System.Globalization;

namespace AssetInspector.Stubs.SqlServerOnSqlite
{
    internal static class SqliteFunctions
    {
        internal static void Bind(SQLiteConnection connection)
        {
            connection.BindFunction(new SQLiteFunctionAttribute("TruncateTime", 1, FunctionType.Scalar), new TruncateTimeFunction());
            connection.BindFunction(new SQLiteFunctionAttribute("getdate", 0, FunctionType.Scalar), new GetDateFunction());
            connection.BindFunction(new SQLiteFunctionAttribute("CHARINDEX", 2, FunctionType.Scalar), new CharIndexFunction());
            connection.BindFunction(new SQLiteFunctionAttribute("CHARINDEX", 3, FunctionType.Scalar), new CharIndexFunction());
        }

        /// <summary>TruncateTime(x): the stored date-time cut to its date at 00:00:00 (NULL stays NULL).</summary>
        private sealed class TruncateTimeFunction : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                object value = args[0];
                if (value == null || value is DBNull) return DBNull.Value;
                if (value is DateTime) return ((DateTime)value).Date;
                string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                DateTime date;
                if (text.Length >= 10 && DateTime.TryParseExact(text.Substring(0, 10), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    return date;
                if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) return date.Date;
                return DBNull.Value;
            }
        }

        /// <summary>
        /// CHARINDEX(find, text[, start]): 1-based position of find in text, 0 when absent, NULL when either is NULL.
        /// Case-insensitive like SQL Server's default collation; an empty find is found at once, as EF's
        /// SQL Server translation of Contains("") / IndexOf("") has it.
        /// </summary>
        private sealed class CharIndexFunction : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] == null || args[0] is DBNull || args[1] == null || args[1] is DBNull) return DBNull.Value;
                string find = Convert.ToString(args[0], CultureInfo.InvariantCulture);
                string text = Convert.ToString(args[1], CultureInfo.InvariantCulture);
                int start = args.Length > 2 && !(args[2] is DBNull) ? Math.Max(0, Convert.ToInt32(args[2]) - 1) : 0;
                if (start > text.Length) return 0L;
                if (find.Length == 0) return (long)start + 1;
                return (long)text.IndexOf(find, start, StringComparison.OrdinalIgnoreCase) + 1;
            }
        }

        /// <summary>getdate(): the local date and time, stored like the other date-times.</summary>
        private sealed class GetDateFunction : SQLiteFunction
        {
            public override object Invoke(object[] args) { return DateTime.Now; }
        }
    }
}
