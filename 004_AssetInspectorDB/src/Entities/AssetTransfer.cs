/*
 * Transfer record placing an asset at CurrentLocationID under a form at TransferTime. The former
 * location and the current employee are nullable, and IsFaultyTransfer is stored per move.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetTransfer
    {
        public int AssetTransferID { get; set; }
        public int AssetID { get; set; }
        public int? CurrentEmployeeID { get; set; }
        public int CurrentLocationID { get; set; }
        public int FormID { get; set; }
        public int? FormerLocationID { get; set; }
        public bool IsFaultyTransfer { get; set; }
        public DateTime TransferTime { get; set; }
    }
}
