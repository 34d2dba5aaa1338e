/*
 * User group entity: its id and the user roles that point to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class UserGroup
    {
        public UserGroup()
        {
            // The set starts empty, so roles can be added to a new group without a null check.
            UserRoles = new HashSet<UserRole>();
        }

        public int UserGroupID { get; set; }
        public virtual ICollection<UserRole> UserRoles { get; set; }
    }
}
