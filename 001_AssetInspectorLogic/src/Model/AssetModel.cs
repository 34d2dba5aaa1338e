/*
 * Registers new assets from a list of submitted items, builds display text for the search and
 * audit filter screens, writes audit log snapshots of assets, and moves assets into and out of a
 * pending state. No static state is shared: each method either opens its own
 * AssetInspectorEntities context or works on one the caller passes in and leaves open.
 * CreateRegisterForm writes each asset with its price, depreciation, tags, file and first log row
 * inside one database transaction. AddAssetToPendingState logs the asset before marking it
 * pending, and RollbackPendingAssetState later finds that log row by form ID to restore the
 * asset's earlier UpdateTransactionID.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Logic.ViewModel.Auditing;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Lookup;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Model
{
    public static partial class AssetModel
    {

        /// <summary>
        /// Joins the BaseFileURL and AzureContaierName app settings with a fixed classification
        /// image folder. The parts are concatenated with no separator between the two settings, so
        /// any slash between them must come from the configured values. A setting that is not
        /// present adds nothing to the result.
        /// </summary>
        public static string PhotoBasePath
        {
            get
            { return ConfigurationManager.AppSettings["BaseFileURL"] +
                    ConfigurationManager.AppSettings["AzureContaierName"] + "/Images/AssetsClassfication/"; }
        }


        /// <summary>
        /// Saves every item in AssetList as a new asset at locationID and returns one SyncResult
        /// per item, in input order, carrying the item's AssetUniqueID. Each asset is saved
        /// together with its price, depreciation, tags, temporary form items, photo file and a
        /// RegisterByForm transaction log row. All of this runs in one transaction, so the database
        /// ends up with either every item or none of them.
        /// </summary>
        public async static Task<List<SyncResult>> CreateRegisterForm(int locationID, List<TempAssetBaseViewModel> AssetList, string UserID)
        {
            // The Entity Framework calls inside are synchronous, so the whole body runs as one
            // task on the thread pool and the caller awaits that task.
            return await Task.Factory.StartNew(() =>
            {
                var list = new List<SyncResult>();
                using (var context = new AssetInspectorEntities())
                {
                    // Reads the membership row for UserID and keeps only its user name, which is
                    // used further down to look up the UserID stored on each log row. The lookup
                    // runs before the try block, so a failure here is not caught by the rollback
                    // handler below.
                    var userName = context.Table_Memberships.FirstOrDefault(e => e.User_Id == UserID).User_Name;

                    // Every SaveChanges call inside the loop joins this transaction, so rows
                    // already written for earlier items are undone if a later item fails.
                    using (var transaction1 = context.Database.BeginTransaction())
                    {
                        try
                        {
                            foreach (var item in AssetList)
                            {
                                var syncRes = new SyncResult();
                                // Fixed starting values for a form registration: one unit, one
                                // weight unit, not a container, Normal state, pending, no
                                // maintenance plan. The remaining fields are copied from the
                                // submitted item.
                                var _Asset = new Asset();
                                _Asset.AssetCode = item.AssetCode;
                                _Asset.AssetName = item.AssetName;
                                _Asset.AssetUnit = 1;
                                _Asset.AssetWeightUnit = 1;
                                _Asset.IsContainer = false;
                                _Asset.ManufactureSN = item.ManufactureSN;
                                _Asset.AssetStateID = AssetStates.Normal;
                                _Asset.LocationID = locationID;
                                _Asset.Quantity = item.Quantity;
                                _Asset.IsPendingState = true;
                                _Asset.MaintenanceStatusID = MaintancePlanStatusID.HasNo;
                                _Asset.AddedDate = DateTime.Now;
                                _Asset.Weight = item.Weight;
                                _Asset.ColorID = item.ColorID;
                                _Asset.Notes = item.Notes;
                                // Sets the color navigation property from a database lookup as
                                // well as ColorID. If no color matches, it is set to null.
                                _Asset.LTColor = context.LTColors.SingleOrDefault(e => e.ColorID == item.ColorID);
                                _Asset.AssetClassID = item.ClassID;
                                _Asset.AssetImageID = item.ImageID;
                                _Asset.IsTrackable = item.IsTrackable;
                                // Any depreciation method other than None marks the asset
                                // depreciable. For example, an item whose DepreciationMethodID
                                // equals DepreciationMethodDefinition.None gets false, and every
                                // other ID gets true.
                                _Asset.IsDepreciable = item.DepreciationMethodID == DepreciationMethodDefinition.None ? false : true;
                                _Asset.AssetTagTypeID = item.AssetTagTypeID;

                                context.Assets.Add(_Asset);


                                // Saving here makes the database generate _Asset.AssetID, which
                                // the price, depreciation, tag, file and log rows below all need
                                // as their foreign key.
                                context.SaveChanges();

                                // The price row is saved straight away, so the log row further
                                // down can copy its values.
                                var assetPricing = new AssetPrice();
                                assetPricing.AssetID = _Asset.AssetID;
                                assetPricing.CurrentPrice = item.CurrentPrice;
                                assetPricing.ExtraUnitCost = item.ExtraUnitCostPrice;
                                assetPricing.ProfitUnitAmount = item.ProfitUnitAmount;
                                assetPricing.CostPrice = item.CostPrice;
                                assetPricing.SalePrice = item.SalePrice;
                                context.AssetPrices.Add(assetPricing);
                                context.SaveChanges();

                                var assetDepreciation = new AssetDepreciation();
                                assetDepreciation.AssetID = _Asset.AssetID;
                                // Depreciation starts from the asset's current price as its last
                                // depreciated value. All other depreciation settings are copied
                                // from the item.
                                assetDepreciation.LastDepreciatedValue = item.CurrentPrice;
                                assetDepreciation.DepreciationMethodID = item.DepreciationMethodID;
                                assetDepreciation.DepreciationRate = item.DepreciationRate;
                                assetDepreciation.CostValueRate = item.CostValueRate;
                                assetDepreciation.EstimatedSalvageValue = item.EstimatedSalvageValue;
                                assetDepreciation.EstimatedOutOfServiceDate = item.EstimatedOutOfServiceDate;
                                context.AssetDepreciations.Add(assetDepreciation);
                                context.SaveChanges();

                                var tagList = item.TagList;

                                // Each tag is linked to the new asset by ID. TagList must not be
                                // null, because it is enumerated directly. The tags are only
                                // staged here and are written by a later SaveChanges.
                                foreach (var tagItem in tagList)
                                {
                                    var tag = new AssetTag();

                                    tag.AssetID = _Asset.AssetID;
                                    tag.TagID = tagItem.TagID;
                                    tag.TagTypeID = tagItem.TagTypeID;
                                    tag.TID = tagItem.TID;

                                    context.AssetTags.Add(tag);

                                }

                                // The temporary form items arrive as ready-made entities and are
                                // added as they are. They are written by the next SaveChanges.
                                context.AssetFormTempItems.AddRange(item.AssetFormTempItemList);
                                // The stored file type comes from the asset's classification, not
                                // from the uploaded photo. The class must exist and have a
                                // FileType, because both are dereferenced here.
                                var assetFile = context.AssetsClassfications.SingleOrDefault(e => e.ClassID == _Asset.AssetClassID).FileType.FileType;

                                // The photo value from the item is used as both the file name and
                                // the file GUID.
                                context.AssetFiles.Add(new AssetFile
                                {
                                    AssetID = _Asset.AssetID,
                                    FileName = item.AssetPhoto,
                                    FileGuid = item.AssetPhoto,
                                    FileType = assetFile
                                });


                                // Builds the first transaction log row as a snapshot of the asset
                                // just created. Each field is copied from the saved entity, so the
                                // log shows the same defaults and IDs that the asset row holds.
                                var _TransacationLog = new AssetTransactionLog();
                                _TransacationLog.AssetClassID = _Asset.AssetClassID;
                                _TransacationLog.AssetCode = _Asset.AssetCode;
                                _TransacationLog.AssetName = _Asset.AssetName;
                                _TransacationLog.AssetID = _Asset.AssetID;
                                _TransacationLog.Weight = _Asset.Weight;

                                _TransacationLog.AssetStateID = _Asset.AssetStateID;
                                _TransacationLog.AssetUnit = _Asset.AssetUnit;
                                _TransacationLog.AssetWeightUnit = _Asset.AssetWeightUnit;
                                _TransacationLog.LocationID = _Asset.LocationID;
                                _TransacationLog.MaintancePlanID = _Asset.MaintancePlanID;
                                _TransacationLog.MaintenanceStatusID = _Asset.MaintenanceStatusID;
                                _TransacationLog.ManufactureSN = _Asset.ManufactureSN;
                                _TransacationLog.Quantity = _Asset.Quantity;
                                _TransacationLog.StartMaintancePlanDate = _Asset.StartMaintancePlanDate;
                                _TransacationLog.ColorID = _Asset.ColorID;
                                _TransacationLog.Notes = _Asset.Notes;

                                // Copies the asset's AssetTags collection into tag log rows. Every
                                // tag must have a TagTypeID, because .Value is read without a null
                                // check.
                                _TransacationLog.AssetTagTransactionLogs = _Asset.AssetTags.Select(tag =>
                                    new AssetTagTransactionLog
                                    {
                                        AssetID = _Asset.AssetID,
                                        TagID = tag.TagID,
                                        TagTypeID = tag.TagTypeID.Value,
                                        TID = tag.TID
                                    }).ToList();

                                _TransacationLog.AssetPrice = assetPricing.CurrentPrice;
                                _TransacationLog.CostPrice = assetPricing.CostPrice;
                                _TransacationLog.SalePrice = assetPricing.SalePrice;
                                _TransacationLog.ProfitUnitAmount = assetPricing.ProfitUnitAmount;
                                _TransacationLog.ExtraUnitCost = assetPricing.ExtraUnitCost;


                                _TransacationLog.IsContainer = _Asset.IsContainer;
                                _TransacationLog.IsDepreciable = _Asset.IsDepreciable;
                                _TransacationLog.IsInMaintenance = _Asset.IsInMaintenance;
                                _TransacationLog.IsPendingState = _Asset.IsPendingState;
                                _TransacationLog.IsRemoved = _Asset.IsRemoved;
                                _TransacationLog.IsTrackable = _Asset.IsTrackable;

                                // The photo is taken from the submitted item, because the new
                                // asset entity never gets an AssetPhoto value in this method.
                                _TransacationLog.AssetPhoto = item.AssetPhoto;


                                // Turns the user name back into a UserID through the membership
                                // table. A matching row must exist, and only one, because of
                                // SingleOrDefault followed by .UserID.
                                _TransacationLog.UserID = context.Table_Memberships.SingleOrDefault(e => e.User_Name == userName).UserID;
                                _TransacationLog.TransactionDate = DateTime.Now;
                                _TransacationLog.TransactionReasoneID = TransactionReasoneID.RegisterByForm;

                                context.AssetTransactionLogs.Add(_TransacationLog);

                                // This save writes the log row together with the tags, temporary
                                // items and file staged since the last save.
                                context.SaveChanges();


                                // The result is marked true before commit. If the commit or a
                                // later item fails, the catch block resets it to false.
                                syncRes.Result = true;
                                syncRes.UniqueID = item.AssetUniqueID;
                                syncRes.ParentUniqueID = 0;
                                syncRes.ObjectName = ResTableName.Asset;

                                list.Add(syncRes);
                            }
                            // The commit runs only after every item has been processed.
                            transaction1.Commit();

                        }
                        catch (Exception e)
                        {
                            // After a rollback, every result added so far is flipped to false.
                            // Items that were never reached have no entry, so the returned list
                            // can be shorter than AssetList.
                            transaction1.Rollback();
                            list.ForEach(r => r.Result = false);
                        }

                    }


                }
                // Returns the result list whether the transaction committed or rolled back. The
                // caller tells the two outcomes apart only through the Result flags.
                return list;
            });
        }

        /// <summary>
        /// Returns a deep copy of the search model with its display fields filled in: names and
        /// paths for the selected class, location, states, colors, tag types, location types,
        /// guardian, updater, dates and numeric ranges. A filter left empty gets the matching
        /// localized "all" or "unspecified" text. If anything throws, the error is logged and the
        /// unchanged input model is returned.
        /// </summary>
        public static SearchViewModel FillSearchData(SearchViewModel model)
        {

            try
            {
                // Preventing model-object modification
                var newModelObject = model.DeepCopy();

                // Every lookup below reads from this one context, and the context is disposed
                // before the copy is returned.
                using (var context = new AssetInspectorEntities())
                {
                    // When true, the current UI culture is right-to-left, and the non-EN full
                    // class and location names are shown. Otherwise the EN names are used.
                    var ret = CultureHelper.IsRighToLeft();

                    // ClassID holds several IDs, but only the first matching classification
                    // supplies the path and name. If no class matches, the fields keep the values
                    // copied from the input.
                    if (newModelObject.ClassID.Any())
                    {
                        var assetClass = context.AssetsClassfications.FirstOrDefault(e => newModelObject.ClassID.Contains(e.ClassID));
                        if (assetClass != null)
                        {
                            newModelObject.ClassPath = ret ? assetClass.FullClassName : assetClass.FullClassNameEN;
                            newModelObject.ClassName = assetClass.ClassName;
                        }
                    }
                    else
                    {
                        newModelObject.ClassPath = ResCommon.AllCalss;
                    }

                    // A LocationID of 0 means no location was chosen. If a non-zero ID is not
                    // found, LocationPath and LocationName stay as copied.
                    if (newModelObject.LocationID != 0)
                    {
                        var locationObject = context.Locations.SingleOrDefault(e => e.LocationID == newModelObject.LocationID);
                        if (locationObject != null)
                        {
                            newModelObject.LocationPath = ret ? locationObject.FullLocationName : locationObject.FullLocationNameEN;
                            newModelObject.LocationName = locationObject.LocationName;
                        }

                    }
                    else
                    {
                        newModelObject.LocationPath = ResCommon.UnSpecified;
                    }

                    // A null or empty list means every state, and only then is the AllState text
                    // shown.
                    if (newModelObject.AssetStateListID != null && newModelObject.AssetStateListID.Count > 0)
                    {
                        var resMngr = new ResourceManager(typeof(ResAssetState));

                        // ToList runs the query before the Select, so ResourceManager.GetString
                        // executes in memory. LINQ to Entities cannot translate that call to SQL.
                        var list = context.LTAssetStates
                            .Where(e => newModelObject.AssetStateListID.Contains(e.AssetStateID)).ToList()
                            .Select(e => new { Value = resMngr.GetString(e.AssetState) }).ToList();

                        // The localized names are joined with " - " in the order the database
                        // returns them, which may differ from the order of the selected IDs. For
                        // example, two states whose resource strings are A and B give "A - B".
                        newModelObject.AssetStateList = string.Join(" - ", list.Select(e => e.Value));
                    }
                    else
                    {
                        newModelObject.AssetStateList = ResCommon.AllState;
                    }

                    // The color filter follows the same pattern as states, but when nothing is
                    // selected it shows UnSpecified rather than an "all" text.
                    if (newModelObject.ColorListID != null && newModelObject.ColorListID.Count > 0)
                    {
                        var resMngr = new ResourceManager(typeof(ResColor));

                        var list = context.LTColors
                            .Where(e => newModelObject.ColorListID.Contains(e.ColorID)).ToList()
                            .Select(e => new { Value = resMngr.GetString(e.ColorKey) }).ToList();

                        newModelObject.ColorList = string.Join(" - ", list.Select(e => e.Value));
                    }
                    else
                    {
                        newModelObject.ColorList = ResCommon.UnSpecified;
                    }

                    // Tag types and location types below are resolved the same way, each through
                    // its own resource class and each with its own default text.
                    if (newModelObject.TagType != null && newModelObject.TagType.Count > 0)
                    {
                        var resMngr = new ResourceManager(typeof(ResTagType));

                        var list = context.LTRFIDTagTypes
                            .Where(e => newModelObject.TagType.Contains(e.TagTypeID)).ToList()
                            .Select(e => new { Value = resMngr.GetString(e.TagType) }).ToList();

                        newModelObject.TagTypeList = string.Join(" - ", list.Select(e => e.Value));
                    }
                    else
                    {
                        newModelObject.TagTypeList = ResCommon.All;
                    }

                    if (newModelObject.LocationTypesList != null && newModelObject.LocationTypesList.Count > 0)
                    {
                        var resMngr = new ResourceManager(typeof(ResLocationType));

                        var list = context.LTLocationTypes
                            .Where(e => newModelObject.LocationTypesList.Contains(e.LocationTypeID)).ToList()
                            .Select(e => new { Value = resMngr.GetString(e.LocationTypeText) }).ToList();

                        newModelObject.LocationTypesText = string.Join(" - ", list.Select(e => e.Value));
                    }
                    else
                    {
                        newModelObject.LocationTypesText = ResCommon.AllTypes;
                    }

                    // A null GurdianShipID means any guardian. If the employee is not found,
                    // GuardenName keeps the copied value.
                    if (newModelObject.GurdianShipID != null)
                    {
                        var employeeObject = context.Employees.SingleOrDefault(e => e.EmployeeID == newModelObject.GurdianShipID.Value);
                        if (employeeObject != null)
                        {
                            // Formats the guardian as "[social ID] trimmed name [IntgID]". For
                            // example, social ID 123, name " X " and IntgID 9 give "[123] X [9]".
                            newModelObject.GuardenName = "[" + employeeObject.EmployeeSocialID + "] " + employeeObject.EmployeeName.Trim() + " [" + employeeObject.IntgID + "]";
                        }

                    }
                    else
                    {
                        newModelObject.GuardenName = ResCommon.AllGuardens;
                    }

                    // Blank text filters are replaced with UnSpecified so the display never shows
                    // an empty value. This means the returned copy no longer holds an empty
                    // GroupCode, TagID or FormCode.
                    if (string.IsNullOrEmpty(newModelObject.GroupCode))
                    {
                        newModelObject.GroupCode = ResCommon.UnSpecified;
                    }

                    if (string.IsNullOrEmpty(newModelObject.TagID))
                    {
                        newModelObject.TagID = ResCommon.UnSpecified;
                    }

                    if (string.IsNullOrEmpty(newModelObject.FormCode))
                    {
                        newModelObject.FormCode = ResCommon.UnSpecified;
                    }

                    // The updater is shown as "user name - full name". If UpdatedBy is set but no
                    // account matches, the display field is left as copied.
                    if (newModelObject.UpdatedBy != null)
                    {
                        var userInfo = context.UserAccounts.SingleOrDefault(e => e.UserID == newModelObject.UpdatedBy);
                        if (userInfo != null)
                        {
                            newModelObject.UpdateByDisplay = userInfo.UserName + " - " + userInfo.FullName;
                        }
                    }
                    else
                    {
                        newModelObject.UpdateByDisplay = ResCommon.All;
                    }

                    if (newModelObject.UpdateFrom != null)
                    {
                        // Dates are formatted with the pattern stored in the ResCommon resources,
                        // so the display follows the active resource culture.
                        newModelObject.UpdateFromDisplay = newModelObject.UpdateFrom.Value.ToString(ResCommon.Dateformat);
                    }
                    else
                    {
                        newModelObject.UpdateFromDisplay = ResCommon.All;
                    }

                    if (newModelObject.UpdateTo != null)
                    {
                        newModelObject.UpdateToDisplay = newModelObject.UpdateTo.Value.ToString(ResCommon.Dateformat);
                    }
                    else
                    {
                        newModelObject.UpdateToDisplay = ResCommon.All;
                    }

                    // The numeric bounds use plain ToString, which formats with the current
                    // culture. Each null bound displays as All.
                    if (newModelObject.MinExtraUnitCost != null)
                    {
                        newModelObject.MinExtraUnitCostDisplay = newModelObject.MinExtraUnitCost.Value.ToString();
                    }
                    else
                    {
                        newModelObject.MinExtraUnitCostDisplay = ResCommon.All;
                    }

                    if (newModelObject.MaxExtraUnitCost != null)
                    {
                        newModelObject.MaxExtraUnitCostDisplay = newModelObject.MaxExtraUnitCost.Value.ToString();
                    }
                    else
                    {
                        newModelObject.MaxExtraUnitCostDisplay = ResCommon.All;
                    }

                    if (newModelObject.MinWeight != null)
                    {
                        newModelObject.MinWeightDisplay = newModelObject.MinWeight.Value.ToString();
                    }
                    else
                    {
                        newModelObject.MinWeightDisplay = ResCommon.All;
                    }

                    if (newModelObject.MaxWeight != null)
                    {
                        newModelObject.MaxWeightDisplay = newModelObject.MaxWeight.Value.ToString();
                    }
                    else
                    {
                        newModelObject.MaxWeightDisplay = ResCommon.All;
                    }
                }

                return newModelObject;
            }
            catch (Exception exception)
            {
                // Any failure is recorded through Operation.AddSystemBug under
                // "AssetModel.FillSearchData". The caller then receives its own model back, with
                // no display fields filled.
                Operation.AddSystemBug(exception, nameof(AssetModel) + "." + MethodBase.GetCurrentMethod().Name, "AssetInspector.Logic", "System");
                return model;
            }
        }

        /// <summary>
        /// Audit-report version of FillSearchData. It adds the auditing session name, always uses
        /// the non-EN full names, takes a single optional class, shows the guardian's plain name,
        /// and has no color, updater, date or numeric range fields. It handles errors the same way,
        /// returning the original model.
        /// </summary>
        public static AuditingReportViewModel FillAuditSearchData(AuditingReportViewModel model)
        {

            try
            {
                // Preventing model-object modification
                var newModelObject = model.DeepCopy();

                using (var context = new AssetInspectorEntities())
                {
                    // AuditingCycleID is copied again from the original model after the deep copy.
                    newModelObject.AuditingCycleID = model.AuditingCycleID;
                    if (newModelObject.AuditingCycleID != 0)
                    {
                        // A non-zero cycle ID must match exactly one audit session. A missing
                        // session raises an exception, which the catch below turns into returning
                        // the original model.
                        newModelObject.AuditingCycleName = context.AssetFormAuditSessions.SingleOrDefault(e => e.AssetFormAuditSessionID == newModelObject.AuditingCycleID).SessionName;
                    }

                    if (newModelObject.ClassID != null)
                    {
                        var assetClass = context.AssetsClassfications.SingleOrDefault(e => e.ClassID == newModelObject.ClassID.Value);
                        if (assetClass != null)
                        {
                            // Unlike the search version, the full class and location names are
                            // used whatever the text direction of the culture.
                            newModelObject.ClassPath = assetClass.FullClassName;
                            newModelObject.ClassName = assetClass.ClassName;
                        }
                    }
                    else
                    {
                        newModelObject.ClassPath = ResCommon.AllCalss;
                    }

                    if (newModelObject.LocationID != 0)
                    {
                        var locationObject = context.Locations.SingleOrDefault(e => e.LocationID == newModelObject.LocationID);
                        if (locationObject != null)
                        {
                            newModelObject.LocationPath = locationObject.FullLocationName;
                            newModelObject.LocationName = locationObject.LocationName;
                        }

                    }
                    else
                    {
                        newModelObject.LocationPath = ResCommon.UnSpecified;
                    }

                    if (newModelObject.AssetStateListID != null && newModelObject.AssetStateListID.Count > 0)
                    {
                        var resMngr = new ResourceManager(typeof(ResAssetState));

                        var list = context.LTAssetStates
                            .Where(e => newModelObject.AssetStateListID.Contains(e.AssetStateID)).ToList()
                            .Select(e => new { Value = resMngr.GetString(e.AssetState) }).ToList();

                        newModelObject.AssetStateList = string.Join(" - ", list.Select(e => e.Value));
                    }
                    else
                    {
                        newModelObject.AssetStateList = ResCommon.AllState;
                    }

                    if (newModelObject.TagType != null && newModelObject.TagType.Count > 0)
                    {
                        var resMngr = new ResourceManager(typeof(ResTagType));

                        var list = context.LTRFIDTagTypes
                            .Where(e => newModelObject.TagType.Contains(e.TagTypeID)).ToList()
                            .Select(e => new { Value = resMngr.GetString(e.TagType) }).ToList();

                        newModelObject.TagTypeList = string.Join(" - ", list.Select(e => e.Value));
                    }
                    else
                    {
                        newModelObject.TagTypeList = ResCommon.All;
                    }

                    if (newModelObject.LocationTypesList != null && newModelObject.LocationTypesList.Count > 0)
                    {
                        var resMngr = new ResourceManager(typeof(ResLocationType));

                        var list = context.LTLocationTypes
                            .Where(e => newModelObject.LocationTypesList.Contains(e.LocationTypeID)).ToList()
                            .Select(e => new { Value = resMngr.GetString(e.LocationTypeText) }).ToList();

                        newModelObject.LocationTypesText = string.Join(" - ", list.Select(e => e.Value));
                    }
                    else
                    {
                        newModelObject.LocationTypesText = ResCommon.AllTypes;
                    }

                    if (newModelObject.GurdianShipID != null)
                    {
                        var employeeObject = context.Employees.SingleOrDefault(e => e.EmployeeID == newModelObject.GurdianShipID.Value);
                        if (employeeObject != null)
                        {
                            // The guardian is shown by name only, untrimmed, without the social ID
                            // and IntgID added in the search version.
                            newModelObject.GuardenName = employeeObject.EmployeeName;
                        }

                    }
                    else
                    {
                        newModelObject.GuardenName = ResCommon.AllGuardens;
                    }

                    if (string.IsNullOrEmpty(newModelObject.GroupCode))
                    {
                        newModelObject.GroupCode = ResCommon.UnSpecified;
                    }

                    if (string.IsNullOrEmpty(newModelObject.TagID))
                    {
                        newModelObject.TagID = ResCommon.UnSpecified;
                    }

                    if (string.IsNullOrEmpty(newModelObject.FormCode))
                    {
                        newModelObject.FormCode = ResCommon.UnSpecified;
                    }
                }

                return newModelObject;
            }
            catch (Exception exception)
            {
                // The error is logged under "AssetModel.FillAuditSearchData", and the untouched
                // input model is returned.
                Operation.AddSystemBug(exception, nameof(AssetModel) + "." + MethodBase.GetCurrentMethod().Name, "AssetInspector.Logic", "System");
                return model;
            }
        }
        /// <summary>
        /// Adds a log row that snapshots the tracked asset, including its current price fields and
        /// tags, and saves it at once so the returned entity carries its generated ID.
        /// asset.AssetPrice must be loaded and non-null, and UserName must match exactly one
        /// UserAccount. FormID is stored as NewAssetFormID, which RollbackPendingAssetState later
        /// uses to find this row.
        /// </summary>
        public static AssetTransactionLog AddAssetTransaction(AssetInspectorEntities Context, Asset asset, int ProcessTypeID
            , int FormID, int TransactionReasoneID, string UserName)
        {
            var _TransacationLog = new AssetTransactionLog();
            _TransacationLog.AssetClassID = asset.AssetClassID;
            _TransacationLog.AssetCode = asset.AssetCode;
            _TransacationLog.AssetName = asset.AssetName;
            _TransacationLog.AssetID = asset.AssetID;
            _TransacationLog.Weight = asset.Weight;
            _TransacationLog.AssetPhoto = asset.AssetPhoto;

            _TransacationLog.AssetGroupCode = asset.AssetGroupCode;
            // The price values are read through the asset's AssetPrice navigation property, so the
            // price row must be loaded or loadable from this context.
            _TransacationLog.AssetPrice = asset.AssetPrice.CurrentPrice;
            _TransacationLog.CostPrice = asset.AssetPrice.CostPrice;
            _TransacationLog.SalePrice = asset.AssetPrice.SalePrice;
            _TransacationLog.ProfitUnitAmount = asset.AssetPrice.ProfitUnitAmount;
            _TransacationLog.ExtraUnitCost = asset.AssetPrice.ExtraUnitCost;


            _TransacationLog.AssetStateID = asset.AssetStateID;
            _TransacationLog.AssetUnit = asset.AssetUnit;
            _TransacationLog.AssetWeightUnit = asset.AssetWeightUnit;

            _TransacationLog.GurdianShipFormID = asset.GurdianShipFormID;

            _TransacationLog.IsContainer = asset.IsContainer;
            _TransacationLog.IsDepreciable = asset.IsDepreciable;
            _TransacationLog.IsInMaintenance = asset.IsInMaintenance;
            _TransacationLog.IsPendingState = asset.IsPendingState;
            _TransacationLog.IsRemoved = asset.IsRemoved;
            _TransacationLog.IsTrackable = asset.IsTrackable;

            _TransacationLog.LocationID = asset.LocationID;
            _TransacationLog.MaintancePlanID = asset.MaintancePlanID;
            _TransacationLog.MaintenanceStatusID = asset.MaintenanceStatusID;
            _TransacationLog.ManufactureSN = asset.ManufactureSN;
            _TransacationLog.Quantity = asset.Quantity;
            _TransacationLog.StartMaintancePlanDate = asset.StartMaintancePlanDate;
            _TransacationLog.ColorID = asset.ColorID;
            _TransacationLog.Notes = asset.Notes;

            _TransacationLog.PendingProcessedFormID = asset.PendingProcessedFormID;
            _TransacationLog.AddTransactionID = asset.AddTransactionID;
            _TransacationLog.UpdateTransactionID = asset.UpdateTransactionID;


            // Each tag needs a TagTypeID value, because .Value is read directly.
            _TransacationLog.AssetTagTransactionLogs = asset.AssetTags.Select(tag =>
                new AssetTagTransactionLog
                {
                    AssetID = asset.AssetID,
                    TagID = tag.TagID,
                    TagTypeID = tag.TagTypeID.Value,
                    TID = tag.TID
                }).ToList();

            // The user is resolved through UserAccounts here, while CreateRegisterForm resolves it
            // through Table_Memberships.
            _TransacationLog.UserID = Context.UserAccounts.Where(e => e.UserName == UserName).SingleOrDefault().UserID;
            _TransacationLog.TransactionReasoneID = TransactionReasoneID;
            _TransacationLog.TransactionDate = DateTime.Now;
            _TransacationLog.ProcessTypeID = ProcessTypeID;

            _TransacationLog.NewAssetFormID = FormID;

            // The entity returned by Add replaces the local reference. After the save below, that
            // tracked instance holds the database-generated key.
            _TransacationLog = Context.AssetTransactionLogs.Add(_TransacationLog);

            // This save also writes any other pending changes in the caller's context, not only
            // the log row.
            Context.SaveChanges();

            return _TransacationLog;
        }
        /// <summary>
        /// SQL-only version of the log snapshot. One INSERT...SELECT copies the asset row joined to
        /// its price row, and a second copies its tags, so no entities are loaded. The INSERT has
        /// no column list, so the selected columns must match the AssetTransactionLog table's
        /// column order exactly. Adding or reordering a column in that table means editing this
        /// list.
        /// </summary>
        public static int AddAssetTransaction(AssetInspectorEntities Context, int AssetID, int ProcessTypeID
            , int FormID, int TransactionReasoneID, int UserID)
        {
            // Add record in Log

            var sql = @" 
INSERT INTO AssetTransactionLog 
            select Assets.[AssetID],[AssetClassID],[AssetCode]  ,    AssetPhoto     ,[StartMaintancePlanDate]           ,[MaintancePlanID]
           ,[ManufactureSN]           ,[AssetUnit]    ,AssetWeightUnit       ,[AssetStateID]           ,[MaintenanceStatusID]           ,[LocationID]
           ,[GurdianShipFormID]           ,[Quantity]           ,[IsContainer]           ,[IsInMaintenance]           ,[IsTrackable] ,[IsRemoved]
           ,[IsDepreciable]
           ,[IsPendingState]
           ,[PendingProcessedFormID]
           ,AssetPrice.CurrentPrice
           ,[ColorID]
           ,[Weight]
           ,[RealtedAssetID]
           ,[Notes]
           ,{0} UserID
           ,Assets.AddTransactionID
           ,Assets.UpdateTransactionID
           ,getdate()
           ,{1}
           ,{2}
           ,{3} 
,AssetGroupCode,AssetPrice.ProfitUnitAmount,AssetPrice.ExtraUnitCost,AssetPrice.CostPrice,AssetPrice.SalePrice
  from Assets   inner join [dbo].[AssetPrice] on AssetPrice.AssetID = Assets.AssetID where Assets.AssetID={4};
select cast(SCOPE_IDENTITY() as int)";

            // The arguments fill {0} to {4} in order: UserID, TransactionReasoneID, ProcessTypeID,
            // FormID, AssetID. SqlQuery sends them as parameters rather than pasting them
            // into the text.
            // The new row's ID is read in the same batch as the insert, so the tag copy
            // below points at the log row written by this call.
            var LogID = Context.Database.SqlQuery<int>(sql, UserID, TransactionReasoneID, ProcessTypeID, FormID, AssetID).SingleOrDefault();


            // Copies every current tag of the asset into AssetTagTransactionLog under the new log
            // ID. As above, there is no column list, so the five selected columns must follow the
            // table's column order.
            sql = "INSERT INTO AssetTagTransactionLog " +
                "select {0} AssetTransactionID,AssetID,TagID,TagTypeID,TID from AssetTag WHERE AssetTag.AssetID={1}";

            // {0} is LogID and {1} is AssetID, both passed as parameters.
            Context.Database.ExecuteSqlCommand(sql, LogID, AssetID);


            // Returns the ID read by the first query. The tag rows point at the same ID.
            return LogID;

        }
        /// <summary>
        /// Records the asset's state in the log first, then marks it pending for the given form and
        /// sets its UpdateTransactionID to TransactionID. The log row keeps the asset's previous
        /// UpdateTransactionID and has NewAssetFormID set to the form's ID.
        /// </summary>
        public async static Task<AssetTransactionLog> AddAssetToPendingState(AssetInspectorEntities Context,string UserName, AssetForm _AssetForm,
            int TransactionID, Asset asset, ProcessTypeID ProcessTypeID)
        {
            // This call runs and saves before any flags change, so the snapshot holds the values
            // from before the asset became pending. Reversing the two steps would log the pending
            // state instead.
            var AssetTransaction = AddAssetTransaction(Context, asset, (int)ProcessTypeID
                , _AssetForm.FormID, _AssetForm.FormProcessReasonID, UserName);

            asset.IsPendingState = true;
            asset.PendingProcessedFormID = _AssetForm.FormID;
            // The old value survives only in the log row written above, and the rollback method
            // reads it from there.
            asset.UpdateTransactionID = TransactionID;

            // This second save writes the pending flags. The log row was already saved inside
            // AddAssetTransaction.
            await Context.SaveChangesAsync();

            return AssetTransaction;
        }
        /// <summary>
        /// Undoes AddAssetToPendingState for each asset: it clears the pending flag and form link,
        /// and restores UpdateTransactionID from the log row written when the asset entered the
        /// pending state. All changes are saved together by one save at the end.
        /// </summary>
        public async static Task RollbackPendingAssetState(AssetInspectorEntities Context,List<Asset> AssetList
            , int PendingProcessedFormID)
        {

            foreach (var asset in AssetList)
            {
                asset.IsPendingState = false;
                asset.PendingProcessedFormID = null;
                // Finds the log row whose NewAssetFormID equals the form ID. Each asset must have
                // exactly one such row, because SingleOrDefault rejects duplicates and a missing
                // row leaves nothing to read UpdateTransactionID from.
                asset.UpdateTransactionID = asset.AssetTransactionLogs.SingleOrDefault(e => e.NewAssetFormID == PendingProcessedFormID).UpdateTransactionID;
            }

            // Nothing is written until this single save, so a failure inside the loop leaves the
            // database unchanged.
            await Context.SaveChangesAsync();

        }

    }
}
