namespace AssetInspector.DB
{
    /// <summary>
    /// Container modes and box transaction types used by the box-form code.
    /// </summary>
    public static class SystemEnums
    {
        /// <summary>
        /// AssetsClassProfile.ContainerModeID.
        /// </summary>
        public enum AssetClassContainerModeNumber
        {
            OnlyQty = 1,
            Qty = 2,
            WeightAndQty = 3,
            QtyAndMeterSquer = 4
        }

        /// <summary>
        /// BoxTransactionTypeID (table LTBoxTransactionTypes): IN adds to the container, OUT
        /// takes from it.
        /// </summary>
        public enum BoxTransactionType
        {
            IN = 1,
            OUT = 2
        }
    }

    /// <summary>
    /// AssetsClassProfile.ContainerModeID, as read by AssetFormModel.3. The values follow the
    /// modes of SystemEnums.AssetClassContainerModeNumber that the other box-form overload
    /// (AssetFormModel.2) treats the same way: quantity moves for 1, 2 and 3, weight moves for
    /// 1, 3 and 4.
    /// </summary>
    public enum AssetsContainerTypes
    {
        FixedAsset = 1,
        WeightedAsset = 2,
        QuantityAsset = 3,
        QuantisebirdWeightyAsset = 4
    }

    /// <summary>
    /// BoxTransactionTypeID as read by AssetFormModel.3: واریز (deposit) adds, صندوقدار takes
    /// out; same values as SystemEnums.BoxTransactionType IN and OUT.
    /// </summary>
    public enum BoxTransactionsTypes
    {
        واریز = 1,
        صندوقدار = 2
    }

    /// <summary>
    /// BoxTransactionTypeID of the box forms made by a sale: P takes the sold quantity out of a
    /// container (OUT), S adds the income lines to a container (IN).
    /// </summary>
    public enum BoxTransactionType
    {
        S = 1,
        P = 2
    }

    /// <summary>
    /// AssetsClassProfile.ContainerModeID as read by the sales return; the same ids the sale
    /// (AssetFormModel.V1_CreateNewSalesForm) reads as numbers: 1 and 3 move the quantity, 1 and 2 the weight.
    /// </summary>
    public enum ContainerMode
    {
        Both = 1,
        Weight = 2,
        Quantity = 3
    }
}
