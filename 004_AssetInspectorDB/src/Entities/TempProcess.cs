/*
 * Tracks a process's finished and total item counts, status, type, date, optional location and
 * optional taking user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class TempProcess
    {
        public int TempProcessID { get; set; }
        public int FinshedQuantity { get; set; }
        public int ItemsQuantity { get; set; }
        /// <summary>
        /// ProcessStatus and ProcessType do not end in ID, so only these attributes link them to
        /// LTProcessState and LTProcessType; both are non-nullable, so both links are required.
        /// </summary>
        [ForeignKey("ProcessStatus")]
        public virtual LTProcessState LTProcessState { get; set; }
        [ForeignKey("ProcessType")]
        public virtual LTProcessType LTProcessType { get; set; }
        public int ProcessStatus { get; set; }
        public DateTime ProcessDate { get; set; }
        public int? LocationID { get; set; }
        public int ProcessType { get; set; }
        public int? TakenBy { get; set; }
        /// <summary>
        /// TakenBy is an int?, so a process can exist with no user.
        /// </summary>
        [ForeignKey("TakenBy")]
        public virtual UserAccount TakenByUser { get; set; }
        public string Title { get; set; }
    }
}
