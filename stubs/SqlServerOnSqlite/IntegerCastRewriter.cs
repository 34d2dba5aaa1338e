// SQL Server stand-in on SQLite: CAST of a fractional number to an integer type, and of a non-text value to text.
// Replaces SQL Server's CAST(x AS int) (EF6's DbCastExpression, e.g. (int)asset.Quantity of a float column): the SQLite
// EF6 provider writes no CAST, so the value stays REAL and EF cannot read it as an integer. Such a cast becomes
// (x | 0): SQLite's bitwise operators take their operands as integers, cut toward zero like SQL Server's CAST.
// Likewise CAST(x AS nvarchar(max)) (e.g. e.SignID.ToString()) would come back as a number: it becomes (x || ''),
// which SQLite returns as text.
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Common.CommandTrees.ExpressionBuilder;
using System.Data.Entity.Core.Metadata.Edm;

namespace AssetInspector.Stubs.SqlServerOnSqlite
{
    internal sealed class IntegerCastRewriter : DefaultExpressionVisitor
    {
        internal static DbCommandTree Rewrite(DbCommandTree tree)
        {
            DbQueryCommandTree query = tree as DbQueryCommandTree;
            if (query == null) return tree;
            DbExpression rewritten = new IntegerCastRewriter().VisitExpression(query.Query);
            if (ReferenceEquals(rewritten, query.Query)) return tree;
            return new DbQueryCommandTree(query.MetadataWorkspace, query.DataSpace, rewritten, true, query.UseDatabaseNullSemantics);
        }

        public override DbExpression Visit(DbCastExpression expression)
        {
            DbExpression visited = base.Visit(expression);
            DbCastExpression cast = visited as DbCastExpression;
            if (cast != null && IsText(cast.ResultType) && !IsText(cast.Argument.ResultType))
                return EdmFunctions.Concat(cast, DbExpressionBuilder.Constant(cast.ResultType, ""));
            if (cast == null || !IsInteger(cast.ResultType) || !IsFraction(cast.Argument.ResultType)) return visited;
            PrimitiveType type = (PrimitiveType)cast.ResultType.EdmType;
            return EdmFunctions.BitwiseOr(cast, DbExpressionBuilder.Constant(cast.ResultType, System.Convert.ChangeType(0, type.ClrEquivalentType)));
        }

        private static bool IsInteger(TypeUsage type)
        {
            PrimitiveType p = type.EdmType as PrimitiveType;
            return p != null && (p.PrimitiveTypeKind == PrimitiveTypeKind.Byte || p.PrimitiveTypeKind == PrimitiveTypeKind.Int16
                || p.PrimitiveTypeKind == PrimitiveTypeKind.Int32 || p.PrimitiveTypeKind == PrimitiveTypeKind.Int64);
        }

        private static bool IsText(TypeUsage type)
        {
            PrimitiveType p = type.EdmType as PrimitiveType;
            return p != null && p.PrimitiveTypeKind == PrimitiveTypeKind.String;
        }

        private static bool IsFraction(TypeUsage type)
        {
            PrimitiveType p = type.EdmType as PrimitiveType;
            return p != null && (p.PrimitiveTypeKind == PrimitiveTypeKind.Double || p.PrimitiveTypeKind == PrimitiveTypeKind.Single
                || p.PrimitiveTypeKind == PrimitiveTypeKind.Decimal);
        }
    }
}
