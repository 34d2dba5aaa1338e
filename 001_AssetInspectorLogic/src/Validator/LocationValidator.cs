/*
 * Validation attribute whose IsValid accepts every value, including null, without querying
 * anything.
 */
using AssetInspector.DB;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.Validator
{
    public class LocationValidator : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            return ValidationResult.Success;
        }
    }
}
