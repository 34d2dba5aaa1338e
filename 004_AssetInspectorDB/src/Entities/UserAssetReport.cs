/*
 * Maps a user asset report with an optional FormID and an optional UpdatedDate, keyed by
 * UserAssetReportID through the convention.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class UserAssetReport
    {
        public int UserAssetReportID { get; set; }
        public int? FormID { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
}
