/*
 * Marks a return entry with IsPenddingState and IsTransfer flags; its ProcessID and TempProcessID
 * are optional plain ints without navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class TempProcessReturnItem
    {
        public int TempProcessReturnItemID { get; set; }
        public bool IsPenddingState { get; set; }
        public bool IsTransfer { get; set; }
        public int? ProcessID { get; set; }
        public int? TempProcessID { get; set; }
    }
}
