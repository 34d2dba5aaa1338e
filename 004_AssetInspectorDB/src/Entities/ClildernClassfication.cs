using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class ClildernClassfication
    {
        public int ClildernClassficationID { get; set; }
        public string ParentClassPath { get; set; }
    }
}
