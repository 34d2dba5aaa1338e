/*
 * Represents a sale bill, flagged by IsRefund when it is a refund, with its header totals, user,
 * branch and payment lists, location, point of sale, line items, income items and returns. Members
 * marked [DataMember] go through data contract serialization, while ReportURL, PriceUnit, the unit
 * and payment-method names and the other unmarked members stay out of it. The unit and
 * payment-method names are looked up in resource classes on each read, and each falls back to an
 * empty string on any exception. ReportURL builds a link that carries the bill ID encrypted with a
 * key derived from CurrentUserID.
 */
using AssetInspector.Logic.Utility;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Resuorces;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Resuorces.Sales;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Resources;
using System.Runtime.Serialization;
using System.Text;

namespace AssetInspector.Logic.ViewModel
{
    [DataContract]
    public class OrderDataViewModel
    {
        [DataMember]
        public int BillID { get; set; }

        [DataMember]
        [Display(Name = "BillNo", ResourceType = typeof(ResSales))]
        public string BillNo { get; set; }

        [DataMember]
        public bool IsRefund { get; set; }

        [DataMember]
        [Display(Name = "BillDate", ResourceType = typeof(ResSales))]
        public DateTime BillDate { get; set; }

        [DataMember]
        [Display(Name = "TotalAmount", ResourceType = typeof(ResSales))]
        public decimal TotalAmount { get; set; }

        [DataMember]
        [Display(Name = "NetAmount", ResourceType = typeof(ResSales))]
        public decimal NetAmount { get; set; }

        [DataMember]
        [Display(Name = "TotalWieght", ResourceType = typeof(ResSales))]
        public decimal TotalWieght { get; set; }

        [DataMember]
        [Display(Name = "TotalTax", ResourceType = typeof(ResSales))]
        public decimal TotalTax { get; set; }

        [DataMember]
        [Display(Name = "TotalProfit", ResourceType = typeof(ResSales))]
        public decimal TotalProfit { get; set; }

        [DataMember]
        public List<string> UserList { get; set; }

        [DataMember]
        public List<string> BranchList { get; set; }

        [DataMember]
        public List<string> PaymentList { get; set; }

        /// <summary>
        /// Unlike the branch and payment display strings, this one has no [DataMember], so it is
        /// not serialized with the contract.
        /// </summary>
        public string DisplayUserList { get; set; }

        [DataMember]
        public string DisplayBranchList { get; set; }

        [DataMember]
        public string DisplayPaymentList { get; set; }

        [DataMember]
        [Display(Name = "TotalDiscount", ResourceType = typeof(ResSales))]
        public decimal TotalDiscount { get; set; }

        [DataMember]
        [Display(Name = "Reciever", ResourceType = typeof(ResSales))]
        public string Reciever { get; set; }
        public string PriceUnit { get; set; }
       
        /// <summary>
        /// Looks WieghtUnitValue up in ResAssetUnit. Any exception, such as ArgumentNullException
        /// for a null key, returns an empty string, while a key missing from the resources still
        /// returns null. Assignments are ignored.
        /// </summary>
        public string WieghtUnit
        {
            get
            {
                try { 
                ResourceManager rm = new ResourceManager(typeof(ResAssetUnit));
                return rm.GetString(WieghtUnitValue);
                }
                catch
                { return ""; }
            }
            set
            {

            }
        }

        public string WieghtUnitValue { get; set; }

        [DataMember]
        public int LocationID { get; set; }

        [DataMember]
        [Display(Name = "LocationName", ResourceType = typeof(ResSales))]
        public string LocationName { get; set; }

        [DataMember]
        [Display(Name = "PoSID", ResourceType = typeof(ResSales))]
        public int PoSID { get; set; }
        public int Datestring { get; set; }
        [DataMember]
        public int UserID { get; set; }
        [DataMember]
        public int? CurrentUserID { get; set; }
        [DataMember]
        [Display(Name = "UserName", ResourceType = typeof(ResSales))]
        public string UserName { get; set; }
        [DataMember]
        public List<OrderDataItemViewModel> OrderItems { get; set; }
        [DataMember]
        public List<SalesIncomeItem> SaleIncomeItem { get; set; }

        /// <summary>
        /// Returns "#" unless DReportURL is non-empty and CurrentUserID is set. Otherwise
        /// Helper.EncryptString encrypts the bill ID text with the key from
        /// Helper.GenerateEncriptedKey(CurrentUserID) and appends it. For example, DReportURL
        /// "Sales/Print", BillID 15 and CurrentUserID 3 give "../Sales/Print/" followed by "15"
        /// encrypted under the key for user 3. The link therefore depends on the viewing user, so
        /// CurrentUserID must be filled before this is read.
        /// </summary>
        public string ReportURL
        {
            get
            {
                if (!string.IsNullOrEmpty(DReportURL))
                {
                    if (CurrentUserID != null)
                    {
                        return "../" + DReportURL +
                               "/" + Helper.EncryptString((BillID.ToString()) ?? "",
                                   Helper.GenerateEncriptedKey(CurrentUserID.Value));
                    }
                }

                return "#";
            }
        }

        public string DReportURL { get; set; }

        /// <summary>
        /// Follows the same lookup pattern as WieghtUnit, keyed by PaymentMethodValue in
        /// ResPaymentMethod.
        /// </summary>
        [Display(Name = "PaymentMethod", ResourceType = typeof(ResSales))]
        public string PaymentMethod
        {
            get
            {
                try
                {
                    ResourceManager rm = new ResourceManager(typeof(ResPaymentMethod));
                    return rm.GetString(PaymentMethodValue);
                }

                catch
                { return ""; }
            }
            set
            {

            }
        }

        public string PaymentMethodValue { get; set; }

        [Display(Name = "TotalQuantity", ResourceType = typeof(ResSales))]
        public double SaleQuantity { get; set; }
        public string QuantityUnitValue { get; set; }
        /// <summary>
        /// Resolves QuantityUnitValue in ResAssetUnit the same way and returns an empty string on
        /// any exception.
        /// </summary>
        public string QuantityUnit
        {
            get
            {
                try
                {
                    ResourceManager rm = new ResourceManager(typeof(ResAssetUnit));
                    return rm.GetString(QuantityUnitValue);
                }
                catch
                { return ""; }
            }
            set
            {

            }
        }

        public int? OrignalFormID { get; set; }

        public int FormItemCount { get; set; }

        public int? FinDailyRecord { get; set; }

        [DataMember]
        public List<OrderReturnDataViewModel> OrderReturns { get; set; }
    }
}
