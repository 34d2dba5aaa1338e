/*
 * Records the quantity and weight added to a container asset from an income asset for a sale,
 * keeping the original, added and current values side by side. Quantities mix float and double
 * while weights are decimal, so combining a weight with a quantity needs an explicit cast.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormSaleIncomItem
    {
        public int AssetFormSaleIncomItemID { get; set; }
        public float AddedQuantity { get; set; }
        public decimal AddedWeight { get; set; }
        public int ContainerAssetID { get; set; }
        public virtual AssetTransactionLog ContainerAssetLog { get; set; }
        public double CurrentQuantity { get; set; }
        public decimal CurrentWeight { get; set; }
        public int IncomeAssetID { get; set; }
        public virtual AssetTransactionLog IncomeAssetLog { get; set; }
        public int IncomeAssetTransactionID { get; set; }
        public double OrignalQuantity { get; set; }
        public decimal OrignalWeight { get; set; }
    }
}
