/*
 * Monthly sales plans are created and read back: the headers, the inventory entry rows, the
 * projection grid, month rollover across years, and the defaults that show where no row exists. A
 * full plan has OTB_MONTHS_COUNT months, which is 18 here, since a grid of 1 + 16 + 1 values and a
 * range of 18 months are both expected. Each test uses a fresh store and saves through
 * InventoryManagementService, then reads the values back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Docmo_Common.Infrastructure.Extensions;
using RalleVik.InventoryManagement;
using Xunit;

namespace RalleVik.Tests.InventoryManagement
{
    public class SalesPlanTests
    {
        [Fact]
        public async Task MonthlySalesPlanIsCreatedReadAndSaved()
        {
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            var service = bootstrapper.InventoryManagementService;
            var storeId = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            var category = await bootstrapper.AddCategoryAsync(storeId);
            // The inactive category is left out of the inventory entry rows, so only the active
            // one appears.
            await bootstrapper.AddCategoryAsync(storeId, "Inactive");
            await bootstrapper.CreatePlanAsync(storeId, 3, 2026, Constants.OTB_MONTHS_COUNT);

            var entries = await service.GetSalesEntriesForProjectionAsync(storeId, 3, 2026);
            Assert.Equal(Constants.OTB_MONTHS_COUNT, entries.Count);
            var salesId = await service.GetGmSalesIdAsync(storeId, 3, 2026);
            var entry = await service.GetGmSalesEntryAsync(storeId, 3, 2026);
            // The first projection entry is the March 2026 header itself, and both ways of getting
            // the header agree on month, year and store.
            Assert.Equal((entries[0].Id, 3, 2026, storeId), (salesId, entry.Month, entry.Year, entry.StoreId));

            var rows = (await service.GetInventoryEntryDataAsync(storeId, 3, 2026)).ToList<GmSalesDataEntry>();
            var row = Assert.Single(rows);
            Assert.Equal((salesId, category.Id, category.CategoryName, "Gear", "Active"),
                (row.SalesId, row.CategoryId, row.Category, row.CategoryDescription, row.Status));
            row.InventoryLevel = 1200.5;
            row.OrderExpected = 300;
            row.Sales = 950.25;
            row.Cogs = 510;
            row.NonMovingInventory = 75;
            entry.BusinessDaysInMonth = 26;
            entry.BusinessDaysCompleted = 12;
            // The rows and the header's business-day counts are saved in one call.
            await service.SaveInventoryDataAsync(rows, entry);

            var saved = (await service.GetInventoryEntryDataAsync(storeId, 3, 2026)).ToList<GmSalesDataEntry>().Single();
            Assert.Equal((1200.5, 300.0, 950.25, 510.0, 75.0), (saved.InventoryLevel, saved.OrderExpected, saved.Sales, saved.Cogs, saved.NonMovingInventory));
            // The header is also read by id, and it must keep the business days and the store.
            var savedEntry = await service.GetGmSalesEntryAsync(salesId);
            Assert.Equal((26, 12, entry.Store), (savedEntry.BusinessDaysInMonth, savedEntry.BusinessDaysCompleted, savedEntry.Store));

            // A month outside the plan still gets an id, and asking again returns the same id, so
            // the header is created only once.
            var newId = await service.GetGmSalesIdAsync(storeId, 9, 2027);
            Assert.Equal(newId, await service.GetGmSalesIdAsync(storeId, 9, 2027));
            Assert.Equal(newId, (await service.GetGmSalesEntryAsync(storeId, 9, 2027)).Id);
        }

        [Fact]
        public async Task ProjectionGridIsReadAndSaved()
        {
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            var service = bootstrapper.InventoryManagementService;
            var storeId = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            await bootstrapper.AddCategoryAsync(storeId);
            await bootstrapper.CreatePlanAsync(storeId, 3, 2026, Constants.OTB_MONTHS_COUNT);
            var turns = (await service.GetProjectionFieldsAsync()).Single(f => f.FieldName == Constants.TURNS_PROJECTION_FIELD_NAME);
            // The turns field's default is the same value CreatePlanAsync uses.
            Assert.Equal(Constants.OTB_PROJECTED_TURNS_DEFAULT, turns.DefaultValue);

            var grid = (await service.GetCategorywiseProjectionDataAsync(storeId, 3, 2026, turns)).ToList<GmSalesProjection>();
            Assert.Equal(Constants.OTB_MONTHS_COUNT, grid.Count);
            // With one active category the grid has one row per month, each holding the 3.5
            // default turns.
            Assert.All(grid, p => Assert.Equal((3.5, Constants.TURNS_PROJECTION_FIELD_NAME), (p.ProjectionValue, p.ProjectionFieldName)));
            grid[0].ProjectionValue = 4.25;
            grid[17].ProjectionValue = 5;
            // Only two changed rows are passed in; grid[17] is the last month.
            await service.SaveInventoryProjectionDataAsync(new List<GmSalesProjection> { grid[0], grid[17] });

            var saved = (await service.GetCategorywiseProjectionDataAsync(storeId, 3, 2026, turns)).ToList<GmSalesProjection>();
            // The two saved values stand in the first and last months, and the sixteen months in
            // between keep 3.5.
            Assert.Equal(new[] { 4.25 }.Concat(Enumerable.Repeat(3.5, 16)).Concat(new[] { 5.0 }), saved.Select(p => p.ProjectionValue));
        }

        [Fact]
        public async Task MonthsRollIntoTheNextYear()
        {
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            var service = bootstrapper.InventoryManagementService;
            var storeId = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            var category = await bootstrapper.AddCategoryAsync(storeId);
            // The plan starts in November 2026, so it runs past two year ends.
            await service.CreateGmSalesRecordsAsync(storeId, 11, 2026, Constants.OTB_MONTHS_COUNT);

            // Months are counted from index 10 + i: for i = 0 this gives (11, 2026); for i = 2, 12
            // % 12 + 1 = 1 and 2026 + 12 / 12 = 2027; for i = 17, 27 % 12 + 1 = 4 and 2026 + 27 /
            // 12 = 2028.
            var expected = Enumerable.Range(0, 18).Select(i => ((10 + i) % 12 + 1, 2026 + (10 + i) / 12)).ToList();
            Assert.Equal((11, 2026), expected.First());
            Assert.Equal((4, 2028), expected.Last());
            Assert.Equal(expected, (await service.GetSalesEntriesForProjectionAsync(storeId, 11, 2026)).Select(e => (e.Month, e.Year)));
            var otbRows = (await service.GetOtbDataForCategoryAsync(storeId, 11, 2026, category.Id)).Rows.Cast<DataRow>();
            // OTB rows follow the same rollover as the projection entries.
            Assert.Equal(expected, otbRows.Select(r => (Convert.ToInt32(r["month"]), Convert.ToInt32(r["year"]))));

            var defcon = await service.GetGmDefconDataAsync(storeId, 12, 2026);
            // For December 2026 the next month is January 2027, and the previous-year pair is
            // December 2025 and January 2026.
            Assert.Equal(new[] { (12, 2026), (1, 2027), (12, 2025), (1, 2026) },
                defcon.Select(t => (Convert.ToInt32(t.Rows[0]["month"]), Convert.ToInt32(t.Rows[0]["year"]))));
            // Table 1 of the summary is the next month, which also rolls into the new year.
            var summaryNextMonth = (await service.GetOtbSummaryDataAsync(storeId, 12, 2026))[1].Rows[0];
            Assert.Equal((1, 2027), (Convert.ToInt32(summaryNextMonth["month"]), Convert.ToInt32(summaryNextMonth["year"])));
        }

        [Fact]
        public async Task DefaultsStandWhereNoDataRowExists()
        {
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            var service = bootstrapper.InventoryManagementService;
            var storeId = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            var planned = await bootstrapper.AddCategoryAsync(storeId);
            // The one-month plan gives the planned category a single header month, with margin
            // 0.4.
            await bootstrapper.CreatePlanAsync(storeId, 1, 2026, 1, margin: 0.4);
            // This category is added after the plan, so it has no data rows at all.
            var unplanned = await bootstrapper.AddCategoryAsync(storeId);
            var margin = (await service.GetProjectionFieldsAsync()).Single(f => f.FieldName == Constants.MARGIN_PROJECTION_FIELD_NAME);

            var grid = (await service.GetCategorywiseProjectionDataAsync(storeId, 1, 2026, margin)).ToList<GmSalesProjection>();
            var plannedRows = grid.Where(p => p.CategoryId == planned.Id).ToList();
            Assert.Equal((0.4, 1, 2026), (plannedRows[0].ProjectionValue, plannedRows[0].Month, plannedRows[0].Year));
            // Everything except the planned first month shows the 0.465 margin default, including
            // all of the unplanned category's months.
            Assert.All(grid.Except(plannedRows.Take(1)), p => Assert.Equal(0.465, p.ProjectionValue));
            // The planned category's second month has no header, so its SalesId reads 0.
            Assert.Equal(0, plannedRows[1].SalesId);

            var otb = await service.GetOtbDataForCategoryAsync(storeId, 1, 2026, unplanned.Id);
            Assert.Equal(Constants.OTB_MONTHS_COUNT, otb.Rows.Count);
            foreach (DataRow row in otb.Rows)
            {
                // Missing rows read as zero sales, cogs and last-year sales, with the default
                // increase 0.001, margin 0.465 and turns 3.5.
                Assert.Equal(new object[] { 0.0, 0.0, 0.0, 0.001, 0.465, 3.5 },
                    new[] { "sales", "cogs", "prev_year_sales", "projected_increase", "projected_margin", "projected_turns" }.Select(c => row[c]));
            }
            var defcon = (await service.GetGmDefconDataAsync(storeId, 1, 2026))[0];
            // Sorted by category id, the planned category shows its stored 0.4 and the unplanned
            // one the 0.465 default.
            Assert.Equal(new object[] { 0.4, 0.465 }, defcon.Rows.Cast<DataRow>().OrderBy(r => r["category_id"]).Select(r => r["projected_margin"]));
            // With no sales in the year, every share comes out 0.0.
            Assert.All((await service.GetOtbSeasonalityDataForCategoryAsync(storeId, unplanned.Id, 2026)).Rows.Cast<DataRow>(),
                r => Assert.Equal(0.0, r["sales_share"]));
        }

        [Fact]
        public async Task SavingOneProjectionFieldLeavesTheOthers()
        {
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            var service = bootstrapper.InventoryManagementService;
            var storeId = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            var category = await bootstrapper.AddCategoryAsync(storeId);
            // Every projection is set away from its default, so any overwrite by a later save
            // would show.
            await bootstrapper.CreatePlanAsync(storeId, 5, 2026, 1, increase: 0.02, margin: 0.4, turns: 4);
            var fields = await service.GetProjectionFieldsAsync();

            foreach (var (name, value) in new[] { (Constants.MARGIN_PROJECTION_FIELD_NAME, 0.5), (Constants.EXPECTED_ORDER_PROJECTION_FIELD_NAME, 800.0) })
            {
                var grid = (await service.GetCategorywiseProjectionDataAsync(storeId, 5, 2026, fields.Single(f => f.FieldName == name))).ToList<GmSalesProjection>();
                grid[0].ProjectionValue = value;
                // Each pass saves the whole grid of one field, first the margin and then the
                // expected order.
                await service.SaveInventoryProjectionDataAsync(grid);
            }

            var row = (await service.GetOtbDataForCategoryAsync(storeId, 5, 2026, category.Id)).Rows[0];
            // The margin is now 0.5 and the expected order is stored as future_order_expected 800.
            // The increase and turns keep the plan's 0.02 and 4, and the sales override stays 0.
            Assert.Equal(new object[] { 0.02, 0.5, 4.0, 800.0, 0.0 },
                new[] { "projected_increase", "projected_margin", "projected_turns", "future_order_expected", "projected_sales_override" }.Select(c => row[c]));
        }
    }
}
