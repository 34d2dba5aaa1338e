/*
 * Maps a category that carries only its key, CategoryID, found by naming convention.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class Category
    {
        public int CategoryID { get; set; }
    }
}
