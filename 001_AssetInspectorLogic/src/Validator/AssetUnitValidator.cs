/*
 * Validation attribute that passes null and otherwise requires the integer value to match an
 * AssetUnitID in the unit lookup table.
 */
using AssetInspector.DB;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace AssetInspector.Logic.Validator
{
    public class AssetUnitValidator : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value != null)
            {
                // The value must be a boxed int; other types throw here instead of yielding a
                // validation error.
                int assetUnit = (int)value;
                using (var context = new AssetInspectorEntities())
                {
                    if(context.LTAssetUnits.Where(e => e.AssetUnitID == assetUnit).Count() > 0)
                        return ValidationResult.Success;
                    else
                        return new ValidationResult("Not Valid Asset Unit");
                }
            }
            else
                return ValidationResult.Success;
        }
    }
}
