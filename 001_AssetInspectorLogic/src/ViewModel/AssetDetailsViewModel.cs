/*
 * Bundles an asset's main data with its tag, attachment and custom field lists so that one object
 * carries all of them.
 */
using System.Collections.Generic;

namespace AssetInspector.Logic.ViewModel
{
    public class AssetDetailsViewModel
    {
        public AssetViewModel AssetData { get; set; }

        public List<AssetTagViewModel> AssetTagList { get; set; }

        public List<AssetAttachmentViewModel> AssetAttachment { get; set; }

        public List<AssetCustomFieldViewModel> AssetCustomFields { get; set; }
    }
}
