/*
 * Serves as the view model for a department and its optional location. DepartmentCode is required,
 * and LocationID is checked by the custom LocationValidator. LocationName and LocationCode start
 * with placeholder values, so a department without a location shows a fixed Arabic label and
 * "0000" until real values are set. The location type name and the full location name are computed
 * on each read.
 */
using AssetInspector.Logic.Utility;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Employee;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;

namespace AssetInspector.Logic.ViewModel
{
    public class EmployeeDepartmentModel 
    {
        public int DepartmentID { get; set; }
        [Required(ErrorMessageResourceType = typeof(Resuorces.Messages.ResErrorMessage),
       ErrorMessageResourceName = "RequiredField")]
        [Display(Name = "DepartmentCode", ResourceType = typeof(ResEmployee))]
        public string DepartmentCode { get; set; }
        [Display(Name = "DepartmentName", ResourceType = typeof(ResEmployee))]
        public string DepartmentName { get; set; }
        [Validator.LocationValidator]
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public int? LocationID { get; set; }
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationName { get; set; } = "بدون موقع";
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationCode { get; set; } = "0000";

        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public int? LocationTypeID { get; set; }
        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public string LocationTypeName
        {
            get
            {
                // Creates a new ResourceManager on every read and looks up LocationTypeKey in
                // ResLocationType for the current UI culture. A null or empty key gives
                // ResCommon.Without, and a key that is not found gives null.
                return !string.IsNullOrEmpty(LocationTypeKey) ? 
                    new System.Resources.ResourceManager(typeof(AssetInspector.Resuorces.Lookup.ResLocationType)).GetString(LocationTypeKey)
                    : ResCommon.Without;
            }
        }

        public string LocationTypeKey { get; set; }

        public string LocationParentPath { get; set; }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string FullLocationName
        {
            get
            {
                // Delegates to DB.Operation with the parent path, the location name and the
                // culture direction. Nothing is cached, so the value follows the current culture.
                return DB.Operation.GetFullLocationName(LocationParentPath, LocationName, CultureHelper.IsRighToLeft());
            }
        }

    }
}
