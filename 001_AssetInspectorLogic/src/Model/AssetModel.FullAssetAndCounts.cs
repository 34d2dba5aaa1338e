/*
 * Static methods of the AssetModel class read single assets, record notes, move assets between
 * locations and compute dashboard totals, all through the Entity Framework 6 context
 * AssetInspectorEntities. Each method opens its own context and disposes it before returning, so
 * calls share no state, and any returned entity outlives the context that loaded it. Most methods
 * set a 120-second command timeout and turn off automatic change detection and save validation.
 * The two transfer methods keep change detection on, because they move an asset by assigning its
 * properties and rely on SaveChanges to see those edits; they save many times with no enclosing
 * transaction. The per-class, per-location and finance totals build on the shared
 * SearchAssetCriteria or CreateExpressionGenericAsset filters and run as SQL aggregates.
 */
using AssetInspector.Common;
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Logic.ViewModel.Asset;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Transactions;
using System.Threading.Tasks;
using Z.EntityFramework.Plus;
using System.Data.SqlClient;
using AssetInspector.Logic.ViewModel.Finance;

namespace AssetInspector.Logic.Model
{
    public static partial class AssetModel
    {
        /// <summary>
        /// Returns the custom field rows stored for one asset as view models. An asset with no
        /// custom fields yields an empty list, not null.
        /// </summary>
        public static async Task<List<AssetCustomFieldViewModel>> GetAssetCustomFields(int AssetID)
        {
            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {
                // Raises the command timeout to 120 seconds for every query run on this context.
                // The same three settings open most of the methods below.
                db.Database.CommandTimeout = 120;
                // Turning off automatic change detection and save validation saves work on a
                // context that only reads. Any edit made to an entity loaded here would not be
                // picked up automatically.
                db.Configuration.AutoDetectChangesEnabled = false;
                db.Configuration.ValidateOnSaveEnabled = false;
                // Both the filter and the projection run in SQL, so only the value ID, the two
                // title columns and the value itself are read.
                return await db.CustomFieldsValues.Where(e => e.AssetId == AssetID).Select(e => new AssetCustomFieldViewModel
                {
                    CustomFieldValueID = e.FieldValueId,
                    CustomFieldTitleAR = e.TitleAR,
                    CustomFieldTitleEN = e.TitleEN,
                    CustomFieldValue = e.FieldValue,
                }).ToListAsync();
            }
        }

        /// <summary>
        /// Loads the asset entity by its ID. FirstOrDefaultAsync returns null when no row matches,
        /// and the entity is returned after its context has been disposed.
        /// </summary>
        public static async Task<Asset> GetAssetByID(int AssetID, bool withInclude = false)
        {
            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {

                db.Database.CommandTimeout = 120;
                db.Configuration.AutoDetectChangesEnabled = false;
                db.Configuration.ValidateOnSaveEnabled = false;
                return await db.Assets.FirstOrDefaultAsync(x => (x.AssetID == AssetID));
            }
        }

        /// <summary>
        /// Projects the asset's class navigation in SQL, so one query returns the class row. The
        /// result is null both when the asset does not exist and when it has no class.
        /// </summary>
        public static async Task<AssetsClassfication> GetFullAssetsClassficationByAssetID(int AssetID)
        {
            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {

                db.Database.CommandTimeout = 120;
                db.Configuration.AutoDetectChangesEnabled = false;
                db.Configuration.ValidateOnSaveEnabled = false;
                return await db.Assets.Where(x => (x.AssetID == AssetID)).Select(x => x.AssetsClassfication).FirstOrDefaultAsync();
            }
        }

        /// <summary>
        /// Works like the class lookup above but returns the asset's location row. It is null when
        /// the asset is missing or has no location.
        /// </summary>
        public static async Task<Location> GetFullLocationByAssetID(int AssetID)
        {
            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {

                db.Database.CommandTimeout = 120;
                db.Configuration.AutoDetectChangesEnabled = false;
                db.Configuration.ValidateOnSaveEnabled = false;
                return await db.Assets.Where(x => (x.AssetID == AssetID)).Select(x => x.Location).FirstOrDefaultAsync();
            }
        }

        /// <summary>
        /// Builds the detail view for one asset. One projection query reads the asset's own
        /// columns. When class and location are both set, further lookups fill in the parent class,
        /// the parent location and the room, floor and building names found up the location tree,
        /// and then the custodian from the guardianship form. Each lookup after the first is a
        /// separate synchronous query on the same context.
        /// </summary>
        public static async Task<FullAssetViewModel> GetFullAssetByID(int AssetID)
        {
            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {

                db.Database.CommandTimeout = 120;
                db.Configuration.AutoDetectChangesEnabled = false;
                db.Configuration.ValidateOnSaveEnabled = false;

                // The projection runs as one SQL query. When no asset matches, the result is null
                // and the null checks below throw.
                var asset = await db.Assets.Where(x => x.AssetID == AssetID)
                    .Select(e => new FullAssetViewModel
                    {
                        AcquisitionDate = e.AcquisitionDate,
                        AssetCode = e.AssetCode,
                        AssetStateId = e.AssetStateID,
                        AutoAssetNumber = e.AutoAssetNumber,
                        AssetClassID = e.AssetClassID,
                        AssetID = e.AssetID,
                        AssetLocationID = e.LocationID,
                        PhotoBeforePath = e.PhotoBeforePath,
                        PhotoAfterPath = e.PhotoAfterPath,
                        DocumentPath = e.DocumentPath,
                        NetBookValue = e.NetBookValue,
                        AssetName = e.AssetName,
                        AssetDescription = e.Description,
                        NameAR = e.NameAR,
                        NameEN = e.NameEN,
                        Price = e.Price,
                        Quantity = e.Quantity,
                        GurdianShipFormID = e.GurdianShipFormID,
                        GlobalID = e.GlobalID,
                        AdditionDate = e.AdditionDate,
                        AdditionReason = e.AdditionReason,
                        AllowanceReason = e.AllowanceReason,
                        AllowanceDate = e.AllowanceDate,
                        AllowanceValue = e.AllowanceValue,
                        DepreciationMethId = e.DepreciationMethodId,
                        DepreciableCost = e.DepreciableCost,
                        DepreciationAssetAge = e.DepreciationAgeFactor,
                        AccumilatedDepAmount = e.AccumilatedDepAmount,
                        AssetQuantityStatus = e.AssetQuantityStatus,
                        WarehouseAddId = e.WarehouseAddId,
                        CostCenterId = e.CostCenterId,
                        SerialNumber = e.SerialNumber,
                        WarantyStartDate = e.WarantyStartDate,
                        WarantyEndDate = e.WarantyEndDate,
                        WarantyMonths = e.WarantyMonths,
                        PurchaseInvoiceNumber = e.PurchaseInvoiceNumber,
                        LastDepreciationDate = e.AssetAgeLastUpdated,
                        InsurancePolicyNumber = e.InsurancePolicyNumber,
                        SupportReason = e.SupportReason,

                    })
                    .FirstOrDefaultAsync();
                if (asset == null)
                    return null;
                // Class and location details are filled in only when the asset has both a class
                // and a location; if either is null, the parent IDs and the room, floor and
                // building names stay unset.
                if (asset.AssetClassID != null && asset.AssetLocationID != null)
                {
                    // The class and location rows are fetched by ID in synchronous queries even
                    // though the method is async. Only their parent IDs are copied to the view.
                    var currentClass = db.AssetsClassfications.FirstOrDefault(c => c.ClassID == asset.AssetClassID);
                    asset.ParentClassID = currentClass.ParentClassID;
                    var currentLocation = db.Locations.FirstOrDefault(l => l.LocationID == asset.AssetLocationID);
                    asset.ParentLocationID = currentLocation.ParentLocationID;
                    // The asset's own location is classified before the loop, so an asset placed
                    // directly in a room gets RoomName from its own location before any ancestor
                    // is examined.
                    if (currentLocation.LocationTypeID != null)
                    {
                        var type = db.LTLocationTypes.FirstOrDefault(t => t.LocationTypeID == currentLocation.LocationTypeID);
                        // Location types are matched by their exact names "Room", "Floor" and
                        // "Building"; any other type name leaves all three fields unchanged.
                        if (type.LocationTypeName == "Room")
                            asset.RoomName = currentLocation.LocationName;
                        else if (type.LocationTypeName == "Floor")
                            asset.FloorName = currentLocation.LocationName;
                        else if (type.LocationTypeName == "Building")
                            asset.BuildingName = currentLocation.LocationName;
                    }
                    // Walks up the location tree until a location with no parent is reached, so an
                    // asset in a room also picks up the floor and building above it. A name that
                    // is already set is overwritten by any ancestor of the same type.
                    while (currentLocation.ParentLocationID != null)
                    {
                        // The lambda reads currentLocation.ParentLocationID when the query runs,
                        // and that happens before the assignment, so the query fetches the parent
                        // of the location just handled. For example, with room 12 under floor 5
                        // under building 1, the loop visits 5 and then 1, and stops because 1 has
                        // no parent.
                        currentLocation = db.Locations.FirstOrDefault(l => l.LocationID == currentLocation.ParentLocationID.Value);
                        if (currentLocation.LocationTypeID != null)
                        {
                            var type = db.LTLocationTypes.FirstOrDefault(t => t.LocationTypeID == currentLocation.LocationTypeID);
                            if (type.LocationTypeName == "Room")
                                asset.RoomName = currentLocation.LocationName;
                            else if (type.LocationTypeName == "Floor")
                                asset.FloorName = currentLocation.LocationName;
                            else if (type.LocationTypeName == "Building")
                                asset.BuildingName = currentLocation.LocationName;
                        }
                    }
                }
                // The custodian comes from the guardianship form's new employee. If the form row
                // is missing, the custodian name and number stay empty.
                if(asset.GurdianShipFormID != null)
                {
                    // The form is found by the asset's GurdianShipFormID. Its NewEmployeeID names
                    // the employee whose display name and code are shown as the custodian.
                    var form = db.AssetForms.FirstOrDefault(f => f.FormID == asset.GurdianShipFormID);
                    if (form != null)
                    {
                        var employee = db.Employees.FirstOrDefault(e => e.EmployeeID == form.NewEmployeeID);
                        asset.GurdianshipName = employee.DisplayName;
                        asset.GurdianshipNumber = employee.EmployeeCode;
                    }
                }
                return asset;
            }
        }

        /// <summary>
        /// Inserts one note row for the asset and always returns an empty string. A failure
        /// surfaces as an exception from SaveChanges, not through the returned value.
        /// </summary>
        public static string AddAssetNote(int AssetID, string note, int UserID)
        {
            using (AssetInspectorEntities context = new AssetInspectorEntities())
            {
                context.Database.CommandTimeout = 120;
                context.Configuration.AutoDetectChangesEnabled = false;
                context.Configuration.ValidateOnSaveEnabled = false;
                // NoteTime uses DateTime.Now, which is the local time of the machine running this
                // code, not UTC.
                AssetNote assetNote = new AssetNote()
                {
                    Note = note,
                    UserID = UserID,
                    AssetID = AssetID,
                    NoteTime = DateTime.Now,
                    AssetNoteID = 0

                };
                // DbSet.Add marks the note as Added directly, so the insert happens even with
                // automatic change detection turned off.
                context.AssetNotes.Add(assetNote);
                context.SaveChanges();
                return "";
            }
        }

        /// <summary>
        /// Moves one asset to a location and records the move. It writes an AssetTransfer row, an
        /// AssetForm header whose state is Transfared or Assigned, and an AssetForm2 line that
        /// points at the new location. It then moves the asset and, for a non-IsCost asset with a
        /// parent, recomputes the parent's count and quantity. Which rows are written, and in what
        /// order, depends on whether the asset already has a location and on IsCost. Each step is
        /// saved at once.
        /// </summary>
        public static int TransferAssetToLocation(int assetID, int locationID, bool isFaulty, int UserID)
        {
            // Every branch below sets this from the AssetForms2 row count. Starting at 0 makes the
            // += in the transfer branch equal to that count.
            int maxTransfersFormsCount = 0;
            using (AssetInspectorEntities context = new AssetInspectorEntities())
            {
                context.Database.CommandTimeout = 120;
                // Change detection is left on here, unlike in the read methods. The asset is moved
                // by assigning Location, LocationID and the warehouse fields, and SaveChanges must
                // detect those edits.
                context.Configuration.ValidateOnSaveEnabled = false;
                // An unknown assetID leaves asset null, and reading its Location below throws
                // before anything is written.
                var asset = context.Assets.FirstOrDefault(x => x.AssetID == assetID);
                var location = context.Locations.FirstOrDefault(x => x.LocationID == locationID);
                // The user row becomes the EnteredBy reference of every form created in this call.
                var user = context.AppUsers.FirstOrDefault(x => x.UserID == UserID);
                AssetTransfer transfer;
                // An asset with a current location gets a transfer record holding the former
                // location. Otherwise the asset is being assigned for the first time, and the
                // transfer record's former location is null.
                if (asset.Location != null)
                {
                    //Asset Transfer .. we should save the last transaction data in transfer table
                    transfer = new AssetTransfer()
                    {
                        AssetID = asset.AssetID,
                        FormerLocationID = asset.Location.LocationID,
                        CurrentEmployeeID = asset.AssetForm?.NewEmployeeID,
                        CurrentLocationID = locationID,
                        TransferTime = DateTime.Now,
                        AssetTransferID = 0,
                        IsFaultyTransfer = isFaulty
                    };

                    context.AssetTransfers.Add(transfer);
                    // The transfer is saved first so it has a key before the form that references
                    // it is created.
                    context.SaveChanges();
                    // The form header ties the saved transfer to the user and the template. Its
                    // state is the ID of the state row named Transfared, matched without regard to
                    // case by upper-casing both sides in SQL. TransferFormType uses GetHashCode on
                    // an enum value, which gives the enum's underlying integer.
                    AssetForm newAssetForm = new AssetForm()
                    {
                        IsSavedForm = context.LTAssetStatees.FirstOrDefault(x => x.StateName.ToUpper() == "Transfared".ToUpper()).StateID,
                        FormSerial = new FormsModel(UserID).GetAssetsMaxFormSerial("SingleAssetTransfer"),
                        FormID = 0,
                        Date = DateTime.Today,
                        FormTime = DateTime.Now,
                        OldEmployeeID = asset.AssetForm?.NewEmployeeID,
                        FormBilingualTemplateID = context.FormBilingualTemplates.Where(x => x.TemplateType.ToUpper() == FixedTemplateType.SingleAssetTransfer.ToString().ToUpper())
                        .FirstOrDefault().BilingTemplateID,
                        EnteredBy = user,
                        FormTransfer = transfer,
                        TransferFormType = AssetTransferFormType.ASSETTRANSFERSINGLE.GetHashCode(),

                    };


                    // Adding the form also relates it to the already-saved transfer through
                    // FormTransfer, so the next save writes both the form and the link.
                    context.AssetForms.Add(newAssetForm);
                    // FormID is still 0 here because the form is not saved until the next line.
                    // The transfer is linked through FormTransfer instead.
                    transfer.FormID = newAssetForm.FormID;
                    context.SaveChanges();




                    // Only an asset whose IsCost is false moves through the Location
                    // navigation and has the parent count and quantity updated. An IsCost asset is
                    // moved by its location ID and is cleared from its warehouse.
                    if (asset.IsCost == false)
                    {
                        // The line row names the asset and the target location and points at the
                        // form header. Its serial comes from FormsModel for the
                        // DirectAssetTransfer type, while its template is the SingleAssetTransfer
                        // one.
                        AssetForm2 assetForm2 = new AssetForm2()
                        {
                            AssetID = asset.AssetID,
                            SerialNumber = new FormsModel(UserID).GetMaxFormTransferSerial(FixedTemplateType.DirectAssetTransfer.ToString(), UserID),
                            Title = "Transfer Form Single Asset " + asset.NameEN,
                            Location = context.Locations.FirstOrDefault(x => x.LocationID == locationID),
                            AssetForm = newAssetForm,
                            BilingualTemplateID = context.FormBilingualTemplates.Where(x => x.TemplateType.ToUpper() == FixedTemplateType.SingleAssetTransfer.ToString().ToUpper())
                        .FirstOrDefault().BilingTemplateID


                        };

                        context.AssetForms2.Add(assetForm2);
                        // The line is saved before the asset moves, so a failure during the move
                        // still leaves the form and the line in place.
                        context.SaveChanges();
                        //Asset New Loation and Old Location 
                        asset.Location = location;

                        // Saving the new Location here, before the parent update, puts the moved
                        // asset at the target location in the database, so the sibling sums below
                        // include it.
                        context.SaveChanges();
                        // Re-reads the line row written for this form and asset, and attaches it
                        // to the form's collection.
                        newAssetForm.AssetForm2.Add(context.AssetForm2.FirstOrDefault(x => x.AssetFormID == newAssetForm.FormID && x.AssetID == assetID));
                        context.SaveChanges();

                        // The returned value is the total number of rows in AssetForms2, not the
                        // number of rows this call created.
                        maxTransfersFormsCount += context.AssetForms2.Count();

                        //update Parnt Asset Count and Qty.
                        if (asset.AssetParentID != null)
                        {
                            // A bulk update through Z.EntityFramework.Plus runs directly in the
                            // database and skips the change tracker. The sum is worked out in
                            // memory first, from the sibling assets that share the parent and are
                            // already at the target location. For example, with siblings of count
                            // 2 and 3 there, the parent's count becomes 5.
                            context.Assets.Where(a => a.AssetID == asset.AssetParentID)
                            .Update(a => new Asset { AssetCount = context.Assets.Where(as1 => as1.AssetParentID == asset.AssetParentID && as1.LocationID == location.LocationID).ToList().Sum(x => x.AssetCount).Value });

                            // Quantity is summed only when the first sibling under the parent has
                            // a quantity status set.
                            if (context.Assets.Where(a => a.AssetParentID == asset.AssetParentID)
                                .FirstOrDefault().AssetQuantityStatus != null)
                            {
                                // Quantity follows the same rule as count: it is the sum of
                                // Quantity over the siblings at the target location, and Sum skips
                                // null quantities. For example, siblings there with quantities 4,
                                // null and 6 give the parent a quantity of 10.
                                context.Assets.Where(a => a.AssetID == asset.AssetParentID)
                               .Update(a => new Asset { Quantity = context.Assets.Where(as1 => as1.AssetParentID == asset.AssetParentID && as1.LocationID == location.LocationID).ToList().Sum(x => x.Quantity) });
                            }

                        }
                        context.SaveChanges();

                    }
                    else
                    {
                        // The IsCost transfer writes the same line row as the other branch. It
                        // moves the asset by setting LocationID rather than the Location
                        // navigation, and it leaves the parent asset untouched.
                        AssetForm2 assetForm2 = new AssetForm2()
                        {
                            AssetID = asset.AssetID,
                            SerialNumber = new FormsModel(UserID).GetMaxFormTransferSerial(FixedTemplateType.DirectAssetTransfer.ToString(), UserID),
                            Title = "Transfer Form Single Asset " + asset.NameEN,
                            Location = context.Locations.FirstOrDefault(x => x.LocationID == locationID),
                            AssetForm = newAssetForm,
                            BilingualTemplateID = context.FormBilingualTemplates.Where(x => x.TemplateType.ToUpper() == FixedTemplateType.SingleAssetTransfer.ToString().ToUpper())
                        .FirstOrDefault().BilingTemplateID
                        };
                        // An IsCost asset leaves its warehouse when it is placed at a location, so
                        // both the navigation and the foreign key are cleared.
                        asset.Warehouse = null;
                        asset.WarehouseAddId = null;
                        asset.LocationID = location.LocationID;

                        // The line, the cleared warehouse and the new LocationID are all written
                        // by the one save that follows.
                        context.AssetForms2.Add(assetForm2);
                        context.SaveChanges();

                        newAssetForm.AssetForm2.Add(context.AssetForm2.FirstOrDefault(x => x.AssetFormID == newAssetForm.FormID && x.AssetID == assetID));
                        context.SaveChanges();

                        maxTransfersFormsCount += context.AssetForms2.Count();

                    }

                }
                else
                {
                    //Asset Assignment ... we have no past location
                    if (asset.IsCost == false)
                    {
                        // The transfer is added and saved on its own before the form is built, as
                        // in the transfer branch.
                        transfer = new AssetTransfer()
                        {
                            AssetID = asset.AssetID,
                            FormerLocationID = null,
                            CurrentEmployeeID = asset.AssetForm?.NewEmployeeID,
                            CurrentLocationID = locationID,
                            TransferTime = DateTime.Now,
                            AssetTransferID = 0,
                            IsFaultyTransfer = isFaulty
                        };
                        context.AssetTransfers.Add(transfer);
                        context.SaveChanges();



                        // This form is never added to a set itself. It enters the context through
                        // assetForm2.AssetForm when the line is added below, because DbSet.Add in
                        // Entity Framework 6 also adds the new entities that the added one
                        // references.
                        AssetForm newAssetForm = new AssetForm()
                        {
                            IsSavedForm = context.LTAssetStatees.FirstOrDefault(x => x.StateName.ToUpper() == "Assigned".ToUpper()).StateID,
                            FormSerial = new FormsModel(UserID).GetAssetsMaxFormSerial("SingleAssetTransfer"),
                            FormID = 0,
                            Date = DateTime.Today,
                            FormTime = DateTime.Now,
                            OldEmployeeID = asset.AssetForm?.NewEmployeeID,
                            FormBilingualTemplateID = context.FormBilingualTemplates.Where(x => x.TemplateType.ToUpper() == FixedTemplateType.SingleAssetTransfer.ToString().ToUpper())
                        .FirstOrDefault().BilingTemplateID,
                            EnteredBy = user,
                            FormTransfer = transfer,
                            TransferFormType = AssetTransferFormType.ASSETTRANSFERSINGLE.GetHashCode(),

                        };

                        AssetForm2 assetForm2 = new AssetForm2()
                        {
                            AssetID = asset.AssetID,
                            SerialNumber = new FormsModel(UserID).GetMaxFormTransferSerial(FixedTemplateType.DirectAssetTransfer.ToString(), UserID),
                            Title = "Transfer Form Single Asset " + asset.NameEN,
                            Location = context.Locations.FirstOrDefault(x => x.LocationID == locationID),
                            AssetForm = newAssetForm,
                            BilingualTemplateID = context.FormBilingualTemplates.Where(x => x.TemplateType.ToUpper() == FixedTemplateType.SingleAssetTransfer.ToString().ToUpper())
                        .FirstOrDefault().BilingTemplateID
                        };
                        context.AssetForms2.Add(assetForm2);

                        // One save inserts the form header and the line together, so the form has
                        // its key before the asset moves.
                        context.SaveChanges();
                        //Asset New Loation and Old Location 
                        asset.Location = location;
                        // As in the transfer branch, the move is saved before the parent sums are
                        // read, so this asset counts as one of the siblings at the target.
                        context.SaveChanges();
                        newAssetForm.AssetForm2.Add(context.AssetForm2.FirstOrDefault(x => x.AssetFormID == newAssetForm.FormID && x.AssetID == assetID));



                        //update Parnt Asset Count and Qty.
                        if (asset.AssetParentID != null)
                        {
                            // Count and quantity are both set from the sums over siblings at the
                            // target location. In the transfer branch, quantity is only updated
                            // when a quantity status exists; this branch always sets it.
                            context.Assets.Where(a => a.AssetID == asset.AssetParentID)
                            .Update(a => new Asset { AssetCount = context.Assets.Where(as1 => as1.AssetParentID == asset.AssetParentID && as1.LocationID == location.LocationID).ToList().Sum(x => x.AssetCount).Value, Quantity = context.Assets.Where(as1 => as1.AssetParentID == asset.AssetParentID && as1.LocationID == location.LocationID).ToList().Sum(x => x.Quantity) });
                        }
                        context.SaveChanges();


                        newAssetForm.AssetForm2.Add(context.AssetForm2.FirstOrDefault(x => x.AssetFormID == newAssetForm.FormID && x.AssetID == assetID));
                        context.SaveChanges();
                        // Here the count is assigned with =, not added with +=, but it is still
                        // the whole table count.
                        maxTransfersFormsCount = context.AssetForms2.Count();
                        context.SaveChanges();
                    }
                    else
                    {
                        // This transfer is never added to the set directly. It is saved through
                        // the form's FormTransfer reference.
                        transfer = new AssetTransfer()
                        {
                            AssetID = asset.AssetID,
                            FormerLocationID = null,
                            CurrentEmployeeID = asset.AssetForm?.NewEmployeeID,
                            CurrentLocationID = locationID,
                            TransferTime = DateTime.Now,
                            AssetTransferID = 0
                        };

                        // The header carries the Assigned state like the other first-assignment
                        // branch, but unlike it, this header is added to the AssetForms set
                        // directly.
                        AssetForm newAssetForm = new AssetForm()
                        {
                            IsSavedForm = context.LTAssetStatees.FirstOrDefault(x => x.StateName.ToUpper() == "Assigned".ToUpper()).StateID,
                            FormSerial = new FormsModel(UserID).GetAssetsMaxFormSerial("SingleAssetTransfer"),
                            FormID = 0,
                            Date = DateTime.Today,
                            FormTime = DateTime.Now,
                            OldEmployeeID = asset.AssetForm?.NewEmployeeID,
                            FormBilingualTemplateID = context.FormBilingualTemplates.Where(x => x.TemplateType.ToUpper() == FixedTemplateType.SingleAssetTransfer.ToString().ToUpper())
                        .FirstOrDefault().BilingTemplateID,
                            EnteredBy = user,
                            FormTransfer = transfer,
                            TransferFormType = AssetTransferFormType.ASSETTRANSFERSINGLE.GetHashCode(),

                        };
                        context.AssetForms.Add(newAssetForm);


                        AssetForm2 assetForm2 = new AssetForm2()
                        {
                            AssetID = asset.AssetID,
                            SerialNumber = new FormsModel(UserID).GetMaxFormTransferSerial(FixedTemplateType.DirectAssetTransfer.ToString(), UserID),
                            Title = "Transfer Form Single Asset " + asset.NameEN,
                            Location = context.Locations.FirstOrDefault(x => x.LocationID == locationID),
                            AssetForm = newAssetForm,
                            BilingualTemplateID = context.FormBilingualTemplates.Where(x => x.TemplateType.ToUpper() == FixedTemplateType.SingleAssetTransfer.ToString().ToUpper())
                        .FirstOrDefault().BilingTemplateID
                        };
                        // The warehouse is cleared and LocationID is set before the save, so the
                        // form, the line, the transfer and the change to the asset are all written
                        // by one SaveChanges.
                        asset.Warehouse = null;
                        asset.WarehouseAddId = null;
                        asset.LocationID = location.LocationID;
                        context.AssetForms2.Add(assetForm2);
                        context.SaveChanges();



                        newAssetForm.AssetForm2.Add(context.AssetForm2.FirstOrDefault(x => x.AssetFormID == newAssetForm.FormID && x.AssetID == assetID));
                        context.SaveChanges();
                        maxTransfersFormsCount = context.AssetForms2.Count();
                    }

                }

                return maxTransfersFormsCount;
            }

        }

        /// <summary>
        /// Batch form of the single-asset transfer. Each ID is handled in turn in one context with
        /// no enclosing transaction, so assets already processed stay saved if a later one fails.
        /// An unknown ID gives a null asset, which throws.
        /// </summary>
        public static int TransferAssetToLocation(int UserID, int[] assetIDArray, int locationID, bool isFaulty)
        {
            // This stays 0 when the array is empty, because the loop body never runs. A null array
            // throws at the foreach.
            int maxTransfersFromsCount = 0;
            using (AssetInspectorEntities context = new AssetInspectorEntities())
            {
                context.Database.CommandTimeout = 120;
                // As in the single-asset method, change detection stays on, so the property
                // assignments on each asset are saved.
                context.Configuration.ValidateOnSaveEnabled = false;
                // The user and the target location are read once and shared by every asset in the
                // batch.
                var user = context.AppUsers.FirstOrDefault(x => x.UserID == UserID);
                var location = context.Locations.FirstOrDefault(x => x.LocationID == locationID);
                List<AssetTransfer> transferedAssetes = new List<AssetTransfer>();
                foreach (var assetID in assetIDArray)
                {
                    // Each asset is loaded through the same context, so entities loaded or saved
                    // for earlier assets stay tracked while later ones are processed.
                    var asset = context.Assets.FirstOrDefault(x => x.AssetID == assetID);
                    AssetTransfer transfer;

                    // The serial is read once for each asset. The first form uses it, and the
                    // state-bearing form below uses the serial plus 1.
                    int maxSerial = new FormsModel(UserID).GetMaxFormTransferSerial(FixedTemplateType.BatchAssetTransfer.ToString(), UserID);

                    // A current location selects the transfer path with its two forms. Without
                    // one, the asset is handled as a first assignment with a single form.
                    if (asset.Location != null)
                    {
                        //Asset Transfer .. we should save the last transaction data in transfer table
                        transfer = new AssetTransfer()
                        {
                            AssetID = asset.AssetID,
                            FormerLocationID = asset.Location.LocationID,
                            CurrentEmployeeID = asset.AssetForm?.NewEmployeeID,
                            CurrentLocationID = locationID,
                            TransferTime = DateTime.Now,
                            AssetTransferID = 0,
                            IsFaultyTransfer = isFaulty
                        };
                        transferedAssetes.Add(transfer);
                        // For an asset that already has a location, two forms are created. This
                        // first one has no state and no transfer type; the transfer's FormID is
                        // later overwritten by the second form's ID.
                        AssetForm form = new AssetForm()
                        {
                            Date = DateTime.Today,
                            FormTime = DateTime.Now,
                            OldEmployeeID = asset.AssetForm?.NewEmployeeID,
                            FormBilingualTemplateID = context.FormBilingualTemplates.FirstOrDefault(x => x.TemplateType.ToUpper() == FixedTemplateType.SingleAssetTransfer.ToString().ToUpper()).BilingTemplateID,
                            EnteredBy = user,
                            FormSerial = maxSerial,
                            FormID = 0,
                        };


                        // The first form is saved before its FormID is copied into the transfer.
                        context.AssetForms.Add(form);
                        context.SaveChanges();

                        // The form was constructed just above, so this check is always true.
                        if (form != null)
                        {
                            transfer.FormID = form.FormID;
                        }


                        context.SaveChanges();

                        // The second form carries the Transfared state, the transfer type and the
                        // FormTransfer link. For example, if the serial read for this asset is 40,
                        // the plain form gets 40 and this form gets 41.
                        AssetForm newAssetForm = new AssetForm()
                        {
                            IsSavedForm = context.LTAssetStatees.FirstOrDefault(x => x.StateName.ToUpper() == "Transfared".ToUpper()).StateID,
                            FormSerial = maxSerial + 1,
                            FormID = 0,
                            Date = DateTime.Today,
                            FormTime = DateTime.Now,
                            OldEmployeeID = asset.AssetForm?.NewEmployeeID,
                            FormBilingualTemplateID = context.FormBilingualTemplates.Where(x => x.TemplateType.ToUpper() == FixedTemplateType.SingleAssetTransfer.ToString().ToUpper())
                        .FirstOrDefault().BilingTemplateID,
                            EnteredBy = user,
                            FormTransfer = transfer,
                            TransferFormType = AssetTransferFormType.ASSETTRANSFERSINGLE.GetHashCode(),

                        };

                        context.AssetForms.Add(newAssetForm);
                        context.SaveChanges();

                        transfer.FormID = newAssetForm.FormID;
                        context.SaveChanges();


                        // A non-IsCost asset moves through the Location navigation and updates its
                        // parent. The IsCost branch below is entered only when IsCost is true,
                        // through an explicit test rather than a plain else as in the single-asset
                        // method.
                        if (asset.IsCost == false)
                        {
                            // Batch lines use the DirectAssetTransfer template, where the
                            // single-asset method uses SingleAssetTransfer, and their title says
                            // Batch.
                            AssetForm2 assetForm2 = new AssetForm2()
                            {
                                AssetID = asset.AssetID,
                                SerialNumber = new FormsModel(UserID).GetMaxFormTransferSerial(FixedTemplateType.DirectAssetTransfer.ToString(), UserID),
                                Title = "Transfer Form Batch Asset " + asset.NameEN,
                                Location = context.Locations.FirstOrDefault(x => x.LocationID == locationID),
                                AssetForm = newAssetForm,
                                BilingualTemplateID = context.FormBilingualTemplates.Where(x => x.TemplateType.ToUpper() == FixedTemplateType.DirectAssetTransfer.ToString().ToUpper())
                        .FirstOrDefault().BilingTemplateID
                            };
                            context.AssetForms2.Add(assetForm2);
                            context.SaveChanges();
                            //Asset New Loation and Old Location 
                            asset.Location = location;
                            // Every branch overwrites the count with the current table total, so
                            // after the loop it reflects only the last asset.
                            maxTransfersFromsCount = context.AssetForms2.Count();

                            // This save writes the new location before the parent sums are read,
                            // so the moved asset is among the siblings counted.
                            context.SaveChanges();


                            //update Parnt Asset Count and Qty.
                            if (asset.AssetParentID != null)
                            {
                                // The parent's count and quantity become the sums over its
                                // children that are now at the target location. For example, if
                                // children A and B are at the target with counts 1 and 2 and
                                // quantities 5 and 3, and child C is elsewhere, the parent ends
                                // with count 3 and quantity 8.
                                context.Assets.Where(a => a.AssetID == asset.AssetParentID)
                                .Update(a => new Asset { AssetCount = context.Assets.Where(as1 => as1.AssetParentID == asset.AssetParentID && as1.LocationID == location.LocationID).ToList().Sum(x => x.AssetCount).Value, Quantity = context.Assets.Where(as1 => as1.AssetParentID == asset.AssetParentID && as1.LocationID == location.LocationID).ToList().Sum(x => x.Quantity) });
                            }
                            context.SaveChanges();

                            // The saved line is re-read by form ID and asset ID and added to the
                            // form's collection before the next asset starts.
                            newAssetForm.AssetForm2.Add(context.AssetForm2.FirstOrDefault(x => x.AssetFormID == newAssetForm.FormID && x.AssetID == assetID));
                            context.SaveChanges();

                        }
                        else if (asset.IsCost == true)
                        {
                            // The IsCost line has the same fields as the non-IsCost one; only the
                            // way the asset is moved differs.
                            AssetForm2 assetForm2 = new AssetForm2()
                            {
                                AssetID = asset.AssetID,
                                SerialNumber = new FormsModel(UserID).GetMaxFormTransferSerial(FixedTemplateType.DirectAssetTransfer.ToString(), UserID),
                                Title = "Transfer Form Batch Asset " + asset.NameEN,
                                Location = context.Locations.FirstOrDefault(x => x.LocationID == locationID),
                                AssetForm = newAssetForm,
                                BilingualTemplateID = context.FormBilingualTemplates.Where(x => x.TemplateType.ToUpper() == FixedTemplateType.DirectAssetTransfer.ToString().ToUpper())
                        .FirstOrDefault().BilingTemplateID
                            };

                            context.AssetForms2.Add(assetForm2);
                            context.SaveChanges();

                            // An IsCost asset is taken out of its warehouse and placed by
                            // LocationID. Its parent's count and quantity are not recalculated.
                            asset.Warehouse = null;
                            asset.WarehouseAddId = null;
                            asset.LocationID = location.LocationID;
                            maxTransfersFromsCount = context.AssetForms2.Count();
                            context.SaveChanges();
                            newAssetForm.AssetForm2.Add(context.AssetForm2.FirstOrDefault(x => x.AssetFormID == newAssetForm.FormID && x.AssetID == assetID));
                            context.SaveChanges();

                        }

                    }
                    else
                    {
                        //Asset Assignment ... we have no past location
                        if (asset.IsCost == false)
                        {
                            // For the first assignment of a non-IsCost asset, only one form header
                            // is written. The transfer is saved through its FormTransfer reference
                            // when that form is saved.
                            transfer = new AssetTransfer()
                            {
                                AssetID = asset.AssetID,
                                FormerLocationID = null,
                                CurrentEmployeeID = asset.AssetForm?.NewEmployeeID,
                                CurrentLocationID = locationID,
                                TransferTime = DateTime.Now,
                                AssetTransferID = 0,
                                IsFaultyTransfer = isFaulty
                            };
                            transferedAssetes.Add(transfer);

                            // For a first assignment only one form is made, and it still uses
                            // serial plus 1.
                            AssetForm newAssetForm = new AssetForm()
                            {
                                IsSavedForm = context.LTAssetStatees.FirstOrDefault(x => x.StateName.ToUpper() == "Assigned".ToUpper()).StateID,
                                FormSerial = maxSerial + 1,
                                FormID = 0,
                                Date = DateTime.Today,
                                FormTime = DateTime.Now,
                                OldEmployeeID = asset.AssetForm?.NewEmployeeID,
                                FormBilingualTemplateID = context.FormBilingualTemplates.Where(x => x.TemplateType.ToUpper() == FixedTemplateType.SingleAssetTransfer.ToString().ToUpper())
                        .FirstOrDefault().BilingTemplateID,
                                EnteredBy = user,
                                FormTransfer = transfer,
                                TransferFormType = AssetTransferFormType.ASSETTRANSFERSINGLE.GetHashCode(),
                            };
                            context.AssetForms.Add(newAssetForm);

                            context.SaveChanges();

                            AssetForm2 assetForm2 = new AssetForm2()
                            {
                                AssetID = asset.AssetID,
                                SerialNumber = new FormsModel(UserID).GetMaxFormTransferSerial(FixedTemplateType.DirectAssetTransfer.ToString(), UserID),
                                Title = "Transfer Form Batch Asset " + asset.NameEN,
                                Location = context.Locations.FirstOrDefault(x => x.LocationID == locationID),
                                AssetForm = newAssetForm,
                                BilingualTemplateID = context.FormBilingualTemplates.Where(x => x.TemplateType.ToUpper() == FixedTemplateType.DirectAssetTransfer.ToString().ToUpper())
                        .FirstOrDefault().BilingTemplateID
                            };
                            context.AssetForms2.Add(assetForm2);
                            context.SaveChanges();
                            //Asset New Loation and Old Location 
                            asset.Location = location;

                            maxTransfersFromsCount = context.AssetForms2.Count();
                            // This save writes the new location first, so the parent sums below
                            // include this asset.
                            context.SaveChanges();

                            //update Parnt Asset Count and Qty.
                            if (asset.AssetParentID != null)
                            {
                                // Both parent fields are set in one bulk update, as in the batch
                                // transfer path.
                                context.Assets.Where(a => a.AssetID == asset.AssetParentID)
                                .Update(a => new Asset { AssetCount = context.Assets.Where(as1 => as1.AssetParentID == asset.AssetParentID && as1.LocationID == location.LocationID).ToList().Sum(x => x.AssetCount).Value, Quantity = context.Assets.Where(as1 => as1.AssetParentID == asset.AssetParentID && as1.LocationID == location.LocationID).ToList().Sum(x => x.Quantity) });
                            }
                            context.SaveChanges();


                            newAssetForm.AssetForm2.Add(context.AssetForm2.FirstOrDefault(x => x.AssetFormID == newAssetForm.FormID && x.AssetID == assetID));

                            context.SaveChanges();
                        }
                        else
                        {
                            // The IsCost assignment path writes the same single form and line. It
                            // moves the asset by LocationID and clears its warehouse, with no
                            // parent update.
                            transfer = new AssetTransfer()
                            {
                                AssetID = asset.AssetID,
                                FormerLocationID = null,
                                CurrentEmployeeID = asset.AssetForm?.NewEmployeeID,
                                CurrentLocationID = locationID,
                                TransferTime = DateTime.Now,
                                AssetTransferID = 0,
                                IsFaultyTransfer = isFaulty
                            };
                            transferedAssetes.Add(transfer);


                            AssetForm newAssetForm = new AssetForm()
                            {
                                IsSavedForm = context.LTAssetStatees.FirstOrDefault(x => x.StateName.ToUpper() == "Assigned".ToUpper()).StateID,
                                FormSerial = maxSerial + 1,
                                FormID = 0,
                                Date = DateTime.Today,
                                FormTime = DateTime.Now,
                                OldEmployeeID = asset.AssetForm?.NewEmployeeID,
                                FormBilingualTemplateID = context.FormBilingualTemplates.Where(x => x.TemplateType.ToUpper() == FixedTemplateType.SingleAssetTransfer.ToString().ToUpper())
                        .FirstOrDefault().BilingTemplateID,
                                EnteredBy = user,
                                FormTransfer = transfer,
                                TransferFormType = AssetTransferFormType.ASSETTRANSFERSINGLE.GetHashCode(),
                            };
                            context.AssetForms.Add(newAssetForm);
                            context.SaveChanges();


                            AssetForm2 assetForm2 = new AssetForm2()
                            {
                                AssetID = asset.AssetID,
                                SerialNumber = new FormsModel(UserID).GetMaxFormTransferSerial(FixedTemplateType.DirectAssetTransfer.ToString(), UserID),
                                Title = "Transfer Form Batch Asset " + asset.NameEN,
                                Location = context.Locations.FirstOrDefault(x => x.LocationID == locationID),
                                AssetForm = newAssetForm,
                                BilingualTemplateID = context.FormBilingualTemplates.Where(x => x.TemplateType.ToUpper() == FixedTemplateType.DirectAssetTransfer.ToString().ToUpper())
                        .FirstOrDefault().BilingTemplateID
                            };
                            // These three edits are saved together with the line, the form and the
                            // transfer in the next SaveChanges.
                            asset.Warehouse = null;
                            asset.WarehouseAddId = null;
                            asset.LocationID = location.LocationID;
                            context.AssetForms2.Add(assetForm2);
                            context.SaveChanges();

                            maxTransfersFromsCount = context.AssetForms2.Count();

                            newAssetForm.AssetForm2.Add(context.AssetForm2.FirstOrDefault(x => x.AssetFormID == newAssetForm.FormID && x.AssetID == assetID));
                            context.SaveChanges();

                        }

                    }
                }





                return maxTransfersFromsCount;
            }
        }

        /// <summary>
        /// Counts the assets that match the search for each class, adds the summed quantity, and
        /// orders the classes from most assets to fewest. The synchronous query runs inside
        /// Task.Run, so it occupies a thread-pool thread instead of making asynchronous database
        /// calls.
        /// </summary>
        public static async Task<List<ClassificationQuantity>> GetAssetCountPerClass(SearchViewModel model, int UserID)
        {
            return await Task.Run(() =>
            {
                using (AssetInspectorEntities db = new AssetInspectorEntities())
                {
                    db.Database.CommandTimeout = 120;
                    db.Configuration.AutoDetectChangesEnabled = false;
                    db.Configuration.ValidateOnSaveEnabled = false;
                    // The shared search predicate filters to the assets this user may see.
                    // Grouping by class name, path and image as well as the ID makes each class
                    // appear once, with the most assets first.
                    var whereClause = Predicates.SearchAssetCriteria(model, null, null, true, db, UserID);
                    // AssetCount here is the number of asset rows in each group, not the sum of
                    // their AssetCount fields, which the class summary method below uses. For
                    // example, five matching assets of class A and two of class B give A with
                    // count 5 first, then B with count 2.
                    return db.Assets.Where(whereClause).GroupBy(x => new { x.AssetClassID, x.AssetsClassfication.ClassName, x.AssetsClassfication.ParentClassPath, x.AssetsClassfication.ClassImage }).Select(g => new ClassificationQuantity
                    {
                        ClassId = g.Key.AssetClassID,
                        ClassName = g.Key.ClassName,
                        ClassPhoto = g.Key.ClassImage,
                        AssetCount = g.Count(),
                        ParentClassPath = g.Key.ParentClassPath,
                        AssetQuantity = g.Sum(e => e.Quantity)
                    }).OrderByDescending(e => e.AssetCount).ToList();

                }
            });
        }

        /// <summary>
        /// Only the first entry of the list is used, wrapped as "/id/". An empty list leaves the
        /// path as "", so Contains matches every class that has a non-null path.
        /// </summary>
        public static List<ClassificationQuantity> GetSubClassCountPerclass(List<string> ClassPathList)
        {
            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {
                db.Database.CommandTimeout = 120;
                db.Configuration.AutoDetectChangesEnabled = false;
                db.Configuration.ValidateOnSaveEnabled = false;
                string path = "";
                foreach (var classpath in ClassPathList)
                {
                    path += "/" + classpath + "/";
                    break;
                }

                // Child classes are found by looking for "/id/" inside ParentClassPath. For
                // example, the path "/3/7/" matches searches for 3 and for 7.
                return db.AssetsClassfications.Where(c => c.ParentClassPath.Contains(path))
                  .GroupBy(x => new { x.ClassID, x.ClassName, x.ClassImage, x.ParentClassPath })
                  .Select(g => new ClassificationQuantity
                  {
                      ClassId = g.Key.ClassID,
                      ClassName = g.Key.ClassName,
                      ClassPhoto = g.Key.ClassImage,
                      ParentClassPath = g.Key.ParentClassPath
                  }).ToList();
            }
        }

        /// <summary>
        /// Sums AssetCount and Quantity over the matching assets of one class and its descendants
        /// into a single summary row. It returns null when no asset matches, because
        /// FirstOrDefaultAsync then finds no group.
        /// </summary>
        public static async Task<ClassificationQuantity> GetAssetSummaryQtyPerClass(SearchViewModel e, int UserID)
        {
            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {
                db.Database.CommandTimeout = 120;
                db.Configuration.AutoDetectChangesEnabled = false;
                db.Configuration.ValidateOnSaveEnabled = false;
                // ClassID 0 selects all classes; otherwise the set holds the class itself and its
                // descendants, summed into one row named after the class.
                // The summary is for one class: the first class of the search, 0 when it has none.
                int ClassID = e.ClassID?.FirstOrDefault() ?? 0;
                // The filter is made once outside the query.
                var SearchedAssets = db.Assets.Where(Predicates.SearchAssetCriteria(e, null, null, true, db, UserID));
                // Projecting the constant ClassID as AssetClassID puts every matching asset in one
                // group, so the sums cover the class and its descendants together. For example,
                // with ClassID 3, assets of class 3 and of a class whose path is "/3/9/" are
                // summed into one row with ClassId 3. The name, photo and path come from
                // subqueries on that key, so with ClassID 0 they are filled only if a class row
                // with ID 0 exists.
                var temp = await SearchedAssets
                   .Where(asset => (ClassID == 0 || (asset.AssetClassID == ClassID || (asset.AssetsClassfication.ParentClassPath != null && asset.AssetsClassfication.ParentClassPath.Contains("/" + ClassID.ToString() + "/"))))).Select(asset => new
                   {
                       AssetQuantity = asset.Quantity,
                       AssetCount = asset.AssetCount,
                       AssetClassID = ClassID,
                       ClassCode = asset.AssetsClassfication.ClassCode,
                       ClassImage = asset.AssetsClassfication.ClassImage,
                       ClassName = asset.AssetsClassfication.ClassName,
                       CreationDate = asset.CreationDate,
                       ParentClassPath = asset.AssetsClassfication.ParentClassPath,

                   })
                   .GroupBy(x => x.AssetClassID)
                   .Select(g => new ClassificationQuantity
                   {
                       AssetCount = g.Sum(q => (int?)q.AssetCount) ?? 0,
                       AssetQuantity = g.Sum(q => q.AssetQuantity),
                       ClassId = g.Key,
                       ClassName = db.AssetsClassfications.Where(c => c.ClassID == g.Key).Select(c => c.ClassName).FirstOrDefault(),
                       ClassPhoto = db.AssetsClassfications.Where(c => c.ClassID == g.Key).Select(c => c.ClassImage).FirstOrDefault(),
                       ParentClassPath = db.AssetsClassfications.Where(c => c.ClassID == g.Key).Select(c => c.ParentClassPath).FirstOrDefault()
                   }).FirstOrDefaultAsync();
                return temp;
            }
        }

        /// <summary>
        /// Counts the matching assets in each location the user may see, together with how many
        /// distinct classes each location holds, and returns one row per location.
        /// </summary>
        public static async Task<List<LocationQuantity>> GetUserAssetCountPerLocation(SearchViewModel model,string ImageBaseURL, int UserID)
        {
            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {
                db.Database.CommandTimeout = 120;
                db.Configuration.AutoDetectChangesEnabled = false;
                db.Configuration.ValidateOnSaveEnabled = false;

                // Limits the results to locations the user is allowed to see. Assets with location
                // ID 0 are kept as well.
                IQueryable<Location> TopLevelLocationIDList = new UserModel().GetValidLocations(db, UserID);

                // The valid locations stay a query, so Contains becomes a subquery in the same SQL
                // statement rather than an in-memory list.
                var locationIDList = TopLevelLocationIDList.Select(e => (int)e.LocationID);

                // The first grouping splits each location's assets by class and NetBookValue and
                // counts each part. The second grouping merges the parts back for each location,
                // summing the counts and counting the distinct class IDs. For example, a location
                // with two class-A assets worth 100, one class-A asset worth 50 and one class-B
                // asset gives parts of 2, 1 and 1, so AssetCount is 4 and ClassCount is 2.
                // Location keys that are not positive are reported as 0.
                var AssetList = db.Assets.Where(Predicates.SearchAssetCriteria(model, null,null,true,db, UserID)).Where(x => (x.LocationID == 0 || locationIDList.Contains(x.LocationID)))
               .GroupBy(x => new { x.LocationID, x.Location.LocationName, x.Location.ParentLocationID, x.Location.LocationParentPath, x.AssetsClassfication.ClassID, x.NetBookValue })
               .Select(e => new
               {
                   LocationId = e.Key.LocationID > 0 ? e.Key.LocationID : 0,
                   LocationName = e.Key.LocationName,
                   ParentLocationID = e.Key.ParentLocationID,
                   LocationParentPath = e.Key.LocationParentPath,
                   AssetCount = e.Count(),
                   ClassID = e.Key.ClassID
               }).GroupBy(x => new { x.LocationId, x.LocationName, x.LocationParentPath }).Select(x => new LocationQuantity
               {
                   LocationId = x.Key.LocationId,
                   LocationName = x.Key.LocationName,
                   LocationParentPath = x.Key.LocationParentPath,
                   AssetCount = x.Sum(q => q.AssetCount),
                   ClassCount = x.Select(q => q.ClassID).Distinct().Count(),

               }).ToList();

                return AssetList;
            }
        }
        /// <summary>
        /// Always returns null; the path list is not read.
        /// </summary>
        public static List<LocationQuantity> GetSubLocationCountPerLocation(List<string> LocationPathList)
        {
            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {
                db.Database.CommandTimeout = 120;
                db.Configuration.AutoDetectChangesEnabled = false;
                db.Configuration.ValidateOnSaveEnabled = false;

                return null;
            }
        }
        /// <summary>
        /// Sums AssetCount and Quantity over the matching assets at one location and at every
        /// location whose parent path contains it, and returns a single row. Grouping on the
        /// constant selectlocationId makes that one group. The photo comes from the LocationClasses
        /// row joined through the location's LocationClassId. The result is null when no asset
        /// matches.
        /// </summary>
        public static async Task<LocationQuantity> GetLocationSummaryQtyPerLocation(SearchViewModel model, int UserID, int selectlocationId)
        {
            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {
                db.Database.CommandTimeout = 120;
                db.Configuration.AutoDetectChangesEnabled = false;
                db.Configuration.ValidateOnSaveEnabled = false;

                // The filter is made once outside the query. The location and the locations under
                // it are summed into one row named after the location, with its class's photo.
                var SearchedAssets = db.Assets.Where(Predicates.SearchAssetCriteria(model, null, null, true, db, UserID));
                // && binds tighter than ||, so the test means: at the location itself, or in a
                // location with a non-null parent path that contains "/id/". For example, with
                // selectlocationId 5, an asset in a location whose path is "/1/5/" is included,
                // while one whose path is "/15/" is not.
                var temp = await SearchedAssets
                    .Where(asset => (asset.LocationID == selectlocationId || asset.Location.LocationParentPath !=null && asset.Location.LocationParentPath.Contains("/" + selectlocationId.ToString() + "/"))) 
                    .Select(asset => new
                    {
                        AssetQuantity = asset.Quantity,
                        AssetCount = asset.AssetCount,
                        AssetClassID = asset.AssetsClassfication.ClassID,
                        ClassCode = asset.AssetsClassfication.ClassCode,
                        ClassImage = asset.AssetsClassfication.ClassImage,
                        ClassName = asset.AssetsClassfication.ClassName,
                        CreationDate = asset.CreationDate,
                        ParentClassPath = asset.AssetsClassfication.ParentClassPath,

                    })
                    .GroupBy(x => selectlocationId)
                    .Select(g => new LocationQuantity
                    {
                        AssetCount = g.Sum(e => (int?)e.AssetCount) ?? 0,
                        AssetQuantity = g.Sum(e => e.AssetQuantity),
                        LocationId = g.Key,
                        LocationName = db.Locations.Where(l => l.LocationID == g.Key).Select(l => l.LocationName).FirstOrDefault(),
                        LocationPhoto = (from l in db.Locations join c in db.LocationClasses on l.LocationClassId equals c.ClassId where l.LocationID == g.Key select c.ClassPhoto).FirstOrDefault(),
                    }).FirstOrDefaultAsync();

                return temp;
            }
        }
        /// <summary>
        /// Totals net book value, current-year depreciation, accumulated depreciation and fair
        /// value over the assets that match the dashboard filter, each both overall and for
        /// accessory classes only. The filter is built as an expression tree so that Entity
        /// Framework can translate it into SQL and reuse it in every subquery.
        /// </summary>
        public static async Task<FinanceDashboardVM> GetAssetFinancialsViewModel(SearchViewModel e, int UserID)
        {

            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {
                // The cast throws when the default financial year has no end date.
                DateTime FinanceYear = (DateTime)CommonModel.GetDefaultFinancialYear(db).EndDateTime;
                // EF cannot translate GetHashCode, so the period ids are taken before the query.
                int Annually = DepreciationType.Annually.GetHashCode(), Monthly = DepreciationType.Monthly.GetHashCode();
                // The filter body and the lambda that wraps it share this one parameter object,
                // named x. Expression.Lambda needs the same instance for the body's references to
                // bind.
                ParameterExpression param = Expression.Parameter(typeof(Asset), "x");
                Expression e1 = CreateExpressionGenericAsset<Asset>(param, UserID, e);
                // A depreciation counts toward the current year only when the class should
                // depreciate, the period is annual or monthly, and LastDepreciationDate, truncated
                // to its date, equals the year's end date, since it must be both at least and at
                // most that day. For example, an asset last depreciated on the year-end day at any
                // hour counts, and one depreciated the day before does not. Each Sum is over
                // decimal? so that SQL's null for an empty subset does not throw, and ?? turns
                // that null into 0.
                var whereClause = Expression.Lambda<Func<Asset, bool>>(e1, param);

                // Each total is a separate subquery over the filtered set. They are placed inside
                // a projection of that same set, so an empty set yields null instead of a row of
                // zeros.
                var temp = await db.Assets.Where(whereClause)
                    .Select(x => new FinanceDashboardVM
                    {
                        SumNetBookValue = db.Assets.Where(whereClause).Sum(a => (decimal?)a.NetBookValue) ?? 0,
                        SumNetBookValueAccessories = db.Assets.Where(whereClause).Where(a => a.AssetsClassfication.IsAccessory).Sum(a => (decimal?)a.NetBookValue) ?? 0,
                        SumCurrentYearDepreciation = db.Assets.Where(whereClause).Where(a => a.AssetsClassfication.ShouldDepreciate == true && a.DepreciatePeriodically != null && ((a.LastDepreciationDate != null && DbFunctions.TruncateTime(a.LastDepreciationDate) >= DbFunctions.TruncateTime(FinanceYear) && DbFunctions.TruncateTime(a.LastDepreciationDate) <= DbFunctions.TruncateTime(FinanceYear) && a.DepreciatePeriodically == Annually) ||
                                (a.LastDepreciationDate != null && DbFunctions.TruncateTime(a.LastDepreciationDate) >= DbFunctions.TruncateTime(FinanceYear) && DbFunctions.TruncateTime(a.LastDepreciationDate) <= DbFunctions.TruncateTime(FinanceYear) && a.DepreciatePeriodically == Monthly))).Sum(a => (decimal?)a.AccumilatedDepAmount) ?? 0,
                        SumCurrentYearDepreciationAccessories = db.Assets.Where(whereClause).Where(a => a.AssetsClassfication.IsAccessory && a.AssetsClassfication.ShouldDepreciate == true && a.DepreciatePeriodically != null && ((a.LastDepreciationDate != null && DbFunctions.TruncateTime(a.LastDepreciationDate) >= DbFunctions.TruncateTime(FinanceYear) && DbFunctions.TruncateTime(a.LastDepreciationDate) <= DbFunctions.TruncateTime(FinanceYear) && a.DepreciatePeriodically == Annually) ||
                                (a.LastDepreciationDate != null && DbFunctions.TruncateTime(a.LastDepreciationDate) >= DbFunctions.TruncateTime(FinanceYear) && DbFunctions.TruncateTime(a.LastDepreciationDate) <= DbFunctions.TruncateTime(FinanceYear) && a.DepreciatePeriodically == Monthly))).Sum(a => (decimal?)a.AccumilatedDepAmount) ?? 0,
                        SumAccmulatedDepreciation = db.Assets.Where(whereClause).Where(a => a.AssetsClassfication.ShouldDepreciate == true).Sum(a => (decimal?)a.AccumilatedDepAmount) ?? 0,
                        SumAccmulatedDepreciationAccessories = db.Assets.Where(whereClause).Where(a => a.AssetsClassfication.IsAccessory && a.AssetsClassfication.ShouldDepreciate == true).Sum(a => (decimal?)a.AccumilatedDepAmount) ?? 0,
                        SumFairValue = db.Assets.Where(whereClause).Sum(a => (decimal?)a.Price) ?? 0,
                        SumFairValueAccessories = db.Assets.Where(whereClause).Where(a => a.AssetsClassfication.IsAccessory).Sum(a => (decimal?)a.Price) ?? 0

                    })
                    .FirstOrDefaultAsync();
                return temp;
            }
        }
        /// <summary>
        /// Computes the same finance totals, with the same current-year rule, for the assets in one
        /// employee's custody. The assets are the distinct ones reached through the form lines.
        /// </summary>
        public static async Task<FinanceDashboardVM> GetAssetFinancialsViewModelPerEmployee(int EmployeeID)
        {


            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {
                // Uses the same default financial year end as the dashboard totals, so both views
                // count current-year depreciation against the same day.
                DateTime FinanceYear = (DateTime)CommonModel.GetDefaultFinancialYear(db).EndDateTime;
                // EF cannot translate GetHashCode, so the period ids are taken before the query.
                int Annually = DepreciationType.Annually.GetHashCode(), Monthly = DepreciationType.Monthly.GetHashCode();

                // Custodied assets are those on forms whose new employee is this one and whose
                // state is null. Distinct stops an asset that appears on several lines from being
                // counted twice.
                var assetFormsList = (from af in db.AssetForms2
                                      where af.AssetForm.NewEmployeeID == EmployeeID
                                           && af.AssetForm.IsSavedForm == null
                                      select af.Asset).Distinct().AsQueryable();

                // As in the dashboard method, each total is a subquery over the distinct asset set
                // placed inside a projection of that same set. An employee with no custodied
                // assets therefore gets null rather than a zeroed view.
                var temp = await assetFormsList.Select(x => new FinanceDashboardVM
                {
                    SumNetBookValue = assetFormsList.Sum(a => (decimal?)a.NetBookValue) ?? 0,
                    SumNetBookValueAccessories = assetFormsList.Where(a => a.AssetsClassfication.IsAccessory).Sum(a => (decimal?)a.NetBookValue) ?? 0,
                    SumCurrentYearDepreciation = assetFormsList.Where(a => a.AssetsClassfication.ShouldDepreciate == true && a.DepreciatePeriodically != null && ((a.LastDepreciationDate != null && DbFunctions.TruncateTime(a.LastDepreciationDate) >= DbFunctions.TruncateTime(FinanceYear) && DbFunctions.TruncateTime(a.LastDepreciationDate) <= DbFunctions.TruncateTime(FinanceYear) && a.DepreciatePeriodically == Annually) ||
                                (a.LastDepreciationDate != null && DbFunctions.TruncateTime(a.LastDepreciationDate) >= DbFunctions.TruncateTime(FinanceYear) && DbFunctions.TruncateTime(a.LastDepreciationDate) <= DbFunctions.TruncateTime(FinanceYear) && a.DepreciatePeriodically == Monthly))).Sum(a => (decimal?)a.AccumilatedDepAmount) ?? 0,
                    SumCurrentYearDepreciationAccessories = assetFormsList.Where(a => a.AssetsClassfication.IsAccessory && a.AssetsClassfication.ShouldDepreciate == true && a.DepreciatePeriodically != null && ((a.LastDepreciationDate != null && DbFunctions.TruncateTime(a.LastDepreciationDate) >= DbFunctions.TruncateTime(FinanceYear) && DbFunctions.TruncateTime(a.LastDepreciationDate) <= DbFunctions.TruncateTime(FinanceYear) && a.DepreciatePeriodically == Annually) ||
                                (a.LastDepreciationDate != null && DbFunctions.TruncateTime(a.LastDepreciationDate) >= DbFunctions.TruncateTime(FinanceYear) && DbFunctions.TruncateTime(a.LastDepreciationDate) <= DbFunctions.TruncateTime(FinanceYear) && a.DepreciatePeriodically == Monthly))).Sum(a => (decimal?)a.AccumilatedDepAmount) ?? 0,
                    SumAccmulatedDepreciation = assetFormsList.Where(a => a.AssetsClassfication.ShouldDepreciate == true).Sum(a => (decimal?)a.AccumilatedDepAmount) ?? 0,
                    SumAccmulatedDepreciationAccessories = assetFormsList.Where(a => a.AssetsClassfication.IsAccessory && a.AssetsClassfication.ShouldDepreciate == true).Sum(a => (decimal?)a.AccumilatedDepAmount) ?? 0,
                    SumFairValue = assetFormsList.Sum(a => (decimal?)a.Price) ?? 0,
                    SumFairValueAccessories = assetFormsList.Where(a => a.AssetsClassfication.IsAccessory).Sum(a => (decimal?)a.Price) ?? 0

                })
                    .FirstOrDefaultAsync();
                return temp;
            }
        }
    }
}
