// SQL Server stand-in on SQLite: where "exec dbo.X ..." finds the procedure X.
// Replaces SQL Server's stored procedures as a mechanism (the procedures themselves are the project's own
// logic and live in the DB project, which does not reference this assembly).
//
// Contract:
// - The appSetting "SqlServerStandIn.Procedures" names one or more classes, separated by ';', e.g.
//     <add key="SqlServerStandIn.Procedures" value="AssetInspector.DB.StoredProcedures, AssetInspector.DB" />
//   A procedure X is a public static method named X (case-insensitive) on one of them, with the parameters
//     (System.Data.Common.DbConnection connection, System.Data.Common.DbTransaction transaction,
//      System.Collections.Generic.IDictionary<string, object> parameters)
//   and returning void, int (rows affected, returned by ExecuteNonQuery) or System.Data.DataTable (a result set).
// - connection: the open stand-in connection the exec runs on (commands made from it take SqlParameters or
//   SQLiteParameters and SQL Server's "[dbo]." / getdate(); they run in the caller's transaction, also inside
//   a TransactionScope). transaction: the caller's DbTransaction or null; set it on the commands you make.
// - parameters: the exec's arguments by name without '@' (case-insensitive): "exec dbo.X @a, @b output" gives
//   "a" and "b"; "exec dbo.X @p = @v" gives "p". Values as the caller set them (a table-valued
//   SqlParameter's DataTable as it is, DBNull as null). Write output parameters back into the dictionary;
//   the caller's output parameters get those values after the call.
// - StoredProcedures.Register(name, procedure) adds one in code (it wins over the appSetting).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Reflection;

namespace AssetInspector.Stubs.SqlServerOnSqlite
{
    public static class StoredProcedures
    {
        public const string SettingName = "SqlServerStandIn.Procedures";

        private static readonly ConcurrentDictionary<string, Func<DbConnection, DbTransaction, IDictionary<string, object>, object>> registered =
            new ConcurrentDictionary<string, Func<DbConnection, DbTransaction, IDictionary<string, object>, object>>(StringComparer.OrdinalIgnoreCase);

        public static void Register(string name, Func<DbConnection, DbTransaction, IDictionary<string, object>, object> procedure)
        {
            registered[name] = procedure;
        }

        internal static object Invoke(string name, DbConnection connection, DbTransaction transaction, IDictionary<string, object> parameters)
        {
            Func<DbConnection, DbTransaction, IDictionary<string, object>, object> procedure;
            if (registered.TryGetValue(name, out procedure)) return procedure(connection, transaction, parameters);

            MethodInfo method = Find(name);
            if (method == null) throw new InvalidOperationException("Could not find stored procedure 'dbo." + name + "'.");
            try
            {
                return method.Invoke(null, new object[] { connection, transaction, parameters });
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        private static MethodInfo Find(string name)
        {
            string setting = ConfigurationManager.AppSettings[SettingName];
            if (string.IsNullOrWhiteSpace(setting)) return null;
            Type[] signature = { typeof(DbConnection), typeof(DbTransaction), typeof(IDictionary<string, object>) };
            foreach (string typeName in setting.Split(';'))
            {
                if (typeName.Trim().Length == 0) continue;
                Type type = Type.GetType(typeName.Trim(), true);
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    if (!string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 3 && ps[0].ParameterType == signature[0] && ps[1].ParameterType == signature[1] && ps[2].ParameterType == signature[2])
                        return m;
                }
            }
            return null;
        }
    }
}
