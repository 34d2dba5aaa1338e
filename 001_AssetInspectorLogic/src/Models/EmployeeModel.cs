/*
 * Looks up employee signature records by ID and projects each one to a SignViewModel holding the
 * department, employee name, title and ID. The string overload splits a comma-separated ID list
 * and delegates to the list overload; both return an empty list rather than null.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;
using ViewModelExtensions = AssetInspector.Logic.ViewModel.ViewModelExtensions;

namespace AssetInspector.Logic.Models
{
    public static class EmployeeModel
    {
        public static async Task<List<SignViewModel>> GetEmployeeSignList(List<string> SignIDList)
        {
            try
            {

                using (var Context = new AssetInspectorEntities())
                {
                    // A null or empty list returns an empty result without querying.
                    if (SignIDList != null && (SignIDList.Count() > 0))
                    {
                        // IDs are matched against the text form of SignID, so each entry must
                        // equal that text exactly; entries that match nothing are simply absent
                        // from the result.
                        var ctx = await Context.EmployeeSigns.Where(e => SignIDList.Contains(e.SignID.ToString())).Select(sign => new SignViewModel
                        {

                            DepartmentName = sign.EmployeeDeparment.DepartmentName,
                            EmployeeName = sign.Employee.EmployeeName,
                            TitleName = sign.SignTitle,
                            SignID = sign.SignID

                        }).ToListAsync();
                        return ctx;
                    }
                    else
                    {
                        return new List<SignViewModel>();
                    }

                }
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "EmployeeModel" + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "AssetInspector.Logic", "System");
            }
            // Reached only after an exception has been logged.
            return new List<SignViewModel>();
        }

        public static async Task<List<SignViewModel>> GetEmployeeSignList(string SignIDs)
        {
            if (string.IsNullOrEmpty(SignIDs))
            {
                return new List<SignViewModel>();
            }
            else
            {
                // RemoveEmptyEntries drops empty pieces, so "3,,7," becomes ["3", "7"] and ",,"
                // becomes an empty list, which the list overload returns without a query.
                return await GetEmployeeSignList(SignIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList());
            }
        }



    }
}
