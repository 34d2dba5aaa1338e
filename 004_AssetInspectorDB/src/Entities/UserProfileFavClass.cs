/*
 * Records one favourite class for a user as a pair of ids, keyed by its own row id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class UserProfileFavClass
    {
        public int UserProfileFavClassID { get; set; }
        public int ClassID { get; set; }
        public int UserID { get; set; }
    }
}
