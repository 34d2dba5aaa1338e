/*
 * Maps a lookup row keyed by InItemsLookupID that records an ItemState of type StateType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class InItemsLookup
    {
        public int InItemsLookupID { get; set; }
        public AssetInspector.DB.StateType ItemState { get; set; }
    }
}
