/*
 * Applies progress updates to a temporary process and its item rows through a context supplied by
 * the caller. The list methods set flags on registration, transfer, return or guardianship item
 * rows whose ProcessID is among the given IDs, then save. The transfer, return and guardianship
 * overloads then count every flagged item of the process. They pass that count to
 * UpdateTempProccess, which stores it as the finished quantity, writes a TempProcessLog and
 * reports whether the count reached ItemsQuantity. Every method works on the one context it is
 * given, so each save also commits any other pending changes that context tracks.
 */
using AssetInspector.DB;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Model
{
    public static class TempProcessModel
    {
        /// <summary>
        /// Runs the async body on the thread pool and blocks on Result, so it returns
        /// synchronously. An exception inside surfaces wrapped in an AggregateException. The
        /// process must exist and have TakenBy set, since both are dereferenced.
        /// </summary>
        public static bool UpdateTempProccess(AssetInspectorEntities Context, int TempAssetProcessID, int FinshedQuantity)
        {
            bool Op = Task.Run(async () =>
            {
                var TempAssetProcess = await Context.TempProcesses.Where(e => e.TempProcessID == TempAssetProcessID).SingleOrDefaultAsync();
                bool isFinshed = false;
                TempProcessLog d = new TempProcessLog();

                // Completion needs an exact match. With ItemsQuantity 10, a count of 10 sets
                // status 2, logs action 5 and returns true. A count of 7 logs action 1, keeps the
                // status and returns false, and a count above 10 also takes the else branch.
                if (FinshedQuantity == TempAssetProcess.ItemsQuantity)
                {
                    TempAssetProcess.ProcessStatus = 2;

                    isFinshed = true;

                    d.ProcessID = TempAssetProcess.TempProcessID;
                    d.ProcessLogDate = DateTime.Now;
                    d.ProcessStatus = TempAssetProcess.ProcessStatus;
                    d.ProcessType = TempAssetProcess.ProcessType;
                    d.ProcessUserActionID = 5;
                    d.UserID = TempAssetProcess.TakenBy.Value;
                    // The log takes the stored finished quantity before it is overwritten below,
                    // so it records the previous value.
                    d.FinshedQuantity = TempAssetProcess.FinshedQuantity;

                    Context.TempProcessLogs.Add(d);
                }
                else
                {
                    d.ProcessID = TempAssetProcess.TempProcessID;
                    d.ProcessLogDate = DateTime.Now;
                    d.ProcessStatus = TempAssetProcess.ProcessStatus;
                    d.ProcessType = TempAssetProcess.ProcessType;
                    d.ProcessUserActionID = 1;
                    d.UserID = TempAssetProcess.TakenBy.Value;
                    d.FinshedQuantity = TempAssetProcess.FinshedQuantity;

                    Context.TempProcessLogs.Add(d);
                }

                // Assigned after the log entry is filled, then saved together with the log and any
                // status change in one SaveChangesAsync call.
                TempAssetProcess.FinshedQuantity = FinshedQuantity;
                await Context.SaveChangesAsync();

                return isFinshed;
            }).Result;


            return Op;
        }

        public static async Task UpdateTempProcessRegistrationItems(AssetInspectorEntities Context, IEnumerable<int> ItemsIds, bool IsRegistered, bool IsPendingState)
        {
            // Left as a query, so the foreach enumerates it against the database. Items are
            // matched by ProcessID, not by their own key. An empty ID list matches nothing and the
            // save writes no item rows.
            var Items = Context.TempProcessRegistrationItems.Where(e => ItemsIds.Contains(e.ProcessID));

            foreach (var i in Items)
            {
                i.IsRegistered = IsRegistered;
                i.IsPendingState = IsPendingState;
            }

            await Context.SaveChangesAsync();

        }

        public static async Task UpdateTempProcessTransferItems(AssetInspectorEntities Context, IEnumerable<int?> FormTempAssetListIds, bool IsPendingState, bool IsTransfer)
        {
            // Materialized with ToListAsync before the flags are set, and every matching row gets
            // the same two values.
            var TransferItems = await Context.TempProcessTransferItems.Where(e => FormTempAssetListIds.Contains(e.ProcessID)).ToListAsync();

            TransferItems.ForEach(e =>
            {
                e.IsPendingState = IsPendingState;
                e.IsTransfer = IsTransfer;
            });

            await Context.SaveChangesAsync();
        }

        public static async Task UpdateTempProcessReturnItems(AssetInspectorEntities Context, IEnumerable<int?> FormTempAssetListIds, bool IsPendingState, bool IsTransfer)
        {
            var ReturnItems = await Context.TempProcessReturnItems.Where(e => FormTempAssetListIds.Contains(e.ProcessID)).ToListAsync();

            ReturnItems.ForEach(e =>
            {
                e.IsPenddingState = IsPendingState;
                e.IsTransfer = IsTransfer;
            });

            await Context.SaveChangesAsync();
        }

        /// <summary>
        /// The isFinshed argument is ignored and overwritten. IsPendingState and IsTransfer set
        /// the matching item flags.
        /// </summary>
        public static async Task<bool> UpdateTempProcessTransferItems(bool isFinshed, AssetInspectorEntities Context, int? TempProcessID, IEnumerable<int?> FormTempAssetListIds, bool IsTransfer, bool IsPendingState)
        {
            await UpdateTempProcessTransferItems(Context, FormTempAssetListIds, IsPendingState, IsTransfer);

            // Counts every transferred item of the process, not only the ones just updated, so the
            // total decides completion: with 4 items already transferred and 6 more now, the count
            // is 10. Rows are filtered by TempProcessID here but were updated by ProcessID.
            var CountTransfered = await Context.TempProcessTransferItems.Where(e => e.IsTransfer && e.TempProcessID == TempProcessID).CountAsync();

            // TempProcessID must have a value, because Value throws InvalidOperationException when
            // it is null. This call runs after the flags are saved, so the count above already
            // includes them.
            isFinshed = UpdateTempProccess(Context, TempProcessID.Value, CountTransfered);


            return isFinshed;
        }

        public static async Task<bool> UpdateTempProcessReturnItems(bool isFinshed, AssetInspectorEntities Context, int? TempProcessID, IEnumerable<int?> FormTempAssetListIds, bool IsTransfer, bool IsPendingState)
        {
            // As with transfers, IsPendingState sets the pending flag and IsTransfer the transfer flag.
            await UpdateTempProcessReturnItems(Context, FormTempAssetListIds, IsPendingState, IsTransfer);

            // Same total count as for transfers, taken over the return items flagged IsTransfer.
            var CountTransfered = await Context.TempProcessReturnItems.Where(e => e.IsTransfer && e.TempProcessID == TempProcessID).CountAsync();

            isFinshed = UpdateTempProccess(Context, TempProcessID.Value, CountTransfered);


            return isFinshed;
        }

        public static async Task UpdateTempProcessGuardianShipItems(AssetInspectorEntities Context, IEnumerable<int?> FormTempAssetListIds, bool IsPendingState, bool IsTransfer)
        {
            var ReturnItems = await Context.TempProcessGuardenItems.Where(e => FormTempAssetListIds.Contains(e.ProcessID)).ToListAsync();

            ReturnItems.ForEach(e =>
            {
                e.IsPendingState = IsPendingState;
                e.IsTransfare = IsTransfer;
            });

            await Context.SaveChangesAsync();
        }

        public static async Task<bool> UpdateTempProcessGuardianShipItems(bool isFinshed, AssetInspectorEntities Context, int? TempProcessID, IEnumerable<int?> FormTempAssetListIds, bool IsTransfer, bool IsPendingState)
        {
            // IsPendingState and IsTransfer fill the matching flag arguments.
            await UpdateTempProcessGuardianShipItems(Context, FormTempAssetListIds, IsPendingState, IsTransfer);

            // Counts guardianship items by their IsTransfare flag, the flag the list overload
            // sets.
            var CountTransfered = await Context.TempProcessGuardenItems.Where(e => e.IsTransfare && e.TempProcessID == TempProcessID).CountAsync();

            isFinshed = UpdateTempProccess(Context, TempProcessID.Value, CountTransfered);

            return isFinshed;
        }
    }



}
