/*
 * Wraps the database's stored procedures for vehicle sales, finance, commission, leaderboard,
 * daily sales and CIT tracking. Every method except SaveDailySalesAsync builds one
 * DocmoQueryOptions marked as a procedure, names the procedure, fills named input values from its
 * arguments and awaits the accessor given to the constructor. Reads return the accessor's
 * DataTable or DataSet unchanged, and writes go through UpdateAsync. The two save methods with an
 * output parameter copy a newly issued id back onto the object passed in. SaveDailySalesAsync
 * instead builds a raw SQL script that fills a temporary table, then sends it with a delete
 * procedure and a save procedure as one ordered batch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Docmo_Common.DataAccess.DbAccess;

namespace RalleVik.SalesManagement
{
    /// <summary>
    /// Holds no state of its own; the accessor goes to the base class through the constructor and
    /// every method below reaches it as dbAccessor.
    /// </summary>
    public class VehicleDataAccess : HdDataAccessBase, IVehicleDataAccess
    {
        public VehicleDataAccess(IDocmoDbAccessor dbAccessor) : base(dbAccessor) { }

        /// <summary>
        /// Sends both the chosen range and a prior-year range, with all four dates taken as given;
        /// nothing here derives the prior-year dates from the current ones. The result is a
        /// DataSet, which can carry more than one result table.
        /// </summary>
        public async Task<DataSet> GetStorewiseAnalyticsChartDataAsync(DateTime fromDate, DateTime toDate, DateTime prevYearFromDate, DateTime prevYearToDate)
        {
            // The dictionary keys are the names sent with the call, so renaming a key here changes
            // what the procedure receives, while the method's own parameter names play no part.
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "GetStorewiseAnalyticsChartData",
                InputParams = new Dictionary<string, object>
                {
                    { "FromDate", fromDate },
                    { "ToDate", toDate },
                    { "PrevYearFromDate", prevYearFromDate },
                    { "PrevYearToDate", prevYearToDate }
                }
            };

            // The DataSet is returned as it comes back, with no check on its tables or columns.
            var dataSet = await dbAccessor.GetDataSetAsync(queryOptions);
            return dataSet;
        }

        /// <summary>
        /// Takes the same four dates as the chart query but calls a different procedure; the two
        /// calls are separate and share no result.
        /// </summary>
        public async Task<DataSet> GetStorewiseAnalyticsTableDataAsync(DateTime fromDate, DateTime toDate, DateTime prevYearFromDate, DateTime prevYearToDate)
        {
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "GetStorewiseAnalyticsTableData",
                InputParams = new Dictionary<string, object>
                {
                    { "FromDate", fromDate },
                    { "ToDate", toDate },
                    { "PrevYearFromDate", prevYearFromDate },
                    { "PrevYearToDate", prevYearToDate }
                }
            };

            var dataSet = await dbAccessor.GetDataSetAsync(queryOptions);
            return dataSet;
        }

        /// <summary>
        /// Filters by one store and a date range; the DataSet form lets more than one result table
        /// reach the caller.
        /// </summary>
        public async Task<DataSet> GetVehicleSalesDataAsync(int storeId, DateTime fromDate, DateTime toDate)
        {
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "GetVehicleSalesData",
                InputParams = new Dictionary<string, object>
                {
                    { "StoreId", storeId },
                    { "FromDate", fromDate },
                    { "ToDate", toDate }
                }
            };

            var dataSet = await dbAccessor.GetDataSetAsync(queryOptions);
            return dataSet;
        }

        /// <summary>
        /// Loads a single entry by its id as a raw DataTable rather than a mapped object, so
        /// callers read its columns themselves.
        /// </summary>
        public async Task<DataTable> GetVehicleSalesEntryAsync(int entryId)
        {
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "GetVehicleSalesEntry",
                InputParams = new Dictionary<string, object>
                {
                    { "EntryId", entryId }
                }
            };

            var dataTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return dataTable;
        }

        /// <summary>
        /// Sends only a date range and no store id, so the query is not narrowed to one store by
        /// this call.
        /// </summary>
        public async Task<DataTable> GetConsolidatedSalesDataAsync(DateTime fromDate, DateTime toDate)
        {
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "GetConsolidatedSalesData",
                InputParams = new Dictionary<string, object>
                {
                    { "FromDate", fromDate },
                    { "ToDate", toDate }
                }
            };

            var dataTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return dataTable;
        }

        /// <summary>
        /// Takes the same range-only input as the consolidated sales query; only the procedure name
        /// differs.
        /// </summary>
        public async Task<DataTable> GetConsolidatedFinanceDataAsync(DateTime fromDate, DateTime toDate)
        {
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "GetConsolidatedFinanceData",
                InputParams = new Dictionary<string, object>
                {
                    { "FromDate", fromDate },
                    { "ToDate", toDate }
                }
            };

            var dataTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return dataTable;
        }

        /// <summary>
        /// Sends only the range, with no store filter, and returns the single table as it comes
        /// back.
        /// </summary>
        public async Task<DataTable> GetSalesLeaderboardDataAsync(DateTime fromDate, DateTime toDate)
        {
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "GetSalesLeaderboardData",
                InputParams = new Dictionary<string, object>
                {
                    { "FromDate", fromDate },
                    { "ToDate", toDate }
                }
            };

            var dataTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return dataTable;
        }

        /// <summary>
        /// Mirrors the sales leaderboard query with the finance procedure; the inputs are the same
        /// two dates.
        /// </summary>
        public async Task<DataTable> GetFinanceLeaderboardDataAsync(DateTime fromDate, DateTime toDate)
        {
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "GetFinanceLeaderboardData",
                InputParams = new Dictionary<string, object>
                {
                    { "FromDate", fromDate },
                    { "ToDate", toDate }
                }
            };

            var dataTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return dataTable;
        }

        /// <summary>
        /// The saleType string goes in exactly as the caller gives it, alongside the store and
        /// range; no check is made on its value here.
        /// </summary>
        public async Task<DataTable> GetVehicleGpDetailsAsync(int storeId, DateTime fromDate, DateTime toDate, string saleType)
        {
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "GetVehicleGPDetails",
                InputParams = new Dictionary<string, object>
                {
                    { "StoreId", storeId },
                    { "FromDate", fromDate },
                    { "ToDate", toDate },
                    { "SaleType", saleType }
                }
            };

            var dataTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return dataTable;
        }

        /// <summary>
        /// The keys differ from the method's parameter names: date is sent as SalesDate and deptId
        /// as DepartmentId.
        /// </summary>
        public async Task<DataSet> GetDailySalesDataAsync(DateTime date, int storeId, int deptId)
        {
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "GetDailySalesData",
                InputParams = new Dictionary<string, object>
                {
                    { "StoreId", storeId },
                    { "SalesDate", date },
                    { "DepartmentId", deptId },
                }
            };

            var dataSet = await dbAccessor.GetDataSetAsync(queryOptions);
            return dataSet;
        }

        /// <summary>
        /// Returns a DataSet, unlike the sales and finance leaderboard methods above, which each
        /// return a single DataTable.
        /// </summary>
        public async Task<DataSet> GetLeaderboardDataAsync(DateTime fromDate, DateTime toDate)
        {
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "GetLeaderboardData",
                InputParams = new Dictionary<string, object>
                {
                    { "FromDate", fromDate },
                    { "ToDate", toDate },
                }
            };

            var dataSet = await dbAccessor.GetDataSetAsync(queryOptions);
            return dataSet;
        }

        /// <summary>
        /// Both flags are passed straight through, so which rows come back for incomplete and
        /// completed items is decided by the procedure, not here.
        /// </summary>
        public async Task<DataTable> GetCitSalesDataAsync(int storeId, DateTime fromDate, DateTime toDate, bool includeAllIncomplete, bool includeCompleted)
        {
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "GetCITSalesData",
                InputParams = new Dictionary<string, object>
                {
                    { "StoreId", storeId },
                    { "FromDate", fromDate },
                    { "ToDate", toDate },
                    { "IncludeAllIncomplete", includeAllIncomplete },
                    { "IncludeCompleted", includeCompleted }
                }
            };

            var dataTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return dataTable;
        }

        /// <summary>
        /// Looks up alert messages by the sale's id, sent as SalesId, not by a message id.
        /// </summary>
        public async Task<DataTable> GetCitAlertMessagesAsync(int salesId)
        {
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "GetCITAlertMessages",
                InputParams = new Dictionary<string, object>
                {
                    { "SalesId", salesId },
                }
            };

            var dataTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return dataTable;
        }

        /// <summary>
        /// The argument order differs from the other range methods here: the dates come first and
        /// storeId comes last.
        /// </summary>
        public async Task<DataSet> GetCommissionDetailsAsync(DateTime fromDate, DateTime toDate, int storeId)
        {
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "GetCommissionDetails",
                InputParams = new Dictionary<string, object>
                {
                    { "StoreId", storeId },
                    { "FromDate", fromDate },
                    { "ToDate", toDate },
                }
            };

            var dataSet = await dbAccessor.GetDataSetAsync(queryOptions);
            return dataSet;
        }

        /// <summary>
        /// Narrows the result to one salesperson, named by the given-id string rather than a
        /// numeric id, within one store and range.
        /// </summary>
        public async Task<DataTable> GetCommissionDrilldownForSalesPersonAsync(string salespersonGivenId, int storeId, DateTime fromDate, DateTime toDate)
        {
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "GetCommissionDrilldownForSalesperson",
                InputParams = new Dictionary<string, object>
                {
                    { "StoreId", storeId },
                    { "FromDate", fromDate },
                    { "ToDate", toDate },
                    { "SalespersonGivenId", salespersonGivenId },
                }
            };

            var dataTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return dataTable;
        }

        /// <summary>
        /// Sends every field of the entry in one call. Several keys differ from the property names,
        /// for example GrossProfitVip goes in as FiVipGp and FinanceOther as FiOther1.
        /// SavedVehicleSalesEntryId is seeded with -1 and read back after UpdateAsync; as the only
        /// output entry, First() returns it. Example: a new entry with Id 0 is sent as EntryId 0,
        /// and if the output comes back as 57 the entry's Id becomes 57. An entry with Id 12 keeps
        /// 12 whatever the output holds.
        /// </summary>
        public async Task SaveVehicleSalesEntryAsync(VehicleSalesEntry vehicleSalesEntry)
        {
            // Create the query options to call the SaveVehicleSalesEntry stored procedure passing the required parameters
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "SaveVehicleSalesEntry",
                InputParams = new Dictionary<string, object>
                {
                    { "EntryId", vehicleSalesEntry.Id },
                    { "StoreId", vehicleSalesEntry.StoreId },
                    { "EntryDate", vehicleSalesEntry.Date },
                    { "SalesPerson1", vehicleSalesEntry.PrimarySalesPerson },
                    { "StoreName", vehicleSalesEntry.StoreName },
                    { "SalesPerson2", vehicleSalesEntry.SecondarySalesPerson },
                    { "SalesPerson1Units", vehicleSalesEntry.PrimarySalesPersonUnits },
                    { "SalesPerson2Units", vehicleSalesEntry.SecondarySalesPersonUnits },
                    { "CustomerName", vehicleSalesEntry.CustomerName },
                    { "SaleType", vehicleSalesEntry.SaleType },
                    { "StockNum", vehicleSalesEntry.StockNumber },
                    { "UnitDesc", vehicleSalesEntry.UnitDescription },
                    { "TradeInDesc", vehicleSalesEntry.TradeUnitDescription },
                    { "SpiffAmnt", vehicleSalesEntry.SpiffAmount },
                    { "FlatAmnt", vehicleSalesEntry.FlatAmount },
                    { "VehicleGpBase", vehicleSalesEntry.GrossProfitBase },
                    { "VehicleGpPromo", vehicleSalesEntry.GrossProfitPromo },
                    { "VehicleGpTotal", vehicleSalesEntry.GrossProfitTotal },
                    { "VehicleGpFees", vehicleSalesEntry.GrossProfitFees },
                    { "VehicleGpHdPromo", vehicleSalesEntry.GrossProfitHDPromo },
                    { "FiVipGp", vehicleSalesEntry.GrossProfitVip },
                    { "FiEspGp", vehicleSalesEntry.GrossProfitEsp },
                    { "FiGapGp", vehicleSalesEntry.GrossProfitGap },
                    { "FiTireWheelGp", vehicleSalesEntry.GrossProfitTireWheel },
                    { "FiReserveProfit", vehicleSalesEntry.ReserveProfit },
                    { "FiOther1Gp", vehicleSalesEntry.GrossProfitOther },
                    { "FiTotalGp", vehicleSalesEntry.GrossProfitFinanceTotal },
                    { "VehicleGpNotes", vehicleSalesEntry.GrossProfitNotes },
                    { "FiVin", vehicleSalesEntry.FinanceVin },
                    { "FiVip", vehicleSalesEntry.FinanceVip },
                    { "FiEsp", vehicleSalesEntry.FinanceEsp },
                    { "FiGap", vehicleSalesEntry.FinanceGap },
                    { "FiTireWheel", vehicleSalesEntry.FinanceTireWheel },
                    { "FiOther1", vehicleSalesEntry.FinanceOther },
                    { "FiMaxApproval", vehicleSalesEntry.MaxApprovalAmount },
                    { "FiFinancedAmnt", vehicleSalesEntry.FinancedAmount },
                    { "FiDealType", vehicleSalesEntry.FinanceDealType },
                    { "FiPerson", vehicleSalesEntry.FinancePerson },
                    { "SalesPerson1GpTotal", vehicleSalesEntry.PrimarySalesPersonGrossProfitTotal },
                    { "SalesPerson2GpTotal", vehicleSalesEntry.SecondarySalesPersonGrossProfitTotal }
                },
                OutputParams = new Dictionary<string, object>
                {
                    { "SavedVehicleSalesEntryId", -1 }
                }
            };

            // Call the dbAccessor to update the Vehicle Sales Entry data
            await dbAccessor.UpdateAsync(queryOptions);

            // If the existing id was 0, the input parameter was passed with the value 0, and so the output parameter will contain the saved id
            if (vehicleSalesEntry.Id <= 0)
                vehicleSalesEntry.Id = Convert.ToInt32(queryOptions.OutputParams.First().Value);
        }

        /// <summary>
        /// Removes one entry by its id through UpdateAsync; nothing is read back from the call.
        /// </summary>
        public async Task DeleteVehicleSalesEntryAsync(int entryId)
        {
            // Create the query options to call the DeleteVehicleSalesEntry stored procedure passing the required parameters
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "DeleteVehicleSalesEntry",
                InputParams = new Dictionary<string, object>
                {
                    { "EntryId", entryId }
                }
            };

            // Call the dbAccessor to delete the Vehicle Sales Entry
            await dbAccessor.UpdateAsync(queryOptions);
        }

        /// <summary>
        /// Runs three steps as one batch: a raw SQL script that recreates and fills
        /// temp_tbl_leaderboard, then DeleteDailySalesEntry for the day, store and department, then
        /// SaveDailySalesEntries. A temporary table lives only in the database session that created
        /// it, so the later steps see its rows only in that same session. Callers pass entries for
        /// a single date, store and department, because only the first entry supplies the delete
        /// key.
        /// </summary>
        public async Task SaveDailySalesAsync(List<DailySalesEntry> dailySalesEntries)
        {
            // Create temporary table to upsert the incoming entries - we cannot directly upsert into the db table as the leaderboard lists clocked hours only when sales amount is non-zero
            // However, in the case where corresponding entries are sales e = 0 and clocked hours > 0, the leaderboard should list the user with clocked hours data, but sales as 0
            var tempTableQuery = new System.Text.StringBuilder("DROP TEMPORARY TABLE IF EXISTS temp_tbl_leaderboard;\r\n                    CREATE TEMPORARY TABLE temp_tbl_leaderboard(emp_name VARCHAR(50), emp_id VARCHAR(50), sales_normal DOUBLE, gross_profit DOUBLE, sales_parts DOUBLE, sales_labor DOUBLE,\r\n                    IOMCount INT(11), store VARCHAR(50), department VARCHAR(50), date DATE, employee_id INT(10), store_id INT(10), department_id INT(10), billed_hours DOUBLE, clocked_hours DOUBLE);");
            // With an empty list no INSERT is appended, so the script only drops and recreates an
            // empty table; an INSERT with no VALUES rows would not be valid SQL.
            if (dailySalesEntries.Count > 0)
            {
                // One multi-row INSERT carries every entry. The explicit column list fixes the
                // value order, which starts with emp_id and then emp_name, the reverse of the
                // CREATE statement.
                tempTableQuery.Append("INSERT INTO temp_tbl_leaderboard(emp_id, emp_name, sales_normal, gross_profit, sales_parts, sales_labor, IOMCount, store, department, date, employee_id, store_id, department_id, billed_hours, clocked_hours) VALUES");
                // Each entry becomes one parenthesised tuple followed by a comma, and the two
                // Format calls build its first seven and last eight columns. Example: a sales
                // amount of 1234.5 is written as 1234.5 even where the current culture would print
                // 1234,5, and the name O'Neil becomes 'O''Neil'.
                foreach (DailySalesEntry dailySales in dailySalesEntries)
                {
                    // Text values are escaped and quoted. Numeric values are written with the
                    // invariant culture, and the date is written as yyyy-MM-dd to match the DATE column.
                    tempTableQuery.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "('{0}','{1}',{2},{3},{4},{5}, {6},", EscapeSqlString(dailySales.EmployeeGivenId), EscapeSqlString(dailySales.EmployeeName), dailySales.SalesAmount, dailySales.GrossProfitAmount, dailySales.PartsWorkOrderSalesAmount, dailySales.LaborSalesAmount, dailySales.ItemOfMonthCount)
                        + string.Format(System.Globalization.CultureInfo.InvariantCulture, "'{0}','{1}','{2}',{3},{4},{5},{6},{7}),", EscapeSqlString(dailySales.StoreName), EscapeSqlString(dailySales.DepartmentName), dailySales.SalesDate.ToString("yyyy-MM-dd"), dailySales.EmployeeId, dailySales.StoreId, dailySales.DepartmentId, dailySales.BilledHours, dailySales.ClockedHours));
                }
                // Drops the comma after the last tuple so the semicolon can close the statement.
                // Example: two entries give VALUES(...),(...), which becomes VALUES(...),(...);
                // after this step.
                tempTableQuery.Remove(tempTableQuery.Length - 1, 1);
                tempTableQuery.Append(";");
            }
            // Sent as plain SQL text, not as a procedure, so every value is inlined into the
            // string rather than passed as a parameter.
            var queryOptionsDailySalesPopulateTemp = new DocmoQueryOptions
            {
                QueryString = tempTableQuery.ToString()
            };

            // This step must run after the temporary table is filled and before the save
            // procedure. It clears the stored rows for the date, store and department taken from
            // the first entry; with no entries the key is null and nothing is deleted or saved.
            var queryOptionsDailySalesDelete = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "DeleteDailySalesEntry",
                InputParams = new Dictionary<string, object>
                {
                    { "SalesDate", dailySalesEntries.FirstOrDefault()?.SalesDate.ToString("yyyy-MM-dd") },
                    { "StoreId", dailySalesEntries.FirstOrDefault()?.StoreId },
                    { "DeptId", dailySalesEntries.FirstOrDefault()?.DepartmentId }
                }
            };
            // Takes no input values; in this method the entries reach the database only through
            // the temporary table filled by the first step.
            var queryOptionsDailySalesSave = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "SaveDailySalesEntries"
            };

            // The list holds the steps in the order they rely on: fill the table, delete the day's
            // stored rows, then save. Reordering them would delete after the save or save before
            // the table is filled.
            await dbAccessor.UpdateAsync(new List<DocmoQueryOptions> { queryOptionsDailySalesPopulateTemp, queryOptionsDailySalesDelete, queryOptionsDailySalesSave });
        }

        /// <summary>
        /// Prepares a value to sit inside a single-quoted MySQL string literal. Convert.ToString
        /// turns a null object into an empty string, and the ?? covers any null still returned.
        /// </summary>
        private static string EscapeSqlString(object value)
        {
            var text = Convert.ToString(value) ?? string.Empty;
            // Backslashes are doubled because MySQL reads them as escape characters inside quoted
            // text by default, and each single quote is doubled so it stays part of the text.
            // Example: a\b's becomes a\\b''s.
            return text.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Writes all CIT tracking fields for one entry in a single call. There is no output
        /// parameter, so the entry's Id is not changed here. Several keys drop the property's Has
        /// or Is prefix, for example CitHasAlertFunding goes in as CitAlertFunding and
        /// IsCitRegCheckCleared as CitRegCheckCleared.
        /// </summary>
        public async Task SaveCitSalesEntryAsync(CitSalesEntry citSalesEntry)
        {
            // Create the query options to call the SaveCITSalesEntry stored procedure passing the required parameters
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "SaveCITSalesEntry",
                InputParams = new Dictionary<string, object>
                {
                    { "EntryId", citSalesEntry.Id },
                    { "CitFinanceSource", citSalesEntry.CitFinanceSource },
                    { "CitFinancedAmount", citSalesEntry.CitFinancedAmount },
                    { "CustomerName", citSalesEntry.CustomerName },
                    { "CitFloorplanAmount", citSalesEntry.CitFloorplanAmount },
                    { "CitTradePayoff", citSalesEntry.CitTradePayoff },
                    { "CitReceivedInAccounting", citSalesEntry.CitReceivedInAccounting },
                    { "CitPaidInFull", citSalesEntry.CitPaidInFull },
                    { "CitPaidFloorplan", citSalesEntry.CitPaidFloorplan },
                    { "CitPaidTradeLien", citSalesEntry.CitPaidTradeLien },
                    { "CitCompleteTitlework", citSalesEntry.CitCompleteTitlework },
                    { "CitCompleteTradeTitlework", citSalesEntry.CitCompleteTradeTitlework },
                    { "CitConfirmedRegistration", citSalesEntry.CitConfirmedRegistration },
                    { "CitCompleteEverything", citSalesEntry.CitCompleteEverything },
                    { "CitAlertFunding", citSalesEntry.CitHasAlertFunding },
                    { "CitAlertTitlework", citSalesEntry.CitHasAlertTitlework },
                    { "CitAlertTradeTitlework", citSalesEntry.CitHasAlertTradeTitlework },
                    { "CitComments", citSalesEntry.CitComments },
                    { "CitHoldcheckAmount", citSalesEntry.CitHoldcheckAmount },
                    { "CitHoldcheckDepositDate", citSalesEntry.CitHoldcheckDepositDate },
                    { "CitAlertFundingComments", citSalesEntry.CitAlertFundingComments },
                    { "CitAlertTitleworkComments", citSalesEntry.CitAlertTitleworkComments },
                    { "CitAlertTradeTitleworkComments", citSalesEntry.CitAlertTradeTitleworkComments },
                    { "CitRegCheckDate", citSalesEntry.CitRegCheckDate },
                    { "CitRegCheckNumber", citSalesEntry.CitRegCheckNumber },
                    { "CitRegCheckAmount", citSalesEntry.CitRegCheckAmount },
                    { "CitRegCheckCleared", citSalesEntry.IsCitRegCheckCleared },
                    { "CitRegState", citSalesEntry.CitRegState },
                    { "CitTrackingNumber", citSalesEntry.CitTrackingNumber },
                    { "CitTrackingMailedDate", citSalesEntry.CitTrackingMailedDate },
                    { "CitTrackingDeliveredDate", citSalesEntry.CitTrackingDeliveredDate },
                }
            };

            // Call the dbAccessor to update the CIT Sales Entry data
            await dbAccessor.UpdateAsync(queryOptions);
        }

        /// <summary>
        /// Saves a message together with its ParentMsgId link and sends AlertType as the number
        /// AlertTypeInt. An Id of zero or below is replaced by SavedMsgId read back after the call,
        /// and because it is the only output entry First() returns it. A positive Id is kept.
        /// </summary>
        public async Task SaveCitAlertMessageAsync(CitAlertMessage citAlertMessage)
        {
            // Create the query options to call the SaveCITAlertMessage stored procedure passing the required parameters
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "SaveCITAlertMessage",
                InputParams = new Dictionary<string, object>
                {
                    { "MsgId", citAlertMessage.Id },
                    { "SalesId", citAlertMessage.SalesId },
                    { "AlertType", citAlertMessage.AlertTypeInt },
                    { "UserId", citAlertMessage.UserId },
                    { "MessageText", citAlertMessage.Message },
                    { "MessageDate", citAlertMessage.MessageDate },
                    { "ParentMsgId", citAlertMessage.ParentMessageId }
                },
                OutputParams = new Dictionary<string, object>
                {
                    { "SavedMsgId", -1 }
                }
            };

            // Call the dbAccessor to update the CIT Alert Message data
            await dbAccessor.UpdateAsync(queryOptions);

            // If the existing id was 0, the input parameter was passed with the value 0, and so the output parameter will contain the saved id
            if (citAlertMessage.Id <= 0)
                citAlertMessage.Id = Convert.ToInt32(queryOptions.OutputParams.First().Value);
        }

        /// <summary>
        /// Sends the message id and user id, with the message's own MessageDate as ResolveDate; no
        /// separate resolve time is read from the object, and the object is not changed here.
        /// </summary>
        public async Task ResolveCitAlertMessageAsync(CitAlertMessage citAlertMessage)
        {
            // Create the query options to call the ResolveCITAlertMessage stored procedure passing the required parameters
            var queryOptions = new DocmoQueryOptions
            {
                IsProcedure = true,
                QueryString = "ResolveCITAlertMessage",
                InputParams = new Dictionary<string, object>
                {
                    { "MessageId", citAlertMessage.Id },
                    { "UserId", citAlertMessage.UserId },
                    { "ResolveDate", citAlertMessage.MessageDate }
                }
            };

            // Call the dbAccessor to resolve the CIT Alert Message
            await dbAccessor.UpdateAsync(queryOptions);
        }
    }
}
