/*
 * Entity holding only AssetFormTempItemID, which EF takes as the key by its ID naming convention.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormTempItem
    {
        public int AssetFormTempItemID { get; set; }
    }
}
