/*
 * Carries a sale form's header fields and price totals as plain properties with no logic or
 * validation; nothing here keeps NetPrice consistent with the other totals.
 */
using System;
using System.Linq;
using AssetInspector.DB;
using AssetInspector.DB.Utility;
using AssetInspector.Logic;
using AssetInspector.Logic.Models;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Logic.Utility;
using System.Data.Entity;
using Z.EntityFramework.Plus;
using System.Data.SqlClient;
using static AssetInspector.Resuorces.Lookup.ResAssetFormStatus;
namespace AssetInspector.Logic.Models
{
    public class SaleFormViewModel
    {
        public int FormID { get; set; }
        public int LocationID{ get; set; }
        public string RefNo { get; set; }
        public string Reveiver { get; set; }

        public int SellerUserID { get; set; }

        public int PoSID { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue rather than null.
        /// </summary>
        public System.DateTime CreateDate { get; set; }

        public decimal TotalPrice { get; set; }

        public decimal TotalTaxes { get; set; }

        public decimal TotalDiscount { get; set; }

        public decimal NetPrice { get; set; }

    }

}
