/*
 * Display model for a custom field definition tied to an asset class, holding Arabic and English
 * titles and type names with required and active flags. TypeName picks the Arabic or English type
 * name by the current culture's direction.
 */
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.ViewModel
{
    public class CustomFieldDefinitionViewModel
    {
        public int FieldId{ get; set; }

        [Display(Name = "FieldTitleAR", ResourceType = typeof(ResAsset))]
        public string FieldTitleAR { get; set; }

        [Display(Name = "FieldTitleEN", ResourceType = typeof(ResAsset))]
        public string FieldTitleEN { get; set; }
        /// <summary>
        /// ClassName has its own label, while ClassNameAR and ClassNameEN are kept separately with
        /// no selection logic between them here.
        /// </summary>
        public int ClassID { get; set; }

        [Display(Name = "AssetClassCode", ResourceType = typeof(ResAsset))]
        public string ClassCode { get; set; }
        public string ClassNameAR { get; set; }
        public string ClassNameEN { get; set; }

        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string ClassName { get; set; }

        [Display(Name = "FieldType", ResourceType = typeof(ResAsset))]
        public int TypeId{ get; set; }
        public string TypeNameAR { get; set; }
        public string TypeNameEN { get; set; }

        /// <summary>
        /// Returns TypeNameAR when CultureHelper.IsRighToLeft() is true and TypeNameEN otherwise;
        /// the empty setter discards any assigned value, so binding to TypeName changes nothing.
        /// </summary>
        [Display(Name = "FieldType", ResourceType = typeof(ResAsset))]
        public string TypeName {
            get
            {
                return Utility.Culture.CultureHelper.IsRighToLeft() ? TypeNameAR : TypeNameEN;
            }
            set { }
        }


        [Display(Name = "IsRequired", ResourceType = typeof(ResCommon))]
        public bool IsRequired { get; set; }

        [Display(Name = "IsActive", ResourceType = typeof(ResCommon))]
        public bool IsActive { get; set; }
    }
}
