/*
 * Describes one task process for display and action. It carries id, title, date, type and status
 * with localized titles, progress as finished versus total items, who added and who took the task,
 * and the decision given through CurrentAction and Note. The type and status titles are resolved
 * from their key strings on each read, and the completion percentage is computed from FinshedItems
 * and ItemsQuantity.
 */
using System;
using System.Text;
using System.ComponentModel.DataAnnotations;
using System.Resources;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.User;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Logic.Validator;

namespace AssetInspector.Logic.ViewModel
{
    public class UserTaskViewModel
    {
        [Display(Name = "ProcessID", ResourceType = typeof(ResCommon))]
        public int ProcessID { get; set; }

        [Display(Name = "ProcessTitle", ResourceType = typeof(ResCommon))]
        public string ProcessTitle { get; set; }

        [Display(Name = "ProcessDate", ResourceType = typeof(ResCommon))]
        public DateTime ProcessDate { get; set; }

        /// <summary>
        /// ProcessTypeTitle is driven by ProcessTypeKey, not by the int ProcessType; the two are
        /// not linked here.
        /// </summary>
        public string ProcessTypeKey { get; set; }
        [Display(Name = "ProcessType", ResourceType = typeof(ResCommon))]
        public int ProcessType { get; set; }
        [Display(Name = "ProcessType", ResourceType = typeof(ResCommon))]
        public string ProcessTypeTitle
        {
            get
            {
                // This follows the same lookup as ProcessStatusTitle, but over ResProcessType. A
                // null or empty key gives an empty string and an unknown key gives null.
                ResourceManager Resource = new ResourceManager(typeof(ResProcessType));
                if (ProcessTypeKey != null && ProcessTypeKey != "")
                    return Resource.GetString(ProcessTypeKey);
                else
                    return "";
            }
        }
        
        [Display(Name = "ProcessStatus", ResourceType = typeof(ResCommon))]
        public int ProcessStatus { get; set; }
        [Display(Name = "ProcessStatus", ResourceType = typeof(ResCommon))]
        public string ProcessStatusTitle
        {
            get
            {
                ResourceManager Resource = new ResourceManager(typeof(ResProcessStatus));
                if (ProcessStatusKey != null && ProcessStatusKey != "")
                    return Resource.GetString(ProcessStatusKey);
                else
                    return "";
            }
        }
        /// <summary>
        /// ProcessStatusKey, not the int ProcessStatus, feeds ProcessStatusTitle, and this class
        /// does not keep the two in step.
        /// </summary>
        public string ProcessStatusKey { get; set; }
        
        public double _CompletePercentage = 0;
        [Display(Name = "CompletePercentage", ResourceType = typeof(ResCommon))]
        public double CompletePercentage
        {
            set
            {
                _CompletePercentage = value;
            }
            // The value is computed from FinshedItems and ItemsQuantity on each read: 3 of 8 gives
            // 37.5, and 1 of 3 gives 33.333… which rounds to 33.3. When FinshedItems is zero or
            // less the getter returns that count itself. If ItemsQuantity is zero while items are
            // finished, the double division gives infinity rather than throwing.
            get
            {
                if (FinshedItems > 0)
                {
                    // The casts make this a floating-point division; with two ints, any partial
                    // completion would truncate to 0.
                    double percentage = (double)(FinshedItems / (double)ItemsQuantity) * 100.0;
                    // Math.Round with one digit rounds an exact midpoint to the even digit.
                    return Math.Round(percentage, 1);
                }
                return FinshedItems;
            }
        }
        public int FinshedItems { get; set; }

        [Display(Name = "ItemsQuantity", ResourceType = typeof(ResCommon))]
        public int ItemsQuantity { get; set; }

        [Display(Name = "AddedBy", ResourceType = typeof(ResCommon))]
        public string AddedBy { get; set; }
        public bool IsAdmin { get; set; }

        [Display(Name = "TakenBy", ResourceType = typeof(ResCommon))]
        public string TakenBy {get; set; }
        public bool IsAvailable { get; set; }

        /// <summary>
        /// The validator receives ProcessID and IsAdmin as name strings, so renaming either
        /// property also means updating these arguments.
        /// </summary>
        [UserTaskActionValidator("ProcessID", "IsAdmin")]
        [Display(Name = "DecisionName", ResourceType = typeof(ResCommon))]
        public AuthorizeAction CurrentAction { get; set; }
        [Display(Name = "DecisionName", ResourceType = typeof(ResCommon))]
        public string Note { get; set; }
        
        public bool IsAuthrForLocation { get; set; }
        /// <summary>
        /// TakenByID is nullable and shares the TakenBy label with the TakenBy string; this class
        /// does not keep the two in step.
        /// </summary>
        [Display(Name = "TakenBy", ResourceType = typeof(ResCommon))]
        public int? TakenByID { get; set; }
        public string TargetAction{ get ; set; }
        public string TargetController { get; set; }
        public string FormURL {
            get { return ""; }
        }
        


    }
}
