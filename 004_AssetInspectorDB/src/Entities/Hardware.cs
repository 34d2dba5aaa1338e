/*
 * Maps a hardware unit and the LocationID it belongs to, held as a plain int.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class Hardware
    {
        public int HardwareID { get; set; }
        public int LocationID { get; set; }
    }
}
