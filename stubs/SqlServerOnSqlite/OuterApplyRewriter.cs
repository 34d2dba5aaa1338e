// SQL Server stand-in on SQLite: OUTER APPLY / CROSS APPLY.
// EF6 writes x.GroupBy(...).Select(g => g.FirstOrDefault()...) and nested collections (g.Select(...).Distinct())
// as APPLY, which SQL Server has and SQLite (and so its EF6 provider: "APPLY joins are not supported") lacks.
// - An OUTER APPLY whose right side is a Limit 1 gives at most one row per left row, so each column read from it is
//   the same as a scalar subquery (NULL when there is no row): the apply is replaced by its left side, and each
//   column read from the right side by (SELECT column FROM right side LIMIT 1), correlated to the left row as before.
// - An apply of many rows whose right side is a filter over a source free of the left row becomes a LEFT / INNER
//   JOIN (see Visit(DbApplyExpression)).
// - Inside an apply EF writes a reference navigation of the left row (a.Location) as S LEFT JOIN (T filtered on its
//   key = a's column) ON TRUE. That is at most one row per S row, so it is the first kind of OUTER APPLY and is read
//   through scalar subqueries, which leaves S free of the left row.
// Other applies are left as they are.
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Common.CommandTrees.ExpressionBuilder;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;

namespace AssetInspector.Stubs.SqlServerOnSqlite
{
    internal sealed class OuterApplyRewriter : DefaultExpressionVisitor
    {
        // Binding name of each replaced apply -> the apply.
        private readonly Dictionary<string, DbApplyExpression> applies = new Dictionary<string, DbApplyExpression>();

        internal static DbCommandTree Rewrite(DbCommandTree tree)
        {
            DbQueryCommandTree query = tree as DbQueryCommandTree;
            if (query == null || !HasApply(query.Query)) return tree;
            DbExpression rewritten = new OuterApplyRewriter().VisitExpression(query.Query);
            if (ReferenceEquals(rewritten, query.Query)) return tree;
            return new DbQueryCommandTree(query.MetadataWorkspace, query.DataSpace, rewritten, true, query.UseDatabaseNullSemantics);
        }

        private static bool HasApply(DbExpression e)
        {
            var finder = new ApplyFinder();
            e.Accept(finder);
            return finder.Found;
        }

        protected override DbExpressionBinding VisitExpressionBinding(DbExpressionBinding binding)
        {
            DbExpressionBinding result = base.VisitExpressionBinding(binding);
            // A filter or sort of a replaced apply's rows passes that row on: reads through it are rewritten alike.
            DbApplyExpression replaced;
            string input = result.Expression is DbFilterExpression ? ((DbFilterExpression)result.Expression).Input.VariableName
                : result.Expression is DbSortExpression ? ((DbSortExpression)result.Expression).Input.VariableName : null;
            if (input != null && applies.TryGetValue(input, out replaced)) applies[binding.VariableName] = replaced;
            DbApplyExpression apply = result.Expression as DbApplyExpression;
            if (apply == null || apply.ExpressionKind != DbExpressionKind.OuterApply || !IsOneRow(apply.Apply.Expression)) return result;
            applies[binding.VariableName] = apply;
            return apply.Input.Expression.BindAs(binding.VariableName);
        }

        // v.<apply>.<left>.c  -> v.<apply>.c   (the apply's binding now holds its left side)
        // v.<apply>.<right>.c -> Element(Project(right side, its left variable being v.<apply>, r => r.c))
        public override DbExpression Visit(DbPropertyExpression expression)
        {
            var chain = new List<string>();
            DbExpression root = expression;
            while (root is DbPropertyExpression)
            {
                chain.Insert(0, ((DbPropertyExpression)root).Property.Name);
                root = ((DbPropertyExpression)root).Instance;
            }
            DbVariableReferenceExpression variable = root as DbVariableReferenceExpression;
            if (variable == null || !applies.Keys.Any(k => k == variable.VariableName || chain.Contains(k))) return base.Visit(expression);
            DbApplyExpression pending;
            DbExpression current;
            if (applies.TryGetValue(variable.VariableName, out pending))
                current = pending.Input.Expression.BindAs(variable.VariableName).Variable;
            else
                current = VisitExpression(variable);
            for (int i = 0; i < chain.Count; i++)
            {
                string name = chain[i];
                if (pending != null)
                {
                    DbApplyExpression apply = pending;
                    pending = null;
                    if (name == apply.Input.VariableName) continue;
                    if (name != apply.Apply.VariableName || i == chain.Count - 1) return base.Visit(expression);
                    DbExpressionBinding row = apply.Apply.Expression.Accept(new VariableReplacer(apply.Input.VariableName, current)).BindAs(apply.Apply.VariableName);
                    DbExpression column = row.Variable;
                    for (int j = i + 1; j < chain.Count; j++) column = column.Property(chain[j]);
                    return row.Project(column).Element();
                }
                current = current.Property(name);
                applies.TryGetValue(name, out pending);
            }
            return current;
        }

        // S LEFT JOIN K ON c, K a key lookup reading an outer row -> S OUTER APPLY Limit(Filter(K, c), 1).
        public override DbExpression Visit(DbJoinExpression expression)
        {
            DbExpression visited = base.Visit(expression);
            DbJoinExpression join = visited as DbJoinExpression;
            if (join == null || join.ExpressionKind != DbExpressionKind.LeftOuterJoin || !IsKeyLookup(join.Right.Expression)) return visited;
            return join.Left.OuterApply(join.Right.Filter(join.JoinCondition).Limit(DbExpression.FromInt32(1)).BindAs(join.Right.VariableName));
        }

        // [Project](Filter(Scan(T), ... AND t.Key = x AND ...)), T with a one-column key and x reading a row other than t.
        private static bool IsKeyLookup(DbExpression e)
        {
            while (e is DbProjectExpression) e = ((DbProjectExpression)e).Input.Expression;
            DbFilterExpression filter = e as DbFilterExpression;
            DbScanExpression scan = filter == null ? null : filter.Input.Expression as DbScanExpression;
            if (scan == null || scan.Target.ElementType.KeyMembers.Count != 1) return false;
            string row = filter.Input.VariableName, key = scan.Target.ElementType.KeyMembers[0].Name;
            return Conjuncts(filter.Predicate).OfType<DbComparisonExpression>().Any(c => c.ExpressionKind == DbExpressionKind.Equals
                && (IsColumn(c.Left, row, key) && Reads(c.Right, null) && !Reads(c.Right, row) || IsColumn(c.Right, row, key) && Reads(c.Left, null) && !Reads(c.Left, row)));
        }

        private static bool IsColumn(DbExpression e, string row, string name)
        {
            DbPropertyExpression p = e as DbPropertyExpression;
            return p != null && p.Property.Name == name && p.Instance is DbVariableReferenceExpression && ((DbVariableReferenceExpression)p.Instance).VariableName == row;
        }

        // An apply of many rows, [Distinct](Project(Filter(S, P), R)) with S and R free of the left row i, becomes a join
        // on the conjuncts of P that read i: each part of such a conjunct that reads only S becomes a column of the right
        // side. Under Distinct only equalities (i.x = s.y, with or without the IS NULL pair) may move to the join, so
        // that the added columns cannot split a distinct row. A right side Filter(S, P) is taken with all S's columns as R.
        public override DbExpression Visit(DbApplyExpression expression)
        {
            DbExpression visited = base.Visit(expression);
            DbApplyExpression apply = visited as DbApplyExpression;
            if (apply == null || IsOneRow(apply.Apply.Expression)) return visited;
            string left = apply.Input.VariableName;
            DbExpression right = apply.Apply.Expression;
            bool distinct = right is DbDistinctExpression;
            if (distinct) right = ((DbDistinctExpression)right).Argument;
            DbProjectExpression project = right as DbProjectExpression ?? AllColumns(right as DbFilterExpression);
            DbFilterExpression filter = project == null ? null : project.Input.Expression as DbFilterExpression;
            DbNewInstanceExpression row = project == null ? null : project.Projection as DbNewInstanceExpression;
            if (filter == null || row == null || !(row.ResultType.EdmType is RowType)
                || Reads(filter.Input.Expression, left) || Reads(row, left)) return visited;
            string source = filter.Input.VariableName;
            var local = new List<DbExpression>();
            var keys = new List<DbExpression>();
            var conditions = new List<DbExpression>();
            foreach (DbExpression part in Conjuncts(filter.Predicate))
            {
                if (!Reads(part, left)) { local.Add(part); continue; }
                if (distinct && !IsEquality(part, left, source)) return visited;
                conditions.Add(part.Accept(new KeyExtractor(left, source, keys)));
            }
            DbExpressionBinding input = local.Count == 0 ? filter.Input.Expression.BindAs(project.Input.VariableName)
                : filter.Input.Filter(local.Aggregate((a, b) => a.And(b))).BindAs(project.Input.VariableName);
            var columns = ((RowType)row.ResultType.EdmType).Properties.Select((p, n) => new KeyValuePair<string, DbExpression>(p.Name, row.Arguments[n])).ToList();
            for (int k = 0; k < keys.Count; k++)
                columns.Add(new KeyValuePair<string, DbExpression>("__Key" + k, keys[k].Accept(new VariableReplacer(source, input.Variable))));
            DbExpression inner = input.Project(DbExpressionBuilder.NewRow(columns));
            if (distinct) inner = inner.Distinct();
            DbExpressionBinding innerBinding = inner.BindAs(apply.Apply.VariableName);
            var keyColumns = new Dictionary<string, DbExpression>();
            for (int k = 0; k < keys.Count; k++) keyColumns["__Key" + k] = innerBinding.Variable.Property("__Key" + k);
            DbExpression condition = conditions.Count == 0 ? (DbExpression)DbExpressionBuilder.True
                : conditions.Select(c => c.Accept(new KeyReplacer(keyColumns))).Aggregate((a, b) => a.And(b));
            return apply.ExpressionKind == DbExpressionKind.OuterApply
                ? apply.Input.LeftOuterJoin(innerBinding, condition)
                : apply.Input.InnerJoin(innerBinding, condition);
        }

        // Filter(S, P) -> Project(Filter(S, P), row of S's columns), bound under S's name.
        private static DbProjectExpression AllColumns(DbFilterExpression filter)
        {
            DbExpressionBinding rows = filter == null ? null : filter.BindAs(filter.Input.VariableName);
            StructuralType type = rows == null ? null : rows.VariableType.EdmType as StructuralType;
            if (type == null || !type.Members.All(m => m.TypeUsage.EdmType is PrimitiveType)) return null;
            return rows.Project(DbExpressionBuilder.NewRow(type.Members.Select(m => new KeyValuePair<string, DbExpression>(m.Name, rows.Variable.Property(m.Name)))));
        }

        private static IEnumerable<DbExpression> Conjuncts(DbExpression e)
        {
            DbAndExpression and = e as DbAndExpression;
            return and == null ? new[] { e } : Conjuncts(and.Left).Concat(Conjuncts(and.Right));
        }

        // Whether e reads the variable (any variable when null).
        private static bool Reads(DbExpression e, string variable)
        {
            var finder = new VariableFinder(variable);
            e.Accept(finder);
            return finder.Found;
        }

        // l = r, or (l = r) OR (l IS NULL AND r IS NULL), with one side reading only the left row and the other only the source.
        private static bool IsEquality(DbExpression e, string left, string source)
        {
            DbOrExpression or = e as DbOrExpression;
            if (or != null) e = or.Left;
            DbComparisonExpression equal = e as DbComparisonExpression;
            if (equal == null || equal.ExpressionKind != DbExpressionKind.Equals) return false;
            bool l1 = Reads(equal.Left, left), s1 = Reads(equal.Left, source), l2 = Reads(equal.Right, left), s2 = Reads(equal.Right, source);
            if (!(l1 && !s1 && s2 && !l2) && !(l2 && !s2 && s1 && !l1)) return false;
            if (or == null) return true;
            DbAndExpression nulls = or.Right as DbAndExpression;
            return nulls != null && nulls.Left is DbIsNullExpression && nulls.Right is DbIsNullExpression;
        }

        // Each largest part that reads the source and not the left row -> a placeholder variable "__Key<n>".
        private sealed class KeyExtractor : DefaultExpressionVisitor
        {
            private readonly string left, source;
            private readonly List<DbExpression> keys;
            internal KeyExtractor(string left, string source, List<DbExpression> keys) { this.left = left; this.source = source; this.keys = keys; }
            protected override DbExpression VisitExpression(DbExpression expression)
            {
                if (expression != null && Reads(expression, source) && !Reads(expression, left)
                    && expression.ResultType.EdmType is PrimitiveType)
                {
                    keys.Add(expression);
                    return expression.ResultType.Variable("__Key" + (keys.Count - 1));
                }
                return base.VisitExpression(expression);
            }
        }

        private sealed class KeyReplacer : DefaultExpressionVisitor
        {
            private readonly Dictionary<string, DbExpression> keys;
            internal KeyReplacer(Dictionary<string, DbExpression> keys) { this.keys = keys; }
            public override DbExpression Visit(DbVariableReferenceExpression expression)
            {
                DbExpression key;
                return keys.TryGetValue(expression.VariableName, out key) ? key : base.Visit(expression);
            }
        }

        private sealed class VariableFinder : DefaultExpressionVisitor
        {
            private readonly string name;
            internal bool Found;
            internal VariableFinder(string name) { this.name = name; }
            public override DbExpression Visit(DbVariableReferenceExpression expression)
            {
                if (name == null || expression.VariableName == name) Found = true;
                return expression;
            }
        }

        private static bool IsOneRow(DbExpression e)
        {
            while (e is DbProjectExpression) e = ((DbProjectExpression)e).Input.Expression;
            DbLimitExpression limit = e as DbLimitExpression;
            DbConstantExpression count = limit == null ? null : limit.Limit as DbConstantExpression;
            return count != null && System.Convert.ToInt64(count.Value) == 1;
        }

        private sealed class VariableReplacer : DefaultExpressionVisitor
        {
            private readonly string name;
            private readonly DbExpression replacement;
            internal VariableReplacer(string name, DbExpression replacement) { this.name = name; this.replacement = replacement; }
            public override DbExpression Visit(DbVariableReferenceExpression expression)
            {
                return expression.VariableName == name ? replacement : base.Visit(expression);
            }
        }

        private sealed class ApplyFinder : DefaultExpressionVisitor
        {
            internal bool Found;
            public override DbExpression Visit(DbApplyExpression expression) { Found = true; return expression; }
        }
    }
}
