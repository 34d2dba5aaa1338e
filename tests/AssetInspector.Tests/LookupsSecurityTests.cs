/*
 * Checks the lookup, tree, authorization, settings and helper code of AssetInspector.Logic against
 * a test database reset before every test. Most tests seed a few rows through TestDb, call a model
 * method and compare its result. Some then change the database behind the code to show that a
 * result came from a cache. The last tests exercise the URL-key encryption, the culture-keeping
 * awaiter and the id validators, the latter mostly through the Check helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AssetInspector.DB;
using AssetInspector.Logic;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.Models;
using AssetInspector.Logic.Utility;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Logic.Validator;
using AssetInspector.Logic.ViewModel;
using Xunit;

namespace AssetInspector.Tests
{
    public class LookupsSecurityTests
    {
        public LookupsSecurityTests() { TestDb.Reset(); }

        /// <summary>
        /// Each asset gets its own AssetUID. removed sets IsRemoved, which the location asset count
        /// is expected to exclude.
        /// </summary>
        private static Asset Asset(Location location, AssetsClassfication cls, bool removed = false)
        {
            return TestDb.Add(new Asset { AssetUID = Guid.NewGuid(), AssetName = "a", AddedDate = DateTime.Now, LocationID = location.LocationID, AssetClassID = cls.ClassID, IsRemoved = removed });
        }

        [Fact]
        public async Task LookUpLists_ReadTheirTablesAndSignatories()
        {
            var normal = TestDb.Add(new LTAssetState { AssetState = "Normal" });
            var damaged = TestDb.Add(new LTAssetState { AssetState = "Damaged", IsDisableTracking = true });
            // The one department object is shared by the sign and its employee, so EF inserts a
            // single IT row for both.
            var dep = new EmployeeDeparment { DepartmentName = "IT" };
            var sign = TestDb.Add(new EmployeeSign { SignTitle = "Manager", EmployeeDeparment = dep, Employee = new Employee { EmployeeName = "Sara", EmployeeDeparment = dep, IsActive = true } });
            // Omar is left inactive, so the IsActive filter below returns only Sara.
            TestDb.Add(new Employee { EmployeeName = "Omar" });
            // Only E200 is both active and a hardware filter, and only it is expected back.
            TestDb.Add(new SystemTagFilter { TagFilter = "E200", IsActive = true, IsHardwareFilter = true });
            TestDb.Add(new SystemTagFilter { TagFilter = "E300" });

            Assert.Equal(new Dictionary<int, string> { [normal.AssetStateID] = "Normal", [damaged.AssetStateID] = "Damaged" }, await LookUpModel.GetAssetStateList());
            // The destroyed list holds the states with IsDisableTracking set, here only 'Damaged'.
            Assert.Equal(new[] { damaged.AssetStateID }, (await LookUpModel.GetDestroyedAssetStateList()).Keys);
            var active = (await LookUpModel.GetEmployeeList(e => e.IsActive)).Single();
            Assert.Equal("IT", active.EmployeeDeparment.DepartmentName);
            Assert.Equal("E200", (await SettingModel.getTagFilter()).Single().FilterMask);
            // The ids come as a comma-separated string: with a SignID of 1 it reads '1,,999'. The
            // empty piece and the unknown 999 add nothing, leaving one sign, and an empty string
            // gives an empty list.
            var signs = await EmployeeModel.GetEmployeeSignList(sign.SignID + ",,999");
            Assert.Equal(("Sara", "IT", "Manager"), (signs.Single().EmployeeName, signs.Single().DepartmentName, signs.Single().TitleName));
            Assert.Empty(await EmployeeModel.GetEmployeeSignList(""));
        }

        [Fact]
        public async Task LookUpLists_ReuseTheCachedRows()
        {
            TestDb.Add(new LTAssetTransferReason { AssetTransferReasonKey = "a", IsActive = true });
            TestDb.Add(new LTAssetTransferReason { AssetTransferReasonKey = "b" });
            TestDb.Class("c1");
            // Only 'a' comes back although the predicate accepts all rows, so the list also drops
            // the inactive 'b'.
            Assert.Single(await LookUpModel.GetAssetTransferReasonList(e => true));
            Assert.Single(await LookUpModel.GetClassificationList());
            // Rows added after the first calls do not show up: both lists are answered from what
            // the first calls read.
            TestDb.Add(new LTAssetTransferReason { AssetTransferReasonKey = "c", IsActive = true });
            TestDb.Class("c2");
            Assert.Single(await LookUpModel.GetAssetTransferReasonList(e => true));
            Assert.Single(await LookUpModel.GetClassificationList());
        }

        [Fact]
        public async Task ClassificationTree_CountsDescendantsAndTheirAssets()
        {
            var user = TestDb.User();
            var loc = TestDb.Location("L");
            var root = TestDb.Class("root");
            var child = TestDb.Class("child", root);
            var grand = TestDb.Class("grand", child);
            TestDb.Class("other");
            // One asset on root and two on grand; child has none of its own.
            Asset(loc, root); Asset(loc, grand); Asset(loc, grand);
            TestDb.Add(new UserProfileFavClass { ClassID = grand.ClassID, UserID = user.UserID });

            // Counts include descendants: root gives 1 + 2 = 3, and child gives the 2 on grand.
            Assert.Equal(3, ClassificationModel.getAssetCount(root.ClassID));
            Assert.Equal(2, ClassificationModel.GetAssetInClassCount(child.ClassID));
            // Children here means all descendants, not only direct ones;
            // GetFirstLevelChildernCount counts just the direct child (1).
            Assert.Equal(new[] { child.ClassID, grand.ClassID }, (await ClassificationModel.GetClassChildernList(root.ClassID)).OrderBy(i => i));
            Assert.Equal(2, await ClassificationModel.GetClassChildernCount(root.ClassID));
            Assert.Equal(1, await ClassificationModel.GetFirstLevelChildernCount(root.ClassID));
            // The favourite on grand counts for root, two levels up.
            Assert.Equal(1, await ClassificationModel.getChildernFavortedCount(root, user.UserID));
            Assert.True(await ClassificationModel.IsClassHasChildern(child.ClassID));
            Assert.False(await ClassificationModel.IsClassHasChildern(grand.ClassID));
            Assert.True(ClassificationModel.HasChilder(child.ClassID));
            Assert.False(ClassificationModel.HasChilder(grand.ClassID));
        }

        [Fact]
        public async Task LocationTree_ListsChildrenAndCountsHardwareAndAssets()
        {
            var root = TestDb.Location("root");
            var child = TestDb.Location("child", root);
            var grand = TestDb.Location("grand", child);
            TestDb.Location("other");
            var cls = TestDb.Class("c");
            TestDb.Add(new Hardware { LocationID = child.LocationID });
            // The removed asset on grand is not counted, so root's subtree has 2 assets. The
            // hardware on child counts for root.
            Asset(grand, cls); Asset(root, cls); Asset(grand, cls, removed: true);

            Assert.Equal(new[] { child.LocationID, grand.LocationID }, LocationModel.GetLocationChildIDList(root.LocationID).OrderBy(i => i));
            Assert.Equal(1, await LocationModel.GetHardwareCount(root.LocationID));
            Assert.Equal(2, await LocationModel.GetAssetCount(root.LocationID));
            Assert.Equal(1, await LocationModel.GetFirstLevelChildernCount(root.LocationID));
            // A null parent gives the top-level locations, in creation order.
            Assert.Equal(new[] { "root", "other" }, (await LocationModel.GetLocationsByParentLocationId(null)).Select(e => e.LocationNameEn));
            // With the locations in creation order root, child, grand, other, the arguments 1 and
            // 2 give the second pair of two.
            Assert.Equal(new[] { "grand", "other" }, (await LocationModel.GetLocation(1, 2)).Select(e => e.LocationNameEn));
            Assert.Equal(4, await LocationModel.GetAllLocationCount());
        }

        [Fact]
        public async Task Authorization_GivesTheUsersLocationsAndRights()
        {
            var user = TestDb.User("sara");
            var root = TestDb.Location("root");
            var child = TestDb.Location("child", root);
            var hidden = TestDb.Location("hidden", root);
            // Access goes to root and child, and favourites to child and hidden, so hidden is a
            // favourite without access.
            foreach (var l in new[] { root, child })
                TestDb.Add(new UserAccessLocation { UserID = user.UserID, LocationID = l.LocationID });
            foreach (var l in new[] { child, hidden })
                TestDb.Add(new UserProfileFavLocation { UserID = user.UserID, LocationID = l.LocationID });
            var group = TestDb.Add(new UserGroup());
            TestDb.Add(new UserRole { UserID = user.UserID, GroupID = group.UserGroupID });
            TestDb.Add(new GroupPrivilege { GroupID = group.UserGroupID, ServiceFunctionID = (int)AuthorizeAction.Edit, ServiceID = 5 });
            TestDb.Add(new GroupPrivilege { GroupID = group.UserGroupID, ServiceFunctionID = (int)AuthorizeAction.Delete, ServiceID = 6 });
            TestDb.Add(new UserProcessType { UserID = user.UserID, ProcessTypeID = 3 });
            TestDb.Add(new UserAlarm { UserID = user.UserID, AlarmTypeID = 2, AlarmNotificationTypeID = 1 });

            Assert.Equal(user.UserID, LookUpModel.GetUserID("sara"));
            Assert.Equal(user.UserID, LookUpModel.GetUserIDByGuid("sara"));
            Assert.Equal(new[] { "root", "child" }, (await AuthorizationModel.GetUserLocationList(user.UserID)).Select(e => e.LocationNameEn));
            // The favourite list keeps only favourites the user has access to, so hidden is
            // dropped.
            Assert.Equal(new[] { "child" }, (await AuthorizationModel.GetUserFavLocationList(user.UserID)).Select(e => e.LocationNameEn));
            Assert.True(await LocationModel.IsUserLoactionHasChildern(root.LocationID, user.UserID));
            Assert.Equal(2, AuthorizationModel.GetUserPrivilegeList(user.UserID).Count);
            // The Edit right is on service 5 only; the Delete right on service 6 counts in the
            // privilege list but not here.
            Assert.Equal(new[] { 5 }, AuthorizationModel.GetAuthrizeServiceList(user.UserID, AuthorizeAction.Edit));
            Assert.Equal(new[] { 3 }, AuthorizationModel.GetAuthrizeProcessList(user.UserID));
            Assert.Equal(2, AuthorizationModel.GetAuthrizeAlarmList(user.UserID).Single().AlarmTypeID);
        }

        [Fact]
        public void UserIdentity_UnknownIsZeroAndFoundIdsStayCached()
        {
            var user = TestDb.User("sara");
            Assert.Equal(0, LookUpModel.GetUserID("nobody"));
            Assert.Equal(user.UserID, LookUpModel.GetUserID("sara"));
            using (var context = new AssetInspectorEntities())
                context.Database.ExecuteSqlCommand("DELETE FROM UserAccount");
            // The user row was deleted, yet GetUserID still returns the id it found before, so the
            // answer comes from a cache. GetUserIDByGuid, not called before the delete, finds no
            // row and gives 0, as for an unknown name.
            Assert.Equal(user.UserID, LookUpModel.GetUserID("sara"));
            Assert.Equal(0, LookUpModel.GetUserIDByGuid("sara"));
        }

        [Fact]
        public void Settings_ReadByKeyWithMissingOnesEmpty()
        {
            TestDb.Add(new SystemConfig { SystemKeyID = (int)SystemConfigKey.Currency, SystemKeyValue = "ريال", SystemKeyValueEn = "SAR" });
            // The stored value has spaces around True and must still count as true.
            TestDb.Add(new SystemConfig { SystemKeyID = (int)SystemConfigKey.IntegratedWithFinSystem, SystemKeyValue = " True " });

            // true picks SystemKeyValue and false the English SystemKeyValueEn.
            Assert.Equal("ريال", SystemConfigModel.getSystemConfigValue(SystemConfigKey.Currency, true));
            Assert.Equal("SAR", SystemConfigModel.getSystemConfigValue(SystemConfigKey.Currency, false));
            Assert.True(SystemConfigModel.IsIntegrateWithFin);
            // A key with no row gives an empty string rather than null.
            Assert.Equal("", SystemConfigModel.getSystemConfigValue(SystemConfigKey.VATNO, true));
            Assert.Equal(new[] { 3, 4, 5, 6 }, SystemKeys.DestroyAssetStateList.OrderBy(i => i));
        }

        [Fact]
        public void Helper_EncryptsUrlKeysThatDecryptBack()
        {
            var plain = "UserID=42&Form=" + new string('x', 100);
            var before = DateTime.Now;
            // The key is '42' followed by the unpadded hour and the date as yyyyMMdd. Reading the
            // time both before and after the call covers an hour change in between.
            var key = Helper.GenerateEncriptedKey(42);
            Assert.Contains(key, new[] { before, DateTime.Now }.Select(t => "42" + t.Hour + t.ToString("yyyyMMdd")));
            var cipher = Helper.EncryptString(plain, key);
            // The cipher text uses only letters, digits, '_' and '-' and ends in a digit, so it
            // fits in a URL.
            Assert.Matches("^[A-Za-z0-9_-]+[0-9]$", cipher);
            Assert.Equal(plain, Helper.DecryptString(cipher, key));
        }

        [Fact]
        public async Task CultureAwaiter_RestoresTheCultureAndRethrows()
        {
            // The awaiter is built before the culture changes, so ar-SA can only be captured when
            // OnCompleted is called.
            var awaiter = new CultureAwaiter(Task.Delay(50)).GetAwaiter();
            var seen = new TaskCompletionSource<string>();
            var before = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
            // With execution-context flow suppressed, the continuation cannot get the culture
            // through the execution context. Seeing ar-SA therefore shows the awaiter restored it.
            // The culture is set back on this thread right after.
            using (ExecutionContext.SuppressFlow())
                awaiter.OnCompleted(() => { awaiter.GetResult(); seen.SetResult(CultureInfo.CurrentCulture.Name); });
            CultureInfo.CurrentCulture = before;
            Assert.Equal("ar-SA", await seen.Task);
            // Awaiting a faulted task rethrows its original exception type.
            await Assert.ThrowsAsync<InvalidOperationException>(async () => await new CultureAwaiter(Task.FromException(new InvalidOperationException())));
        }

        /// <summary>
        /// A validator passes a value when GetValidationResult returns ValidationResult.Success,
        /// which is null.
        /// </summary>
        private static void Check(ValidationAttribute attribute, object good, object bad)
        {
            var context = new ValidationContext(new object());
            Assert.Equal(ValidationResult.Success, attribute.GetValidationResult(good, context));
            Assert.NotEqual(ValidationResult.Success, attribute.GetValidationResult(bad, context));
        }

        [Fact]
        public void Validators_AcceptKnownIdsAndRejectUnknownOnes()
        {
            var loc = TestDb.Location("L");
            // Each validator accepts the id of a row just added and rejects 999, which no row has.
            Check(new AssetMaintenancePlanValidator(), TestDb.Add(new AssetMaintenancePlan()).MaintenancePlanID, 999);
            Check(new AssetMaintenanceStatusValidator(), TestDb.Add(new LTAssetMaintenanceStatu()).AssetMaintenanceStatusID, 999);
            Check(new AssetStateValidator(), TestDb.Add(new LTAssetState { AssetState = "Normal" }).AssetStateID, 999);
            Check(new AssetTransferReasonValidator(), TestDb.Add(new LTAssetTransferReason()).AssetTransferReasonID, 999);
            Check(new AssetUnitValidator(), TestDb.Add(new LTAssetUnit()).AssetUnitID, 999);
            Check(new ClassificationValidator(), TestDb.Class("c").ClassID, 999);
            Check(new EmployeeValidator(), TestDb.Employee("e", loc).EmployeeID, 999);
            Check(new LocationTypeValidator(), TestDb.Add(new LTLocationType()).LocationTypeID, 999);
            Check(new TagTypeValidator(), TestDb.Add(new LTRFIDTagType()).TagTypeID, 999);
        }

        [Fact]
        public void Validators_ListsNullsAndPlaceholderIds()
        {
            var state = TestDb.Add(new LTAssetState()).AssetStateID;
            var type = TestDb.Add(new LTLocationType()).LocationTypeID;
            var context = new ValidationContext(new object());
            // For lists, AssetStateValidator accepts one known id next to an unknown one but
            // rejects an empty list; LocationTypeValidator does the opposite in both cases.
            Assert.Equal(ValidationResult.Success, new AssetStateValidator().GetValidationResult(new List<int> { state, 999 }, context));
            Assert.NotEqual(ValidationResult.Success, new AssetStateValidator().GetValidationResult(new List<int>(), context));
            Assert.NotEqual(ValidationResult.Success, new LocationTypeValidator().GetValidationResult(new List<int> { type, 999 }, context));
            Assert.Equal(ValidationResult.Success, new LocationTypeValidator().GetValidationResult(new List<int>(), context));
            // -1 for employees, 0 for classes and null for units all pass without any matching
            // row.
            Assert.Equal(ValidationResult.Success, new EmployeeValidator().GetValidationResult(-1, context));
            Assert.Equal(ValidationResult.Success, new ClassificationValidator().GetValidationResult(0, context));
            Assert.Equal(ValidationResult.Success, new AssetUnitValidator().GetValidationResult(null, context));
            // UserTaskActionValidator is built with the names 'ProcessID' and 'IsAdmin', yet
            // passes 999 with a context object that has neither property.
            Assert.Equal(ValidationResult.Success, new UserTaskActionValidator("ProcessID", "IsAdmin").GetValidationResult(999, context));
        }
    }
}
