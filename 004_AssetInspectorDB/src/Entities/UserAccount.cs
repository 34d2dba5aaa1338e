/*
 * Maps a user with a full name and user name; [Key] makes UserID the key, because the convention
 * would otherwise pick the string Id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class UserAccount
    {
        [Key]
        public int UserID { get; set; }
        public string FullName { get; set; }
        public string Id { get; set; }
        public string UserName { get; set; }
    }
}
