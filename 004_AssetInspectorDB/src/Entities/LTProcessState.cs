/*
 * Lookup pairing a ProcessStatusKey with an int ProcessStatusValue; TempProcess.ProcessStatus
 * holds its ProcessStatusID as a required key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTProcessState
    {
        [Key]
        public int ProcessStatusID { get; set; }
        public string ProcessStatusKey { get; set; }
        public int ProcessStatusValue { get; set; }
    }
}
