/*
 * Names a custom asset field by FieldName; its key, LTAssetCustomConfigurationID, is found by the
 * class-name-plus-ID convention.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTAssetCustomConfiguration
    {
        public int LTAssetCustomConfigurationID { get; set; }
        public string FieldName { get; set; }
    }
}
