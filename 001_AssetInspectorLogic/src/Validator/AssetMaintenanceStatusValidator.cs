/*
 * Validation attribute that passes null and otherwise checks that the integer value matches an
 * AssetMaintenanceStatusID in the maintenance status lookup table.
 */
using AssetInspector.DB;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace AssetInspector.Logic.Validator
{
    public class AssetMaintenanceStatusValidator : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value != null)
            {
                // Unboxing needs an int; any other type throws instead of failing validation.
                int MaintStatus = (int)value;
                using (var context = new AssetInspectorEntities())
                {
                    // Any count above zero is enough, so duplicate lookup rows still pass.
                    if (context.LTAssetMaintenanceStatus.Where(e => e.AssetMaintenanceStatusID == MaintStatus).Count() > 0)
                        return ValidationResult.Success;
                    else
                        return new ValidationResult("Not Valid Asset Maintenance State");
                }
            }
            else
                return ValidationResult.Success;
        }
    }
}
