/*
 * Data contracts for a sale return. AssetFormSaleReturnData holds the header of a returned sale
 * form with its totals, payment method and point of sale, and SaleReturnItemComplex holds one
 * returned line linked back to its sale item and asset transaction. Both are marked DataContract,
 * so DataContractSerializer writes only members tagged DataMember, and every member here is
 * tagged.
 */
using System;
using System.Runtime.Serialization;

namespace AssetInspector.Logic.ViewModel
{
    [DataContract]
    public class AssetFormSaleReturnData
    {
          
        [DataMember]
        public int AssetFormID { get; set; }
        [DataMember]
        public int AssetFormSaleID { get; set; }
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
        /// <summary>
        /// Nothing here ties NetPrice to TotalPrice, TotalTaxes and TotalDiscount, so whoever fills
        /// the object must set all four.
        /// </summary>
        [DataMember]
        public decimal NetPrice { get; set; }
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

    }


   [DataContract]
    public class SaleReturnItemComplex
    {

        [DataMember]
        public int AssetFormID { get; set; }
        [DataMember]
        public int AssetFormSaleItemID { get; set; }
        [DataMember]
        public string SaleItemRefCode { get; set; }
        [DataMember]
        public int AssetTransactionID { get; set; }
        /// <summary>
        /// Weight and quantity are both carried as decimals, and the object itself checks neither
        /// their sign nor that one of them is set.
        /// </summary>
        [DataMember]
        public decimal ReturnedWeight { get; set; }
        [DataMember]
        public decimal ReturnedQuantity { get; set; }
        [DataMember]
        public decimal Tax { get; set; }
        [DataMember]
        public decimal TaxesPercentage { get; set; }
        [DataMember]
        public decimal PriceBeforeVAT { get; set; }
        [DataMember]
        public decimal PriceAfterVAT { get; set; }
        [DataMember]
        public int? CancelReasonID { get; set; }
        [DataMember]
        public int SellerUserID { get; set; }
       
    }


}
