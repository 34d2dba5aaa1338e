/*
 * Serves as the view model for an employee. Serialization is handled by the data contract
 * attributes, and form labels and validation messages come from resource types. EmployeeName and
 * DepartmentID carry Required attributes. DepartmentName is the display counterpart of
 * DepartmentID.
 */
using AssetInspector.Resuorces.Employee;
using AssetInspector.Resuorces.Messages;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace AssetInspector.Logic.ViewModel
{
    [DataContract]
    public class EmployeeViewModel
    {
        [DataMember]
        public int EmployeeID { get; set; }
        [DataMember]
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        [Display(Name = "EmployeeName", ResourceType = typeof(ResEmployee))]
        public string EmployeeName { get; set; }
        [DataMember]
        [Display(Name = "EmployeeSocialID", ResourceType = typeof(ResEmployee))]
        public string EmployeeSocialID { get; set; }
        [DataMember]
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        [Display(Name = "Department", ResourceType = typeof(ResEmployee))]
        public int DepartmentID { get; set; }
        [DataMember]
        [Display(Name = "Department", ResourceType = typeof(ResEmployee))]
        public string DepartmentName { get; set; }
        /// <summary>
        /// RefNo has no [DataMember], so a DataContractSerializer skips it, while form binding and
        /// display can still use it.
        /// </summary>
        [Display(Name = "RefNo", ResourceType = typeof(ResEmployee))]
        public string RefNo { get; set; }
        
    }
}
