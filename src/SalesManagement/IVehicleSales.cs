using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace RalleVik.SalesManagement
{
    #region [ DataAccess Class ]
    /// <summary>
    /// Interface declaration for Vehicle Sales data access class.
    /// </summary>
    public interface IVehicleDataAccess
    {
        /// <summary>
        /// Gets the storewise analytics data. This loads the analytics data table with sales and finance sales count across different periods.
        /// </summary>
        /// <param name="fromDate">Date range start date.</param>
        /// <param name="toDate">Date range end date.</param>
        /// <param name="prevYearFromDate">Same range dates from the year equivalent of fromDate.</param>
        /// <param name="prevYearToDate">Same range dates from the year equivalent of toDate.</param>
        /// <returns>Sales data as a data set.</returns>
        Task<DataSet> GetStorewiseAnalyticsTableDataAsync(DateTime fromDate, DateTime toDate, DateTime prevYearFromDate, DateTime prevYearToDate);

        /// <summary>
        /// Gets the storewise analytics data for the chart bindings. This loads the analytics data table with total sales count and gp across different periods.
        /// </summary>
        /// <param name="fromDate">Date range start date.</param>
        /// <param name="toDate">Date range end date.</param>
        /// <param name="prevYearFromDate">Same range dates from the year equivalent of fromDate.</param>
        /// <param name="prevYearToDate">Same range dates from the year equivalent of toDate.</param>
        /// <returns>Sales data as a data set.</returns>
        Task<DataSet> GetStorewiseAnalyticsChartDataAsync(DateTime fromDate, DateTime toDate, DateTime prevYearFromDate, DateTime prevYearToDate);

        /// <summary>
        /// Gets the VHS sales data for the given date range for the given store.
        /// </summary>
        /// <param name="storeId">Store id to search for.</param>
        /// <param name="fromDate">Date range start date.</param>
        /// <param name="toDate">Date range end date.</param>
        /// <returns>Sales data as a data set.</returns>
        Task<DataSet> GetVehicleSalesDataAsync(int storeId, DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the given sales entry. 
        /// </summary>
        /// <param name="entryId">Entry id.</param>
        /// <returns>Sales entry.</returns>
        Task<DataTable> GetVehicleSalesEntryAsync(int entryId);

        /// <summary>
        /// Gets the consolidated sales data.
        /// </summary>
        /// <param name="fromDate">Date range start date.</param>
        /// <param name="toDate">Date range end date.</param>
        /// <returns>Consolidated sales data as a datatable.</returns>
        Task<DataTable> GetConsolidatedSalesDataAsync(DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the consolidated finance data.
        /// </summary>
        /// <param name="fromDate">Date range start date.</param>
        /// <param name="toDate">Date range end date.</param>
        /// <returns>Consolidated finance data as a datatable.</returns>
        Task<DataTable> GetConsolidatedFinanceDataAsync(DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the raw sales leaderboard data.
        /// </summary>
        /// <param name="fromDate">Date Range From date</param>
        /// <param name="toDate">Date Range From date</param>
        /// <returns>Sales Management Entry</returns>
        Task<DataTable> GetSalesLeaderboardDataAsync(DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the raw finance leaderboard data.
        /// </summary>
        /// <param name="fromDate">Date Range From date</param>
        /// <param name="toDate">Date Range From date</param>
        /// <returns>Sales Management Entry</returns>
        Task<DataTable> GetFinanceLeaderboardDataAsync(DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the vehicle gp reports.
        /// </summary>
        /// <param name="storeId">store id</param>
        /// <param name="fromDate">Date range start date.</param>
        /// <param name="toDate">Date range end date.</param>
        /// <param name="saleType">Type of sale to retrieve records,</param>
        /// <returns>Vehicle GP reports.</returns>
        Task<DataTable> GetVehicleGpDetailsAsync(int storeId, DateTime fromDate, DateTime toDate, string saleType);

        /// <summary>
        /// Gets the specified CIT alert messages.
        /// </summary>
        /// <param name="salesId">Sales entry id to get messages for.</param>
        /// <returns></returns>
        Task<DataTable> GetCitAlertMessagesAsync(int salesId);

        /// <summary>
        /// Gets VHS sales data for the given store and date range
        /// </summary>
        /// <param name="storeId">Store id to get data for</param>
        /// <param name="fromDate">Range start date to search.</param>
        /// <param name="toDate">Range end date to search.</param>
        /// <param name="includeAllIncomplete">Flag for including incomplete entries.</param>
        /// <param name="includeCompleted">Flag for including completed entries.</param>
        /// <returns>Sales entries for the given date range.</returns>
        Task<DataTable> GetCitSalesDataAsync(int storeId, DateTime fromDate, DateTime toDate, bool includeAllIncomplete, bool includeCompleted);

        /// <summary>
        /// Gets the commission drilldown for the given sales person.
        /// </summary>
        /// <param name="salespersonGivenId">Salespersons employee given id.</param>
        /// <param name="storeId">Store id to consider.</param>
        /// <param name="fromDate">Range start date.</param>
        /// <param name="toDate">Range end date.</param>
        /// <returns>Date range commission drilldown as a data table.</returns>
        Task<DataTable> GetCommissionDrilldownForSalesPersonAsync(string salespersonGivenId, int storeId, DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the leaderboard data.
        /// </summary>
        /// <param name="fromDate">Date Range From date</param>
        /// <param name="toDate">Date Range From date</param>
        /// <returns>Sales Management Entry</returns>
        Task<DataSet> GetLeaderboardDataAsync(DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the commission report data.
        /// </summary>
        /// <param name="fromDate">Range start date.</param>
        /// <param name="toDate">Range end date.</param>
        /// <param name="storeId">Store id.</param>
        /// <returns>Commission data.</returns>
        Task<DataSet> GetCommissionDetailsAsync(DateTime fromDate, DateTime toDate, int storeId);

        /// <summary>
        /// Saves vehicle sales record.
        /// </summary>
        /// <param name="vehicleSalesEntry">Vehicle sales entry to save.</param>
        /// <remarks>Service uses the Id of the sales entry object to determine if the entry is new or existing</remarks>
        /// <returns>Async task object</returns>
        Task SaveVehicleSalesEntryAsync(VehicleSalesEntry vehicleSalesEntry);
        
        /// <summary>
        /// Deletes vehicle sales entry for the given entry id.
        /// </summary>
        /// <param name="entryId">Vehicle sales entry id to delete</param>
        /// <returns>Async task object</returns>
        Task DeleteVehicleSalesEntryAsync(int entryId);

        /// <summary>
        /// Gets the daily sales data for the given conditions.
        /// </summary>
        /// <param name="salesDate">Sales entry date</param>
        /// <param name="storeId">Store id.</param>
        /// <param name="deptId">Department id.</param>
        /// <returns>Sales data as a data set.</returns>
        Task <DataSet> GetDailySalesDataAsync(DateTime salesDate, int storeId, int deptId);

        /// <summary>
        /// Saves daily sales entries.
        /// </summary>
        /// <param name="dailySalesEntries">Daily sales entries to save.</param>
        /// <returns>Async task object</returns>
        Task SaveDailySalesAsync(List<DailySalesEntry> dailySalesEntries);

        /// <summary>
        /// Saves the CIT sales entry.
        /// </summary>
        /// <param name="citSalesEntry">CIT sales entry to save.</param>
        /// <returns>Async task object</returns>
        Task SaveCitSalesEntryAsync(CitSalesEntry citSalesEntry);

        /// <summary>
        /// Saves the CIT alert message.
        /// </summary>
        /// <param name="citAlertMessage">CIT alert message to save.</param>
        /// <returns>Async task object</returns>
        Task SaveCitAlertMessageAsync(CitAlertMessage citAlertMessage);

        /// <summary>
        /// Resolves the given CIT alert message.
        /// </summary>
        /// <param name="citAlertMessage">CIT alert message.</param>
        /// <returns>Async task object</returns>
        Task ResolveCitAlertMessageAsync(CitAlertMessage citAlertMessage);
    }

    #endregion

    #region [ Service Class ]
    /// <summary>
    /// Interface declaration for the Vehicle Sales Service class.
    /// </summary>
    public interface IVehicleSalesService
    {
        #region [ Getters ]

        /// <summary>
        /// Gets the storewise analytics chart data. This loads the analytics data table with total sales count and gp across different periods.
        /// </summary>
        /// <returns>Sales data as a data set.</returns>
        Task<List<DataTable>> GetStorewiseAnalyticsChartDataAsync();

        /// <summary>
        /// Gets the storewise analytics data. This loads the analytics data table with sales and finance sales count across different periods.        
        /// </summary>
        /// <returns>Sales data as a data set.</returns>
        Task<List<DataTable>> GetStorewiseAnalyticsTableDataAsync();

        /// <summary>
        /// Gets a new instance of <see cref="VehicleSalesEntry"/> for the given store.
        /// </summary>
        /// <param name="storeId">Store id</param>
        /// <param name="storeName">Store name</param>
        /// <returns>New Sales entry instance</returns>
        VehicleSalesEntry GetNewSalesEntry(int storeId, string storeName);

        /// <summary>
        /// Gets all the VHS sales data for the given date range and the given store.
        /// </summary>
        /// <param name="storeId">Store id to get data for</param>
        /// <param name="fromDate">Range start date to search.</param>
        /// <param name="toDate">Range end date to search.</param>
        /// <returns>Shared sales data as datatables.</returns>
        Task<List<DataTable>> GetVehicleSalesDataAsync(int storeId, DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the sales entry data for a given entry id.
        /// </summary>
        /// <param name="entryId">Sales entry id.</param>
        /// <returns>Sales Data.</returns>
        Task<VehicleSalesEntry> GetVehicleSalesEntryAsync(int entryId);

        /// <summary>
        /// Gets the CIT sales entry.
        /// </summary>
        /// <param name="entryId">Sales entry id.</param>
        /// <returns>CIT sales entry.</returns>
        Task<CitSalesEntry> GetCitSalesEntryAsync(int entryId);

        /// <summary>
        /// Gets sales and GP data for all employees for the given period.
        /// </summary>
        /// <param name="fromDate">Date range start date.</param>
        /// <param name="toDate">Date range end date.</param>
        /// <returns>Sales report and gp data as DataTable.</returns>
        Task<DataTable> GetConsolidatedSalesDataAsync(DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets finance and GP data for all employees for the given period.
        /// </summary>
        /// <param name="fromDate">Date range start date.</param>
        /// <param name="toDate">Date range end date.</param>
        /// <returns>Payroll report and gp data as DataTable.</returns>
        Task<DataTable> GetConsolidatedFinanceDataAsync(DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the sales leaderboard data.
        /// </summary>
        /// <param name="fromDate">Date Range From date</param>
        /// <param name="toDate">Date Range From date</param>
        /// <returns>Sales Management Entry</returns>
        Task<DataTable> GetSalesLeaderboardMasterDataAsync(DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the salesperson data for the leaderboard.
        /// </summary>
        /// <param name="fromDate">Date Range From date</param>
        /// <param name="toDate">Date Range From date</param>
        /// <returns>Sales Management Entry</returns>
        Task<DataTable> GetLeaderboardSalespersonDataAsync(DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the sales leaderboard data.
        /// </summary>
        /// <param name="fromDate">Date Range From date</param>
        /// <param name="toDate">Date Range From date</param>
        /// <returns>Sales Management Entry</returns>
        Task<DataTable> GetFinanceLeaderboarDataAsync(DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the vehicle gp reports.
        /// </summary>
        /// <param name="storeId">store id</param>
        /// <param name="fromDate">Date range start date.</param>
        /// <param name="toDate">Date range end date.</param>
        /// <param name="saleType">Sales type to retrieve records</param>
        /// <returns>Vehicle Gross profit report.</returns>
        Task<DataTable> GetVehicleGpDetailsAsync(int storeId, DateTime fromDate, DateTime toDate, string saleType);

        /// <summary>
        /// Gets the daily sales data for the given conditions.
        /// </summary>
        /// <param name="salesDate">Sales entry date</param>
        /// <param name="storeId">Store id.</param>
        /// <param name="deptId">Department id.</param>
        /// <returns>Sales data as a list of DataTable.</returns>
        Task<List<DataTable>> GetDailySalesDataAsync(DateTime salesDate, int storeId, int deptId);

        /// <summary>
        /// Gets the CIT sales data for the given conditions.
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="fromDate">Date range start date.</param>
        /// <param name="toDate">Date range end date.</param>
        /// <param name="includeAllIncomplete">Include all incompletes.</param>
        /// <param name="includeCompleted">Include all completed.</param>
        /// <returns>Sales data as a data set.</returns>
        Task<DataTable> GetCitSalesDataAsync(int storeId, DateTime fromDate, DateTime toDate, bool includeAllIncomplete, bool includeCompleted);

        /// <summary>
        /// Gets the commission drilldown for the given sales person.
        /// </summary>
        /// <param name="salespersonGivenId">Salespersons employee id.</param>
        /// <param name="storeId">Store id to consider.</param>
        /// <param name="fromDate">Range start date.</param>
        /// <param name="toDate">Range end date.</param>
        /// <returns>Date range commission drilldown as a data table.</returns>
        Task<DataTable> GetCommissionDrilldownForSalesPersonAsync(string salespersonGivenId, int storeId, DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the Sales leaderboard events data.
        /// </summary>
        /// <param name="fromDate">Range from date.</param>
        /// <param name="toDate">Range to date.</param>
        /// <returns>DataTable cotaining the entries between the input dates</returns>
        Task<List<DataTable>> GetLeaderboardDataAsync(DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the commission report data.
        /// </summary>
        /// <param name="fromDate">Range start date.</param>
        /// <param name="toDate">Range end date.</param>
        /// <param name="storeId">Store id.</param>
        /// <returns>Commission data.</returns>
        Task<List<DataTable>> GetCommissionDetailsAsync(DateTime fromDate, DateTime toDate, int storeId);

        #endregion

        #region [ Setters ]

       /// <summary>
       /// Saves vehicle sales entry.
       /// </summary>
       /// <param name="vehicleSalesEntry">Vehicle sales entry to save.</param>
       /// <remarks>
       /// This method implicitly set the sales entry audit user to the logged in user before saving.
       /// </remarks>
        /// <returns>Async task object</returns>
        Task SaveVehicleSalesEntry(VehicleSalesEntry vehicleSalesEntry);

        /// <summary>
        /// Saves daily sales entries.
        /// </summary>
        /// <param name="dailySalesEntries">Daily sales entries to save.</param>
        /// <remarks>
        /// This method implicitly set the sales entry audit user to the logged in user before saving
        /// </remarks>
        /// <returns>Async task object</returns>
        Task SaveDailySalesAsync(List<DailySalesEntry> dailySalesEntries);

        /// <summary>
        /// Deletes Vehicle sales entry for the given id.
        /// </summary>
        /// <param name="vehicleSalesEntry">Vehicle sales entry to delete.</param>
        /// <returns>Async task object</returns>
        Task DeleteVehicleSalesEntry(VehicleSalesEntry vehicleSalesEntry);

        /// <summary>
        /// Saves the CIT sales entry.
        /// </summary>
        /// <param name="citSalesEntry">CIT sales entry to save.</param>
        /// <returns>Async task object</returns>
        Task SaveCitSalesEntryAsync(CitSalesEntry citSalesEntry);

        /// <summary>
        /// Gets CIT alert messages for a given sales entry.
        /// </summary>
        /// <param name="salesId">Sales entry id to get messages for.</param>
        /// <returns>CIT alert messages.</returns>
        Task<List<CitAlertMessage>> GetCitAlertMessagesAsync(int salesId);

        /// <summary>
        /// Saves the CIT alert message.
        /// </summary>
        /// <param name="citAlertMessage">CIT alert message to save.</param>
        /// <returns>Async task object</returns>
        Task SaveCitAlertMessageAsync(CitAlertMessage citAlertMessage);

        /// <summary>
        /// Resolves the given CIT alert message.
        /// </summary>
        /// <param name="citAlertMessage">CIT alert message.</param>
        /// <returns>Async task object</returns>
        Task ResolveCitAlertMessageAsync(CitAlertMessage citAlertMessage);
        #endregion
    }

    #endregion
}
