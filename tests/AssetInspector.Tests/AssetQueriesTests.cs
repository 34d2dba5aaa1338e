/*
 * Exercises the asset search, report, profile, finance, count and dashboard queries of AssetModel
 * and AssetStatisticsModel over a small fixed world: Root with Branch > Room and Store below it,
 * classes A > A-1 and B-1, and three assets registered through real forms. The constructor resets
 * the database, inserts the look-up rows the queries join on and grants the user access to all
 * four locations. It registers x1 and x2 in the room under custodian and x3 under keeper, then
 * transfers x3 to the store. Tests adjust rows through the Sql and Update helpers, call the
 * queries and compare tuples of figures derived from the weights 2, 3, 5 and extra unit costs 10,
 * 10, 4 set at registration. Two tests change the LocationID app setting and restore it in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using AssetInspector.DB;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.Models;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Resuorces.Common;
using Xunit;

namespace AssetInspector.Tests
{
    /// <summary>Asset queries, counts, dashboards and statistics over Root > Branch > Room and Root > Store.</summary>
    public class AssetQueriesTests
    {
        private readonly UserAccount user;
        /// <summary>
        /// Room sits under Branch and Store directly under Root, so a Branch filter sees x1 and x2,
        /// while x3 counts only at the store.
        /// </summary>
        private readonly Location root, branch, room, store;
        /// <summary>
        /// a1 is a child of a; b has no parent class.
        /// </summary>
        private readonly AssetsClassfication a, a1, b;
        /// <summary>
        /// The custodian is placed in the room and the keeper in the store.
        /// </summary>
        private readonly Employee custodian, keeper;
        private readonly Asset x1, x2, x3;

        public AssetQueriesTests()
        {
            // Reset must run before the look-up inserts, so the fixed ids below do not clash with
            // earlier rows.
            TestDb.Reset();
            // Look-ups with the fixed ids the code uses (a new asset is in state 1).
            Sql("INSERT INTO LTAssetState (AssetStateID, AssetState, IsDisableTracking) VALUES (1, 'Normal', 0), (2, 'Damaged', 0)");
            // Unit 1 is the one AssetWeightUnitID = 1 in Register points at.
            Sql("INSERT INTO LTAssetUnit (AssetUnitID, AssetUnitKey) VALUES (1, 'Piece')");
            user = TestDb.User();
            root = TestDb.Location("Root");
            branch = TestDb.Location("Branch", root);
            room = TestDb.Location("Room", branch);
            store = TestDb.Location("Store", root);
            // Without these access rows the user-scoped queries return nothing; the stranger
            // checks rely on that.
            foreach (var l in new[] { root, branch, room, store })
                TestDb.Add(new UserAccessLocation { UserID = user.UserID, LocationID = l.LocationID });
            a = TestDb.Class("A");
            a1 = TestDb.Class("A-1", a);
            b = TestDb.Class("B-1");
            custodian = TestDb.Employee("custodian", room);
            keeper = TestDb.Employee("keeper", store);
            // The assets are registered through the registration form, each in its custodian's
            // keeping; x3 then moves to the store through a transfer form that keeps its custodian.
            var inRoom = Register(room, custodian, ("x1", a1, 2, 10), ("x2", a1, 3, 10));
            // x3 is also registered in the room, so only the transfer below places it in the
            // store.
            var moved = Register(room, keeper, ("x3", b, 5, 4));
            var transfer = new AssetEditFormViewModel { LocationID = store.LocationID, TransferReasonID = 1, RefrenceNo = "T1", FullLocationName = "Store", NewGurdianshipID = keeper.EmployeeID };
            // The constructor cannot await, so it blocks on the transfer through
            // Task.Run(...).Result; the transfer must return a positive form id.
            Assert.True(Task.Run(() => AssetFormModel.CreateTransfareForm(transfer, new List<AssetHeader> { new AssetHeader { AssetID = moved[0].AssetID } }, null, FormProcessState.Compelete, user.UserID)).Result > 0);
            (x1, x2, x3) = (inRoom[0], inRoom[1], moved[0]);
        }

        /// <summary>
        /// Files one registration form for all items at the location, each one piece of unit 1
        /// priced 100, under the guardian if one is given. The new assets are read back through
        /// GurdianShipFormID in AssetID order.
        /// </summary>
        private Asset[] Register(Location location, Employee guardian, params (string Name, AssetsClassfication Class, decimal Weight, decimal ExtraCost)[] items)
        {
            var form = new AssetEditFormViewModel { LocationID = location.LocationID, FormDate = DateTime.Now, AssetCount = items.Length, NewGurdianshipID = guardian?.EmployeeID };
            var list = items.Select(i => new TempAssetViewModel { AssetName = i.Name, ClassID = i.Class.ClassID, LocationID = location.LocationID, AssetWeightUnitID = 1, Quantity = 1,
                Weight = i.Weight, ExtraUnitCostPrice = i.ExtraCost, CurrentPrice = 100, FirstPrice = 100 }).ToList();
            // Blocks on the async registration so the helper can be called from the constructor.
            int formID = Task.Run(() => AssetFormModel.CreateRegistationForm(form, list, null, user.UserID, user.UserName)).Result;
            Assert.True(formID > 0);
            using (var context = new AssetInspectorEntities())
                return context.Assets.Where(e => e.GurdianShipFormID == formID).OrderBy(e => e.AssetID).ToArray();
        }

        /// <summary>
        /// Runs raw SQL, used for look-up rows that need fixed ids.
        /// </summary>
        private static void Sql(string sql, params object[] values)
        {
            using (var context = new AssetInspectorEntities())
                context.Database.ExecuteSqlCommand(sql, values);
        }

        /// <summary>
        /// Loads the selected rows into one tracked context, applies the change to each and saves
        /// them in one SaveChanges call.
        /// </summary>
        private static void Update<T>(Func<AssetInspectorEntities, IQueryable<T>> rows, Action<T> change) where T : class
        {
            using (var context = new AssetInspectorEntities())
            {
                rows(context).ToList().ForEach(change);
                context.SaveChanges();
            }
        }

        private static void SetAppSetting(string key, string value)
        {
            var settings = ConfigurationManager.AppSettings;
            // AppSettings is a read-only NameValueCollection. Clearing its private _readOnly flag
            // by reflection lets the indexer below set a key in memory, or reset it with null.
            typeof(NameObjectCollectionBase).GetField("_readOnly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(settings, false);
            settings[key] = value;
        }

        [Fact]
        public async Task SearchAndReport_FilterByLocationTreeAndDate_GroupTotalsPerLocationAndClass()
        {
            // x3's last update moves ten days back, so the UpdateFrom filter of yesterday keeps
            // only x1 and x2.
            Update(c => c.Assets.Where(e => e.AssetID == x3.AssetID), e => e.LastUpdateDate = DateTime.Today.AddDays(-10));

            var all = await AssetModel.getAssets(null, new SearchViewModel(), false, null, user.UserID);
            // Filtering on Branch also takes in Room below it.
            var inBranch = await AssetModel.getAssets(null, new SearchViewModel { LocationID = branch.LocationID }, false, null, user.UserID);
            var updatedSince = await AssetModel.getAssets(null, new SearchViewModel { UpdateFrom = DateTime.Today.AddDays(-1) }, false, null, user.UserID);
            var report = AssetModel.getClassificationReport(new SearchViewModel(), null, null, true, user.UserID).OrderBy(e => e.LocationId).ToList();
            // FillSearchData turns the location and class ids into names and the dates into
            // day-month-year captions.
            var captions = AssetModel.FillSearchData(new SearchViewModel { LocationID = branch.LocationID, ClassID = new List<int> { a.ClassID }, UpdateFrom = new DateTime(2024, 3, 5), UpdateTo = new DateTime(2024, 3, 17) });
            // With nothing selected, the path captions fall back to the resource strings.
            var emptyCaptions = AssetModel.FillSearchData(new SearchViewModel());

            Assert.Equal(3, all.Count);
            Assert.Equal(new[] { "x1", "x2" }, inBranch.Select(e => e.AssetName).OrderBy(n => n));
            Assert.Equal(new[] { "x1", "x2" }, updatedSince.Select(e => e.AssetName).OrderBy(n => n));
            // Weight sums the asset weights, and extra cost sums weight times extra unit cost:
            // room 2 + 3 = 5 and 2×10 + 3×10 = 50; store 5 and 5×4 = 20.
            Assert.Equal(new[] { (room.LocationID, a1.ClassID, 2, 5m, 50m), (store.LocationID, b.ClassID, 1, 5m, 20m) },
                report.Select(e => (e.LocationId, e.ClassId, e.AssetCount, e.AssetWeight, e.AssetExteraCost)));
            Assert.Equal(("Branch", "A", "05-03-2024", "17-03-2024"), (captions.LocationName, captions.ClassName, captions.UpdateFromDisplay, captions.UpdateToDisplay));
            Assert.Equal((ResCommon.UnSpecified, ResCommon.AllCalss), (emptyCaptions.LocationPath, emptyCaptions.ClassPath));
        }

        [Fact]
        public void PickAssets_LeaveOutPendingAndUnauthorized()
        {
            // The stranger has no UserAccessLocation rows.
            var stranger = TestDb.User("stranger");
            // Marking x2 pending should drop it from every pick list below.
            Update(c => c.Assets.Where(e => e.AssetID == x2.AssetID), e => e.IsPendingState = true);
            // x5 is the only asset registered without a guardian.
            Register(store, null, ("x5", b, 1, 1));
            var ids = new List<int> { x1.AssetID, x2.AssetID, x3.AssetID };

            var one = AssetModel.getAssets(x1.AssetID, false, user.UserID);
            var pending = AssetModel.getAssets(x2.AssetID, false, user.UserID);
            // Passes state 2 and selection true; the result is checked against the Damaged row
            // inserted in the constructor.
            var byId = AssetModel.getAssets(x1.AssetID, true, 2, user.UserID);
            var withGuardian = AssetModel.getAssets(new SearchViewModel(), true, true, 2, user.UserID);
            var withoutGuardian = AssetModel.getAssets(new SearchViewModel(), true, false, 2, user.UserID);
            var listed = AssetModel.getAssets(ids, 2, null, user.UserID);

            Assert.Equal("x1", Assert.Single(one).AssetName);
            Assert.Empty(pending);
            Assert.Equal((2, "Damaged", true), (Assert.Single(byId).NewAssetStateID, byId[0].NewAssetStateKey, byId[0].IsSelected));
            // The guardian filter leaves out pending x2 and guardianless x5.
            Assert.Equal(new[] { "x1", "x3" }, withGuardian.Select(e => e.AssetName).OrderBy(n => n));
            Assert.Equal("x5", Assert.Single(withoutGuardian).AssetName);
            // Of the three listed ids, pending x2 is dropped.
            Assert.Equal(new[] { x1.AssetID, x3.AssetID }, listed.Select(e => e.AssetID).OrderBy(n => n));
            // The same ids give nothing for a user with no location access.
            Assert.Empty(AssetModel.getAssets(ids, 2, null, stranger.UserID));
        }

        [Fact]
        public async Task AssetProfile_ShowsRegisteredAssetWithItsLogTagsAndNotes()
        {
            // The profile queries join these look-ups; location types 1, 2 and 3 are named Room,
            // Floor and Building.
            Sql("INSERT INTO LTProcessType (ProcessTypeID, ProcessTypKey) VALUES (1, 'AddAsset')");
            Sql("INSERT INTO LTLocationType (LocationTypeID, LocationTypeName) VALUES (1, 'Room'), (2, 'Floor'), (3, 'Building')");
            // Root becomes type 3 and Branch type 2, so the full asset record below names Root as
            // building and Branch as floor.
            Update(c => c.Locations.Where(e => e.LocationID == branch.LocationID || e.LocationID == root.LocationID), e => e.LocationTypeID = e.LocationID == root.LocationID ? 3 : 2);
            var form = new AssetEditFormViewModel { LocationID = room.LocationID, FormDate = DateTime.Now, AssetCount = 1, NewGurdianshipID = custodian.EmployeeID };
            var items = new List<TempAssetViewModel> { new TempAssetViewModel { AssetName = "laptop", ClassID = a1.ClassID, LocationID = room.LocationID, AssetWeightUnitID = 1, CurrentPrice = 50, FirstPrice = 50 } };
            Assert.True(await AssetFormModel.CreateRegistationForm(form, items, null, user.UserID, user.UserName) > 0);
            int id, logId;
            using (var context = new AssetInspectorEntities())
            {
                id = context.Assets.Single(e => e.AssetName == "laptop").AssetID;
                // Registration writes one transaction log for the asset; its id is passed to
                // getAssetLog.
                logId = context.AssetTransactionLogs.Single(e => e.AssetID == id).AssetTransactionID;
            }
            TestDb.Add(new AssetTag { AssetID = id, TagID = "E200-01", TagTypeID = 1, CreationDate = DateTime.Now });

            var page = await AssetModel.getAsset(id, user.UserID);
            var logged = AssetModel.getAssetLog(id, user.UserID, logId);
            var tags = AssetModel.getAssetTagsForAssetID(id);
            var full = await AssetModel.GetFullAssetByID(id);
            var location = await AssetModel.GetFullLocationByAssetID(id);
            // AddAssetNote writes the AssetNotes row checked at the end.
            AssetModel.AddAssetNote(id, "checked", user.UserID);

            Assert.Equal(("laptop", "Room", "A-1", 50m), (page.AssetName, page.LocationName, page.ClassName, page.CurrentPrice));
            Assert.Equal(("laptop", page.AssetCode, room.LocationID), (logged.AssetName, logged.AssetCode, logged.LocationID));
            Assert.Equal("E200-01", Assert.Single(tags).TagID);
            Assert.Equal((a1.ClassID, page.AssetCode, "custodian", "laptop"), (full.AssetClassID, full.AssetCode, full.GurdianshipName, full.AssetName));
            // The parent class is A and the parent location is Branch, one level above the asset's
            // own.
            Assert.Equal((a.ClassID, branch.LocationID, "Room", "Branch", "Root"), (full.ParentClassID, full.ParentLocationID, full.RoomName, full.FloorName, full.BuildingName));
            Assert.Equal(room.LocationID, location.LocationID);
            // A user without location access gets null, and so does an unknown asset id.
            Assert.Null(await AssetModel.getAsset(id, TestDb.User("stranger").UserID));
            Assert.Null(await AssetModel.GetFullAssetByID(id + 1000));
            using (var context = new AssetInspectorEntities())
            {
                var note = context.AssetNotes.Single();
                Assert.Equal((id, user.UserID, "checked"), (note.AssetID, note.UserID, note.Note));
            }
        }

        [Fact]
        public async Task FinanceDashboard_SumsBookValueDepreciationAndFairValue()
        {
            // The default financial year runs from one year ago to today.
            TestDb.Add(new FinancialYear { IsDefault = true, StartDateTime = DateTime.Today.AddYears(-1), EndDateTime = DateTime.Today });
            // A-1 and B-1 depreciate, and B-1 is an accessory class, so x3 also counts in the
            // Accessories sums.
            Update(c => c.AssetsClassfications.Where(e => e.ClassID == a1.ClassID || e.ClassID == b.ClassID), e => { e.ShouldDepreciate = true; e.IsAccessory = e.ClassID == b.ClassID; });
            Update(c => c.Assets, e =>
            {
                // x1 gets NBV 100 and accumulated 20, last depreciated today; x3 gets 50 and 5, a
                // year ago; x2 gets zeros. Price = NBV + 20 gives fair values 120, 20 and 70.
                e.NetBookValue = e.AssetID == x1.AssetID ? 100 : e.AssetID == x3.AssetID ? 50 : 0;
                e.Price = e.NetBookValue + 20;
                e.AccumilatedDepAmount = e.AssetID == x1.AssetID ? 20 : e.AssetID == x3.AssetID ? 5 : 0;
                e.DepreciatePeriodically = (int)DepreciationType.Annually;
                e.LastDepreciationDate = e.AssetID == x1.AssetID ? DateTime.Today : DateTime.Today.AddYears(-1);
            });
            // The per-employee figures come from x1 being linked to this custodian form through
            // AssetForm2.
            var custody = TestDb.Add(new AssetForm { NewEmployeeID = custodian.EmployeeID, FormCode = "1", FormDate = DateTime.Now });
            TestDb.Add(new AssetForm2 { AssetFormID = custody.FormID, AssetID = x1.AssetID });

            var all = await AssetModel.GetAssetFinancialsViewModel(new SearchViewModel(), user.UserID);
            var inStore = await AssetModel.GetAssetFinancialsViewModel(new SearchViewModel { LocationID = store.LocationID }, user.UserID);
            var perEmployee = await AssetModel.GetAssetFinancialsViewModelPerEmployee(custodian.EmployeeID);

            // NBV 100 + 0 + 50 = 150, of which 50 is accessories; accumulated 20 + 5 = 25 with 5;
            // fair value 120 + 20 + 70 = 210 with 70. The current year depreciation takes only
            // x1's 20.
            Assert.Equal((150m, 50m, 20m, 0m, 25m, 5m, 210m, 70m), (all.SumNetBookValue, all.SumNetBookValueAccessories, all.SumCurrentYearDepreciation, all.SumCurrentYearDepreciationAccessories,
                all.SumAccmulatedDepreciation, all.SumAccmulatedDepreciationAccessories, all.SumFairValue, all.SumFairValueAccessories));
            // The store holds only x3: NBV 50, fair value 70.
            Assert.Equal((50m, 70m), (inStore.SumNetBookValue, inStore.SumFairValue));
            // Only x1 is linked to the custodian: 100, 20 and 120.
            Assert.Equal((100m, 20m, 120m), (perEmployee.SumNetBookValue, perEmployee.SumAccmulatedDepreciation, perEmployee.SumFairValue));
        }

        [Fact]
        public async Task CountsByClass_RollSubclassesIntoTopCategories()
        {
            // x1 and x2 in A-1 roll up into the top class A.
            var top = await AssetModel.GetAssetsCountByClass();
            var perClass = await AssetModel.GetAssetCountPerClass(new SearchViewModel(), user.UserID);
            var perClassInStore = await AssetModel.GetAssetCountPerClass(new SearchViewModel { LocationID = store.LocationID }, user.UserID);
            // The class ids are passed as strings.
            var subClasses = AssetModel.GetSubClassCountPerclass(new List<string> { a.ClassID.ToString() });
            // The summary for A reports its own name and a quantity of 2.0 as a double.
            var summary = await AssetModel.GetAssetSummaryQtyPerClass(new SearchViewModel { ClassID = new List<int> { a.ClassID } }, user.UserID);

            Assert.Equal(new[] { (a.ClassID, 2), (b.ClassID, 1) }, top.Select(e => (e.ClassId, e.AssetCount)));
            Assert.Equal(new[] { (a1.ClassID, 2), (b.ClassID, 1) }, perClass.Select(e => (e.ClassId, e.AssetCount)));
            Assert.Equal(b.ClassID, Assert.Single(perClassInStore).ClassId);
            Assert.Equal(a1.ClassID, Assert.Single(subClasses).ClassId);
            Assert.Equal((a.ClassID, "A", 2.0), (summary.ClassId, summary.ClassName, summary.AssetQuantity));

            // A second-level class counts the assets of the classes below it; B-1 has no class path.
            var a11 = TestDb.Class("A-1-1", a1);
            Register(room, custodian, ("x4", a11, 1, 1), ("x5", a11, 1, 1));
            Assert.Equal(new[] { (a1.ClassID, 2) }, (await AssetStatisticsModel.GetClassficationCount()).Select(e => (e.ClassId, e.AssetCount)));
            Assert.Equal(new[] { (a1.ClassID, 2) }, (await AssetStatisticsModel.StockAssets()).Select(e => (e.ClassId, e.AssetCount)));
        }

        [Fact]
        public async Task CountsByLocation_RollChildrenIntoSecondLevelLocations()
        {
            // The empty location holds no assets and appears in none of the results.
            var empty = TestDb.Location("Empty", root);
            // Room and Store share location class Offices, so the general report groups all three
            // assets under it.
            var lc = TestDb.Add(new LocationClass { ClassName = "Offices", ClassCode = "OF" });
            Update(c => c.Locations.Where(e => e.LocationID == room.LocationID || e.LocationID == store.LocationID), e => e.LocationClassId = lc.ClassId);

            var perLocationClass = await AssetModel.GetLocationStatisticData();
            var secondLevel = await AssetStatisticsModel.GetLocationQuantities();
            var crease = await AssetModel.GetAssetCreaseLocation(DateTime.Now);
            var general = await AssetModel.getGeneralLocationReport();
            var perUserLocation = await AssetModel.GetUserAssetCountPerLocation(new SearchViewModel(), null, user.UserID);
            var underBranch = await AssetModel.GetLocationSummaryQtyPerLocation(new SearchViewModel(), user.UserID, branch.LocationID);

            // Room's two assets roll into Branch, the second-level location under Root.
            Assert.Equal(new[] { (branch.LocationID, a1.ClassID, 2), (store.LocationID, b.ClassID, 1) },
                perLocationClass.Select(e => (e.LocationId, e.ClassId, e.AssetCount)).OrderBy(e => e.LocationId));
            Assert.Equal((store.LocationID, 1, 1), (Assert.Single(secondLevel).LocationId, secondLevel[0].AssetCount, secondLevel[0].ClassCount));
            // The cost sum of 100 is the price x3 was registered with.
            Assert.Equal((store.LocationID, 1, 1, 100m), (Assert.Single(crease).LocationId, crease[0].AssetCount, crease[0].ClassCount, crease[0].SumAccetCostPrice));
            Assert.Equal((lc.ClassId, 3), (Assert.Single(general).ClassId, general[0].AssetCount));
            // The per-user counts stay on the locations where the assets stand: the room with 2
            // assets of one class, the store with 1.
            Assert.Equal(new[] { (room.LocationID, 2, 1), (store.LocationID, 1, 1) }, perUserLocation.Select(e => (e.LocationId, e.AssetCount, e.ClassCount)).OrderBy(e => e.Item1));
            Assert.Equal((branch.LocationID, "Branch", 2.0), (underBranch.LocationId, underBranch.LocationName, underBranch.AssetQuantity));

            // Children's counts roll into every ancestor on their "/"-path.
            var tree = AssetStatisticsModel.parentLocationAssetTotals(new List<LocationQuantity> {
                new LocationQuantity { LocationId = root.LocationID, AssetCount = 1 },
                new LocationQuantity { LocationId = branch.LocationID, ParentLocationId = root.LocationID, LocationParentPath = branch.LocationParentPath, AssetCount = 2 },
                new LocationQuantity { LocationId = room.LocationID, ParentLocationId = branch.LocationID, LocationParentPath = room.LocationParentPath, AssetCount = 4 } });
            // Root 1 + 2 + 4 = 7, Branch 2 + 4 = 6, Room 4.
            Assert.Equal(new[] { 7, 6, 4 }, tree.Select(e => e.AssetCount));
            // A grandchild listed before its parent is counted once in the grandparent.
            tree = AssetStatisticsModel.parentLocationAssetTotals(new List<LocationQuantity> {
                new LocationQuantity { LocationId = room.LocationID, ParentLocationId = branch.LocationID, LocationParentPath = room.LocationParentPath, AssetCount = 4 },
                new LocationQuantity { LocationId = branch.LocationID, ParentLocationId = root.LocationID, LocationParentPath = branch.LocationParentPath, AssetCount = 2 },
                new LocationQuantity { LocationId = root.LocationID, AssetCount = 1 } });
            // The same totals come out in input order.
            Assert.Equal(new[] { 4, 6, 7 }, tree.Select(e => e.AssetCount));
        }

        [Fact]
        public async Task AssetDashboard_TopClassesLocationsAndCustodians()
        {
            // Branch and Store are marked with the branch location type used by the dashboard.
            Update(c => c.Locations.Where(e => e.LocationID == branch.LocationID || e.LocationID == store.LocationID), e => e.LocationTypeIDParent = (int)eLocationType.branch);

            var dashboard = await AssetStatisticsModel.GetAssetsDashboard(null);
            var inBranch = await AssetStatisticsModel.GetAssetsDashboard(branch.LocationID);
            var possession = await AssetStatisticsModel.getGuardianAssetsQuantity();

            // 3 assets, 2 classes, 2 locations (Room and Store) and 2 custodians.
            Assert.Equal((3, 2, 2, 2, 2), (dashboard.AssetsCount, dashboard.ClassificationCount, dashboard.LocationsCount, dashboard.GuardiansCount, dashboard.GuardianersCount));
            Assert.Equal(new[] { "custodian:2", "keeper:1" }, dashboard.GuardiansName.Zip(dashboard.GuardiansValue, (n, v) => n + ":" + v));
            Assert.Equal(new[] { "A-1:2", "B-1:1" }, dashboard.ClassName.Zip(dashboard.ClassValue, (n, v) => n + ":" + v));
            // All three assets are in state 1, so Normal takes 100 percent.
            Assert.Equal(new[] { "Normal:100" }, dashboard.StateName.Zip(dashboard.StateValue, (n, v) => n + ":" + v));
            // Shares are truncated: 2 of 3 gives 66 and 1 of 3 gives 33.
            Assert.Equal(new[] { "Room:66", "Store:33" }, dashboard.ItemsName.Zip(dashboard.ItemsValue, (n, v) => n + ":" + v));
            // Filtering on Branch keeps x1 and x2, both in A-1.
            Assert.Equal((2, 2), (inBranch.AssetsCount, inBranch.ClassValue[0]));
            Assert.Equal(new[] { (a1.ClassID, 2), (b.ClassID, 1), (200, 1), (100, 2) }, (await AssetStatisticsModel.getClassificationQuantity()).Select(e => (e.ClassId, e.AssetCount)));
            // Branch shows 0 even though Room below it holds x1 and x2; those 2 appear on the row
            // with ID -1.
            Assert.Equal(new[] { (store.LocationID, 1), (branch.LocationID, 0), (-1, 2) }, (await AssetStatisticsModel.getLocationQuantity()).Select(e => (e.ID, e.AssetCount)));
            Assert.Equal(new[] { (custodian.EmployeeID, 2, "custodian"), (keeper.EmployeeID, 1, "keeper") }, possession.Select(e => (e.EmployeeId.Value, e.AssetCount, e.EmployeeName)));
            // A second form in the custodian's keeping adds to the first.
            Register(room, custodian, ("x4", a1, 1, 1));
            var topAssignees = await AssetStatisticsModel.GetTopAssigneeEmployeeOnAssetCount();
            // The custodian's count is 2 + 1 = 3 across both forms.
            Assert.Equal(new[] { (custodian.EmployeeID, 3), (keeper.EmployeeID, 1) }, topAssignees.Select(e => (e.EmployeeID, e.AssetCount)));
            // With every class at the same count, the second-highest group is empty.
            Register(store, keeper, ("x5", b, 1, 1), ("x6", b, 1, 1));
            Assert.Equal(new[] { (200, 0), (100, 3) }, (await AssetStatisticsModel.getClassificationQuantity()).Skip(2).Select(e => (e.ClassId, e.AssetCount)));
        }

        [Fact]
        public async Task AssetStatistics_CountSincePeriodStartUnderTheLocation()
        {
            // B-1 becomes an accessory class, so x3 counts as gear and x1, x2 as equipment.
            Update(c => c.AssetsClassfications.Where(e => e.ClassID == b.ClassID), e => e.IsAccessory = true);

            // The tests' invariant culture reads dates month first.
            var allTime = await AssetStatisticsModel.GetAssetStatistics(null, 0);
            // Period 3 counts the same three assets as all time, because each was registered
            // during this test.
            var today = await AssetStatisticsModel.GetAssetStatistics(null, 3);
            var todayInBranch = await AssetStatisticsModel.GetAssetStatistics(branch.LocationID, 3);
            var todayInStore = await AssetStatisticsModel.GetAssetStatistics(store.LocationID, 3);
            var all = await AssetStatisticsModel.GetAllStatistics();
            int everywhere = await AssetStatisticsModel.BranchAssetPurchaseCount(null);
            int underBranch;
            // With the setting on Branch, only x1 and x2 below it are counted.
            try { SetAppSetting("LocationID", branch.LocationID.ToString()); underBranch = await AssetStatisticsModel.BranchAssetPurchaseCount(null); }
            finally { SetAppSetting("LocationID", null); }

            // Weight 2 + 3 + 5 = 10 and average (10 + 10 + 4) / 3 = 8 over the extra unit costs.
            Assert.Equal((3, 10m, 8m, "Root"), (allTime.AssetCount, allTime.AssetWeight, allTime.AssetAvgCost, allTime.RootName));
            Assert.Equal(new[] { "A-1:2", "B-1:1" }, allTime.ItemsName.Zip(allTime.ItemsValue, (n, v) => n + ":" + v));
            Assert.Equal((3, 10m, 8m), (today.AssetCount, today.AssetWeight, today.AssetAvgCost));
            Assert.Equal((2, 5m, "A-1"), (todayInBranch.AssetCount, todayInBranch.AssetWeight, todayInBranch.ItemsName.Single()));
            Assert.Equal((1, 5m, "B-1"), (todayInStore.AssetCount, todayInStore.AssetWeight, todayInStore.ItemsName.Single()));
            Assert.Equal((2, 1), (all.EquipmentViewModel, all.GearViewModel));
            Assert.Equal((3, 2), (everywhere, underBranch));
        }

        [Fact]
        public async Task FetchAssetStatistics_DaySplitsOfTheUsersStatisticsAndTotalsOfQuantities()
        {
            // The day splits read the statistics views: the user's own assets at the current location (x4, registered in
            // the custodian's keeping at the root), the assets an open audit session found (the readers' present rows
            // and audits) and those it still has to find.
            Sql("INSERT INTO FormProcessType (FormProcessTypeID, FormProcessType1) VALUES (1, 'Registration'), (2, 'Transfer')");
            // x4 is registered at Root in the custodian's keeping.
            var x4 = Register(root, custodian, ("x4", a1, 1, 1))[0];
            // The static login id is set to the custodian's employee id for the user-specific
            // splits and is not reset afterwards.
            Logic.Models.Common.LoginUserID = custodian.EmployeeID;
            int session = TestDb.Cycle(user, "Cycle", root);
            // x4 is found in place during the session, and the inventory row ties it to that
            // present row.
            var found = TestDb.Add(new AuditSessionPresentAsset { AssetFormAuditSessionID = session, AssetID = x4.AssetID, IsFound = true, InLocation = true });
            TestDb.Add(new AssetInventory { AssetID = x4.AssetID, AuditDate = DateTime.Now, CurrentAssetStatisticID = found.AuditSessionPresentAssetID });

            Logic.ViewModel.Asset.AssetStatisticsViewModel vm, inBranch;
            // The setting puts the current location at Root for both calls.
            try { SetAppSetting("LocationID", root.LocationID.ToString()); vm = await AssetStatisticsModel.FetchAssetStatistics(null, null); inBranch = await AssetStatisticsModel.FetchAssetStatistics(branch.LocationID, null); }
            finally { SetAppSetting("LocationID", null); }

            // All four assets sit at or under Root.
            Assert.Equal(4, vm.BranchAssetInventoryCount);
            Assert.Equal((DateTime.Today, 1), (Assert.Single(vm.AssetsCount).Date, vm.AssetsCount[0].AssetCount));
            Assert.Equal((a1.ClassID, "A-1", 1), (Assert.Single(vm.AssetsCountByClass).ClassId, vm.AssetsCountByClass[0].ClassName, vm.AssetsCountByClass[0].AssetCount));
            Assert.Equal((root.LocationID, custodian.EmployeeID, "Registration"), (Assert.Single(vm.AssetsCountByLocation).LocationId, Assert.Single(vm.AssetsCountByEmployee).EmployeeID, Assert.Single(vm.AssetsCountByLendOrReturn).date));
            Assert.Equal((DateTime.Today, a1.ClassID), (Assert.Single(vm.AssetsCounted).Date, Assert.Single(vm.AssetsCountedByClass).ClassId));
            Assert.Equal((1, a1.ClassID, root.LocationID), (Assert.Single(vm.AssetsAudit).AssetCount, Assert.Single(vm.AssetsAuditByClass).ClassId, Assert.Single(vm.AssetsAuditByLocation).LocationId));
            // Four assets minus the found x4 leaves 3 still to find.
            Assert.Equal(3, Assert.Single(vm.AssetsAuditPending).AssetCount);
            // x1 and x2 are in A-1 and x3 in B-1. x3's last form is the transfer; the others' last
            // form is their registration.
            Assert.Equal(new[] { (a1.ClassID, 2), (b.ClassID, 1) }, vm.AssetsAuditPendingByClass.Select(e => (e.ClassId, e.AssetCount)));
            Assert.Equal(new[] { ("Registration", 2), ("Transfer", 1) }, vm.AssetsAuditPendingByLendOrReturn.Select(e => (e.date, e.Count)));
            // A counts the 3 assets of its child A-1 (x1, x2 and x4).
            Assert.Equal(new[] { (a.ClassID, 3), (a1.ClassID, 3), (b.ClassID, 1) }, vm.ClassificationQuantity.Select(e => (e.AssetClass.ClassID, e.AssetCount)).OrderByDescending(e => e.AssetCount).ThenBy(e => e.ClassID));
            Assert.Equal(new[] { a.ClassID, b.ClassID }, vm.TopLevelClassificationQuantity.Select(e => e.AssetClass.ClassID));
            Assert.Equal((root.LocationID, 3), (Assert.Single(vm.LocationQuantity).Location.LocationID, vm.LocationQuantity[0].AssetCount));
            // The custodian holds x1, x2 and x4, and the keeper holds x3.
            Assert.Equal(new[] { (custodian.EmployeeID, 3), (keeper.EmployeeID, 1) }, vm.EmployeeAssetQuantity.Select(e => (e.EmployeeID, e.AssetCount)));
            // x1 and x2 wait in the room below the branch.
            Assert.Equal((0, "Registration", 2), (inBranch.AssetsCountByLendOrReturn.Count, Assert.Single(inBranch.AssetsAuditPendingByLendOrReturn).date, inBranch.AssetsAuditPendingByLendOrReturn[0].Count));
            Assert.Empty(vm.AssetCountLastWeek);
        }
    }
}
