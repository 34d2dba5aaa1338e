/*
 * Asset class node that may have a parent through ParentClassID. It also stores ParentClassPath,
 * names with En variants, and classification and category sets. IsActive and IsDeleted are
 * separate flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetsClassfication
    {
        public AssetsClassfication()
        {
            // Both sets start empty, so entries can be added to a new class before it is saved.
            AssetClassClassifications = new HashSet<AssetClassClassification>();
            Categories = new HashSet<Category>();
        }

        /// <summary>
        /// The [Key] attribute is needed because ClassID doesn't match EF's naming convention for
        /// this class.
        /// </summary>
        [Key]
        public int ClassID { get; set; }
        public virtual ICollection<AssetClassClassification> AssetClassClassifications { get; set; }
        public virtual AssetsClassProfile AssetsClassProfile { get; set; }
        public virtual ICollection<Category> Categories { get; set; }
        public string ClassCode { get; set; }
        public string ClassImage { get; set; }
        public string ClassName { get; set; }
        public string ClassNameEn { get; set; }
        /// <summary>
        /// The nullable ParentClassID makes the parent optional, so a root class has none.
        /// </summary>
        [ForeignKey("ParentClassID")]
        public virtual AssetsClassfication ClassParent { get; set; }
        public virtual LTFileType FileType { get; set; }
        public string FullClassName { get; set; }
        public string FullClassNameEN { get; set; }
        public bool IsAccessory { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public int? ParentClassID { get; set; }
        public string ParentClassPath { get; set; }
        public bool ShouldDepreciate { get; set; }
        public int? UserID { get; set; }
    }
}
