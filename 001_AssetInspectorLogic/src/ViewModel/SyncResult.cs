using System.Runtime.Serialization;

namespace AssetInspector.Logic.ViewModel
{
    /// <summary>
    /// Data-contract result for one tag that sync reports back, with the reason as free text.
    /// </summary>
    [DataContract]
    public class SyncResult
    {
        [DataMember]
        public string TagID { get; set; }
        [DataMember]
        public string Reason { get; set; }
    }
}
