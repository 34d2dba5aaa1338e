using System;
using System.Linq;
using System.Resources;
using System.Text;

namespace AssetInspector.Logic.ViewModel.Asset
{
    public class ProcessDashBoardViewModel
    {
        public int Total { get; set; }
        public dynamic Branchs { get; set; }

        public ProcessTypesListViewModel[] ProcessDataList { get; set; }

        public ProcessInfoViewModel[] ProcessList { get; set; }
    }
    public class ProcessInfoViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// The date comes as preformatted text in date, alongside the raw value in tdate.
        /// </summary>
        public string date { get; set; }
        public DateTime tdate { get; set; }
        public int count { get; set; }
    }

    public class ProcessViewModel
    { 
        public int ProId { get; set; }

        public string ProName { get; set; }
        public int Procount { get; set; }
    }

    public class ProcessTypesListViewModel
    {
        public int ProcessId { get; set; }

        public string ProcessName { get; set; }
        /// <summary>
        /// ProcessName is used as a resource key. A null ProcessName makes GetString throw, and an
        /// unknown key returns null.
        /// </summary>
        public string KeyProcessName
        {
            get
            {
                System.Resources.ResourceManager res = new System.Resources.ResourceManager(typeof(Resuorces.Lookup.ResProcessType));
                return res.GetString(ProcessName);
            }
        }

        public int Count { get; set; }
    }
}
