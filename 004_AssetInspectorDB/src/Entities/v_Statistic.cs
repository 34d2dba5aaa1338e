/*
 * Statistic row mapped to v_Statistics: object, class, location and employee ids, book and
 * purchase values, Lend and a date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    [Table("v_Statistics")]
    public partial class v_Statistic
    {
        /// <summary>
        /// Composite key of v_StatisticID then StatisticType, so one id may appear once for each
        /// statistic type.
        /// </summary>
        [Key, Column(Order = 0)]
        public int v_StatisticID { get; set; }
        public decimal? BookValue { get; set; }
        public int ClassID { get; set; }
        public int EmployeeID { get; set; }
        public string Lend { get; set; }
        public int LocationID { get; set; }
        public string LocationParentPath { get; set; }
        public int ObjectID { get; set; }
        public decimal? PurchaseValue { get; set; }
        [Key, Column(Order = 1)]
        public int StatisticType { get; set; }
        public DateTime date { get; set; }
    }
}
