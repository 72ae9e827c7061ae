/*
 * Turns rows from the store data access into Store objects and builds new, unsaved Stores in
 * memory; only GetStoresAsync reaches the database.
 */
using Docmo_Common.Infrastructure.Extensions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalleVik.StoreManagement
{
    public class StoreManagementService : IStoreManagementService
    {
        private IStoreDataAccess storeDataAccess;

        public StoreManagementService(IStoreDataAccess storeDataAccess)
        {
            this.storeDataAccess = storeDataAccess;
        }

        public async Task<List<Store>> GetStoresAsync()
        {
            var dataTable = await storeDataAccess.GetStoresDataAsync();
            return dataTable.ToList<Store>();
        }

        public Store GetNewStore()
        {
            return new Store { Id = -1 };
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless overload above, so these defaults
        /// apply only when some arguments are given; both overloads give Id -1 by default.
        /// </summary>
        public Store GetNewStore(int id = -1, string name = "", string desc = "", string status = null)
        {
            return new Store { Id = id, StoreName = name, StoreDescription = desc, StoreStatus = status };
        }
    }
}
