/*
 * Builds the asset search and the audit search as single expression trees that EF can translate.
 * Each method starts from the user's access locations, then adds one clause per filled criterion
 * with And, which moves the new lambda onto the first lambda's parameter through Swap and the
 * ParameterSwap visitor. WithChildLocations and WithChildClasses build their hierarchy tests by
 * the same substitution, so the tree never holds Expression.Invoke. Values read from the database
 * while building, such as access locations and form IDs, are fetched at once and sit in the tree
 * as lists.
 */
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Logic.ViewModel.Auditing;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace AssetInspector.Logic.Model
{
    /// <summary>
    /// Search filters as expressions EF can run. Every filled criterion narrows the result; an empty
    /// one (null, 0, "" or an empty list) leaves it open.
    /// </summary>
    public static class Predicates
    {
        public static Expression<Func<Asset, bool>> SearchAssetCriteria(this SearchViewModel Model, bool? HasGuadern, bool? PendingState,
                                                                        bool InculdDestroyedAsset, AssetInspectorEntities Context, int UserID)
        {
            // The always-true start gives And a left side and a parameter that every later clause
            // is bound to.
            Expression<Func<Asset, bool>> Result = e => true;

            // Only the locations granted to the user in UserAccessLocations are searched.
            var AccessLocations = Context.UserAccessLocations.Where(u => u.UserID == UserID).Select(u => u.LocationID).ToList();
            // ToList above runs the query at once, so the IDs enter the tree as a list; a user
            // with no access rows matches no assets at all.
            Result = And(Result, e => AccessLocations.Contains(e.LocationID));

            // Only IsRemoved is tested here; asset states are filtered solely by AssetStateListID.
            if (!InculdDestroyedAsset)
                Result = And(Result, e => !e.IsRemoved);
            if (PendingState.HasValue)
                Result = And(Result, e => e.IsPendingState == PendingState.Value);

            // An explicit HasGuadern argument wins over the model's HasGuarden. True requires a
            // form with a new employee, false requires none, and null adds no test.
            var WithGuarden = HasGuadern ?? Model.HasGuarden;
            if (WithGuarden == true)
                Result = And(Result, e => e.AssetForm.NewEmployeeID.HasValue);
            else if (WithGuarden == false)
                Result = And(Result, e => !e.AssetForm.NewEmployeeID.HasValue);
            // An ID of 0 or below means no guardian filter.
            if (Model.GurdianShipID.HasValue && Model.GurdianShipID.Value > 0)
                Result = And(Result, e => e.AssetForm.NewEmployeeID == Model.GurdianShipID.Value);

            // A LocationID of 0 means any location; otherwise the location and every location
            // beneath it match.
            if (Model.LocationID != 0)
                Result = And(Result, WithChildLocations<Asset>(Model.LocationID, e => e.LocationID, e => e.Location.LocationParentPath));
            if (Model.LocationTypesList != null && Model.LocationTypesList.Any())
                Result = And(Result, e => Model.LocationTypesList.Contains(e.Location.LocationTypeID.Value));
            // Zero entries are dropped, so [0] leaves classes open, while [0, 4] filters on class
            // 4 and its descendants.
            var ClassList = Model.ClassID == null ? new List<int>() : Model.ClassID.Where(c => c != 0).ToList();
            if (ClassList.Any())
                Result = And(Result, WithChildClasses<Asset>(ClassList, e => e.AssetClassID, e => e.AssetsClassfication.ParentClassPath));

            // Both tag texts match by substring against any of the asset's tags; when both are
            // set, each may be found on a different tag.
            if (!string.IsNullOrEmpty(Model.TagID))
                Result = And(Result, e => e.AssetTags.Any(t => t.TagID.Contains(Model.TagID)));
            if (!string.IsNullOrEmpty(Model.FilterTagID))
                Result = And(Result, e => e.AssetTags.Any(t => t.TagID.Contains(Model.FilterTagID)));
            if (Model.TagType != null && Model.TagType.Any())
                Result = And(Result, e => e.AssetTags.Any(t => Model.TagType.Contains(t.TagTypeID.Value)));
            if (Model.AssetStateListID != null && Model.AssetStateListID.Any())
                Result = And(Result, e => Model.AssetStateListID.Contains(e.AssetStateID));
            if (Model.ColorListID != null && Model.ColorListID.Any())
                Result = And(Result, e => Model.ColorListID.Contains(e.ColorID.Value));
            if (Model.AssetIDsList != null && Model.AssetIDsList.Any())
                Result = And(Result, e => Model.AssetIDsList.Contains(e.AssetID));

            if (Model.IsContainer.HasValue)
                Result = And(Result, e => e.IsContainer == Model.IsContainer.Value);
            if (Model.IsTrackable.HasValue)
                Result = And(Result, e => e.IsTrackable == Model.IsTrackable.Value);
            if (Model.IsDepreciable.HasValue)
                Result = And(Result, e => e.IsDepreciable == Model.IsDepreciable.Value);
            if (Model.IsInMaintance.HasValue)
                Result = And(Result, e => e.IsInMaintenance == Model.IsInMaintance.Value);
            // Grouped means a group code that is neither null nor empty; a null IsGrouped adds no
            // test.
            if (Model.IsGrouped == true)
                Result = And(Result, e => e.AssetGroupCode != null && e.AssetGroupCode != "");
            else if (Model.IsGrouped == false)
                Result = And(Result, e => e.AssetGroupCode == null || e.AssetGroupCode == "");
            if (!string.IsNullOrEmpty(Model.GroupCode))
                Result = And(Result, e => e.AssetGroupCode == Model.GroupCode);

            // A price of 0 or below is ignored, and a positive price must equal CurrentPrice
            // exactly.
            if (Model.AssetPrice.HasValue && Model.AssetPrice.Value > 0)
                Result = And(Result, e => e.AssetPrice.CurrentPrice == Model.AssetPrice.Value);
            // The weight and extra-cost bounds are inclusive, and either end may be given alone.
            if (Model.MinWeight.HasValue)
                Result = And(Result, e => e.Weight >= Model.MinWeight.Value);
            if (Model.MaxWeight.HasValue)
                Result = And(Result, e => e.Weight <= Model.MaxWeight.Value);
            if (Model.MinExtraUnitCost.HasValue)
                Result = And(Result, e => e.AssetPrice.ExtraUnitCost >= Model.MinExtraUnitCost.Value);
            if (Model.MaxExtraUnitCost.HasValue)
                Result = And(Result, e => e.AssetPrice.ExtraUnitCost <= Model.MaxExtraUnitCost.Value);

            if (!string.IsNullOrEmpty(Model.AssetName))
                Result = And(Result, e => e.AssetName.Contains(Model.AssetName));
            int AssetCode;
            // A code that does not parse as an int adds no test, so "" or "A12" leave codes open,
            // while "0012" matches code 12.
            if (int.TryParse(Model.AssetCode, out AssetCode))
                Result = And(Result, e => e.AssetCode == AssetCode);

            // Dates compare by day, so the "to" day is included.
            if (Model.UpdateFrom.HasValue)
            {
                // The day is taken in memory and only the column is truncated in SQL, so any time
                // in the bound is dropped.
                var UpdateFrom = Model.UpdateFrom.Value.Date;
                Result = And(Result, e => DbFunctions.TruncateTime(e.LastUpdateDate) >= UpdateFrom);
            }
            if (Model.UpdateTo.HasValue)
            {
                var UpdateTo = Model.UpdateTo.Value.Date;
                Result = And(Result, e => DbFunctions.TruncateTime(e.LastUpdateDate) <= UpdateTo);
            }
            if (Model.RegisterDateFrom.HasValue)
            {
                var RegisterFrom = Model.RegisterDateFrom.Value.Date;
                Result = And(Result, e => DbFunctions.TruncateTime(e.RegisterDate) >= RegisterFrom);
            }
            if (Model.RegisterDateTo.HasValue)
            {
                var RegisterTo = Model.RegisterDateTo.Value.Date;
                Result = And(Result, e => DbFunctions.TruncateTime(e.RegisterDate) <= RegisterTo);
            }

            // Form, transaction type and user are matched against the asset's transaction log.
            if (Model.FormID.HasValue)
                Result = And(Result, e => e.AssetTransactionLogs.Any(l => l.NewAssetFormID == Model.FormID.Value));
            // The matching form IDs are queried now; a code that no form has gives an empty list
            // and therefore no assets at all.
            if (!string.IsNullOrEmpty(Model.FormCode))
            {
                var FormIDs = Context.AssetForms.Where(f => f.FormCode == Model.FormCode).Select(f => f.FormID).ToList();
                Result = And(Result, e => e.AssetTransactionLogs.Any(l => FormIDs.Contains(l.NewAssetFormID)));
            }
            // Each log test is a separate Any, so the form, the type and the user may each be met
            // by a different log row.
            if (Model.FormTypeID.HasValue)
                Result = And(Result, e => e.AssetTransactionLogs.Any(l => l.ProcessTypeID == Model.FormTypeID.Value));
            if (Model.UpdatedBy.HasValue)
                Result = And(Result, e => e.AssetTransactionLogs.Any(l => l.UserID == Model.UpdatedBy.Value));

            return Result;
        }

        public static Expression<Func<AuditSessionPresentAsset, bool>> SearchAuditCriteria(this AuditingReportViewModel Model, AssetInspectorEntities Context, int UserID)
        {
            // As in the asset search, the access locations are read once here, and audit rows are
            // limited to assets at those locations.
            var AccessLocations = Context.UserAccessLocations.Where(u => u.UserID == UserID).Select(u => u.LocationID).ToList();
            Expression<Func<AuditSessionPresentAsset, bool>> Result = e => AccessLocations.Contains(e.Asset.LocationID);

            // A cycle ID of 0 means every audit session.
            if (Model.AuditingCycleID != 0)
                Result = And(Result, e => e.AssetFormAuditSessionID == Model.AuditingCycleID);
            if (Model.AuditLocationID != 0)
                Result = And(Result, e => e.AssetFormAuditSession.AuditLocationID == Model.AuditLocationID);
            if (Model.IsFound.HasValue)
                Result = And(Result, e => e.IsFound == Model.IsFound.Value);
            if (Model.InLocation.HasValue)
                Result = And(Result, e => e.InLocation == Model.InLocation.Value);

            if (Model.LocationID != 0)
                Result = And(Result, WithChildLocations<AuditSessionPresentAsset>(Model.LocationID, e => e.Asset.LocationID, e => e.Asset.Location.LocationParentPath));
            if (Model.LocationTypesList != null && Model.LocationTypesList.Any())
                Result = And(Result, e => Model.LocationTypesList.Contains(e.Asset.Location.LocationTypeID.Value));
            // The single class is wrapped in a list so the descendant test can be reused.
            if (Model.ClassID.HasValue && Model.ClassID.Value != 0)
                Result = And(Result, WithChildClasses<AuditSessionPresentAsset>(new List<int> { Model.ClassID.Value }, e => e.Asset.AssetClassID, e => e.Asset.AssetsClassfication.ParentClassPath));
            // Guardianship here is judged by the asset's GurdianShipFormID, while GurdianShipID
            // below still compares the form's NewEmployeeID.
            if (Model.HasGuarden == true)
                Result = And(Result, e => e.Asset.GurdianShipFormID.HasValue);
            else if (Model.HasGuarden == false)
                Result = And(Result, e => !e.Asset.GurdianShipFormID.HasValue);
            if (Model.GurdianShipID.HasValue && Model.GurdianShipID.Value > 0)
                Result = And(Result, e => e.Asset.AssetForm.NewEmployeeID == Model.GurdianShipID.Value);
            if (!string.IsNullOrEmpty(Model.TagID))
                Result = And(Result, e => e.Asset.AssetTags.Any(t => t.TagID.Contains(Model.TagID)));
            if (Model.TagType != null && Model.TagType.Any())
                Result = And(Result, e => e.Asset.AssetTags.Any(t => Model.TagType.Contains(t.TagTypeID.Value)));
            if (Model.AssetStateListID != null && Model.AssetStateListID.Any())
                Result = And(Result, e => Model.AssetStateListID.Contains(e.Asset.AssetStateID));
            if (!string.IsNullOrEmpty(Model.GroupCode))
                Result = And(Result, e => e.Asset.AssetGroupCode == Model.GroupCode);
            if (Model.AssetPrice.HasValue && Model.AssetPrice.Value > 0)
                Result = And(Result, e => e.Asset.AssetPrice.CurrentPrice == Model.AssetPrice.Value);
            if (Model.UpdateFrom.HasValue)
            {
                var UpdateFrom = Model.UpdateFrom.Value.Date;
                Result = And(Result, e => DbFunctions.TruncateTime(e.Asset.LastUpdateDate) >= UpdateFrom);
            }
            if (Model.UpdateTo.HasValue)
            {
                var UpdateTo = Model.UpdateTo.Value.Date;
                Result = And(Result, e => DbFunctions.TruncateTime(e.Asset.LastUpdateDate) <= UpdateTo);
            }
            if (Model.FormID.HasValue)
                Result = And(Result, e => e.Asset.AssetTransactionLogs.Any(l => l.NewAssetFormID == Model.FormID.Value));

            return Result;
        }

        /// <summary>
        /// The location itself or any location under it ("/id/" in its parent path).
        /// </summary>
        private static Expression<Func<T, bool>> WithChildLocations<T>(int LocationID, Expression<Func<T, int>> ID, Expression<Func<T, string>> ParentPath)
        {
            // For location 12 the path is "/12/": a location with parent path "/1/12/" matches,
            // one with "/1/" does not, and the slashes keep "/120/" from matching.
            string Path = "/" + LocationID + "/";
            Expression<Func<int, string, bool>> Test = (id, path) => id == LocationID || (path != null && path.Contains(Path));
            // The id in Test is replaced by the ID selector's body, and its path by the ParentPath
            // body rebased onto ID's parameter. The result therefore has ID's single parameter, so
            // both selectors must be over the same T.
            return Expression.Lambda<Func<T, bool>>(Swap(Swap(Test.Body, Test.Parameters[0], ID.Body), Test.Parameters[1], Swap(ParentPath.Body, ParentPath.Parameters[0], ID.Parameters[0])), ID.Parameters[0]);
        }

        /// <summary>
        /// Any of the classes or a class under one of them.
        /// </summary>
        private static Expression<Func<T, bool>> WithChildClasses<T>(List<int> ClassIDs, Expression<Func<T, int?>> ID, Expression<Func<T, string>> ParentPath)
        {
            // ClassIDs must hold at least one ID; with none, Result stays null and
            // Expression.Lambda throws. The callers here pass a non-empty list.
            Expression Result = null;
            foreach (var ClassID in ClassIDs)
            {
                string Path = "/" + ClassID + "/";
                // ID is int?, so a null class ID never equals ClassID, and only the path test can
                // match it.
                Expression<Func<int?, string, bool>> Test = (id, path) => id == ClassID || (path != null && path.Contains(Path));
                var One = Swap(Swap(Test.Body, Test.Parameters[0], ID.Body), Test.Parameters[1], Swap(ParentPath.Body, ParentPath.Parameters[0], ID.Parameters[0]));
                // The tests are ORed, so matching any one class is enough.
                Result = Result == null ? One : Expression.OrElse(Result, One);
            }
            return Expression.Lambda<Func<T, bool>>(Result, ID.Parameters[0]);
        }

        private static Expression<Func<T, bool>> And<T>(Expression<Func<T, bool>> Left, Expression<Func<T, bool>> Right)
        {
            // Right's parameter is replaced by Left's, so the AndAlso body uses one parameter;
            // otherwise the body would refer to a parameter the lambda does not declare.
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(Left.Body, Swap(Right.Body, Right.Parameters[0], Left.Parameters[0])), Left.Parameters);
        }

        /// <summary>
        /// Puts an expression in place of a lambda parameter, so lambdas can be joined without
        /// Expression.Invoke, which EF cannot translate.
        /// </summary>
        internal static Expression Swap(Expression Body, ParameterExpression From, Expression To)
        {
            // A new visitor is made for each call; Visit returns a rewritten tree and leaves Body
            // unchanged.
            return new ParameterSwap(From, To).Visit(Body);
        }

        private class ParameterSwap : ExpressionVisitor
        {
            private readonly ParameterExpression From;
            private readonly Expression To;

            public ParameterSwap(ParameterExpression From, Expression To)
            {
                this.From = From;
                this.To = To;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                // Parameters match by reference, so only that exact ParameterExpression is
                // replaced; inner lambda parameters, such as the t in AssetTags.Any, stay as they
                // are.
                return node == From ? To : base.VisitParameter(node);
            }
        }
    }
}
