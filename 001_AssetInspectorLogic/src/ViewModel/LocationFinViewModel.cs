/*
 * LocationFinViewModel holds a location's reference code and ID, who added it and when, and a full
 * name built on read from its parent path. FinBranchViewModel holds a branch title and code.
 */
using System;
using System.ComponentModel.DataAnnotations;
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Resuorces.Common;

namespace AssetInspector.Logic.ViewModel
{
    public class LocationFinViewModel
    {
        public int LocationID { get; set; }

        [Display(Name = "RefrenceNo", ResourceType = typeof(ResCommon))]
        public string LocationRefCode { get; set; }
        [Display(Name = "RefrenceNo", ResourceType = typeof(ResCommon))]
        public int LocationRefID { get; set; }

        [Display(Name = "AddDate", ResourceType = typeof(ResCommon))]
        public DateTime? AddedDate { get; set; }

        /// <summary>
        /// A nullable user ID, and nothing in this class links it to UserName.
        /// </summary>
        [Display(Name = "AddedBy", ResourceType = typeof(ResCommon))]
        public int? AddedBy { get; set; }



        public string UserName { get; set; }
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationName { get; set; }
        /// <summary>
        /// Calls Operation.GetFullLocationName with LocationParentPath, LocationName and the
        /// current culture's direction on every read, so both values must be set beforehand.
        /// </summary>
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]

        public String FullLocationName { get { return Operation.GetFullLocationName(LocationParentPath, LocationName, AssetInspector.Logic.Utility.Culture.CultureHelper.IsRighToLeft()); } }
        public String LocationParentPath { get; set; }
    }

    public class FinBranchViewModel
    {
        public String Title { get; set; }
        public String BranchCode { get; set; }

    }
}
