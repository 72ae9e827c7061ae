/*
 * Reads all departments by running the GetDepartments stored procedure, with no parameters,
 * through the shared accessor, and returns the raw DataTable for the service to map.
 */
using Docmo_Common.DataAccess.DbAccess;
using System.Data;
using System.Threading.Tasks;

namespace RalleVik.DepartmentManagement
{
    public class DepartmentDataAccess : HdDataAccessBase, IDepartmentDataAccess
    {
        public DepartmentDataAccess(IDocmoDbAccessor dbAccessor) : base(dbAccessor) { }

        public async Task<DataTable> GetDepartmentsDataAsync()
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions() { IsProcedure = true, QueryString = "GetDepartments" };
            return await dbAccessor.GetDataTableAsync(queryOptions);
        }
    }
}
