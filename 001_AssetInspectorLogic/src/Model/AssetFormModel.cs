/*
 * Creates asset forms of four kinds: registration, bulk edit, guardianship transfer and
 * guardianship assignment. Each method returns the new form's ID; in the methods that catch
 * exceptions, -1 signals a failure that was logged. The registration and edit paths open an
 * ambient transaction and build the form on an EF context through CreateAssetForm overloads. They
 * then write assets, prices and tags in that context and complete the scope only after the writes
 * succeed. The edit path then publishes the new form ID to a RabbitMQ exchange. The two
 * guardianship paths pack the form and its assets into table-valued parameters and hand every
 * write to a stored procedure, reading the form ID back from an output parameter.
 */
using AssetInspector.DB;
using AssetInspector.DB.Extension;
using AssetInspector.Logic.ViewModel;
using RabbitMQ.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using System.Transactions;
using Z.EntityFramework.Plus;
using System.Configuration;

namespace AssetInspector.Logic.Model
{
    public static partial class AssetFormModel
    {
        /// <summary>
        /// Registers the given assets under a new registration form. Returns the form ID when
        /// AssetModel.CreateAssets reports success; otherwise returns -1 and commits nothing.
        /// </summary>
        public static async Task<int> CreateRegistationForm(AssetEditFormViewModel TempAssetRegistrationForm, List<TempAssetViewModel> AssetList, int? TempProcessID, int UserID, string UserName)
        {
            // Async flow lets the ambient transaction follow the awaited CreateAssets call across
            // threads, so work done after the await still enlists in this scope.
            using (var ts = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
            {
                try
                {
                    using (var context = new AssetInspectorEntities())
                    {
                        var form = CreateAssetForm(context, UserName, AssetProcessedReason.Registation, FormProcessState.Active, ProcessTypeID.Registration, TempAssetRegistrationForm, TempProcessID);

                        if (await AssetModel.CreateAssets(context, form, UserName, AssetList))
                        {
                            // Complete is reached only on the success branch. On a false result or
                            // an exception the scope is disposed uncompleted, and the form and its
                            // assets roll back.
                            ts.Complete();
                            return form.FormID;
                        }
                        else
                            return -1;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is logged and turned into -1, so callers must check the result
                    // for -1 instead of catching.
                    Operation.AddSystemBug(ex, "AssetFormModel.AssetFormModel", "AssetInspector.Logic", "System");
                    return -1;
                }
            }
        }
        /// <summary>
        /// Applies one set of edits from _EditForm to every asset in AssetIDsList. It records an
        /// edit form with one item per asset, logs it, bulk-updates the Asset and AssetPrice rows
        /// and optionally replaces tags. It then notifies a message queue and returns the form ID,
        /// or -1 on a caught error.
        /// </summary>
        public static async Task<int> CreateEditAssetForm(AssetEditFormViewModel _EditForm, List<int> AssetIDsList, List<AssetTagViewModel> TagList, int UserID, string UserName)
        {
            using (var ts = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
            {
                try
                {
                    using (var Context = new AssetInspectorEntities())
                    {
                        // A 120-second command timeout gives the bulk updates below room on long
                        // asset lists.
                        Context.Database.CommandTimeout = 120;
                        // This is a deferred query that has not run yet. It is used later as the
                        // target of the set-based update and to read the first asset for tags, so
                        // it reflects database rows at those moments.
                        var AssetList = Context.Assets.Where(item => AssetIDsList.Contains(item.AssetID));
                        // Untracked snapshot of the assets with their prices and tags, loaded
                        // before any update, so the edit items below are built from the values as
                        // they were before the edit.
                        List<Asset> AssetListForSelect = Context.Assets.Include(q => q.AssetPrice).Include(q=>q.AssetTags).Where(item => AssetIDsList.Contains(item.AssetID)).AsNoTracking().ToList();

                        // Uses the awaited CreateAssetForm overload with a title built from the
                        // reference number and a report path. The returned form is added to the
                        // context only further down.
                        var form = await CreateAssetForm(Context, UserID, UserName, _EditForm.TransferReasonID, FormProcessState.Active, ProcessTypeID.Update, _EditForm, "  نموذج تعديل البيانات رقم -   " + _EditForm.RefrenceNo, "Reports/EditAssetReportFile", null);
                        try
                        {
                            // Change detection is switched off while many item objects are built
                            // from untracked assets. The finally block restores it so the later
                            // Add and SaveChanges detect changes normally.
                            Context.Configuration.AutoDetectChangesEnabled = false;
                            // Some New* fields are set only where the edit differs. For example,
                            // with Asset.AssetClassID 5, a ClassID of 5 or 0 gives NewClassID
                            // null, while 7 gives 7. Price, cost, weight, name and quantity fields
                            // are copied from the form as they are, without comparing them against
                            // the asset.
                            form.AssetFormEditAssetItems = AssetListForSelect.Select(Asset => new AssetFormEditAssetItem()
                            {
                                AssetTransactionLog = Asset.ToAssetTransactionLogWithoutNewFormID(_EditForm.TransferReasonID, UserID, (int)ProcessTypeID.Update),
                                AssetID = Asset.AssetID,
                                NewClassID = Asset.AssetClassID == _EditForm.ClassID || _EditForm.ClassID == 0 ? (int?)null : _EditForm.ClassID,
                                NewColorID = Asset.ColorID == _EditForm.ColorID || _EditForm.ColorID == 0 ? (int?)null : _EditForm.ColorID,
                                NewPlanID = _EditForm.MaintancePlanID == null || Asset.MaintancePlanID == _EditForm.MaintancePlanID ? (int?)null : _EditForm.MaintancePlanID,
                                NewPrice = _EditForm.CurrentPrice == 0 ? (decimal?)null : _EditForm.CurrentPrice,
                                NewExtraUnitCost = _EditForm.NewExtraUnitCost,
                                NewCostPrice = _EditForm.CostPrice,
                                NewProfitUnitAmount = _EditForm.NewProfitUnitAmount,
                                NewSalePrice = _EditForm.SalePrice,
                                NewAssetName = _EditForm.NewAssetName,
                                NewWeightUnitID = _EditForm.WeightUnitID,
                                NewWeight = _EditForm.NewWeight,
                                NewAssetGroupCode = _EditForm.IsGroup.HasValue ? _EditForm.AssetGroupCode : null,
                                NewQuanitiy = _EditForm.NewQuanitiy,
                                NewReferenceNo = _EditForm.RefrenceNo,
                                NewSerialNo = !String.IsNullOrEmpty(_EditForm.ManufactureSN) ? _EditForm.ManufactureSN : (null),
                                NewStateID = _EditForm.AssetStateID == null || Asset.AssetStateID == _EditForm.AssetStateID.Value ? (int?)null : _EditForm.AssetStateID.Value,
                                NewUnitID = Asset.AssetUnit == _EditForm.AssetUnitID ? (int?)null : _EditForm.AssetUnitID,
                                AssetPhoto = !String.IsNullOrEmpty(_EditForm.NewAssetPhoto) && !_EditForm.DeleteImage ? _EditForm.NewAssetPhoto : null,
                                RemoveAssetPhoto = _EditForm.DeleteImage,
                                IsContainerNew = _EditForm.IsContainer,
                                IsDepreciableNew = _EditForm.IsDepreciable,
                                IsTrackableNew = _EditForm.IsTrackable,
                                PlanStartDate = _EditForm.StartMaintancePlanDate,
                            }).ToList();
                        }
                        finally
                        {
                            Context.Configuration.AutoDetectChangesEnabled = true;
                        }
                        // Tag rows are attached to the form only when a non-empty tag list is
                        // given; null and empty lists leave the form's tag collection unset.
                        if (TagList != null && TagList.Count > 0)
                        {
                            form.AssetFormEditTags = TagList.Select(tag => new AssetFormEditTag()
                            {
                                TagID = tag.NewTagID,
                                AssetTypeID = tag.NewTagTypeID,
                                TID = tag.NewTID
                            }).ToList();
                        }
                        // The first save assigns form.FormID, which the log entry and the bulk
                        // updates below need. The second save writes the log entry built from the
                        // saved form.
                        form = Context.AssetForms.Add(form);
                        await Context.SaveChangesAsync();
                        Context.AssetFormLogs.Add(form.ToAssetLog() );
                        await Context.SaveChangesAsync();
                        // UpdateAsync from Z.EntityFramework.Plus issues one set-based UPDATE
                        // without loading entities. Each conditional keeps the column's current
                        // value when the form field is null, or for unit, state, colour and class
                        // when it is not positive. When IsGroup has a value, a group code
                        // containing "--" clears the code to null. Every updated asset is linked
                        // to this form, leaves its pending state and gets a fresh LastUpdateDate.
                        await AssetList.UpdateAsync(asset =>
                                         new Asset()
                                         {
                                             AssetUnit = _EditForm.AssetUnitID.HasValue && _EditForm.AssetUnitID.Value > 0 ? _EditForm.AssetUnitID.Value : asset.AssetUnit,
                                             AssetStateID = _EditForm.AssetStateID.HasValue && _EditForm.AssetStateID.Value > 0 ?  _EditForm.AssetStateID.Value : asset.AssetStateID,
                                             ColorID = _EditForm.ColorID.HasValue && _EditForm.ColorID.Value > 0 ? _EditForm.ColorID.Value : asset.ColorID,
                                             AssetClassID = _EditForm.ClassID > 0 ? _EditForm.ClassID : asset.AssetClassID,
                                             MaintancePlanID = _EditForm.MaintancePlanID.HasValue ? _EditForm.MaintancePlanID : asset.MaintancePlanID,
                                             StartMaintancePlanDate = _EditForm.MaintancePlanID.HasValue && _EditForm.StartMaintancePlanDate.HasValue ? _EditForm.StartMaintancePlanDate : asset.StartMaintancePlanDate,
                                             Quantity = _EditForm.NewQuanitiy.HasValue ? _EditForm.NewQuanitiy.Value : asset.Quantity,
                                             Weight = _EditForm.NewWeight.HasValue ? _EditForm.NewWeight.Value : asset.Weight,
                                             IsContainer = _EditForm.IsContainer.HasValue ? _EditForm.IsContainer.Value : asset.IsContainer,
                                             IsDepreciable = _EditForm.IsDepreciable.HasValue ? _EditForm.IsDepreciable.Value : asset.IsDepreciable,
                                             IsTrackable = _EditForm.IsTrackable.HasValue ? _EditForm.IsTrackable.Value : asset.IsTrackable,
                                             AssetGroupCode = _EditForm.IsGroup.HasValue ? 
                                                    (_EditForm.AssetGroupCode.Contains("--")? null: _EditForm.AssetGroupCode) : asset.AssetGroupCode,
                                             AssetPhoto = _EditForm.DeleteImage == true ? null : !String.IsNullOrEmpty(_EditForm.NewAssetPhoto) ? _EditForm.NewAssetPhoto : asset.AssetPhoto,
                                             ManufactureSN = !String.IsNullOrEmpty(_EditForm.ManufactureSN) ? _EditForm.ManufactureSN : asset.ManufactureSN,
                                             UpdateTransactionID = form.AddTransactionID,
                                             GurdianShipFormID = form.FormID,
                                             IsPendingState = false,
                                             PendingProcessedFormID = null,
                                             AssetName = !String.IsNullOrEmpty(_EditForm.NewAssetName) ? _EditForm.NewAssetName : asset.AssetName,
                                             LastUpdateDate = DateTime.Now
                                         });
                        // The filter also tests the form's own price fields, so when none of the
                        // five values is set no rows match and prices stay untouched. Otherwise
                        // each column without a new value keeps its current value, and a new cost
                        // price overwrites both CostPrice and FirstPrice.
                        await Context.AssetPrices.Where(x => AssetIDsList.Contains(x.AssetID) && 
                        ( _EditForm.CurrentPrice.HasValue|| _EditForm.NewExtraUnitCost.HasValue || _EditForm.NewProfitUnitAmount.HasValue 
                        || _EditForm.SalePrice.HasValue   || _EditForm.CostPrice.HasValue ) ).UpdateAsync(asset => new AssetPrice()
                        {
                            CostPrice = _EditForm.CostPrice.HasValue ? _EditForm.CostPrice.Value : asset.CostPrice,
                            FirstPrice = _EditForm.CostPrice.HasValue ? _EditForm.CostPrice.Value : asset.FirstPrice,
                            CurrentPrice = _EditForm.CurrentPrice.HasValue ? _EditForm.CurrentPrice.Value : asset.CurrentPrice,
                            ExtraUnitCost = _EditForm.NewExtraUnitCost.HasValue ? _EditForm.NewExtraUnitCost.Value : asset.ExtraUnitCost,
                            ProfitUnitAmount = _EditForm.NewProfitUnitAmount.HasValue ? _EditForm.NewProfitUnitAmount.Value : asset.ProfitUnitAmount,
                            SalePrice = _EditForm.SalePrice.HasValue ? _EditForm.SalePrice.Value : asset.SalePrice,
                            LastPriceDate = DateTime.Now,
                            UpdateTransactionID = form.AddTransactionID
                        });
                        // Tags are replaced only for the first asset in the list. Its existing tag
                        // rows are deleted in the database, then the new list is inserted and
                        // saved.
                        if (TagList != null && TagList.Count > 0)
                        {
                            // First runs the deferred query and throws if no asset matches. That
                            // exception is caught below and yields -1 with the transaction
                            // uncompleted.
                            var AssetID = AssetList.First().AssetID;
                            await Context.AssetTags.Where(e => e.AssetID == AssetID).DeleteAsync();
                            var assetTagList = TagList.Select(tag => new AssetTag()
                            {
                                AssetID = AssetList.First().AssetID,
                                TagID = tag.NewTagID,
                                TagTypeID = tag.NewTagTypeID,
                                TID = tag.NewTID
                            });
                            Context.AssetTags.AddRange(assetTagList);
                            await Context.SaveChangesAsync();


                        }
                        // The transaction is completed and disposed before the queue publish, so a
                        // failed publish cannot roll back the saved edit.
                        ts.Complete();
                        ts.Dispose();
                        try
                        {
                            // Publishing is skipped when no RabbitMQExchange setting exists.
                            if (ConfigurationManager.AppSettings["RabbitMQExchange"] != null)
                            {
                                var exchange = ConfigurationManager.AppSettings["RabbitMQExchange"].ToString();
                                var routingkey = "NewEditAssetForm";
                                // Connects to a broker on localhost and declares the exchange as a
                                // non-durable, non-auto-delete direct exchange. The message body
                                // is the form ID as UTF-8 text, routed with key NewEditAssetForm.
                                var factory = new ConnectionFactory() { HostName = "localhost" };
                                using (var connection = factory.CreateConnection())
                                using (var channel = connection.CreateModel())
                                {
                                    channel.ExchangeDeclare(exchange, "direct", false, false, null);
                                    var body = System.Text.Encoding.UTF8.GetBytes(form.FormID.ToString());
                                    channel.BasicPublish(exchange, routingkey, null, body);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Publish errors are only logged, so the method still returns the form
                            // ID once the edit is committed.
                            Operation.AddSystemBug(ex, MethodBase.GetCurrentMethod().GetType() + MethodBase.GetCurrentMethod().Name + " Sending to webhook dispacher", "AssetInspector.Logic", "System");
                        }

                        return form.FormID;
                    }
                }

                catch (Exception ex)
                {
                    Operation.AddSystemBug(ex, "AssetFormModel.CreateEditAssetForm", "AssetInspector.Logic", "System");
                    return -1;
                }
            }
        }
        /// <summary>
        /// Creates a guardianship transfer form through dbo.CreateAssetFormTransferGuardian and
        /// returns the form ID the procedure outputs. This method has no catch, so database errors
        /// reach the caller as exceptions rather than as -1.
        /// </summary>
        public static async Task<int> CreateTransfareGuardianshipForm(AssetEditFormViewModel EditForm, List<AssetHeader> AssetList, int? TempProcessID, FormProcessState formProcessState, int UserID, string UserName)
        {
            using (var context = new AssetInspectorEntities())
            {
                // The title embeds the new guardian's name and is set on the caller's view model
                // object, so the caller sees the changed title too.
                EditForm.FormTitle = "نقل عهدة إلى الموظف " + EditForm.NewGurdianshipName;


                // The form travels as a one-row table-valued parameter; ToDataTable must produce
                // columns matching the dbo.EditFormData type.
                List<AssetEditFormComplex> modelList = new List<AssetEditFormComplex>();
                modelList.Add(new AssetEditFormComplex(EditForm, UserID, formProcessState, TempProcessID));

                SqlParameter TVP_EditForm = new SqlParameter("@EditForm", SqlDbType.Structured);
                TVP_EditForm.Value = modelList.ToDataTable();
                TVP_EditForm.TypeName = "dbo.EditFormData";

                // Only the asset ID and process ID of each header are sent to the procedure, as
                // rows of dbo.AssetItemList.
                List<AssetList> listOfAsset = AssetList.Select(e => new AssetList()
                {
                    AssetID = e.AssetID,
                    PorcessID = e.ProcessID
                }).ToList();
                SqlParameter TVP_listOfAsset = new SqlParameter("@listOfAsset", SqlDbType.Structured);
                TVP_listOfAsset.Value = listOfAsset.ToDataTable();
                TVP_listOfAsset.TypeName = "dbo.AssetItemList";




                // Output parameter that the procedure fills with the new form's ID; 0 is only its
                // starting value.
                SqlParameter Form_ID = new SqlParameter("@FormID", SqlDbType.Int);
                Form_ID.Direction = ParameterDirection.Output;
                Form_ID.Value = 0;

               await context.Database.ExecuteSqlCommandAsync("exec dbo.CreateAssetFormTransferGuardian @EditForm,@listOfAsset,@FormID output", TVP_EditForm, TVP_listOfAsset, Form_ID );

                // After the command finishes, the output value is read back as text and parsed.
                // int.Parse throws if the procedure leaves it as DBNull, whose text is empty.
                return int.Parse(Form_ID.Value.ToString()) ;

            }

        }
        /// <summary>
        /// Follows the same flow as the transfer method but calls dbo.CreateAssetFormAssignGuardian
        /// with an assignment title. Any exception is logged under the caller's user name and
        /// turned into -1.
        /// </summary>
        public static async Task<int> CreateAssignGuardianshipForm(AssetEditFormViewModel EditForm, List<AssetHeader> AssetList, int? TempProcessID, FormProcessState formProcessState, int UserID, string UserName)
        {
            try
            {
                using (var context = new AssetInspectorEntities())
                {
                    EditForm.FormTitle = "تعيين عهدة إلى الموظف " + EditForm.NewGurdianshipName;


                    List<AssetEditFormComplex> modelList = new List<AssetEditFormComplex>() ;
                    modelList.Add(new AssetEditFormComplex(EditForm, UserID, formProcessState, TempProcessID));

                    SqlParameter TVP_EditForm = new SqlParameter("@EditForm", SqlDbType.Structured);
                    TVP_EditForm.Value = modelList.ToDataTable();
                    TVP_EditForm.TypeName = "dbo.EditFormData";

                    List<AssetList> listOfAsset = AssetList.Select(e => new AssetList()
                    {
                        AssetID = e.AssetID,
                        PorcessID = e.ProcessID
                    }).ToList();
                    SqlParameter TVP_listOfAsset = new SqlParameter("@listOfAsset", SqlDbType.Structured);
                    TVP_listOfAsset.Value = listOfAsset.ToDataTable();
                    TVP_listOfAsset.TypeName = "dbo.AssetItemList";




                    SqlParameter Form_ID = new SqlParameter("@FormID", SqlDbType.Int);
                    Form_ID.Direction = ParameterDirection.Output;
                    Form_ID.Value = 0;

                    await context.Database.ExecuteSqlCommandAsync("exec dbo.CreateAssetFormAssignGuardian @EditForm,@listOfAsset,@FormID output", TVP_EditForm, TVP_listOfAsset, Form_ID);

                    return int.Parse(Form_ID.Value.ToString());

                }
            }
            catch (Exception ex)
            {
                // The log source is built from the current method's name at run time rather than a
                // fixed string.
                Operation.AddSystemBug(ex, "AssetFormModel." + MethodInfo.GetCurrentMethod().Name, "AssetInspector.Logic", UserName);
                return -1;
            }
    }
}

}
