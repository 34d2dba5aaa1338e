/*
 * Lookup of reader functions by key, each tied to a HardwareTypeID held as a plain int without
 * navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTReaderFunction
    {
        [Key]
        public int ReaderFunctionID { get; set; }
        public int HardwareTypeID { get; set; }
        public string ReaderFunctionKey { get; set; }
    }
}
