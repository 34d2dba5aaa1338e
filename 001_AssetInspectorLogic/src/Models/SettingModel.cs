/*
 * Reads the active tag filters from SystemTagFilters and maps each one to a TagFilterViewModel
 * carrying its ID, mask and hardware and software flags.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ViewModelExtensions = AssetInspector.Logic.ViewModel.ViewModelExtensions;
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;
using AssetInspector.DB.Utility;

namespace AssetInspector.Logic.Models
{
    public class SettingModel
    {
        public static async Task<List<TagFilterViewModel>> getTagFilter()
        {

            try
            {
                using (var Context = new AssetInspectorEntities())
                {

                    // Inactive filters are excluded in the query, so a table with no active filter
                    // gives an empty list.
                    return await Context.SystemTagFilters.Where(e => e.IsActive).Select(e => new TagFilterViewModel
                    {
                        FilterID = e.TagFilterID,
                        FilterMask = e.TagFilter,
                        IsHardwareFilter = e.IsHardwareFilter,
                        IsSoftwareFilter = e.IsSoftwareFilter,

                    }).ToListAsync();

                }
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "SettingModel" + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "AssetInspector.Logic", "System");
            }
            // Reached only after an exception has been logged; callers then receive an empty list,
            // the same result as when no filter is active.
            return new List<TagFilterViewModel>();
        }

    }
}
