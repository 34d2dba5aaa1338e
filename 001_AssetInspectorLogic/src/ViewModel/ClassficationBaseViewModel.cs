/*
 * Serves as the view model for one asset classification node. It combines stored fields for data
 * contract serialization, validation attributes whose messages come from resource files, and
 * read-only display properties computed from those fields. ClassficationViewModel adds tree and
 * selection state and counts for display. ClassificationSelection pairs a classification mode with
 * a class name and a selection mode.
 */
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Messages;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace AssetInspector.Logic.ViewModel
{
    /// <summary>
    /// Only [DataMember] properties are serialized. ClassNameEn and the computed display properties
    /// are not.
    /// </summary>
    [DataContract]
    public class ClassficationBaseViewModel : BaseViewModel
    {
        /// <summary>
        /// Assets Class ID
        /// </summary>
        [DataMember]
        public int ClassID { get; set; }
        /// <summary>
        /// Assets Class Parent ID
        /// </summary>
        [DataMember]
        public int? ParentClassID { get; set; }
        /// <summary>
        /// اسم الصنف
        /// </summary>
        [DataMember]
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage),
        ErrorMessageResourceName = "RequiredField")]

        [MaxLength(100, ErrorMessageResourceType = typeof(ResErrorMessage),
        ErrorMessageResourceName = "AssetClassNameRange")]
        [MinLength(2, ErrorMessageResourceType = typeof(ResErrorMessage),

        ErrorMessageResourceName = "AssetClassNameRange")]
        public string ClassName { get; set; }

        /// <summary>
        /// ClassNameEn is optional, with no validation. When it is empty, the display properties
        /// fall back to ClassName.
        /// </summary>
        [Display(Name = "AssetClassNameEn", ResourceType = typeof(ResAsset))]
        public string ClassNameEn { get; set; }

        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string ClassNameForDisplay
        {
            get
            {
                // For a right-to-left culture, this returns ClassName. For any other culture it
                // returns ClassNameEn, or ClassName when ClassNameEn is null or empty.
                return CultureHelper.IsRighToLeft()
                    ? ClassName
                    : string.IsNullOrEmpty(ClassNameEn) ? ClassName : ClassNameEn;
            }
        }


        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string FullClassName
        {
            get
            {
                // Recomputes the value on every read from ParentClassPath, ClassName and the
                // culture direction. The empty setter discards any value that is assigned.
                return DB.Operation.GetFullClassName(ParentClassPath, ClassName, CultureHelper.IsRighToLeft());
            }
            set { }
        }
        /// <summary>
        /// Assets Class Path
        /// </summary>
        [DataMember]
        public string ParentClassPath { get; set; }
        /// <summary>
        /// صورة الصنف
        /// </summary>
        [DataMember]
        [Display(Name = "AssetClassPhoto", ResourceType = typeof(ResAsset))]
        public string ClassPhoto { get; set; }
        /// <summary>
        /// Assets Class Code
        /// </summary>
        [DataMember]
        [Display(Name = "AssetClassCode", ResourceType = typeof(ResAsset))]
        public string ClassCode { get; set; }

        /// <summary>
        /// كود التصنيف
        /// </summary>
        [DataMember]
        [Display(Name = "LevelClassCode", ResourceType = typeof(ResAsset))]
        [MaxLength(4, ErrorMessageResourceType = typeof(ResErrorMessage),
                  ErrorMessageResourceName = "LevelClassCodeRange")]
        [RegularExpression("^[a-zA-Z0-9]*$",
                  ErrorMessageResourceType = typeof(ResErrorMessage),
                  ErrorMessageResourceName = "LevelClassCodeValidate")]
        public string LevelClassCode { get; set; }

        [Display(Name = "AssetClassCode", ResourceType = typeof(ResAsset))]
        public string Class_Code
        {
            get
            {
                // Pads the code on the left to seven characters: for example, "123" becomes
                // "0000123", and null or empty becomes "0000000". PadLeft never truncates, so a
                // code longer than seven characters is returned unchanged. The setter ignores any
                // value.
                return string.IsNullOrEmpty(ClassCode) ? "0000000" : ClassCode.PadLeft(7, '0');
            }
            set
            {
            }
        }
    }

    /// <summary>
    /// Adds tree and selection state and counts to the base class. Nothing here computes these
    /// values; callers set them.
    /// </summary>
    public class ClassficationViewModel : ClassficationBaseViewModel
    {
        public bool hasChildren { get; set; }
        [Display(Name = "IsFavorite", ResourceType = typeof(ResAsset))]
        public bool IsFavorite { get; set; }
        public bool IsHalfChecked { get; set; }
        public string SelectedClass { get; set; }
        [Display(Name = "AssetCount", ResourceType = typeof(ResAsset))]
        public int AssetCount { get; set; }
        [Display(Name = "ChildernCount", ResourceType =typeof(ResAsset))]
        public int ChildernCount { get; set; }
    }

    /// <summary>
    /// Holds only a mode, a class name and a selection mode, with no logic of its own.
    /// </summary>
    public class ClassificationSelection
    {
        public Logic.ViewModel.ClassificationMode Mode { get; set; }
        public string ClassName { get; set; }
        public SelectionMode selectionMode { get; set; }
    }

}
