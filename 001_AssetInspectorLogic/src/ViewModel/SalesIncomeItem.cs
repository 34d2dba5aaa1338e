/*
 * Describes one income entry of a bill: a container asset and an income asset, each with its class
 * object, plus the income asset's tags and its original, current and added weight and quantity.
 * The flattened class properties read straight through to ContainerAssetClass and
 * IncomeAssetClass. Both objects must therefore be set before any of those properties is read, or
 * a NullReferenceException follows.
 */
using AssetInspector.Logic.Utility;
using AssetInspector.Resuorces;
using AssetInspector.Resuorces.Sales;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace AssetInspector.Logic.ViewModel
{
    public class SalesIncomeItem
    {
        [DataMember]
        public int ContainerAssetID { get; set; }

        [DataMember]
        public ClassficationBaseViewModel ContainerAssetClass { get; set; }

        
        /// <summary>
        /// Each setter is empty, so assigning these values leaves the class object unchanged; only
        /// the class object's own members determine them.
        /// </summary>
        public int ContainerAssetClassID { get { return ContainerAssetClass.ClassID; } set { } }
        public string ContainerAssetClassName { get { return ContainerAssetClass.ClassNameForDisplay; } set { } }
        public string ContainerAssetClassPhoto { get { return ContainerAssetClass.ClassPhoto; } set { } }
        public string ContainerAssetFullClassName { get { return ContainerAssetClass.FullClassName; } set { } }
        public string ContainerAssetClassCode { get { return ContainerAssetClass.ClassCode; } set { } }

        [DataMember]
        public int IncomeAssetID { get; set; }

        [DataMember]
        public ClassficationBaseViewModel IncomeAssetClass { get; set; }

        
        /// <summary>
        /// Same pass-through for the income asset, reading ClassNameForDisplay and the rest from
        /// IncomeAssetClass.
        /// </summary>
        public int IncomeAssetClassID { get { return IncomeAssetClass.ClassID; } set { } }
        public string IncomeAssetClassName { get { return IncomeAssetClass.ClassNameForDisplay; } set { } }
        public string IncomeAssetClassPhoto { get { return IncomeAssetClass.ClassPhoto; } set { } }
        public string IncomeAssetFullClassName { get { return IncomeAssetClass.FullClassName; } set { } }
        public string IncomeAssetClassClassCode { get { return IncomeAssetClass.ClassCode; } set { } }


        [DataMember]
        public List<AssetTagDataViewModel> IncomeAssetTagList { get; set; }


        [DataMember]
        public decimal OrignalWieght { get; set; }
        [DataMember]
        public double OrignalQuantity { get; set; }
        

        [DataMember]
        public decimal CurrentWieght { get; set; }
        [DataMember]
        public double CurrentQuantity { get; set; }


        [DataMember]
        public decimal AddedWieght { get; set; }
        [DataMember]
        public double AddedQuantity { get; set; }
    }
}
