/*
 * Validation attribute that requires an int employee ID to exist in the Employees table. Null and
 * -1 count as no selection and pass.
 */
using AssetInspector.DB;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace AssetInspector.Logic.Validator
{
    public class EmployeeValidator : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value != null)
            {
                // A value that is not an int throws on unboxing.
                var employeeD = (int)value;
                // -1 stands for no employee chosen and skips the database lookup.
                if (employeeD != -1)
                {
                    using (var context = new AssetInspectorEntities())
                    {
                        if (context.Employees.Where(e => e.EmployeeID == employeeD).Count() > 0)
                            return ValidationResult.Success;
                        return new ValidationResult("Not Valid Employee");
                    }
                }

            }
            return ValidationResult.Success;
        }
    }
}
