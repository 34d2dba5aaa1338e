/*
 * Maps a membership row tying an int UserID to a string User_Id and a User_Name; its key follows
 * the naming convention.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class Table_Membership
    {
        public int Table_MembershipID { get; set; }
        public int UserID { get; set; }
        public string User_Id { get; set; }
        public string User_Name { get; set; }
    }
}
