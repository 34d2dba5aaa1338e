// Z.EntityFramework.Plus stand-in: batch Update / UpdateAsync / Delete / DeleteAsync on an EF6 query.
// Replaces the Z.EntityFramework.Plus.EF6 package (not served here), with those four members only.
// Like the real ones they write straight to the database, not through the change tracker: the matching
// rows are read without tracking (for their keys, and for the values the update expression reads from
// them), then parameterized UPDATE or DELETE statements by key (a hundred rows each) go to the table the
// entity is mapped to, in one command on the context's connection (in the caller's transaction or TransactionScope, else in one
// of its own). Entities the context already tracks are left as they are. The count of rows is returned.
// Update's expression must be a member-initialization ("x => new T { A = ..., B = ... }"); each assigned
// value is computed from the row it updates (or once, when it does not read the row).
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Z.EntityFramework.Plus
{
    /// <summary>
    /// Carries out batch updates and deletes by loading the matching rows and then sending
    /// key-by-key statements. Z.EntityFramework.Plus instead builds one statement from the query
    /// and runs it on the server without loading the entities, so here the whole result set passes
    /// through memory first.
    /// </summary>
    public static class BatchExtensions
    {
        public static int Update<T>(this IQueryable<T> query, Expression<Func<T, T>> updateFactory) where T : class
        {
            ObjectContext context = ContextOf(query);
            List<T> rows = query.AsNoTracking().ToList();
            return Execute(context, UpdateCommand(context, rows, updateFactory), rows.Count);
        }

        public static async Task<int> UpdateAsync<T>(this IQueryable<T> query, Expression<Func<T, T>> updateFactory, CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            ObjectContext context = ContextOf(query);
            List<T> rows = await query.AsNoTracking().ToListAsync(cancellationToken).ConfigureAwait(false);
            return await ExecuteAsync(context, UpdateCommand(context, rows, updateFactory), rows.Count, cancellationToken).ConfigureAwait(false);
        }

        public static int Delete<T>(this IQueryable<T> query) where T : class
        {
            ObjectContext context = ContextOf(query);
            List<T> rows = query.AsNoTracking().ToList();
            return Execute(context, DeleteCommand(context, rows), rows.Count);
        }

        public static async Task<int> DeleteAsync<T>(this IQueryable<T> query, CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            ObjectContext context = ContextOf(query);
            List<T> rows = await query.AsNoTracking().ToListAsync(cancellationToken).ConfigureAwait(false);
            return await ExecuteAsync(context, DeleteCommand(context, rows), rows.Count, cancellationToken).ConfigureAwait(false);
        }

        private sealed class Command
        {
            internal readonly StringBuilder Sql = new StringBuilder();
            internal readonly List<object> Values = new List<object>();

            internal string Parameter(object value)
            {
                if (value == null) value = DBNull.Value;
                else if (value is Enum) value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
                Values.Add(value);
                return "{" + (Values.Count - 1) + "}";
            }
        }

        private static int Execute(ObjectContext context, Command command, int rows)
        {
            // The count returned is the number of rows read before the statement, not the affected
            // count the database reports, which is what the library returns. With no rows or no
            // assignments nothing is sent, and the rows read are still returned as the count.
            if (command.Sql.Length == 0) return rows;
            context.ExecuteStoreCommand(TransactionalBehavior.EnsureTransaction, command.Sql.ToString(), command.Values.ToArray());
            return rows;
        }

        private static async Task<int> ExecuteAsync(ObjectContext context, Command command, int rows, CancellationToken cancellationToken)
        {
            if (command.Sql.Length == 0) return rows;
            await context.ExecuteStoreCommandAsync(TransactionalBehavior.EnsureTransaction, command.Sql.ToString(), cancellationToken, command.Values.ToArray()).ConfigureAwait(false);
            return rows;
        }

        private const int RowsPerStatement = 100;

        private static Command UpdateCommand<T>(ObjectContext context, List<T> rows, Expression<Func<T, T>> updateFactory)
        {
            MemberInitExpression init = updateFactory.Body as MemberInitExpression;
            if (init == null) throw new ArgumentException("The update expression must be a member initialization, as in x => new T { A = ... }.", "updateFactory");
            Table table = Table.Of(context, typeof(T));
            Command command = new Command();
            // column -> placeholder of its one value, or -> the row's value (when it reads the row)
            List<KeyValuePair<string, string>> fixedValues = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, Func<T, object>>> rowValues = new List<KeyValuePair<string, Func<T, object>>>();
            foreach (MemberBinding binding in init.Bindings)
            {
                MemberAssignment assignment = binding as MemberAssignment;
                if (assignment == null) throw new NotSupportedException("Only plain assignments are supported in the update expression.");
                string column = table.Column(assignment.Member.Name);
                Expression value = Expression.Convert(assignment.Expression, typeof(object));
                if (ReadsParameter(assignment.Expression, updateFactory.Parameters[0]))
                    rowValues.Add(new KeyValuePair<string, Func<T, object>>(column, Expression.Lambda<Func<T, object>>(value, updateFactory.Parameters).Compile()));
                else if (rows.Count > 0)
                    fixedValues.Add(new KeyValuePair<string, string>(column, command.Parameter(Expression.Lambda<Func<object>>(value).Compile()())));
            }
            if (fixedValues.Count + rowValues.Count == 0) return command;
            for (int start = 0; start < rows.Count; start += RowsPerStatement)
            {
                List<T> chunk = rows.GetRange(start, Math.Min(RowsPerStatement, rows.Count - start));
                List<string> keys = chunk.Select(row => table.KeyCondition(row, command)).ToList();
                List<string> sets = fixedValues.Select(v => Quote(v.Key) + " = " + v.Value).ToList();
                foreach (KeyValuePair<string, Func<T, object>> v in rowValues)
                {
                    StringBuilder cases = new StringBuilder("CASE");
                    for (int i = 0; i < chunk.Count; i++)
                        cases.Append(" WHEN ").Append(keys[i]).Append(" THEN ").Append(command.Parameter(v.Value(chunk[i])));
                    sets.Add(Quote(v.Key) + " = " + cases.Append(" END"));
                }
                command.Sql.Append("UPDATE ").Append(Quote(table.Name)).Append(" SET ").Append(string.Join(", ", sets))
                    .Append(" WHERE ").Append(string.Join(" OR ", keys)).Append(";\n");
            }
            return command;
        }

        private static Command DeleteCommand<T>(ObjectContext context, List<T> rows)
        {
            Table table = Table.Of(context, typeof(T));
            Command command = new Command();
            for (int start = 0; start < rows.Count; start += RowsPerStatement)
            {
                IEnumerable<T> chunk = rows.Skip(start).Take(RowsPerStatement);
                command.Sql.Append("DELETE FROM ").Append(Quote(table.Name))
                    .Append(" WHERE ").Append(string.Join(" OR ", chunk.Select(row => table.KeyCondition(row, command)))).Append(";\n");
            }
            return command;
        }

        private static string Quote(string name) { return "\"" + name.Replace("\"", "\"\"") + "\""; }

        private static bool ReadsParameter(Expression expression, ParameterExpression parameter)
        {
            ParameterFinder finder = new ParameterFinder(parameter);
            finder.Visit(expression);
            return finder.Found;
        }

        private sealed class ParameterFinder : ExpressionVisitor
        {
            private readonly ParameterExpression parameter;
            internal bool Found;
            internal ParameterFinder(ParameterExpression parameter) { this.parameter = parameter; }
            protected override Expression VisitParameter(ParameterExpression node)
            {
                if (node == parameter) Found = true;
                return node;
            }
        }

        /// <summary>The ObjectContext behind a DbQuery / DbSet (or an ObjectQuery).</summary>
        private static ObjectContext ContextOf<T>(IQueryable<T> query)
        {
            ObjectQuery objectQuery = query as ObjectQuery;
            if (objectQuery == null)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                PropertyInfo internalQueryProperty = query.GetType().GetProperty("InternalQuery", flags);
                object internalQuery = internalQueryProperty == null ? null : internalQueryProperty.GetValue(query);
                PropertyInfo objectQueryProperty = internalQuery == null ? null : internalQuery.GetType().GetProperty("ObjectQuery", flags);
                objectQuery = objectQueryProperty == null ? null : objectQueryProperty.GetValue(internalQuery) as ObjectQuery;
            }
            if (objectQuery == null) throw new NotSupportedException("Batch Update/Delete needs a query of an Entity Framework context.");
            return objectQuery.Context;
        }

        /// <summary>The table an entity type is mapped to: its name, its columns by property, its key.</summary>
        private sealed class Table
        {
            internal string Name;
            private readonly Dictionary<string, string> columns = new Dictionary<string, string>();
            private readonly List<KeyValuePair<PropertyInfo, string>> keys = new List<KeyValuePair<PropertyInfo, string>>();

            internal string Column(string property)
            {
                string column;
                if (!columns.TryGetValue(property, out column)) throw new NotSupportedException("The property " + property + " is not mapped to a column.");
                return column;
            }

            internal string KeyCondition(object row, Command command)
            {
                return "(" + string.Join(" AND ", keys.Select(k => Quote(k.Value) + " = " + command.Parameter(k.Key.GetValue(row)))) + ")";
            }

            internal static Table Of(ObjectContext context, Type clrType)
            {
                MetadataWorkspace workspace = context.MetadataWorkspace;
                workspace.LoadFromAssembly(clrType.Assembly);
                ObjectItemCollection objectItems = (ObjectItemCollection)workspace.GetItemCollection(DataSpace.OSpace);
                EntityType objectType = workspace.GetItems<EntityType>(DataSpace.OSpace).Single(e => objectItems.GetClrType(e) == clrType);
                EntityType conceptualType = (EntityType)workspace.GetEdmSpaceType(objectType);

                EntityContainerMapping containerMapping = workspace.GetItems<EntityContainerMapping>(DataSpace.CSSpace).Single();
                foreach (EntitySetMapping setMapping in containerMapping.EntitySetMappings)
                {
                    foreach (EntityTypeMapping typeMapping in setMapping.EntityTypeMappings)
                    {
                        bool matches = typeMapping.EntityType == conceptualType
                            || typeMapping.IsOfEntityTypes.Any(t => IsSameOrBase(t, conceptualType));
                        if (!matches || typeMapping.Fragments.Count == 0) continue;
                        MappingFragment fragment = typeMapping.Fragments[0];
                        Table table = new Table();
                        table.Name = fragment.StoreEntitySet.MetadataProperties.Contains("Table") && fragment.StoreEntitySet.MetadataProperties["Table"].Value is string
                            ? (string)fragment.StoreEntitySet.MetadataProperties["Table"].Value : fragment.StoreEntitySet.Name;
                        foreach (ScalarPropertyMapping p in fragment.PropertyMappings.OfType<ScalarPropertyMapping>())
                            table.columns[p.Property.Name] = p.Column.Name;
                        foreach (EdmMember key in conceptualType.KeyMembers)
                            table.keys.Add(new KeyValuePair<PropertyInfo, string>(clrType.GetProperty(key.Name), table.Column(key.Name)));
                        return table;
                    }
                }
                throw new NotSupportedException("No table is mapped to " + clrType.Name + ".");
            }

            private static bool IsSameOrBase(EdmType candidate, EdmType type)
            {
                for (EdmType t = type; t != null; t = t.BaseType)
                    if (t == candidate) return true;
                return false;
            }
        }
    }
}
