/*
 * Registration of a tag ID to an asset under a transaction and a WorkingPlaceID, with all links
 * kept as plain values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetTagRegistration
    {
        public int AssetTagRegistrationID { get; set; }
        public int AssetID { get; set; }
        public string TagID { get; set; }
        public int TransactionID { get; set; }
        public int WorkingPlaceID { get; set; }
    }
}
