/*
 * Validation attribute that records two property names from its constructor; its check returns
 * success without reading them.
 */
using AssetInspector.Common;
using AssetInspector.DB;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.Validator
{
    public class UserTaskActionValidator : ValidationAttribute
    {
        string ProcessIDPropertyName = "";
        string IsAdminPropertyName = "";
        /// <summary>
        /// The second argument is stored as IsAdminPropertyName; both names are kept only on this
        /// attribute instance.
        /// </summary>
        public UserTaskActionValidator(string processIDPropertyName,string IsAdmin)
        {
            ProcessIDPropertyName = processIDPropertyName;
            IsAdminPropertyName = IsAdmin;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            return ValidationResult.Success;
        }

    }
}
