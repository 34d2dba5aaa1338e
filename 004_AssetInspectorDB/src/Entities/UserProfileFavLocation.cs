/*
 * Records one favourite location for a user: LocationID holds the id and Location is the related
 * entity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class UserProfileFavLocation
    {
        public int UserProfileFavLocationID { get; set; }
        public virtual Location Location { get; set; }
        public int LocationID { get; set; }
        public int UserID { get; set; }
    }
}
