/*
 * Counts and lists asset classifications and their assets by treating ParentClassPath as a
 * slash-delimited ancestor path. A class lies under ID n when its path contains "/n/". Sub-tree
 * methods collect descendant ClassIDs this way and add the root ID where an asset count needs it.
 * They then count Assets whose AssetClassID is in that list. First-level methods use ParentClassID
 * instead and see only direct children. Most methods open and dispose their own context, while
 * GetChiledClassId builds a query on a caller's context, which must stay open until that query
 * runs.
 */
using AssetInspector.DB;
using Microsoft.SqlServer.Server;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Model
{
    public class ClassificationModel
    {

        /// <summary>
        /// Example: for ClassID 7, ParentPath is "/7/". Classes whose path contains it are
        /// collected, 7 itself is appended, and assets in any of those classes are counted. The
        /// work runs in Task.Run and blocks on Result for synchronous callers.
        /// </summary>
        public static int getAssetCount(int ClassID)
        {
            return System.Threading.Tasks.Task.Run(async () =>
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities())
                {
                    string ParentPath = "/" + ClassID.ToString() + "/";
                    var _SublingIDsList = await Context.AssetsClassfications.Where(e => e.ParentClassPath.Contains(ParentPath)).Select(e => e.ClassID).ToListAsync();
                    _SublingIDsList.Add(ClassID);
                    return await Context.Assets.Where(e => _SublingIDsList.Contains(e.AssetClassID)).CountAsync();
                }
            }).Result;
        }

        /// <summary>
        /// Counts assets whose class is in the given list. The caller must include the root class
        /// in the list if its own assets should count.
        /// </summary>
        public static async Task<int> getAssetCountAsync(List<int> _SublingIDsList)
        {
            using (AssetInspectorEntities Context = new AssetInspectorEntities())
            {
                return await Context.Assets.Where(e => _SublingIDsList.Contains(e.AssetClassID)).CountAsync();
            }

        }

        /// <summary>
        /// True when any class has classId in its ancestor path, meaning a descendant at any depth,
        /// not only a direct child.
        /// </summary>
        public static bool HasChilder(int classId)
        {
            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {
                return db.AssetsClassfications.Where(e => e.ParentClassPath.Contains("/" + classId + "/")).Count() > 0;
            }
        }
        /// <summary>
        /// Counts descendants at every depth; the class itself is not included.
        /// </summary>
        public static async Task<int> GetClassChildernCount(int classId)
        {
            using (AssetInspectorEntities Context = new AssetInspectorEntities())
            {
                return
                    await Context.AssetsClassfications.Where(e => e.ParentClassPath.Contains("/" + classId + "/")).Select(e => e.ClassID).CountAsync();
            }
        }

        /// <summary>
        /// Counts only direct children through ParentClassID, unlike the path-based counts above.
        /// </summary>
        public static async Task<int> GetFirstLevelChildernCount(int classId)
        {
            using (AssetInspectorEntities Context = new AssetInspectorEntities())
            {
                return
                    await Context.AssetsClassfications.CountAsync(e => e.ParentClassID == classId);
            }
        }

        /// <summary>
        /// Synchronous counterpart of the async GetClassChildernCount, using the same path match.
        /// </summary>
        public static int GetClassChildernCount(int classId, bool fake)
        {
            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {
                return db.AssetsClassfications.Where(e => e.ParentClassPath.Contains("/" + classId + "/")).Select(e => e.ClassID).Count();
            }
        }
        /// <summary>
        /// Returns the IDs of descendants at every depth, without classId itself.
        /// </summary>
        public static async Task<List<int>> GetClassChildernList(int classId)
        {
            using (AssetInspectorEntities Context = new AssetInspectorEntities())
            {
                return
                    await Context.AssetsClassfications.Where(e => e.ParentClassPath.Contains("/" + classId + "/")).Select(e => e.ClassID).ToListAsync();
            }
        }
        /// <summary>
        /// Synchronous version of getAssetCount with the same rule: descendants by path plus the
        /// class itself, then an asset count over that list.
        /// </summary>
        public static int GetAssetInClassCount(int classId)
        {
            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {
                var _SublingIDsList = db.AssetsClassfications.Where(e => e.ParentClassPath.Contains("/" + classId + "/")).Select(e => e.ClassID).ToList();
                _SublingIDsList.Add(classId);
                return db.Assets.Where(e => _SublingIDsList.Contains(e.AssetClassID)).Count();
            }
        }
        /// <summary>
        /// Counts the user's favorite-class rows among the descendants of _class, not _class
        /// itself. The descendant list is loaded on its own context before this one opens.
        /// </summary>
        public static async Task<int> getChildernFavortedCount(AssetsClassfication _class, int UserID)
        {
            var ChildernList = await GetClassChildernList(_class.ClassID);
            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {
                return await db.UserProfileFavClasses.Where(e => ChildernList.Contains(e.ClassID) && e.UserID == UserID).CountAsync();
            }
        }

        /// <summary>
        /// Checks direct children only, through ParentClassID, whereas HasChilder looks at every
        /// depth.
        /// </summary>
        public static async Task<bool> IsClassHasChildern(int ClassID)
        {
            return (await LookUpModel.GetClassificationList(e => e.ParentClassID == ClassID)).Any();
        }

        /// <summary>
        /// Returns a query that has not run yet, built on the caller's context. A non-zero ClassID,
        /// for example 3, yields 3 plus every class whose path contains "/3/". Null or 0 yields
        /// every class ID, so either value means no filter.
        /// </summary>
        public static IQueryable<int> GetChiledClassId(int? ClassID,AssetInspectorEntities Context)
        {
            if ( ClassID != null && ClassID != 0)    
            {
                string ParentClassPath = "/" + ClassID + "/";
                return Context.AssetsClassfications.Where(e => ClassID == e.ClassID || e.ParentClassPath.Contains(ParentClassPath)).Select(e => e.ClassID);
            }
            else
            {
                return Context.AssetsClassfications.Select(e => e.ClassID);
            }
        }
    }
}
