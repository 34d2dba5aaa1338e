namespace AssetInspector.DB
{
    /// <summary>
    /// Asset states (Asset.AssetStateID, table LTAssetStates). Fixed ids from the code:
    /// 1 for a newly registered asset (AssetModel.CreateAssets), 7 for a sold asset
    /// (AssetFormModel.SalesForm.cs and .SalesFormV1.cs).
    /// </summary>
    public enum AssetStateKeys
    {
        WaitForDestroy = 3,
        SystemDestroy = 4,
        WaitForStartToSale = 5,
        WaitToBeSold = 6
    }

    /// <summary>
    /// Asset state assigned to Asset.AssetStateID.
    /// </summary>
    public static class AssetStates
    {
        public const int Normal = 1;
    }

    /// <summary>
    /// Asset state written to a transaction log.
    /// </summary>
    public enum AssetState
    {
        Registered = 1
    }

    /// <summary>
    /// Asset states counted as branch stock.
    /// </summary>
    public enum eAssetStateID
    {
        Instore = 1,
        Reserved = 2
    }

    /// <summary>
    /// Maintenance status assigned to Asset.MaintenanceStatusID.
    /// </summary>
    public static class MaintancePlanStatusID
    {
        public const int HasNo = 1;
    }

    /// <summary>
    /// Maintenance status (MaintenanceStatusID, the same column as MaintancePlanStatusID).
    /// </summary>
    public enum MaintenanceStatus
    {
        MaintenanceWaitingForEvaluation = 2
    }

    /// <summary>
    /// Depreciation method compared with DepreciationMethodID.
    /// </summary>
    public static class DepreciationMethodDefinition
    {
        public const int None = 1;
    }

    /// <summary>
    /// Depreciation period (Asset.DepreciatePeriodically).
    /// </summary>
    public enum DepreciationType
    {
        Annually = 1,
        Monthly = 2
    }

    /// <summary>
    /// Asset property field (AssetProperty.FieldNameID).
    /// </summary>
    public enum PropertyField
    {
        PurchasePrice = 1
    }

    /// <summary>
    /// Item state, the type of InItemsLookup.ItemState.
    /// </summary>
    public enum StateType
    {
        PriorYears = 1
    }

    /// <summary>
    /// Sale type, the type of AssetDetail.SaleType. The callers name no member.
    /// </summary>
    public enum StockSaleType
    {
    }
}
