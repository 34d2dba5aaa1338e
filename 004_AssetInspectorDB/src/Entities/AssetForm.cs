/*
 * Maps one form row: its code, serial, dates, process type and state, employee changes, and the
 * assets and sub-records attached to it. Asset points here twice, through GurdianShipFormID and
 * PendingProcessedFormID, and AssetForm2 points here through AssetFormID. On insert,
 * SetInsertDefaults stamps CreateTime when it is still null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetForm
    {
        /// <summary>
        /// Collections start empty so items and tags can be added to a new form before it is saved.
        /// </summary>
        public AssetForm()
        {
            AssetForm2 = new HashSet<AssetForm2>();
            AssetFormEditAssetItems = new HashSet<AssetFormEditAssetItem>();
            AssetFormEditTags = new HashSet<AssetFormEditTag>();
        }

        /// <summary>
        /// FormID does not match EF's key naming convention (Id or AssetFormId), so the Key
        /// attribute is what makes it the primary key.
        /// </summary>
        [Key]
        public int FormID { get; set; }
        [ForeignKey("AddTransactionID")]
        public virtual SystemTransaction AddSystemTransaction { get; set; }
        public int AddTransactionID { get; set; }
        public virtual ICollection<AssetForm2> AssetForm2 { get; set; }
        public virtual ICollection<AssetFormEditAssetItem> AssetFormEditAssetItems { get; set; }
        public virtual ICollection<AssetFormEditTag> AssetFormEditTags { get; set; }
        public virtual AssetFormAuditSession AssetFormAuditSession { get; set; }
        public virtual AssetFormBoxTransaction AssetFormBoxTransaction { get; set; }
        public virtual AssetFormSale AssetFormSale { get; set; }
        /// <summary>
        /// Pairs this navigation with the AssetForm property on AssetFormSaleReturn, so EF maps
        /// both ends as one relationship instead of two.
        /// </summary>
        [InverseProperty("AssetForm")]
        public virtual AssetFormSaleReturn AssetFormSaleReturn { get; set; }
        public virtual AssetMaintenanceForm AssetMaintenanceForm { get; set; }
        public DateTime? CreateTime { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Optional link to the user who processed the form, through nullable
        /// FormProcessedByUserID.
        /// </summary>
        [ForeignKey("FormProcessedByUserID")]
        public virtual AppUser EnteredBy { get; set; }
        public int FormAssetCount { get; set; }
        public int FormBilingualTemplateID { get; set; }
        public string FormCode { get; set; }
        public DateTime FormDate { get; set; }
        public int FormProcessReasonID { get; set; }
        public int FormProcessStateID { get; set; }
        /// <summary>
        /// FormProcessType and LTProcessType both use FormProcessTypeID as their key column, so one
        /// value selects a row in each; because that column is non-nullable, both links are
        /// required.
        /// </summary>
        [ForeignKey("FormProcessTypeID")]
        public virtual FormProcessType FormProcessType { get; set; }
        public int FormProcessTypeID { get; set; }
        public int? FormProcessedByUserID { get; set; }
        public string FormRefrenceNo { get; set; }
        public string FormReportURL { get; set; }
        public int FormSerial { get; set; }
        public string FormSigns { get; set; }
        public DateTime FormTime { get; set; }
        public string FormTitle { get; set; }
        public virtual AssetTransfer FormTransfer { get; set; }
        public bool IsDeleted { get; set; }
        public int? IsSavedForm { get; set; }
        [ForeignKey("NewEmployeeID")]
        public virtual Employee NewEmployee { get; set; }
        [ForeignKey("NewEmployeeDepartmentID")]
        public virtual EmployeeDeparment NewEmployeeDeparment { get; set; }
        [ForeignKey("FormProcessTypeID")]
        public virtual LTProcessType LTProcessType { get; set; }
        public int? NewEmployeeDepartmentID { get; set; }
        public int? NewEmployeeID { get; set; }
        public string Notes { get; set; }
        public int? OldEmployeeDepartmentID { get; set; }
        public int? OldEmployeeID { get; set; }
        public int OrientationID { get; set; }
        public int? RequestProcessLocationID { get; set; }
        public int SectorID { get; set; }
        public int? TempProcessID { get; set; }
        public int TransferFormType { get; set; }
        public int UpdateTransactionID { get; set; }
        public virtual WarehouseForm WarehouseForm { get; set; }
    }
}
