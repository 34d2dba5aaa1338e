/*
 * Validation attribute that checks location type IDs, given as one int or a List<int>, against the
 * location type lookup table; null passes.
 */
using AssetInspector.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace AssetInspector.Logic.Validator
{
    public class LocationTypeValidator : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value != null)
            {
                if (value is List<int>)
                {
                    List<int> locationsID = (List<int>)value;
                    // An empty list skips the lookup and passes.
                    if (locationsID.Count() > 0)
                    {
                        using (var context = new AssetInspectorEntities())
                        {
                            // Every ID must match a distinct row, because the matched row count
                            // must equal the list length. For example, [2, 5] passes only when
                            // both exist, and [3, 3] finds one row against a length of two and
                            // fails.
                            if (context.LTLocationTypes.Where(e => locationsID.Contains(e.LocationTypeID)).Count() == locationsID.Count())
                                return ValidationResult.Success;
                            return new ValidationResult("Not Valid Location Type");
                        }
                    }
                }
                else
                {
                    // Any value that is not a list is unboxed as an int and throws if it is some
                    // other type.
                    int locationID = (int)value;
                    using (var context = new AssetInspectorEntities())
                    {
                        if (context.LTLocationTypes.Where(e => e.LocationTypeID == locationID).Count() > 0)
                            return ValidationResult.Success;
                        return new ValidationResult("Not Valid Location Type");
                    }
                }
            }
            return ValidationResult.Success;
        }
    }
}
