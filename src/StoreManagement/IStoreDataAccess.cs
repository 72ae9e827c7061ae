/*
 * Declares an asynchronous source that returns store records as a DataTable.
 */
using System.Data;
using System.Threading.Tasks;

namespace RalleVik.StoreManagement
{
    public interface IStoreDataAccess
    {
        Task<DataTable> GetStoresDataAsync();
    }
}
