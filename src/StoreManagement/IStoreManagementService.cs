/*
 * Declares asynchronous retrieval of stores and two ways to create a Store.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalleVik.StoreManagement
{
    public interface IStoreManagementService
    {
        Task<List<Store>> GetStoresAsync();
        Store GetNewStore();
        /// <summary>
        /// A call with no arguments binds to the parameterless overload above, not to this one.
        /// </summary>
        Store GetNewStore(int id = -1, string name = "", string desc = "", string status = null);
    }
}
