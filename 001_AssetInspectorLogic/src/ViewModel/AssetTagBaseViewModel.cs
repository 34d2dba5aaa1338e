/*
 * Holds one asset tag: its ID and value text, numeric tag type and Guid identifier.
 */
using System;

namespace AssetInspector.Logic.ViewModel
{
    public class AssetTagBaseViewModel
    {
        public string TagID { get; set; }
        public string TagValue { get; set; }
        public int TagTypeID { get; set; }
        public Guid AssetTagUID { get; set; }
    }
}
