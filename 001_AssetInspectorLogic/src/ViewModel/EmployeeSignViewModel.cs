/*
 * Serves as the view models for employee signatures. EmployeeSignViewModel holds the editable
 * fields with validation, and SignViewModel is a smaller display-only shape. The required
 * ServiceListIds field is the one that is validated. ServiceList feeds ServiceListTitle, which
 * turns its entries into localized menu names through a per-instance ResourceManager.
 */
using AssetInspector.Resuorces.Employee;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Resuorces.Messages;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Resources;
using System.Text;

namespace AssetInspector.Logic.ViewModel
{
    public class EmployeeSignViewModel
    {
        public int SignID { get; set; }
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        [Display(Name = "EmployeeName", ResourceType = typeof(ResEmployee))]
        public int? EmployeeID { get; set; }
        [Display(Name = "EmployeeName", ResourceType = typeof(ResEmployee))]
        public string EmployeeName { get; set; }
        [Display(Name = "Department", ResourceType = typeof(ResEmployee))]
        public int DepartmentID { get; set; }
        [Display(Name = "Department", ResourceType = typeof(ResEmployee))]
        public string DepartmentName { get; set; }
        [Display(Name = "TitleName", ResourceType = typeof(ResEmployee))]
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        public string TitleName { get; set; }
        [Display(Name = "SignStamp", ResourceType = typeof(ResEmployee))]
        public string SignStamp { get; set; }
        [Display(Name = "IsAcive", ResourceType = typeof(ResEmployee))]
        public bool IsAcive { get; set; }
        [Display(Name = "ServiceList", ResourceType = typeof(ResEmployee))]
        public List<string> ServiceList { get; set; }

        /// <summary>
        /// Joins the localized names of ServiceList into one string, with "  -  " between entries
        /// and none after the last. For example, two keys A and B give "nameA  -  nameB". A null or
        /// empty list gives "".
        /// </summary>
        [Display(Name = "ServiceList", ResourceType = typeof(ResEmployee))]
        public string ServiceListTitle
        {
            get {
                var result = "";
                if (ServiceList != null)
                {
                    for(var i = 0; i<ServiceList.Count; i++)
                    {
                        // A key missing from ResMenu makes GetString return null, and
                        // concatenating null adds nothing, so the separator may stand next to
                        // nothing.
                        result += resMngr.GetString(ServiceList[i]);
                        if (i != ServiceList.Count-1)
                            result += "  -  ";
                    }
                }
                return result;
            }
        }
        [Display(Name = "ServiceList", ResourceType = typeof(ResEmployee))]
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        public List<string> ServiceListIds { get; set; }
        /// <summary>
        /// A new ResourceManager is created for each view model instance. ServiceListTitle is its
        /// only user.
        /// </summary>
        ResourceManager resMngr = new ResourceManager(typeof(ResMenu));
    }

    /// <summary>
    /// Holds only the text needed to show a signature, with no IDs beyond SignID and no validation.
    /// </summary>
    public class SignViewModel
    {
        public int SignID { get; set; }
        [Display(Name = "EmployeeName", ResourceType = typeof(ResEmployee))]
        public string EmployeeName { get; set; }
        [Display(Name = "Department", ResourceType = typeof(ResEmployee))]
        public string DepartmentName { get; set; }
        [Display(Name = "TitleName", ResourceType = typeof(ResEmployee))]
        public string TitleName { get; set; }
    }

}
