/*
 * Log row that records a form's code, title, process type, reason and state at LogDate. Among the
 * IDs only FormProcessedByUserID is nullable. It has no navigation properties, so joins to other
 * tables go through these plain integers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormLog
    {
        public int AssetFormLogID { get; set; }
        public int FormID { get; set; }
        public string FormCode { get; set; }
        public string FormTitle { get; set; }
        public int FormProcessTypeID { get; set; }
        public int FormProcessReasonID { get; set; }
        public int FormProcessStateID { get; set; }
        public int? FormProcessedByUserID { get; set; }
        public string Notes { get; set; }
        public int AddTransactionID { get; set; }
        public int UpdateTransactionID { get; set; }
        public DateTime LogDate { get; set; }
    }
}
