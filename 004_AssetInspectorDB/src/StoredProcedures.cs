/*
 * Carries out transfer, receive and custody forms against the caller's open connection and
 * transaction, reading a one-row EditForm table and an asset-list table from the parameter
 * dictionary and writing the new form's id back under "FormID". Each public entry first calls
 * CreateForm, which numbers the form, records an Add system transaction, inserts the AssetForm row
 * and copies it to AssetFormLog. It then records one System transaction shared by the whole batch
 * and, for each asset, writes an item row, a log snapshot and an update to the Assets row. In
 * every path the snapshot is taken before the Assets update, so the log holds the asset as it
 * stood before the form changed it. Command construction goes through Execute, Scalar and Command,
 * which bind alternating name and value pairs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace AssetInspector.DB
{
    // The database's own procedures, run by "exec dbo.X @EditForm,@listOfAsset,...,@FormID output" in the caller's
    // transaction. @EditForm is one dbo.EditFormData row (the columns of AssetEditFormComplex), @listOfAsset the
    // dbo.AssetItemList rows (AssetID, PorcessID). Each one does what the C# paths do for the other forms: the form
    // and its log row, the items, the assets' transaction log (as AssetModel.AddAssetTransaction) and the move.
    public static class StoredProcedures
    {
        // A transfer to the warehouse (reason 19) leaves the assets pending on the form, not received, until a
        // receive form takes them; any other transfer moves them to the form's location at once.
        public static void CreateAssetFormTransfer(DbConnection connection, DbTransaction transaction, IDictionary<string, object> parameters)
        {
            // EditForm must hold at least one row; an empty table throws here before anything is
            // written.
            DataRow form = ((DataTable)parameters["EditForm"]).Rows[0];
            // Value gives null for a missing or DBNull ReasonID, and "as int?" gives null for a
            // value boxed as any type but Int32, so either case compares unequal and takes the
            // direct-move branch.
            bool export = Value(form, "ReasonID") as int? == (int)TransforReason.TransferToWarehouse;
            int formId = CreateForm(connection, transaction, form, eAssetFormProcessTypes.AssetTransferring, "Reports/TransfareAssetReportFile");
            // This id is the UpdateTransactionID of every asset in the batch, so one System row
            // covers the whole list.
            int updateId = AddSystemTransaction(connection, transaction, form, "تم إضافة الأصول إلي " + form["Title"], TransactionType.System);

            // An empty list still leaves a form and its log row, with no items.
            foreach (DataRow item in ((DataTable)parameters["listOfAsset"]).Rows)
            {
                int assetId = (int)item["AssetID"];
                int logId = AddAssetTransaction(connection, transaction, assetId, (int)eAssetFormProcessTypes.AssetTransferring, formId, (int)form["ReasonID"], (int)form["UserID"]);
                // INSERT...SELECT reads the asset row before the UPDATE below, so FromLocationID
                // and OldAssetStateID are the old values. coalesce keeps them when the form gives
                // none: an asset at location 3 under a form with no LocationID gets From 3 and To
                // 3. An AssetID missing from Assets selects no row and inserts nothing.
                Execute(connection, transaction, @"INSERT INTO AssetFormTransferItem (AssetTransferFormID,AssetID,FromLocationID,ToLocationID,OldAssetStateID,NewAssetStateID,ProcessID,AssetTransactionID)
                    SELECT @FormID,AssetID,LocationID,coalesce(@LocationID,LocationID),AssetStateID,coalesce(@NewAssetStateID,AssetStateID),@ProcessID,@LogID FROM Assets WHERE AssetID=@AssetID",
                    "@FormID", formId, "@LocationID", Value(form, "LocationID"), "@NewAssetStateID", Value(form, "NewAssetStateID"),
                    "@ProcessID", Value(item, "PorcessID"), "@LogID", logId, "@AssetID", assetId);
                // The warehouse branch leaves LocationID untouched and sets IsPendingState=1 with
                // PendingProcessedFormID set to this form. CreateAssetFormRecieve later finds the
                // asset through that flag and this form's ToLocationID.
                Execute(connection, transaction, export
                    ? @"UPDATE Assets SET GurdianShipFormID=@FormID, AssetStateID=coalesce(@NewAssetStateID,AssetStateID), UpdateTransactionID=@UpdateID,
                        IsRecieved=0, IsPendingState=1, PendingProcessedFormID=@FormID WHERE AssetID=@AssetID"
                    : @"UPDATE Assets SET GurdianShipFormID=@FormID, AssetStateID=coalesce(@NewAssetStateID,AssetStateID), UpdateTransactionID=@UpdateID,
                        LocationID=coalesce(@LocationID,LocationID), IsPendingState=0, PendingProcessedFormID=null WHERE AssetID=@AssetID",
                    "@FormID", formId, "@NewAssetStateID", Value(form, "NewAssetStateID"), "@UpdateID", updateId,
                    "@LocationID", Value(form, "LocationID"), "@AssetID", assetId);
            }
            // The caller reads this entry as the procedure's @FormID output.
            parameters["FormID"] = formId;
        }

        // Receives assets left pending by the export (transfer) form @ExportFormID: each must be an item of that
        // form and still pending (as AddItemsToAssetReturnReciveForm checks); the pending state ends and the asset
        // goes to the receiving location (the form's, else where the export sent it).
        public static void CreateAssetFormRecieve(DbConnection connection, DbTransaction transaction, IDictionary<string, object> parameters)
        {
            DataRow form = ((DataTable)parameters["EditForm"]).Rows[0];
            // Convert.ToInt32 accepts the id boxed as any integer type or as a numeric string.
            int exportFormId = Convert.ToInt32(parameters["ExportFormID"]);
            int formId = CreateForm(connection, transaction, form, eAssetFormProcessTypes.AssetReceiving, "Reports/RecieveAssetReportFile");
            int updateId = AddSystemTransaction(connection, transaction, form, "تم إضافة الأصول إلي " + form["Title"], TransactionType.System);

            foreach (DataRow item in ((DataTable)parameters["listOfAsset"]).Rows)
            {
                int assetId = (int)item["AssetID"];
                // A row comes back only when the asset is an item of that export form and still
                // pending. Scalar gives null when no row matches and DBNull when ToLocationID is
                // NULL.
                object toLocation = Scalar(connection, transaction, @"SELECT AssetFormTransferItem.ToLocationID FROM AssetFormTransferItem
                    INNER JOIN Assets ON Assets.AssetID = AssetFormTransferItem.AssetID
                    WHERE AssetFormTransferItem.AssetTransferFormID=@ExportFormID AND AssetFormTransferItem.AssetID=@AssetID AND Assets.IsPendingState=1",
                    "@ExportFormID", exportFormId, "@AssetID", assetId);
                // The throw leaves the form and any earlier assets' rows in the caller's
                // transaction; rolling them back is up to the transaction's owner.
                if (toLocation == null || toLocation == DBNull.Value)
                    throw new Exception("Asset Not in Transfare Form Or not in Pendding state");

                int logId = AddAssetTransaction(connection, transaction, assetId, (int)eAssetFormProcessTypes.AssetReceiving, formId, (int)form["ReasonID"], (int)form["UserID"]);
                // The form's Notes are stored as each item's Reason.
                Execute(connection, transaction, @"INSERT INTO AssetFormReturnRecieverItem (AssetID,AssetFormID,AssetFormTransfareID,Reason,AssetTransactionID)
                    VALUES (@AssetID,@FormID,@ExportFormID,@Reason,@LogID)",
                    "@AssetID", assetId, "@FormID", formId, "@ExportFormID", exportFormId, "@Reason", Value(form, "Notes"), "@LogID", logId);
                // The form's location wins and the export's destination is the fallback. If export
                // form 9 sent an asset to location 5 and this form names none, the asset lands at
                // 5. IsRecieved=1 reverses the 0 the export set.
                Execute(connection, transaction, @"UPDATE Assets SET GurdianShipFormID=@FormID, AssetStateID=coalesce(@NewAssetStateID,AssetStateID), UpdateTransactionID=@UpdateID,
                        LocationID=@LocationID, IsRecieved=1, IsPendingState=0, PendingProcessedFormID=null WHERE AssetID=@AssetID",
                    "@FormID", formId, "@NewAssetStateID", Value(form, "NewAssetStateID"), "@UpdateID", updateId,
                    "@LocationID", Value(form, "LocationID") ?? toLocation, "@AssetID", assetId);
            }
            parameters["FormID"] = formId;
        }

        /// <summary>
        /// Assigning and transferring custody share one body and differ only in the form's process
        /// type and report path.
        /// </summary>
        public static void CreateAssetFormTransferGuardian(DbConnection connection, DbTransaction transaction, IDictionary<string, object> parameters)
        {
            CreateGurdianshipForm(connection, transaction, parameters, eAssetFormProcessTypes.AssetCustody, "Reports/GuadrenTransfareReportFile");
        }

        public static void CreateAssetFormAssignGuardian(DbConnection connection, DbTransaction transaction, IDictionary<string, object> parameters)
        {
            CreateGurdianshipForm(connection, transaction, parameters, eAssetFormProcessTypes.AssetAssignment, "Reports/AssignGuadrenReportFile");
        }

        // The custody goes with the form (its NewEmployeeID), so the assets are pointed at it, as
        // AddItemsToAssetGurdianshipForm and UpdateAssetGurdianship do (the log keeps process type 4 for both).
        private static void CreateGurdianshipForm(DbConnection connection, DbTransaction transaction, IDictionary<string, object> parameters,
            eAssetFormProcessTypes processType, string url)
        {
            DataRow form = ((DataTable)parameters["EditForm"]).Rows[0];
            int formId = CreateForm(connection, transaction, form, processType, url);
            int updateId = AddSystemTransaction(connection, transaction, form, "تم إضافة الأصول إلي " + form["Title"], TransactionType.System);

            foreach (DataRow item in ((DataTable)parameters["listOfAsset"]).Rows)
            {
                int assetId = (int)item["AssetID"];
                // The item is inserted before its log row exists, so its AssetTransactionID is
                // filled in afterwards by the UPDATE below.
                Execute(connection, transaction, @"INSERT INTO AssetFormGurdianshipItem (AssetID,NewStateStateID,OldAssetStateID,GurdianshipFormID,ProcessID)
                    SELECT AssetID,coalesce(@NewAssetStateID,AssetStateID),AssetStateID,@FormID,@ProcessID FROM Assets WHERE AssetID=@AssetID",
                    "@NewAssetStateID", Value(form, "NewAssetStateID"), "@FormID", formId, "@ProcessID", Value(item, "PorcessID"), "@AssetID", assetId);
                int logId = AddAssetTransaction(connection, transaction, assetId, (int)eAssetFormProcessTypes.AssetCustody, formId, (int)form["ReasonID"], (int)form["UserID"]);
                // No LocationID change here; only the form link, the state and the pending flags
                // move.
                Execute(connection, transaction, @"UPDATE Assets SET GurdianShipFormID=@FormID, AssetStateID=coalesce(@NewAssetStateID,AssetStateID), UpdateTransactionID=@UpdateID,
                        IsPendingState=0, PendingProcessedFormID=null WHERE AssetID=@AssetID",
                    "@FormID", formId, "@NewAssetStateID", Value(form, "NewAssetStateID"), "@UpdateID", updateId, "@AssetID", assetId);
                // The match is on asset and form, so if an asset is listed twice, both of its item
                // rows end up with the later log id.
                Execute(connection, transaction, "UPDATE AssetFormGurdianshipItem SET AssetTransactionID=@LogID WHERE AssetID=@AssetID and GurdianshipFormID=@FormID",
                    "@LogID", logId, "@AssetID", assetId, "@FormID", formId);
            }
            parameters["FormID"] = formId;
        }

        // The form as AssetFormModel.CreateAssetForm (the UserID overload) builds it, then its log row as ToAssetLog.
        private static int CreateForm(DbConnection connection, DbTransaction transaction, DataRow form, eAssetFormProcessTypes processType, string url)
        {
            // On an empty AssetForm table max returns DBNull, which gives code 1. If the largest
            // FormID is 41, the code is 42 and FormCode is "00000042".
            object max = Scalar(connection, transaction, "SELECT max(FormID) FROM AssetForm");
            int code = (max == null || max == DBNull.Value ? 0 : Convert.ToInt32(max)) + 1;
            // The direct cast requires FormProcessStateID to be present and non-null.
            int state = (int)form["FormProcessStateID"];
            // This Add transaction is separate from the System one each caller records next; its
            // id becomes the form's AddTransactionID.
            int addId = AddSystemTransaction(connection, transaction, form, "تم إضافة " + form["Title"], TransactionType.Add);
            // Insert and SCOPE_IDENTITY run as one batch, so Scalar returns the new FormID. All
            // three date columns take server time, and UpdateTransactionID, IsDeleted and the last
            // four columns are written as 0. FormProcessedByUserID is the user only for New or
            // Temp states and NULL otherwise.
            int formId = Convert.ToInt32(Scalar(connection, transaction, @"INSERT INTO AssetForm (FormCode,FormSerial,FormProcessReasonID,FormProcessStateID,FormProcessTypeID,
                    FormRefrenceNo,FormTitle,FormDate,Date,FormTime,FormAssetCount,OldEmployeeID,OldEmployeeDepartmentID,NewEmployeeID,NewEmployeeDepartmentID,
                    RequestProcessLocationID,FormSigns,TempProcessID,FormReportURL,Notes,FormProcessedByUserID,AddTransactionID,UpdateTransactionID,IsDeleted,
                    FormBilingualTemplateID,OrientationID,SectorID,TransferFormType)
                VALUES (@FormCode,@Serial,@ReasonID,@StateID,@TypeID,@RefNo,@Title,getdate(),getdate(),getdate(),@AssetCount,@OldEmployeeID,@OldDepID,@NewEmployeeID,@NewDepID,
                    @LocationID,@FormSigns,@TempProcessID,@URL,@Notes,@ProcessedBy,@AddID,0,0,0,0,0,0);
                SELECT SCOPE_IDENTITY();",
                "@FormCode", code.ToString().PadLeft(8, '0'), "@Serial", code, "@ReasonID", form["ReasonID"], "@StateID", state, "@TypeID", (int)processType,
                "@RefNo", Value(form, "RefNo"), "@Title", Value(form, "Title"), "@AssetCount", form["AssetCount"],
                "@OldEmployeeID", Value(form, "OldEmployeeID"), "@OldDepID", Value(form, "OldGurdianshipDepID"),
                "@NewEmployeeID", Value(form, "NewGurdianshipID"), "@NewDepID", Value(form, "NewGurdianshipDepID"),
                "@LocationID", Value(form, "LocationID"), "@FormSigns", Value(form, "FormSigns"), "@TempProcessID", Value(form, "TempProcessID"),
                "@URL", url, "@Notes", Value(form, "Notes"),
                "@ProcessedBy", state == (int)FormProcessState.New || state == (int)FormProcessState.Temp ? form["UserID"] : null, "@AddID", addId));

            // The log row is copied from the stored AssetForm row rather than from the parameters,
            // so it matches what the table actually holds.
            Execute(connection, transaction, @"INSERT INTO AssetFormLog (FormID,FormCode,FormTitle,FormProcessTypeID,FormProcessReasonID,FormProcessStateID,FormProcessedByUserID,
                    Notes,AddTransactionID,UpdateTransactionID,LogDate)
                SELECT FormID,FormCode,FormTitle,FormProcessTypeID,FormProcessReasonID,FormProcessStateID,FormProcessedByUserID,Notes,AddTransactionID,UpdateTransactionID,getdate()
                FROM AssetForm WHERE FormID=@FormID", "@FormID", formId);
            return formId;
        }

        // As Operation.AddSystemTransaction, for the form's user.
        private static int AddSystemTransaction(DbConnection connection, DbTransaction transaction, DataRow form, string description, TransactionType type)
        {
            // Returns the new SystemTransaction id from SCOPE_IDENTITY in the same batch.
            return Convert.ToInt32(Scalar(connection, transaction, @"INSERT INTO SystemTransaction (TransactionDescription,TransactionDate,TransactionTypeID,TransactionByUserID)
                VALUES (@Description,getdate(),@TypeID,@UserID);
                SELECT SCOPE_IDENTITY();",
                "@Description", description, "@TypeID", (int)type, "@UserID", form["UserID"]));
        }

        // The same statements as AssetModel.AddAssetTransaction: the asset's row as it stands, its price and its tags.
        private static int AddAssetTransaction(DbConnection connection, DbTransaction transaction, int assetId, int processTypeId, int formId, int reasonId, int userId)
        {
            // The INSERT names no columns, so this select list must stay in AssetTransactionLog's
            // column order. The inner join means an asset with no AssetPrice row writes no log
            // row.
            Execute(connection, transaction, @" 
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
           ,@UserID UserID
           ,Assets.AddTransactionID
           ,Assets.UpdateTransactionID
           ,getdate()
           ,@ReasonID
           ,@ProcessTypeID
           ,@FormID 
,AssetGroupCode,AssetPrice.ProfitUnitAmount,AssetPrice.ExtraUnitCost,AssetPrice.CostPrice,AssetPrice.SalePrice
  from Assets   inner join [dbo].[AssetPrice] on AssetPrice.AssetID = Assets.AssetID where Assets.AssetID=@AssetID",
                "@UserID", userId, "@ReasonID", reasonId, "@ProcessTypeID", processTypeId, "@FormID", formId, "@AssetID", assetId);

            // The largest AssetTransactionID is taken as the id of the row just written. An empty
            // table gives 0.
            object max = Scalar(connection, transaction, "select max(AssetTransactionID) from AssetTransactionLog ");
            int logId = max == null || max == DBNull.Value ? 0 : Convert.ToInt32(max);

            // Every tag the asset has is copied under the same log id; an asset without tags adds
            // nothing.
            Execute(connection, transaction, "INSERT INTO AssetTagTransactionLog " +
                "select @LogID AssetTransactionID,AssetID,TagID,TagTypeID,TID from AssetTag WHERE AssetTag.AssetID=@AssetID", "@LogID", logId, "@AssetID", assetId);
            return logId;
        }

        private static object Value(DataRow row, string column)
        {
            // Unlike indexing the row directly, which throws on an absent column, this treats a
            // missing column and DBNull alike as null. That lets optional EditForm fields reach
            // SQL as NULL, where coalesce keeps the asset's current value.
            return row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? row[column] : null;
        }

        /// <summary>
        /// Returns the affected-row count, which the callers here ignore.
        /// </summary>
        private static int Execute(DbConnection connection, DbTransaction transaction, string sql, params object[] namesAndValues)
        {
            // Only the command is disposed; the connection and transaction stay with the caller.
            using (DbCommand command = Command(connection, transaction, sql, namesAndValues))
            {
                return command.ExecuteNonQuery();
            }
        }

        private static object Scalar(DbConnection connection, DbTransaction transaction, string sql, params object[] namesAndValues)
        {
            using (DbCommand command = Command(connection, transaction, sql, namesAndValues))
            {
                return command.ExecuteScalar();
            }
        }

        private static DbCommand Command(DbConnection connection, DbTransaction transaction, string sql, object[] namesAndValues)
        {
            DbCommand command = connection.CreateCommand();
            // Every statement joins the caller's transaction and is committed or rolled back with
            // it.
            command.Transaction = transaction;
            command.CommandText = sql;
            // Even indexes hold names and odd ones their values: ("@FormID", 7, "@AssetID", 12)
            // makes two parameters. An odd-length array throws on its last name.
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = (string)namesAndValues[i];
                // A C# null becomes DBNull.Value, which ADO.NET sends as SQL NULL.
                parameter.Value = namesAndValues[i + 1] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}
