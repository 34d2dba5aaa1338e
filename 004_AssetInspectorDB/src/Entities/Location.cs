/*
 * Maps a location with code, names, a LocationParentPath text and a ParentLocationID for its
 * parent; only the type has a navigation, and the other ids are plain columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class Location
    {
        public int LocationID { get; set; }
        public int ClientId { get; set; }
        public int? CurrencyId { get; set; }
        public string FullLocationName { get; set; }
        public string FullLocationNameEN { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// IsActive, IsDeleted and IsRemoved are three independent flags, so a query for usable
        /// locations has to decide which of them to test.
        /// </summary>
        public bool IsRemoved { get; set; }
        /// <summary>
        /// Resolves through LocationTypeID, an int?, so a location may have no type;
        /// LocationTypeIDParent takes no part in this link.
        /// </summary>
        [ForeignKey("LocationTypeID")]
        public virtual LTLocationType LTLocationType { get; set; }
        public int LocationClassId { get; set; }
        public string LocationCode { get; set; }
        public string LocationName { get; set; }
        public string LocationNameEn { get; set; }
        public string LocationParentPath { get; set; }
        public int? LocationTypeID { get; set; }
        public int LocationTypeIDParent { get; set; }
        public int? ParentLocationID { get; set; }
        public int? UserID { get; set; }
    }
}
