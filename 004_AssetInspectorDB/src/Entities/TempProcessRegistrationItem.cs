/*
 * Holds a registration entry under ProcessID and TempProcessID, both required plain ints, with the
 * asset's name, location, class, state, unit, color, counts, flags and notes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class TempProcessRegistrationItem
    {
        public int TempProcessRegistrationItemID { get; set; }
        public bool IsPendingState { get; set; }
        public bool IsRegistered { get; set; }
        public int LocationID { get; set; }
        /// <summary>
        /// LocationID, ClassID, AssetStateID and AssetUnitID are non-nullable ints, so each of
        /// these four links is required.
        /// </summary>
        [ForeignKey("LocationID")]
        public virtual Location Location { get; set; }
        public string AssetName { get; set; }
        public DateTime AddDate { get; set; }
        public int ClassID { get; set; }
        [ForeignKey("ClassID")]
        public virtual AssetsClassfication AssetsClassfication { get; set; }
        public int AssetStateID { get; set; }
        [ForeignKey("AssetStateID")]
        public virtual LTAssetState LTAssetState { get; set; }
        public int AssetUnitID { get; set; }
        [ForeignKey("AssetUnitID")]
        public virtual LTAssetUnit LTAssetUnit { get; set; }
        /// <summary>
        /// ColorID is an int? pointing to LTColor, not Color, so an entry may have no color.
        /// </summary>
        public int? ColorID { get; set; }
        [ForeignKey("ColorID")]
        public virtual LTColor LTColor { get; set; }
        public string RefrenceNo { get; set; }
        public string ManufactureSN { get; set; }
        /// <summary>
        /// Quantity is a double while Weight is a decimal, and C# has no implicit conversion
        /// between them, so arithmetic that mixes the two needs an explicit cast.
        /// </summary>
        public double Quantity { get; set; }
        public bool IsContainer { get; set; }
        public bool IsTrackable { get; set; }
        public string Notes { get; set; }
        public decimal Weight { get; set; }
        public string AssetGroupCode { get; set; }
        public int ProcessID { get; set; }
        public int TempProcessID { get; set; }
    }
}
