/*
 * One asset on a warehouse return form: the form, the asset and its transaction, the old state id
 * and the location it was returned from.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class WarehousReturnFormItem
    {
        public int WarehousReturnFormItemID { get; set; }
        public int AssetID { get; set; }
        public int AssetTransactionID { get; set; }
        public int FormID { get; set; }
        public int OldAssetStateID { get; set; }
        public int ReturnedFromLocationID { get; set; }
    }
}
