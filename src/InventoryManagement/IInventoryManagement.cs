using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace RalleVik.InventoryManagement
{
    #region [ DataAccess Class ]

    /// <summary>
    /// Interface to declare methods that are required to be implemented by data access class.
    /// </summary>
    public interface IInventoryDataAccess
    {
        /// <summary>
        /// Creates GM sales data records.
        /// </summary>
        /// <param name="gmSalesDataCreationDto">A data transfer object to carry user-specified record creation inputs.</param>
        /// <returns>Task marked async.</returns>
        Task CreateGmSalesDataRecordsAsync(GmSalesDataCreationDto gmSalesDataCreationDto);

        /// <summary>
        /// Creates records for inventory sales for the given month and next 17 months.
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="month">Month id.</param>
        /// <param name="year">Year.</param>
        /// <param name="numberOfMonths">Number of months to go over. (includes the given month)</param>
        /// <returns></returns>
        Task CreateGmSalesRecordsAsync(int storeId, int month, int year, int numberOfMonths);

        /// <summary>
        /// Gets all the master projection fields of inventory.
        /// </summary>
        /// <returns>Projection fields as DataTable.</returns>
        Task<DataTable> GetProjectionFieldsAsync();

        /// <summary>
        /// Gets all the category groups.
        /// </summary>
        /// <returns>Category groups as DataTable</returns>
        Task<DataTable> GetCategoryGroupsAsync();

        /// <summary>
        /// Gets all the categories.
        /// </summary>
        /// <returns>Categories as DataTable</returns>
        Task<DataTable> GetAllCategoriesAsync();

        /// <summary>
        /// Gets inventory entry data for gven store, month, year
        /// </summary>
        /// <param name="storeId">Store id</param>
        /// <param name="month">Month id</param>
        /// <param name="year">Year</param>
        /// <returns>Inventory entry data as DataTable.</returns>
        Task<DataTable> GetInventoryEntryDataAsync(int storeId, int month, int year);

        /// <summary>
        /// Gets inventory projection data for given store, month, year.
        /// </summary>
        /// <param name="storeId">Store id</param>
        /// <param name="month">Month id</param>
        /// <param name="year">Year</param>
        /// <param name="numberOfMonths">Number of months to go over. (includes the given month)</param>
        /// <returns></returns>
        Task<DataTable> GetSalesEntriesForProjectionAsync(int storeId, int month, int year, int numberOfMonths);

        /// <summary>
        /// Gets all the categories for the given store.
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <returns>Categories as DataTable</returns>
        Task<DataTable> GetCategoriesForStoreAsync(int storeId);

        /// <summary>
        /// Gets a category by the category name.
        /// </summary>
        /// <param name="categoryName">Category name.</param>
        /// <returns>Categories as DataTable</returns>
        Task<DataTable> GetCategoryByCategoryNameAsync(string categoryName);

        /// <summary>
        /// Gets a category group by group name.
        /// </summary>
        /// <param name="groupName">category group name.</param>
        /// <returns>Category Groups as DataTable.</returns>
        Task<DataTable> GetCategoryGroupByGroupNameAsync(string groupName);

        /// <summary>
        /// Gets all the categories for the given store and category group.
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="groupId">Category group id.</param>
        /// <returns>Categories as DataTable</returns>
        Task<DataTable> GetCategoriesForGroupAsync(int storeId, int groupId);

        /// <summary>
        /// Gets inventory month details using the month id.
        /// </summary>
        /// <param name="salesId">Sales id</param>
        /// <returns>Month data as DataTable</returns>
        Task<DataTable> GetGmSalesEntryAsync(int salesId);

        /// <summary>
        /// Gets inventory month id using the year-month combo
        /// </summary>
        /// <param name="storeId">Store id</param>
        /// <param name="month">Month id</param>
        /// <param name="year">Year</param>
        /// <returns>Month data as DataTable</returns>
        Task<DataTable> GetGmSalesIdAsync(int storeId, int month, int year);

        /// <summary>
        /// Gets inventory month details using the year-month combo.
        /// </summary>
        /// <param name="storeId">Store id</param>
        /// <param name="month">Mont id.</param>
        /// <param name="year">Year.</param>
        /// <returns>Month data as DataTable</returns>
        Task<DataTable> GetGmSalesEntryAsync(int storeId, int month, int year);

        /// <summary>
        /// Gets the projections field as a grid filled with projection data for all categories.
        /// </summary>
        /// <param name="projectionRetrievalDto">Projection retrieval dto.</param>
        /// <returns>Projections grid as DataTable.</returns>
        Task<DataTable> GetCategorywiseProjectionDataAsync(ProjectionRetrievalDto projectionRetrievalDto);

        /// <summary>
        /// Gets all the data required to build DEFCON reports.
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="month">Month id</param>
        /// <param name="year">Year</param>
        /// <returns></returns>
        Task<DataSet> GetGmDefconDataAsync(int storeId, int month, int year);

        /// <summary>
        /// Gets the OTB calculations data for the given category entry
        /// </summary>
        /// <param name="otbSalesDataRetrievalDto">OTB sales retrieval DTO.</param>
        /// <returns>OTB data for the given month as data table</returns>
        Task<DataTable> GetOtbDataForCategoryAsync(OtbDataRetrievalDto otbSalesDataRetrievalDto);

        /// <summary>
        /// Gets the OTB seasonality data for the given category.
        /// </summary>
        /// <param name="storeId">Store Id</param>
        /// <param name="categoryId">Category Id</param>
        /// <param name="year">Year</param>
        /// <returns>Seasonality data as DataTable.</returns>
        Task<DataTable> GetOtbSeasonalityDataForCategoryAsync(int storeId, int categoryId, int year);

        /// <summary>
        /// Gets the OTB seasonality data for the given group.
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="groupId">Group Id</param>
        /// <param name="year">Year</param>
        /// <returns>Seasonality data as DataTable.</returns>
        Task<DataTable> GetOtbSeasonalityDataForGroupAsync(int storeId, int groupId, int year);

        /// <summary>
        /// Gets the OTB data for the given department for the month.
        /// </summary>
        /// <param name="storeId">Store Id</param>
        /// <param name="month">Month id</param>
        /// <param name="year">Year</param>
        /// <param name="numberOfMonths">Number of months to go over. (includes the given month)</param>
        /// <returns>Seasonal sales trend as DataTable</returns>
        Task<DataTable> GetOtbDepartmentWideDataAsync(int storeId, int month, int year, int numberOfMonths);

        /// <summary>
        /// Gets the OTB Primary aggregated data for the given Store, Group, Month.
        /// </summary>
        /// <param name="otbSalesDataRetrievalDto">OTB sales retrieval DTO.</param>
        /// <returns>OTB primary aggregated data.</returns>
        Task<DataTable> GetOtbPrimaryAggregatedDataForGroupAsync(OtbDataRetrievalDto otbSalesDataRetrievalDto);

        /// <summary>
        /// Gets the OTB secondary aggregated data for the given Store, month and categories.
        /// </summary>
        /// <param name="categoryIds">Category ids to retrieve data for.</param>
        /// <param name="salesIds">Sales ids for the required gm_sales_ids.</param>
        /// <returns>OTB secondary aggregated data.</returns>
        Task<DataSet> GetOtbSecondaryAggregatedDataForGroupAsync(List<int> categoryIds, List<int> salesIds);

        /// <summary>
        /// Gets the OTB summary data for all categories for the given year-month
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="monthId">Month id.</param>
        /// <param name="yearId">Year id.</param>
        /// <returns>Summary of OTB calculations and data as different data sets.</returns>
        Task<DataSet> GetOtbSummaryDataAsync(int storeId, int monthId, int yearId);

        /// <summary>
        /// Saves inventory data and projections.
        /// </summary>
        /// <param name="gmSalesDataEntries">Inventory sales data entries to save.</param>
        /// <param name="gmSalesEntry">Inventory sales entry to save.</param>
        /// <returns></returns>
        Task SaveInventoryDataAsync(List<GmSalesDataEntry> gmSalesDataEntries, GmSalesEntry gmSalesEntry);

        /// <summary>
        /// Saves inventory projections only.
        /// </summary>
        /// <param name="gmSalesProjections">Inventory projection entries.</param>
        /// <returns>Task marked async.</returns>
        Task SaveInventoryProjectionDataAsync(List<GmSalesProjection> gmSalesProjections);

        /// <summary>
        /// Saves OTB sales data.
        /// </summary>
        /// <param name="otbSalesDataEntries">OTB sales data to save.</param>
        /// <returns></returns>
        Task SaveOtbSalesDataAsync(List<GmSalesDataEntry> otbSalesDataEntries);

        /// <summary>
        /// Saves a category.
        /// </summary>
        /// <param name="category">Category to save.</param>
        /// <returns></returns>
        Task SaveCategoryAsync(Category category);

        /// <summary>
        /// Saves a category group.
        /// </summary>
        /// <param name="categoryGroup">Category group to save.</param>
        /// <returns></returns>
        Task SaveCategoryGroupAsync(CategoryGroup categoryGroup);

        /// <summary>
        /// Assigns the given categories to the given group.
        /// </summary>
        /// <param name="groupId">Category group id.</param>
        /// <param name="categories">Category list.</param>
        /// <returns></returns>
        Task SaveCategoryGroupAssignmentsAsync(int groupId, List<Category> categories);
    }

    #endregion

    #region [ Service Class ]
    /// <summary>
    /// Interface to declare methods that are required to be implemented by service class.
    /// </summary>
    public interface IInventoryManagementService
    {
        #region [ General ]

        /// <summary>
        /// Gets a new category instance.
        /// </summary>
        /// <returns>New category instance</returns>
        Category GetNewCategory();

        /// <summary>
        /// Gets a new category group instance.
        /// </summary>
        /// <returns>New category group instance</returns>
        CategoryGroup GetNewCategoryGroup();

        /// <summary>
        /// Gets all the projection fields from the system.
        /// </summary>
        /// <returns>Projection fields as a list of entities,</returns>
        Task<List<ProjectionField>> GetProjectionFieldsAsync();

        /// <summary>
        /// Gets all the category groups.
        /// </summary>
        /// <returns>Category group list</returns>
        Task<List<CategoryGroup>> GetCategoryGroupsAsync();

        /// <summary>
        /// Gets all the categories for the given store.
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <returns>Categories for the given store.</returns>
        Task<List<Category>> GetCategoriesForStoreAsync(int storeId);

        /// <summary>
        /// Gets all the categories.
        /// </summary>
        /// <returns>Categories a list.</returns>
        Task<List<Category>> GetAllCategoriesAsync();

        /// <summary>
        /// Gets a category by the category name.
        /// </summary>
        /// <param name="categoryName">Category name.</param>
        /// <returns>All the categories with the given name.</returns>
        Task<Category> GetCategoryByCateogryNameAsync(string categoryName);

        /// <summary>
        /// Gets a category group by group name.
        /// </summary>
        /// <param name="groupName">category group name.</param>
        /// <returns>Matching category groups for the given name.</returns>
        Task<CategoryGroup> GetCategoryGroupByGroupNameAsync(string groupName);

        /// <summary>
        /// Gets all the categories for the given store and category group.
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="groupId">Category group id.</param>
        /// <returns>Matching categories for the given store and group ids.</returns>
        Task<List<Category>> GetCategoriesForGroupAsync(int storeId, int groupId);

        /// <summary>
        /// Gets sales entries with projections for all months.
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="month">Month id.</param>
        /// <param name="year">Year</param>
        /// <returns>Record creation status.</returns>
        Task<List<GmSalesEntry>> GetSalesEntriesForProjectionAsync(int storeId, int month, int year);

        /// <summary>
        /// Gets month id (if exists) for the given year and month. If not creates a new month and returns the newly created month id.
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="month">Month id</param>
        /// <param name="year">Year</param>
        /// <returns>Month id for the year and month id combination</returns>
        Task<int> GetGmSalesIdAsync(int storeId, int month, int year);

        /// <summary>
        /// Gets months details using the year month combo
        /// </summary>
        /// <param name="storeId">Store id</param>
        /// <param name="month">Month id</param>
        /// <param name="year">Year</param>
        /// <returns>Months data as MonthEntry object</returns>
        Task<GmSalesEntry> GetGmSalesEntryAsync(int storeId, int month, int year);

        /// <summary>
        /// Gets month details using the month id
        /// </summary>
        /// <param name="salesId">Sales id</param>
        /// <returns>Month data as MonthEntry object</returns>
        Task<GmSalesEntry> GetGmSalesEntryAsync(int salesId);

        /// <summary>
        /// Gets inventory entry data for the specified params.
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="month">Month id.</param>
        /// <param name="year">Year.</param>
        /// <returns>Inventory data as DataTable.</returns>
        Task<DataTable> GetInventoryEntryDataAsync(int storeId, int month, int year);

        /// <summary>
        /// Gets the projections field as a grid filled with projection data for all categories.
        /// </summary>
        /// <param name="storeId">Store Id</param>
        /// <param name="month">Month id</param>
        /// <param name="year">Year id</param>
        /// <param name="projectionField">Projection field to get data for.</param>
        /// <returns>Projections grid as DataTable.</returns>
        Task<DataTable> GetCategorywiseProjectionDataAsync(int storeId, int month, int year, ProjectionField projectionField);

        /// <summary>
        /// Gets all the data required to build DEFCON reports.
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="month">Month id</param>
        /// <param name="year">Year</param>
        /// <returns>Defcon data as a list of DataTable.</returns>
        Task<List<DataTable>> GetGmDefconDataAsync(int storeId, int month, int year);

        /// <summary>
        /// Gets the OTB category data for the given category entry
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="month">Month id</param>
        /// <param name="year">Year id</param>
        /// <param name="categoryId">Category id</param>
        /// <returns>OTB data for the given month as data table</returns>
        Task<DataTable> GetOtbDataForCategoryAsync(int storeId, int month, int year, int categoryId);

        /// <summary>
        /// Gets the OTB seasonality data for the given category.
        /// </summary>
        /// <param name="storeId">Store id</param>
        /// <param name="categoryId">Category Id</param>
        /// <param name="year">Year</param>
        /// <returns>Seasonality data as DataTable.</returns>
        Task<DataTable> GetOtbSeasonalityDataForCategoryAsync(int storeId, int categoryId, int year);

        /// <summary>
        /// Gets the OTB seasonality data for the given group.
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="groupId">Group Id</param>
        /// <param name="year">Year</param>
        /// <returns>Seasonality data as DataTable.</returns>
        Task<DataTable> GetOtbSeasonalityDataForGroupAsync(int storeId, int groupId, int year);

        /// <summary>
        /// Gets the OTB data for the given department for the month.
        /// </summary>
        /// <param name="storeId">Store Id</param>
        /// <param name="month">Month id</param>
        /// <param name="year">Year</param>
        /// <returns>Seasonal sales trend as DataTable</returns>
        Task<DataTable> GetOtbDepartmentWideDataAsync(int storeId, int month, int year);

        /// <summary>
        /// Gets the OTB primary aggregated data for the given Store, Group, Month.
        /// </summary>
        /// <param name="groupId">Group id.</param>
        /// <param name="month">Month id.</param>
        /// <param name="year">Year.</param>
        /// <param name="storeId">Store Id</param>
        /// <returns>OTB aggregated data.</returns>
        Task<DataTable> GetOtbPrimaryAggregatedDataForGroupAsync(int groupId, int month, int year, int storeId);

        /// <summary>
        /// Gets the OTB secondary aggregated data for the given Store, group and sales.
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="groupId">Group id.</param>
        /// <param name="salesIds">Sales ids to retrieve data for.</param>
        /// <returns>OTB aggregated data.</returns>
        Task<List<DataTable>> GetOtbSecondaryAggregatedDataForGroupAsync(int storeId, int groupId, List<int> salesIds);

        /// <summary>
        /// Gets the OTB summary data for all categories for the given year-month
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="month">Month id.</param>
        /// <param name="year">Year id.</param>
        /// <returns>Summary of OTB calculations and data as different data tables.</returns>
        Task<List<DataTable>> GetOtbSummaryDataAsync(int storeId, int month, int year);
        #endregion

        #region [ Setters ]

        /// <summary>
        /// Creates inventory records for each month in the 18 month period
        /// starting with the specified month
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="month">Month id.</param>
        /// <param name="year">Year.</param>
        /// <param name="numberOfMonths">Number of months to go over. (includes the given month)</param>
        /// <returns>Record creation status.</returns>
        Task CreateGmSalesRecordsAsync(int storeId, int month, int year, int numberOfMonths);

        /// <summary>
        /// Creates GM sales data records.
        /// </summary>
        /// <param name="gmSalesDataCreationDto">A data transfer object to carry user-specified record creation inputs.</param>
        /// <returns>Task marked async.</returns>
        Task CreateGmSalesDataRecordsAsync(GmSalesDataCreationDto gmSalesDataCreationDto);

        /// <summary>
        /// Saves inventory data and projections.
        /// </summary>
        /// <param name="gmSalesDataEntries">Inventory sales data entries to save.</param>
        /// <param name="gmSalesEntry">Inventory sales entry to save.</param>
        /// <returns></returns>
        Task SaveInventoryDataAsync(List<GmSalesDataEntry> gmSalesDataEntries, GmSalesEntry gmSalesEntry);

        /// <summary>
        /// Saves inventory projections only.
        /// </summary>
        /// <param name="gmSalesProjections">Inventory projection entries.</param>
        /// <returns>Task marked async.</returns>
        Task SaveInventoryProjectionDataAsync(List<GmSalesProjection> gmSalesProjections);

        /// <summary>
        /// Saves OTB sales data.
        /// </summary>
        /// <param name="otbSalesDataEntries">OTB sales data to save.</param>
        /// <returns></returns>
        Task SaveOtbSalesDataAsync(List<GmSalesDataEntry> otbSalesDataEntries);

        /// <summary>
        /// Saves a category.
        /// </summary>
        /// <param name="category">Category to save.</param>
        /// <returns></returns>
        Task SaveCategoryAsync(Category category);

        /// <summary>
        /// Saves a category group.
        /// </summary>
        /// <param name="categoryGroup">Category group to save.</param>
        /// <returns></returns>
        Task SaveCategoryGroupAsync(CategoryGroup categoryGroup);

        /// <summary>
        /// Assigns the given categories to the given group.
        /// </summary>
        /// <param name="groupId">Category group id.</param>
        /// <param name="categories">Category list.</param>
        /// <returns></returns>
        Task SaveCategoryGroupAssignmentsAsync(int groupId, List<Category> categories);
        #endregion
    }

    #endregion
}
