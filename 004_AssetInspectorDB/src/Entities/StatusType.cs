/*
 * Maps a status title keyed by StatusTypeID through the class-name-plus-ID naming convention.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class StatusType
    {
        public int StatusTypeID { get; set; }
        public string StatusTitle { get; set; }
    }
}
