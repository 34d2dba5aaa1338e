/*
 * Validation attribute that checks asset state IDs against the state lookup table. It takes either
 * one int or a List<int>; null and any other type pass unchecked.
 */
using AssetInspector.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace AssetInspector.Logic.Validator
{
    public class AssetStateValidator : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value != null)
            {
                if (value is int)
                {
                    int stateID = (int)value;
                    using (var context = new AssetInspectorEntities())
                    {
                        if (context.LTAssetStates.Where(e => e.AssetStateID == stateID).Count() > 0)
                            return ValidationResult.Success;
                        else
                            return new ValidationResult("Not Valid Asset State");
                    }
                }
                else if (value is List<int>)
                {
                    var stateIDsList = value as List<int>;
                    using (var context = new AssetInspectorEntities())
                    {
                        // The list passes if at least one ID exists. For example, [1, 999] passes
                        // when state 1 exists, while an empty list or a list with no known ID
                        // fails.
                        if (context.LTAssetStates.Where(e => stateIDsList.Contains(e.AssetStateID)).Count() > 0)
                            return ValidationResult.Success;
                        else
                            return new ValidationResult("Not Valid Asset State");
                    }
                }
            }
            // Reached for null and for values that are neither int nor List<int>.
            return ValidationResult.Success;
        }
    }
}
