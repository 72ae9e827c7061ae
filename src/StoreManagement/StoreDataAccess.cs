/*
 * Runs the GetStores stored procedure, with no parameters, through the accessor kept by the base
 * class and returns its result as one DataTable, which StoreManagementService maps to Store
 * objects.
 */
using Docmo_Common.DataAccess.DbAccess;
using System.Data;
using System.Threading.Tasks;

namespace RalleVik.StoreManagement
{
    public class StoreDataAccess : HdDataAccessBase, IStoreDataAccess
    {
        public StoreDataAccess(IDocmoDbAccessor dbAccessor) : base(dbAccessor) { }

        public async Task<DataTable> GetStoresDataAsync()
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions() { IsProcedure = true, QueryString = "GetStores" };
            return await dbAccessor.GetDataTableAsync(queryOptions);
        }
    }
}
