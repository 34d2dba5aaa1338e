/*
 * Validation attribute that passes null and otherwise requires the integer value to match an
 * AssetTransferReasonID in the transfer reason lookup table.
 */
using AssetInspector.DB;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace AssetInspector.Logic.Validator
{
    public class AssetTransferReasonValidator : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Null counts as valid, so an absent reason is not rejected here.
            if (value != null)
            {
                // Unboxing needs an int; any other type throws instead of failing validation.
                int assetTransferReason = (int)value;
                using (var context = new AssetInspectorEntities())
                {
                    if (context.LTAssetTransferReasons.Where(e => e.AssetTransferReasonID == assetTransferReason).Count() > 0)
                        return ValidationResult.Success;
                    else
                        return new ValidationResult("Not Valid Asset Transfer Reasons");
                }
            }
            else
                return ValidationResult.Success;
        }
    }
}
