/*
 * Conversion helpers that build objects without touching a database context. They snapshot an
 * asset form into a form log row, snapshot an asset with its prices and tags into an unsaved
 * transaction log, and turn a list into a DataTable. Both log snapshots stamp the local time of
 * the call, and the callers add the results themselves.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace AssetInspector.DB.Extension
{
    public static class Extensions
    {
        // A copy of the form as it stands now, for the form history.
        public static AssetFormLog ToAssetLog(this AssetForm form)
        {
            // Only the listed fields are copied. LogDate is the time of the call, not a date taken
            // from the form.
            return new AssetFormLog
            {
                FormID = form.FormID,
                FormCode = form.FormCode,
                FormTitle = form.FormTitle,
                FormProcessTypeID = form.FormProcessTypeID,
                FormProcessReasonID = form.FormProcessReasonID,
                FormProcessStateID = form.FormProcessStateID,
                FormProcessedByUserID = form.FormProcessedByUserID,
                Notes = form.Notes,
                AddTransactionID = form.AddTransactionID,
                UpdateTransactionID = form.UpdateTransactionID,
                LogDate = DateTime.Now
            };
        }

        // The same snapshot as AssetModel.AddAssetTransaction, not saved and without NewAssetFormID:
        // the caller hangs it on a form item.
        public static AssetTransactionLog ToAssetTransactionLogWithoutNewFormID(this Asset asset, int reasonOrStateId, int userId, int processTypeId)
        {
            // AssetPrice must be loaded, or this throws NullReferenceException. AssetTags must be
            // loaded, or Select throws. Every tag needs a TagTypeID, or .Value throws
            // InvalidOperationException. Each tag becomes one tag log row carrying the asset's id.
            // CurrentPrice goes into AssetPrice, and reasonOrStateId goes into
            // TransactionReasoneID.
            return new AssetTransactionLog
            {
                AssetClassID = asset.AssetClassID,
                AssetCode = asset.AssetCode,
                AssetName = asset.AssetName,
                AssetID = asset.AssetID,
                Weight = asset.Weight,
                AssetPhoto = asset.AssetPhoto,
                AssetGroupCode = asset.AssetGroupCode,
                AssetPrice = asset.AssetPrice.CurrentPrice,
                CostPrice = asset.AssetPrice.CostPrice,
                SalePrice = asset.AssetPrice.SalePrice,
                ProfitUnitAmount = asset.AssetPrice.ProfitUnitAmount,
                ExtraUnitCost = asset.AssetPrice.ExtraUnitCost,
                AssetStateID = asset.AssetStateID,
                AssetUnit = asset.AssetUnit,
                AssetWeightUnit = asset.AssetWeightUnit,
                GurdianShipFormID = asset.GurdianShipFormID,
                IsContainer = asset.IsContainer,
                IsDepreciable = asset.IsDepreciable,
                IsInMaintenance = asset.IsInMaintenance,
                IsPendingState = asset.IsPendingState,
                IsRemoved = asset.IsRemoved,
                IsTrackable = asset.IsTrackable,
                LocationID = asset.LocationID,
                MaintancePlanID = asset.MaintancePlanID,
                MaintenanceStatusID = asset.MaintenanceStatusID,
                ManufactureSN = asset.ManufactureSN,
                Quantity = asset.Quantity,
                StartMaintancePlanDate = asset.StartMaintancePlanDate,
                ColorID = asset.ColorID,
                Notes = asset.Notes,
                PendingProcessedFormID = asset.PendingProcessedFormID,
                AddTransactionID = asset.AddTransactionID,
                UpdateTransactionID = asset.UpdateTransactionID,
                AssetTagTransactionLogs = asset.AssetTags.Select(tag => new AssetTagTransactionLog
                {
                    AssetID = asset.AssetID,
                    TagID = tag.TagID,
                    TagTypeID = tag.TagTypeID.Value,
                    TID = tag.TID
                }).ToList(),
                UserID = userId,
                TransactionReasoneID = reasonOrStateId,
                TransactionDate = DateTime.Now,
                ProcessTypeID = processTypeId
            };
        }

        // One column per public property, for table-valued parameters.
        public static DataTable ToDataTable<T>(this List<T> list)
        {
            // The table takes the type's name: a List<Foo> gives a table named Foo.
            var table = new DataTable(typeof(T).Name);
            // Indexers are left out because GetValue with no index arguments fails on them. The
            // same list sets both the column order and the order of each row's values.
            var properties = typeof(T).GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToList();
            foreach (var property in properties)
            {
                // A DataTable column cannot be of a Nullable type, so an int? property becomes an
                // int column.
                table.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            }
            foreach (var item in list)
            {
                // A null value becomes DBNull.Value so that the typed column accepts it. An empty
                // list gives a table with columns and no rows.
                table.Rows.Add(properties.Select(p => p.GetValue(item) ?? DBNull.Value).ToArray());
            }
            return table;
        }
    }
}
