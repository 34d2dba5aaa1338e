/*
 * Exercises the form-inbox and task code of AssetInspector.Logic against a test database that is
 * reset before every test. Each test seeds rows through TestDb, using raw SQL where a key must be
 * fixed, and then calls the model methods. It checks their results and re-reads the tables through
 * a new AssetInspectorEntities context. The tests cover maintenance forms, the form lists,
 * temporary registration, transfer and custody items, and user tasks that are listed, taken and
 * decided on. The two task tests share their data through SeedTasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AssetInspector.DB;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.ViewModel;
using Xunit;

namespace AssetInspector.Tests
{
    public class InboxTasksTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so TestDb.Reset runs before each one and no
        /// test sees another's rows.
        /// </summary>
        public InboxTasksTests() { TestDb.Reset(); }

        private static Asset NewAsset(string name, Location location, int classID, int stateID = 1, int unitID = 1, bool pending = false)
        {
            // Fills every field the asset table needs with fixed values. DepartmentID 7 is what
            // the maintenance test expects to find on each form item. pending sets IsPendingState,
            // which the transfer and custody test uses to keep an asset out of the lists.
            return TestDb.Add(new Asset { AssetName = name, LocationID = location.LocationID, AssetClassID = classID, AssetStateID = stateID, AssetWeightUnit = unitID, DepartmentID = 7, Quantity = 1, IsPendingState = pending, AddedDate = DateTime.Now, LastUpdateDate = DateTime.Now, RegisterDate = DateTime.Now });
        }

        /// <summary>
        /// Runs raw SQL on its own short-lived context. SeedTasks uses it to insert LTProcessState
        /// rows whose ProcessStatusID values are written out explicitly rather than added through
        /// TestDb.
        /// </summary>
        private static void Sql(string sql)
        {
            using (var context = new AssetInspectorEntities())
                context.Database.ExecuteSqlCommand(sql);
        }

        [Fact]
        public async Task MaintenanceFormWritesFormLinesAndMovesAssets()
        {
            var user = TestDb.User();
            var store = TestDb.Location("Store");
            var workshop = TestDb.Location("Workshop");
            var cls = TestDb.Class("C1");
            var a1 = NewAsset("A1", store, cls.ClassID);
            var a2 = NewAsset("A2", store, cls.ClassID);
            // TransferReasonID 5 and MaintenanceReasonID 6 differ so that the item assertion below
            // can tell which model field ends up in which item column.
            var model = new AssetMaintenanceFormViewModel { LocationID = workshop.LocationID, TransferReasonID = 5, MaintenanceReasonID = 6, MaintenanceTypeID = 1, FormDate = DateTime.Today, AssetCount = 2 };

            // The id 999 matches no asset, so only a1 and a2 are expected to get items, matching
            // AssetCount 2.
            int formID = await AssetFormModel.CreateMaintenanceForm(new List<int> { a1.AssetID, a2.AssetID, 999 }, model, user.UserID, "admin");

            Assert.True(formID > 0);
            using (var db = new AssetInspectorEntities())
            {
                var form = db.AssetForms.Single(e => e.FormID == formID);
                // 20 is the process type the maintenance form is expected to carry; the same
                // number shows up as each item's TransferReasonID below.
                Assert.Equal(20, form.FormProcessTypeID);
                Assert.Equal((int)FormProcessState.AddedWaitingForEvaluation, form.FormProcessStateID);
                Assert.Equal(user.UserID, db.SystemTransactions.Single(e => e.SystemTransactionID == form.AddTransactionID).TransactionByUserID);
                Assert.Equal(workshop.LocationID, db.AssetMaintenanceForms.Single(e => e.AssetMaintenanceFormID == formID).MaintenanceLocationID);
                var items = db.AssetFormMaintenanceItems.ToList();
                Assert.Equal(new[] { a1.AssetID, a2.AssetID }, items.Select(e => e.AssetID).OrderBy(e => e));
                // Traced: MaintenanceReasonID 6 comes from the model's MaintenanceReasonID, and
                // ReasonID 5 from its TransferReasonID. TransferReasonID 20 equals the form's
                // process type, and DepartmentID 7 comes from NewAsset.
                Assert.All(items, e => Assert.Equal((6, 5, 20, 7), (e.MaintenanceReasonID, e.ReasonID, e.TransferReasonID, e.DepartmentID)));
                Assert.Equal(formID, db.AssetFormLogs.Single().FormID);
                // Both assets move to the workshop, are flagged as in maintenance with
                // MaintenanceStatusID 2, and carry the new form id in GurdianShipFormID.
                Assert.All(db.Assets.ToList(), e => Assert.Equal((workshop.LocationID, true, 2, (int?)formID), (e.LocationID, e.IsInMaintenance, e.MaintenanceStatusID, e.GurdianShipFormID)));
            }
        }

        [Fact]
        public async Task FormInboxListsNewestPendingAndOwnPendingForms()
        {
            var me = TestDb.User("me");
            var other = TestDb.User("other");
            var type = TestDb.Add(new LTProcessType { ProcessTypKey = "Transfer" });
            // Local helper. Each form gets its own SystemTransaction through the navigation
            // property, so the adding user's name can be read back as AddedBy. The day offset from
            // today sets the form's date, which orders the lists.
            AssetForm Form(string title, int state, UserAccount by, int day, bool deleted = false) =>
                TestDb.Add(new AssetForm { FormTitle = title, FormProcessStateID = state, FormProcessTypeID = type.ProcessTypeID, FormDate = DateTime.Today.AddDays(day), IsDeleted = deleted,
                    AddSystemTransaction = new SystemTransaction { TransactionByUserID = by.UserID, TransactionDate = DateTime.Now } });
            // Dates run at -3, -2, -1 and 0 days. States 3 and 7 feed the lists below, and the
            // newest form is the deleted one.
            Form("old pending mine", 3, me, -3);
            Form("pending other", 3, other, -2);
            Form("active", 7, me, -1);
            Form("deleted", 3, me, 0, deleted: true);

            // Asked for 2, the newest list gives the two newest forms that are not deleted,
            // whatever their state: 'active' (-1 day), then 'pending other' (-2 days). The deleted
            // form at day 0 is left out.
            var newest = await AssetFormModel.GetAssetFormList(2, me.UserID, "me", "k");
            var pending = await AssetFormModel.GetPendingAssetFormList(10, me.UserID, "me", "k");
            var mine = await AssetFormModel.GetMyPendingAssetFormList(10, "me", me.UserID, "k");

            Assert.Equal(new[] { "active", "pending other" }, newest.Select(e => e.Title));
            Assert.Equal("Transfer", newest[0].ProcessTypeKey);
            Assert.Equal("other", newest[1].AddedBy);
            // The pending list holds the state-3 forms of every user, here oldest first. The
            // own-pending list narrows them to forms added by me.
            Assert.Equal(new[] { "old pending mine", "pending other" }, pending.Select(e => e.Title));
            Assert.Equal(new[] { "old pending mine" }, mine.Select(e => e.Title));
        }

        [Fact]
        public void TempRegistrationItemsListOnlyOpenItemsInTheUsersLocations()
        {
            var user = TestDb.User();
            var mine = TestDb.Location("Mine");
            var hidden = TestDb.Location("Hidden");
            var cls = TestDb.Class("C1");
            var state = TestDb.Add(new LTAssetState { AssetState = "Normal" });
            var unit = TestDb.Add(new LTAssetUnit { AssetUnitKey = "Piece" });
            var tagType = TestDb.Add(new LTRFIDTagType { TagType = "Passive" });
            TestDb.Add(new UserAccessLocation { UserID = user.UserID, LocationID = mine.LocationID });
            // All items share TempProcessID 50. ProcessID picks out single items, and the
            // AssetName 'T' + processID names them in the assertions.
            TempProcessRegistrationItem Item(int processID, Location location, bool registered = false, bool pending = false) =>
                TestDb.Add(new TempProcessRegistrationItem { TempProcessID = 50, ProcessID = processID, AssetName = "T" + processID, LocationID = location.LocationID, ClassID = cls.ClassID, AssetStateID = state.AssetStateID, AssetUnitID = unit.AssetUnitID, IsRegistered = registered, IsPendingState = pending, AddDate = DateTime.Now });
            Item(1, mine);
            Item(2, hidden);
            Item(3, mine, registered: true);
            Item(4, mine, pending: true);
            // Only process 1 gets a tag, so the tag lookup below has one row to join with its tag
            // type.
            TestDb.Add(new TempAssetTag { ProcessID = 1, TagID = "E200", TagTypeID = tagType.TagTypeID });

            // Of the four items only T1 is open: item 2 is in a location the user cannot access,
            // item 3 is registered and item 4 is pending.
            var open = AssetRegistrationModel.getTempAssetsForTempAssetProcessID(50, false, user.UserID);
            // Asked for items 1, 2 and 3, only item 1 passes the same filters, and it comes back
            // marked as selected.
            var byIDs = AssetRegistrationModel.getTempAssetsForProcessID(new List<int> { 1, 2, 3 }, false, user.UserID);
            // The single-item lookup still returns registered item 3, but, as the next assertion
            // shows, gives null for item 2 outside the user's locations.
            var one = AssetRegistrationModel.getTempAssetForProcessID(3, false, user.UserID);
            var tags = AssetRegistrationModel.getTempAssetTagsForProcessID(1);

            Assert.Equal(new[] { "T1" }, open.Select(e => e.AssetName));
            Assert.Equal(("Normal", "Piece", "Mine"), (open[0].AssetStateKey, open[0].AssetUnitKey, open[0].LocationName));
            Assert.Equal(new[] { 1 }, byIDs.Select(e => e.ProcessID.Value));
            Assert.True(byIDs[0].IsSelected);
            Assert.Equal("T3", one.AssetName);
            Assert.Null(AssetRegistrationModel.getTempAssetForProcessID(2, false, user.UserID));
            Assert.Equal(("E200", "Passive"), (tags.Single().TagID, tags.Single().TagTypeKey));
        }

        [Fact]
        public void TempTransferAndCustodyItemsListOpenAssetsInTheUsersLocations()
        {
            var user = TestDb.User();
            var mine = TestDb.Location("Mine");
            var hidden = TestDb.Location("Hidden");
            var cls = TestDb.Class("C1");
            var state = TestDb.Add(new LTAssetState { AssetState = "Normal" });
            var unit = TestDb.Add(new LTAssetUnit { AssetUnitKey = "Kg" });
            TestDb.Add(new UserAccessLocation { UserID = user.UserID, LocationID = mine.LocationID });
            var open = NewAsset("open", mine, cls.ClassID, state.AssetStateID, unit.AssetUnitID);
            var elsewhere = NewAsset("elsewhere", hidden, cls.ClassID, state.AssetStateID, unit.AssetUnitID);
            var pending = NewAsset("pending", mine, cls.ClassID, state.AssetStateID, unit.AssetUnitID, pending: true);
            var done = NewAsset("done", mine, cls.ClassID, state.AssetStateID, unit.AssetUnitID);
            // Each asset gets one transfer item (process 60) and one custody item (process 61)
            // whose ProcessID equals the asset id. Only 'done' is marked as transferred in both.
            foreach (var a in new[] { open, elsewhere, pending, done })
            {
                TestDb.Add(new TempProcessTransferItem { TempProcessID = 60, ProcessID = a.AssetID, AssetID = a.AssetID, IsTransfer = a == done });
                TestDb.Add(new TempProcessGuardenItem { TempProcessID = 61, ProcessID = a.AssetID, AssetID = a.AssetID, IsTransfare = a == done });
            }

            // Only 'open' survives: 'elsewhere' is outside the user's locations, 'pending' is
            // pending and 'done' is already transferred.
            var transfer = TransferAssetModel.getTransferAssets(null, 60, false, user.UserID);
            // The custody lookup takes the allowed location ids directly instead of a user id.
            var custody = AssetGuardianshipModel.getGuradenTempAssets(null, 61, true, new List<int> { mine.LocationID });

            Assert.Equal(new[] { "open" }, transfer.Select(e => e.AssetName));
            Assert.Equal(("Mine", "Normal", open.AssetID), (transfer[0].LocationName, transfer[0].AssetStateKey, transfer[0].ProcessID));
            // Passing done's asset id as the first argument gives an empty list, since that item
            // is already transferred.
            Assert.Empty(TransferAssetModel.getTransferAssets(done.AssetID, 60, false, user.UserID));
            Assert.Equal(new[] { "open" }, custody.Select(e => e.AssetName));
            Assert.True(custody[0].IsSelected);
        }

        /// <summary>
        /// Shared seed for the task tests. 'me' may act on Registration tasks in 'Mine' through a
        /// group holding the Add privilege on service 30, a UserProcessType row and location
        /// access. Each of the other tasks breaks one of these conditions. Returns both users and
        /// the two tasks the tests act on.
        /// </summary>
        private static (UserAccount me, UserAccount other, TempProcess free, TempProcess heldByOther) SeedTasks()
        {
            var me = TestDb.User("me");
            var other = TestDb.User("other");
            var mine = TestDb.Location("Mine");
            var hidden = TestDb.Location("Hidden");
            // Process states 1 to 4 go in by raw SQL so that their ids are exactly the status
            // numbers the tasks use.
            for (int id = 1; id <= 4; id++)
                Sql($"INSERT INTO LTProcessState (ProcessStatusID, ProcessStatusKey, ProcessStatusValue) VALUES ({id}, 'S{id}', {id})");
            var type = TestDb.Add(new LTProcessType { ProcessTypKey = "Registration", ServiceID = 30 });
            var otherType = TestDb.Add(new LTProcessType { ProcessTypKey = "Audit", ServiceID = 30 });
            var group = TestDb.Add(new UserGroup());
            TestDb.Add(new UserRole { UserID = me.UserID, GroupID = group.UserGroupID });
            TestDb.Add(new GroupPrivilege { GroupID = group.UserGroupID, ServiceID = 30, ServiceFunctionID = (int)AuthorizeAction.Add });
            TestDb.Add(new UserProcessType { UserID = me.UserID, ProcessTypeID = type.ProcessTypeID });
            TestDb.Add(new UserAccessLocation { UserID = me.UserID, LocationID = mine.LocationID });
            // Every task has ItemsQuantity 4 and FinshedQuantity 1; the latter is what the task
            // log is expected to copy.
            TempProcess Task(string title, int status, int typeID, int? takenBy = null, int day = 0, Location at = null) =>
                TestDb.Add(new TempProcess { Title = title, ProcessStatus = status, ProcessType = typeID, TakenBy = takenBy, LocationID = (at ?? mine).LocationID, ItemsQuantity = 4, FinshedQuantity = 1, ProcessDate = DateTime.Today.AddDays(day) });
            // 'free' (status 1) is the one task me may take. 'held by other' (status 4) is taken
            // by other. 'elsewhere' sits where me has no access, 'pending' has the Pending status,
            // and 'not my type' uses a type me is not assigned.
            var free = Task("free", 1, type.ProcessTypeID, day: -1);
            var held = Task("held by other", 4, type.ProcessTypeID, other.UserID);
            Task("elsewhere", 1, type.ProcessTypeID, day: -2, at: hidden);
            Task("pending", ProcessStatusEnum.Pending, type.ProcessTypeID);
            Task("not my type", 1, otherType.ProcessTypeID);
            return (me, other, free, held);
        }

        [Fact]
        public async Task UserTaskInboxListsAndClaimsTasks()
        {
            var (me, other, free, held) = SeedTasks();

            var inbox = await UserTaskModel.GetUserTaskList(10, me.UserID, "me");
            // 'elsewhere' is still listed, but with IsAuthrForLocation false, while the held,
            // pending and other-type tasks are absent. 'free' (-1 day) comes before 'elsewhere'
            // (-2 days).
            Assert.Equal(new[] { ("free", true), ("elsewhere", false) }, inbox.Select(e => (e.ProcessTitle, e.IsAuthrForLocation)));
            Assert.Empty(await UserTaskModel.GetUserTaskList(10, 999, "nobody"));
            // A task taken by another user can be neither taken nor opened, so both calls give
            // null.
            Assert.Null(await UserTaskModel.TakeTask(held.TempProcessID, me.UserID, "me"));
            Assert.Null(await UserTaskModel.GetTask(held.TempProcessID, me.UserID, "me"));

            Assert.Equal("free", (await UserTaskModel.TakeTask(free.TempProcessID, me.UserID, "me")).ProcessTitle);

            Assert.Equal(new[] { "free" }, (await UserTaskModel.GetMyTaskList(10, me.UserID, "me")).Select(e => e.ProcessTitle));
            Assert.Equal(me.UserID, (await UserTaskModel.GetTask(free.TempProcessID, me.UserID, "me")).TakenByID);
            using (var db = new AssetInspectorEntities())
            {
                var task = db.TempProcesses.Single(e => e.TempProcessID == free.TempProcessID);
                Assert.Equal((me.UserID, ProcessStatusEnum.Holding), (task.TakenBy.Value, task.ProcessStatus));
                var log = db.TempProcessLogs.Single();
                // Taking the task sets it to Holding for me and writes one log row with action 2,
                // the user, and the task's FinshedQuantity of 1.
                Assert.Equal((free.TempProcessID, 2, me.UserID, 1), (log.ProcessID, log.ProcessUserActionID, log.UserID, log.FinshedQuantity));
            }
        }

        [Fact]
        public async Task TaskDecisionReceivesRenamesAndHandsBack()
        {
            var (me, other, free, held) = SeedTasks();

            // Receive both takes the task and applies the new title from the view model.
            var received = await UserTaskModel.TakeDecision(new UserTaskViewModel { ProcessID = free.TempProcessID, ProcessTitle = "renamed", CurrentAction = AuthorizeAction.Receive }, me.UserID, "me");
            Assert.Equal(("renamed", (int?)me.UserID, ProcessStatusEnum.Holding), (received.ProcessTitle, received.TakenByID, received.ProcessStatus));
            // Handing back a task held by someone else gives null and, as checked at the end,
            // records a NotHaveAuthorize transaction.
            Assert.Null(await UserTaskModel.TakeDecision(new UserTaskViewModel { ProcessID = held.TempProcessID, CurrentAction = AuthorizeAction.Tranfare, TakenByID = me.UserID }, me.UserID, "me"));

            var handedBack = await UserTaskModel.TakeDecision(new UserTaskViewModel { ProcessID = free.TempProcessID, CurrentAction = AuthorizeAction.Tranfare, TakenByID = me.UserID }, me.UserID, "me");

            // Handing back clears TakenBy and sets status 3.
            Assert.Equal(((int?)null, 3), (handedBack.TakenByID, handedBack.ProcessStatus));
            using (var db = new AssetInspectorEntities())
            {
                // Receive logs action 2 and the hand-back logs action 3, both with ForUserID me.
                Assert.Equal(new[] { (2, me.UserID), (3, me.UserID) }, db.TempProcessLogs.OrderBy(e => e.TempProcessLogID).ToList().Select(e => (e.ProcessUserActionID, e.ForUserID.Value)));
                Assert.Equal(other.UserID, db.TempProcesses.Single(e => e.TempProcessID == held.TempProcessID).TakenBy);
                // One system transaction per decision, in call order: success, refusal, success.
                Assert.Equal(new[] { TransactionType.AddingSucess, TransactionType.NotHaveAuthorize, TransactionType.AddingSucess }, db.SystemTransactions.OrderBy(e => e.SystemTransactionID).ToList().Select(e => (TransactionType)e.TransactionTypeID));
            }
        }
    }
}
