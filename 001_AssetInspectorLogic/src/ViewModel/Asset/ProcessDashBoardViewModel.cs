/*
 * Carries process dashboard data: a total, process type and process info collections, and success
 * or failure shares, plus a row type for each. Only ProcessStatus starts as an empty list; every
 * other collection is null until assigned. ProcessTypesListViewModel resolves a display name from
 * its ProcessName through a resource lookup on each read.
 */
using System;
using System.Collections.Generic;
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

        public List<ProcessTypesListViewModel> ProcessTypes { get; set; }
        public ProcessInfoViewModel[] ProcessInfo { get; set; }
        /// <summary>
        /// Initialized here, so callers can add rows without creating the list first.
        /// </summary>
        public List<ProcessStatusViewModel> ProcessStatus { get; set; } = new List<ProcessStatusViewModel>();
    }
    public class ProcessInfoViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// date is a string and tdate a DateTime; the two are set separately, and nothing keeps
        /// them in step.
        /// </summary>
        public string date { get; set; }
        public DateTime tdate { get; set; }
        public int count { get; set; }

        public int? TransactionId { get; set; }
        public DateTime TransactionDate { get; set; }
        public string TransactionProcessTypeKey { get; set; }
        public string Color { get; set; }
        public string Note { get; set; }
        public bool? State { get; set; }
        public int? AssetId { get; set; }
        public string SerialNo { get; set; }
        public string QrCode { get; set; }
    }

    // Share of successful or failed transactions; Precentage is out of 100.
    public class ProcessStatusViewModel
    {
        public string Value { get; set; }
        public int Count { get; set; }
        public double Precentage { get; set; }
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
        public string KeyProcessName
        {
            get
            {
                // A new ResourceManager is built on every read, with ProcessName as the resource
                // key. GetString returns null for a key with no entry and throws
                // ArgumentNullException when ProcessName is null.
                System.Resources.ResourceManager res = new System.Resources.ResourceManager(typeof(Resuorces.Lookup.ResProcessType));
                return res.GetString(ProcessName);
            }
        }

        public int Count { get; set; }

        /// <summary>
        /// ID and Name are separate from ProcessId and ProcessName; KeyProcessName reads only
        /// ProcessName.
        /// </summary>
        public int ID { get; set; }
        public string Name { get; set; }
        public string ArabicName { get; set; }
        public int Type { get; set; }
    }
}
