/*
 * Return-receiver line for one asset, pointing at its asset form, at AssetFormTransfareID and at
 * an asset transaction, with a free-text Reason. All of its IDs are required integers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormReturnRecieverItem
    {
        public int AssetFormReturnRecieverItemID { get; set; }
        public int AssetFormID { get; set; }
        public int AssetFormTransfareID { get; set; }
        public int AssetID { get; set; }
        public int AssetTransactionID { get; set; }
        public string Reason { get; set; }
    }
}
