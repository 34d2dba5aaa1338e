/*
 * Color lookup keyed through [Key] on ColorID; TempProcessRegistrationItem links here and not to
 * the Color entity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTColor
    {
        [Key]
        public int ColorID { get; set; }
        public string ColorKey { get; set; }
    }
}
