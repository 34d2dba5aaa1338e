/*
 * Carries one tag filter as a data contract: its id, a mask string, and separate software and
 * hardware flags that are set independently.
 */
using System.Runtime.Serialization;

namespace AssetInspector.Logic.ViewModel
{
    [DataContract]
    public class TagFilterViewModel
    {
        [DataMember]
        public int FilterID { get; set; }
        [DataMember]
        public string FilterMask { get; set; }
        [DataMember]
        public bool IsSoftwareFilter { get; set; }
        [DataMember]
        public bool IsHardwareFilter { get; set; }
    }
}
