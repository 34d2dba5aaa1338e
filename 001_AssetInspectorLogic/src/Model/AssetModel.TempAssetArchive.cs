/*
 * Registers a batch of temporary assets into the archive and reports per-tag outcomes. Assets are
 * grouped by distinct guardianship and guardianship department, and each group becomes one
 * registration form built from a shared form template. Tag IDs already present in either the
 * temporary or the archived tag tables are collected up front as duplicates. After each successful
 * form, the matching predefined tags are marked used, an optional tag rename and a message publish
 * follow, and archived duplicates that match the incoming asset exactly are taken off the
 * duplicate list. Errors are logged through Operation.AddSystemBug instead of being thrown.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Integration;
using AssetInspector.Logic.ViewModel;
using Newtonsoft.Json;
using RabbitMQ.Client;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Model
{
    public  static partial class AssetModel
    {

        /// <summary>
        /// Returns only problem tags, not successes: tags from failed forms plus tags still counted
        /// as duplicates. On any unhandled exception it returns one entry per asset, keyed by that
        /// asset's first tag.
        /// </summary>
        public static async Task<List<SyncResult>> SaveTempAssetToArchieve(List<TempAssetBaseViewModel> AssetList, int UserID, int? locationID)
        {
            try
            {
                using (var _context = new AssetInspectorEntities())
                {
                    // Flattens every tag ID across all incoming assets so the two existence
                    // queries below can run as single IN-style queries instead of one query per
                    // tag.
                    var TagList = AssetList.SelectMany(e => e.TagList).Select(x => x.TagID).ToList();
                    var ReturnList = new List<string>();
                    var ErrorList = new List<string>();
                    var ResultList = new List<SyncResult>();
                    // Signature IDs come from active employee signatures for service 24. The same
                    // list is assigned to every form created in the loop.
                    var result = _context.FormSigns.Where(e => e.ServiceID == 24 && e.EmployeeSign.IsActive).Select(e => e.SignID.ToString()).ToList();

                    // Anonymous types compare by value, so Distinct yields one entry per
                    // (GuardianshipID, GuardianshipDepID) pair. Two assets with guardian 5 and
                    // department 2 therefore share one form.
                    var guardianList = AssetList.Select(e => new { e.GuardianshipID, e.GuardianshipDepID }).Distinct();
                    var UserName = "";
                    var TempExistList = await _context.TempAssetTags.Where(e => TagList.Contains(e.TagID)).Select(e => e.TagID).ToListAsync();
                    var ExistList = await _context.AssetTags.Where(e => TagList.Contains(e.TagID)).Select(e => e.TagID).ToListAsync();
                    // ReturnList starts as every already-known tag, temporary first and then
                    // archived. A tag present in both tables appears twice.
                    ReturnList.AddRange(TempExistList);
                    ReturnList.AddRange(ExistList);

                    foreach (var item in guardianList)
                    {
                        var Model = new AssetEditFormViewModel();
                        Model.LocationID = locationID ?? 0;
                        Model.TransferReasonID = (int)AssetProcessedReason.Registation;
                        Model.FormDate = DateTime.Now;

                        // The reference number is taken from the first asset in the whole batch,
                        // not the current group, so all forms carry the same value.
                        Model.RefrenceNo = AssetList.FirstOrDefault().RefrenceNo;

                        Model.NewGurdianshipID = item.GuardianshipID;
                        Model.NewGurdianshipDepID = item.GuardianshipDepID;
                        Model.SignsIDs = result;

                        var User = await _context.UserAccounts.SingleOrDefaultAsync(e => e.UserID == UserID);
                        var Location = _context.Locations.SingleOrDefault(e => e.LocationID == locationID);
                        if (Location != null)
                            Model.LocationName = Location.LocationName;
                        else
                            Model.LocationName = "";
                        if (User != null)
                            UserName = User.UserName;
                        // Re-selects the assets belonging to the current pair. This is the same
                        // pairing used to build guardianList, so each group is non-empty.
                        var ListIn = AssetList.Where(e => e.GuardianshipID == item.GuardianshipID && e.GuardianshipDepID == item.GuardianshipDepID)?.ToList();
                        if (ListIn?.Any() == true)
                        {
                            // Maps each temporary asset to the form's asset model. CurrentPrice
                            // falls back to CostPrice and then to 0, and FirstPrice does the
                            // reverse. For example, CurrentPrice null and CostPrice 50 gives 50
                            // for both. A group code containing "--", such as "A--1", becomes
                            // null, as does an empty one, while "A1" is kept. Depreciable, pending
                            // and received flags always start false.
                            var list = ListIn.Select(tempAsset => new TempAssetViewModel
                            {
                                AddDate = tempAsset.AddDate,
                                IsContainer = tempAsset.IsContainer,
                                Quantity = (int)tempAsset.Quantity,
                                RefrenceNo = tempAsset.RefrenceNo,
                                ManufactureSN = tempAsset.ManufactureSN,
                                AssetStateID = tempAsset.AssetStateID,
                                AssetUnitID = tempAsset.AssetUnitID,
                                AssetWeightUnitID = tempAsset.AssetWeightUnitID,
                                LocationID = tempAsset.LocationID,
                                ClassID = tempAsset.ClassID,
                                ClassPhoto = string.IsNullOrEmpty(tempAsset.AssetPhoto) ? null : tempAsset.AssetPhoto,
                                AssetGroupCode = !string.IsNullOrEmpty(tempAsset.AssetGroupCode) ? tempAsset.AssetGroupCode.Contains("--") == true ? null : tempAsset.AssetGroupCode : null,
                                IsTrackable = tempAsset.IsTrackable,
                                IsDepreciable = false,
                                IsPendingState = false,
                                IsRecieved = false,
                                ColorID = tempAsset.ColorID,
                                Notes = tempAsset.Notes,
                                Weight = tempAsset.Weight,
                                ExtraUnitCostPrice = tempAsset.ExtraUnitCostPrice,
                                ProfitUnitAmount = tempAsset.ProfitUnitAmount,
                                SalePrice = tempAsset.SalePrice,
                                AssetName = tempAsset.AssetName ?? "",
                                CurrentPrice = tempAsset.CurrentPrice ?? tempAsset.CostPrice ?? 0,
                                FirstPrice = tempAsset.CostPrice ?? tempAsset.CurrentPrice ?? 0,
                                LastUpdatePriceDate = tempAsset.LastUpdatePriceDate ?? tempAsset.AddDate,
                                SaveAssetDate = tempAsset.SaveAssetDate,
                                GPSLocation = tempAsset.GPSLocation,
                                TagList = tempAsset.TagList.Select(tag => new TempAssetTagViewModel { TagTypeID = tag.TagTypeID, TagID = tag.TagID, TID = tag.TID }).ToList(),
                                Attchment = tempAsset.Attchment.Select(a => new TempAssetAttchmentViewModel { AttachmentFileName = a.AttachmentFileName, AttachmentFilePath = a.AttachmentFilePath, AddedDate = a.AddedDate }).ToList(),
                                CustomFieldsValue = tempAsset.CustomFieldsValue.Select(a => new TempCustomFieldValueViewModel { FieldId = a.FieldId, FieldTitleAr = a.FieldTitleAr, FieldTitleEn = a.FieldTitleEn, FieldValue = a.FieldValue }).ToList()
                            }).ToList();

                            // AssetCount reflects only this group's assets, not the whole batch.
                            Model.AssetCount = list.Count();

                            // CreateRegistationForm signals failure by returning -1. Any other
                            // value is treated as the new form's ID and is published below.
                            int resultID = await AssetFormModel.CreateRegistationForm(Model, list, null, User.UserID, UserName);
                            if (resultID == -1)
                            {
                                // A failed form reports every tag of every asset in the group,
                                // using the same reason text as the top-level catch.
                                ResultList.AddRange(ListIn.SelectMany(x => x.TagList).Select(c => new SyncResult() { TagID = c.TagID, Reason = "حدث خطأ مــا" }));
                            }
                            else
                            {
                                try
                                {
                                   // Only tags that went into this form are marked as used
                                   // predefined tags. SaveChangesAsync persists the IsUsed change
                                   // on the loaded PredefindTags entities.
                                   var registerdTags = list.SelectMany(e => e.TagList).Select(e => e.TagID).ToList();
                                    (await _context.PredefindTags.Where(e => registerdTags.Contains(e.TagID)).ToListAsync()).ForEach(e => e.IsUsed = true);
                                    await _context.SaveChangesAsync();
                                    // The rename step runs only when the setting exists and equals
                                    // "true" ignoring case. It is inside the same try, so a rename
                                    // failure is logged but does not undo the saved IsUsed flags.
                                    if (ConfigurationManager.AppSettings["iS_BlueIOTServer"] != null && ConfigurationManager.AppSettings["iS_BlueIOTServer"].ToString().ToLower() == "true")
                                    {
                                        // Only tags with TagTypeID 1 are sent to
                                        // BlueIOTIntegration.UpdateTagName.
                                        var registerdTag = list.SelectMany(e => e.TagList).Where(e => e.TagTypeID == 1).Select(e => e.TagID).ToList();
                                        await BlueIOTIntegration.UpdateTagName(registerdTag);
                                    }
                                }
                                catch (Exception e)
                                {
                                    Operation.AddSystemBug(e, "AssetInspectorLiteService." + System.Reflection.MethodBase.GetCurrentMethod().Name + " Remove Predefined Tag", "AssetInspector.Lite");
                                }
                                try
                                {
                                    // Publishing is enabled just by the presence of the
                                    // RabbitMQExchange setting. Its value is the exchange name,
                                    // declared as a direct exchange on a broker at localhost.
                                    if (ConfigurationManager.AppSettings["RabbitMQExchange"] != null)
                                    {
                                        var exchangeName = ConfigurationManager.AppSettings["RabbitMQExchange"].ToString();
                                        // Consumers bound to the exchange with this routing key
                                        // receive the message. The body is the new form ID as
                                        // UTF-8 text, for example "1234".
                                        var routingKey = "NewAssetRegistrationForm";
                                        var factory = new RabbitMQ.Client.ConnectionFactory() { HostName = "localhost" };
                                        var rfRegisterdRabbitMQ_model = factory.CreateConnection();
                                        var rfRegisterdRabbitMQ_channel = rfRegisterdRabbitMQ_model.CreateModel();
                                        rfRegisterdRabbitMQ_channel.ExchangeDeclare(exchangeName, "direct");
                                        var message = resultID.ToString();
                                        var body = Encoding.UTF8.GetBytes(message);
                                        rfRegisterdRabbitMQ_channel.BasicPublish(exchange: exchangeName, routingKey: routingKey, basicProperties: null, body: body);
                                        rfRegisterdRabbitMQ_model.Dispose();
                                        rfRegisterdRabbitMQ_channel.Dispose();
                                    }
                                }
                                catch (Exception e)
                                {
                                    Operation.AddSystemBug(e, "AssetInspectorLiteService." + System.Reflection.MethodBase.GetCurrentMethod().Name + " Sending to webhook dispacher", "AssetInspector.Lite");
                                }
                            }

                            // Reconciles archived duplicates against the incoming batch. This
                            // block sits inside the group loop, so it runs after every group's
                            // form attempt, whether or not that form succeeded.
                            try
                            {
                                if (ExistList?.Any() == true)
                                {
                                    foreach (var tag in ExistList)
                                    {
                                        var RegisterdTag = await _context.AssetTags.SingleOrDefaultAsync(e => e.TagID == tag);
                                        // SingleOrDefault requires at most one incoming asset to
                                        // carry this tag. If two assets share it, the call throws
                                        // and the catch below logs it.
                                        var synchTAg = AssetList.Where(e => e.TagList.Any(x => x.TagID == tag)).SingleOrDefault();
                                        // A tag counts as a harmless resend only when the archived
                                        // asset matches the incoming one on location, class,
                                        // manufacturer serial number and name.
                                        if (RegisterdTag != null && synchTAg != null && RegisterdTag.Asset.LocationID == synchTAg.LocationID && RegisterdTag.Asset.AssetClassID == synchTAg.ClassID && RegisterdTag.Asset.ManufactureSN == synchTAg.ManufactureSN && RegisterdTag.Asset.AssetName == synchTAg.AssetName)
                                        {
                                            await Operation.AddSystemBug(string.Format("Duplicated Tag already exist with same Asset -  RegisterdTag :RegisterdTag.TagID:{0},AssetID:{1} - SyncheTAg - {2}", RegisterdTag.TagID, RegisterdTag.AssetID, JsonConvert.SerializeObject(synchTAg)), "AssetInspectorLiteService." + System.Reflection.MethodBase.GetCurrentMethod().Name + " - CheckRegisterTag", "AssetInspector.Lite");

                                            // An exact match is logged and then removed from
                                            // ReturnList, so it is not reported as a duplicate.
                                            // Remove drops only one occurrence per call.
                                            ReturnList.Remove(tag);
                                        }
                                        else
                                        {
                                            // A mismatch is logged, and the tag stays in
                                            // ReturnList to be reported as a duplicate.
                                            await Operation.AddSystemBug(string.Format("Duplicated Tag -  RegisterdTag :RegisterdTag.TagID:{0},AssetID:{1} - SyncheTAg - {2}", RegisterdTag.TagID, RegisterdTag.AssetID, JsonConvert.SerializeObject(synchTAg)), "AssetInspectorLiteService." + System.Reflection.MethodBase.GetCurrentMethod().Name + " - CheckRegisterTag", "AssetInspector.Lite");
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Operation.AddSystemBug(e, "AssetInspectorLiteService." + System.Reflection.MethodBase.GetCurrentMethod().Name + " - CheckRegisterTag", "AssetInspector.Lite");
                            }
                        }
                    }
                    // Every tag still in ReturnList is appended as a duplicate result, after any
                    // failure entries already added by failed forms.
                    if (ReturnList?.Any() == true)
                    {
                        ResultList.AddRange(ReturnList.Select(x => new SyncResult() { TagID = x, Reason = "مكرر" }).ToList());
                    }

                    return ResultList;
                }
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "AssetInspectorLiteService." + System.Reflection.MethodBase.GetCurrentMethod().Name, "AssetInspector.Lite");
                // The fallback result keys each asset by its first tag only, so assets with
                // several tags report a single entry.
                return AssetList.Select(x => new SyncResult() { TagID = x.TagList.FirstOrDefault().TagID, Reason = "حدث خطأ مــا" }).ToList();
            }
        }



    }
}
