using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class TempProcessRegistrationItem
    {
        public int TempProcessRegistrationItemID { get; set; }
        public bool IsPendingState { get; set; }
        public bool IsRegistered { get; set; }
        public int LocationID { get; set; }
        public int ProcessID { get; set; }
        public int TempProcessID { get; set; }
    }
}
