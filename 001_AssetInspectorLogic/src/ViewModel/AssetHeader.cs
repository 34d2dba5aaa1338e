/*
 * Serializable pair identifying an asset and, optionally, a related process ID.
 */
namespace AssetInspector.Logic.ViewModel
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class AssetHeader
    {
        [DataMember]
        public int AssetID { get; set; }

        [DataMember]
        public Nullable<int> ProcessID { get; set; }
    }
}
