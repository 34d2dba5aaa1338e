/*
 * Validation attribute that checks RFID tag type IDs against the tag type lookup table. It takes
 * either one int or a List<int>; null and any other type pass unchecked.
 */
using AssetInspector.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace AssetInspector.Logic.Validator
{
    public class TagTypeValidator : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value != null)
            {
                if (value is int)
                {
                    int tagType = (int)value;
                    using (var context = new AssetInspectorEntities())
                    {
                        if (context.LTRFIDTagTypes.Where(e => e.TagTypeID == tagType).Count() > 0)
                            return ValidationResult.Success;
                        else
                            return new ValidationResult("Not Valid Tag Type");
                    }
                }
                else if (value is List<int>)
                {
                    var tagTypeList = value as List<int>;
                    using (var context = new AssetInspectorEntities())
                    {
                        // The list passes if at least one ID exists. For example, [1, 999] passes
                        // when type 1 exists, while an empty list or a list with no known ID
                        // fails.
                        if (context.LTRFIDTagTypes.Where(e => tagTypeList.Contains(e.TagTypeID)).Count() > 0)
                            return ValidationResult.Success;
                        else
                            return new ValidationResult("Not Valid Tag Type");
                    }
                }
            }
            // Reached for null and for values that are neither int nor List<int>.
            return ValidationResult.Success;
        }
    }
}
