/*
 * Shapes sales data for charts. SalesChart groups per-location series, per-seller series and
 * per-class pie slices, and the remaining classes are the points of those series, plus simple ID
 * and name pairs for sellers, branches and payment methods. Points carry a DateTime and expose it
 * as text through ShowDays, as day, month and four-digit year separated by hyphens. No values are
 * computed here beyond that formatting.
 */
using AssetInspector.Logic.Utility;
using AssetInspector.Resuorces.Sales;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.ViewModel
{
    public class SalesChart
    {
        public List<SalesLocationGraph> Locations { get; set; }
        public List<SalesSellerGraph> Sellers { get; set; }
        public List<SalesPieGraph> Classes { get; set; }
    }

    public class SalesLocationGraph
    {
        public int LocationID { get; set; }
        public string LocationName { get; set; }
        public List<SalesGraph> Details { get; set; }
    }
    public class SalesSellerGraph
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public List<SalesBarGraph> SellerDetails { get; set; }
    }
    public class SalesGraph
    {
        public decimal Prices { get; set; }
        public DateTime Days { get; set; }
        public int AmountDetails { get; set; }
        /// <summary>
        /// Formatting goes through the current culture, so that culture's calendar decides the day,
        /// month and year shown.
        /// </summary>
        public string ShowDays { get { return Days.ToString("dd-MM-yyyy"); } }
        public int Max { get; set; }
       
        public int LocationID { get; set; }
        public string LocationName { get; set; }
    }
    public class SalesBarGraph
    {
        public decimal Prices { get; set; }
        public DateTime Days { get; set; }
        public int AmountDetails { get; set; }
        public string ShowDays { get { return Days.ToString("dd-MM-yyyy"); } }
        /// <summary>
        /// Prices.ToString uses the current culture, so the decimal separator follows that culture.
        /// </summary>
        public string ShowPrices { get { return Prices.ToString(); } }
        public int UserID { get; set; }
        public string UserName { get; set; }
    }
    public class SalesFunnelGraph
    {
        public int ClassID { get; set; }
        public int AssetID { get; set; }
        public string ClassName { get; set; }
        public int ClassAmount { get; set; }
        public DateTime Days { get; set; }
        public string ShowDays { get { return Days.ToString("dd-MM-yyyy"); } }
    }
    public class SalesPieGraph
    {
        public int ClassID { get; set; }
        public string ClassName { get; set; }
        public decimal Percentage { get; set; }
    }
    public class SellerInfoViewModel
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }
    public class BranchsInfoViewModel
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }
    public class PaymentInfoViewModel
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }
}
