using System;
using System.ComponentModel.DataAnnotations;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;

namespace AssetInspector.Logic.ViewModel
{
    /// <summary>
    /// Metadata for one file attached to an asset; the file itself is held at AttachmentPath.
    /// </summary>
    public class AssetAttachmentViewModel
    {
        #region properties

        public int AttachmentID { get; set; }

        /// <summary>
        /// اسم الملف
        /// </summary>       
        public string AttachmentName { get; set; }

        /// <summary>
        /// مكان الملف على الخادم
        /// </summary>        
        public string AttachmentPath { get; set; }

        /// <summary>
        /// تمت الإضافة بواسطة
        /// </summary>       
        public string AddedBy { get; set; }

        /// <summary>
        /// تاريخ الإضافة
        /// </summary>        
        public DateTime AddedDate { get; set; }

        #endregion
    }
}
