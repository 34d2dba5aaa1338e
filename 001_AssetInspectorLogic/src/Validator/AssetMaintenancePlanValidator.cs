/*
 * Validation attribute that accepts null and otherwise requires an existing maintenance plan row
 * whose MaintenancePlanID equals the value.
 */
using AssetInspector.DB;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace AssetInspector.Logic.Validator
{
    public class AssetMaintenancePlanValidator : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value != null)
            {
                // The value must be a boxed int; any other type throws here instead of returning a
                // validation error.
                int MaintPlan = (int)value;

                using (var context = new AssetInspectorEntities())
                {
                    if (context.AssetMaintenancePlans.Where(e => e.MaintenancePlanID == MaintPlan).Count() > 0)
                        return ValidationResult.Success;
                    else
                        return new ValidationResult("Not Valid Asset Maintenance Plan");
                }
            }
            else
                return ValidationResult.Success;
        }
    }
}
