/*
 * Lookup of hardware model names; [Key] marks HardwareModelID because it differs from the class
 * name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTHardwareModel
    {
        [Key]
        public int HardwareModelID { get; set; }
        public string HardwareModelName { get; set; }
    }
}
