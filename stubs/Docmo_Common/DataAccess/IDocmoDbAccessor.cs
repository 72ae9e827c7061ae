// Replacement for the maker's Docmo_Common library: the database accessor's interface.
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace Docmo_Common.DataAccess.DbAccess
{
    /// <summary>
    /// Runs queries and procedures against the database.
    /// </summary>
    public interface IDocmoDbAccessor
    {
        /// <summary>
        /// Runs the call and returns its first result set.
        /// </summary>
        /// <param name="queryOptions">The call to run.</param>
        /// <returns>The first result set, empty when there is none.</returns>
        Task<DataTable> GetDataTableAsync(DocmoQueryOptions queryOptions);

        /// <summary>
        /// Runs the call and returns every result set, in order, a table each.
        /// </summary>
        /// <param name="queryOptions">The call to run.</param>
        /// <returns>The result sets.</returns>
        Task<DataSet> GetDataSetAsync(DocmoQueryOptions queryOptions);

        /// <summary>
        /// Runs the call for its changes and writes back its output parameters.
        /// </summary>
        /// <param name="queryOptions">The call to run.</param>
        /// <returns>Task marked async.</returns>
        Task UpdateAsync(DocmoQueryOptions queryOptions);

        /// <summary>
        /// Runs the calls in order on one connection in one transaction, handing chained values on.
        /// </summary>
        /// <param name="queryOptionsCollection">The calls to run.</param>
        /// <returns>Task marked async.</returns>
        Task UpdateAsync(List<DocmoQueryOptions> queryOptionsCollection);
    }
}
