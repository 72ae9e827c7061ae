/*
 * Sits between callers and the inventory data access. Lookups either pass straight through or map
 * the returned DataTable rows into Category, CategoryGroup, ProjectionField or GmSalesEntry
 * objects; multi-table results are split into a list of DataTables; save calls are forwarded
 * unchanged. Every read that passes a month count takes it from Constants.OTB_MONTHS_COUNT, and
 * only CreateGmSalesRecordsAsync lets the caller choose. OTB reads for a category or group also
 * carry the three projected defaults from Constants through one shared helper. The service keeps
 * no state besides the data access object handed in.
 */
using Docmo_Common.Infrastructure.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace RalleVik.InventoryManagement
{
    /// <summary>
    /// Maps the inventory data access results to entities; the months count and the projection
    /// defaults come from Constants.
    /// </summary>
    public class InventoryManagementService : IInventoryManagementService
    {
        private IInventoryDataAccess inventoryDataAccess;

        public InventoryManagementService(IInventoryDataAccess inventoryDataAccess)
        {
            this.inventoryDataAccess = inventoryDataAccess;
        }

        #region [ General ]

        /// <summary>
        /// Only Id is set, to -1; every other property keeps its type default.
        /// </summary>
        public Category GetNewCategory()
        {
            return new Category { Id = -1 };
        }

        public CategoryGroup GetNewCategoryGroup()
        {
            return new CategoryGroup { Id = -1 };
        }

        public async Task<List<ProjectionField>> GetProjectionFieldsAsync()
        {
            var dataTable = await inventoryDataAccess.GetProjectionFieldsAsync();
            return dataTable.ToList<ProjectionField>();
        }

        public async Task<List<CategoryGroup>> GetCategoryGroupsAsync()
        {
            var dataTable = await inventoryDataAccess.GetCategoryGroupsAsync();
            return dataTable.ToList<CategoryGroup>();
        }

        public async Task<List<Category>> GetCategoriesForStoreAsync(int storeId)
        {
            var dataTable = await inventoryDataAccess.GetCategoriesForStoreAsync(storeId);
            return dataTable.ToList<Category>();
        }

        public async Task<List<Category>> GetAllCategoriesAsync()
        {
            var dataTable = await inventoryDataAccess.GetAllCategoriesAsync();
            return dataTable.ToList<Category>();
        }

        public async Task<Category> GetCategoryByCateogryNameAsync(string categoryName)
        {
            var dataTable = await inventoryDataAccess.GetCategoryByCategoryNameAsync(categoryName);
            // FirstOrDefault gives null when no category has that name, and the first row when
            // several do.
            return dataTable.ToList<Category>().FirstOrDefault();
        }

        public async Task<CategoryGroup> GetCategoryGroupByGroupNameAsync(string groupName)
        {
            var dataTable = await inventoryDataAccess.GetCategoryGroupByGroupNameAsync(groupName);
            // Same null-or-first rule as the category lookup above.
            return dataTable.ToList<CategoryGroup>().FirstOrDefault();
        }

        public async Task<List<Category>> GetCategoriesForGroupAsync(int storeId, int groupId)
        {
            var dataTable = await inventoryDataAccess.GetCategoriesForGroupAsync(storeId, groupId);
            return dataTable.ToList<Category>();
        }

        public async Task<List<GmSalesEntry>> GetSalesEntriesForProjectionAsync(int storeId, int month, int year)
        {
            // The caller supplies store, month and year; the month count is fixed by
            // Constants.OTB_MONTHS_COUNT.
            var dataTable = await inventoryDataAccess.GetSalesEntriesForProjectionAsync(storeId, month, year, Constants.OTB_MONTHS_COUNT);
            return dataTable.ToList<GmSalesEntry>();
        }

        public async Task<int> GetGmSalesIdAsync(int storeId, int month, int year)
        {
            var dataTable = await inventoryDataAccess.GetGmSalesIdAsync(storeId, month, year);
            // Reads the first column of the first row. An empty result throws when Rows[0] is
            // indexed, and a DBNull value makes Convert.ToInt32 throw.
            return Convert.ToInt32(dataTable.Rows[0][0]);
        }

        public async Task<GmSalesEntry> GetGmSalesEntryAsync(int storeId, int month, int year)
        {
            var dataTable = await inventoryDataAccess.GetGmSalesEntryAsync(storeId, month, year);
            return dataTable.ToList<GmSalesEntry>().FirstOrDefault();
        }

        public async Task<GmSalesEntry> GetGmSalesEntryAsync(int salesId)
        {
            var dataTable = await inventoryDataAccess.GetGmSalesEntryAsync(salesId);
            // Looks up by the sales record id instead of store, month and year; returns null when
            // no row matches.
            return dataTable.ToList<GmSalesEntry>().FirstOrDefault();
        }

        /// <summary>
        /// Returns the DataTable unmapped, so callers read its columns directly; the same holds for
        /// the other OTB and projection reads that return a DataTable.
        /// </summary>
        public async Task<DataTable> GetInventoryEntryDataAsync(int storeId, int month, int year)
        {
            return await inventoryDataAccess.GetInventoryEntryDataAsync(storeId, month, year);
        }

        /// <summary>
        /// The field's name and default value travel to the query inside the DTO, so
        /// projectionField must not be null, or building the DTO throws NullReferenceException.
        /// </summary>
        public async Task<DataTable> GetCategorywiseProjectionDataAsync(int storeId, int month, int year, ProjectionField projectionField)
        {
            var projectionRetrievalDto = new ProjectionRetrievalDto
            {
                StoreId = storeId,
                Month = month,
                Year = year,
                NumberOfMonths = Constants.OTB_MONTHS_COUNT,
                ProjectionFieldName = projectionField.FieldName,
                DefaultProjectionValue = projectionField.DefaultValue
            };
            return await inventoryDataAccess.GetCategorywiseProjectionDataAsync(projectionRetrievalDto);
        }

        /// <summary>
        /// Each result set of the returned DataSet becomes one list item, in the order the query
        /// produced them.
        /// </summary>
        public async Task<List<DataTable>> GetGmDefconDataAsync(int storeId, int month, int year)
        {
            var dataSet = await inventoryDataAccess.GetGmDefconDataAsync(storeId, month, year);
            return dataSet.Tables.Cast<DataTable>().ToList();
        }

        public async Task<DataTable> GetOtbDataForCategoryAsync(int storeId, int month, int year, int categoryId)
        {
            return await inventoryDataAccess.GetOtbDataForCategoryAsync(GetOtbDataRetrievalDto(storeId, month, year, categoryId));
        }

        /// <summary>
        /// Seasonality reads take a year only and no month count, unlike the other OTB reads.
        /// </summary>
        public async Task<DataTable> GetOtbSeasonalityDataForCategoryAsync(int storeId, int categoryId, int year)
        {
            return await inventoryDataAccess.GetOtbSeasonalityDataForCategoryAsync(storeId, categoryId, year);
        }

        public async Task<DataTable> GetOtbSeasonalityDataForGroupAsync(int storeId, int groupId, int year)
        {
            return await inventoryDataAccess.GetOtbSeasonalityDataForGroupAsync(storeId, groupId, year);
        }

        public async Task<DataTable> GetOtbDepartmentWideDataAsync(int storeId, int month, int year)
        {
            return await inventoryDataAccess.GetOtbDepartmentWideDataAsync(storeId, month, year, Constants.OTB_MONTHS_COUNT);
        }

        /// <summary>
        /// Parameters arrive as group, month, year, store but are reordered for the helper, which
        /// takes store first; swapped arguments at a call site would still compile, since all are
        /// int.
        /// </summary>
        public async Task<DataTable> GetOtbPrimaryAggregatedDataForGroupAsync(int groupId, int month, int year, int storeId)
        {
            return await inventoryDataAccess.GetOtbPrimaryAggregatedDataForGroupAsync(GetOtbDataRetrievalDto(storeId, month, year, groupId));
        }

        /// <summary>
        /// Makes two round trips: first the group's categories for the store are read, then only
        /// their ids go to the secondary query along with the given sales ids. An empty group sends
        /// an empty id list.
        /// </summary>
        public async Task<List<DataTable>> GetOtbSecondaryAggregatedDataForGroupAsync(int storeId, int groupId, List<int> salesIds)
        {
            var categories = await GetCategoriesForGroupAsync(storeId, groupId);
            var dataSet = await inventoryDataAccess.GetOtbSecondaryAggregatedDataForGroupAsync(categories.Select(c => c.Id).ToList(), salesIds);
            return dataSet.Tables.Cast<DataTable>().ToList();
        }

        public async Task<List<DataTable>> GetOtbSummaryDataAsync(int storeId, int month, int year)
        {
            var dataSet = await inventoryDataAccess.GetOtbSummaryDataAsync(storeId, month, year);
            return dataSet.Tables.Cast<DataTable>().ToList();
        }

        #endregion

        #region [ Setters ]

        public async Task CreateGmSalesRecordsAsync(int storeId, int month, int year, int numberOfMonths)
        {
            await inventoryDataAccess.CreateGmSalesRecordsAsync(storeId, month, year, numberOfMonths);
        }

        public async Task CreateGmSalesDataRecordsAsync(GmSalesDataCreationDto gmSalesDataCreationDto)
        {
            await inventoryDataAccess.CreateGmSalesDataRecordsAsync(gmSalesDataCreationDto);
        }

        public async Task SaveInventoryDataAsync(List<GmSalesDataEntry> gmSalesDataEntries, GmSalesEntry gmSalesEntry)
        {
            await inventoryDataAccess.SaveInventoryDataAsync(gmSalesDataEntries, gmSalesEntry);
        }

        public async Task SaveInventoryProjectionDataAsync(List<GmSalesProjection> gmSalesProjections)
        {
            await inventoryDataAccess.SaveInventoryProjectionDataAsync(gmSalesProjections);
        }

        public async Task SaveOtbSalesDataAsync(List<GmSalesDataEntry> otbSalesDataEntries)
        {
            await inventoryDataAccess.SaveOtbSalesDataAsync(otbSalesDataEntries);
        }

        /// <summary>
        /// Save calls forward the object as is, and no validation happens here; the category and
        /// group validators built in Bootstrapper are separate objects.
        /// </summary>
        public async Task SaveCategoryAsync(Category category)
        {
            await inventoryDataAccess.SaveCategoryAsync(category);
        }

        public async Task SaveCategoryGroupAsync(CategoryGroup categoryGroup)
        {
            await inventoryDataAccess.SaveCategoryGroupAsync(categoryGroup);
        }

        public async Task SaveCategoryGroupAssignmentsAsync(int groupId, List<Category> categories)
        {
            await inventoryDataAccess.SaveCategoryGroupAssignmentsAsync(groupId, categories);
        }

        #endregion

        /// <summary>
        /// Shared by the category and group OTB reads, so both send the same month count and the
        /// same projected increase, margin and turns defaults; CategoryOrGroupId holds whichever id
        /// the caller passed.
        /// </summary>
        private OtbDataRetrievalDto GetOtbDataRetrievalDto(int storeId, int month, int year, int categoryOrGroupId)
        {
            return new OtbDataRetrievalDto
            {
                StoreId = storeId,
                Month = month,
                Year = year,
                NumberOfMonths = Constants.OTB_MONTHS_COUNT,
                CategoryOrGroupId = categoryOrGroupId,
                ProjectedIncreaseDefault = Constants.OTB_PROJECTED_INCREASE_DEFAULT,
                ProjectedMarginDefault = Constants.OTB_PROJECTED_MARGIN_DEFAULT,
                ProjectedTurnsDefault = Constants.OTB_PROJECTED_TURNS_DEFAULT
            };
        }
    }
}
