/*
 * Adds the fields shared by asset forms on top of the base ID, code and title: date, transfer
 * reason, signatures, notes, reference number and the adding and approving users. The transfer
 * reason is stored as an ID and a resource key, and TransferReason turns the key into localized
 * text. Signatures are held as one comma-separated string, with SignsIDs as a list view over it.
 */
namespace AssetInspector.Logic.ViewModel
{
    using AssetInspector.Logic.Validator;
    using AssetInspector.Resuorces;
    using AssetInspector.Resuorces.Lookup;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    public class AssetFormViewModel : AssetFormBaseViewModel
    {


        [Display(Name = "FormDate", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public DateTime FormDate { get; set; }

        [Display(Name = "Reason", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public int TransferReasonID { get; set; }

        [Display(Name = "Reason", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public string TransferReasonKey { get; set; }


        [Display(Name = "Reason", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public string TransferReason
        {
            get
            {
                // Unlike the "same as old" displays in derived forms, a missing key here shows
                // ResCommon.Error, since every form is expected to have a reason.
                return string.IsNullOrEmpty(TransferReasonKey) ? Resuorces.Common.ResCommon.Error : new System.Resources.ResourceManager(typeof(Resuorces.Lookup.ResTransferReason)).GetString(TransferReasonKey);
            }

        }

        /// <summary>
        /// The list is rebuilt from SignsValues on each read, so adding to the returned list
        /// changes nothing; callers must assign a whole list to store it.
        /// </summary>
        [EmployeeSignValidator]
        [Display(Name = "Signs", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public List<string> SignsIDs {
            set {
                // Assigning null is ignored and leaves the previous SignsValues in place.
                if(!(value is null))
                    SignsValues = string.Join(",", value);
            }
            get
            {
                // Splits on commas and drops empty entries, so "3,,7" yields ["3","7"]. A null
                // SignsValues gives an empty list, never null.
                return SignsValues is null ? new List<string>() : SignsValues.Split(new char[] { ','}, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
        }

        public string SignsValues { get; set; }

        [Display(Name = "Notes", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public string Notes { get; set; }

        [Display(Name = "RefrenceNo", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public string RefrenceNo { get; set; }


        [Display(Name = "AddedBy", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public string AddedByUser { get; set; }

        [Display(Name = "Responsible", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public string ApprovedByUser { get; set; }




    }
}
