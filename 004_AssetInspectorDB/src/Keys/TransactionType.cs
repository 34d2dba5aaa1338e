namespace AssetInspector.DB
{
    /// <summary>
    /// Type of a system transaction (SystemTransaction.TransactionTypeID), also the type shown
    /// by UserTransactionViewModel. AddAsset and AddAssetDetails are also passed by
    /// AssetModel.CreateAssets as the process type and the reason of the registration log, so
    /// they carry ProcessTypeID.Registration (1) and the registration reason (11).
    /// </summary>
    public enum TransactionType
    {
        AddAsset = 1,
        Add = 2,
        Adding = 3,
        AddingSucess = 4,
        EditAssetTags = 5,
        Error = 6,
        ErrorTyp = 7,
        Failure = 8,
        Insert = 9,
        NotHaveAuthorize = 10,
        AddAssetDetails = 11,
        Success = 12,
        System = 13,
        SystemError = 14,
        UPDATE = 15,
        Update = 16,
        Warning = 17,
        إضافة = 18,
        تعديل = 19
    }
}
