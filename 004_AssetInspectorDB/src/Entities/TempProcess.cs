using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class TempProcess
    {
        public int TempProcessID { get; set; }
        public string FinshedQuantity { get; set; }
        public int ItemsQuantity { get; set; }
        public virtual LTProcessState LTProcessState { get; set; }
        public virtual LTProcessType LTProcessType { get; set; }
        public string ProcessStatus { get; set; }
        public int ProcessType { get; set; }
        public int? TakenBy { get; set; }
        public string Title { get; set; }
    }
}
