/*
 * Turns entity queries into view-model queries by building expression trees that Entity Framework
 * translates to SQL, so nothing runs until the caller enumerates the result. The asset, transfer
 * and audit projections share the column list in AssetMap, and the return projections share
 * ReturnMap. Extend merges such a shared lambda with a method's own bindings into one member-init
 * lambda, reading the shared part through a path such as item.Asset. Arguments like SelectedList,
 * UserID or IsRtl are captured into the tree for that one query, and the transfer-item overloads
 * read the current UI culture when the query is built. Locations have one expression that serves
 * queries and, compiled once into a static delegate, single loaded entities.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Logic.ViewModel.Auditing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace AssetInspector.Logic.ViewModel
{
    /// <summary>
    /// Projections of the entity queries into view models. Each one is a single Select with
    /// member initialisation, so the query still runs in the database. Display texts are left to
    /// the view model getters, which read them from the resource keys filled here.
    /// </summary>
    public static class ViewModelExtensions
    {
        #region Asset
        /// <summary>
        /// Asset list rows: Extend copies AssetMap's values onto AssetViewModel, dropping any
        /// binding that has no same-named writable property there. IsSelected marks every row when
        /// the flag is set, otherwise only listed IDs: with IsSelected false and SelectedList {3,
        /// 7}, asset 7 is selected and asset 5 is not.
        /// </summary>
        public static IQueryable<AssetViewModel> ToIQueryableAssetViewModel(this IQueryable<DB.Asset> Query, List<int> SelectedList, bool IsSelected,
                                                                          int UserID, bool IsRtl, string PhotoPath)
        {
            // The identity path (e => e) lets AssetMap read the asset row itself; CuurentUserID is
            // the same UserID on every row.
            return Query.Select(Extend(AssetMap(IsRtl, PhotoPath), (DB.Asset e) => e, e => new AssetViewModel
            {
                IsSelected = IsSelected || SelectedList.Contains(e.AssetID),
                CuurentUserID = UserID
            }));
        }

        /// <summary>
        /// The asset as it was stored in one transaction log row.
        /// </summary>
        public static IQueryable<AssetViewModel> ToIQueryableAssetViewModel(this IQueryable<AssetTransactionLog> Query, int UserID, bool IsRtl)
        {
            // Written out field by field instead of through AssetMap because the log row holds the
            // values itself: prices are its own columns rather than the AssetPrice navigation,
            // AddDate is the TransactionDate, tags come from the tag log rows with AssetTagID set
            // to their AssetTagTransactionID, and FormType comes from the row's own process type.
            // A missing class becomes ClassID 0, and class and location names follow the same
            // culture choice as AssetMap.
            return Query.Select(e => new AssetViewModel
            {
                AssetID = e.AssetID,
                AssetTransactionID = e.AssetTransactionID,
                AssetCode = e.AssetCode,
                AssetName = e.AssetName,
                TagList = e.AssetTagTransactionLogs.Select(tag => new AssetTagViewModel
                {
                    TagID = tag.TagID,
                    TagTypeKey = tag.LTRFIDTagType.TagType,
                    TagTypeID = tag.TagTypeID,
                    AssetTagID = tag.AssetTagTransactionID,
                    AssetID = tag.AssetID
                }).ToList(),
                ClassID = e.AssetClassID ?? 0,
                ClassName = IsRtl || e.AssetsClassfication.ClassNameEn == null || e.AssetsClassfication.ClassNameEn == "" ? e.AssetsClassfication.ClassName : e.AssetsClassfication.ClassNameEn,
                ClassCode = e.AssetsClassfication.ClassCode,
                ParentClassPath = e.AssetsClassfication.ParentClassPath,
                AddDate = e.TransactionDate,
                Quantity = e.Quantity,
                IsContainer = e.IsContainer,
                IsTrackable = e.IsTrackable,
                IsDepreciable = e.IsDepreciable,
                IsInMaintance = e.IsInMaintenance,
                IsPendingState = e.IsPendingState,
                IsGrouped = e.AssetGroupCode != null && e.AssetGroupCode != "",
                AssetGroupCode = e.AssetGroupCode,
                LocationID = e.LocationID,
                LocationTypeID = e.Location.LocationTypeID ?? 0,
                LocationTypeKey = e.Location.LTLocationType.LocationTypeText,
                LocationCode = e.Location.LocationCode,
                LocationParentPath = e.Location.LocationParentPath,
                LocationName = IsRtl || e.Location.LocationNameEn == null || e.Location.LocationNameEn == "" ? e.Location.LocationName : e.Location.LocationNameEn,
                AssetStateID = e.AssetStateID,
                AssetStateKey = e.LTAssetState.AssetState,
                AssetUnitID = e.AssetUnit ?? 0,
                ManufactureSN = e.ManufactureSN,
                CurrentPrice = e.AssetPrice ?? 0,
                CostPrice = e.CostPrice,
                SalePrice = e.SalePrice,
                ExtraUnitCostPrice = e.ExtraUnitCost,
                ProfitUnitAmount = e.ProfitUnitAmount,
                MaintancePlanID = e.MaintancePlanID,
                StartMaintancePlanDate = e.StartMaintancePlanDate,
                MaintenanceStatusID = e.MaintenanceStatusID,
                GurdianShipFormID = e.GurdianShipFormID,
                ColorID = e.ColorID,
                Notes = e.Notes,
                AssetWieght = e.Weight,
                AssetWeightUnit = e.AssetWeightUnit,
                FormType = e.LTProcessType.ProcessTypKey,
                CuurentUserID = UserID
            });
        }

        /// <summary>
        /// Transfer rows with an optional proposed state. When NewAssetStateID is given, every row
        /// gets it together with the NewAssetStateKey passed in, as is; when it is null, each row
        /// keeps its own state ID and key, e.g. a row in state 2 shows 2 as both current and new
        /// state. These two bindings replace the ones AssetMap would supply.
        /// </summary>
        public static IQueryable<AssetTransferViewModel> ToIQueryableAssetTransferViewModel(this IQueryable<DB.Asset> Query, List<int> SelectedList, bool IsSelected,
                                                                                          int? NewAssetStateID, string NewAssetStateKey, bool IsRtl)
        {
            // An empty PhotoPath adds no prefix to the class image or asset photo paths.
            return Query.Select(Extend(AssetMap(IsRtl, ""), (DB.Asset e) => e, e => new AssetTransferViewModel
            {
                IsSelected = IsSelected || SelectedList.Contains(e.AssetID),
                NewAssetStateID = NewAssetStateID ?? e.AssetStateID,
                NewAssetStateKey = NewAssetStateID.HasValue ? NewAssetStateKey : e.LTAssetState.AssetState
            }));
        }

        /// <summary>
        /// The assets chosen for a bulk transfer. A given state or trackable flag becomes the
        /// proposed new value.
        /// </summary>
        public static IQueryable<AssetTransferViewModel> ToIQueryableTransferAssetsViewModel(this IQueryable<DB.Asset> Query, int? NewAssetStateID, bool? IsTrackable)
        {
            // Every row is marked selected. IsTrackable null keeps each asset's own flag; true or
            // false proposes that value for all rows. The culture comes from CurrentUICulture at
            // the moment this method is called, not when the query runs.
            return Query.Select(Extend(AssetMap(CultureHelper.IsRighToLeft(), ""), (DB.Asset e) => e, e => new AssetTransferViewModel
            {
                IsSelected = true,
                NewAssetStateID = NewAssetStateID ?? e.AssetStateID,
                IsTrackableNew = IsTrackable ?? e.IsTrackable
            }));
        }

        /// <summary>
        /// Transfer items of temporary processes, shown as their assets. ProcessID comes from the
        /// item, and selection is tested against the item's own AssetID column.
        /// </summary>
        public static IQueryable<AssetTransferViewModel> ToIQueryableTransferAssetsViewModel(this IQueryable<TempProcessTransferItem> Query, List<int> SelectedList, bool IsSelected)
        {
            // The path e => e.Asset makes each shared AssetMap value read through the item's Asset
            // navigation, e.g. AssetName becomes e.Asset.AssetName.
            return Query.Select(Extend(AssetMap(CultureHelper.IsRighToLeft(), ""), (TempProcessTransferItem e) => e.Asset, e => new AssetTransferViewModel
            {
                ProcessID = e.ProcessID,
                IsSelected = IsSelected || SelectedList.Contains(e.AssetID)
            }));
        }

        /// <summary>
        /// The same projection as the transfer-item overload, for TempProcessGuardenItem rows.
        /// </summary>
        public static IQueryable<AssetTransferViewModel> ToIQueryableTransferAssetsViewModel(this IQueryable<TempProcessGuardenItem> Query, List<int> SelectedList, bool IsSelected)
        {
            // Shared values are again read through e.Asset, while ProcessID and the selection test
            // use the item's own columns.
            return Query.Select(Extend(AssetMap(CultureHelper.IsRighToLeft(), ""), (TempProcessGuardenItem e) => e.Asset, e => new AssetTransferViewModel
            {
                ProcessID = e.ProcessID,
                IsSelected = IsSelected || SelectedList.Contains(e.AssetID)
            }));
        }

        /// <summary>
        /// Assets found present in an audit session. IsRtl is fixed to true, so class and location
        /// names are always the stored ClassName and LocationName whatever the culture.
        /// </summary>
        public static IQueryable<AuditAssetViewModel> ToIQueryableAuditViewModel(this IQueryable<AuditSessionPresentAsset> Query, int UserID, string PhotoPath)
        {
            // The session row's AssetID overrides AssetMap's AssetID; every other shared value
            // comes through e.Asset.
            return Query.Select(Extend(AssetMap(true, PhotoPath), (AuditSessionPresentAsset e) => e.Asset, e => new AuditAssetViewModel
            {
                AssetID = e.AssetID
            }));
        }

        /// <summary>
        /// Every column of an asset that the asset view models show. The New* values start equal
        /// to the current ones, so an edit screen can tell what changed. Names follow the culture:
        /// the English name when not right-to-left and one is stored.
        /// </summary>
        private static Expression<Func<DB.Asset, AssetTransferViewModel>> AssetMap(bool IsRtl, string PhotoPath)
        {
            // Every caller passes this to Extend, which copies bindings by property name, so
            // renaming a property here drops it from any target that lacks the new name. TagID is
            // the lowest tag ID of the asset, one value for list display beside the full TagList.
            // CurrentPrice falls back to 0 when no current price is stored, while NewPrice keeps
            // the raw value, so the two differ for such an asset. Photo paths are PhotoPath joined
            // to the stored file name, and each attachment carries the uploader and date of its
            // system transaction.
            return e => new AssetTransferViewModel
            {
                AssetID = e.AssetID,
                AssetCode = e.AssetCode,
                AssetName = e.AssetName,
                TagID = e.AssetTags.Min(tag => tag.TagID),
                TagList = e.AssetTags.Select(tag => new AssetTagViewModel
                {
                    TagID = tag.TagID,
                    TID = tag.TID,
                    TagTypeKey = tag.LTRFIDTagType.TagType,
                    TagTypeID = tag.TagTypeID.Value,
                    AssetTagID = tag.AssetTagID,
                    NewTagID = tag.TagID,
                    NewTID = tag.TID,
                    NewTagTypeKey = tag.LTRFIDTagType.TagType,
                    NewTagTypeID = tag.TagTypeID.Value,
                    AssetID = tag.AssetID
                }).ToList(),
                ClassID = e.AssetClassID,
                ClassName = IsRtl || e.AssetsClassfication.ClassNameEn == null || e.AssetsClassfication.ClassNameEn == "" ? e.AssetsClassfication.ClassName : e.AssetsClassfication.ClassNameEn,
                ClassCode = e.AssetsClassfication.ClassCode,
                ParentClassPath = e.AssetsClassfication.ParentClassPath,
                ClassPhoto = PhotoPath + e.AssetsClassfication.ClassImage,
                repAssetPhoto = e.AssetPhoto == null ? null : PhotoPath + e.AssetPhoto,
                AddDate = e.AddedDate,
                LastUpdateDateValue = e.LastUpdateDate,
                Quantity = e.Quantity,
                IsContainer = e.IsContainer,
                IsGrouped = e.AssetGroupCode != null && e.AssetGroupCode != "",
                IsTrackable = e.IsTrackable,
                IsDepreciable = e.IsDepreciable,
                IsInMaintance = e.IsInMaintenance,
                IsPendingState = e.IsPendingState,
                LocationID = e.LocationID,
                LocationTypeID = e.Location.LocationTypeID ?? 0,
                LocationTypeKey = e.Location.LTLocationType.LocationTypeText,
                LocationCode = e.Location.LocationCode,
                LocationParentPath = e.Location.LocationParentPath,
                LocationName = IsRtl || e.Location.LocationNameEn == null || e.Location.LocationNameEn == "" ? e.Location.LocationName : e.Location.LocationNameEn,
                AssetStateID = e.AssetStateID,
                AssetStateKey = e.LTAssetState.AssetState,
                AssetUnitID = e.AssetUnit ?? 0,
                AssetUnitKey = e.LTAssetUnit.AssetUnitKey,
                ManufactureSN = e.ManufactureSN,
                CurrentPrice = e.AssetPrice.CurrentPrice ?? 0,
                CostPrice = e.AssetPrice.CostPrice,
                SalePrice = e.AssetPrice.SalePrice,
                ExtraUnitCostPrice = e.AssetPrice.ExtraUnitCost,
                ProfitUnitAmount = e.AssetPrice.ProfitUnitAmount,
                MaintancePlanID = e.MaintancePlanID,
                StartMaintancePlanDate = e.StartMaintancePlanDate,
                MaintenanceStatusID = e.MaintenanceStatusID,
                GurdianShipFormID = e.GurdianShipFormID,
                GurdianShipFormTitle = e.AssetForm.FormTitle,
                GurdianShipID = e.AssetForm.NewEmployeeID,
                EmployeeName = e.AssetForm.NewEmployee.EmployeeName,
                GurdianShipDepName = e.AssetForm.NewEmployeeDeparment.DepartmentName,
                FormType = e.AssetForm.LTProcessType.ProcessTypKey,
                DReportURL = e.AssetForm.FormReportURL,
                ColorID = e.ColorID,
                ColorKey = e.LTColor.ColorKey,
                Notes = e.Notes,
                AssetGroupCode = e.AssetGroupCode,
                AssetWieght = e.Weight,
                AssetWeightUnit = e.AssetWeightUnit,
                AssetWeightUnitKey = e.LTAssetUnit1.AssetUnitKey,
                Attachments = e.AssetAttachments.Select(file => new AssetAttachmentViewModel
                {
                    AttachmentID = file.AssetAttachmentID,
                    AttachmentName = file.AttachmentFileName,
                    AttachmentPath = file.AttachmentFilePath,
                    AddedBy = file.SystemTransaction.UserAccount.UserName,
                    AddedDate = file.SystemTransaction.TransactionDate
                }).ToList(),
                IsContainerNew = e.IsContainer,
                IsTrackableNew = e.IsTrackable,
                IsDepreciableNew = e.IsDepreciable,
                NewMaintancePlanID = e.MaintancePlanID,
                NewStartMaintancePlanDate = e.StartMaintancePlanDate,
                NewAssetGroupCode = e.AssetGroupCode,
                NewLocationID = e.LocationID,
                NewLocationParentPath = e.Location.LocationParentPath,
                NewLocationName = IsRtl || e.Location.LocationNameEn == null || e.Location.LocationNameEn == "" ? e.Location.LocationName : e.Location.LocationNameEn,
                NewAssetStateID = e.AssetStateID,
                NewAssetStateKey = e.LTAssetState.AssetState,
                NewGurdianShipID = e.AssetForm.NewEmployeeID,
                NewGurdianShipName = e.AssetForm.NewEmployee.EmployeeName,
                NewGurdianShipDepName = e.AssetForm.NewEmployeeDeparment.DepartmentName,
                NewClassID = e.AssetClassID,
                NewClassName = IsRtl || e.AssetsClassfication.ClassNameEn == null || e.AssetsClassfication.ClassNameEn == "" ? e.AssetsClassfication.ClassName : e.AssetsClassfication.ClassNameEn,
                NewParentClassPath = e.AssetsClassfication.ParentClassPath,
                NewColorID = e.ColorID,
                NewColorKey = e.LTColor.ColorKey,
                NewPrice = e.AssetPrice.CurrentPrice,
                NewQuantity = e.Quantity,
                NewUnitID = e.AssetUnit ?? 0,
                NewUnitKey = e.LTAssetUnit.AssetUnitKey,
                NewManufactureSN = e.ManufactureSN,
                NewExtraUnitCost = e.AssetPrice.ExtraUnitCost,
                NewCostPrice = e.AssetPrice.CostPrice,
                NewProfitUnitAmount = e.AssetPrice.ProfitUnitAmount,
                NewSalePrice = e.AssetPrice.SalePrice,
                NewWeightUnitID = e.AssetWeightUnit
            };
        }
        #endregion

        #region Temp process
        /// <summary>
        /// Registration items of a temporary process. Selection is tested against ProcessID, not an
        /// asset ID.
        /// </summary>
        public static IQueryable<TempAssetViewModel> ToTempAssetViewModel(this IQueryable<TempProcessRegistrationItem> Query, List<int> SelectedList, bool IsSelected)
        {
            // Unlike AssetMap, names are the stored ClassName and LocationName with no culture
            // choice, and ClassPhoto is the bare ClassImage with no path prefix.
            return Query.Select(e => new TempAssetViewModel
            {
                ProcessID = e.ProcessID,
                TempAssetProcessID = e.TempProcessID,
                IsSelected = IsSelected || SelectedList.Contains(e.ProcessID),
                IsPendingState = e.IsPendingState,
                AssetName = e.AssetName,
                AddDate = e.AddDate,
                RefrenceNo = e.RefrenceNo,
                ManufactureSN = e.ManufactureSN,
                Quantity = e.Quantity,
                IsContainer = e.IsContainer,
                IsTrackable = e.IsTrackable,
                Notes = e.Notes,
                Weight = e.Weight,
                AssetGroupCode = e.AssetGroupCode,
                LocationID = e.LocationID,
                LocationName = e.Location.LocationName,
                LocationParentPath = e.Location.LocationParentPath,
                LocationTypeID = e.Location.LocationTypeID ?? 0,
                LocationTypeKey = e.Location.LTLocationType.LocationTypeText,
                ClassID = e.ClassID,
                ClassName = e.AssetsClassfication.ClassName,
                ClassCode = e.AssetsClassfication.ClassCode,
                ParentClassPath = e.AssetsClassfication.ParentClassPath,
                ClassPhoto = e.AssetsClassfication.ClassImage,
                AssetStateID = e.AssetStateID,
                AssetStateKey = e.LTAssetState.AssetState,
                AssetUnitID = e.AssetUnitID,
                AssetUnitKey = e.LTAssetUnit.AssetUnitKey,
                ColorID = e.ColorID,
                ColorKey = e.LTColor.ColorKey
            });
        }

        /// <summary>
        /// A task is available when nobody holds it or this user does, and authorised when it has
        /// no location or its location is one of the user's.
        /// </summary>
        public static IQueryable<UserTaskViewModel> ToUserTaskViewModel(this IQueryable<TempProcess> Query, int UserID, List<int> AuthrizeLocationList)
        {
            // With UserID 5: a task nobody holds, or one held by user 5, is available; one held by
            // user 12 is not. A task with LocationID 8 is authorised only if 8 is in
            // AuthrizeLocationList. TakenByID is the holder's ID and TakenBy the holder's user
            // name.
            return Query.Select(e => new UserTaskViewModel
            {
                ProcessID = e.TempProcessID,
                ProcessTitle = e.Title,
                ProcessDate = e.ProcessDate,
                ProcessType = e.ProcessType,
                ProcessTypeKey = e.LTProcessType.ProcessTypKey,
                ProcessStatus = e.ProcessStatus,
                ProcessStatusKey = e.LTProcessState.ProcessStatusKey,
                FinshedItems = e.FinshedQuantity,
                ItemsQuantity = e.ItemsQuantity,
                TakenByID = e.TakenBy,
                TakenBy = e.TakenByUser.UserName,
                IsAvailable = !e.TakenBy.HasValue || e.TakenBy == UserID,
                IsAuthrForLocation = !e.LocationID.HasValue || AuthrizeLocationList.Contains(e.LocationID.Value)
            });
        }
        #endregion

        #region Forms
        /// <summary>
        /// Asset forms for listing. ProcessedAssetFormID and AssetFormID both hold the form's
        /// FormID, and UserID is the caller's ID copied onto every row.
        /// </summary>
        public static IQueryable<ProcessedAssetFormViewModel> ToProcessedAssetFormViewModel(this IQueryable<AssetForm> Query, int UserID, string EncryptedKey)
        {
            // AddedBy is the user name on the form's adding system transaction; AssetCount is the
            // count stored on the form, not counted here.
            return Query.Select(e => new ProcessedAssetFormViewModel
            {
                ProcessedAssetFormID = e.FormID,
                AssetFormID = e.FormID,
                AssetFormCode = e.FormCode,
                Title = e.FormTitle,
                UserID = UserID,
                DReportURL = e.FormReportURL,
                ProcessTypeID = e.FormProcessTypeID,
                ProcessTypeKey = e.LTProcessType.ProcessTypKey,
                ProcessStateID = e.FormProcessStateID,
                FormDate = e.FormDate,
                AddedBy = e.AddSystemTransaction.UserAccount.UserName,
                AssetCount = e.FormAssetCount,
                Notes = e.Notes
            });
        }

        /// <summary>
        /// Only the ID, code and title of each form.
        /// </summary>
        public static IQueryable<AssetFormBaseViewModel> ToAssetFormBaseViewModel(this IQueryable<AssetForm> Query)
        {
            return Query.Select(e => new AssetFormBaseViewModel
            {
                FormID = e.FormID,
                FormCode = e.FormCode,
                FormTitle = e.FormTitle
            });
        }
        #endregion

        #region Sales
        /// <summary>
        /// A sale bill with its lines. IsRefund is always false here; the return overload below
        /// starts from ReturnMap, which sets it true.
        /// </summary>
        public static IQueryable<OrderDataViewModel> ToOrderDataWithItemViewModel(this IQueryable<AssetFormSale> Query)
        {
            // The sums cast each item value to a nullable type, so a bill with no items sums to
            // null in SQL and then becomes 0 instead of failing to materialise: such a bill shows
            // TotalWieght 0, SaleQuantity 0 and FormItemCount 0. A line with no sale quantity
            // shows 0.
            return Query.Select(e => new OrderDataViewModel
            {
                BillID = e.AssetFormID,
                BillNo = e.AssetForm.FormCode,
                IsRefund = false,
                BillDate = e.CreateDate,
                TotalAmount = e.TotalPrice,
                NetAmount = e.NetPrice,
                TotalTax = e.TotalTaxes,
                TotalDiscount = e.TotalDiscount,
                TotalWieght = e.AssetFormSaleItems.Sum(item => (decimal?)item.SaleWeight) ?? 0,
                SaleQuantity = e.AssetFormSaleItems.Sum(item => (double?)item.SaleQuantity) ?? 0,
                Reciever = e.Reciver,
                LocationID = e.LocationID,
                LocationName = e.Location.LocationName,
                PoSID = e.PoSID,
                UserID = e.SellerUserID,
                OrignalFormID = e.OriginalFormID,
                DReportURL = e.AssetForm.FormReportURL,
                FormItemCount = e.AssetFormSaleItems.Count(),
                OrderItems = e.AssetFormSaleItems.Select(item => new OrderDataItemViewModel
                {
                    AssetFormSaleItemID = item.AssetFormSaleItemID,
                    AssetID = item.AssetID,
                    ClassID = item.Asset.AssetClassID,
                    ParentClassID = item.Asset.AssetsClassfication.ParentClassID,
                    ClassName = item.Asset.AssetsClassfication.ClassName,
                    ParentClassPath = item.Asset.AssetsClassfication.ParentClassPath,
                    ClassPhoto = item.Asset.AssetsClassfication.ClassImage,
                    ClassCode = item.Asset.AssetsClassfication.ClassCode,
                    IsContainer = item.Asset.IsContainer,
                    TagList = item.Asset.AssetTags.Select(tag => new AssetTagDataViewModel { TagID = tag.TagID, TID = tag.TID, TagTypeID = tag.TagTypeID.Value }).ToList(),
                    WieghtUnitValue = item.Asset.LTAssetUnit1.AssetUnitKey,
                    SalePrice = item.SalePrice,
                    OrignalQuantity = item.OrignalQuantity,
                    SaleQuantity = item.SaleQuantity ?? 0,
                    OrignalWieght = item.OrignalWieght,
                    SaleWieght = item.SaleWeight,
                    SaleUnitPrice = item.SaleUnitPrice,
                    OrignalUnitPrice = item.OrignalUnitPrice,
                    SaleExtraUnitCost = item.SaleExtraUnitCost,
                    OrignalExtraUnitCost = item.OriginalExtraUnitCost,
                    SaleProfitUnitAmount = item.SaleProfitUnitAmount,
                    OrignalProfitUnitAmount = item.OriginalProfitUnitAmount,
                    TotalPriceBeforeVAT = item.PriceBeforeVAT,
                    TotalPriceWithVAT = item.PriceAfterVAT,
                    Discount = item.Discount,
                    Tax = item.Tax,
                    SaleStonesPercentage = item.SaleStonesPercentage,
                    UserID = item.SellerUserID,
                    IsCanceld = item.IsCanceled
                }).ToList()
            });
        }

        /// <summary>
        /// A return bill with its returned lines; the sold values of each line come from the sale
        /// line it reverses.
        /// </summary>
        public static IQueryable<OrderReturnDataViewModel> ToOrderDataWithItemViewModel(this IQueryable<AssetFormSaleReturn> Query)
        {
            // ReturnMap(null) supplies the header, so CurrentUserID stays null, and the own
            // bindings add the totals and lines. Each line takes class, tags and sold prices from
            // the sale line via item.AssetFormSaleItem, but quantity, weight, VAT prices, discount
            // and tax from the return line: a line returning 2 units shows SaleQuantity 2 and
            // keeps the sale line's OrignalQuantity. ReturnedWeight is already nullable, so its
            // sum needs no cast; SaleStonesPercentage and IsCanceld are not set on these lines.
            return Query.Select(Extend(ReturnMap(null), (AssetFormSaleReturn e) => e, e => new OrderReturnDataViewModel
            {
                SaleQuantity = e.AssetFormSaleReturnItems.Sum(item => (double?)item.ReturnedQuantity) ?? 0,
                TotalWieght = e.AssetFormSaleReturnItems.Sum(item => item.ReturnedWeight) ?? 0,
                OrderItems = e.AssetFormSaleReturnItems.Select(item => new OrderDataItemViewModel
                {
                    AssetFormSaleItemID = item.AssetFormSaleItemID,
                    AssetID = item.AssetFormSaleItem.AssetID,
                    ClassID = item.AssetFormSaleItem.Asset.AssetClassID,
                    ParentClassID = item.AssetFormSaleItem.Asset.AssetsClassfication.ParentClassID,
                    ClassName = item.AssetFormSaleItem.Asset.AssetsClassfication.ClassName,
                    ParentClassPath = item.AssetFormSaleItem.Asset.AssetsClassfication.ParentClassPath,
                    ClassPhoto = item.AssetFormSaleItem.Asset.AssetsClassfication.ClassImage,
                    ClassCode = item.AssetFormSaleItem.Asset.AssetsClassfication.ClassCode,
                    IsContainer = item.AssetFormSaleItem.Asset.IsContainer,
                    TagList = item.AssetFormSaleItem.Asset.AssetTags.Select(tag => new AssetTagDataViewModel { TagID = tag.TagID, TID = tag.TID, TagTypeID = tag.TagTypeID.Value }).ToList(),
                    WieghtUnitValue = item.AssetFormSaleItem.Asset.LTAssetUnit1.AssetUnitKey,
                    SalePrice = item.AssetFormSaleItem.SalePrice,
                    OrignalQuantity = item.AssetFormSaleItem.OrignalQuantity,
                    SaleQuantity = (double)item.ReturnedQuantity,
                    OrignalWieght = item.AssetFormSaleItem.OrignalWieght,
                    SaleWieght = item.ReturnedWeight ?? 0,
                    SaleUnitPrice = item.AssetFormSaleItem.SaleUnitPrice,
                    OrignalUnitPrice = item.AssetFormSaleItem.OrignalUnitPrice,
                    SaleExtraUnitCost = item.AssetFormSaleItem.SaleExtraUnitCost,
                    OrignalExtraUnitCost = item.AssetFormSaleItem.OriginalExtraUnitCost,
                    SaleProfitUnitAmount = item.AssetFormSaleItem.SaleProfitUnitAmount,
                    OrignalProfitUnitAmount = item.AssetFormSaleItem.OriginalProfitUnitAmount,
                    TotalPriceBeforeVAT = item.PriceBeforeVAT,
                    TotalPriceWithVAT = item.PriceAfterVAT,
                    Discount = item.Discount,
                    Tax = item.Tax,
                    UserID = item.AssetFormSaleItem.SellerUserID
                }).ToList()
            }));
        }

        /// <summary>
        /// Return bill headers without lines or quantity totals; CurrentUserID is copied onto every
        /// row.
        /// </summary>
        public static IQueryable<OrderReturnDataViewModel> ToOrderReturnDataViewModel(this IQueryable<AssetFormSaleReturn> Query, int? CurrentUserID)
        {
            // ReturnMap goes straight to Select, since no bindings are added.
            return Query.Select(ReturnMap(CurrentUserID));
        }

        /// <summary>
        /// Shared header of a return bill, used on its own and as Extend's shared part, so its body
        /// must stay a single member initialisation over OrderReturnDataViewModel.
        /// </summary>
        private static Expression<Func<AssetFormSaleReturn, OrderReturnDataViewModel>> ReturnMap(int? CurrentUserID)
        {
            // IsRefund is always true. OrignalFormID is the sale form being reversed, and
            // SaleBillNo and DSaleReportURL come from that sale form, beside the return form's own
            // BillNo and DReportURL. FormItemCount counts the return lines.
            return e => new OrderReturnDataViewModel
            {
                BillID = e.AssetFormID,
                BillNo = e.AssetForm.FormCode,
                IsRefund = true,
                BillDate = e.CreateDate,
                TotalAmount = e.TotalPrice,
                NetAmount = e.NetPrice,
                TotalTax = e.TotalTaxes,
                TotalDiscount = e.TotalDiscount,
                LocationID = e.LocationID,
                LocationName = e.Location.LocationName,
                PoSID = e.PoSID,
                UserID = e.SellerUserID,
                CurrentUserID = CurrentUserID,
                DReportURL = e.AssetForm.FormReportURL,
                OrignalFormID = e.AssetSaleFormID,
                SaleBillNo = e.SaleAssetForm.FormCode,
                DSaleReportURL = e.SaleAssetForm.FormReportURL,
                FormItemCount = e.AssetFormSaleReturnItems.Count()
            };
        }
        #endregion

        #region Location and classification
        /// <summary>
        /// Location projection; pass it to Select on a query (LINQ to Entities cannot call
        /// ToLocationViewModel itself inside a query).
        /// </summary>
        public static readonly Expression<Func<Location, LocationViewModel>> LocationViewModelMap = e => new LocationViewModel
        {
            id = e.LocationID,
            LocationTypeID = e.LocationTypeID ?? 0,
            ParentLocationID = e.ParentLocationID,
            LocationCode = e.LocationCode,
            LocationNameAr = e.LocationName,
            LocationNameEn = e.LocationNameEn,
            LocationParentPath = e.LocationParentPath,
            LocationTypeKey = e.LTLocationType == null ? null : e.LTLocationType.LocationTypeText
        };

        /// <summary>
        /// Compiled once when the class is initialised and shared by all calls, so one mapping
        /// serves both queries and loaded entities. In memory, the null test on LTLocationType
        /// gives a null key when that navigation is null, instead of an exception.
        /// </summary>
        private static readonly Func<Location, LocationViewModel> LocationViewModelFunc = LocationViewModelMap.Compile();

        /// <summary>
        /// For an entity already in memory; it runs the compiled map, so a null Location throws
        /// NullReferenceException at the first member access.
        /// </summary>
        public static LocationViewModel ToLocationViewModel(this Location Location)
        {
            return LocationViewModelFunc(Location);
        }

        /// <summary>
        /// Uses the same expression inside the query, so rows read here and entities mapped by
        /// ToLocationViewModel have the same shape.
        /// </summary>
        public static IQueryable<LocationViewModel> ToFlatLocationViewModel(this IQueryable<Location> Query)
        {
            return Query.Select(LocationViewModelMap);
        }

        /// <summary>
        /// Classifications as flat rows carrying both names with no culture choice; ClassPhoto is
        /// the bare ClassImage.
        /// </summary>
        public static IQueryable<ClassficationViewModel> ToFlatClassficationViewModel(this IQueryable<AssetsClassfication> Query)
        {
            return Query.Select(e => new ClassficationViewModel
            {
                ClassID = e.ClassID,
                ParentClassID = e.ParentClassID,
                ClassName = e.ClassName,
                ClassNameEn = e.ClassNameEn,
                ParentClassPath = e.ParentClassPath,
                ClassPhoto = e.ClassImage,
                ClassCode = e.ClassCode
            });
        }
        #endregion

        /// <summary>
        /// Builds one member-init projection from a shared one: the shared values (read through
        /// the Path from the source row) go to the TResult properties of the same name, then the
        /// Own values are added or take their place.
        /// </summary>
        private static Expression<Func<TSource, TResult>> Extend<TSource, TShared, TResult>(LambdaExpression Shared, Expression<Func<TSource, TShared>> Path,
                                                                                          Expression<Func<TSource, TResult>> Own)
        {
            // Own's parameter becomes the parameter of the result, so every shared value has to be
            // rewritten in terms of it.
            var Source = Own.Parameters[0];
            // Swap gets the Path body, its parameter and Source, so Row stands for the path
            // applied to Source: Source itself for the identity paths, Source.Asset for the
            // temp-item and audit overloads.
            var Row = Predicates.Swap(Path.Body, Path.Parameters[0], Source);
            // Own must be a member initialisation, or this cast throws InvalidCastException. Its
            // bindings decide which shared values are overridden.
            var OwnBindings = ((MemberInitExpression)Own.Body).Bindings;
            var Bindings = new List<MemberBinding>();
            // Shared must also be a member initialisation, and each of its bindings a plain
            // assignment; a nested member or list binding makes this cast throw.
            foreach (MemberAssignment Binding in ((MemberInitExpression)Shared.Body).Bindings)
            {
                // Looks the name up on TResult, which may differ from the type Shared builds:
                // AssetMap builds AssetTransferViewModel, but ToIQueryableAssetViewModel targets
                // AssetViewModel.
                var Property = typeof(TResult).GetProperty(Binding.Member.Name);
                // Skipped when TResult has no such property, the property has no setter, or Own
                // binds it, so each property is bound once. Example: the DB.Asset transfer
                // overload binds NewAssetStateID, so AssetMap's NewAssetStateID = e.AssetStateID
                // is left out.
                if (Property == null || !Property.CanWrite || OwnBindings.Any(b => b.Member.Name == Property.Name))
                    continue;
                // Moves the shared value from Shared's parameter onto Row; on a
                // TempProcessTransferItem query e.AssetName becomes Source.Asset.AssetName.
                var Value = Predicates.Swap(Binding.Expression, Shared.Parameters[0], Row);
                // Matching types are bound as they are. An int value for an int? property is
                // converted below; any other mismatch, such as an int? value for an int property,
                // drops the value without an error.
                if (Value.Type != Property.PropertyType)
                {
                    if (Nullable.GetUnderlyingType(Property.PropertyType) != Value.Type)
                        continue;
                    // Lifts T to T? so the binding's type equals the property's.
                    Value = Expression.Convert(Value, Property.PropertyType);
                }
                Bindings.Add(Expression.Bind(Property, Value));
            }
            // Own's bindings go last, in their own order, after the shared ones that survived.
            Bindings.AddRange(OwnBindings);
            // Expression.New(Type) needs a parameterless constructor on TResult. The result is one
            // lambda over Source holding a single member initialisation, the shape Entity
            // Framework translates.
            return Expression.Lambda<Func<TSource, TResult>>(Expression.MemberInit(Expression.New(typeof(TResult)), Bindings), Source);
        }
    }
}
