namespace AssetInspector.DB
{
    /// <summary>
    /// State of an asset form (AssetForm.FormProcessStateID).
    /// 3 is the pending state: AssetFormModel.GetPendingAssetFormList and
    /// GetMyPendingAssetFormList select forms with FormProcessStateID == 3.
    /// </summary>
    public enum FormProcessState
    {
        New = 1,
        Temp = 2,
        OnRequest = 3,
        OnProcess = 4,
        Approved = 5,
        Registered = 6,
        Active = 7,
        Compelete = 8,
        AddedWaitingForEvaluation = 9,
        CreatingForm = 10,
        HasHigherState = 11,
        مكتملة = 12
    }

    /// <summary>
    /// Process type of a form or a transaction log (AssetForm.FormProcessTypeID,
    /// AssetTransactionLog.ProcessTypeID, table LTProcessTypes).
    /// Fixed ids from the code: 2 transfer (UpdateAssetsLoaction), 9 edit (UpdateAssets),
    /// 18 returning a distribution (ReturnRecieveAssets), 20 maintenance
    /// (MaintenanceAssetForm). 4 (custody), used by UpdateAssetGurdianship, is
    /// eAssetFormProcessTypes.AssetCustody.
    /// The three sales members share one value: CreateRetrunSalesForm looks sales forms up by
    /// SalesForm, while they are created with SALES and سند_مبيعات.
    /// </summary>
    public enum ProcessTypeID
    {
        Registration = 1,
        TransferForm = 2,
        Update = 9,
        ReturningDistribution = 18,
        Maintenance = 20,
        Box_Container = 21,
        ClosingForm = 22,
        DefiniedTransfer = 23,
        SALES = 24,
        SalesForm = 24,
        سند_مبيعات = 24
    }

    /// <summary>
    /// Form reasons (AssetForm.FormProcessReasonID, table LTAssetTransferReasons).
    /// Reason 11 is the registration reason (SaveTempAssetToArchieve builds its registration
    /// forms with TransferReasonID = 11).
    /// </summary>
    public enum AssetProcessedReason
    {
        Registation = 11,
        SaleReturn = 37
    }

    /// <summary>
    /// Form reasons (same table as AssetProcessedReason). Other reason ids fixed in the code:
    /// 11 registration, 19 transfer to the warehouse, 30 returning a distribution, 35 box forms.
    /// </summary>
    public enum AssetTransferReason
    {
        SALES = 36
    }

    /// <summary>
    /// Form reasons (same table). 19 is the reason for which UpdateAssetsLoaction only marks
    /// the assets not received and leaves them pending; GetCurrentAssetFormForExport lists
    /// those pending forms.
    /// </summary>
    public enum TransforReason
    {
        TransferToWarehouse = 19
    }

    /// <summary>
    /// Reason written to AssetTransactionLog.TransactionReasoneID (same values as the form
    /// reasons).
    /// </summary>
    public static class TransactionReasoneID
    {
        public const int RegisterByForm = 11;
    }

    /// <summary>
    /// Reason of a sales or sales-return form passed to the stored procedures
    /// (AssetEditFormComplex.ReasonID); same values as AssetTransferReason.SALES and
    /// AssetProcessedReason.SaleReturn.
    /// </summary>
    public enum ReasonCategoryID
    {
        Sales = 36,
        SalesReturn = 37
    }

    /// <summary>
    /// Source of a form item (FormItemSourceTypeID).
    /// </summary>
    public enum FormItemSourceType
    {
        OriginalItem = 1
    }

    /// <summary>
    /// Form process types shown on the process dashboard (compared with
    /// AssetForm.FormProcessTypeID, the same ids as ProcessTypeID).
    /// </summary>
    public enum eAssetFormProcessTypes
    {
        AssetTransferring = 2,
        AssetCustody = 4,
        AssetSold = 24,
        AssetAssignment = 25,
        AssetReceiving = 26,
        AssetPurchased = 27,
        RequestPurchase = 28,
        GuardianSoldAsset = 29,
        AssetDestroyed = 30,
        AssetRentedBranch = 31,
        AssetDonation = 32,
        AssetLend = 33
    }

    /// <summary>
    /// Template types; the names are matched against FormBilingualTemplate.TemplateType.
    /// </summary>
    public enum FixedTemplateType
    {
        SingleAssetTransfer,
        DirectAssetTransfer,
        BatchAssetTransfer
    }

    /// <summary>
    /// Transfer form type (TransferFormType).
    /// </summary>
    public enum AssetTransferFormType
    {
        ASSETTRANSFERSINGLE = 1
    }
}
