/*
 * Packs asset edit form data into one flat record with plain ID, text and flag fields, from one of
 * three sources. The sources are an edit form view model, a sale header, or a bare location and
 * seller for a sales return. Each constructor fills only its own subset of properties, and the
 * rest keep their defaults of null, 0 or false. The FormProcessState and ReasonCategoryID enum
 * values are stored as ints, so the record carries no enum types.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Utility;
using AssetInspector.Resuorces.Common;

namespace AssetInspector.Logic.ViewModel
{
    public class AssetEditFormComplex
    {
        public int? LocationID { get; set; }
        public int? NewGurdianshipID { get; set; }
        public int? NewGurdianshipDepID { get; set; }
        public int? NewAssetStateID { get; set; }
        public int AssetCount { get; set; }
        public int? OldEmployeeID { get; set; }
        public int? OldGurdianshipDepID { get; set; }
        public int? ColorID { get; set; }
        public int? AssetStateID { get; set; }
        public int? AssetUnitID { get; set; }
        public int ClassID { get; set; }
        public bool? IsContainer { get; set; }
        public bool? IsTrackable { get; set; }
        public bool? IsDepreciable { get; set; }
        public string Title { get; set; }
        public string Notes { get; set; }
        public string RefNo { get; set; }
        public string FormSigns { get; set; }
        public int ReasonID { get; set; }
        public int UserID { get; set; }
        public int FormProcessStateID { get; set; }
        public int? TempProcessID { get; set; }

        /// <summary>
        /// Copies the edit form field by field and then applies fallbacks. The guardianship checks
        /// must run after OldEmployeeID and OldGurdianshipDepID are copied, or the fallback would
        /// read nulls.
        /// </summary>
        public AssetEditFormComplex(AssetEditFormViewModel EditForm ,int _userID, FormProcessState formProcessState, int? tempProcessID) {

            // A location of 0 is stored as null, so 0 is never kept as a real location ID.
            LocationID = EditForm.LocationID  != 0 ? EditForm.LocationID : (int?)null;
            NewGurdianshipID = EditForm.NewGurdianshipID;
            NewGurdianshipDepID = EditForm.NewGurdianshipDepID;
            NewAssetStateID = EditForm.NewAssetStateID;
            AssetCount = EditForm.AssetCount;
            OldEmployeeID = EditForm.OldEmployeeID;
            OldGurdianshipDepID = EditForm.OldGurdianshipDepID;
            ColorID = EditForm.ColorID;
            AssetStateID = EditForm.AssetStateID;
            AssetUnitID = EditForm.AssetUnitID;
            ClassID = EditForm.ClassID;
            IsContainer = EditForm.IsContainer;
            IsTrackable = EditForm.IsTrackable;
            IsDepreciable = EditForm.IsDepreciable;
            Title = EditForm.FormTitle;
            Notes = EditForm.Notes;
            RefNo = EditForm.RefrenceNo;
            // Null or empty sign values both become "", so FormSigns is never null after this
            // constructor.
            FormSigns = string.IsNullOrEmpty(EditForm.SignsValues)?"":EditForm.SignsValues;
            UserID = _userID;
            FormProcessStateID = (int)formProcessState;
            ReasonID = EditForm.TransferReasonID;
            TempProcessID = tempProcessID;
            // When no new guardian is chosen, the old one is kept: for example, a null
            // NewGurdianshipID with OldEmployeeID 12 ends as 12. The department check below does
            // the same with OldGurdianshipDepID.
            if (NewGurdianshipID == null)
            {

                NewGurdianshipID = OldEmployeeID;
                
            }
            if (NewGurdianshipDepID == null)
            {

                NewGurdianshipDepID = OldGurdianshipDepID;

            }

        }
        /// <summary>
        /// Builds the record for a sale, with ReasonID fixed to Sales. Guardianship, class and flag
        /// fields stay at their defaults.
        /// </summary>
        public AssetEditFormComplex(AssetFormSaleComplex saleForm, FormProcessState formProcessState,int? tempProcessID,int asssetCount,string BillNo,string refNo)
        {
            LocationID = saleForm.LocationID;
            AssetCount = asssetCount ;
            // The title is a fixed Arabic prefix with BillNo between brackets. A null BillNo
            // concatenates as empty text, giving empty brackets.
            Title = "فاتورة مبيعات رقم [ "+ BillNo+" ]";
            RefNo = refNo;
            UserID = saleForm.SellerUserID;
            FormProcessStateID =(int) formProcessState;
            ReasonID = (int)ReasonCategoryID.Sales;
            TempProcessID = tempProcessID;
        }

        /// <summary>
        /// Builds the record for a sales return: ReasonID is fixed to SalesReturn, the title is a
        /// fixed Arabic text, and RefNo is empty rather than null.
        /// </summary>
        public AssetEditFormComplex(int locationID ,int SellerUserID, FormProcessState formProcessState,  int? tempProcessID,int asssetCount)
        {
            LocationID = locationID;
            AssetCount = asssetCount;
            Title = "فاتورة مبيعات مرتجعة   ";  
            RefNo = "";
            UserID = SellerUserID;
            FormProcessStateID = (int)formProcessState;
            ReasonID = (int)ReasonCategoryID.SalesReturn;
            TempProcessID = tempProcessID;
        }
    }
}
