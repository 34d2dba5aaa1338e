/*
 * Pairs a UserID with a LocationID as plain ints; nothing in this class keeps a pair from
 * appearing twice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class UserAccessLocation
    {
        public int UserAccessLocationID { get; set; }
        public int LocationID { get; set; }
        public int UserID { get; set; }
    }
}
