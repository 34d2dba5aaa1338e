/*
 * Exercises the custody, container (box), sales and return paths of AssetFormModel, plus the
 * invoice lookups of SalesModel and ReturnSalesModel, against a database reset for each test.
 * Helpers register assets through the registration form and turn some of them into containers by
 * editing rows directly. Other helpers read stock back as (quantity, weight, extra unit cost)
 * tuples, so a test can compare stock before and after a form. Sales use a fixed header and lines
 * priced 150 by default. Tests then assert on forms, items, transaction logs and each asset's
 * state, location and guardianship form. Returns and replacements depend on the sale made earlier
 * in the same test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AssetInspector.DB;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.ViewModel;
using Xunit;

namespace AssetInspector.Tests
{
    public class CustodySalesTests
    {
        /// <summary>
        /// These rows are created fresh in the constructor, and every asset registered by these
        /// helpers uses this user, this location and the gram unit.
        /// </summary>
        private readonly UserAccount user;
        private readonly Location location;
        private readonly AssetsClassfication assetClass;
        private readonly LTAssetUnit gram;

        public CustodySalesTests()
        {
            // xUnit builds a new instance for each test, so the reset runs before every test and
            // no rows carry over from one test to the next.
            TestDb.Reset();
            user = TestDb.User();
            location = TestDb.Location("Store");
            assetClass = TestDb.Class("Gold");
            gram = TestDb.Add(new LTAssetUnit { AssetUnitKey = "Gram" });
        }

        // Assets as the front end first registers them, through the registration form.
        private async Task<List<int>> Register(AssetsClassfication cls, params string[] names)
        {
            // AssetCount matches the number of names. Every asset gets the same prices (current
            // 100, first 80, sale 120, extra unit cost 5) and the gram weight unit.
            var form = new AssetEditFormViewModel { FormDate = DateTime.Now, LocationID = location.LocationID, AssetCount = names.Length };
            var assets = names.Select(n => new TempAssetViewModel { AssetName = n, ClassID = cls.ClassID, LocationID = location.LocationID, AssetWeightUnitID = gram.AssetUnitID, CurrentPrice = 100, FirstPrice = 80, SalePrice = 120, ExtraUnitCostPrice = 5, LastUpdatePriceDate = DateTime.Now }).ToList();
            int formId = await AssetFormModel.CreateRegistationForm(form, assets, null, user.UserID, user.UserName);
            // A non-positive ID means registration failed, so the test stops here instead of
            // querying assets of a form that does not exist.
            Assert.True(formId > 0);
            // The IDs are sorted by AssetID, so callers can index them, for example ids[0] and
            // ids[1] in the two-asset tests.
            using (var db = new AssetInspectorEntities())
                return db.Assets.Where(a => a.GurdianShipFormID == formId).OrderBy(a => a.AssetID).Select(a => a.AssetID).ToList();
        }

        // A registered asset turned into a container of a class with a container profile (no public method sets these).
        private async Task<int> Container(double quantity, decimal weight, decimal extraCost, int mode = 1)
        {
            // Each call adds its own class, so every container has its own profile and mode.
            var cls = TestDb.Add(new AssetsClassfication { ClassName = "Box", ClassCode = "Box", AssetsClassProfile = new AssetsClassProfile { ContainerModeID = mode } });
            int id = (await Register(cls, "Box"))[0];
            using (var db = new AssetInspectorEntities())
            {
                var asset = db.Assets.Include("AssetPrice").Single(a => a.AssetID == id);
                // The starting stock is written straight onto the loaded row.
                // Include("AssetPrice") above makes the price row available, so ExtraUnitCost can
                // be set without another query.
                asset.IsContainer = true; asset.Quantity = quantity; asset.Weight = weight; asset.AssetPrice.ExtraUnitCost = extraCost;
                db.SaveChanges();
            }
            return id;
        }

        /// <summary>
        /// Loads an asset together with its price row. Single throws when the ID is missing, so a
        /// wrong ID fails the test at once.
        /// </summary>
        private static Asset Asset(AssetInspectorEntities db, int id) => db.Assets.Include("AssetPrice").Single(a => a.AssetID == id);

        // One container of each mode 1-4: 1 and 4 move weight and quantity, 2 weight, 3 quantity.
        private async Task<List<int>> Containers(double quantity, decimal weight, decimal extraCost)
        {
            var ids = new List<int>();
            // IDs come back in mode order: index 0 is mode 1 and index 3 is mode 4. The expected
            // tuples in the tests follow this order.
            for (int mode = 1; mode <= 4; mode++)
                ids.Add(await Container(quantity, weight, extraCost, mode));
            return ids;
        }

        /// <summary>
        /// Reads (Quantity, Weight, ExtraUnitCost) for each ID, in the order given, through a new
        /// context so it sees what the model saved. .Value throws if weight or extra cost is null.
        /// </summary>
        private static (double, decimal, decimal)[] Stock(List<int> ids)
        {
            using (var db = new AssetInspectorEntities())
                return ids.Select(id => Asset(db, id)).Select(a => (a.Quantity, a.Weight.Value, a.AssetPrice.ExtraUnitCost.Value)).ToArray();
        }

        /// <summary>
        /// Fixed sale header. Passing originalFormId makes the new sale a replacement of that form,
        /// which the replacement test checks through ModifyFormID.
        /// </summary>
        private AssetFormSaleComplex Sale(int? originalFormId = null) => new AssetFormSaleComplex { SellerUserID = user.UserID, LocationID = location.LocationID, CreateDate = DateTime.Now, PoSID = 3, TotalPrice = 300, NetPrice = 290, TotalDiscount = 10, TotalTaxes = 15, Reciver = "Client", OriginalFormID = originalFormId };

        /// <summary>
        /// The line's quantity and weight are what a container loses. For example, Line(box, 1, 2)
        /// on a box holding 4 and 10 leaves 3 and 8.
        /// </summary>
        private static SaleItemComplex Line(int assetId, double quantity, decimal weight, decimal price = 150) => new SaleItemComplex { AssetID = assetId, SaleQuantity = quantity, SaleWieght = weight, SalePrice = price, OrignalPrice = price, Discount = 5, Tax = 7, TaxesPercentage = 15, SaleExtraUnitCost = 4 };

        /// <summary>
        /// Sells the lines under the given bill number with no income rows, using reference R1.
        /// </summary>
        private Task<int> Sell(string billNo, params SaleItemComplex[] lines) => AssetFormModel.CreateNewSalesForm(Sale(), lines.ToList(), new List<SaleIncomeDataComplex>(), null, billNo, "R1", 1);

        [Fact]
        public async Task CustodyTransferAndAssignCreateFormsItemsAndLogs()
        {
            var ids = await Register(assetClass, "Ring", "Chain");
            var employee = TestDb.Employee("Sara", location);
            // One view model serves both forms. It names the employee as the new custodian and 2
            // as the new asset state.
            var editForm = new AssetEditFormViewModel { FormDate = DateTime.Now, TransferReasonID = 5, NewGurdianshipID = employee.EmployeeID, NewGurdianshipName = "Sara", NewAssetStateID = 2, AssetCount = 2 };
            var items = ids.Select(id => new AssetHeader { AssetID = id }).ToList();

            int transferId = await AssetFormModel.CreateTransfareGuardianshipForm(editForm, items, null, FormProcessState.Active, user.UserID, user.UserName);
            // Assign takes only the first asset, so that asset ends on the assign form while the
            // second stays on the transfer form.
            int assignId = await AssetFormModel.CreateAssignGuardianshipForm(editForm, items.Take(1).ToList(), null, FormProcessState.Active, user.UserID, user.UserName);

            using (var db = new AssetInspectorEntities())
            {
                var transfer = db.AssetForms.Single(f => f.FormID == transferId);
                Assert.Equal(((int)eAssetFormProcessTypes.AssetCustody, employee.EmployeeID, "نقل عهدة إلى الموظف Sara"), (transfer.FormProcessTypeID, transfer.NewEmployeeID.Value, transfer.FormTitle));
                Assert.Equal((int)eAssetFormProcessTypes.AssetAssignment, db.AssetForms.Single(f => f.FormID == assignId).FormProcessTypeID);
                // Both transfer items carry a transaction log and record the move from state 1 to
                // state 2.
                Assert.Equal(2, db.AssetFormGurdianshipItems.Count(i => i.GurdianshipFormID == transferId && i.AssetTransactionID != null && i.OldAssetStateID == 1 && i.NewStateStateID == 2));
                Assert.Equal(2, db.AssetTransactionLogs.Count(l => l.NewAssetFormID == transferId));
                // In AssetID order, the first asset was handed over last, so it points to assignId
                // and the second asset to transferId.
                Assert.Equal(new[] { assignId, transferId }, db.Assets.OrderBy(a => a.AssetID).Select(a => a.GurdianShipFormID.Value).ToArray());
                Assert.All(db.Assets.ToList(), a => Assert.Equal(2, a.AssetStateID));
                Assert.Equal(2, db.AssetFormLogs.Count(l => l.FormID == transferId || l.FormID == assignId));
            }
            // Assign reports a failure as -1 (and logs it); transfer lets it reach the caller.
            Assert.Equal(-1, await AssetFormModel.CreateAssignGuardianshipForm(editForm, null, null, FormProcessState.Active, user.UserID, user.UserName));
            await Assert.ThrowsAsync<ArgumentNullException>(() => AssetFormModel.CreateTransfareGuardianshipForm(editForm, null, null, FormProcessState.Active, user.UserID, user.UserName));
            // Only the failed assign wrote a SystemBugs row under the user's name, so the count is
            // 1.
            using (var db = new AssetInspectorEntities())
                Assert.Equal(1, db.SystemBugs.Count(b => b.Section == user.UserName));
        }

        [Fact]
        public async Task BoxFormsMoveContainerStockAndAverageExtraCost()
        {
            // Four containers of modes 1 to 4, each starting at quantity 4, weight 10 and extra
            // cost 10.
            var boxes = await Containers(4, 10, 10);
            TestDb.Employee("Sara", location);
            // The keeper has a department, and the form copies both the keeper's ID and the
            // department ID as its new employee and new department.
            var keeper = TestDb.Add(new Employee { EmployeeName = "Omar", IsActive = true, EmployeeDeparment = new EmployeeDeparment { DepartmentName = "Stores" } });
            // Type 1 adds stock. For mode 1: quantity 4+1=5, weight 10+2=12, extra cost (4×10 +
            // 1×20)/5 = 12. Mode 2 moves only weight, so its cost stays 10. Mode 3 gives 5, 10,
            // 12.
            int inId = await AssetFormModel.CreateBoxForm(new BoxTransactionViewModel { FormDate = DateTime.Now, BoxTransactionTypeID = 1, Quantity = 1, AssetWeight = 2, ExteraCostUnit = 20, TransferReasonID = 1,
                OldEmployeeID = keeper.EmployeeID, OldGurdianshipDepID = keeper.EmployeeDeparment.EmployeeDeparmentID }, boxes, user.UserID, user.UserName);
            // Each mode moves the measures it names; the extra cost is averaged where the quantity moves.
            Assert.Equal(new[] { (5d, 12m, 12m), (4d, 12m, 10m), (5d, 10m, 12m), (5d, 12m, 12m) }, Stock(boxes));
            using (var db = new AssetInspectorEntities())
            {
                Assert.All(boxes, id => Assert.Equal(inId, Asset(db, id).GurdianShipFormID.Value));
                var form = db.AssetForms.Include("AssetFormBoxTransaction.AssetFormBoxTransactionItems").Single(f => f.FormID == inId);
                // The form is stored as a defined transfer with reason 35, although the view model
                // gave reason 1, and it keeps the moved quantity of 1.
                Assert.Equal((35, (int)ProcessTypeID.DefiniedTransfer, 1), (form.FormProcessReasonID, form.FormProcessTypeID, form.AssetFormBoxTransaction.Quantity.Value));
                Assert.Equal((keeper.EmployeeID, keeper.EmployeeDeparment.EmployeeDeparmentID), (form.NewEmployeeID.Value, form.NewEmployeeDepartmentID.Value));
                var item = form.AssetFormBoxTransaction.AssetFormBoxTransactionItems.Single(i => i.AssetID == boxes[0]);
                // The first box's transaction log holds 4, the quantity before the form added 1.
                Assert.Equal(4d, db.AssetTransactionLogs.Single(l => l.AssetTransactionID == item.AssetTransactionID).Quantity);
                Assert.Equal(1, db.AssetFormLogs.Count(l => l.FormID == inId));
            }
            // Type 2 takes stock out. Mode 1 goes 5-2=3 and 12-3=9, and the given extra cost of 50
            // leaves the averaged 12 as it is.
            int outId = await AssetFormModel.CreateBoxFormWithoutTrans(new BoxTransactionViewModel { FormDate = DateTime.Now, BoxTransactionTypeID = 2, Quantity = 2, AssetWeight = 3, ExteraCostUnit = 50 }, boxes, user.UserID, user.UserName);
            Assert.Equal(new[] { (3d, 9m, 12m), (4d, 9m, 10m), (3d, 10m, 12m), (3d, 9m, 12m) }, Stock(boxes));
            using (var db = new AssetInspectorEntities())
                Assert.All(boxes, id => Assert.Equal(outId, Asset(db, id).GurdianShipFormID.Value));
        }

        [Fact]
        public async Task BoxFormOrSaleOfAContainerWithoutClassProfileKeepsNothing()
        {
            int id = (await Register(assetClass, "Loose"))[0];
            int forms;
            using (var db = new AssetInspectorEntities())
            {
                // The asset is marked as a container, but its class has no profile, so no
                // container mode applies to it.
                Asset(db, id).IsContainer = true;
                db.SaveChanges();
                // The form count is taken before the failing calls, to show that they add no form.
                forms = db.AssetForms.Count();
            }
            // The box form reports failure as -1 and the sale throws. The checks below show that
            // neither left a form, a box transaction, a sale or a change in quantity.
            Assert.Equal(-1, await AssetFormModel.CreateBoxForm(new BoxTransactionViewModel { FormDate = DateTime.Now, BoxTransactionTypeID = 1, Quantity = 1, AssetWeight = 1 }, new List<int> { id }, user.UserID, user.UserName));
            var ex = await Assert.ThrowsAsync<Exception>(() => Sell("B-1", Line(id, 1, 1)));
            Assert.StartsWith("لا يوجد كرت صنف", ex.Message);
            using (var db = new AssetInspectorEntities())
            {
                Assert.Equal(forms, db.AssetForms.Count());
                Assert.Equal(0, db.AssetFormBoxTransactions.Count() + db.AssetFormSales.Count());
                Assert.Equal(0d, Asset(db, id).Quantity);
            }
        }

        [Fact]
        public async Task SaleMarksAssetsSoldTakesFromContainersAndReplacementRelinksLines()
        {
            int ring = (await Register(assetClass, "Ring"))[0];
            // The box starts at 4, 10, 10 and is sold from. The target starts at 10, 20, 2 and
            // receives the income row.
            int box = await Container(4, 10, 10);
            int target = await Container(10, 20, 2);
            // The income row adds the sold ring's quantity 1 and weight 3.5 to the target
            // container.
            var income = new List<SaleIncomeDataComplex> { new SaleIncomeDataComplex { ConatinerAssetID = target, AssetID = ring, AddedQuantity = 1, AddedWeight = 3.5m } };
            int saleId = await AssetFormModel.CreateNewSalesForm(Sale(), new List<SaleItemComplex> { Line(ring, 1, 3.5m), Line(box, 1, 2) }, income, null, "B-1", "R1", 1);
            using (var db = new AssetInspectorEntities())
            {
                var form = db.AssetForms.Include("AssetFormSale.AssetFormSaleItems").Single(f => f.FormID == saleId);
                // The sale form takes the bill number as its code and is saved in the
                // HasHigherState state.
                Assert.Equal(("B-1", (int)ProcessTypeID.SALES, (int)AssetTransferReason.SALES, (int)FormProcessState.HasHigherState), (form.FormCode, form.FormProcessTypeID, form.FormProcessReasonID, form.FormProcessStateID));
                Assert.Equal((290m, 2), (form.AssetFormSale.NetPrice, form.AssetFormSale.AssetFormSaleItems.Count(i => i.AssetTransactionID > 0 && !i.IsCanceled)));
                var sold = Asset(db, ring);
                // The sold ring goes to state 7, keeps the line's weight and quantity, and moves
                // onto the sale form.
                Assert.Equal((7, 3.5m, 1d, saleId), (sold.AssetStateID, sold.Weight.Value, sold.Quantity, sold.GurdianShipFormID.Value));
                var container = Asset(db, box);
                // The box stays in state 1 and loses the line's 1 and 2: 4-1=3 and 10-2=8. One box
                // transaction of type P records this.
                Assert.Equal((1, 3d, 8m), (container.AssetStateID, container.Quantity, container.Weight.Value));
                Assert.Equal(1, db.AssetFormBoxTransactions.Count(b => b.BoxTransactionTypeID == (int)BoxTransactionType.P));
                var filled = Asset(db, target);
                // The target grows by the income row: 10+1=11 and 20+3.5=23.5.
                Assert.Equal((11d, 23.5m), (filled.Quantity, filled.Weight.Value));
                var ringLine = form.AssetFormSale.AssetFormSaleItems.Single(i => i.AssetID == ring);
                // The income item points to the transaction of the ring's sale line.
                Assert.Equal(ringLine.AssetTransactionID, db.AssetFormSaleIncomItems.Single().IncomeAssetTransactionID);
            }
            var replacement = Sale(saleId);
            // The replacement sells only the ring under B-2. Every line of the first sale is
            // linked to it through ModifyFormID, and the box stays at 3.
            int newId = await AssetFormModel.CreateNewSalesForm(replacement, new List<SaleItemComplex> { Line(ring, 1, 3.5m) }, new List<SaleIncomeDataComplex>(), null, "B-2", "R2", 1);
            using (var db = new AssetInspectorEntities())
            {
                Assert.All(db.AssetFormSaleItems.Where(i => i.AssetFormID == saleId).ToList(), i => Assert.Equal(newId, i.ModifyFormID));
                Assert.Equal(3d, Asset(db, box).Quantity);
            }
        }

        [Fact]
        public async Task V1SaleAdjustsContainersInlineAndAddsIncomeToTheirContainer()
        {
            int ring = (await Register(assetClass, "Ring"))[0];
            int box = await Container(10, 20, 2);
            int target = await Container(10, 20, 2);
            using (var db = new AssetInspectorEntities())
            {
                var r = Asset(db, ring);
                // The ring is given quantity 5 and extra cost 4, so the income row below brings
                // stock with its own cost into the target's average.
                r.Quantity = 5; r.AssetPrice.ExtraUnitCost = 4;
                db.SaveChanges();
            }
            var income = new List<SaleIncomeDataComplex> { new SaleIncomeDataComplex { ConatinerAssetID = target, AssetID = ring, AddedQuantity = 5, AddedWeight = 3 } };
            int saleId = await AssetFormModel.V1_CreateNewSalesForm(Sale(), new List<SaleItemComplex> { Line(ring, 5, 3), Line(box, 4, 6) }, income, null, "V-1", "R1", 1);
            using (var db = new AssetInspectorEntities())
            {
                var form = db.AssetForms.Single(f => f.FormID == saleId);
                // V1 saves the form with the sales process type in the completed state.
                Assert.Equal(("V-1", (int)ProcessTypeID.سند_مبيعات, (int)FormProcessState.مكتملة), (form.FormCode, form.FormProcessTypeID, form.FormProcessStateID));
                Assert.Equal(2, db.AssetFormSaleItems.Count(i => i.AssetFormID == saleId));
                var incomeLog = db.AssetFormSaleIncomItems.Include("IncomeAssetLog").Single(i => i.ContainerAssetID == target).IncomeAssetLog;
                Assert.Equal((ring, 5d), (incomeLog.AssetID, incomeLog.Quantity));
                Assert.Equal(7, Asset(db, ring).AssetStateID);
                var sold = Asset(db, box);
                // The box loses the line's 4 and 6: 10-4=6 and 20-6=14. It also moves onto the
                // sale form.
                Assert.Equal((6d, 14m, saleId), (sold.Quantity, sold.Weight.Value, sold.GurdianShipFormID.Value));
                var filled = Asset(db, target);
                // Quantity 10+5=15 and weight 20+3=23. Extra cost is (10×2 + 5×4)/15 = 40/15,
                // which is 2.67.
                Assert.Equal((15d, 23m, 2.67m), (filled.Quantity, filled.Weight.Value, filled.AssetPrice.ExtraUnitCost.Value));
            }
            // Selling what is left empties the container and keeps its extra cost.
            await AssetFormModel.V1_CreateNewSalesForm(Sale(), new List<SaleItemComplex> { Line(box, 6, 14) }, new List<SaleIncomeDataComplex>(), null, "V-2", "R2", 1);
            // Selling the rest gives 6-6=0 and 14-14=0, and the extra cost stays at 2.
            Assert.Equal((0d, 0m, 2m), Stock(new List<int> { box })[0]);
        }

        [Fact]
        public async Task ReturnRestoresSoldAssetsAndCancelsLinesOnce()
        {
            // The second location is where the returned ring is placed.
            var other = TestDb.Location("Shop");
            var ids = await Register(assetClass, "Ring", "Chain");
            int ring = ids[0], chain = ids[1];
            var boxes = await Containers(4, 10, 10);
            // One sale covers the ring, the chain and a line of 1 and 2 for each container mode.
            int saleId = await Sell("B-1", new[] { Line(ring, 1, 3.5m), Line(chain, 1, 2) }.Concat(boxes.Select(b => Line(b, 1, 2))).ToArray());
            // Mode 2 keeps quantity 4 and mode 3 keeps weight 10. The sale leaves every extra cost
            // at 10.
            Assert.Equal(new[] { (3d, 8m, 10m), (4d, 8m, 10m), (3d, 10m, 10m), (3d, 8m, 10m) }, Stock(boxes));
            // Success returns 1. The 9 is stored as the line's CancelReasonID, and
            // other.LocationID becomes the ring's location.
            Assert.Equal(1, await AssetFormModel.CreateRetrunSalesForm(saleId, new List<int> { ring }, "RT-1", user.UserID, 3, 9, other.LocationID, location.LocationID));
            using (var db = new AssetInspectorEntities())
            {
                var returned = Asset(db, ring);
                // The returned ring goes back to state 1 at the given location, while the chain
                // stays sold in state 7.
                Assert.Equal((1, other.LocationID), (returned.AssetStateID, returned.LocationID));
                Assert.Equal(7, Asset(db, chain).AssetStateID);
                var line = db.AssetFormSaleItems.Single(i => i.AssetFormID == saleId && i.AssetID == ring);
                // The cancelled line points, through ModifyFormID, to the return form, which is
                // also the ring's new guardianship form.
                Assert.Equal((true, 9, returned.GurdianShipFormID.Value), (line.IsCanceled, line.CancelReasonID, line.ModifyFormID));
                Assert.False(db.AssetFormSaleItems.Single(i => i.AssetFormID == saleId && i.AssetID == chain).IsCanceled);
                var form = db.AssetForms.Include("AssetFormSaleReturn.AssetFormSaleReturnItems").Single(f => f.FormID == returned.GurdianShipFormID);
                // The return total of 150 equals the ring line's sale price.
                Assert.Equal(("RT-1", (int)ProcessTypeID.ClosingForm, saleId, 150m), (form.FormCode, form.FormProcessTypeID, form.AssetFormSaleReturn.AssetSaleFormID, form.AssetFormSaleReturn.TotalPrice));
                Assert.Equal(line.AssetFormSaleItemID, form.AssetFormSaleReturn.AssetFormSaleReturnItems.Single().AssetFormSaleItemID);
            }
            // Each container gets back the stock the sale took.
            Assert.Equal(1, await AssetFormModel.CreateRetrunSalesForm(saleId, boxes, "RT-2", user.UserID, 3, 9, 0, location.LocationID));
            Assert.All(Stock(boxes), stock => Assert.Equal((4d, 10m, 10m), stock));
            // Already returned, or not on the sale at all.
            Assert.Equal(-2, await AssetFormModel.CreateRetrunSalesForm(saleId, new List<int> { ring }, "RT-3", user.UserID, 3, 9, 0, location.LocationID));
            // Both cases give -2 and add no return, so only RT-1 and RT-2 exist.
            Assert.Equal(-2, await AssetFormModel.CreateRetrunSalesForm(saleId + 1000, new List<int> { chain }, "RT-3", user.UserID, 3, 9, 0, location.LocationID));
            using (var db = new AssetInspectorEntities())
                Assert.Equal(2, db.AssetFormSaleReturns.Count());
        }

        [Fact]
        public async Task SaleAndReturnInvoicesAreFoundByIdBillNoAndTag()
        {
            var ids = await Register(assetClass, "Ring", "Chain");
            // The tag lets the sale be found by tag ID together with TID.
            TestDb.Add(new AssetTag { AssetID = ids[0], TagID = "E200", TID = "T1", TagTypeID = 1, CreationDate = DateTime.Now });
            int saleId = await Sell("B-1", Line(ids[0], 1, 3.5m), Line(ids[1], 2, 2));
            await AssetFormModel.CreateRetrunSalesForm(saleId, new List<int> { ids[0] }, "RT-1", user.UserID, 3, 9, 0, location.LocationID);
            int returnId;
            using (var db = new AssetInspectorEntities())
                returnId = db.AssetFormSaleReturns.Single().AssetFormID;

            var order = Logic.Models.SalesModel.getOrderDetails(saleId);
            // Totals sum the lines: weight 3.5+2=5.5 and quantity 1+2=3.
            Assert.Equal(("B-1", 5.5m, 3d, 2), (order.BillNo, order.TotalWieght, order.SaleQuantity, order.OrderItems.Count));
            // The unit value comes from the gram unit given at registration.
            Assert.Equal(("E200", "Gram"), (order.OrderItems.Single(i => i.AssetID == ids[0]).TagList.Single().TagID, order.OrderItems[0].WieghtUnitValue));
            // The order lists the return made against it.
            Assert.Equal(returnId, order.OrderReturns.Single().BillID);
            Assert.Equal(saleId, (await Logic.Models.SalesModel.getOrderDetails("B-1")).BillID);
            Assert.Equal(saleId, (await Logic.Models.SalesModel.getOrderDetails("E200", "T1")).BillID);
            // An unknown sale ID gives null instead of throwing.
            Assert.Null(Logic.Models.SalesModel.getOrderDetails(saleId + 1000));

            var refund = Logic.Models.ReturnSalesModel.getOrderDetails(returnId);
            // The refund covers only the ring, so its weight is 3.5. It also carries the bill
            // number of the sale it reverses.
            Assert.Equal(("RT-1", "B-1", true, 3.5m), (refund.BillNo, ((OrderReturnDataViewModel)refund).SaleBillNo, refund.IsRefund, refund.TotalWieght));
            Assert.Equal(ids[0], refund.OrderItems.Single().AssetID);
            Assert.Equal(returnId, (await Logic.Models.ReturnSalesModel.getOrderDetails("RT-1")).BillID);
        }
    }
}
