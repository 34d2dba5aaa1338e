/*
 * Empty DataContract types for asset, classification, location and zone data; each serializes with
 * no values.
 */
using System.Runtime.Serialization;

namespace AssetInspector.DataType.Asset
{
    [DataContract]
    public class AssetInfoData
    {
    }

    [DataContract]
    public class ClassificationData
    {
    }

    [DataContract]
    public class LocationData
    {
    }

    [DataContract]
    public class ZoneData
    {
    }
}
