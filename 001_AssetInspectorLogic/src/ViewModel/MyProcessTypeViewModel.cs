/*
 * Pairs a process id with its title, labelled from ResCommon.
 */
using AssetInspector.Resuorces.Common;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.ViewModel
{
    public class MyProcessTypeViewModel
    {
        public int ProcessID { get; set; }
        [Display(Name = "MyProcessType", ResourceType = typeof(ResCommon))]
        public string ProcessTitle { get; set; }
    }
}
