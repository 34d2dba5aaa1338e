/*
 * Holds display models for user-related screens: an email log row, a user transaction row, a user
 * schedule entry and a warehouse staff row. Their computed properties derive text from stored
 * values on each read. This text includes a short code from a Guid, a formatted date, icon and
 * color strings chosen by transaction type, localized day names, time strings and a full warehouse
 * location path. The schedule's hour and minute properties read and rewrite FromTime and ToTime in
 * place.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Logic.Validator;
using AssetInspector.Resuorces.User;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net.Http;

namespace AssetInspector.Logic.ViewModel
{
    public class EmailLogViewModel
    {
        public int EmailLogID { get; set; }
        [Display(Name = "Email", ResourceType = typeof(ResUser))]
        public string UserEmail { get; set; }
        [Display(Name = "Message", ResourceType = typeof(ResUser))]
        public string EmailMessage { get; set; }
        [Display(Name = "Date", ResourceType = typeof(ResUser))]
        public DateTime SendDate { get; set; }
        [Display(Name = "IsSuccess", ResourceType = typeof(ResUser))]
        public bool IsSuccess { get; set; }
    }
    public class UserTransactionViewModel 
    {
        public Guid TransactionID { get; set; }
        /// <summary>
        /// The first four characters of the Guid's default string form, all hex digits; an empty
        /// Guid gives "0000". The setter discards what is assigned, so the code always follows
        /// TransactionID.
        /// </summary>
        public string TransactionCode
        {
            get
            {
                return TransactionID.ToString().Substring(0, 4);
            }
            set
            {
            }
        }
        [Display(Name = "UserName", ResourceType = typeof(ResUser))]
        public string UserName { get; set; }
        [Display(Name = "Transaction", ResourceType = typeof(ResUser))]
        public string Transaction { get; set; }
        [Display(Name = "TransactionDate", ResourceType = typeof(ResUser))]
        public DateTime TransactionDate { get; set; }
        [Display(Name = "TransactionDate", ResourceType = typeof(ResUser))]
        public string TransactionDateStr
        {
            get
            {
                return TransactionDate.ToString("dd-MMMM   HH:mm:ss");
            }
            set
            {
            }
        }
        [Display(Name = "TransactionType", ResourceType = typeof(ResUser))]
        public TransactionType TransactionType { get; set; }

        [Display(Name = "TransactionType", ResourceType = typeof(ResUser))]
        public string TransactionTypeIcon
        {
            get
            {
                if (TransactionType == TransactionType.Error)
                {
                    return "fa fa-info-circle";
                }
                if (TransactionType == TransactionType.Warning)
                {
                    return "fa fa-exclamation-triangle";
                }
                if (TransactionType == TransactionType.Failure)
                {
                    return @"fa fa-times-circle";
                }
                if (TransactionType == TransactionType.Success)
                {
                    return @"fa fa-play-circle";
                }

                return @"fa fa-question-circle";
            }
            set
            {
            }
        }
        [Display(Name = "TransactionType", ResourceType = typeof(ResUser))]
        public string TransactionTypeColor
        {
            get
            {
                if (TransactionType == TransactionType.Error)
                {
                    return "#12a8ff";
                }
                if (TransactionType == TransactionType.Warning)
                {
                    return "#ff6a00";
                }
                if (TransactionType == TransactionType.Failure)
                {
                    return @"red";
                }
                if (TransactionType == TransactionType.Success)
                {
                    return @"green";
                }
                return @"#000";
            }
            set
            {
            }
        }
        [Display(Name = "TransactionType", ResourceType = typeof(ResUser))]
        public string TransactionTypeName => TransactionType.ToString();
    }

    /// <summary>
    /// 
    /// This class is data display type for Displaying Asset Working Scheules in the system.
    /// 
    /// property(_GET|_SET)
    ///      UserScheuleID: Assets Usage Schedule ID (int)
    ///      UserName: User's Name (string)
    ///      UserID: User ID  (int)
    ///      FromDate: By Which date does it take effect (DateTime)
    ///      ToDate: Until when does it remain in effect (Nullable of DateTime)
    ///      FromTime: At what time does it take effect ? (Timespan)
    ///      ToTime: Until what time does it remain in effect ? (Timespan)
    ///      DayID: Day ID
    ///      DayKey: Day Key
    /// 
    ///  
    /// </summary>
    public class UseScheuleViewModel : BaseViewModel
    {
        public int UserScheuleID { get; set; }

        [Display(Name = "UserName", ResourceType = typeof(ResUser))]
        public string UserName { get; set; }

        public int UserID { get; set; }

        public DateTime FromDate { get; set; }

        /// <summary>
        /// Nullable, unlike FromDate; nothing here checks that ToDate falls after FromDate.
        /// </summary>
        public DateTime? ToDate { get; set; }

        [Display(Name = "FromTime", ResourceType = typeof(Resuorces.Hardware.ResHardware))]
        public TimeSpan FromTime { get; set; }

        [Display(Name = "ToTime", ResourceType = typeof(Resuorces.Hardware.ResHardware))]
        public TimeSpan ToTime { get; set; }

        [Display(Name = "DayName", ResourceType = typeof(Resuorces.Hardware.ResHardware))]
        public int DayID { get; set; }

        [Display(Name = "DayName", ResourceType = typeof(Resuorces.Hardware.ResHardware))]
        public string DayKey { get; set; }

        [Display(Name = "DayName", ResourceType = typeof(Resuorces.Hardware.ResHardware))]
        public string DayName
        {
            get
            {
                if (string.IsNullOrEmpty(this.DayKey))
                    return string.Empty;

                System.Resources.ResourceManager res = new System.Resources.ResourceManager(typeof(Resuorces.Lookup.ResDayName));
                return res.GetString(DayKey);
            }
        }

        [Display(Name = "FromTime", ResourceType = typeof(Resuorces.Hardware.ResHardware))]
        public string FromTimeTitle { get { return FromTime.ToString(); } }
        [Display(Name = "ToTime", ResourceType = typeof(Resuorces.Hardware.ResHardware))]
        public string ToTimeTitle { get { return ToTime.ToString(); } }

        /// <summary>
        /// Each setter rebuilds the TimeSpan from the new part and the kept part, with seconds set
        /// to zero and any day part dropped: FromTime 08:30:15 with StartHour set to 9 becomes
        /// 09:30:00. Values out of range roll over, so StartHour 25 gives one day and one hour and
        /// then reads back as 1. Likewise, StartMinuts 75 on 09:00 gives 10:15.
        /// </summary>
        public int StartHour { get { return FromTime.Hours; } set { FromTime = new TimeSpan(value, FromTime.Minutes, 0); } }
        public int StartMinuts { get { return FromTime.Minutes; } set { FromTime = new TimeSpan(FromTime.Hours, value, 0); } }
        /// <summary>
        /// EndHour and EndMinuts do the same to ToTime.
        /// </summary>
        public int EndHour { get { return ToTime.Hours; } set { ToTime = new TimeSpan(value, ToTime.Minutes, 0); } }
        public int EndMinuts { get { return ToTime.Minutes; } set { ToTime = new TimeSpan(ToTime.Hours, value, 0); } }
    }

    /// <summary>
    /// 
    /// This class is data display type for Storage Keeper information.
    /// 
    /// property(_GET|_SET)
    ///      LocationParentPath: Parent location path (string)
    ///      WarehouseLocationName: Storage Keeper location name (string)
    ///      WarehouseManagerName: Storage Keeper name (string)
    /// 
    ///  
    /// </summary>
    public class WarehouseStuffViewModel
    {
        public string LocationParentPath { get; set; }

        /// <summary>
        /// Recomputed on each read from LocationParentPath and WarehouseLocationName through
        /// Operation.GetFullLocationName, with the current right-to-left flag.
        /// </summary>
        [Display(Name = "WarehouseLocation", ResourceType = typeof(Resuorces.Warehous.ResWarehous))]
        public string WarehouseLocationFullName { get { return AssetInspector.DB.Operation.GetFullLocationName(LocationParentPath, WarehouseLocationName, CultureHelper.IsRighToLeft()); } }

        [Display(Name = "WarehouseCode", ResourceType = typeof(Resuorces.Warehous.ResWarehous))]
        public string LocationCode { get; set; }

        [Display(Name = "WarehouseLocation", ResourceType = typeof(Resuorces.Warehous.ResWarehous))]
        public int WarehouseLocationID { get; set; }

        [Display(Name = "WarehouseLocation", ResourceType = typeof(Resuorces.Warehous.ResWarehous))]
        public string WarehouseLocationName { get; set; }

        /// <summary>
        /// Ids and names are set separately; nothing keeps WarehouseManagerName or
        /// WarehouseSherifName matching their ids.
        /// </summary>
        [Display(Name = "WarehouseManager", ResourceType = typeof(Resuorces.Warehous.ResWarehous))]
        public int WarehouseManagerID { get; set; }
        [Display(Name = "WarehouseManager", ResourceType = typeof(Resuorces.Warehous.ResWarehous))]
        public string WarehouseManagerName { get; set; }

        [Display(Name = "WarehouseSherif", ResourceType = typeof(Resuorces.Warehous.ResWarehous))]
        public int WarehouseSherifID { get; set; }
        [Display(Name = "WarehouseSherif", ResourceType = typeof(Resuorces.Warehous.ResWarehous))]
        public string WarehouseSherifName { get; set; }
    }
}
