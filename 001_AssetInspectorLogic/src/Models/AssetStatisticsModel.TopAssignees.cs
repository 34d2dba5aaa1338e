/*
 * Ranks up to 100 employees by how many non-removed assets sit on forms whose new employee is
 * them. It loads employees that have any asset form, with counts starting at zero. It then counts
 * assets per form together with that form's new employee. The form counts are summed per employee
 * in parallel, and the result is filtered, sorted and cut in memory.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel.Asset;

namespace AssetInspector.Logic.Models
{
    public static partial class AssetStatisticsModel
    {
        public static async Task<List<EmployeeAssetQuantity>> GetTopAssigneeEmployeeOnAssetCount()
        {
            using (var db = new AssetInspectorEntities())
            {
                // Both queries get 120 seconds, since they scan and group whole tables.
                db.Database.CommandTimeout = 120;
                // Nothing is saved through this context, so change tracking and save validation
                // are switched off.
                db.Configuration.AutoDetectChangesEnabled = false;
                db.Configuration.ValidateOnSaveEnabled = false;

                var employees = await db.Employees.Where(e => e.AssetForms.Count() > 0)
                                                  .Select(e => new EmployeeAssetQuantity
                                                   {
                                                        AssetCount = 0,
                                                        EmployeeID = e.EmployeeID, EmployeeName = e.EmployeeName, EmployeeCode = e.EmployeeSocialID
                                                   }).ToListAsync();


                // Every asset in a group shares one form and so one NewEmployeeID, so taking it
                // from the first asset is enough.
                var AssetList = await db.Assets.Where(e => e.GurdianShipFormID.HasValue &&
                                                           e.AssetForm.NewEmployeeID.HasValue &&
                                                           (e.IsRemoved == false))
                                               .Include("AssetForm")
                                               .GroupBy(x => x.GurdianShipFormID, (key, group) => new {   GurdianShipFormID = key,
                                                                                                          AssetCount = group.Count(),
                                                                                                          EmployeeID = group.FirstOrDefault().AssetForm.NewEmployeeID
                                               }).ToListAsync();

                // Each iteration writes only its own employee and only reads AssetList, so the
                // loop needs no locking.
                Parallel.ForEach(employees, employee =>
                {
                    // Sums all of the employee's form groups; stays 0 when none matches.
                    employee.AssetCount = AssetList.Where(e => e.EmployeeID == employee.EmployeeID).Select(e => e.AssetCount).Sum();
                });


                // Employees with no matching assets are dropped. For example, counts 5, 0 and 3
                // give 5 then 3.
                return employees.Where(e => e.AssetCount > 0).OrderByDescending(e => e.AssetCount).Take(100).ToList();
            }
        }
    }
}
