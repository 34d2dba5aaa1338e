/*
 * Validation attribute whose check reports success for every value.
 */
using AssetInspector.Common;
using AssetInspector.DB;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.Validator
{
    public class EmployeeDepValidator : ValidationAttribute
    {
        /// <summary>
        /// Always -1 here, since the constructor body neither assigns this field nor uses its
        /// argument.
        /// </summary>
        readonly int EmployeeID = -1;

        public EmployeeDepValidator(int? EmployeeID)
        {
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {

            return ValidationResult.Success;
        }
    }
}
