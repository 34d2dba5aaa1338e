/*
 * Puts one user into one user group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class UserRole
    {
        public int UserRoleID { get; set; }
        public int GroupID { get; set; }
        /// <summary>
        /// GroupID does not follow the key-naming convention for UserGroup, so this attribute names
        /// it as the navigation's foreign key.
        /// </summary>
        [ForeignKey("GroupID")]
        public virtual UserGroup UserGroup { get; set; }
        public int UserID { get; set; }
    }
}
