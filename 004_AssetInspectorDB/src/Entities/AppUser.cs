/*
 * A user row whose primary key is UserID; AssetForm.EnteredBy points here through
 * FormProcessedByUserID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AppUser
    {
        [Key]
        public int UserID { get; set; }
    }
}
