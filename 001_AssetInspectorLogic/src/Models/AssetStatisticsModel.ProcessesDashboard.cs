/*
 * Builds a process dashboard from asset transaction logs, optionally limited to one location and
 * its child locations. Two grouped queries share the same filter: one counts logs per process
 * type, ordered by count, and the other counts them per process type per month. Process keys are
 * then turned into display names from resources, the counts are totalled, and a location list is
 * attached. Any exception is logged and null is returned.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.ViewModel.Asset;
using AssetInspector.Resuorces.Lookup;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Models
{
    public  static partial class AssetStatisticsModel
    {


        public async static Task< ProcessDashBoardViewModel> GetProcessesDashboard(int? value)
        {
            ProcessDashBoardViewModel model = new ProcessDashBoardViewModel();

            try
            {

                // Used after the queries to turn process keys into display names.
                ResourceManager RS = new ResourceManager(typeof(ResProcessType));
                 


                List<ProcessViewModel> dd = new List<ProcessViewModel>();

                using (AssetInspectorEntities Db = new AssetInspectorEntities())
                {


                    // Stays empty when no location is given; the filter's !value.HasValue check
                    // then lets every location through.
                    IQueryable<int> LocationList = Enumerable.Empty<int>().AsQueryable();
                    
                    if (value.HasValue)
                         LocationList = LocationModel.GetChiledLocationId(value.Value, Db);

                    // Logs with ProcessTypeID 0 are left out. ProcessName holds the raw key here
                    // and is translated in memory later.
                    model.ProcessDataList = await Db .AssetTransactionLogs.Where(x => (!value.HasValue || LocationList.Contains(x.LocationID)) && x.ProcessTypeID != 0)
                    .GroupBy(e => new { e.ProcessTypeID, e.LTProcessType.ProcessTypKey }).Select(e => new ProcessTypesListViewModel
                    {
                        ProcessId = e.Key.ProcessTypeID,
                        ProcessName = e.Key.ProcessTypKey.ToString(),

                        Count = e.Count()

                    }).OrderByDescending(e => e.Count).ToArrayAsync();

                    // The date label reads like "3-2024", and tdate orders the monthly groups by
                    // time.
                    model.ProcessList = await Db.AssetTransactionLogs.Where(x => (!value.HasValue || LocationList.Contains(x.LocationID)) && x.ProcessTypeID != 0)
                    .GroupBy(n => new { n.TransactionDate.Month, n.TransactionDate.Year, id = n.ProcessTypeID }, (key, group) => new ProcessInfoViewModel
                    {
                        Id = key.id,
                         
                        date = key.Month + "-" + key.Year ,

                        count = group.Count(),
                        tdate = group.FirstOrDefault().TransactionDate

                    }).OrderBy(n => n.tdate).ToArrayAsync();

                    foreach (var item in model.ProcessDataList)
                    {
                        // ResourceManager.GetString returns null for a key that has no resource
                        // entry.
                        item.ProcessName= RS.GetString(item.ProcessName);
                    }

                    // Per-type counts of 5 and 3 give a Total of 8.
                    model.Total = model.ProcessDataList.Select(e => e.Count).Sum();


                    // Takes locations with type id 25 as id and name pairs, loaded synchronously.
                    model.Branchs= Db.Locations.Where(e => e.LocationTypeID == 25).Select(k =>
                    new
                    {
                        k.LocationID,
                        k.LocationName

                    }).ToList();



                }
                return model;
            }
            catch (Exception ex)
            {
                // Callers get null rather than a partly filled model.
                Operation.AddSystemBug(ex, "AssetStatisticsModel.GetProcessesDashboard", "AssetInspector.Mobile.Server", "System");
                return null;
            }

        }
    }
}
