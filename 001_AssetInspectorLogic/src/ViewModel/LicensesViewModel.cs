/*
 * Extends the location and license base with organization, registration date and application type,
 * where the type's display name is resolved from a key through resources.
 */
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Resuorces.Messages;
using System;
using System.ComponentModel.DataAnnotations;
using System.Resources;

namespace AssetInspector.Logic.ViewModel
{
    public class LicensesViewModel : BaseLicensesViewModel
    {
        public int SystemAppID { get; set; }
        /// <summary>
        /// Only the organization name is required; validation reports the RequiredField message
        /// from ResErrorMessage.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        [Display(Name = "OrganizationName", ResourceType = typeof(ResCommon))]
        public string OrganizationName { get; set; }
        [Display(Name = "AddDate", ResourceType = typeof(ResCommon))]
        public DateTime? RegisterDate { get; set; }

        public int AppTypeID { get; set; }
        public string AppTypeKey { get; set; }
        [Display(Name = "AppTypeName", ResourceType = typeof(ResCommon))]
        public string AppTypeName
        {
            get
            {
                // A non-empty key is looked up in ResSystemAppType, yielding null if no entry
                // matches; a null or empty key returns the ResCommon.Error text instead of an
                // empty string.
                if (!string.IsNullOrEmpty(AppTypeKey))
                {
                    string _AppTypeName = AppTypeKey;
                    ResourceManager resMngr = new ResourceManager(typeof(ResSystemAppType));
                    return resMngr.GetString(_AppTypeName);
                }
                else
                {
                    return ResCommon.Error;
                }
            }

        }
    }
}
