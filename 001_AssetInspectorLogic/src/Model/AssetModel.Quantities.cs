/*
 * Counts valid assets per classification, per location and per location class, and rewrites the
 * alarm rules for a set of assets. Each count query opens its own context, inner-joins assets to a
 * lookup table, groups the matching rows and returns only groups with a positive count. The alarm
 * update instead uses the caller's context. It records a system transaction, bulk-deletes the
 * existing rules for the listed assets, saves, and then inserts one new rule per asset built from
 * the same form settings.
 */
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Resources;
using System.Security;
using System.Threading.Tasks;
using Z.EntityFramework.Plus;

namespace AssetInspector.Logic.Model
{
    public static partial class AssetModel
    {
        private static int MaxRecordItems = 5000;

        public async static Task<List<ClassificationQuantity>> getClassificationQuantity()
        {
           using(AssetInspectorEntities Context= new AssetInspectorEntities())
            {
                // The inner join with the UserID, IsDeleted and IsValid filters means that
                // classifications with no valid assets never appear, and the count is the number
                // of joined asset rows in each group.
                var result = await (from a in Context.Assets
                          join followers in Context.AssetsClassfications on a.AssetClassID equals followers.ClassID
                          where followers.UserID != null && !followers.IsDeleted && a.IsValid
                          orderby followers.ClassName
                          group a by new{ followers.ClassID,followers.ClassName} into aGroup
                                    select new ClassificationQuantity
                          {
                              ClassId = aGroup.Key.ClassID,
                              AssetCount = aGroup.Count(),
                              ClassName = aGroup.Key.ClassName
                          }).ToListAsync();

                // This filter runs in memory on the materialized list, not in the database.
                return result.Where(e => e.AssetCount > 0).ToList();
            }
        }

        public static List<ClassificationQuantity> getAssetQuantity(SearchViewModel model, int UserID)
        {
            // Task.Run puts the work on the thread pool and .Result blocks the caller until it
            // finishes, so any failure comes back wrapped in an AggregateException.
            return Task.Run(() => AssetModel.relatedAssetQuantity(model, UserID)).Result;
        }
        public async static Task<List<LocationQuantity>> getLocationQuantity()
        {
            using (AssetInspectorEntities Context = new AssetInspectorEntities())
            {
                // The grouping is like the classification query, but LocationClassId is part of
                // the key, so it is carried into each LocationQuantity.
                var result = await (from a in Context.Assets
                              join followers in Context.Locations on a.LocationID equals followers.LocationID
                              where followers.UserID != null && !followers.IsDeleted && a.IsValid
                              orderby followers.LocationName
                              group a by new { followers.LocationID, followers.LocationName ,followers.LocationClassId} into aGroup
                              select new LocationQuantity
                              {
                                  LocationId = aGroup.Key.LocationID,
                                  AssetCount = aGroup.Count(),
                                  LocationName = aGroup.Key.LocationName,
                                  LocationClassId = aGroup.Key.LocationClassId
                              }).ToListAsync();
                return result.Where(e => e.AssetCount > 0).ToList();
            }
        }

        public async static Task<List<GeneralLocationViewModel>> getGeneralLocationReport()
        {
         
   
               using (AssetInspectorEntities Context = new AssetInspectorEntities())
            {
                // The join goes through the Location navigation, so only assets whose location's
                // class is not deleted are counted, and unlike the other two queries there is no
                // UserID filter. Every column that is copied out is part of the group key.
                var result = await (from a in Context.Assets
                                    join followers in Context.LocationClasses on a.Location.LocationClassId equals followers.ClassId
                                    where !followers.IsDeleted && a.IsValid
                                    orderby followers.ClassName

                                    group a by new { ClassId = followers.ClassId, ClassName = followers.ClassName, ClassCode = followers.ClassCode, ClassPhoto = followers.ClassPhoto, ParentClassPath = followers.ParentClassPath } into aGroup
                                    select new GeneralLocationViewModel
                                    {
                                        ClassId = aGroup.Key.ClassId,
                                        AssetCount = aGroup.Count(),
                                        ClassName = aGroup.Key.ClassName,
                                        ClassCode = aGroup.Key.ClassCode,
                                        ClassPhoto = aGroup.Key.ClassPhoto,
                                        ParentClassPath =aGroup.Key.ParentClassPath

                                    }

                                    ).ToListAsync();
                return result.Where(e => e.AssetCount > 0).ToList();
            }

           
        }
        /// <summary>
        /// The context belongs to the caller and is not disposed here. Both saves below commit
        /// through it, so any changes the caller left pending are committed as well.
        /// </summary>
        public static async Task UpdateAssetRole(AssetInspectorEntities Context,List<AssetTransferViewModel> AssetList, AssetForm _AssetForm, AssetAlarmRoleViewModel EditForm , string UserName) {
            ResourceManager resMngr = new ResourceManager(typeof(Resuorces.Lookup.ResProcessType));
            // The process type is found by matching its key to the form's process type, and its
            // value becomes the resource key for the localized name in the transaction text.
            var processtype = (await LookUpModel.GetProcessTypeList()).Where(e => e.Key == _AssetForm.FormProcessTypeID).SingleOrDefault();
            string typeName = processtype.Value;
            var  res = resMngr.GetString(typeName);
            // The transaction ID is taken once and stamped on every new rule as AddTransactionID.
            var  TransactionID = Operation.AddSystemTransaction(Context, "تم تهيئة الإنذارات   ل" +Resuorces.Asset.ResTrans.Asset + " إلي نموذج " + res + " رقم " +_AssetForm.FormID, UserName, TransactionType.Adding).Value;
            // This is a deferred projection, and the Contains below uses it as an ID list. With an
            // empty AssetList nothing is deleted or added, but the transaction above is still
            // recorded.
            IEnumerable<int> AssetListIDs = AssetList.Select(t => t.AssetID);
            // The Z.EntityFramework.Plus DeleteAsync runs a batch delete directly in the database
            // without loading the rows. Because this delete comes before the inserts, each listed
            // asset ends up with only the rules made in this call.
            await Context.AssetAlarmRoles.Where(e => AssetListIDs.Contains(e.AssetID)).DeleteAsync();
            // This save commits whatever was pending in the context before the new rows are
            // staged.
            await Context.SaveChangesAsync();
            foreach (var item in AssetList)
            {
                 // Every rule copies the same EditForm settings and form ID, and only AssetID
                 // changes. If an AssetID appears twice in AssetList, that asset gets two
                 // identical rules.
                 var newItem = new AssetInspector.DB.AssetAlarmRole() {

                    AddTransactionID = TransactionID,
                    AlarmIFGatePass = EditForm.AlarmIFGatePass,
                    AlarmIFLost = EditForm.AlarmIFLost,
                    AlarmIFMotion = EditForm.AlarmIFMotion,
                    AlarmIFNearstReaderChange = EditForm.AlarmIFNearstReaderChange,
                    AlarmIFNotDetected = EditForm.AlarmIFNotDetected,
                    AlarmIFPanic = EditForm.AlarmIFPanic,
                    AlarmIFRoomLocatorChange = EditForm.AlarmIFRoomLocatorChange,
                    AlarmIFTamper = EditForm.AlarmIFTamper,
                    AlarmIFUnAuthZonePass = EditForm.AlarmIFUnAuthZonePass,
                    AlarmIFUnCovered = EditForm.AlarmIFUnCovered,
                    AlarmIFZoneChange = EditForm.AlarmIFZoneChange,
                    AssetFormID = _AssetForm.FormID,
                    AssetID = item.AssetID,
                    GeofencingZoneID = EditForm.ZoneID,
                    NearstReaderChangeSensitivety = EditForm.NearstReaderChangeSensitivety,
                    NumberToBeSureForNearstReader = EditForm.NumberToBeSureForNearstReader,
                    ReadingGateSensitivety = EditForm.ReadingGateSensitivety,
                    RepeatAlarmIFGatePass = EditForm.RepeatAlarmIFGatePass,
                    RepeatAlarmIFNearstReaderChange = EditForm.RepeatAlarmIFNearstReaderChange,
                    RepeatAlarmIFRoomLocatorChange = EditForm.RepeatAlarmIFRoomLocatorChange,
                    RepeatAlarmIFUnAuthZonePass = EditForm.RepeatAlarmIFUnAuthZonePass,
                    RepeatAlarmIFZoneChange = EditForm.RepeatAlarmIFZoneChange,
                    SirenOnGate = EditForm.SirenOnGate,
                    SirenOnLocationChange = EditForm.SirenOnLocationChange,
                    SirenOnLost = EditForm.SirenOnLost,
                    SirenOnMotion = EditForm.SirenOnMotion,
                    SirenOnNotDetected = EditForm.SirenOnNotDetected,
                    SirenOnPanic = EditForm.SirenOnPanic,
                    SirenOnTamper = EditForm.SirenOnTamper,
                    SirenOnUnAuthZone = EditForm.SirenOnUnAuthZone,
                    SirenOnZoneChange = EditForm.SirenOnZoneChange,
                    TimeToMotion = EditForm.TimeToMotion
                };
                Context.AssetAlarmRoles.Add(newItem);

            }
            // A single save writes all the staged inserts together.
            await Context.SaveChangesAsync();
           

        }

    }
}
