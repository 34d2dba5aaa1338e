/*
 * Profile per class holding container settings: a mode ID and whether containers have a fixed
 * extra cost.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetsClassProfile
    {
        public int AssetsClassProfileID { get; set; }
        public bool ContainerHaveFixedExtraCost { get; set; }
        public int ContainerModeID { get; set; }
    }
}
