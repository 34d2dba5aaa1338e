/*
 * Registration line joining an asset form, an asset and its transaction. It carries both
 * AssetTransactionID and TransactionID, and all of them are required integers without navigation
 * properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormRegistrationItem
    {
        public int AssetFormRegistrationItemID { get; set; }
        public int AssetFormID { get; set; }
        public int AssetID { get; set; }
        public int AssetTransactionID { get; set; }
        public int TransactionID { get; set; }
    }
}
