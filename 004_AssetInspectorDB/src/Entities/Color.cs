/*
 * Maps a color description keyed by ColorID; this is a separate entity from the LTColor lookup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class Color
    {
        public int ColorID { get; set; }
        public string ColorDescription { get; set; }
    }
}
