/*
 * Maps a fee type with its EnFeeTypeName, keyed by FeeTypeID through the naming convention.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class FeeType
    {
        public int FeeTypeID { get; set; }
        public string EnFeeTypeName { get; set; }
    }
}
