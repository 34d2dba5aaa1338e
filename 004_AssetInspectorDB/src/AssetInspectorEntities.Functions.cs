using System.Collections.Generic;
using System.Linq;

namespace AssetInspector.DB
{
    public partial class AssetInspectorEntities
    {
        // Which statistic a dashboard split is made for.
        public enum Resource
        {
            Count,
            Counted,
            Audited,
            AuditPending
        }

        // The location and all below it ("/id/" in LocationParentPath), composable into other queries.
        public IQueryable<Location> GetHierarchicalLocations(int LocationID)
        {
            string LocationParentPath = "/" + LocationID + "/";
            return Locations.Where(e => e.LocationID == LocationID || e.LocationParentPath.Contains(LocationParentPath));
        }

        // IDs of the top location and all below it; every location without a top.
        public List<int> GetChildsLocationIDByTopLocation(int? TopLocationID)
        {
            if (!TopLocationID.HasValue)
                return Locations.Select(e => e.LocationID).ToList();
            return GetHierarchicalLocations(TopLocationID.Value).Select(e => e.LocationID).ToList();
        }
    }
}
