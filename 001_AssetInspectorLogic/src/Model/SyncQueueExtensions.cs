using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Model
{
    // The tag sync (AssetModel.UpdateAssetTags) queues the tags it removes and the AssetTagRegistration
    // rows of the tags it adds, then writes both at the end. The queue belongs to the running call.
    public static class SyncQueueExtensions
    {
        private class SyncQueue
        {
            public readonly List<AssetTag> DeleteQueue = new List<AssetTag>();
            public readonly List<AssetTagRegistration> InsertQueue = new List<AssetTagRegistration>();
        }

        private static readonly AsyncLocal<SyncQueue> CurrentQueue = new AsyncLocal<SyncQueue>();

        private static SyncQueue Queue
        {
            get { return CurrentQueue.Value ?? (CurrentQueue.Value = new SyncQueue()); }
        }

        public static void AddToDeleteQueue(this IEnumerable<AssetTag> Tags)
        {
            Queue.DeleteQueue.AddRange(Tags.ToList());
        }

        public static void AddToInsertQueue(this IEnumerable<AssetTag> Tags, AssetTagRegistration Registration)
        {
            Queue.InsertQueue.AddRange(Tags.Select(e => NewRegistration(Registration, e.TagID)).ToList());
        }

        public static void AddToInsertQueue(this IEnumerable<TempAssetBaseViewModel> SyncRows, AssetTagRegistration Registration)
        {
            Queue.InsertQueue.AddRange(SyncRows.Select(e => e.TagID).Distinct().Select(tagID => NewRegistration(Registration, tagID)).ToList());
        }

        // Removes the queued tags with their registration rows, and the registration rows of the
        // deleted sync rows.
        public static async Task DeleteFromeDB(this List<TempAssetBaseViewModel> DeletedRows, AssetInspectorEntities Context)
        {
            var tags = Queue.DeleteQueue.ToList();
            Queue.DeleteQueue.Clear();
            var keys = tags.Select(e => new { e.AssetID, e.TagID }).Union(DeletedRows.Select(e => new { e.AssetID, e.TagID })).ToList();
            foreach (var key in keys)
            {
                Context.AssetTagRegistrations.RemoveRange(Context.AssetTagRegistrations.Where(e => e.AssetID == key.AssetID && e.TagID == key.TagID));
            }
            Context.AssetTags.RemoveRange(tags);
            await Context.SaveChangesAsync();
        }

        // Writes the queued registration rows of the added tags.
        public static async Task InsertToDB(this List<TempAssetBaseViewModel> AddedRows, AssetInspectorEntities Context)
        {
            var registrations = Queue.InsertQueue.ToList();
            Queue.InsertQueue.Clear();
            Context.AssetTagRegistrations.AddRange(registrations);
            await Context.SaveChangesAsync();
        }

        private static AssetTagRegistration NewRegistration(AssetTagRegistration Registration, string TagID)
        {
            return new AssetTagRegistration
            {
                AssetID = Registration.AssetID,
                WorkingPlaceID = Registration.WorkingPlaceID,
                TransactionID = Registration.TransactionID,
                TagID = TagID
            };
        }
    }
}
