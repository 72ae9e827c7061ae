/*
 * Each helper builds its entity from the service's own factory or a DTO and saves it through
 * InventoryManagementService, so the test data goes through the same save paths the tests check.
 * The helpers depend on earlier steps: a category needs a store id, and sales rows point to the
 * monthly header returned by GetGmSalesIdAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RalleVik.InventoryManagement;

namespace RalleVik.Tests.InventoryManagement
{
    /// <summary>
    /// Rows the inventory tests share: categories, a sales plan with the default projections, and
    /// one category's sales and cogs for a month.
    /// </summary>
    internal static class InventoryTestData
    {
        /// <summary>
        /// Each call gives a new uniquely named category with description "Gear". Its Id is set by
        /// the save, and the tests rely on that.
        /// </summary>
        public static async Task<Category> AddCategoryAsync(this Bootstrapper bootstrapper, int storeId, string status = "Active")
        {
            var category = bootstrapper.InventoryManagementService.GetNewCategory();
            category.CategoryName = TestBootstrap.UniqueName("Category");
            category.CategoryDescription = "Gear";
            category.StoreId = storeId;
            category.CategoryStatus = status;
            await bootstrapper.InventoryManagementService.SaveCategoryAsync(category);
            return category;
        }

        /// <summary>
        /// One call asks the service to create NumberOfMonths monthly records for the store,
        /// starting at month/year, with each projection set to the given value or the Constants
        /// default.
        /// </summary>
        public static Task CreatePlanAsync(this Bootstrapper bootstrapper, int storeId, int month, int year, int numberOfMonths,
            double increase = Constants.OTB_PROJECTED_INCREASE_DEFAULT, double margin = Constants.OTB_PROJECTED_MARGIN_DEFAULT,
            double turns = Constants.OTB_PROJECTED_TURNS_DEFAULT)
        {
            return bootstrapper.InventoryManagementService.CreateGmSalesDataRecordsAsync(new GmSalesDataCreationDto
            {
                StoreId = storeId, Month = month, Year = year, NumberOfMonths = numberOfMonths,
                ProjectedIncrease = increase, ProjectedMargin = margin, ProjectedTurns = turns
            });
        }

        /// <summary>
        /// Only the margin can be chosen here; the increase and the turns are always the defaults.
        /// </summary>
        public static async Task SetSalesAsync(this Bootstrapper bootstrapper, int storeId, int categoryId, int month, int year,
            double sales, double cogs, double margin = Constants.OTB_PROJECTED_MARGIN_DEFAULT)
        {
            var service = bootstrapper.InventoryManagementService;
            await service.SaveOtbSalesDataAsync(new List<GmSalesDataEntry>
            {
                new GmSalesDataEntry
                {
                    // The store-month header id is looked up before the list is built, so the
                    // entry points at the right month's header.
                    SalesId = await service.GetGmSalesIdAsync(storeId, month, year), CategoryId = categoryId, Sales = sales, Cogs = cogs,
                    ProjectedIncrease = Constants.OTB_PROJECTED_INCREASE_DEFAULT, ProjectedMargin = margin,
                    ProjectedTurns = Constants.OTB_PROJECTED_TURNS_DEFAULT
                }
            });
        }
    }
}
