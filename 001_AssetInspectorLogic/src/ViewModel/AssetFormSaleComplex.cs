/*
 * Defines three data contracts for sales: a sale header, a sale line item, and weight and quantity
 * figures for an asset inside a container asset. Only members marked [DataMember] are written or
 * read by a DataContractSerializer, and every property here is marked. None of the classes holds
 * logic, so all totals and prices are whatever the caller sets. AssetFormID links a line item to
 * its header.
 */
using System;
using System.Runtime.Serialization;

namespace AssetInspector.Logic.ViewModel
{
    /// <summary>
    /// Header of one sale form. TotalPrice, TotalTaxes, TotalDiscount and NetPrice are stored
    /// values, and nothing here keeps them consistent with the line items.
    /// </summary>
    [DataContract]
    public class AssetFormSaleComplex
    {
        #region Asset Form
        [DataMember]
        public int AssetFormID { get; set; }
        [DataMember]
        public string FormNumber { get; set; }
        [DataMember]
        public string Reciver { get; set; }
        [DataMember]
        public string ReciverTaxNum { get; set; }
        [DataMember]
        public int SellerUserID { get; set; }
        [DataMember]
        public string UserGuidID { get; set; }
        [DataMember]
        public decimal TotalPrice { get; set; }
        [DataMember]
        public decimal TotalTaxes { get; set; }
        [DataMember]
        public decimal TotalDiscount { get; set; }
        [DataMember]
        public decimal NetPrice { get; set; }
        /// <summary>
        /// Nullable, so a header can exist without any OriginalFormID.
        /// </summary>
        [DataMember]
        public int? OriginalFormID { get; set; }
        [DataMember]
        public int PoSID { get; set; }
        [DataMember]
        public int LocationID { get; set; }
        [DataMember]
        public string RefNo { get; set; }
        
        [DataMember]    
        public int PaymentMethodID { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        #endregion



    }
    /// <summary>
    /// One sold asset line, tied to its header by AssetFormID and to an asset transaction by
    /// AssetTransactionID.
    /// </summary>
    [DataContract]
    public class SaleItemComplex
    {
        #region Asset Item
        [DataMember]
        public int AssetFormID { get; set; }
        [DataMember]
        public int AssetID { get; set; }
        [DataMember]
        public int AssetTransactionID { get; set; }
        /// <summary>
        /// Most figures come in an Orignal/Original and Sale pair, so a line can hold both the
        /// stored value and the value used in the sale.
        /// </summary>
        [DataMember]
        public decimal OrignalWieght { get; set; }
        [DataMember]
        public decimal SaleWieght { get; set; }
        /// <summary>
        /// This is the only nullable decimal in the line, so a line may carry no stones percentage
        /// at all.
        /// </summary>
        [DataMember]
        public decimal? SaleStonesPercentage { get; set; }
        [DataMember]
        public double OrignalQuantity { get; set; }
        [DataMember]
        public double SaleQuantity { get; set; }
        [DataMember]
        public decimal OriginalProfitUnitAmount { get; set; }
        [DataMember]
        public decimal SaleProfitUnitAmount { get; set; }
        [DataMember]
        public decimal OriginalExtraUnitCost { get; set; }
        [DataMember]
        public decimal SaleExtraUnitCost { get; set; }
        [DataMember]
        public decimal OrignalUnitPrice { get; set; }
        [DataMember]
        public decimal SaleUnitPrice { get; set; }
        [DataMember]
        public decimal Tax { get; set; }
        [DataMember]
        public decimal TaxesPercentage { get; set; }
        [DataMember]
        public decimal PriceBeforeVAT { get; set; }
        [DataMember]
        public decimal PriceAfterVAT { get; set; }
        [DataMember]
        public decimal OrignalPrice { get; set; }
        [DataMember]
        public decimal SalePrice { get; set; }
        [DataMember]
        public decimal Discount { get; set; }
        /// <summary>
        /// CancelReasonID is nullable and IsCanceled is a separate flag. Nothing here ties the two
        /// together.
        /// </summary>
        [DataMember]
        public int? CancelReasonID { get; set; }
        [DataMember]
        public bool IsCanceled { get; set; }
        [DataMember]
        public int SellerUserID { get; set; }
        /// <summary>
        /// This is a nullable link to another form, separate from the header's OriginalFormID.
        /// </summary>
        [DataMember]
        public int? ModifyFormID { get; set; }


        #endregion
    }

    /// <summary>
    /// Holds the added, original and current figures for an asset placed into a container asset.
    /// </summary>
    [DataContract]
    public class SaleIncomeDataComplex
    {
        [DataMember]
        public int ConatinerAssetID { get; set; }
        [DataMember]
        public int AssetID { get; set; }
        [DataMember]
        public decimal AddedWeight { get; set; }
        /// <summary>
        /// AddedQuantity is a float, while the other quantities in this class are doubles, so
        /// values may lose precision when combined.
        /// </summary>
        [DataMember]
        public float AddedQuantity { get; set; }
        [DataMember]
        public decimal OrignalWeight { get; set; }
        [DataMember]
        public double OrignalQuantity { get; set; }
        [DataMember]
        public decimal CurrentWeight { get; set; }
        [DataMember]
        public double CurrentQuantity { get; set; }
    }
}
