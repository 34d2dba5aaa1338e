/*
 * Lookup of antenna functions by FunctionKey; [Key] marks AntennaFunctionID, which the class-name
 * convention would miss.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTAntennaFunction
    {
        [Key]
        public int AntennaFunctionID { get; set; }
        public string FunctionKey { get; set; }
    }
}
