/*
 * Drives the asset form workflows end to end against a freshly reset database: registration from
 * the web form and from mobile collection, tag sync, edit and settlement forms, and the export,
 * receive and cancel path for warehouse transfers. Each test builds its data through TestDb and
 * the Register, Export, Collected and Signer helpers. It then calls one AssetFormModel or
 * AssetModel operation and opens a new AssetInspectorEntities context to read what was stored.
 * Failure cases run after the happy path in the same test, so they see the rows it wrote. Several
 * of them check that a refused call leaves the earlier row counts unchanged.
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
    /// <summary>
    /// xUnit builds a new instance for every fact, so the constructor, and with it the database
    /// reset, runs before each test.
    /// </summary>
    public class AssetFormJobsTests
    {
        /// <summary>
        /// Acting user whose UserID and UserName are passed to every form operation.
        /// </summary>
        private readonly UserAccount user;
        /// <summary>
        /// Registrations are filed at store; exports, receipts, mobile registration and tag sync
        /// use office.
        /// </summary>
        private readonly Location store;
        private readonly Location office;
        /// <summary>
        /// The class nearly every asset is registered in; the mobile registration test also gives
        /// it a file type.
        /// </summary>
        private readonly AssetsClassfication chairs;

        public AssetFormJobsTests()
        {
            // Reset must come first so that counts such as db.Assets.Count() only see the rows
            // this test adds.
            TestDb.Reset();
            user = TestDb.User();
            store = TestDb.Location("Store");
            office = TestDb.Location("Office");
            chairs = TestDb.Class("Chairs");
        }

        // Registration as the front end calls it: one registration form, returns the new assets.
        private async Task<List<Asset>> Register(int count, Employee custodian = null)
        {
            // AssetCount matches the number of temp items built on the next line, and a null
            // custodian leaves NewGurdianshipID null.
            var form = new AssetEditFormViewModel { LocationID = store.LocationID, FormDate = DateTime.Now, RefrenceNo = "R1", AssetCount = count, NewGurdianshipID = custodian?.EmployeeID, SignsIDs = new List<string>() };
            var list = Enumerable.Range(1, count).Select(i => new TempAssetViewModel { AssetName = "Chair " + i, ClassID = chairs.ClassID, CurrentPrice = 50, FirstPrice = 40, LastUpdatePriceDate = DateTime.Now }).ToList();
            // A non-positive form id fails the test here, before any asset is read back.
            int formID = await AssetFormModel.CreateRegistationForm(form, list, null, user.UserID, user.UserName);
            Assert.True(formID > 0);
            // The new assets are found through GurdianShipFormID, which holds the id of the form
            // that placed them; ordering by AssetID gives callers stable indexes such as assets[0]
            // and assets[1].
            using (var db = new AssetInspectorEntities())
                return db.Assets.Where(e => e.GurdianShipFormID == formID).OrderBy(e => e.AssetID).ToList();
        }

        // Transfer to the warehouse (reason 19): the assets stay pending on the export form.
        private async Task<int> Export(IEnumerable<Asset> assets, Employee custodian = null)
        {
            // OldEmployeeID records who held the assets before the export; the cancel test expects
            // the cancel form to hand them back to that employee as NewEmployeeID.
            var form = new AssetEditFormViewModel { OldEmployeeID = custodian?.EmployeeID, LocationID = office.LocationID, FormDate = DateTime.Now, RefrenceNo = "E1", TransferReasonID = (int)TransforReason.TransferToWarehouse };
            // Only AssetID is filled in each header; the form is filed as Compelete, yet the
            // assets stay pending until a receive or cancel form takes them, as later tests check.
            return await AssetFormModel.CreateTransfareForm(form, assets.Select(e => new AssetHeader { AssetID = e.AssetID }).ToList(), null, FormProcessState.Compelete, user.UserID);
        }

        /// <summary>
        /// Builds one mobile-collected item with exactly one tag, whose id also appears in the
        /// asset name. Its cost price of 120 is read back from AssetPrices by the register test,
        /// and its attachment, custom field and temp item lists are empty.
        /// </summary>
        private static TempAssetBaseViewModel Collected(string tag, AssetsClassfication cls, int? custodian)
        {
            return new TempAssetBaseViewModel
            {
                AssetName = "Desk " + tag, ClassID = cls.ClassID, Quantity = 1, CostPrice = 120, AddDate = DateTime.Now, RefrenceNo = "M1", GuardianshipID = custodian,
                TagList = new List<TempAssetBaseTagViewModel> { new TempAssetBaseTagViewModel { TagID = tag, TagTypeID = 1 } },
                Attchment = new List<TempAssetAttchment>(), CustomFieldsValue = new List<TempBaseCustomFieldValueViewModel>(), AssetFormTempItemList = new List<AssetFormTempItem>()
            };
        }

        // An active signer of the forms of one service (FormSigns); the forms carry its SignID.
        private static string Signer(int serviceID)
        {
            // The returned SignID string is compared with AssetForm.FormSigns on the forms filed
            // for that service, which shows the signer was attached.
            return TestDb.Add(new FormSign { ServiceID = serviceID, EmployeeSign = new EmployeeSign { SignTitle = "Manager", IsActive = true } }).SignID.ToString();
        }

        [Fact]
        public async Task MobileRegistrationFilesAFormPerCustodianAndMarksTagsUsed()
        {
            // The registration forms filed below are expected to carry this signer of service 24.
            string sign = Signer(24);
            var a = TestDb.Employee("A", store);
            var b = TestDb.Employee("B", store);
            // All three tags are predefined; T3 also already exists as a temp asset tag, which
            // makes it a duplicate.
            foreach (var tag in new[] { "T1", "T2", "T3" })
                TestDb.Add(new PredefindTag { TagID = tag });
            TestDb.Add(new TempAssetTag { TagID = "T3", TagTypeID = 1 });
            // Two items go to custodian a and one to b, all at store.
            var result = await AssetModel.SaveTempAssetToArchieve(new List<TempAssetBaseViewModel> { Collected("T1", chairs, a.EmployeeID), Collected("T2", chairs, a.EmployeeID), Collected("T3", chairs, b.EmployeeID) }, user.UserID, store.LocationID);

            // T3 is reported with that reason string, and nothing is reported for T1 or T2.
            Assert.Equal("مكرر", Assert.Single(result, e => e.TagID == "T3").Reason);
            Assert.Single(result);
            using (var db = new AssetInspectorEntities())
            {
                var forms = db.AssetForms.Where(e => e.FormProcessTypeID == (int)ProcessTypeID.Registration).ToList();
                // One registration form per custodian, expected in FormID order a then b.
                Assert.Equal(new int?[] { a.EmployeeID, b.EmployeeID }, forms.OrderBy(e => e.FormID).Select(e => e.NewEmployeeID));
                Assert.All(forms, e => Assert.Equal(sign, e.FormSigns));
                // The duplicate is still filed: three assets exist, two of them on a's form.
                Assert.Equal(3, db.Assets.Count());
                Assert.Equal(2, db.Assets.Count(e => e.AssetForm.NewEmployeeID == a.EmployeeID));
                // Every predefined tag, the duplicate T3 included, ends up marked used.
                Assert.True(db.PredefindTags.All(e => e.IsUsed));
            }
            // An unknown user files nothing and reports each asset's tag.
            var failed = await AssetModel.SaveTempAssetToArchieve(new List<TempAssetBaseViewModel> { Collected("T4", chairs, a.EmployeeID) }, 999, store.LocationID);
            Assert.Equal("T4", Assert.Single(failed).TagID);
        }

        [Fact]
        public async Task MobileRegisterFormInsertsAssetsWithTagsAndLogs()
        {
            var type = TestDb.Add(new LTFileType { FileType = "image" });
            using (var db = new AssetInspectorEntities())
            {
                // The class must be attached to this context before its FileType is set, so that
                // SaveChanges sees the change.
                db.AssetsClassfications.Attach(chairs);
                db.LTFileTypes.Attach(type);
                chairs.FileType = type;
                db.SaveChanges();
            }
            // Maps the membership id "u-1", which CreateRegisterForm takes as its last argument,
            // to the test user; that user's UserID is then expected on the transaction log.
            TestDb.Add(new Table_Membership { User_Id = "u-1", User_Name = user.UserName, UserID = user.UserID });
            var item = Collected("T9", chairs, null);
            // AssetCode and AssetUniqueID come with the collected item; the result echoes the
            // unique id back as UniqueID.
            item.AssetCode = 7;
            item.AssetUniqueID = 41;

            var result = await AssetModel.CreateRegisterForm(office.LocationID, new List<TempAssetBaseViewModel> { item }, "u-1");

            Assert.Equal(41, Assert.Single(result).UniqueID);
            using (var db = new AssetInspectorEntities())
            {
                var asset = db.Assets.Single();
                Assert.Equal(office.LocationID, asset.LocationID);
                Assert.Equal("T9", db.AssetTags.Single(e => e.AssetID == asset.AssetID).TagID);
                Assert.Equal(120, db.AssetPrices.Single(e => e.AssetID == asset.AssetID).CostPrice);
                Assert.Equal("image", db.AssetFiles.Single(e => e.AssetID == asset.AssetID).FileType);
                // The tag transaction logs are loaded with the log so the tag written with the
                // asset can be checked.
                var log = db.AssetTransactionLogs.Include(e => e.AssetTagTransactionLogs).Single(e => e.AssetID == asset.AssetID);
                Assert.Equal(user.UserID, log.UserID);
                Assert.Equal("T9", log.AssetTagTransactionLogs.Single().TagID);
            }
            // A class without a file type rolls the whole batch back.
            var other = TestDb.Class("Tables");
            // T8 is valid on its own, yet the batch returns a single failed result, and the asset
            // count stays at the one from the first call.
            var rolledBack = await AssetModel.CreateRegisterForm(office.LocationID, new List<TempAssetBaseViewModel> { Collected("T8", chairs, null), Collected("T7", other, null) }, "u-1");
            Assert.False(Assert.Single(rolledBack).Result);
            using (var db = new AssetInspectorEntities())
                Assert.Equal(1, db.Assets.Count());
        }

        private static TempAssetBaseViewModel Sync(SyncState state, Asset asset, string tagID, string value = null)
        {
            // TagValue defaults to the tag id. AssetTagTypeID 2 is the type the tag transaction
            // logs are later expected to carry.
            return new TempAssetBaseViewModel { State = state, AssetID = asset.AssetID, TagID = tagID, TagValue = value ?? tagID, AssetTagTypeID = 2 };
        }

        [Fact]
        public async Task TagSyncAppliesModifiedAddedAndDeletedTags()
        {
            var assets = await Register(3);
            // A and B go on the first asset and D on the third; the second starts untagged.
            foreach (var tag in new[] { "A", "B", "D" })
                TestDb.Add(new AssetTag { AssetID = tag == "D" ? assets[2].AssetID : assets[0].AssetID, TagID = tag, TagTypeID = 1, CreationDate = DateTime.Now });
            // P1 and C are predefined, so they may be placed on assets; the last call shows that
            // an added tag missing from PredefindTags fails the sync.
            TestDb.Add(new PredefindTag { TagID = "P1" });
            TestDb.Add(new PredefindTag { TagID = "C" });

            // The first asset gets a Modified A with new bytes and a Modified C it did not carry;
            // the second gets an Added P1 and the third a Deleted D.
            var result = await AssetModel.UpdateAssetTags(user.Id, office.LocationID, new List<TempAssetBaseViewModel> {
                Sync(SyncState.Modified, assets[0], "A", "A-bytes"), Sync(SyncState.Modified, assets[0], "C"),
                Sync(SyncState.Added, assets[1], "P1", "P1-bytes"), Sync(SyncState.Deleted, assets[2], "D") });

            // Only one entry comes back, in Modified state.
            Assert.Equal(SyncState.Modified, Assert.Single(result).State);
            int first = assets[0].AssetID, second = assets[1].AssetID, third = assets[2].AssetID;
            using (var db = new AssetInspectorEntities())
            {
                // B, which no modified entry names, is gone from the first asset, and C is now on
                // it.
                Assert.Equal(new[] { "A", "C" }, db.AssetTags.Where(e => e.AssetID == first).Select(e => e.TagID).OrderBy(e => e).ToArray());
                Assert.Equal("A-bytes", db.AssetTags.Single(e => e.TagID == "A").ByteValue);
                var added = db.AssetTags.Single(e => e.AssetID == second);
                Assert.Equal(("P1", "P1-bytes"), (added.TagID, added.ByteValue));
                Assert.False(db.AssetTags.Any(e => e.AssetID == third));
                // Only the tags newly placed by the sync, C and P1, are registered; A was already
                // on the asset.
                Assert.Equal(new[] { "C", "P1" }, db.AssetTagRegistrations.Select(e => e.TagID).OrderBy(e => e).ToArray());
                Assert.Equal(2, db.AssetTagTransactionLogs.Single(e => e.TagID == "P1").TagTypeID);
                // Every log row for C carries type 2, however many rows there are.
                Assert.Equal(2, db.AssetTagTransactionLogs.Where(e => e.TagID == "C").Select(e => e.TagTypeID).Distinct().Single());
            }
            // An unknown user, or an added tag that is not predefined, fails the whole sync.
            Assert.Null(await AssetModel.UpdateAssetTags("nobody", office.LocationID, new List<TempAssetBaseViewModel>()));
            Assert.Null(await AssetModel.UpdateAssetTags(user.Id, office.LocationID, new List<TempAssetBaseViewModel> { Sync(SyncState.Added, assets[1], "ZZ") }));
        }

        [Fact]
        public async Task EditFormUpdatesAssetsPricesAndFirstAssetTags()
        {
            var assets = await Register(2);
            int first = assets[0].AssetID, second = assets[1].AssetID;
            TestDb.Add(new AssetTag { AssetID = first, TagID = "OLD", TagTypeID = 1, CreationDate = DateTime.Now });
            // One form renames both assets, sets state 2 and cost price 99; AssetCount 2 matches
            // the two ids passed in.
            var form = new AssetEditFormViewModel { TransferReasonID = 5, FormDate = DateTime.Now, RefrenceNo = "ED1", NewAssetName = "Desk", AssetStateID = 2, CostPrice = 99, AssetCount = 2 };
            var rfid = TestDb.Add(new LTRFIDTagType { TagType = "RFID" });
            // A single replacement tag; the checks below show it lands on the first asset, while
            // the second stays untagged.
            var tags = new List<AssetTagViewModel> { new AssetTagViewModel { NewTagID = "NEW", NewTagTypeID = rfid.TagTypeID } };

            int formID = await AssetFormModel.CreateEditAssetForm(form, new List<int> { first, second }, tags, user.UserID, user.UserName);

            Assert.True(formID > 0);
            using (var db = new AssetInspectorEntities())
            {
                Assert.Equal((int)ProcessTypeID.Update, db.AssetForms.Find(formID).FormProcessTypeID);
                var items = db.AssetFormEditAssetItems.Include(e => e.AssetTransactionLog).Where(e => e.AssetFormID == formID).ToList();
                Assert.Equal(2, items.Count);
                // The first asset's edit item points at a transaction log that kept its previous
                // tag OLD.
                int logID = items.Single(i => i.AssetID == first).AssetTransactionID;
                Assert.Equal("OLD", db.AssetTagTransactionLogs.Single(e => e.AssetTransactionID == logID).TagID);
                Assert.Equal("NEW", db.AssetFormEditTags.Single(e => e.AssetFormID == formID).TagID);
                // getAssetTempTagsForAssetID is given the form id, and the tag type's key is read
                // from the LTRFIDTagType row added above.
                Assert.Equal("RFID", AssetModel.getAssetTempTagsForAssetID(formID).Single().NewTagTypeKey);
                // The edit form also becomes each asset's GurdianShipFormID.
                Assert.All(db.Assets.ToList(), a => { Assert.Equal("Desk", a.AssetName); Assert.Equal(2, a.AssetStateID); Assert.Equal(formID, a.GurdianShipFormID); });
                Assert.All(db.AssetPrices.ToList(), p => Assert.Equal(99, p.CostPrice));
                Assert.Equal("NEW", db.AssetTags.Single(e => e.AssetID == first).TagID);
                Assert.False(db.AssetTags.Any(e => e.AssetID == second));
            }
            // Tags for assets that do not exist: -1 and the form is rolled back.
            Assert.Equal(-1, await AssetFormModel.CreateEditAssetForm(form, new List<int> { 999 }, tags, user.UserID, user.UserName));
            // The earlier form is still the only update form, so the failed call left no form
            // behind.
            using (var db = new AssetInspectorEntities())
                Assert.Equal(1, db.AssetForms.Count(e => e.FormProcessTypeID == (int)ProcessTypeID.Update));
        }

        [Fact]
        public async Task SettlementFilesOneEditFormPerCustodian()
        {
            // Settlement forms are expected to carry this signer of service 67.
            string sign = Signer(67);
            var a = TestDb.Employee("A", store);
            var b = TestDb.Employee("B", store);
            // a holds two assets from one registration and b one from another.
            var assets = (await Register(2, a)).Concat(await Register(1, b)).ToList();

            // The arguments map onto the checks below: 7 becomes each form's FormProcessReasonID,
            // 3 the AssetStateID and true IsTrackable; the call is expected to return 1.
            Assert.Equal(1, await AssetFormModel.CreateSettlementForm(assets.Select(e => e.AssetID).ToList(), 7, DateTime.Now, 3, true, user.UserID, user.UserName));

            using (var db = new AssetInspectorEntities())
            {
                var forms = db.AssetForms.Where(e => e.FormProcessTypeID == (int)ProcessTypeID.Update).OrderBy(e => e.FormID).ToList();
                // One form per custodian, in FormID order a then b. Each has the same employee as
                // old and new holder, so custody does not change.
                Assert.Equal(new int?[] { a.EmployeeID, b.EmployeeID }, forms.Select(e => e.NewEmployeeID));
                Assert.Equal(new int?[] { a.EmployeeID, b.EmployeeID }, forms.Select(e => e.OldEmployeeID));
                Assert.All(forms, e => Assert.Equal(sign, e.FormSigns));
                // One edit item per asset across both forms: 2 + 1 = 3.
                Assert.Equal(3, db.AssetFormEditAssetItems.Count());
                Assert.All(db.Assets.Include(e => e.AssetForm).ToList(), e => { Assert.Equal(3, e.AssetStateID); Assert.True(e.IsTrackable); Assert.Equal(7, e.AssetForm.FormProcessReasonID); });
            }
        }

        [Fact]
        public async Task ReceiveFormTakesPendingAssetsOfAnExport()
        {
            var assets = await Register(2);
            int exportID = await Export(assets);
            // Right after the export, its pending assets make it the only form listed by
            // GetCurrentAssetFormForExport(0).
            Assert.Equal(exportID, Assert.Single(await AssetFormModel.GetCurrentAssetFormForExport(0)).FormID);
            // Only the first of the two exported assets is received.
            var received = new List<AssetHeader> { new AssetHeader { AssetID = assets[0].AssetID } };
            var form = new AssetEditFormViewModel { LocationID = office.LocationID, FormDate = DateTime.Now, RefrenceNo = "RC1", TransferReasonID = 20 };

            // exportID links the receipt to the export; the receive item stores it as
            // AssetFormTransfareID.
            int formID = await AssetFormModel.CreateRecieveForm(form, received, null, FormProcessState.Compelete, exportID, user.UserID);

            int first = assets[0].AssetID, second = assets[1].AssetID;
            using (var db = new AssetInspectorEntities())
            {
                var item = db.AssetFormReturnRecieverItems.Single(e => e.AssetFormID == formID);
                Assert.Equal(first, item.AssetID);
                Assert.Equal(exportID, item.AssetFormTransfareID);
                var asset = db.Assets.Find(first);
                // Receiving clears the pending flag and moves the asset to the receipt's location,
                // while the second asset stays pending.
                Assert.True(asset.IsRecieved);
                Assert.False(asset.IsPendingState);
                Assert.Equal(office.LocationID, asset.LocationID);
                Assert.True(db.Assets.Find(second).IsPendingState);
            }
            // The export stays listed while an asset is pending; an empty list, or an asset no longer pending, is refused.
            Assert.Single(await AssetFormModel.GetCurrentAssetFormForExport(0));
            Assert.Equal(-1, await AssetFormModel.CreateRecieveForm(form, new List<AssetHeader>(), null, FormProcessState.Compelete, exportID, user.UserID));
            // Receiving the already received asset again throws instead of returning -1.
            await Assert.ThrowsAnyAsync<Exception>(() => AssetFormModel.CreateRecieveForm(form, received, null, FormProcessState.Compelete, exportID, user.UserID));
        }

        [Fact]
        public async Task CancelingAnExportReturnsPendingAssets()
        {
            var custodian = TestDb.Employee("A", store);
            var assets = await Register(2, custodian);
            // The export names the custodian as OldEmployeeID, and the cancel form is expected to
            // return the assets to that employee.
            int exportID = await Export(assets, custodian);
            var ids = assets.Select(e => e.AssetID).ToList();

            // Both pending assets are canceled with one reason text, which every return item
            // stores.
            int formID = await AssetFormModel.CreateCancelingExportForm(exportID, ids, "not delivered", user.UserID, user.UserName);

            Assert.True(formID > 0);
            using (var db = new AssetInspectorEntities())
            {
                var form = db.AssetForms.Find(formID);
                // The count at the end of the test finds cancel forms by this reason id 30.
                Assert.Equal(30, form.FormProcessReasonID);
                Assert.Equal(custodian.EmployeeID, form.NewEmployeeID);
                var items = db.AssetFormReturnRecieverItems.Where(e => e.AssetFormID == formID).ToList();
                Assert.Equal(ids, items.Select(e => e.AssetID).OrderBy(e => e));
                // A nonzero AssetTransactionID shows a transaction log was linked to each returned
                // asset.
                Assert.All(items, e => { Assert.Equal(exportID, e.AssetFormTransfareID); Assert.Equal("not delivered", e.Reason); Assert.NotEqual(0, e.AssetTransactionID); });
                Assert.All(db.Assets.ToList(), e => Assert.False(e.IsPendingState));
                // With no asset pending, the export drops out of the list.
                Assert.Empty(await AssetFormModel.GetCurrentAssetFormForExport(0));
            }
            // The assets are no longer pending: a second cancel is refused and writes nothing.
            Assert.Equal(-1, await AssetFormModel.CreateCancelingExportForm(exportID, ids, "again", user.UserID, user.UserName));
            using (var db = new AssetInspectorEntities())
                Assert.Equal(1, db.AssetForms.Count(e => e.FormProcessReasonID == 30));
        }
    }
}
