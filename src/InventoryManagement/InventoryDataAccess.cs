/*
 * Wraps each inventory, sales and open-to-buy database operation in a DocmoQueryOptions and hands
 * it to the inherited dbAccessor. Each read method calls one stored procedure with a dictionary of
 * named inputs and returns the resulting DataTable or DataSet unchanged. The bulk save methods
 * first build a MySQL script that drops, recreates and fills a session temporary table from the
 * in-memory list. They then queue a stored procedure after that script in the same list, so both
 * go to UpdateAsync together. The single-row saves copy a generated id back onto a new entity
 * through an output parameter.
 */
using Docmo_Common.DataAccess.DbAccess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace RalleVik.InventoryManagement
{
    /// <summary>
    /// Every method uses the inherited dbAccessor member, and this class holds no state of its own.
    /// </summary>
    public class InventoryDataAccess : HdDataAccessBase, IInventoryDataAccess
    {
        public InventoryDataAccess(IDocmoDbAccessor dbAccessor) : base(dbAccessor) { }

        /// <summary>
        /// The three parameterless lookups below differ only in procedure name. Each returns
        /// whatever table the procedure produces, with no filtering or mapping here.
        /// </summary>
        public async Task<DataTable> GetProjectionFieldsAsync()
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetProjectionFields"
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        public async Task<DataTable> GetCategoryGroupsAsync()
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetCategoryGroups"
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        public async Task<DataTable> GetAllCategoriesAsync()
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetAllCategoriesWithGroupInfo"
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        /// <summary>
        /// Passes storeId under the StoreId key, the same key every store-scoped call in this class
        /// uses.
        /// </summary>
        public async Task<DataTable> GetCategoriesForStoreAsync(int storeId)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetCategoriesForStore",
                InputParams = new Dictionary<string, object>() { { "StoreId", storeId } }
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        /// <summary>
        /// The category and group name lookups both send their text under the key Name, as a
        /// parameter value rather than text spliced into SQL.
        /// </summary>
        public async Task<DataTable> GetCategoryByCategoryNameAsync(string categoryName)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetCategoryByCategoryName",
                InputParams = new Dictionary<string, object>() { { "Name", categoryName } }
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        public async Task<DataTable> GetCategoryGroupByGroupNameAsync(string groupName)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetCategoryGroupByGroupName",
                InputParams = new Dictionary<string, object>() { { "Name", groupName } }
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        public async Task<DataTable> GetCategoriesForGroupAsync(int storeId, int groupId)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetCategoriesForGroup",
                InputParams = new Dictionary<string, object>()
                {
                    { "StoreId", storeId },
                    { "GroupId", groupId }
                }
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        /// <summary>
        /// Month and year go in under the MonthId and YearId keys, as in every period-based call
        /// here. The procedure called is GetOrCreateGMSalesId, and the id comes back in a table
        /// rather than an output parameter, so callers read it from the returned rows.
        /// </summary>
        public async Task<DataTable> GetGmSalesIdAsync(int storeId, int month, int year)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetOrCreateGMSalesId",
                InputParams = new Dictionary<string, object>()
                {
                    { "StoreId", storeId },
                    { "MonthId", month },
                    { "YearId", year },
                }
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        /// <summary>
        /// This overload looks up an entry by store and period through GetSalesEntry. The overload
        /// taking salesId calls a different procedure, GetGMSalesEntry.
        /// </summary>
        public async Task<DataTable> GetGmSalesEntryAsync(int storeId, int month, int year)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetSalesEntry",
                InputParams = new Dictionary<string, object>()
                {
                    { "StoreId", storeId },
                    { "MonthId", month },
                    { "YearId", year },
                }
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        /// <summary>
        /// numberOfMonths is forwarded unchanged as NumberOfMonths; nothing here checks or bounds
        /// it.
        /// </summary>
        public async Task<DataTable> GetSalesEntriesForProjectionAsync(int storeId, int month, int year, int numberOfMonths)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetSalesEntriesForProjection",
                InputParams = new Dictionary<string, object>()
                {
                    { "StoreId", storeId },
                    { "MonthId", month },
                    { "YearId", year },
                    { "NumberOfMonths", numberOfMonths }
                }
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        /// <summary>
        /// Looks up the entry by its sales id alone, through GetGMSalesEntry rather than
        /// GetSalesEntry.
        /// </summary>
        public async Task<DataTable> GetGmSalesEntryAsync(int salesId)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetGMSalesEntry",
                InputParams = new Dictionary<string, object>()
                {
                    { "SalesId", salesId }
                }
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        public async Task<DataTable> GetInventoryEntryDataAsync(int storeId, int month, int year)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetInventoryEntryData",
                InputParams = new Dictionary<string, object>()
                {
                    { "StoreId", storeId },
                    { "MonthId", month },
                    { "YearId", year }
                }
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        /// <summary>
        /// All six procedure inputs come from the DTO. DefaultProjectionValue is sent under the key
        /// ProjectionFieldDefaultValue, so the caller, not this class, supplies the fallback for
        /// the chosen ProjectionFieldName.
        /// </summary>
        public async Task<DataTable> GetCategorywiseProjectionDataAsync(ProjectionRetrievalDto projectionRetrievalDto)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetCategorywiseProjectionData",
                InputParams = new Dictionary<string, object>()
                {
                    { "StoreId", projectionRetrievalDto.StoreId },
                    { "MonthId", projectionRetrievalDto.Month },
                    { "YearId", projectionRetrievalDto.Year },
                    { "NumberOfMonths", projectionRetrievalDto.NumberOfMonths },
                    { "ProjectionFieldName", projectionRetrievalDto.ProjectionFieldName },
                    { "ProjectionFieldDefaultValue", projectionRetrievalDto.DefaultProjectionValue }
                }
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        /// <summary>
        /// Uses GetDataSetAsync instead of GetDataTableAsync, so every table the accessor fills
        /// comes back together in one DataSet. The secondary group aggregate and summary reads
        /// below do the same.
        /// </summary>
        public async Task<DataSet> GetGmDefconDataAsync(int storeId, int month, int year)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetGMDefconData",
                InputParams = new Dictionary<string, object>()
                {
                    { "StoreId", storeId },
                    { "MonthId", month },
                    { "YearId", year }
                }
            };
            DataSet resultSet = await dbAccessor.GetDataSetAsync(queryOptions);
            return resultSet;
        }

        /// <summary>
        /// CategoryOrGroupId is sent as CategoryId here, while
        /// GetOtbPrimaryAggregatedDataForGroupAsync sends the same DTO field as GroupId. The DTO's
        /// meaning therefore depends on which method receives it. The three projection defaults
        /// pass the caller's fallbacks for increase, margin and turns through to the procedure.
        /// </summary>
        public async Task<DataTable> GetOtbDataForCategoryAsync(OtbDataRetrievalDto otbSalesDataRetrievalDto)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetOTBDataForCategory",
                InputParams = new Dictionary<string, object>()
                {
                    { "StoreId", otbSalesDataRetrievalDto.StoreId },
                    { "MonthId", otbSalesDataRetrievalDto.Month },
                    { "YearId", otbSalesDataRetrievalDto.Year },
                    { "NumberOfMonths", otbSalesDataRetrievalDto.NumberOfMonths },
                    { "CategoryId", otbSalesDataRetrievalDto.CategoryOrGroupId },
                    { "ProjectedIncreaseDefault", otbSalesDataRetrievalDto.ProjectedIncreaseDefault },
                    { "ProjectedMarginDefault", otbSalesDataRetrievalDto.ProjectedMarginDefault },
                    { "ProjectedTurnsDefault", otbSalesDataRetrievalDto.ProjectedTurnsDefault }
                }
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        /// <summary>
        /// The seasonality reads take a year but no month. The category and group versions differ
        /// only in the procedure name and in using the CategoryId or GroupId key.
        /// </summary>
        public async Task<DataTable> GetOtbSeasonalityDataForCategoryAsync(int storeId, int categoryId, int year)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetOTBSeasonalityDataForCategory",
                InputParams = new Dictionary<string, object>()
                {
                    { "StoreId", storeId },
                    { "CategoryId", categoryId },
                    { "YearId", year }
                }
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        public async Task<DataTable> GetOtbSeasonalityDataForGroupAsync(int storeId, int groupId, int year)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetOTBSeasonalityDataForGroup",
                InputParams = new Dictionary<string, object>()
                {
                    { "StoreId", storeId },
                    { "GroupId", groupId },
                    { "YearId", year }
                }
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        /// <summary>
        /// No category or group id is sent here, only store, period and NumberOfMonths.
        /// </summary>
        public async Task<DataTable> GetOtbDepartmentWideDataAsync(int storeId, int month, int year, int numberOfMonths)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetOTBDepartmentWideData",
                InputParams = new Dictionary<string, object>()
                {
                    { "StoreId", storeId },
                    { "MonthId", month },
                    { "YearId", year },
                    { "NumberOfMonths", numberOfMonths }
                }
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        public async Task<DataTable> GetOtbPrimaryAggregatedDataForGroupAsync(OtbDataRetrievalDto otbSalesDataRetrievalDto)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetOtbPrimaryAggregatedDataForGroup",
                InputParams = new Dictionary<string, object>()
                {
                    { "StoreId", otbSalesDataRetrievalDto.StoreId },
                    { "MonthId", otbSalesDataRetrievalDto.Month },
                    { "YearId", otbSalesDataRetrievalDto.Year },
                    { "NumberOfMonths", otbSalesDataRetrievalDto.NumberOfMonths },
                    { "GroupId", otbSalesDataRetrievalDto.CategoryOrGroupId },
                    { "ProjectedIncreaseDefault", otbSalesDataRetrievalDto.ProjectedIncreaseDefault },
                    { "ProjectedMarginDefault", otbSalesDataRetrievalDto.ProjectedMarginDefault },
                    { "ProjectedTurnsDefault", otbSalesDataRetrievalDto.ProjectedTurnsDefault }
                }
            };
            DataTable resultTable = await dbAccessor.GetDataTableAsync(queryOptions);
            return resultTable;
        }

        /// <summary>
        /// Each id list is flattened into one comma-separated string because it travels as a single
        /// scalar parameter. For example, categoryIds [4, 9, 12] becomes "4,9,12". Ids keep their
        /// given order, and duplicates are not removed.
        /// </summary>
        public async Task<DataSet> GetOtbSecondaryAggregatedDataForGroupAsync(List<int> categoryIds, List<int> salesIds)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetOTBSecondaryAggregatedDataForGroup",
                InputParams = new Dictionary<string, object>()
                {
                    { "CategoryIds", string.Join(",", categoryIds) },
                    { "SalesIds", string.Join(",", salesIds) }
                }
            };
            DataSet resultSet = await dbAccessor.GetDataSetAsync(queryOptions);
            return resultSet;
        }

        public async Task<DataSet> GetOtbSummaryDataAsync(int storeId, int monthId, int yearId)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "GetOTBSummaryData",
                InputParams = new Dictionary<string, object>()
                {
                    { "StoreId", storeId },
                    { "MonthId", monthId },
                    { "YearId", yearId }
                }
            };
            DataSet resultSet = await dbAccessor.GetDataSetAsync(queryOptions);
            return resultSet;
        }

        /// <summary>
        /// This is a write with no result: UpdateAsync runs the procedure, and nothing is returned
        /// to the caller.
        /// </summary>
        public async Task CreateGmSalesRecordsAsync(int storeId, int month, int year, int numberOfMonths)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "CreateGMSalesRecords",
                InputParams = new Dictionary<string, object>()
                {
                    { "StoreId", storeId },
                    { "MonthId", month },
                    { "YearId", year },
                    { "NumberOfMonths", numberOfMonths }
                }
            };
            await dbAccessor.UpdateAsync(queryOptions);
        }

        /// <summary>
        /// Sends the DTO's ProjectedIncrease, ProjectedMargin and ProjectedTurns together with the
        /// store and period range.
        /// </summary>
        public async Task CreateGmSalesDataRecordsAsync(GmSalesDataCreationDto gmSalesDataCreationDto)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "CreateGMSalesDataRecords",
                InputParams = new Dictionary<string, object>()
                {
                    { "StoreId", gmSalesDataCreationDto.StoreId },
                    { "MonthId", gmSalesDataCreationDto.Month },
                    { "YearId", gmSalesDataCreationDto.Year },
                    { "NumberOfMonths", gmSalesDataCreationDto.NumberOfMonths },
                    { "ProjectedIncrease", gmSalesDataCreationDto.ProjectedIncrease },
                    { "ProjectedMargin", gmSalesDataCreationDto.ProjectedMargin },
                    { "ProjectedTurns", gmSalesDataCreationDto.ProjectedTurns }
                }
            };
            await dbAccessor.UpdateAsync(queryOptions);
        }

        /// <summary>
        /// Saves monthly inventory figures in bulk. The rows are not sent as parameters; they are
        /// written as literal VALUES tuples into a temporary table, and the parameterless
        /// SaveGmSalesData procedure runs after that. When gmSalesEntry is given, a third step
        /// saves its business-day counts.
        /// </summary>
        public async Task SaveInventoryDataAsync(List<GmSalesDataEntry> gmSalesDataEntries, GmSalesEntry gmSalesEntry)
        {
            // The DROP comes first because the table is created again on every call, and
            // SaveOtbSalesDataAsync creates a table with this same name but different columns.
            // Without the drop, CREATE TEMPORARY TABLE would fail on a second call in the same
            // session.
            StringBuilder tempTableQuery = new StringBuilder(@"DROP TEMPORARY TABLE IF EXISTS temp_tbl_gm_sales_data;
                    CREATE TEMPORARY TABLE temp_tbl_gm_sales_data(gm_sales_data_id INT(10), inventory_level DOUBLE, future_order_expected DOUBLE, sales DOUBLE, cogs DOUBLE,
                    nonmoving_inventory DOUBLE);");
            // With an empty list, only the drop and create run, leaving the temporary table empty.
            // Appending INSERT ... VALUES with no tuples would produce invalid SQL.
            if (gmSalesDataEntries.Count > 0)
            {
                tempTableQuery.Append("INSERT INTO temp_tbl_gm_sales_data(gm_sales_data_id, inventory_level, future_order_expected, sales, cogs, nonmoving_inventory) VALUES");
                foreach (var gmSales in gmSalesDataEntries)
                {
                    // FormattableString.Invariant writes doubles with a period as the decimal
                    // separator regardless of the thread culture, so 1234.5 stays one value. Under
                    // a comma culture it would become 1234,5 and shift every following column.
                    // Each tuple ends with a comma, including the last one.
                    tempTableQuery.Append(FormattableString.Invariant($"({gmSales.GmSalesDataId},{gmSales.InventoryLevel},{gmSales.OrderExpected},{gmSales.Sales},{gmSales.Cogs},{gmSales.NonMovingInventory}),"));
                }
                // Removes the trailing comma after the final tuple before the statement is closed.
                // Example: two entries build "(1,...),(2,...)," which becomes "(1,...),(2,...);".
                tempTableQuery.Remove(tempTableQuery.Length - 1, 1);
                tempTableQuery.Append(";");
            }

            // IsProcedure is left unset here, unlike the procedure step, and the whole
            // multi-statement script goes as one query string.
            DocmoQueryOptions queryOptionsGmSalesDataUpdateTemp = new DocmoQueryOptions()
            {
                QueryString = tempTableQuery.ToString()
            };

            DocmoQueryOptions queryOptionsGmSalesDataSave = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "SaveGmSalesData"
            };

            // Order matters, because the temporary table must exist and be filled before
            // SaveGmSalesData runs. MySQL temporary tables are visible only to the session that
            // created them, so these steps rely on UpdateAsync running the list on one connection.
            List<DocmoQueryOptions> queryOptionsCollection = new List<DocmoQueryOptions>()
            {
                queryOptionsGmSalesDataUpdateTemp,
                queryOptionsGmSalesDataSave
            };

            // gmSalesEntry is optional; when it is null, only the script and SaveGmSalesData are
            // queued. When it is present, its save is appended last, with BusinessDaysInMonth and
            // BusinessDaysCompleted sent as DaysInMonth and DaysCompleted.
            if (gmSalesEntry != null)
            {
                DocmoQueryOptions queryOptionsGmSalesEntrySave = new DocmoQueryOptions()
                {
                    IsProcedure = true,
                    QueryString = "SaveGmSalesEntry",
                    InputParams = new Dictionary<string, object>
                    {
                        { "SalesId", gmSalesEntry.Id },
                        { "DaysInMonth", gmSalesEntry.BusinessDaysInMonth },
                        { "DaysCompleted", gmSalesEntry.BusinessDaysCompleted }
                    }
                };
                queryOptionsCollection.Add(queryOptionsGmSalesEntrySave);
            }
            // The list overload of UpdateAsync hands all queued steps to the accessor in one call.
            await dbAccessor.UpdateAsync(queryOptionsCollection);
        }

        /// <summary>
        /// Follows the same temporary-table pattern as SaveInventoryDataAsync, using
        /// temp_tbl_gm_sales_projection_data and SaveGmSalesProjectionData. Each GmSalesProjection
        /// holds one named value, yet every row writes all six computed properties, so unmatched
        /// columns get 0 or the Constants defaults. Example: a row named projected_turns with value
        /// 3 writes proj_turns 3, and 0 for exp_order, proj_sales and proj_cogs.
        /// </summary>
        public async Task SaveInventoryProjectionDataAsync(List<GmSalesProjection> gmSalesProjections)
        {
            StringBuilder tempTableQuery = new StringBuilder(@"DROP TEMPORARY TABLE IF EXISTS temp_tbl_gm_sales_projection_data;
                    CREATE TEMPORARY TABLE temp_tbl_gm_sales_projection_data(sales_id INT(10), cat_id INT(10), exp_order DOUBLE, proj_incr DOUBLE, proj_mar DOUBLE, 
                    proj_turns DOUBLE, proj_sales DOUBLE, proj_cogs DOUBLE);");
            if (gmSalesProjections.Count > 0)
            {
                tempTableQuery.Append("INSERT INTO temp_tbl_gm_sales_projection_data(sales_id, cat_id, exp_order, proj_incr, proj_mar, proj_turns, proj_sales, proj_cogs) VALUES");
                foreach (var projection in gmSalesProjections)
                {
                    // Both halves are formatted with the invariant culture before being joined
                    // into one tuple. The value order must match the INSERT column list above.
                    tempTableQuery.Append(FormattableString.Invariant($"({projection.SalesId},{projection.CategoryId},{projection.OrderExpected},{projection.ProjectedIncrease},{projection.ProjectedMargin},") +
                        FormattableString.Invariant($"{projection.ProjectedTurns},{projection.ProjectedSalesOverride},{projection.ProjectedCogsOverride}),"));
                }
                tempTableQuery.Remove(tempTableQuery.Length - 1, 1);
                tempTableQuery.Append(";");
            }

            DocmoQueryOptions queryOptionsGmSalesProjectionDataUpdateTemp = new DocmoQueryOptions()
            {
                QueryString = tempTableQuery.ToString()
            };

            DocmoQueryOptions queryOptionsGmSalesProjectionDataSave = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "SaveGmSalesProjectionData"
            };

            List<DocmoQueryOptions> queryOptionsCollection = new List<DocmoQueryOptions>()
            {
                queryOptionsGmSalesProjectionDataUpdateTemp,
                queryOptionsGmSalesProjectionDataSave
            };
            await dbAccessor.UpdateAsync(queryOptionsCollection);
        }

        /// <summary>
        /// Saves OTB rows into a temporary table that reuses the name temp_tbl_gm_sales_data with a
        /// wider column set: sales_id, cat_id and the projection columns as well as the inventory
        /// figures. SaveOTBSalesData then runs.
        /// </summary>
        public async Task SaveOtbSalesDataAsync(List<GmSalesDataEntry> otbSalesDataEntries)
        {
            // The twelve columns must line up one-to-one with the INSERT column list and the tuple
            // built below.
            StringBuilder tempTableQuery = new StringBuilder(@"DROP TEMPORARY TABLE IF EXISTS temp_tbl_gm_sales_data;
                    CREATE TEMPORARY TABLE temp_tbl_gm_sales_data(sales_id INT(10), cat_id INT(10), inv_level DOUBLE, exp_order DOUBLE, 
	                    sales DOUBLE, cogs DOUBLE, nonmoving_inv DOUBLE, proj_incr DOUBLE, proj_mar DOUBLE, proj_turns DOUBLE, proj_sales DOUBLE, proj_cogs DOUBLE);");
            // The same empty-list guard applies here: with no rows there is no INSERT, and
            // SaveOTBSalesData runs against an empty table.
            if (otbSalesDataEntries.Count > 0)
            {
                tempTableQuery.Append("INSERT INTO temp_tbl_gm_sales_data(sales_id, cat_id, inv_level, exp_order, sales, cogs, nonmoving_inv, proj_incr, proj_mar, proj_turns, proj_sales, proj_cogs) VALUES");
                foreach (var salesData in otbSalesDataEntries)
                {
                    tempTableQuery.Append(FormattableString.Invariant($"({salesData.SalesId},{salesData.CategoryId},{salesData.InventoryLevel},{salesData.OrderExpected},{salesData.Sales},") +
                        FormattableString.Invariant($"{salesData.Cogs},{salesData.NonMovingInventory},{salesData.ProjectedIncrease},{salesData.ProjectedMargin},{salesData.ProjectedTurns},{salesData.ProjectedSalesOverride},{salesData.ProjectedCogsOverride}),"));
                }
                tempTableQuery.Remove(tempTableQuery.Length - 1, 1);
                tempTableQuery.Append(";");
            }

            DocmoQueryOptions queryOptionsOtbSalesDataUpdateTemp = new DocmoQueryOptions()
            {
                QueryString = tempTableQuery.ToString()
            };

            DocmoQueryOptions queryOptionsOtbSalesDataSave = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "SaveOTBSalesData"
            };

            List<DocmoQueryOptions> queryOptionsCollection = new List<DocmoQueryOptions>()
            {
                queryOptionsOtbSalesDataUpdateTemp,
                queryOptionsOtbSalesDataSave
            };
            await dbAccessor.UpdateAsync(queryOptionsCollection);
        }

        /// <summary>
        /// Inserts or updates one category through SaveCategory. The output parameter is seeded
        /// with -1 and read back after the call.
        /// </summary>
        public async Task SaveCategoryAsync(Category category)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "SaveCategory",
                InputParams = new Dictionary<string, object>()
                {
                    { "CategoryId", category.Id },
                    { "Name", category.CategoryName },
                    { "Description", category.CategoryDescription },
                    { "StoreName", category.StoreName },
                    { "StoreId", category.StoreId },
                    { "Status", category.CategoryStatus }
                },
                OutputParams = new Dictionary<string, object>()
                {
                    { "SavedCategoryId", -1 }
                }
            };
            await dbAccessor.UpdateAsync(queryOptions);
            // Only a new category, with Id zero or negative, takes the id from the output
            // parameter. An existing Id is kept even if the procedure returns another value.
            if (category.Id <= 0)
            {
                // Reads OutputParams.First(), which gives the right value only while
                // SavedCategoryId is the sole output entry. Convert.ToInt32 accepts the boxed
                // value whatever numeric type it holds, and if the value is still the -1 seed, Id
                // becomes -1.
                category.Id = System.Convert.ToInt32(queryOptions.OutputParams.First().Value);
            }
        }

        /// <summary>
        /// Uses the same insert-or-update pattern as SaveCategoryAsync, with SaveCategoryGroup and
        /// the SavedGroupId output parameter.
        /// </summary>
        public async Task SaveCategoryGroupAsync(CategoryGroup categoryGroup)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "SaveCategoryGroup",
                InputParams = new Dictionary<string, object>()
                {
                    { "GroupId", categoryGroup.Id },
                    { "Name", categoryGroup.GroupName },
                    { "Description", categoryGroup.GroupDescription },
                    { "AddedBy", categoryGroup.AddedBy },
                    { "GroupStatus", categoryGroup.GroupStatus }
                },
                OutputParams = new Dictionary<string, object>()
                {
                    { "SavedGroupId", -1 }
                }
            };
            await dbAccessor.UpdateAsync(queryOptions);
            // A group with Id zero or negative receives the id read from the first output entry;
            // otherwise its current Id stays.
            if (categoryGroup.Id <= 0)
            {
                categoryGroup.Id = System.Convert.ToInt32(queryOptions.OutputParams.First().Value);
            }
        }

        /// <summary>
        /// Writes group membership in bulk: each category adds one (group_id, cat_id) pair to
        /// temp_tbl_group_categories, and then SaveCategoryGroupAssignments runs with the group id.
        /// With an empty list the temporary table stays empty, while the procedure still receives
        /// GroupId.
        /// </summary>
        public async Task SaveCategoryGroupAssignmentsAsync(int groupId, List<Category> categories)
        {
            StringBuilder tempTableQuery = new StringBuilder(@"DROP TEMPORARY TABLE IF EXISTS temp_tbl_group_categories;
                                CREATE TEMPORARY TABLE temp_tbl_group_categories(group_id INT(10), cat_id INT(10));");
            if (categories.Count > 0)
            {
                tempTableQuery.Append("INSERT INTO temp_tbl_group_categories(group_id, cat_id) VALUES");
                foreach (var category in categories)
                {
                    // Both values are ints, so this tuple has no decimal separators to format, and
                    // groupId repeats in every pair. Example: groupId 5 with categories 2 and 8
                    // gives "(5,2),(5,8),".
                    tempTableQuery.Append($"({groupId},{category.Id}),");
                }
                tempTableQuery.Remove(tempTableQuery.Length - 1, 1);
                tempTableQuery.Append(";");
            }

            DocmoQueryOptions queryOptionsGroupCategoriesUpdateTemp = new DocmoQueryOptions()
            {
                QueryString = tempTableQuery.ToString()
            };

            DocmoQueryOptions queryOptionsGroupAssignmentsSave = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "SaveCategoryGroupAssignments",
                InputParams = new Dictionary<string, object>()
                {
                    { "GroupId", groupId }
                }
            };

            // As in the other bulk saves, the script runs before the procedure in one UpdateAsync
            // call.
            List<DocmoQueryOptions> queryOptionsCollection = new List<DocmoQueryOptions>()
            {
                queryOptionsGroupCategoriesUpdateTemp,
                queryOptionsGroupAssignmentsSave
            };

            await dbAccessor.UpdateAsync(queryOptionsCollection);
        }
    }
}
