namespace AssetInspector.DB
{
    /// <summary>
    /// Container modes and box transaction types used by the box-form code.
    /// </summary>
    public static class SystemEnums
    {
        /// <summary>
        /// AssetsClassProfile.ContainerModeID, the ids the sale and its return read as numbers
        /// (ContainerMode): the box form (AssetFormModel.TransferReceiveAndBoxForms.cs) moves quantity for 1, 3 and 4, weight
        /// for 1, 2 and 4; mode 4 gets both back on a return.
        /// </summary>
        public enum AssetClassContainerModeNumber
        {
            OnlyQty = 4,
            Qty = 3,
            WeightAndQty = 1,
            QtyAndMeterSquer = 2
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
    /// AssetsClassProfile.ContainerModeID, as read by AssetFormModel.BoxFormWithoutTrans.cs. The values follow the
    /// modes of SystemEnums.AssetClassContainerModeNumber that the other box-form overload
    /// (AssetFormModel.TransferReceiveAndBoxForms.cs) treats the same way: quantity moves for 1, 3 and 4, weight moves for
    /// 1, 2 and 4.
    /// </summary>
    public enum AssetsContainerTypes
    {
        FixedAsset = 4,
        WeightedAsset = 3,
        QuantityAsset = 1,
        QuantisebirdWeightyAsset = 2
    }

    /// <summary>
    /// BoxTransactionTypeID as read by AssetFormModel.BoxFormWithoutTrans.cs: واریز (deposit) adds, صندوقدار takes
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
    /// (AssetFormModel.V1_CreateNewSalesForm) reads: 1 and 3 move the quantity, 1 and 2 the weight.
    /// </summary>
    public enum ContainerMode
    {
        Both = 1,
        Weight = 2,
        Quantity = 3
    }
}
