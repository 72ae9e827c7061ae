/*
 * Integration tests that run IVehicleDataAccess against the test database. Each test starts a
 * Bootstrapper, adds a store with a unique name, saves sales, CIT or daily-sales entries, then
 * reads them back through the entry, report, leaderboard, commission and analytics queries. Saving
 * fills the ids of the passed objects, and later calls and assertions use those ids. Reports that
 * cover every store are cut to the test's own store with Own. Rows are reduced to person, units
 * and gross profit tuples with Persons, Row and Num, so expected values are plain numbers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Docmo_Common.Infrastructure.Extensions;
using RalleVik.Common;
using RalleVik.SalesManagement;
using Xunit;

namespace RalleVik.Tests.SalesManagement
{
    public class VehicleDataAccessTests
    {
        /// <summary>
        /// March 2024 as a range with both ends at midnight; entries dated To are expected inside
        /// it and entries dated To.AddDays(1) outside, which shows the end day is inclusive.
        /// </summary>
        private static readonly DateTime From = new DateTime(2024, 3, 1), To = new DateTime(2024, 3, 31);

        #region [ Jobs ]

        /// <summary>
        /// Covers one entry's whole life: insert, update, single read, store report, gross-profit
        /// details by sale type, and delete.
        /// </summary>
        [Fact]
        public async Task VehicleSalesEntryIsSavedReadListedAndDeleted()
        {
            var (bootstrapper, _) = await TestBootstrap.StartAsync();
            var data = bootstrapper.VehicleDataAccess;
            var storeId = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            var person = TestBootstrap.UniqueName("SP");

            // The save fills entry.Id, so the same object can be edited and saved again as an
            // update.
            var entry = await SaveAsync(data, new CitSalesEntry { StoreId = storeId, Date = From.AddDays(4), PrimarySalesPerson = person,
                PrimarySalesPersonUnits = 1, PrimarySalesPersonGrossProfitTotal = 1000, SaleType = "New", CustomerName = "Ann",
                GrossProfitTotal = 1000, FinanceVip = true });
            Assert.True(entry.Id > 0);
            entry.CustomerName = "Ann Berg";
            await data.SaveVehicleSalesEntryAsync(entry);
            await SaveAsync(data, new CitSalesEntry { StoreId = storeId, Date = From.AddDays(9), PrimarySalesPerson = person,
                PrimarySalesPersonUnits = 1, PrimarySalesPersonGrossProfitTotal = 500, SaleType = "Used", GrossProfitTotal = 500 });

            var read = (await data.GetVehicleSalesEntryAsync(entry.Id)).ToList<CitSalesEntry>().Single();
            Assert.Equal(("Ann Berg", storeId, From.AddDays(4), person, 1000.0), (read.CustomerName, read.StoreId, read.Date, read.PrimarySalesPerson, read.GrossProfitTotal));
            // HasNoAlerts holds here because no CIT alert flag was set on this entry.
            Assert.True(read.FinanceVip && read.HasNoAlerts);

            var sales = await data.GetVehicleSalesDataAsync(storeId, From, To);
            // Two rows, not three, show that the second save of the first entry updated it in
            // place.
            Assert.Equal(2, sales.Tables[0].Rows.Count);
            // Table 1 holds per-person totals: 1 + 1 units and 1000 + 500 gross profit across the
            // New and Used entries.
            var totals = Row(sales.Tables[1], "sales_person", person);
            Assert.Equal((2.0, 1500.0), (Num(totals, "units"), Num(totals, "gross_profit")));
            // Filtering by sale type Used leaves only the 500 entry.
            var gp = await data.GetVehicleGpDetailsAsync(storeId, From, To, "Used");
            Assert.Equal(500.0, Num(gp.Rows.Cast<DataRow>().Single(), "vehicle_gp_total"));

            await data.DeleteVehicleSalesEntryAsync(entry.Id);
            // After the delete, the same read returns an empty table rather than failing.
            Assert.Equal(0, (await data.GetVehicleSalesEntryAsync(entry.Id)).Rows.Count);
        }

        /// <summary>
        /// CIT fields go through SaveCitSalesEntryAsync, a separate save from the one that creates
        /// the entry.
        /// </summary>
        [Fact]
        public async Task CitFieldsAndAlertMessagesAreSavedAndRead()
        {
            var (bootstrapper, _) = await TestBootstrap.StartAsync();
            var data = bootstrapper.VehicleDataAccess;
            var storeId = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            var entry = await SaveAsync(data, NewEntry(storeId, From.AddDays(2)));

            entry.CitFinanceSource = "Bank";
            entry.CitFinancedAmount = 12000;
            entry.CitFloorplanAmount = 8000;
            entry.CitPaidInFull = entry.CitPaidFloorplan = true;
            entry.CitHasAlertTitlework = true;
            entry.CitAlertTitleworkComments = "Title missing";
            entry.CitHoldcheckAmount = 250;
            entry.CitHoldcheckDepositDate = new DateTime(2024, 3, 10);
            entry.CitRegCheckNumber = 4711;
            entry.IsCitRegCheckCleared = true;
            entry.CitTrackingMailedDate = new DateTime(2024, 3, 12);
            await data.SaveCitSalesEntryAsync(entry);

            var read = (await data.GetVehicleSalesEntryAsync(entry.Id)).ToList<CitSalesEntry>().Single();
            // NetCashAmount is derived after reading: 12000 financed minus 8000 floorplan, both
            // marked paid, gives 4000, and the unset trade payoff takes nothing off.
            Assert.Equal(("Bank", 4000.0, "Title missing", 250.0, 4711), (read.CitFinanceSource, read.NetCashAmount, read.CitAlertTitleworkComments, read.CitHoldcheckAmount, read.CitRegCheckNumber));
            Assert.True(read.CitHasAlertTitlework && !read.HasNoAlerts && read.IsCitRegCheckCleared && !read.CitPaidTradeLien);
            Assert.Equal(new DateTime(2024, 3, 10), read.CitHoldcheckDepositDate);
            Assert.Equal(new DateTime(2024, 3, 12), read.CitTrackingMailedDate);
            // Dates never set come back null, not as a default date.
            Assert.Null(read.CitTrackingDeliveredDate);
            Assert.Null(read.CitRegCheckDate);

            var message = new CitAlertMessage { SalesId = entry.Id, AlertType = CitAlertType.Titlework, UserId = 7, Message = "Where is the title?", MessageDate = new DateTime(2024, 3, 13, 9, 0, 0) };
            await data.SaveCitAlertMessageAsync(message);
            // A reply links to its root through ParentMessageId, which needs the root's Id, so the
            // root is saved first.
            var reply = new CitAlertMessage { SalesId = entry.Id, AlertType = CitAlertType.Titlework, UserId = 8, Message = "Sent today", MessageDate = new DateTime(2024, 3, 13, 10, 0, 0), ParentMessageId = message.Id };
            await data.SaveCitAlertMessageAsync(reply);
            Assert.True(message.Id > 0 && reply.Id > message.Id);

            message.UserId = 9;
            message.MessageDate = new DateTime(2024, 3, 14);
            // Resolving takes the resolver from UserId and the date from MessageDate: the row gets
            // resolved_by 9 and resolve_date March 14, while the stored sender stays 7.
            await data.ResolveCitAlertMessageAsync(message);
            var table = await data.GetCitAlertMessagesAsync(entry.Id);
            var messages = table.ToList<CitAlertMessage>();
            // The assertion expects root then reply, which is both id order and message date
            // order.
            Assert.Equal(new[] { message.Id, reply.Id }, messages.Select(m => m.Id));
            // A root message reads back with ParentMessageId 0.
            Assert.Equal((CitAlertType.Titlework, 7, "Where is the title?", 0), (messages[0].AlertType, messages[0].UserId, messages[0].Message, messages[0].ParentMessageId));
            Assert.Equal(message.Id, messages[1].ParentMessageId);
            Assert.Equal((true, 9, new DateTime(2024, 3, 14)), ((bool)table.Rows[0]["is_resolved"], Convert.ToInt32(table.Rows[0]["resolved_by"]), (DateTime)table.Rows[0]["resolve_date"]));
            // The reply stays unresolved; resolving the root does not resolve its replies.
            Assert.False((bool)table.Rows[1]["is_resolved"]);
        }

        /// <summary>
        /// Saving a day's list for a store and department replaces that day's earlier rows, and the
        /// leaderboard then sums the remaining rows over a date range.
        /// </summary>
        [Fact]
        public async Task DailySalesReplaceTheDayAndSumInTheLeaderboard()
        {
            var (bootstrapper, _) = await TestBootstrap.StartAsync();
            var data = bootstrapper.VehicleDataAccess;
            var storeName = TestBootstrap.UniqueName("Store");
            var storeId = await bootstrapper.AddStoreAsync(storeName);
            string ann = TestBootstrap.UniqueName("E"), bo = TestBootstrap.UniqueName("E");
            // Builds one employee's row for a day in this test's store and department 6, with item
            // count 1, so the leaderboard sum of counts equals the number of days.
            DailySalesEntry Day(DateTime date, string id, double sales, double gp) => new DailySalesEntry { EmployeeGivenId = id, EmployeeName = "N " + id,
                SalesAmount = sales, GrossProfitAmount = gp, ItemOfMonthCount = 1, StoreId = storeId, StoreName = storeName, DepartmentId = 6, DepartmentName = "GM", SalesDate = date };

            await data.SaveDailySalesAsync(new List<DailySalesEntry> { Day(From, ann, 100, 40), Day(From, bo, 50, 20) });
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // sv-SE writes decimals with a comma, so reading 120.5 back checks that the save does
            // not format numbers with the current culture; the finally restores the culture for
            // other tests.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("sv-SE");
            try { await data.SaveDailySalesAsync(new List<DailySalesEntry> { Day(From, ann, 120.5, 30) }); }
            finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
            // The next day adds rows without touching From's rows.
            await data.SaveDailySalesAsync(new List<DailySalesEntry> { Day(From.AddDays(1), ann, 80, 10), Day(From.AddDays(1), bo, 300, 90) });
            // An empty list leaves stored rows as they are, as the reads below show.
            await data.SaveDailySalesAsync(new List<DailySalesEntry>());

            // Single shows that saving only ann for From removed bo's earlier row for that day,
            // and ann's values are the replacement 120.5 and 30, not the first 100 and 40.
            var day = (await data.GetDailySalesDataAsync(From, storeId, 6)).Tables[0].ToList<DailySalesEntry>().Single();
            Assert.Equal((ann, "N " + ann, 120.5, 30.0, 1, storeName, "GM", From), (day.EmployeeGivenId, day.EmployeeName, day.SalesAmount, day.GrossProfitAmount, day.ItemOfMonthCount, day.StoreName, day.DepartmentName, day.SalesDate));

            var board = (await data.GetLeaderboardDataAsync(From, From.AddDays(1))).Tables[0].ToList<DailySalesEntry>().Where(e => e.StoreId == storeId).ToList();
            // bo's 300 comes ahead of ann's 200.5; bo keeps only the next day's row because his
            // From row was replaced.
            Assert.Equal(new[] { bo, ann }, board.Select(e => e.EmployeeGivenId));
            // ann sums 120.5 + 80 sales, 30 + 10 gross profit and 1 + 1 items over the two days.
            Assert.Equal((200.5, 40.0, 2), (board[1].SalesAmount, board[1].GrossProfitAmount, board[1].ItemOfMonthCount));
        }

        /// <summary>
        /// Saves two entries in March, one a year earlier and one the day after To, then checks
        /// every all-store report and the commission queries against the March pair.
        /// </summary>
        [Fact]
        public async Task ReportsSumTheStoresSalesAndFinance()
        {
            var (bootstrapper, _) = await TestBootstrap.StartAsync();
            var data = bootstrapper.VehicleDataAccess;
            var storeId = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            string ann = TestBootstrap.UniqueName("SP"), bo = TestBootstrap.UniqueName("SP"), fin = TestBootstrap.UniqueName("FI");
            // first carries the finance and commission fields: finance person, 300 finance gross
            // profit, 20000 financed, 50 spiff and 100 flat.
            var first = NewEntry(storeId, From, ann, 1000);
            (first.FinancePerson, first.GrossProfitFinanceTotal, first.FinancedAmount, first.SpiffAmount, first.FlatAmount) = (fin, 300, 20000, 50, 100);
            var second = NewEntry(storeId, To, bo, 700);
            (second.FinancePerson, second.GrossProfitFinanceTotal) = (fin, 200);
            // lastYear is dated a year before From, inside the prior range passed to the analytics
            // queries, and has a financed amount but no finance person.
            var lastYear = NewEntry(storeId, From.AddYears(-1), ann, 900);
            lastYear.FinancedAmount = 5000;
            // The 5000 entry, dated the day after To, lies outside both ranges and must show up in
            // no total.
            foreach (var entry in new[] { first, second, lastYear, NewEntry(storeId, To.AddDays(1), ann, 5000) })
                await data.SaveVehicleSalesEntryAsync(entry);

            var consolidated = Own(await data.GetConsolidatedSalesDataAsync(From, To), storeId);
            // OrderBy on r.Item1 == bo puts ann first whatever order the query returns, so this
            // comparison does not depend on row order.
            Assert.Equal(new[] { (ann, 1.0, 1000.0), (bo, 1.0, 700.0) }, Persons(consolidated).OrderBy(r => r.Item1 == bo));
            // Here order matters: ann's 1000 leads bo's 700.
            Assert.Equal(new[] { ann, bo }, Own(await data.GetSalesLeaderboardDataAsync(From, To), storeId).Select(r => (string)r["sales_person"]));
            // Both finance queries must give one row for fin: 2 deals and 300 + 200 finance gross
            // profit.
            foreach (var finance in new[] { await data.GetConsolidatedFinanceDataAsync(From, To), await data.GetFinanceLeaderboardDataAsync(From, To) })
            {
                var row = Own(finance, storeId).Single();
                Assert.Equal((fin, 2.0, 500.0), ((string)row["fi_person"], Num(row, "deals"), Num(row, "finance_gp")));
            }

            var chart = await data.GetStorewiseAnalyticsChartDataAsync(From, To, From.AddYears(-1), To.AddYears(-1));
            var table = await data.GetStorewiseAnalyticsTableDataAsync(From, To, From.AddYears(-1), To.AddYears(-1));
            // At reads one column from this store's single row in the given table of a data set.
            double At(DataSet set, int index, string column) => Num(Own(set.Tables[index], storeId).Single(), column);
            // Table 0 is the current range (2 units, 1000 + 700) and table 1 the prior one
            // (lastYear alone, 1 unit, 900).
            Assert.Equal((2.0, 1700.0, 1.0, 900.0), (At(chart, 0, "units"), At(chart, 0, "gross_profit"), At(chart, 1, "units"), At(chart, 1, "gross_profit")));
            // The expected finance counts match entries with a financed amount: first in the
            // current range and lastYear in the prior one, while second, with a finance person but
            // no financed amount, is not counted.
            Assert.Equal((2.0, 1.0, 1.0, 1.0), (At(table, 0, "sales_count"), At(table, 0, "finance_sales_count"), At(table, 1, "sales_count"), At(table, 1, "finance_sales_count")));

            var commission = Row((await data.GetCommissionDetailsAsync(From, To, storeId)).Tables[0], "sales_person", ann);
            // ann's commission row holds first alone; the 5000 entry after To adds nothing.
            Assert.Equal((1.0, 1000.0, 50.0, 100.0), (Num(commission, "units"), Num(commission, "gross_profit"), Num(commission, "spiffs"), Num(commission, "flats")));
            var drilldown = (await data.GetCommissionDrilldownForSalesPersonAsync(ann, storeId, From, To)).Rows.Cast<DataRow>().Single();
            // The drilldown lists ann's deals one per row and names her share of each as Primary.
            Assert.Equal((first.Id, "Primary", 1000.0), (Convert.ToInt32(drilldown["id"]), (string)drilldown["share"], Num(drilldown, "gross_profit")));
        }

        #endregion

        #region [ Rules ]

        /// <summary>
        /// Four entries: open and completed inside the range, open before From and completed after
        /// To; the two flags widen the list to open entries of any date and to completed entries in
        /// range.
        /// </summary>
        [Fact]
        public async Task CitListFiltersByRangeIncompleteAndCompleted()
        {
            var (bootstrapper, _) = await TestBootstrap.StartAsync();
            var data = bootstrapper.VehicleDataAccess;
            var storeId = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            // The expected arrays below are written in save order, and List sorts ids, so they
            // assume ids rise with each save.
            var inRangeOpen = await SaveAsync(data, NewEntry(storeId, From));
            var inRangeDone = await SaveAsync(data, NewEntry(storeId, To));
            var earlierOpen = await SaveAsync(data, NewEntry(storeId, From.AddMonths(-2)));
            var earlierDone = await SaveAsync(data, NewEntry(storeId, To.AddDays(1)));
            foreach (var done in new[] { inRangeDone, earlierDone })
            {
                // Completion is set by CitCompleteEverything and stored by the CIT save, not the
                // entry save.
                done.CitCompleteEverything = true;
                await data.SaveCitSalesEntryAsync(done);
            }

            // Returns the listed ids sorted, so each check compares sets of entries, not row
            // order.
            async Task<int[]> List(bool allIncomplete, bool completed) =>
                (await data.GetCitSalesDataAsync(storeId, From, To, allIncomplete, completed)).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["id"])).OrderBy(i => i).ToArray();
            // Neither flag: only in-range entries that are not complete.
            Assert.Equal(new[] { inRangeOpen.Id }, await List(false, false));
            // allIncomplete adds earlierOpen, dated two months before From.
            Assert.Equal(new[] { inRangeOpen.Id, earlierOpen.Id }, await List(true, false));
            // completed adds inRangeDone but not earlierDone, which is outside the range.
            Assert.Equal(new[] { inRangeOpen.Id, inRangeDone.Id }, await List(false, true));
            // Both flags: earlierDone, completed and after To, is still left out.
            Assert.Equal(new[] { inRangeOpen.Id, inRangeDone.Id, earlierOpen.Id }, await List(true, true));
        }

        /// <summary>
        /// A deal split between two salespeople must give each their own units and gross profit in
        /// every per-person report.
        /// </summary>
        [Fact]
        public async Task SplitDealCountsForBothSalespersons()
        {
            var (bootstrapper, _) = await TestBootstrap.StartAsync();
            var data = bootstrapper.VehicleDataAccess;
            var storeId = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            string ann = TestBootstrap.UniqueName("SP"), bo = TestBootstrap.UniqueName("SP");
            // ann keeps 0.5 unit and 600 gross profit as primary; bo takes 0.5 unit and 400 as
            // secondary; the deal has a 100 spiff.
            var split = NewEntry(storeId, From, ann, 600);
            (split.PrimarySalesPersonUnits, split.SecondarySalesPerson, split.SecondarySalesPersonUnits, split.SecondarySalesPersonGrossProfitTotal, split.SpiffAmount) = (0.5, bo, 0.5, 400, 100);
            await data.SaveVehicleSalesEntryAsync(split);
            await SaveAsync(data, NewEntry(storeId, To, ann, 1000));

            // ann: 0.5 + 1 units and 600 + 1000 gross profit from the split and her solo deal; bo:
            // only the split's 0.5 and 400.
            var expected = new[] { (ann, 1.5, 1600.0), (bo, 0.5, 400.0) };
            // The same expectation holds for the store's sales report, consolidated sales, the
            // sales leaderboard and commission details.
            foreach (var rows in new[] { (await data.GetVehicleSalesDataAsync(storeId, From, To)).Tables[1].Rows.Cast<DataRow>(), Own(await data.GetConsolidatedSalesDataAsync(From, To), storeId),
                Own(await data.GetSalesLeaderboardDataAsync(From, To), storeId), (await data.GetCommissionDetailsAsync(From, To, storeId)).Tables[0].Rows.Cast<DataRow>() })
                Assert.Equal(expected, Persons(rows).OrderBy(r => r.Item1 == bo));

            // bo's spiff is half of the split's 100.
            Assert.Equal(50.0, Num(Row((await data.GetCommissionDetailsAsync(From, To, storeId)).Tables[0], "sales_person", bo), "spiffs"));
            var drilldown = (await data.GetCommissionDrilldownForSalesPersonAsync(bo, storeId, From, To)).Rows.Cast<DataRow>().Single();
            // bo's drilldown row is the split deal, marked Secondary with his 0.5 unit and 400.
            Assert.Equal((split.Id, "Secondary", 0.5, 400.0), (Convert.ToInt32(drilldown["id"]), (string)drilldown["share"], Num(drilldown, "units"), Num(drilldown, "gross_profit")));
        }

        /// <summary>
        /// Of three employees, seller has sales and hours, clocked has only 8 hours and idle has
        /// neither; only idle is expected to be missing from the day and the leaderboard.
        /// </summary>
        [Fact]
        public async Task DailySalesKeepClockedHoursOnlyRowsAndDropZeroRows()
        {
            var (bootstrapper, _) = await TestBootstrap.StartAsync();
            var data = bootstrapper.VehicleDataAccess;
            var storeId = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            string seller = TestBootstrap.UniqueName("E"), clocked = TestBootstrap.UniqueName("E"), idle = TestBootstrap.UniqueName("E");
            await data.SaveDailySalesAsync(new[] { seller, clocked, idle }.Select(id => new DailySalesEntry { EmployeeGivenId = id, EmployeeName = id, StoreId = storeId,
                DepartmentId = 7, SalesDate = From, SalesAmount = id == seller ? 90 : 0, ClockedHours = id == idle ? 0 : 8 }).ToList());

            var day = (await data.GetDailySalesDataAsync(From, storeId, 7)).Tables[0].ToList<DailySalesEntry>();
            // OrderBy on equality with seller puts clocked first whatever order the query returns.
            Assert.Equal(new[] { clocked, seller }, day.Select(e => e.EmployeeGivenId).OrderBy(i => i == seller));
            var board = (await data.GetLeaderboardDataAsync(From, To)).Tables[0].ToList<DailySalesEntry>().Where(e => e.StoreId == storeId).ToList();
            // Leaderboard order matters here: seller's 90 leads clocked's 0, and clocked hours are
            // carried through.
            Assert.Equal(new[] { (seller, 90.0, 8.0), (clocked, 0.0, 8.0) }, board.Select(e => (e.EmployeeGivenId, e.SalesAmount, e.ClockedHours)));
        }

        #endregion

        #region [ Helpers ]

        /// <summary>
        /// A minimal entry: one unit as primary, sale type New, and primary gross profit equal to
        /// the entry's total.
        /// </summary>
        private static CitSalesEntry NewEntry(int storeId, DateTime date, string person = "SP", double grossProfit = 0) => new CitSalesEntry
        {
            StoreId = storeId, Date = date, PrimarySalesPerson = person, PrimarySalesPersonUnits = 1, SaleType = "New",
            PrimarySalesPersonGrossProfitTotal = grossProfit, GrossProfitTotal = grossProfit
        };

        /// <summary>
        /// Returns the same object after the save fills its Id, so callers can save and keep the
        /// entry in one expression.
        /// </summary>
        private static async Task<CitSalesEntry> SaveAsync(IVehicleDataAccess data, CitSalesEntry entry)
        {
            await data.SaveVehicleSalesEntryAsync(entry);
            return entry;
        }

        /// <summary>
        /// All-store reports include stores other tests add to the shared database, so only rows
        /// with this test's store_id are kept.
        /// </summary>
        private static List<DataRow> Own(DataTable table, int storeId) => table.Rows.Cast<DataRow>().Where(r => Convert.ToInt32(r["store_id"]) == storeId).ToList();

        /// <summary>
        /// Maps report rows to (sales_person, units, gross_profit), the shape each per-person
        /// assertion compares.
        /// </summary>
        private static IEnumerable<(string, double, double)> Persons(IEnumerable<DataRow> rows) =>
            rows.Select(r => ((string)r["sales_person"], Num(r, "units"), Num(r, "gross_profit")));

        /// <summary>
        /// Single fails the test when no row or more than one row has the value.
        /// </summary>
        private static DataRow Row(DataTable table, string column, string value) => table.Rows.Cast<DataRow>().Single(r => (string)r[column] == value);

        private static double Num(DataRow row, string column) => Convert.ToDouble(row[column]);

        #endregion
    }
}
