/*
 * Validation attribute that checks a positive int against classification rows by ClassID; every
 * other value passes.
 */
using AssetInspector.DB;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace AssetInspector.Logic.Validator
{
    public class ClassificationValidator : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value != null)
            {
                // This is an exact type test: only a boxed int is checked, so a long or a string
                // skips the lookup and passes.
                if (typeof(int) == value.GetType()) {
                    var id = (int)value;
                    // Zero and negative IDs are not looked up and fall through to success.
                    if (id > 0)
                    {
                        using (var context = new AssetInspectorEntities())
                        {
                            var theSubcription = context.AssetsClassfications.Where(e => e.ClassID == id).Count();
                            if (theSubcription > 0)
                                return ValidationResult.Success;
                            else
                                return new ValidationResult("Not Valid Clasification");
                        }
                    }
                }
            }
            return ValidationResult.Success;
        }
    }
}
