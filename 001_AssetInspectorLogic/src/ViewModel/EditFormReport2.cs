/*
 * Flat report row for an asset form, carrying form header, location, old and new guardian,
 * transfer reason, color, price and amount texts, tags, asset type flags, signs and warehouse
 * staff. Several read-only properties turn stored keys or flags into display text: resource
 * lookups for transfer reason and color, a joined tag list, and symbols for the three type flags.
 * Nothing is cached, so each read repeats the work.
 */
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Lookup;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text;
namespace AssetInspector.Logic.ViewModel
{
    public class EditFormReport2
    {
        #region FormProperties
        public int FormID { get; set; }
        public DateTime FormDate { get; set; }
        public string FormCode { get; set; }

        public string FormTitle { get; set; }
        public string RefrenceNo { get; set; }
        public string Notes { get; set; }
        public int AssetCount { get; set; }
        #endregion
        #region Location Properties

        public int LocationID { get; set; }
        public string LocationName { get; set; }


        #endregion
        #region Employee Guardian Properties{set;get;}

        public int? OldEmployeeID { get; set; }
        public string OldEmployeeName { get; set; }
        public string OldEmployeeDepartment { get; set; }
        public int? NewGurdianshipID { get; set; }
        public string NewGurdianshipName { get; set; }
        public string NewGurdianshipDepName { get; set; }


        #endregion
        #region TransferReason Properties
        public string TransferReasonKey { get; set; }
        /// <summary>
        /// Looks up TransferReasonKey in ResTransferReason with a new ResourceManager for the
        /// current UI culture, and a null or empty key yields ResCommon.Error. There is no
        /// try/catch here, so a failing lookup throws to the caller, unlike Color below.
        /// </summary>
        public string TransferReason
        {
            get
            {

                if (!string.IsNullOrEmpty(TransferReasonKey))
                {
                    return new ResourceManager(typeof(ResTransferReason)).GetString(this.TransferReasonKey); ;
                }
                else
                {
                    return ResCommon.Error;
                }
            }
        }
        #endregion
        #region AssetState Properties
        public string AssetStateKey { get; set; }
        #endregion
        #region color Properties

        public string ColorKey { get; set; }

        /// <summary>
        /// Returns the ResColor text for ColorKey. A null or empty key, or an exception from the
        /// lookup, gives ResCommon.UnSpecified, and a key absent from the resources gives null.
        /// </summary>
        public string Color
        {
            get
            {

                try
                {
                    if (!string.IsNullOrEmpty(ColorKey))
                    {
                        return new ResourceManager(typeof(ResColor)).GetString(this.ColorKey); ;
                    }
                }
                catch
                {
                    return ResCommon.UnSpecified;
                }

                return ResCommon.UnSpecified;
            }
        }
        #endregion
        #region AssetClass Properties
        /// <summary>
        /// Prices, amounts and units are held as preformatted strings, so no arithmetic or numeric
        /// ordering is done on them in this class.
        /// </summary>
        public string Price { get; set; }
        public string Quantity { get; set; }

        public string QuantityUnit { get; set; }



        public string Weight { get; set; }

        public string WeightUnit { get; set; }

        public string ExtraUnitCost { get; set; }

        public string CostPrice { get; set; }

        public string ProfitUnitAmount { get; set; }


        public string AssetGroupCode { get; set; }
        #endregion
        #region AssetTagViewModel Properties
        public List<AssetTagViewModel> TagList { get; set; }
        /// <summary>
        /// Joins each tag's TagID with " - ", so IDs 5 and 9 give "5 - 9" and an empty list gives
        /// an empty string. TagList must be set first, because Select on a null list throws
        /// ArgumentNullException.
        /// </summary>
        public string stringifyTagList
        {
            get
            {
                return string.Join(" - ", TagList.Select(e => e.TagID));
            }
        }
        #endregion
        #region AssetType Properties
        public Nullable<bool> IsDepreciable { get; set; }
        /// <summary>
        /// Maps null to "--", false to "X" and true to "√"; displayIsTrackable and
        /// displayIsContainer apply the same mapping to their own flags.
        /// </summary>
        public string displayIsDepreciable
        {
            get
            {
                if (IsDepreciable == null)
                    return "--";
                else if (IsDepreciable == false)
                    return "X";
                else
                    return "√";
            }
        }
        public Nullable<bool> IsTrackable { get; set; }

        public string displayIsTrackable
        {
            get
            {
                if (IsTrackable == null)
                    return "--";
                else if (IsTrackable == false)
                    return "X";
                else
                    return "√";
            }
        }
        public Nullable<bool> IsContainer { get; set; }

        public string displayIsContainer
        {
            get
            {
                if (IsContainer == null)
                    return "--";
                else if (IsContainer == false)
                    return "X";
                else
                    return "√";
            }
        }
        #endregion
        #region SignsIDs Properties
        /// <summary>
        /// Held as one string, and it is not split into separate IDs here.
        /// </summary>
        public string SignsIDs { get; set; }
        #endregion
        #region WarehouseDataIDs Properties
        public int? WarehouseManagerID { get; set; }
        public string WarehouseManagerName { get; set; }
        public int? WarehouseShreafID { get; set; }
        public string WarehouseShreafName { get; set; }
        #endregion     
    }
}
