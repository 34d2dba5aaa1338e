/*
 * Holds one entry of a task process log: id, date, item count, action title, user and notes.
 * ProcessStatus is a localized status name resolved from ProcessStatusKey on each read.
 */
using System;
using System.Text;
using System.ComponentModel.DataAnnotations;
using System.Resources;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.User;
using AssetInspector.Resuorces.Lookup;

namespace AssetInspector.Logic.ViewModel
{
    public class UserTaskLogViewModel
    {
        [Display(Name = "ProcessID", ResourceType = typeof(ResCommon))]
        public int ProcessID { get; set; }

        [Display(Name = "ProcessDate", ResourceType = typeof(ResCommon))]
        public DateTime ProcessDate { get; set; }

        public string ProcessStatusKey { get; set; }
        [Display(Name = "ProcessStatus", ResourceType = typeof(ResCommon))]
        public string ProcessStatus
        {
            get
            {
                // A ResourceManager over ResProcessStatus is built on every read. A null or empty
                // key returns an empty string; otherwise GetString looks the key up for the
                // current UI culture and returns null if the key is not found.
                ResourceManager Resource = new ResourceManager(typeof(ResProcessStatus));
                if (ProcessStatusKey != null && ProcessStatusKey != "")
                    return Resource.GetString(ProcessStatusKey);
                else
                    return "";
            }
        }


        [Display(Name = "ItemsQuantity", ResourceType = typeof(ResCommon))]
        public int ItemsQuantity { get; set; }

        public string ActionTitle { get; set; }

        [Display(Name = "UserName", ResourceType = typeof(ResUser))]
        public string UserName { get; set; }

        [Display(Name = "Notes", ResourceType = typeof(ResUser))]
        public string Notes { get; set; }

    }
}
