/*
 * Reports the outcome of syncing one object. Every property is marked as a data member, so all of
 * them are serialized: tag id, result flag, reason, unique and parent ids, object name, asset and
 * old/new guids, and a SyncState value.
 */
using AssetInspector.DB;
using System;
using System.Runtime.Serialization;

namespace AssetInspector.Logic.ViewModel
{
    [DataContract]
    public class SyncResult
    {
        [DataMember]
        public string TagID { get; set; }
        [DataMember]
        public string Reason { get; set; }
        [DataMember]
        public bool Result { get; set; }
        [DataMember]
        public int UniqueID { get; set; }
        [DataMember]
        public int ParentUniqueID { get; set; }
        [DataMember]
        public string ObjectName { get; set; }
        [DataMember]
        public Guid AssetUID { get; set; }
        [DataMember]
        public Guid NewGuid { get; set; }
        [DataMember]
        public Guid OldGuid { get; set; }
        [DataMember]
        public SyncState State { get; set; }
    }
}
