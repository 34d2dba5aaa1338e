/*
 * Defines data-contract transfer objects for assets held in temporary form.
 * TempEditedAssetViewModel carries edited values, mostly nullable, so an unset value stays
 * distinct from zero or false. TempAssetBaseViewModel carries a full asset record together with
 * lists of tags, attachments, custom field values and AssetFormTempItem rows, plus a sync state
 * with tag fields. The remaining small classes are the item types for those lists and a container
 * transaction record.
 */
using System;
using System.Runtime.Serialization;

namespace AssetInspector.Logic.ViewModel
{
    /// <summary>
    /// DataContract is opt-in: only members marked DataMember are serialized. A new property
    /// without DataMember would be silently dropped from the message.
    /// </summary>
    [DataContract]
    public class TempEditedAssetViewModel
    {

        [DataMember]
        public int AssetID { get; set; }

        [DataMember]
        public string AssetPhoto { get; set; }

        [DataMember]
        public string AssetName { get; set; }

        /// <summary>
        /// Nullable IDs let a message carry "not set" as null, apart from an ID of 0.
        /// </summary>
        [DataMember]
        public int? ClassID { get; set; }

        [DataMember]
        public int? ColorID { get; set; }


        [DataMember]
        public int? AssetStateID { get; set; }


        [DataMember]
        public int? AssetUnitID { get; set; }

        /// <summary>
        /// Quantity is a double, while the money and weight fields are decimal.
        /// </summary>
        [DataMember]
        public double? Quantity { get; set; }

        [DataMember]
        public bool? IsContainer { get; set; }

        [DataMember]
        public bool? IsTrackable { get; set; }

        [DataMember]
        public decimal? Weight { get; set; }

        [DataMember]
        public decimal? Price { get; set; }

        [DataMember]
        public string AssetGroupCode { get; set; }

        [DataMember]
        public int? AssetWeightUnitID { get; set; }

        [DataMember]
        public decimal? SalePrice { get; set; }

        [DataMember]
        public decimal? CostPrice { get; set; }

        [DataMember]
        public decimal? ExtraUnitCostPrice { get; set; }

        [DataMember]
        public decimal? ProfitUnitAmount { get; set; }

    }
    /// <summary>
    /// Most value fields here are not nullable, so they are always serialized with a value even
    /// when never set: 0 for numbers, false for flags and DateTime.MinValue for AddDate.
    /// </summary>
    [DataContract]
    public class TempAssetBaseViewModel
    {
        [DataMember]
        public int ProcessID { get; set; }

        [DataMember]
        public string AssetPhoto { get; set; }

        [DataMember]
        public string AssetName { get; set; }

        [DataMember]
        public DateTime AddDate { get; set; }

        [DataMember]
        public int ClassID { get; set; }

        [DataMember]
        public int LocationID { get; set; }

        [DataMember]
        public string RefrenceNo { get; set; }

        [DataMember]
        public string ManufactureSN { get; set; }

        [DataMember]
        public int? ColorID { get; set; }


        [DataMember]
        public int AssetStateID { get; set; }


        [DataMember]
        public int AssetUnitID { get; set; }

        [DataMember]
        public double Quantity { get; set; }

        [DataMember]
        public bool IsContainer { get; set; }

        [DataMember]
        public bool IsTrackable { get; set; }

        [DataMember]
        public string Notes { get; set; }

        /// <summary>
        /// The collections are not initialized by any constructor, so they stay null unless the
        /// sender fills them. Code reading them must handle null.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<TempAssetBaseTagViewModel> TagList { get; set; }

        [DataMember]
        public decimal Weight { get; set; }

        [DataMember]
        public string AssetGroupCode { get; set; }

        [DataMember]
        public int AssetWeightUnitID { get; set; }

        [DataMember]
        public decimal? CostPrice { get; set; }

        [DataMember]
        public decimal? CurrentPrice { get; set; }

        [DataMember]
        public decimal SalePrice { get; set; }

        [DataMember]
        public decimal ExtraUnitCostPrice { get; set; }

        [DataMember]
        public decimal ProfitUnitAmount { get; set; }

        [DataMember]
        public int? GuardianshipID { get; set; }

        [DataMember]
        public int? GuardianshipDepID { get; set; }

        [DataMember]
        public DateTime? LastUpdatePriceDate { get; set; }

        [DataMember]
        public DateTime? SaveAssetDate { get; set; }

        [DataMember]
        public string GPSLocation { get; set; }


        [DataMember]
        public System.Collections.Generic.List<TempAssetAttchment> Attchment { get; set; }

        [DataMember]
        public System.Collections.Generic.List<TempBaseCustomFieldValueViewModel> CustomFieldsValue { get; set; }

        [DataMember]
        public int AssetUniqueID { get; set; }

        [DataMember]
        public int AssetCode { get; set; }

        [DataMember]
        public int ImageID { get; set; }

        [DataMember]
        public int AssetTagTypeID { get; set; }

        [DataMember]
        public int DepreciationMethodID { get; set; }

        [DataMember]
        public decimal? DepreciationRate { get; set; }

        [DataMember]
        public decimal? CostValueRate { get; set; }

        [DataMember]
        public decimal? EstimatedSalvageValue { get; set; }

        [DataMember]
        public DateTime? EstimatedOutOfServiceDate { get; set; }

        /// <summary>
        /// AssetFormTempItem is a DB type serialized inline, so it must itself be serializable by
        /// the data contract serializer for this message to go through.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<AssetInspector.DB.AssetFormTempItem> AssetFormTempItemList { get; set; }

        // One tag change sent by the tag sync (AssetModel.UpdateAssetTags).
        [DataMember]
        public AssetInspector.DB.SyncState State { get; set; }

        /// <summary>
        /// AssetID, TagID and TagValue go together with State above to describe a single tag
        /// change.
        /// </summary>
        [DataMember]
        public int AssetID { get; set; }

        [DataMember]
        public string TagID { get; set; }

        [DataMember]
        public string TagValue { get; set; }
    }
    /// <summary>
    /// Holds an attachment's file name and path as strings. The file content itself is not part of
    /// the contract.
    /// </summary>
    [DataContract]
    public class TempAssetAttchment
    {
        [DataMember]
        public int ProcessID { get; set; }
        [DataMember]
        public string AttachmentFileName { get; set; }

        [DataMember]
        public string AttachmentFilePath { get; set; }

        [DataMember]
        public DateTime AddedDate { get; set; }

    }
    /// <summary>
    /// TagID and TID are both strings, while TagTypeID is an int.
    /// </summary>
    [DataContract]
    public class TempAssetBaseTagViewModel
    {
        [DataMember]
        public string TagID { get; set; }


        [DataMember]
        public string TID { get; set; }


        [DataMember]
        public int TagTypeID { get; set; }
    }

    /// <summary>
    /// TransactionDate is a plain DateTime and is always sent, while the quantity, weight and cost
    /// fields are nullable and may be null.
    /// </summary>
    [DataContract]
    public class TempContainerTransactionViewModel
    {
        [DataMember]
        public int AssetID { get; set; }


        [DataMember]
        public double? Quantity { get; set; }

        [DataMember]
        public decimal? Weight { get; set; }

        [DataMember]
        public decimal? ExtraUnitCostPrice { get; set; }

        [DataMember]
        public DateTime TransactionDate { get; set; }

    }
    /// <summary>
    /// Carries one custom field value, with FieldTitleAr and FieldTitleEn holding the field title
    /// in two languages next to the raw FieldValue string.
    /// </summary>
    [DataContract]
    public class TempBaseCustomFieldValueViewModel
    {
        [DataMember]
        public int TempCustomFieldValueId { get; set; }
        [DataMember]
        public int TempRegistrationProcessId { get; set; }
        [DataMember]
        public int FieldId { get; set; }
        [DataMember]
        public string FieldTitleAr { get; set; }
        [DataMember]
        public string FieldTitleEn { get; set; }
        [DataMember]
        public string FieldValue { get; set; }

    }
}
