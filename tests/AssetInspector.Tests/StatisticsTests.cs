/*
 * Integration tests check the statistics, dashboard and audit queries against data seeded into the
 * test database. The constructor builds a location tree (Root, then Branch, then Room, with Other
 * directly under Root) and a class pair (Ring under Gold). Each test then adds rows through the
 * library's own sales and return forms, through TestDb.Add, or through raw SQL, and asserts on the
 * totals, lists and captions the models return. The helpers default to the shared user, locations
 * and ring class, so changing those fields changes many of the expected numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AssetInspector.DB;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.Models;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Logic.ViewModel.Auditing;
using AssetInspector.Resuorces.Asset;
using Xunit;

namespace AssetInspector.Tests
{
    // Sales and audit statistics. The v_* views show what the sales and audit forms wrote.
    public class StatisticsTests
    {
        /// <summary>
        /// The seller in Sell, the owner of every audit cycle, and the user whose location access
        /// filters the audit list.
        /// </summary>
        private readonly UserAccount user;
        /// <summary>
        /// Branch's subtree holds Room, so a query on branch.LocationID also sums Room's sales,
        /// while Other is a sibling and is left out. In the first test that gives 100 from Room
        /// plus 50 from Branch, which is 150, with Other's 7 excluded.
        /// </summary>
        private readonly Location root, branch, room, other;
        /// <summary>
        /// Ring is the only child class. Reports that group by parent class therefore show every
        /// default asset under "Gold".
        /// </summary>
        private readonly AssetsClassfication gold, ring;

        /// <summary>
        /// xUnit builds a new instance for each test, so this setup runs again before every test.
        /// </summary>
        public StatisticsTests()
        {
            // Must come before the other setup calls, which add the fresh location and class rows
            // each test expects to find.
            TestDb.Reset();
            user = TestDb.User();
            root = TestDb.Location("Root");
            // Branch and the later "Branch 2" are the only locations given the third argument 25.
            // The branch reports and the branch filter list only these two.
            branch = TestDb.Location("Branch", root, 25);
            room = TestDb.Location("Room", branch);
            other = TestDb.Location("Other", root);
            gold = TestDb.Class("Gold");
            ring = TestDb.Class("Ring", gold);
        }

        /// <summary>
        /// Opens a fresh context for each statement. The tests use it for fixed key values and
        /// columns that the entity helpers do not set.
        /// </summary>
        private static void Sql(string sql) { using (var db = new AssetInspectorEntities()) db.Database.ExecuteSqlCommand(sql); }

        /// <summary>
        /// Builds an asset of weight `weight` and quantity 1, priced at 100, in state 1 and class
        /// ring unless overridden. The weight is the value that the sales and stock figures sum.
        /// </summary>
        private Asset NewAsset(Location loc, decimal weight, int state = 1, AssetsClassfication cls = null, int? formId = null, int unit = 0) =>
            TestDb.Add(new Asset { AssetName = "a", AssetClassID = (cls ?? ring).ClassID, LocationID = loc.LocationID, AssetStateID = state, AssetWeightUnit = unit, Weight = weight, Quantity = 1,
                GurdianShipFormID = formId, AddedDate = DateTime.Now, LastUpdateDate = DateTime.Now, RegisterDate = DateTime.Now, AssetPrice = new AssetPrice { CurrentPrice = 100, LastPriceDate = DateTime.Now } });

        /// <summary>
        /// Creates one sale form whose net price is total minus 10, with one line per asset. Each
        /// line sells the asset's full weight at quantity 1 for total divided by the asset count.
        /// The returned int is used as the form ID, for example in db.AssetForms.Find(sale).
        /// </summary>
        private Task<int> Sell(Location loc, DateTime date, decimal total, params Asset[] assets) =>
            AssetFormModel.CreateNewSalesForm(new AssetFormSaleComplex { SellerUserID = user.UserID, LocationID = loc.LocationID, CreateDate = date, TotalPrice = total, NetPrice = total - 10 },
                assets.Select(a => new SaleItemComplex { AssetID = a.AssetID, SaleWieght = a.Weight.Value, SaleQuantity = 1, SalePrice = total / assets.Length }).ToList(), new List<SaleIncomeDataComplex>(), null, null, "R", 1);

        /// <summary>
        /// The status defaults to 2. The cycle created with status 3 is the one the cycle filter
        /// leaves out.
        /// </summary>
        private int Cycle(string name, Location loc, int status = 2) => TestDb.Cycle(user, name, loc, status);

        [Fact]
        public async Task SalesStatisticsCountTheSoldRowsOfTheYearOrOfToday()
        {
            // Seeds four sales. Two of them are this year's sales inside Branch's subtree (100 in
            // Room and 50 in Branch), one of 7 is in Other, and one of 30 in Branch is dated a
            // year ago.
            var now = DateTime.Now;
            var returned = NewAsset(room, 1);
            int roomSale = await Sell(room, now, 100, returned, NewAsset(room, 1));
            await Sell(branch, now, 50, NewAsset(branch, 1));
            await Sell(other, now, 7, NewAsset(other, 1));
            await Sell(branch, now.AddYears(-1), 30, NewAsset(branch, 1));

            // Period 0 covers the year within Branch. That gives 100 + 50 = 150 over 3 lines, with
            // last year's 30 excluded, and a single month entry because every counted sale falls
            // in this month.
            var year = await AssetStatisticsModel.GetSalesStatistics(0, branch.LocationID);
            Assert.Equal((150m, 3, now.ToString("MM-yyyy")), (year.TotalCost, year.Count, year.MonthlySaleReport.Single().date));
            Assert.Equal(3, year.TotalInvoices); // the sold lines behind the totals
            // Period 1 with the same branch returns the same three lines. Every counted sale was
            // made now.
            var week = await AssetStatisticsModel.GetSalesStatistics(1, branch.LocationID);
            Assert.Equal((150m, 3, 3), (week.TotalCost, week.Count, week.TotalInvoices));
            // Period 2 with a null location counts today's sales everywhere: 100 + 50 + 7 = 157
            // over 4 lines.
            var today = await AssetStatisticsModel.GetSalesStatistics(2, null);
            Assert.Equal((157m, 4, 4), (today.TotalCost, today.Count, today.TotalInvoices));

            // The sold lines by parent class; a returned line is cancelled and no longer counts.
            Assert.Equal(1, await AssetFormModel.CreateRetrunSalesForm(roomSale, new List<int> { returned.AssetID }, "RT-1", user.UserID, 3, 9, 0, room.LocationID));
            // Five lines were sold across all years and locations. Returning one leaves 4, and all
            // of them roll up to "Gold".
            var byClass = await AssetStatisticsModel.AssetSalesStatistics();
            Assert.Equal(("Gold", 4), (byClass.ClassNamesList.Single(), byClass.ClassSaleCountsList.Single().Value));
        }

        [Fact]
        public async Task InvoiceSalesStatisticsSumTheLastThirtyDaysOfSales()
        {
            // Seeds sales at four places and times. Today there are 300 in Room (weights 3 and 2)
            // and 20 in Branch (weight 1). There are also 500 in Room dated 40 days ago and 70 in
            // Other dated 2 days ago.
            await Sell(room, DateTime.Now, 300, NewAsset(room, 3), NewAsset(room, 2));
            await Sell(branch, DateTime.Now, 20, NewAsset(branch, 1));
            await Sell(room, DateTime.Now.AddDays(-40), 500, NewAsset(room, 9));
            await Sell(other, DateTime.Now.AddDays(-2), 70, NewAsset(other, 4));

            // For Branch within 30 days, the 40-day-old sale and Other's sale drop out. That
            // leaves 3 lines weighing 3 + 2 + 1 = 6 and costing 300 + 20 = 320.
            var stats = await AssetStatisticsModel.GetInvoiceSalesStatistics(branch.LocationID);
            Assert.Equal((3, 6m, 320m), (stats.InvoicesCount, stats.InvoicesWeight, stats.InvoicesAvgCost));
            // Only the last of the four slots holds value, and its name is today's date.
            Assert.Equal(new[] { 0m, 0m, 0m, 320m }, stats.ItemsValue);
            Assert.Equal(DateTime.Now.ToString("dd-MM-yyyy"), stats.ItemsName[3]);
            // With no location, Other's 70 from two days ago counts as a fourth line and lands in
            // the same last slot as today's 320, which gives 390.
            var all = await AssetStatisticsModel.GetInvoiceSalesStatistics(null);
            Assert.Equal((4, 390m), (all.InvoicesCount, all.ItemsValue[3]));

            // GetInvoicesStatistics counts forms rather than lines. Today's Room and Branch sales
            // give 2, where the line count was 3.
            var today = await AssetStatisticsModel.GetInvoicesStatistics(2, branch.LocationID);
            Assert.Equal((320m, 6m, 2), (today.TotalCost, today.TotalWeight, today.TotalInvoices));
            var week = await AssetStatisticsModel.GetInvoicesStatistics(1, branch.LocationID);
            Assert.Equal((320m, 6m, 2), (week.TotalCost, week.TotalWeight, week.TotalInvoices));
        }

        [Fact]
        public async Task ReportInvoiceSalesSplitsTheWeightBySalesType()
        {
            // Sets up three active sales types whose row numbers match the "s1" to "s3" tokens in
            // the invoice masks. The removed "Old" type does not appear as a series.
            foreach (var (title, row) in new[] { ("Net", "1"), ("Cash", "2"), ("Credit", "3") }) TestDb.Add(new AssetSalesType { Title = title, RowNumber = row });
            TestDb.Add(new AssetSalesType { Title = "Old", RowNumber = "0", IsRemoved = true });
            // I1 is today at 15:00 in Room and I2 is yesterday in Branch. I3 is in Other and I4 is
            // ten days old, which puts them outside the location and the date range respectively.
            foreach (var (num, loc, date, cats, net, total, mask) in new[] {
                ("I1", room, DateTime.Today.AddHours(15), "1,2", 10m, 4m, "s2"), ("I2", branch, DateTime.Today.AddDays(-1), "2", 6m, 5m, "s2,s3"),
                ("I3", other, DateTime.Today, "1", 100m, 1m, "s2"), ("I4", room, DateTime.Today.AddDays(-10), "1", 100m, 1m, "s2") })
                TestDb.Add(new AssetInvoice { AssetInvoiceNum = num, AssetLocID = loc.LocationID, FromDate = date, AssetTypeCategoryIDs = cats, AssetNetWeigth = net, AssetTotalWeigth = total, AssetSaleTypeWeight = mask, AssetCount = 1 });

            // The range ends on today's date, yet I1 at 15:00 is still included, so the whole end
            // day counts.
            var report = await AssetStatisticsModel.ReportInvoiceSales(DateTime.Today.AddDays(-3), DateTime.Today, LocationID: branch.LocationID);
            Assert.Equal(new[] { "I1", "I2" }, report.LabelList);
            // The Net series holds the net weights 10 and 6. Cash, row "2", appears in both masks
            // and carries the total weights 4 and 5. Credit, row "3", appears only in I2's mask,
            // so it carries only I2's 5.
            Assert.Equal(new[] { "Net:10,6", "Cash:4,5", "Credit:5" }, report.DataList.Select(d => d.label + ":" + string.Join(",", d.data.Select(v => v.ToString("0")))));
            // TotalNetWeigth is 10 + 6 = 16. TotalWeigth sums the Cash and Credit values 4 + 5 + 5
            // = 14. TotalQuantity is one AssetCount per invoice, and remain equals 16 - 14 = 2.
            Assert.Equal((16m, 14m, 2m, 2m), (report.TotalNetWeigth, report.TotalWeigth, report.TotalQuantity, report.remain));
            // The third argument 1 keeps only invoices whose category list includes 1. I1 has
            // "1,2" and I2 has only "2".
            Assert.Equal(new[] { "I1" }, (await AssetStatisticsModel.ReportInvoiceSales(DateTime.Today.AddDays(-3), DateTime.Today, 1, null, branch.LocationID)).LabelList);
        }

        [Fact]
        public async Task InvoiceSalesStatisticsGivesTheProfitOfOneSalesTypeAndYear()
        {
            // Seeds five sale forms, each of quantity 2 at 300 with a buy price of 250. This year
            // there are two of type 1 in Room, one of type 2 in Room and one of type 1 in Other;
            // one more of type 1 in Room is dated last year.
            foreach (var (type, year, loc) in new[] { (1, DateTime.Now.Year, room), (1, DateTime.Now.Year, room), (2, DateTime.Now.Year, room), (1, DateTime.Now.Year - 1, room), (1, DateTime.Now.Year, other) })
                TestDb.Add(new AssetForm { FormCode = "S", FormDate = DateTime.Now, AssetFormSale = new AssetFormSale { SalesTypeID = type, ItemName = "Ring", EffectiveDate = new DateTime(year, 1, 2), Quantity = 2, UnitSalePrice = 300, BuyPrice = 250, CreateDate = DateTime.Now, FormFilling = new FormFilling { LocationID = loc.LocationID } } });

            // Type 1, this year, in Room matches two forms. That gives inv 4, netPrice 2 × 2 × 300
            // = 1200 and buyprice 2 × 2 × 250 = 1000. The profit rate 20 equals 200 / 1000 × 100,
            // and Remainforsale equals oldinv 6 minus 1200.
            var cs = await AssetStatisticsModel.InvoiceSalesStatistics(1, "Ring", DateTime.Now.Year, room.LocationID);
            // margin 1200 - 1000 over the default profit rate 100 adds 2 to the 4 sold
            Assert.Equal((4m, 1200m, 1000m, 6m, 20m, -1194m), (cs.inv, cs.netPrice, cs.buyprice, cs.oldinv, cs.profitrate, cs.Remainforsale));
            // With no year or location given, all four type-1 forms count, including last year's
            // and Other's, for a quantity of 8.
            Assert.Equal(8m, (await AssetStatisticsModel.InvoiceSalesStatistics(1, "Ring")).inv);
            // No form has sales type 3, so the figures come back as zeros instead of failing.
            var none = await AssetStatisticsModel.InvoiceSalesStatistics(3, "Ring");
            Assert.Equal((0m, 0m, 0m), (none.inv, none.netPrice, none.oldinv));
            // Groups this year's forms by sales type. Type 1 has three forms (quantity 6) and type
            // 2 has one (quantity 2).
            Assert.Equal(new[] { 6m, 2m }, (await AssetStatisticsModel.InvoiceSalesStatistics2(DateTime.Now.Year)).Select(r => r.BranType));
        }

        [Fact]
        public async Task SaleReportsCoverOnlyTheDateRange()
        {
            // A second branch with no sales, so the branch report must still list it, with zeros.
            TestDb.Location("Branch 2", root, 25);
            await Sell(branch, DateTime.Now, 40, NewAsset(branch, 1), NewAsset(branch, 2));
            await Sell(room, DateTime.Now, 20, NewAsset(room, 3), NewAsset(room, 1), NewAsset(room, 1));
            await Sell(room, DateTime.Today.AddDays(-1).AddHours(9), 16, NewAsset(room, 2));
            await Sell(room, DateTime.Today.AddDays(-10), 99, NewAsset(room, 9));
            await Sell(room, DateTime.Now, 30, NewAsset(room, 5, cls: TestDb.Class("Silver")));
            // Today's sales are 40 + 20 + 30 = 90 over 2 + 3 + 1 = 6 lines, and yesterday's are 16
            // over 1 line. The 99 from ten days ago is outside the range.
            var days = await AssetStatisticsModel.getSaleReport(DateTime.Today.AddDays(-3), DateTime.Now);
            Assert.Equal(new[] { (DateTime.Today, 90m, 6), (DateTime.Today.AddDays(-1), 16m, 1) }, days.Select(d => (d.Date, d.Cost, d.Count)));

            // Each top category sums only the sales of its own classes.
            var branches = await AssetStatisticsModel.GetSalesStatisticsAsync(DateTime.Today.AddDays(-3), DateTime.Today);
            // The price is the sum of net prices, each being total minus 10: Gold is 30 + 10 + 6 =
            // 46 and Silver is 20. The weights are 1 + 2 + 3 + 1 + 1 + 2 = 10 for Gold and 5 for
            // Silver. Both today's and yesterday's sales count, even though the range ends on
            // today's date.
            Assert.Equal(new[] { "Branch:Gold=46/10,Silver=20/5", "Branch 2:Gold=0/0,Silver=0/0" },
                branches.Select(b => b.BranchName + ":" + string.Join(",", b.SalesItem.Select(i => i.Title + "=" + i.TotalPrice.ToString("0") + "/" + i.TotalWeight.ToString("0")))));
        }

        [Fact]
        public async Task SalesReportListsAssetsSoldInTheRangeFirst()
        {
            // Adds a room asset carrying a single "Sale" fee transaction dated daysAgo days back.
            // Its exclusive selling price is one below the selling price, or null when the price
            // is null.
            Asset Sold(string model, int daysAgo, decimal? price = 10) => TestDb.Add(new Asset { AssetName = model, AssetClassID = ring.ClassID, LocationID = room.LocationID, SellingPrice = price, ExclusiveSellingPrice = price - 1, AddedDate = DateTime.Now, LastUpdateDate = DateTime.Now, RegisterDate = DateTime.Now,
                AssetDetail = new AssetDetail { Model = model }, InItemsLookup = new InItemsLookup(), AssetFeeTransactions = new List<AssetFeeTransaction> { new AssetFeeTransaction { AffTransactionDate = DateTime.Now.AddDays(-daysAgo), FeeType = new FeeType { EnFeeTypeName = "Sale" } } } });
            Sold("Old", 10); Sold("New", 1); Sold("Unpriced", 20, null);

            // All three assets are listed. The one with a sale inside the range comes first with
            // Sold set, while the two older ones, including the unpriced one, have Sold null.
            var report = await AssetStatisticsModel.GetSalesReport(DateTime.Today.AddDays(-3), DateTime.Today);
            Assert.Equal(new[] { ("New", true, "Ring", "Room"), ("Old", false, "Ring", "Room"), ("Unpriced", false, "Ring", "Room") }, report.Select(r => (r.Description, r.Sold != null, r.Class, r.Source)));
        }

        [Fact]
        public async Task CurrentStockPricesTheLatestInvoicesAndTotalsTheItems()
        {
            var main = TestDb.Location("Main"); // the item total is always taken under location 11
            // The NOT EXISTS guard leaves the row unchanged when ID 11 is already in use.
            Sql("UPDATE Location SET LocationID = 11 WHERE LocationID = " + main.LocationID + " AND NOT EXISTS (SELECT 1 FROM Location WHERE LocationID = 11)");
            // The older form has 2 lines dated five days ago and the newer form has 4 lines dated
            // today. The third sale keeps its own state, so it never appears in the stock list.
            int older = await Sell(room, DateTime.Today.AddDays(-5), 1, NewAsset(room, 1), NewAsset(room, 1));
            int newer = await Sell(room, DateTime.Now, 2, NewAsset(room, 1), NewAsset(room, 1), NewAsset(room, 1), NewAsset(room, 1));
            await Sell(room, DateTime.Now, 3, NewAsset(room, 1));
            // State 17 is the invoicing program's (the invoices it keeps in stock); no form of the library writes it.
            Sql("UPDATE AssetForm SET FormProcessStateID = 17 WHERE FormID IN (" + older + ", " + newer + ")");
            // Expected pricing: the newer form gets 200 and the older form gets 150. The 999 dated
            // yesterday is used by neither.
            foreach (var (date, price) in new[] { (-3, 200m), (-10, 150m), (-1, 999m) }) TestDb.Add(new DailyGoldPrice { Date = DateTime.Today.AddDays(date), Price = price });
            // Only the two state-1 rows under location 11 make up the item total of 13. The 50
            // under state 21 and the 7 under location 0 stay out of it.
            foreach (var (loc, item, karat, weight, qty) in new[] { (11, 1, (int?)1, 2.6m, 4m), (11, 1, null, 0m, 3m), (11, 21, null, 0m, 50m), (0, 1, null, 0m, 7m) })
                TestDb.Add(new InvoiceSalesItem { LocationID = loc, FormStateID = 17, ItemStateID = item, KaratID = karat, Weight = weight, Quantity = qty });

            var stock = await AssetStatisticsModel.getCurrentStock();
            Assert.Equal(new[] { (newer, 4, 200m), (older, 2, 150m), (0, 16, 0m) }, stock.Select(s => (s.ID, s.Count, s.GoldPrice)));
            Assert.Equal((3, 13), (stock[2].roods, stock[2].items)); // 2.6 x 4 + 3, cut to int
            // Each invoice entry links to its own form ID.
            Assert.EndsWith("/InvoiceSales?id=" + newer, stock[0].Url);
        }

        [Fact]
        public async Task BranchStockAndChartsSumTheChosenRows()
        {
            // A class with no assets, which must still show in the stock report as 0.
            TestDb.Class("Silver");
            // Gold=5 matches the weights 3 and 2 of the Room ring asset and the Branch gold asset.
            // The Room asset in state 7 and Other's asset are left out.
            NewAsset(room, 3); NewAsset(branch, 2, state: 2, cls: gold); NewAsset(room, 5, state: 7); NewAsset(other, 4);
            // Single holds because Other is not branch-level and "Branch 2" is not created in this
            // test.
            var stock = (await AssetStatisticsModel.ReportStatisticsBranchesStock()).Single();
            Assert.Equal("Branch: Gold=5 Silver=0", stock.BranchName + ":" + string.Concat(stock.BranchStock.Select(s => " " + s.Title + "=" + s.Quantity.ToString("0"))));

            foreach (var (inv, name, qty, cost, state) in new[] { (1, "Ring", 2m, 50m, 1), (1, "Ring", 1.6m, 20m, 1), (2, "Chain", 1m, 30m, 1), (2, "Chain", 9m, 90m, 21), (3, "Bar", 1m, 1m, 1) })
                TestDb.Add(new InvoiceSalesItem { InvoiceSalesID = inv, Description = name, Quantity = qty, TotalCost = cost, ItemStateID = state, FormStateID = 17 });
            // Invoices 1 and 2 are selected and invoice 3's Bar is not. Ring's 2 + 1.6 is shown as
            // 3 at a cost of 50 + 20 = 70. Chain's state-21 row is excluded, which leaves 1 at 30.
            Assert.Equal(new[] { ("Ring", 3m, 70m), ("Chain", 1m, 30m) }, (await AssetStatisticsModel.StockChart("1, 2")).Select(s => (s.Name, s.Quantity, s.Cost)));

            int sale = await Sell(room, DateTime.Today, 13, NewAsset(room, 1), NewAsset(room, 1));
            await Sell(room, DateTime.Today, 5, NewAsset(room, 1));
            string lines, code;
            // Reads the line IDs and the form code of the first sale, because SalesChart takes a
            // comma-separated list of line IDs.
            using (var db = new AssetInspectorEntities())
                (lines, code) = (string.Join(",", db.AssetFormSaleItems.Where(i => i.AssetFormID == sale).Select(i => i.AssetFormSaleItemID).ToList()), db.AssetForms.Find(sale).FormCode);
            // The two lines of the 13 sale are combined into one entry with quantity 2, named "a"
            // after the NewAsset default.
            var chart = await AssetStatisticsModel.SalesChart(lines);
            Assert.Equal((code, "a", 2, 13m, DateTime.Today.ToString("dd-MM-yyyy")), chart.Select(c => (c.SalesCode, c.Name, c.Quantity, c.Cost, c.salesDate)).Single());
        }

        [Fact]
        public async Task InventoryDashboardGivesTheClassResultsOfTheChosenCycle()
        {
            // The lookup rows are inserted with fixed IDs that match the status values the Cycle
            // helper passes.
            Sql("INSERT INTO LTAuditSessionType (AuditSessionTypeID, AuditSessionTypeName) VALUES (1, 'Full')");
            Sql("INSERT INTO LTAuditSessionStatu (AuditSessionStatusID, AuditSessionStatusName) VALUES (2, 'Open'), (3, 'Closed')");
            int first = Cycle("First", room), second = Cycle("Second", other);
            Cycle("Closed", room, 3);
            // The readers' results per class, which no form of the library writes.
            foreach (var (session, registered, found, extra, missing) in new[] { (first, 40, 30, 2, 10), (first, 20, 15, 1, 5), (second, 9, 9, 0, 0) })
                TestDb.Add(new AuditSessionClassResult { AssetFormAuditSessionID = session, LocationID = room.LocationID, ClassID = ring.ClassID, NoOfRegistred = registered, TotalAssetFound = found, NoOfExtra = extra, NoOfMissing = missing });

            // Sums both class-result rows of the first cycle: 40 + 20 = 60, 30 + 15 = 45, 2 + 1 =
            // 3 and 10 + 5 = 15. The second cycle's row is excluded.
            var dashboard = await AssetStatisticsModel.GetInventoryDashboard(first);
            Assert.Equal(new[] { "المسجل", "المتواجد", "الزائد", "مفقود" }, dashboard.ItemsName);
            Assert.Equal(new[] { 60, 45, 3, 15 }, dashboard.ItemsValue);
            // The form number is the cycle ID, and EndDate is "-" while the cycle has no end. The
            // percentage is 45 found out of 60 registered, which is 75.
            Assert.Equal((first.ToString(), DateTime.Today.ToString("dd-MM-yyyy"), "-", "Room", 75m), (dashboard.FormNo, dashboard.StartDate, dashboard.EndDate, dashboard.InventoryLocation, dashboard.Persantage));
            // A null cycle yields an empty dashboard instead of an error.
            Assert.Empty((await AssetStatisticsModel.GetInventoryDashboard(null)).ItemsValue);

            var filter = await AssetStatisticsModel.GetFilterData();
            // The status-3 cycle is not offered in the filter.
            Assert.Equal(new[] { "First", "Second" }, filter.InventoryCycle.Select(c => c.SessionName));
            // The Room cycle maps to its branch. The Other cycle has no branch, because Other sits
            // directly under Root.
            Assert.Equal(new int?[] { branch.LocationID, null }, filter.InventoryCycle.Select(c => c.BranchID));
            Assert.Equal("Branch", filter.Branchs.Single().value);
            Assert.Equal("First", (await AssetStatisticsModel.GetCyclesData(room.LocationID)).Single().SessionName);
        }

        [Fact]
        public async Task ProcessDashboardCountsLogsPerTypeAndTheirSuccess()
        {
            // The process types are inserted with fixed IDs. The form types below refer to them by
            // number.
            Sql("INSERT INTO FormProcessType (FormProcessTypeID, FormProcessType1, ProcessTypeReal) VALUES (24, 'Sold', 'بيع'), (2, 'Transfer', 'نقل'), (1, 'Registration', 'تسجيل')");
            var employee = TestDb.Employee("Sara", room);
            int Form(int type, int daysAgo, int? employeeID = null) => TestDb.Add(new AssetForm { FormCode = "F", FormProcessTypeID = type, FormDate = DateTime.Now.AddDays(-daysAgo), NewEmployeeID = employeeID }).FormID;
            // The old sale is two days back and names an employee, the new sale is one day back
            // with none, and the move and the registration are single forms.
            int oldSale = Form(24, 2, employee.EmployeeID), newSale = Form(24, 1), move = Form(2, 1), registration = Form(1, 3);
            // This asset carries the tag "T1" and has all the transaction logs. Its form's
            // employee provides the guardian name in GetTransactionList.
            var tagged = NewAsset(room, 1, formId: oldSale);
            TestDb.Add(new AssetTag { AssetID = tagged.AssetID, TagID = "T1" });
            NewAsset(room, 1, formId: newSale); NewAsset(room, 1, formId: move);
            foreach (var i in Enumerable.Range(0, 3)) NewAsset(room, 1, formId: registration);

            // This process type is inserted with a fixed ID 13 so that the logs can refer to it
            // directly.
            Sql("INSERT INTO LTProcessType (ProcessTypeID, ProcessTypKey, TableColor) VALUES (13, 'Auth', 'grey')");
            var transfer = TestDb.Add(new LTProcessType { ProcessTypKey = "Transfer", TableColor = "blue" });
            // The transfer type gets three successful logs and one failed log, and type 13 gets
            // one log. All five are in Room and dated now.
            foreach (var (type, stage) in new[] { (transfer.ProcessTypeID, true), (transfer.ProcessTypeID, true), (transfer.ProcessTypeID, true), (transfer.ProcessTypeID, false), (13, true) })
                TestDb.Add(new AssetTransactionLog { AssetID = tagged.AssetID, LocationID = room.LocationID, ProcessTypeID = type, Stage = stage, TransactionDate = DateTime.Now });

            // With no location, the counts per type are 4 for transfer and 1 for type 13, for a
            // total of 5.
            var processes = await AssetStatisticsModel.GetProcessesDashboard(null);
            Assert.Equal(new[] { (transfer.ProcessTypeID, 4), (13, 1) }, processes.ProcessDataList.Select(p => (p.ProcessId, p.Count)));
            Assert.Equal(new[] { (transfer.ProcessTypeID, DateTime.Now.Month + "-" + DateTime.Now.Year, 4), (13, DateTime.Now.Month + "-" + DateTime.Now.Year, 1) },
                processes.ProcessList.Select(p => (p.Id, p.date, p.count)).OrderByDescending(p => p.Item3));
            Assert.Equal(5, processes.Total);
            // Branch's subtree includes Room, so it sees all 5 logs. Other sees none.
            Assert.Equal(5, (await AssetStatisticsModel.GetProcessesDashboard(branch.LocationID)).Total);
            Assert.Empty((await AssetStatisticsModel.GetProcessesDashboard(other.LocationID)).ProcessDataList);

            // For the transfer type, Stage true counts as success: 3 of 4 is 75 percent, and 1 of
            // 4 is 25 percent.
            var data = await AssetStatisticsModel.GetData(transfer.ProcessTypeID);
            Assert.Equal(("Transfer", 4), (data.ProcessTypes.Single().ProcessName, data.ProcessTypes.Single().Count));
            Assert.Equal(new[] { "Success:3:75", "Fail:1:25" }, data.ProcessStatus.Select(s => s.Value + ":" + s.Count + ":" + s.Precentage));
            Assert.Equal(("Transfer", "blue"), (data.ProcessInfo[0].TransactionProcessTypeKey, data.ProcessInfo[0].Color));
            // With no type, all five logs appear in ProcessInfo.
            Assert.Equal(5, (await AssetStatisticsModel.GetData(null)).ProcessInfo.Length);

            var types = await AssetStatisticsModel.GetProcessTypeList();
            // Counts are per asset in forms of each type, so the two sale forms give 2 and the
            // move gives 1. The registration form's three assets are not listed.
            Assert.Equal(new[] { (24, "Sold", "بيع", 2), (2, "Transfer", "نقل", 1) }, types.Select(t => (t.ID, t.Name, t.ArabicName, t.Count)));
            var sold = await AssetStatisticsModel.GetTransactionList(24);
            // The new sale has no employee, so it shows ResAsset.WithoutGardian and no tag. The
            // old sale shows its employee and the tag "T1".
            Assert.Equal(new[] { (ResAsset.WithoutGardian, (string)null), ("Sara", "T1") }, sold.Select(t => (t.GuardiansName, t.KeyTagID)));
        }

        [Fact]
        public void AuditCycleListsTheAuditedAssetsTheUserMaySee()
        {
            // The user may see Room only, which keeps the Other asset out of the audit list.
            TestDb.Add(new UserAccessLocation { UserID = user.UserID, LocationID = room.LocationID });
            int state = TestDb.Add(new LTAssetState { AssetState = "Normal" }).AssetStateID, unit = TestDb.Add(new LTAssetUnit { AssetUnitKey = "g" }).AssetUnitID;
            Asset found = NewAsset(room, 1, state, unit: unit), missing = NewAsset(room, 2, state, unit: unit), hidden = NewAsset(other, 3, state, unit: unit);
            int cycle = Cycle("Cycle 1", room), next = Cycle("Cycle 2", room);
            // A new cycle is stored with status 2, the chosen location and its form title.
            using (var db = new AssetInspectorEntities())
                Assert.Equal(("Cycle 1", room.LocationID, 2, "جرد"), db.AssetFormAuditSessions.Where(s => s.AssetFormAuditSessionID == cycle).Select(s => new { s.SessionName, s.AuditLocationID, s.AuditStatusID, s.AssetForm.FormTitle }).AsEnumerable().Select(s => (s.SessionName, s.AuditLocationID, s.AuditStatusID, s.FormTitle)).Single());
            // The cycle marks one Room asset found, one missing and the Other asset found. The
            // next cycle marks the found asset again.
            foreach (var (id, asset, isFound) in new[] { (cycle, found, true), (cycle, missing, false), (cycle, hidden, true), (next, found, true) })
                TestDb.Add(new AuditSessionPresentAsset { AssetFormAuditSessionID = id, AssetID = asset.AssetID, IsFound = isFound, InLocation = isFound });

            // Lists the found and missing Room assets of this cycle only. The Other asset is
            // excluded by location access, and the next cycle's row is excluded by the cycle ID.
            Assert.Equal(new[] { found.AssetID, missing.AssetID }, AssetModel.getAudit(new AuditingReportViewModel { AuditingCycleID = cycle }, user.UserID).Select(a => a.AssetID).OrderBy(i => i));
            // The IsFound filter leaves only the asset marked found.
            Assert.Equal(new[] { found.AssetID }, AssetModel.getAudit(new AuditingReportViewModel { AuditingCycleID = cycle, IsFound = true }, user.UserID).Select(a => a.AssetID));
            var captions = AssetModel.FillAuditSearchData(new AuditingReportViewModel { AuditingCycleID = next, LocationID = room.LocationID, ClassID = ring.ClassID });
            Assert.Equal(("Cycle 2", "Room", "Ring"), (captions.AuditingCycleName, captions.LocationName, captions.ClassName));
            // An unknown cycle ID leaves LocationName null even when a valid location ID is given.
            Assert.Null(AssetModel.FillAuditSearchData(new AuditingReportViewModel { AuditingCycleID = -1, LocationID = room.LocationID }).LocationName);
        }
    }
}
