/*
 * Display model for one asset's depreciation row: identity, class, location and tag fields, plus
 * the depreciation count and value. Prices arrive as strings in sOrignalPrice and sCurrentPrice,
 * and the matching decimal properties parse them on every read. Class and location names are
 * composed through the Operation helpers using the right-to-left flag from CultureHelper. The
 * location type text follows the ResourceManager lookup pattern, with ResCommon.Error as the
 * fallback.
 */
using AssetInspector.Common;
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.User;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Resources;
using System.Text;

namespace AssetInspector.Logic.ViewModel
{
    public class DepreciationDataViewModel 
    {
        #region Properties

        public int AssetID { get; set; }
        public string AssetName { get; set; }
        [Display(Name = "AssetClass", ResourceType = typeof(ResAsset))]
        public string Title
        {
            get
            {
                // Title and FullClassName compute the same value; Title carries the class label
                // for display, while FullClassName has no Display attribute.
                return Operation.GetFullClassName(this.ParentClassPath, this.ClassName, CultureHelper.IsRighToLeft());
            }
        }

        [Display(Name = "AssetClassPhoto", ResourceType = typeof(ResAsset))]
        public string ClassPhoto { get; set; }
        [Display(Name = "AssetClassPhoto", ResourceType = typeof(ResAsset))]
        public string AssetPhoto { get; set; }



        [Display(Name = "AssetClass", ResourceType = typeof(ResAsset))]
        public string ClassCode { get; set; }

        [Display(Name = "AssetCode", ResourceType = typeof(ResAsset))]
        public int AssetCode { get; set; }

        [Display(Name = "AssetCode", ResourceType = typeof(ResAsset))]
        public string AssetIDCode
        {
            get
            {
                // This uses the same format as the asset log: ClassCode "AB" with AssetCode 7
                // gives "AB-000007".
                return this.ClassCode + "-" + this.AssetCode.ToString().PadLeft(6, '0');
            }
        }

        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public int LocationTypeID { get; set; }
        public string LocationTypeKey { get; set; }
        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public string LocationTypeName
        {
            get
            {

                if (!String.IsNullOrEmpty(this.LocationTypeKey))
                {

                    // A null or empty key returns ResCommon.Error, while a key absent from
                    // ResLocationType returns null from GetString.
                    ResourceManager rm = new ResourceManager(typeof(Resuorces.Lookup.ResLocationType ));
                    return rm.GetString(this.LocationTypeKey);
                        }
                return ResCommon.Error;
            }
        }

        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public string LocationCode { get; set; }

        public string LocationParentPath { get; set; }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationName { get; set; }


        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string FullLocationName
        {
            get
            {
                return Operation.GetFullLocationName(this.LocationParentPath, this.LocationName, CultureHelper.IsRighToLeft());
            }
        }
       
        public string FullClassName
        {
            get
            {
                return Operation.GetFullClassName(this.ParentClassPath, this.ClassName, CultureHelper.IsRighToLeft());
            }
        }

        [Display(Name = "DepreciationCount", ResourceType = typeof(ResAsset))]
        public int DepreciationCount { get; set; }
        [Display(Name = "DepreciationValue", ResourceType = typeof(ResAsset))]
        public double DepreciationValue { get; set; }
        [Display(Name = "AssetPrice", ResourceType = typeof(ResAsset))]
        public decimal OrignalPrice
        {
            get
            {
                // decimal.Parse uses the current culture, so "1500.50" parses to 1500.50 only
                // where '.' is the decimal separator. A null string throws ArgumentNullException
                // and non-numeric text throws FormatException, on every read.
                return decimal.Parse(this.sOrignalPrice);
             }
        }

        public string sOrignalPrice { get; set; }

        [Display(Name = "CurrentPrice", ResourceType = typeof(ResAsset))]
        public decimal CurrentPrice
        {
            get
            {
                // Parsed the same way from sCurrentPrice, with the same culture dependence and the
                // same exceptions on null or bad text.
                return decimal.Parse(this.sCurrentPrice);
            }
        }
        public string sCurrentPrice { get; set; }
        public string ParentClassPath { get; set; }
        public string ClassName { get; set; }
        public List<AssetTagViewModel> TagList { get; set; }

        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string TagID { get; set; }

        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string ShowTagID
        {
            get
            {
                // The formatted value comes from the tag property, not from TagID or TagList, so
                // only tag affects what ShowTagID returns.
                return Helper.FormatTag4D(this.tag, 2);

            }
        }

        public string tag { get; set; }
        #endregion
    }
}
