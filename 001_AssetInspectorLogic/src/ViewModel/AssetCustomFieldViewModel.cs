/*
 * Holds one custom field value of an asset, with English and Arabic titles and several string
 * forms of the value, all plain settable properties apart from Title.
 */
namespace AssetInspector.Logic.ViewModel
{
    public class AssetCustomFieldViewModel
    {
        public int CustomFieldValueID { get; set; }
        public int AssetID { get; set; }
        /// <summary>
        /// Returns CustomFieldTitleEN unless CultureHelper.IsRighToLeft() is true, then
        /// CustomFieldTitleAR; it is evaluated on every read.
        /// </summary>
        public string Title { get { return !AssetInspector.Logic.Utility.Culture.CultureHelper.IsRighToLeft() ? CustomFieldTitleEN : CustomFieldTitleAR; } }
        public string CustomFieldTitleAR { get; set; }

        public string CustomFieldTitleEN { get; set; }

        public string CustomFieldValue { get; set; }

        public string FieldName { get; set; }
        public string FieldValue_Date { get; set; }
        public string FieldValue_String_Number { get; set; }
        public string FieldValue_String { get; set; }
    }
}
