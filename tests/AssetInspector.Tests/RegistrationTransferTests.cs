/*
 * Checks asset registration and location transfers against a database reset before each test.
 * Register builds a registration form with one asset per class given. Tests then query the forms,
 * assets, items and transaction logs that registration and the transfer methods write, matching
 * items to logs by AssetTransactionID. Transfers are checked to a normal destination, where assets
 * move at once, and to a warehouse, where they stay pending. The direct TransferAssetToLocation
 * calls are checked too; they record AssetTransfer rows and forms.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using AssetInspector.DB;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.ViewModel;
using Xunit;

namespace AssetInspector.Tests
{
    public class RegistrationTransferTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a reset database.
        /// </summary>
        public RegistrationTransferTests() { TestDb.Reset(); }

        private static Task<int> Register(UserAccount user, Location location, params AssetsClassfication[] classes) => Register(user, location, null, classes);

        private static Task<int> Register(UserAccount user, Location location, int? guardianID, params AssetsClassfication[] classes)
        {
            // Reason 11 and reference R1 are fixed, and the guardian, when given, becomes the new
            // custodian.
            var form = new AssetEditFormViewModel { LocationID = location.LocationID, TransferReasonID = 11, FormDate = DateTime.Now, RefrenceNo = "R1", AssetCount = classes.Length, NewGurdianshipID = guardianID };
            // Asset i is priced 10+i, so the first asset's price is 10, which the transaction log
            // check expects. Every asset uses weight unit 3.
            var list = classes.Select((c, i) => new TempAssetViewModel { AssetName = "asset" + i, ClassID = c.ClassID, LocationID = location.LocationID, AssetWeightUnitID = 3, CurrentPrice = 10 + i, FirstPrice = 10 + i }).ToList();
            return AssetFormModel.CreateRegistationForm(form, list, null, user.UserID, user.UserName);
        }

        [Fact]
        public async Task CreateRegistationForm_WritesFormAssetsItemsAndLogs()
        {
            var user = TestDb.User();
            var location = TestDb.Location("store");
            var pc = TestDb.Class("PC");
            var desk = TestDb.Class("DESK");

            // Two PCs and one desk, in that order.
            int formId = await Register(user, location, pc, pc, desk);

            using (var context = new AssetInspectorEntities())
            {
                var form = context.AssetForms.Single(f => f.FormID == formId);
                Assert.Equal((int)ProcessTypeID.Registration, form.FormProcessTypeID);
                Assert.Single(context.AssetFormLogs.Where(l => l.FormID == formId));
                var assets = context.Assets.Where(a => a.GurdianShipFormID == formId).OrderBy(a => a.AssetID).ToList();
                Assert.Equal(new[] { pc.ClassID, pc.ClassID, desk.ClassID }, assets.Select(a => a.AssetClassID));
                // Codes count within each class: the two PCs get 1 and 2, and the desk gets 1.
                Assert.Equal(new[] { 1, 2, 1 }, assets.Select(a => a.AssetCode));
                var items = context.AssetFormRegistrationItems.Where(i => i.AssetFormID == formId).ToList();
                var logs = context.AssetTransactionLogs.Where(l => l.NewAssetFormID == formId).ToList();
                Assert.Equal(3, items.Count);
                Assert.Equal(3, logs.Count);
                // Each registration item has a transaction log for the same asset and transaction.
                Assert.All(items, i => Assert.Contains(logs, l => l.AssetTransactionID == i.AssetTransactionID && l.AssetID == i.AssetID));
                Assert.All(assets, a => Assert.Equal((location.LocationID, 3), (a.LocationID, a.AssetWeightUnit)));
            }
            // Assets added to a form that holds assets already: each asset keeps one registration item.
            using (var context = new AssetInspectorEntities())
                Assert.True(await AssetModel.CreateAssets(context, context.AssetForms.Find(formId), user.UserName,
                    new List<TempAssetViewModel> { new TempAssetViewModel { AssetName = "chair", ClassID = desk.ClassID, LocationID = location.LocationID } }));
            // The form now holds four assets, each with exactly one registration item.
            using (var context = new AssetInspectorEntities())
                Assert.Equal(new[] { 1, 1, 1, 1 }, context.AssetFormRegistrationItems.Where(i => i.AssetFormID == formId).GroupBy(i => i.AssetID).Select(g => g.Count()).ToArray());
        }

        [Fact]
        public async Task CreateRegistationForm_UnknownUser_ReturnsMinusOneAndRollsBack()
        {
            var location = TestDb.Location("store");
            // User 42 does not exist in the reset database.
            int formId = await Register(new UserAccount { UserID = 42, UserName = "ghost" }, location, TestDb.Class("PC"));

            // The result is -1 and nothing was written, down to the system transactions.
            Assert.Equal(-1, formId);
            using (var context = new AssetInspectorEntities())
            {
                Assert.Empty(context.AssetForms);
                Assert.Empty(context.AssetFormLogs);
                Assert.Empty(context.Assets);
                Assert.Empty(context.AssetFormRegistrationItems);
                Assert.Empty(context.AssetTransactionLogs);
                Assert.Empty(context.SystemTransactions);
            }
        }

        [Fact]
        public async Task CreateTransfareForm_MovesAssetsThroughProcedure()
        {
            var user = TestDb.User();
            var from = TestDb.Location("store");
            var to = TestDb.Location("office");
            var pc = TestDb.Class("PC");
            await Register(user, from, pc, pc);
            List<int> ids;
            using (var context = new AssetInspectorEntities())
                ids = context.Assets.OrderBy(a => a.AssetID).Select(a => a.AssetID).ToList();
            // Only the first asset is tagged, so exactly one tag transaction log is expected.
            TestDb.Add(new AssetTag { AssetID = ids[0], TagID = "T1", TagTypeID = 2, TID = "X1" });

            var form = new AssetEditFormViewModel { LocationID = to.LocationID, TransferReasonID = 1, RefrenceNo = "T1", FullLocationName = "office" };
            int formId = await AssetFormModel.CreateTransfareForm(form, ids.Select(id => new AssetHeader { AssetID = id }).ToList(), null, FormProcessState.Compelete, user.UserID);

            using (var context = new AssetInspectorEntities())
            {
                var f = context.AssetForms.Single(x => x.FormID == formId);
                Assert.Equal(2, f.FormProcessTypeID);
                Assert.Equal(2, f.FormAssetCount);
                Assert.Single(context.AssetFormLogs.Where(l => l.FormID == formId));
                var assets = context.Assets.Where(a => ids.Contains(a.AssetID)).ToList();
                // The assets moved at once, are not pending, and now sit on the transfer form.
                Assert.All(assets, a => { Assert.Equal(to.LocationID, a.LocationID); Assert.False(a.IsPendingState); Assert.Equal(formId, a.GurdianShipFormID); });
                var items = context.AssetFormTransferItems.Where(i => i.AssetTransferFormID == formId).ToList();
                Assert.Equal(ids, items.Select(i => i.AssetID).OrderBy(i => i));
                Assert.All(items, i => { Assert.Equal(from.LocationID, i.FromLocationID); Assert.Equal(to.LocationID, i.ToLocationID); });
                var logs = context.AssetTransactionLogs.Where(l => l.NewAssetFormID == formId).ToList();
                // Each log keeps the source location, process type 2, reason 1, the user and a
                // price.
                Assert.All(items, i => Assert.Contains(logs, l => l.AssetTransactionID == i.AssetTransactionID && l.AssetID == i.AssetID
                    && l.LocationID == from.LocationID && l.ProcessTypeID == 2 && l.TransactionReasoneID == 1 && l.UserID == user.UserID && l.AssetPrice != null));
                var tagLog = context.AssetTagTransactionLogs.Single();
                Assert.Equal(items.Single(i => i.AssetID == ids[0]).AssetTransactionID, tagLog.AssetTransactionID);
                Assert.Equal("X1", tagLog.TID);
            }

            using (var context = new AssetInspectorEntities())
            {
                // Arguments are the asset, process type 9, the form, reason 5 and the user. The
                // log takes the asset's current location (office) and its price of 10.
                int logId = AssetModel.AddAssetTransaction(context, ids[0], 9, formId, 5, user.UserID);
                var log = context.AssetTransactionLogs.Single(l => l.AssetTransactionID == logId);
                Assert.Equal((ids[0], to.LocationID, 10m, 9, 5, formId, user.UserID), (log.AssetID, log.LocationID, log.AssetPrice.Value, log.ProcessTypeID, log.TransactionReasoneID, log.NewAssetFormID, log.UserID));
                // Because the asset is tagged, the new log also gets a tag log with TID X1.
                Assert.Equal("X1", context.AssetTagTransactionLogs.Single(t => t.AssetTransactionID == logId).TID);
            }
        }

        [Fact]
        public async Task CreateTransfareForm_ToWarehouse_LeavesAssetsPending()
        {
            var user = TestDb.User();
            var from = TestDb.Location("store");
            var to = TestDb.Location("warehouse");
            await Register(user, from, TestDb.Class("PC"));
            int id;
            using (var context = new AssetInspectorEntities())
                id = context.Assets.Single().AssetID;

            var form = new AssetEditFormViewModel { LocationID = to.LocationID, TransferReasonID = (int)TransforReason.TransferToWarehouse, RefrenceNo = "W1" };
            int formId = await AssetFormModel.CreateTransfareForm(form, new List<AssetHeader> { new AssetHeader { AssetID = id } }, null, FormProcessState.Compelete, user.UserID);

            using (var context = new AssetInspectorEntities())
            {
                var asset = context.Assets.Single();
                // The asset stays at the source, pending and not received, held by this form. Only
                // the transfer item records the warehouse.
                Assert.Equal((from.LocationID, true, false, (int?)formId), (asset.LocationID, asset.IsPendingState, asset.IsRecieved, asset.PendingProcessedFormID));
                Assert.Equal(to.LocationID, context.AssetFormTransferItems.Single(i => i.AssetTransferFormID == formId).ToLocationID);
            }
        }

        [Fact]
        public async Task TransferAssetToLocation_SingleAndBatch_MoveAssetsAndRecordTransfers()
        {
            var user = TestDb.User();
            // The transfer calls take an app user, not the UserAccount.
            int appUser = TestDb.Add(new AppUser()).UserID;
            foreach (var t in new[] { "SingleAssetTransfer", "DirectAssetTransfer" }) TestDb.Add(new FormBilingualTemplate { TemplateType = t });
            // This state is what every form line stores in IsSavedForm.
            int transfared = TestDb.Add(new LTAssetStatee { StateName = "Transfared" }).StateID;
            var store = TestDb.Location("store");
            var office = TestDb.Location("office");
            var pc = TestDb.Class("PC");
            // With this employee created first, the custodian is not the first employee, so the
            // checks below tell the two apart.
            TestDb.Employee("Ali", store);
            var custodian = TestDb.Employee("Sara", store);
            int registration = await Register(user, store, custodian.EmployeeID, pc, pc);
            List<int> ids;
            using (var context = new AssetInspectorEntities())
                ids = context.Assets.OrderBy(a => a.AssetID).Select(a => a.AssetID).ToList();

            // The single call takes the asset, the destination, a flag and the app user.
            AssetModel.TransferAssetToLocation(ids[0], office.LocationID, false, appUser);
            Assert.Equal("office", (await AssetModel.GetFullLocationByAssetID(ids[0])).LocationName);
            // The batch call takes the app user first, and moves both assets to store.
            AssetModel.TransferAssetToLocation(appUser, new[] { ids[0], ids[1] }, store.LocationID, true);

            using (var context = new AssetInspectorEntities())
            {
                Assert.All(context.Assets.ToList(), a => Assert.Equal(store.LocationID, a.LocationID));
                var transfers = context.AssetTransfers.OrderBy(t => t.AssetTransferID).ToList();
                // Former locations: the first asset in store, then in office after the single
                // move, then the second asset in store.
                Assert.Equal(new int?[] { store.LocationID, office.LocationID, store.LocationID }, transfers.Select(t => t.FormerLocationID));
                Assert.Equal(new[] { ids[0], ids[0], ids[1] }, transfers.Select(t => t.AssetID));
                // The transfers and their forms record the custodian of the asset's guardianship form.
                Assert.All(transfers, t => Assert.Equal(custodian.EmployeeID, t.CurrentEmployeeID));
                Assert.All(context.AssetForms.Where(f => f.FormID != registration).ToList(), f => Assert.Equal(custodian.EmployeeID, f.OldEmployeeID));
                var lines = context.AssetForms2.Include(f => f.AssetForm).ToList();
                Assert.Equal(new[] { ids[0], ids[0], ids[1] }, lines.Select(f => f.AssetID));
                Assert.Equal(new int?[] { transfared, transfared, transfared }, lines.Select(f => f.AssetForm.IsSavedForm));
                // The second form line belongs to the form of the second transfer.
                Assert.Equal(transfers[1].FormID, lines[1].AssetFormID);
            }
        }
    }
}
