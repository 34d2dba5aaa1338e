using AssetInspector.DB;
using System.Linq;

namespace AssetInspector.Logic.Model
{
    public class UserModel
    {
        // Live locations the user has access to (UserAccessLocations), as AuthorizationModel.GetUserLocationList.
        public IQueryable<Location> GetValidLocations(AssetInspectorEntities Context, int UserID)
        {
            return Context.Locations.Where(e => !e.IsDeleted && Context.UserAccessLocations.Any(a => a.UserID == UserID && a.LocationID == e.LocationID));
        }
    }
}
