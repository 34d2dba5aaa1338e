using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AssetInspector.DB;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.ViewModel;

namespace AssetInspector.Example
{
    // Registers two assets, transfers them to a second location and prints what the library reports for them.
    class Program
    {
        static async Task Main(string[] args)
        {
            // The database file (App.config: Data Source=assetinspector-example.db) is made anew beside the program.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            File.Delete("assetinspector-example.db");

            // Look-up rows, then the user, class, locations and employee the forms name.
            Add(new LTAssetState { AssetState = "Normal" });                 // state 1, given to new assets
            Add(new LTAssetUnit { AssetUnitKey = "Piece" });                 // unit 1
            Add(new LTProcessType { ProcessTypKey = "RegisterAsset" });      // process type 1
            Add(new LTProcessType { ProcessTypKey = "TransferAsset" });      // process type 2
            var user = Add(new UserAccount { UserName = "admin", FullName = "Admin", Id = "admin" });
            var laptops = Add(new AssetsClassfication { ClassName = "أجهزة محمولة", ClassNameEn = "Laptops", ClassCode = "LAP" });
            var store = Add(new Location { LocationName = "المستودع", LocationNameEn = "Store", IsActive = true });
            var office = Add(new Location { LocationName = "المكتب", LocationNameEn = "Office", IsActive = true });
            var employee = Add(new Employee { EmployeeName = "Sara", DisplayName = "Sara", EmployeeCode = "E1", IsActive = true, LocationID = store.LocationID });
            foreach (var location in new[] { store, office })
                Add(new UserAccessLocation { UserID = user.UserID, LocationID = location.LocationID });

            // A registration form with two new assets at the store, in Sara's custody.
            var registration = new AssetEditFormViewModel { LocationID = store.LocationID, TransferReasonID = 11, FormDate = DateTime.Now,
                RefrenceNo = "REG-1", NewGurdianshipID = employee.EmployeeID, AssetCount = 2 };
            var newAssets = new[] { "Laptop A", "Laptop B" }.Select(name => new TempAssetViewModel { AssetName = name, ClassID = laptops.ClassID,
                LocationID = store.LocationID, AssetWeightUnitID = 1, CurrentPrice = 1500, FirstPrice = 1500 }).ToList();
            int registrationFormID = await AssetFormModel.CreateRegistationForm(registration, newAssets, null, user.UserID, user.UserName);
            Console.WriteLine("Registration form: " + registrationFormID);

            List<int> assetIDs;
            using (var context = new AssetInspectorEntities())
                assetIDs = context.Assets.Where(a => a.GurdianShipFormID == registrationFormID).Select(a => a.AssetID).ToList();

            // A transfer form to the office (exec dbo.CreateAssetFormTransfer). Any reason but 19
            // (transfer to the warehouse, which leaves the assets pending until received) moves them at once.
            var transfer = new AssetEditFormViewModel { LocationID = office.LocationID, TransferReasonID = 1, RefrenceNo = "TR-1",
                FullLocationName = office.LocationNameEn, OldEmployeeID = employee.EmployeeID };
            int transferFormID = await AssetFormModel.CreateTransfareForm(transfer, assetIDs.Select(id => new AssetHeader { AssetID = id }).ToList(),
                null, FormProcessState.Compelete, user.UserID);
            Console.WriteLine("Transfer form: " + transferFormID);

            foreach (int assetID in assetIDs)
            {
                AssetViewModel asset = await AssetModel.getAsset(assetID, user.UserID);
                Console.WriteLine($"{asset.AssetIDCode} {asset.AssetName}: location {asset.LocationName}, state {asset.AssetStateKey}, " +
                    $"pending {asset.IsPendingState}, form {asset.GurdianShipFormCode} ({asset.FormType}), custodian {asset.EmployeeName}");
            }
        }

        static T Add<T>(T entity) where T : class
        {
            using (var context = new AssetInspectorEntities())
            {
                context.Set<T>().Add(entity);
                context.SaveChanges();
                return entity;
            }
        }
    }
}
