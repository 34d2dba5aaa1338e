/*
 * Logs one process step: the acting UserID, an optional ForUserID, the status, type, user action
 * id and finished count at ProcessLogDate, with no navigation for any id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class TempProcessLog
    {
        public int TempProcessLogID { get; set; }
        public int FinshedQuantity { get; set; }
        public int? ForUserID { get; set; }
        public int ProcessID { get; set; }
        public DateTime ProcessLogDate { get; set; }
        public int ProcessStatus { get; set; }
        public int ProcessType { get; set; }
        public int ProcessUserActionID { get; set; }
        public int UserID { get; set; }
    }
}
