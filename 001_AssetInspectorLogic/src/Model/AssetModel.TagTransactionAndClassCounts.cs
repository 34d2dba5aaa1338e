/*
 * Holds four asset helpers that do not call one another: logging a tag change, rolling grouped
 * asset counts up a class tree, building the finance-dashboard search as an expression tree, and
 * counting searched assets per class. Hierarchy is matched the same way throughout: an item falls
 * under id N when its own id is N or its parent path contains "/N/". Both search helpers first
 * restrict assets to a list of locations tied to the user ID before applying any other filter.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Models;
using AssetInspector.Logic.ViewModel;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Model
{
    public static partial class AssetModel
    {
        /// <summary>
        /// Logs the stored asset with its tags as they are after a tag change (the row-copying
        /// AddAssetTransaction), and returns the log row. The tag change belongs to no form.
        /// </summary>
        public static async Task<AssetTransactionLog> AddAssetTagTransaction(AssetInspectorEntities Context, int AssetID, int TransactionTypeID, string UserName)
        {
            // SingleAsync throws when no account has this user name, or when more than one does,
            // so an unknown user stops the call before anything is logged.
            var UserID = (await Context.UserAccounts.SingleAsync(e => e.UserName == UserName)).UserID;
            // AddAssetTransaction is called synchronously, and its returned ID is used to read the
            // log row back; SingleAsync throws if that row is not found.
            var LogID = AddAssetTransaction(Context, AssetID, TransactionTypeID, 0, TransactionTypeID, UserID);
            return await Context.AssetTransactionLogs.SingleAsync(e => e.AssetTransactionID == LogID);
        }

        /// <summary>
        /// Adds to a top-level category the asset groups of its own class and of every class below
        /// it ("/id/" in the class path). Each group has ClassID, ClassCount, ClassQauntity and
        /// ParentClassPath.
        /// </summary>
        public static void CountClassificationAssets(ClassificationQuantity Classification, IEnumerable<dynamic> ClassListCount)
        {
            // Slashes on both sides keep id 5 from matching 15 or 51 inside a path. For category
            // 5, the groups {ClassID 5, count 3} and {ClassID 9, path "/1/5/", count 2} add 5 to
            // AssetCount, while a group with path "/15/" adds nothing. Totals are added onto
            // whatever Classification already holds, so a second call counts the groups again.
            string path = "/" + Classification.ClassId + "/";
            foreach (var group in ClassListCount)
            {
                // The members are bound dynamically, so a group that lacks one of them fails at
                // run time. A group with a null path can match only by its ClassID.
                if (group.ClassID == Classification.ClassId || (group.ParentClassPath != null && ((string)group.ParentClassPath).Contains(path)))
                {
                    Classification.AssetCount += (int)group.ClassCount;
                    Classification.AssetQuantity += (double)group.ClassQauntity;
                }
            }
        }

        /// <summary>
        /// The search of the finance dashboard as the body of a predicate over param: assets in the
        /// user's locations, then each filter the search sets. Classes and locations take their
        /// descendants too.
        /// </summary>
        public static Expression CreateExpressionGenericAsset<T>(ParameterExpression param, int UserID, SearchViewModel Model)
        {
            // These are reflection handles used to build method calls. Each membership test below
            // binds List<int>.Contains, so the authorized-location list and AssetStateListID must
            // both be List<int>.
            var contains = typeof(List<int>).GetMethod("Contains");
            var stringContains = typeof(string).GetMethod("Contains", new[] { typeof(string) });
            // The caller wraps the returned body in a lambda over param. The type of param must
            // expose LocationID, Location, AssetClassID, AssetsClassfication, AssetStateID,
            // IsContainer, IsTrackable and IsDepreciable.
            Expression body = Expression.Call(Expression.Constant(AuthorizationModel.GetAuthrizeLocationList(UserID)), contains, Expression.Property(param, "LocationID"));
            // Each filled filter is joined with AndAlso, so all of them must hold; a null flag or
            // an empty list adds nothing.
            if (Model.LocationID > 0)
            {
                var location = Expression.Property(param, "Location");
                body = Expression.AndAlso(body, Expression.OrElse(
                    Expression.Equal(Expression.Property(param, "LocationID"), Expression.Constant(Model.LocationID)),
                    Expression.Call(Expression.Property(location, "LocationParentPath"), stringContains, Expression.Constant("/" + Model.LocationID + "/"))));
            }
            if (Model.ClassID != null && Model.ClassID.Count > 0)
            {
                var classID = Expression.Property(param, "AssetClassID");
                var classPath = Expression.Property(Expression.Property(param, "AssetsClassfication"), "ParentClassPath");
                Expression classes = null;
                // Each class adds one OR branch, so classes 3 and 7 give (id == 3 or path has
                // "/3/") or (id == 7 or path has "/7/"). The constant takes the property's own
                // type because Expression.Equal needs both sides to have one type.
                foreach (var id in Model.ClassID)
                {
                    Expression one = Expression.OrElse(
                        Expression.Equal(classID, Expression.Constant(id, classID.Type)),
                        Expression.Call(classPath, stringContains, Expression.Constant("/" + id + "/")));
                    classes = classes == null ? one : Expression.OrElse(classes, one);
                }
                body = Expression.AndAlso(body, classes);
            }
            if (Model.AssetStateListID != null && Model.AssetStateListID.Count > 0)
            {
                body = Expression.AndAlso(body, Expression.Call(Expression.Constant(Model.AssetStateListID), contains, Expression.Property(param, "AssetStateID")));
            }
            if (Model.IsContainer.HasValue)
            {
                body = Expression.AndAlso(body, Expression.Equal(Expression.Property(param, "IsContainer"), Expression.Constant(Model.IsContainer.Value)));
            }
            if (Model.IsTrackable.HasValue)
            {
                body = Expression.AndAlso(body, Expression.Equal(Expression.Property(param, "IsTrackable"), Expression.Constant(Model.IsTrackable.Value)));
            }
            if (Model.IsDepreciable.HasValue)
            {
                body = Expression.AndAlso(body, Expression.Equal(Expression.Property(param, "IsDepreciable"), Expression.Constant(Model.IsDepreciable.Value)));
            }
            return body;
        }

        /// <summary>
        /// Same count as getClassificationQuantity, over the assets the search finds for the user.
        /// </summary>
        public async static Task<List<ClassificationQuantity>> relatedAssetQuantity(SearchViewModel Model, int UserID)
        {
            // The context lives only for this call, and ToListAsync finishes the query before the
            // context is disposed.
            using (AssetInspectorEntities Context = new AssetInspectorEntities())
            {
                // SearchAssetCriteria gets no guardian or pending override and includes removed
                // assets, so the search model's own filters decide. Only valid assets in classes
                // that have a UserID and are not deleted are counted, grouped by class ID and
                // name.
                var result = await (from a in Context.Assets.Where(Predicates.SearchAssetCriteria(Model, null, null, true, Context, UserID))
                                    join followers in Context.AssetsClassfications on a.AssetClassID equals followers.ClassID
                                    where followers.UserID != null && !followers.IsDeleted && a.IsValid
                                    orderby followers.ClassName
                                    group a by new { followers.ClassID, followers.ClassName } into aGroup
                                    select new ClassificationQuantity
                                    {
                                        ClassId = aGroup.Key.ClassID,
                                        AssetCount = aGroup.Count(),
                                        ClassName = aGroup.Key.ClassName
                                    }).ToListAsync();
                return result.Where(e => e.AssetCount > 0).ToList();
            }
        }
    }
}
