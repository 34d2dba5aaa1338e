using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetClass
    {
        public AssetClass()
        {
            AssetClassClassifications = new HashSet<AssetClassClassification>();
            Categories = new HashSet<Category>();
        }

        public int AssetClassID { get; set; }
        public virtual ICollection<AssetClassClassification> AssetClassClassifications { get; set; }
        public string AssetClassName { get; set; }
        public virtual ICollection<Category> Categories { get; set; }
        public int ClassID { get; set; }
        public string ClassName { get; set; }
        public string ClassParentPath { get; set; }
        public int? ParentClassID { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public int? UserID { get; set; }
    }
}
