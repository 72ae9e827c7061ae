/*
 * Open-to-buy and defcon queries are checked against known sales. The data is a store with two
 * grouped categories and one ungrouped category, a 24-month plan from January 2025, and sales set
 * for March and June 2025 and March and April 2026. Each query result is a DataTable or a list of
 * them, and the Columns helper turns a row into a sequence of values, so one assertion checks
 * several columns. The boxed values are compared as doubles, so the sums must come out exact.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using RalleVik.InventoryManagement;
using Xunit;

namespace RalleVik.Tests.InventoryManagement
{
    public class OtbDefconTests
    {
        [Fact]
        public async Task OtbDataIsReadAggregatedSummedAndSaved()
        {
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            var service = bootstrapper.InventoryManagementService;
            var storeId = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            var first = await bootstrapper.AddCategoryAsync(storeId);
            var second = await bootstrapper.AddCategoryAsync(storeId);
            // `other` stays outside the group, so its sales count only in the department-wide
            // totals.
            var other = await bootstrapper.AddCategoryAsync(storeId);
            var group = service.GetNewCategoryGroup();
            group.GroupName = TestBootstrap.UniqueName("Group");
            group.GroupDescription = "Gear";
            await service.SaveCategoryGroupAsync(group);
            await service.SaveCategoryGroupAssignmentsAsync(group.Id, new List<Category> { first, second });
            // A 24-month plan covers January 2025 to December 2026, so both years have a header
            // for every month.
            await bootstrapper.CreatePlanAsync(storeId, 1, 2025, 24);
            await bootstrapper.SetSalesAsync(storeId, first.Id, 3, 2025, 100, 60);
            await bootstrapper.SetSalesAsync(storeId, first.Id, 6, 2025, 300, 150);
            await bootstrapper.SetSalesAsync(storeId, first.Id, 3, 2026, 200, 110, margin: 0.5);
            await bootstrapper.SetSalesAsync(storeId, second.Id, 3, 2025, 50, 20);
            await bootstrapper.SetSalesAsync(storeId, second.Id, 3, 2026, 40, 25);
            await bootstrapper.SetSalesAsync(storeId, other.Id, 3, 2026, 1000, 600);
            var march2025 = await service.GetGmSalesIdAsync(storeId, 3, 2025);
            var march2026 = await service.GetGmSalesIdAsync(storeId, 3, 2026);

            var category = (await service.GetOtbDataForCategoryAsync(storeId, 3, 2026, first.Id)).Rows[0];
            // For March 2026 the row shows this year's 200/110 with margin 0.5, and last year's
            // 100/60 from March 2025.
            Assert.Equal(new object[] { march2026, first.Id, 200.0, 110.0, 0.5, 100.0, 60.0 },
                Columns(category, "sales_id", "category_id", "sales", "cogs", "projected_margin", "prev_year_sales", "prev_year_cogs"));
            var seasonality = await service.GetOtbSeasonalityDataForCategoryAsync(storeId, first.Id, 2025);
            Assert.Equal(12, seasonality.Rows.Count);
            // There are 12 rows, one per month, so index 2 is March and index 5 is June; the share
            // is month sales over the year's total: 100/400 = 0.25 and 300/400 = 0.75.
            Assert.Equal(new object[] { 100.0, 0.25, 300.0, 0.75 }, Columns(seasonality.Rows[2], "sales", "sales_share").Concat(Columns(seasonality.Rows[5], "sales", "sales_share")));
            var groupSeasonality = await service.GetOtbSeasonalityDataForGroupAsync(storeId, group.Id, 2025);
            // The group's March 2025 totals add both members: sales 100 + 50 = 150 and cogs 60 +
            // 20 = 80.
            Assert.Equal(new object[] { 150.0, 80.0 }, Columns(groupSeasonality.Rows[2], "sales", "cogs"));
            // The share is 150 / (150 + 300) = 1/3, compared to 9 decimal places.
            Assert.Equal(1 / 3.0, (double)groupSeasonality.Rows[2]["sales_share"], 9);

            var department = (await service.GetOtbDepartmentWideDataAsync(storeId, 3, 2026)).Rows[0];
            // Department-wide totals include `other`: 200 + 40 + 1000 = 1240 and 110 + 25 + 600 =
            // 735; last year has only 100 + 50 = 150 and 60 + 20 = 80.
            Assert.Equal(new object[] { 1240.0, 735.0, 150.0, 80.0 }, Columns(department, "sales", "cogs", "prev_year_sales", "prev_year_cogs"));
            var primary = (await service.GetOtbPrimaryAggregatedDataForGroupAsync(group.Id, 3, 2026, storeId)).Rows[0];
            // Group totals for March 2026 are 200 + 40 = 240 and 110 + 25 = 135, with last year at
            // 150.
            Assert.Equal(new object[] { 240.0, 135.0, 150.0 }, Columns(primary, "sales", "cogs", "prev_year_sales"));
            // The group's margin is the average of its members' margins: (0.5 + 0.465) / 2 =
            // 0.4825.
            Assert.Equal((0.5 + 0.465) / 2, (double)primary["projected_margin"], 9);
            var secondary = await service.GetOtbSecondaryAggregatedDataForGroupAsync(storeId, group.Id, new List<int> { march2025, march2026 });
            // The first table sums each category over the given headers: 100 + 200 = 300 for
            // `first` and 50 + 40 = 90 for `second`.
            Assert.Equal(new object[] { 300.0, 90.0 }, new[] { first.Id, second.Id }.Select(id => secondary[0].Select("category_id = " + id)[0]["sales"]));
            // The second table gives one group total per header, in order: 150 for March 2025 and
            // 240 for March 2026.
            Assert.Equal(new object[] { march2025, 150.0, march2026, 240.0 }, secondary[1].Rows.Cast<DataRow>().SelectMany(r => Columns(r, "sales_id", "sales")));

            var summary = await service.GetOtbSummaryDataAsync(storeId, 3, 2026);
            Assert.Equal(new[] { Constants.SUMMARY_CURRENT_MONTH_REPORT_TYPE, Constants.SUMMARY_NEXT_MONTH_REPORT_TYPE, Constants.SUMMARY_PREV_YEAR_SALES_REPORT_TYPE },
                summary.Select(t => (string)t.Rows[0]["report_type"]));
            // April 2026 has no sales, so the next-month table shows 0.0 for `first`.
            Assert.Equal(new object[] { 200.0, 0.0 }, summary.Take(2).Select(t => t.Select("category_id = " + first.Id)[0]["sales"]));
            // The previous-year table has 3 categories × 12 months = 36 rows.
            Assert.Equal(36, summary[2].Rows.Count);
            Assert.Equal(300.0, summary[2].Select("category_id = " + first.Id + " AND month = 6")[0]["sales"]);
        }

        [Fact]
        public async Task DefconSetsCoverThisAndNextMonthOfThisAndLastYear()
        {
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            var service = bootstrapper.InventoryManagementService;
            var storeId = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            var category = await bootstrapper.AddCategoryAsync(storeId);
            await bootstrapper.CreatePlanAsync(storeId, 1, 2025, 24);
            await bootstrapper.SetSalesAsync(storeId, category.Id, 3, 2026, 200, 110);
            await bootstrapper.SetSalesAsync(storeId, category.Id, 4, 2026, 210, 120);
            await bootstrapper.SetSalesAsync(storeId, category.Id, 3, 2025, 100, 60);
            await bootstrapper.SetSalesAsync(storeId, category.Id, 4, 2025, 110, 70);

            // Four tables come back in a fixed order: this month, next month, and the same two
            // months a year earlier.
            var sets = await service.GetGmDefconDataAsync(storeId, 3, 2026);
            Assert.Equal(new[] { Constants.DEFCON_CURRENT_MONTH_REPORT_TYPE, Constants.DEFCON_NEXT_MONTH_REPORT_TYPE,
                Constants.DEFCON_PREV_YEAR_CURRENT_MONTH_REPORT_TYPE, Constants.DEFCON_PREV_YEAR_NEXT_MONTH_REPORT_TYPE },
                sets.Select(t => (string)t.Rows[0]["report_type"]));
            // Each table holds a single row for the one category; for example, the third table
            // holds March 2025 at 100/60.
            Assert.Equal(new object[] { category.Id, 200.0, 110.0, category.Id, 210.0, 120.0, category.Id, 100.0, 60.0, category.Id, 110.0, 70.0 },
                sets.SelectMany(t => Columns(t.Rows.Cast<DataRow>().Single(), "category_id", "sales", "cogs")));
        }

        /// <summary>
        /// Values come back in the order the names are given, so expected arrays can list several
        /// columns in a row.
        /// </summary>
        private static IEnumerable<object> Columns(DataRow row, params string[] names)
        {
            return names.Select(n => row[n]);
        }
    }
}
