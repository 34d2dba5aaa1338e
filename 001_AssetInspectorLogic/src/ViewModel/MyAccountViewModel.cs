/*
 * Carries a user's account details for editing, with labels taken from ResUser and error texts
 * from ResErrorMessage.
 */
using AssetInspector.Resuorces.User;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.ViewModel
{
    public class MyAccountViewModel
    {
        public int UserID { get; set; }
        [Display(Name = "UserName", ResourceType = typeof(ResUser))]
        public string UserName { get; set; }
        [Display(Name = "FullName", ResourceType = typeof(ResUser))]
        public string FullName { get; set; }

        /// <summary>
        /// EmailAddressAttribute accepts a null value, so a missing email passes; only a supplied,
        /// malformed address fails, with the EmailNotValid message.
        /// </summary>
        [EmailAddress(ErrorMessage = "", ErrorMessageResourceType = typeof(AssetInspector.Resuorces.Messages.ResErrorMessage), ErrorMessageResourceName = "EmailNotValid")]
        [DataType(DataType.EmailAddress)]
        [Display(Name = "Email", ResourceType = typeof(ResUser))]
        public string Email { get; set; }
        [DataType(DataType.PhoneNumber)]
        [Display(Name = "PhoneNumber", ResourceType = typeof(ResUser))]
        public string PhoneNumber { get; set; }
        [Display(Name = "DefaultLanguage", ResourceType = typeof(ResUser))]
        public string DefaultLanguageName { get; set; }
        /// <summary>
        /// The language code is the only required field here; DefaultLanguageName shares its label
        /// but has no validation.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(AssetInspector.Resuorces.Messages.ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        [Display(Name = "DefaultLanguage", ResourceType = typeof(ResUser))]
        public string LanguageCode { get; set; }

    }
}
