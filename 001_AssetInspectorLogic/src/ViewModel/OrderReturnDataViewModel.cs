/*
 * Extends the bill model for a return. It adds the sale bill number and a second link,
 * SaleReportURL, which is built like ReportURL but encrypts OrignalFormID instead of BillID.
 */
using AssetInspector.Logic.Utility;
using AssetInspector.Resuorces;
using AssetInspector.Resuorces.Sales;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace AssetInspector.Logic.ViewModel
{
    [DataContract]
    public class OrderReturnDataViewModel : OrderDataViewModel
    {
        [DataMember]
        [Display(Name = "SaleBillNo", ResourceType = typeof(ResSales))]
        public string SaleBillNo { get; set; }

      
        public string DSaleReportURL { get; set; }

        /// <summary>
        /// Returns "#" when DSaleReportURL is empty or CurrentUserID is null. A null OrignalFormID
        /// turns into an empty string, and that empty string is what gets encrypted.
        /// </summary>
        public string SaleReportURL
        {
            get
            {
                if (!string.IsNullOrEmpty(DSaleReportURL))
                {
                    if (CurrentUserID != null)
                    {
                        return "../" + DSaleReportURL +
                               "/" + Helper.EncryptString((OrignalFormID.ToString()) ?? "",
                                   Helper.GenerateEncriptedKey(CurrentUserID.Value));
                    }
                }

                return "#";
            }
        }
    }
}
